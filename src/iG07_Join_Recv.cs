/*
 * Decodes the server's roulette messages on the client: each Recv_ method reads its command's
 * fields in the order the sender wrote them, stores them in RL_GameData, and fires the matching
 * public callback only when RL_MainGame.Instance.stu expects that message. Every in-round message
 * after the betting one must pass _chkRoundNo against RL_GameData.m_uiRoundNo, which
 * Recv_GameBetting sets, so the betting message has to arrive before the rest of its round is
 * accepted. A message that arrives in an unexpected state sets RL_GameData.m_bWaitNextRound and is
 * reported through iG07_Join_Send.Send_Client_Log.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Bralefen.Serialization;
using Bralefen.Common;
using lannelio;

public class iG07_Join_Recv {
    private static iG07_Join_Recv m_Instance = new iG07_Join_Recv();
    public static iG07_Join_Recv Instance {
        get { return m_Instance; }
    }

    public delegate void cbFunc();
    /// <summary>
    /// bSucess is true only for BET_RESULT_SUCCESS; Recv_RollAck and Recv_GameResulting both pass
    /// false for bReBet.
    /// </summary>
    public delegate void dgBetCb(bool bSucess, bool bReBet);

    /// <summary>
    /// Each callback is a plain field, so assigning one replaces any earlier handler, and each is
    /// skipped while null.
    /// </summary>
    public cbFunc cbJoinLobbyComplete = null;
    public cbFunc cbBetting = null;
    public cbFunc cbStopBetting = null;
    public cbFunc cbDrawing = null;
    public cbFunc cbResulting = null;
    public dgBetCb cbBetAck = null;

    public void Recv_JoinLobbyComplete(Command data)
    {
        // A nonzero result skips the whole payload, so nothing is stored, and neither the callback
        // nor init runs.
        int recvResult = data.ReadInt32();
        if (recvResult == 0)
        {
            // The reads keep the order Roulette_LocalSever.JoinLocalServer writes: state, last
            // balls, new ball, hot, cold, round number, roll counts, top winners, recover money,
            // theme setting.
            RL_GameData.m_iGameState = data.ReadInt32();
            RL_GameData.m_vecLastBall = data.ReadVector<uint>();
            RL_GameData.m_iNewBall = data.ReadInt32();
            RL_GameData.m_vecHotBall = data.ReadVector<uint>();
            RL_GameData.m_vecColdBall = data.ReadVector<uint>();
            RL_GameData.m_uiRoundNo = data.ReadUint32();
            RL_GameData.m_vecRollCount = data.ReadVector<int>();
            RL_GameData.m_vecTopWinner = data.ReadVector<uint>();
            RL_GameData.m_iRecoverMoney = data.ReadInt32();
            RL_GameData.m_ThemeSetting = data.ReadObject<iG07_ThemeSetting>();

            if (cbJoinLobbyComplete != null)
                cbJoinLobbyComplete();

            trace("█ Recv_JOIN_LOBBY_COMPLETE -- " +
                "\n目前server的state = " + RL_GameData.m_iGameState +
                "\n前20球 = " + _toString(RL_GameData.m_vecLastBall.ToArray()) +
                "\n新開出來還不公開的球 = " + RL_GameData.m_iNewBall +
                "\n熱門6球 = " + _toString(RL_GameData.m_vecHotBall.ToArray()) +
                "\n冷門6球 = " + _toString(RL_GameData.m_vecColdBall.ToArray()) +
                "\n局號 = " + RL_GameData.m_uiRoundNo +
                "\n球數統計 = " + iG_ArrayToString.toString(RL_GameData.m_vecRollCount.ToArray()) +
                "\n最大贏分前三名 = " + _toString(RL_GameData.m_vecTopWinner.ToArray()) +
                "\nrecover金錢 = " + RL_GameData.m_iRecoverMoney +
                RL_GameData.m_ThemeSetting.toString());

            // Runs after the callback and again on every successful join, setting the string
            // encoding and the send routing.
            iG07_Join_Send.Instance.init();
        }
    }

    public void Recv_GameBetting(Command data)
    {
        // Only a client in WAIT, or one in RESULTING whose result state waits for this message,
        // starts a new round; any other state skips the round.
        switch (RL_MainGame.Instance.stu)
        {
            case RL_MainGame.State.WAIT:
                RL_GameData.initNewRound();
                break;
            case RL_MainGame.State.RESULTING:
                if (RL_MainGame.Instance.m_stateResult.m_sStu
                    == RL_StateResult.State.WAIT_RECV_BETTING)
                {
                    RL_GameData.initNewRound();
                }
                else
                    RL_GameData.m_bWaitNextRound = true;
                break;
            default:
                RL_GameData.m_bWaitNextRound = true;
                break;
        }

        // Returns before reading the payload, so the old round number stays and this round's later
        // messages fail _chkRoundNo.
        if (RL_GameData.m_bWaitNextRound)
        {
            _sendLogMsg("Recv_GAME_BETTING but waitNextRound");
            return;
        }

        RL_GameData.m_vecHotBall = data.ReadVector<uint>();
        RL_GameData.m_vecColdBall = data.ReadVector<uint>();
        // Send_Bet sends this number back, and the local server answers a bet from another round
        // with NO_BET.
        RL_GameData.m_uiRoundNo = data.ReadUint32();
        RL_GameData.m_vecRollCount = data.ReadVector<int>();
        RL_GameData.m_vecTopWinner = data.ReadVector<uint>();
        // The local server sends a hand speed from 1 to 10.
        RL_GameData.m_iHandSpeed = data.ReadInt32();

        if (cbBetting != null)
            cbBetting();

        trace("█ " + "ROU_G2U_GAME_BETTING -- " +
            "\n熱門6球 = " + _toString(RL_GameData.m_vecHotBall.ToArray()) +
            "\n冷門6球 = " + _toString(RL_GameData.m_vecColdBall.ToArray()) +
            "\n局號 = " + RL_GameData.m_uiRoundNo +
            "\n球數統計 = " + iG_ArrayToString.toString(RL_GameData.m_vecRollCount.ToArray()) +
            "\n最大贏分前三名 = " + _toString(RL_GameData.m_vecTopWinner.ToArray()) +
            "\n隨機的丟球速度 = " + RL_GameData.m_iHandSpeed);
    }

    public void Recv_UpdBetState(Command data)
    {
    }

    public void Recv_RollAck(Command data)
    {
        // While m_bRecvBetErr is set, later acks are dropped unread.
        if (RL_GameData.m_bRecvBetErr)
            return;

        // Same order as Roulette_LocalSever._makeBetAck writes: total, ids, amounts, result,
        // state, round.
        int total = data.ReadInt32();
        List<uint> arr_id = data.ReadVector<uint>();
        List<uint> arr_amount = data.ReadVector<uint>();
        int ret = data.ReadInt32();
        int cur_state = data.ReadInt32();
        uint uiRoundNo = data.ReadUint32();

        if (!_chkRoundNo(uiRoundNo, "ROU_G2U_ROLL_ACK"))
            return;

        // Stored before the result is checked, so a failed ack also replaces the client's bets;
        // the local server answers a failure with a zero total and empty lists.
        RL_GameData.m_iTotalBet = total;
        RL_GameData.m_vecBetID = arr_id;
        RL_GameData.m_vecBetAmount = arr_amount;
        RL_GameData.m_iCurrentState = cur_state;

        bool bSucess = false;
        bool bReBet = false;
        // NOMONEY and both limit results block later acks; NO_BET and unlisted codes leave the
        // flag unset.
        switch (ret)
        {
            case iG07_Protocol.BET_RESULT_SUCCESS: bSucess = true; break;
            case iG07_Protocol.BET_RESULT_NOMONEY:
                RL_GameData.m_bRecvBetErr = true;
                // 不能再押注了喔，因為你的餘額已不足
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg((uint)GameErrorCode.ERRORID_COIN_NOT_ENOUGH));
                break;
            case iG07_Protocol.BET_RESULT_TOTAL_BET_LIMIT:
            case iG07_Protocol.BET_RESULT_SINGLE_BET_LIMIT:
                RL_GameData.m_bRecvBetErr = true;
                break;
            case iG07_Protocol.BET_RESULT_NO_BET:
                break;
        }

        // bReBet stays false here, so every result but success marks the final bet as failed.
        if (!bSucess && !bReBet)
            RL_GameData.m_bFinalBetErr = true;

        if (cbBetAck != null)
            cbBetAck(bSucess, bReBet);

        trace("█ ROU_G2U_ROLL_ACK -- " +
            "\n總押注 = " + RL_GameData.m_iTotalBet +
            "\n下注ID = " + _toString(RL_GameData.m_vecBetID.ToArray()) +
            "\n下注量 = " + _toString(RL_GameData.m_vecBetAmount.ToArray()) +
            "\n下注結果 = " + ret +
            "\n目前遊戲狀態 = " + RL_GameData.m_iCurrentState +
            "\n收到的局號 = " + uiRoundNo +
            "\n目前進行的局號 = " + RL_GameData.m_uiRoundNo);
    }

    public void Recv_PrepareDrawing(Command data)
    {
        int roundNo = data.ReadInt32();

        if (!_chkRoundNo((uint)roundNo, "ROU_G2U_GAME_PREPARE_DRAWING"))
            return;

        // BETTING leads to the stop-betting callback, WAIT ignores the message, and any other
        // state is logged and sits out until the next round.
        switch (RL_MainGame.Instance.stu)
        {
            case RL_MainGame.State.BETTING:
                if (cbStopBetting != null)
                    cbStopBetting();
                break;
            case RL_MainGame.State.WAIT:
                break;

            default:
                iG07_Join_Send.Instance.Send_Client_Log(
                    "Recv_PrepareDrawing , " + RL_MainGame.Instance.stu);
                RL_GameData.m_bWaitNextRound = true;
                break;
        }
        trace("█ ROU_G2U_GAME_PREPARE_DRAWING 停止押注");
    }

    public void Recv_GameDrawing(Command data)
    {
        // The local server sends ball 0 to 36, path 0 to 5, delay 1000 to 3000 and frame 100.
        uint n = data.ReadUint32();
        int path = data.ReadInt32();
        int delay = data.ReadInt32();
        int rand = data.ReadInt32();
        uint roundNo = data.ReadUint32();
        // The ball enters the history before the round check, so it is added even when the message
        // belongs to another round.
        RL_UIMgr.Instance.HistoryMgr.addNewBall(n);

        if (!_chkRoundNo(roundNo, "ROU_G2U_GAME_DRAWING"))
            return;

        RL_GameData.m_iBallNum = n;
        RL_GameData.m_iBallPathNum = path;
        RL_GameData.m_iWasteTimerDelay = delay;
        RL_GameData.m_iFrameNum = rand;
        switch (RL_MainGame.Instance.stu)
        {
            case RL_MainGame.State.BETTING:
                if (cbDrawing != null)
                    cbDrawing();
                break;
            case RL_MainGame.State.WAIT:
                break;
            default:
                iG07_Join_Send.Instance.Send_Client_Log(
                    "Recv_GameDrawing, " + RL_MainGame.Instance.stu);
                RL_GameData.m_bWaitNextRound = true;
                break;
        }

        trace("█ " + "ROU_G2U_GAME_DRAWING 開獎 -- " +
            "\n開球號碼 = " + RL_GameData.m_iBallNum +
            "\n開球路徑 = " + RL_GameData.m_iBallPathNum +
            "\n隨機浪費時間(ms)，2000~5000 = " + RL_GameData.m_iWasteTimerDelay +
            "\n開球影格數，1~296 = " + RL_GameData.m_iFrameNum +
            "\n收到的局號 = " + roundNo +
            "\n目前進行的局號 = " + RL_GameData.m_uiRoundNo);
    }

    public void Recv_GameResulting(Command data)
    {
        iG07_RecvResulting result = data.ReadObject<iG07_RecvResulting>();

        if (!_chkRoundNo(result.m_uiRoundNO, "ROU_G2U_GAME_RESULTING"))
            return;

        RL_GameData.m_iTotalWin = result.m_iTotalWin;
        RL_GameData.m_vecRankName = result.m_vecRankName;
        RL_GameData.m_vecRankWin = result.m_vecRankWin;

        // Only DRAWING plays the result as usual; every other state is logged and waits for the
        // next round.
        switch (RL_MainGame.Instance.stu)
        {
            case RL_MainGame.State.DRAWING:
                if (cbResulting != null)
                    cbResulting();
                break;
            default:
                if (RL_MainGame.Instance.stu == RL_MainGame.State.BETTING)
                {
                    // A drawing received while betting with no bet ack yet means the bet is
                    // reported failed through cbBetAck(false, false), and later acks are blocked,
                    // before the result callback.
                    if (RL_MainGame.Instance.m_stateBetting.m_sStu ==
                        RL_StateBetting.State.RECV_DRAWING &&
                        !RL_MainGame.Instance.m_stateBetting.bRecvBetAck)
                    {
                        RL_GameData.m_bRecvBetErr = true;
                    if (cbBetAck != null)
                            cbBetAck(false, false);
                    }

                    if (cbResulting != null)
                        cbResulting();
                }

                iG07_Join_Send.Instance.Send_Client_Log(
                    "Recv_GameResulting, " + RL_MainGame.Instance.stu);
                RL_GameData.m_bWaitNextRound = true;
                break;
        }

        trace("" + result.toString());
    }

    /// <summary>
    /// Joins values with ", " between them; an empty array gives an empty string.
    /// </summary>
    private string _toString(uint[] arr)
    {
        string str = string.Empty;
        for (int i = 0, imax = arr.Length; i < imax; i++)
        {
            str += arr[i] + (i == imax - 1 ? string.Empty : ", ");
        }
        return str;
    }

    /// <summary>
    /// On a mismatch it always writes a warning, and also sends a client log unless
    /// RL_GameData.m_iRoundNoErr already equals the current round number.
    /// </summary>
    private bool _chkRoundNo(uint recvRoundNo, string recvType)
    {
        uint localRoundNo = RL_GameData.m_uiRoundNo;
        if (localRoundNo != recvRoundNo)
        {
            trace("██ " + recvType + " uiRoundNo ErrrecvRoundNo = "
               + recvRoundNo + " now uiRoundNo = " + localRoundNo,
               true, DebugConsole.MessageType.WARNING);
            if (RL_GameData.m_iRoundNoErr != localRoundNo)
            {
                _sendLogMsg(
                    "RoundNo Err! nowNo = " + localRoundNo +
                    ", recvNo = " + recvRoundNo +
                    ", state = " + Enum.GetName(typeof(iG07_Protocol.EM_GAME_STATE), RL_MainGame.Instance.stu));
            }
            return false;
        }
        return true;
    }

    private void _sendLogMsg(string sz)
    {
        iG07_Join_Send.Instance.Send_Client_Log(sz);
    }

    /// <summary>
    /// Prefixes the local time unless bShowTime is false.
    /// </summary>
    private void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.INPUT)
    {
        string reMsg = (bShowTime ? DateTime.Now + " " : string.Empty) + msg;
        DebugConsole.Log(reMsg, msgType);
    }
}
