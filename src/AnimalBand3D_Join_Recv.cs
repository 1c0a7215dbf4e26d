/*
 * Handles the game server's packets for one client session. Each Recv_ method reads its packet's
 * fields in the order they were written, stores them in AnimalBand3D_GameData and fires the
 * matching callback so the scene can react. Joining chains lobby-complete into a join-room
 * request. Each round then runs betting, bet ack, stop betting, drawing and resulting. The round
 * number kept in GameData gates every later packet of a round through _chkRoundNo. The state of
 * AnimalBand3D_MainGame.Instance decides whether a packet drives the scene, is acknowledged at
 * once, or marks the client to wait for the next round.
 */
using igaming;
using Bralefen.Common;
using lannelio;

public class AnimalBand3D_Join_Recv
{
    /// <summary>
    /// Parameterless hook that the scene assigns. Every Recv_ method checks it for null before
    /// invoking it, so an unset hook just skips that step.
    /// </summary>
    public delegate void dgCallback();

    // ------------------
    //  不是 network 的 callback
    // ------------------
    public dgCallback dgJoinLobbyComplete;
    /// <summary>
    /// Fired after the join-room fields are stored and before the round number label is set.
    /// </summary>
    public dgCallback dgJoinRoomAck;
    public dgCallback dgBetting;
    public dgCallback dgStopBetting;
    /// <summary>
    /// Fired only when a drawing arrives in the BET state; in that case this class sends no drawing
    /// ack itself.
    /// </summary>
    public dgCallback dgDrawing;
    /// <summary>
    /// Fired when a result arrives in the RESULT state, where this class sends no resulting ack. It
    /// is also fired in the BET state, where the ack is sent at once.
    /// </summary>
    public dgCallback dgResulting;
    // 跳畫面
    public dgCallback dgSkipToDrawing;
    // target state is not 押注
    public dgCallback dgNotRecvBetting;

    // bet_ack 回去 fuckgame 去叫動畫處理
    // bSucess:是否押注成功
    // bReBet:是否要重新押注
    // bGsNotRecvBet:原封包是否有下到fuckgame去
    public delegate void dgBetCb(bool bSucess, bool bReBet, bool bGsNotRecvBet);
    /// <summary>
    /// Fired for each bet ack that passes the round check, unless an unknown error was already seen
    /// this round. At most one of its three flags is true, and all three are false for an
    /// unrecognised error code.
    /// </summary>
    public dgBetCb dgBetAck;
    // ------------------
    readonly string DEF_ROUNDNO_PREFIX = "Round No. ";

    #region SINGLETON
    // 缺點：競態
    private static AnimalBand3D_Join_Recv m_Instance = new AnimalBand3D_Join_Recv();
    public static AnimalBand3D_Join_Recv Instance
    {
        get { return m_Instance; }
    }

    #endregion

    #region ---- 進入遊戲等基本設定 ----
    public void Recv_JoinLobbyComplete(Command data)
    {
        // Any code other than no-error ends the method silently: no theme is read, no callback
        // fires and no room is joined.
        CEnumType.EM_PLAYER_ENTERGAME_ERROR emPEErr = (CEnumType.EM_PLAYER_ENTERGAME_ERROR)data.ReadInt32();
        if (emPEErr == CEnumType.EM_PLAYER_ENTERGAME_ERROR.ERR_NO_ERR)
        {
            AnimalBand3D_GameData.m_ThemeSetting = data.ReadObject<iG08_ThemeInfo>();

            // The limits arrive ten times larger than the client uses them. Each is divided by ten
            // and truncated toward zero by the int cast, e.g. 5000 becomes 500 and 15 becomes 1.
            AnimalBand3D_GameData.m_ThemeSetting.m_iMinGate = (int)(AnimalBand3D_GameData.m_ThemeSetting.m_iMinGate / 10f);
            AnimalBand3D_GameData.m_ThemeSetting.m_iMaxGate = (int)(AnimalBand3D_GameData.m_ThemeSetting.m_iMaxGate / 10f);
            AnimalBand3D_GameData.m_ThemeSetting.m_iMinBet = (int)(AnimalBand3D_GameData.m_ThemeSetting.m_iMinBet / 10f);
            AnimalBand3D_GameData.m_ThemeSetting.m_iMaxBet = (int)(AnimalBand3D_GameData.m_ThemeSetting.m_iMaxBet / 10f);

            AnimalBand3D_GameData.m_ThemeSetting.m_iMainMinBet = (int)(AnimalBand3D_GameData.m_ThemeSetting.m_iMainMinBet / 10f);
            AnimalBand3D_GameData.m_ThemeSetting.m_iMainMaxBet = (int)(AnimalBand3D_GameData.m_ThemeSetting.m_iMainMaxBet / 10f);

            AnimalBand3D_GameData.m_ThemeSetting.m_iPokerMinBet = (int)(AnimalBand3D_GameData.m_ThemeSetting.m_iPokerMinBet / 10f);
            AnimalBand3D_GameData.m_ThemeSetting.m_iPokerMaxBet = (int)(AnimalBand3D_GameData.m_ThemeSetting.m_iPokerMaxBet / 10f);

            AnimalBand3D_GameData.m_ThemeSetting.m_iJokerMinBet = (int)(AnimalBand3D_GameData.m_ThemeSetting.m_iJokerMinBet / 10f);
            AnimalBand3D_GameData.m_ThemeSetting.m_iJokerMaxBet = (int)(AnimalBand3D_GameData.m_ThemeSetting.m_iJokerMaxBet / 10f);

            if (dgJoinLobbyComplete != null)
            {
                dgJoinLobbyComplete();
            }
            UnityEngine.Debug.Log("█ Recv_JOIN_LOBBY_COMPLETE -- " + AnimalBand3D_GameData.m_ThemeSetting.toString());
            trace("█ Recv_JOIN_LOBBY_COMPLETE -- " + AnimalBand3D_GameData.m_ThemeSetting.toString(), true, DebugConsole.MessageType.INPUT);

            // init must run first, because it hands iG_cmdSender the send functions that
            // Send_Join_Room relies on.
            AnimalBand3D_Join_Send.Instance.init();
            AnimalBand3D_Join_Send.Instance.Send_Join_Room();
        }
    }

    public void Recv_JoinRoomAck(Command data)
    {
        // On success the fields below must be read in exactly this order, since the packet carries
        // them back to back.
        int iErr = data.ReadInt8();
        trace("█ Recv_JOIN_ROOM_ACK = " + iErr, true, DebugConsole.MessageType.INPUT);

        if (iErr == (int)CEnumType.EM_PLAYER_JOINROOM_ERROR.ERR_NO_ERR)
        {
            AnimalBand3D_GameData.m_uiRoundNo = data.ReadUint32();
            AnimalBand3D_GameData.m_uiRoomID = data.ReadUint32();
            AnimalBand3D_GameData.m_uiMachineID = data.ReadUint32();
            AnimalBand3D_GameData.m_preArrowIndex = data.ReadInt8();
            AnimalBand3D_GameData.m_preAnimalPosOffset = data.ReadInt8();
            AnimalBand3D_GameData.m_preTurnPokerCard = data.ReadInt8();
            AnimalBand3D_GameData.m_preTurnListColor = data.ReadVector<sbyte>();
            AnimalBand3D_GameData.m_preTurnHistory = data.ReadVector<iG08_HistoryItem>();
            AnimalBand3D_GameData.m_mainOddsList = data.ReadVector<short>();
            AnimalBand3D_GameData.m_pokerOddsList = data.ReadVector<short>();

            if (dgJoinRoomAck != null)
            {
                dgJoinRoomAck();
            }

            // Set after the callback, so the label shows the round number that was just stored.
            AB3D_GlobalResource.Instance.m_txtRoundNo.text = DEF_ROUNDNO_PREFIX + AnimalBand3D_GameData.m_uiRoundNo;
            // ------ 歷史記錄處理
            string szTmpHistory = string.Empty;
            // Joins the history items with ", " between them and none after the last, e.g. three
            // items give "a, b, c". An empty history leaves the string empty.
            for (int i = 0, iCnt = AnimalBand3D_GameData.m_preTurnHistory.Count; i < iCnt; i++)
            {
                szTmpHistory += AnimalBand3D_GameData.m_preTurnHistory[i].toString();
                if (i < iCnt - 1)
                {
                    szTmpHistory += ", ";
                }
            }
            trace("局號 = " + AnimalBand3D_GameData.m_uiRoundNo +
                "\n房間ID = " + AnimalBand3D_GameData.m_uiRoomID +
                "\n機台ID = " + AnimalBand3D_GameData.m_uiMachineID +
                "\n上一局main game指針指到的位置index, value = 0~23 = " + AnimalBand3D_GameData.m_preArrowIndex +
                "\n上一局外圈動物位移量 = " + AnimalBand3D_GameData.m_preAnimalPosOffset +
                "\n上一局Poker卡片資訊 = " + AnimalBand3D_GameData.m_preTurnPokerCard +
                "\n上一局顏色順序 = " + iG_ArrayToString.toString(AnimalBand3D_GameData.m_preTurnListColor) +
                "\n歷史記錄 = " + szTmpHistory +
                "\n主遊戲的odds = " + iG_ArrayToString.toString(AnimalBand3D_GameData.m_mainOddsList) +
                "\nPoker Game的Odds = " + iG_ArrayToString.toString(AnimalBand3D_GameData.m_pokerOddsList), false, DebugConsole.MessageType.INPUT);

            UnityEngine.Debug.Log("█ Recv_JOIN_ROOM_ACK\n" +
                "局號 = " + AnimalBand3D_GameData.m_uiRoundNo +
                "\n房間ID = " + AnimalBand3D_GameData.m_uiRoomID +
                "\n機台ID = " + AnimalBand3D_GameData.m_uiMachineID +
                "\n上一局main game指針指到的位置index, value = 0~23 = " + AnimalBand3D_GameData.m_preArrowIndex +
                "\n上一局外圈動物位移量 = " + AnimalBand3D_GameData.m_preAnimalPosOffset +
                "\n上一局Poker卡片資訊 = " + AnimalBand3D_GameData.m_preTurnPokerCard +
                "\n上一局顏色順序 = " + iG_ArrayToString.toString(AnimalBand3D_GameData.m_preTurnListColor) +
                "\n歷史記錄 = " + szTmpHistory +
                "\n主遊戲的odds = " + iG_ArrayToString.toString(AnimalBand3D_GameData.m_mainOddsList) +
                "\nPoker Game的Odds = " + iG_ArrayToString.toString(AnimalBand3D_GameData.m_pokerOddsList));
        }
        else
        {
            // The error name is looked up from the numeric code. The critical message box has only
            // a confirm button, which returns the player to game selection.
            string szErrLog = System.Enum.GetName(typeof(AnimalBandProtocol.EM_PLAYER_JOINROOM_ERROR), iErr);
            TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, szErrLog,
                AnimalBand.AnimalBandClient.Instance.OnReturnSelectGame);
        }
    }
    #endregion ---- 進入遊戲等基本設定 ----

    #region ---- 押注 ----
    public void Recv_GameBetting(Command data)
    {
        // Only the WAIT and SETTLE states can enter a new round, and they clear the wait and
        // bet-error flags left from the last round. Any other state marks the client to wait for
        // the next round.
        switch (AnimalBand3D_MainGame.Instance.stu)
        {
            case CEnumType.EM_GAME_STATE.GAME_STATE_WAIT:
                UnityEngine.Debug.Log("stu = GAME_STATE_WAIT !!");
                AnimalBand3D_GameData.m_bWaitNextRound = false;
                AnimalBand3D_GameData.m_bRecvBetErr = false;
                AnimalBand3D_GameData.m_bFinalBetErr = false;
                break;
            case CEnumType.EM_GAME_STATE.GAME_STATE_SETTLE:
                UnityEngine.Debug.Log("stu = GAME_STATE_SETTLE !! ---------- ");
                AnimalBand3D_GameData.m_bWaitNextRound = false;
                AnimalBand3D_GameData.m_bRecvBetErr = false;
                AnimalBand3D_GameData.m_bFinalBetErr = false;
                break;
            default:
                UnityEngine.Debug.Log("stu = Other state !! ---------- ");
                AnimalBand3D_GameData.m_bWaitNextRound = true;
                break;
        }

        if (AnimalBand3D_GameData.m_bWaitNextRound)
        {
            _sendLogMsg("Recv_GAME_BETTING but waitNextRound");
            // A client that cannot join the round answers with an empty bet, a total of 0 and bet
            // state 1, and leaves the rest of the packet unread. The stored round number is
            // therefore still the previous one when Send_Bet writes it.
            AnimalBand3D_Join_Send.Instance.Send_Bet(new iG08_BetInfo(), 0, 1);
            return;
        }

        // After the round number come, in this order: the last history item, the ring colours, the
        // main odds, the poker odds and the random seed.
        AnimalBand3D_GameData.m_uiRoundNo = data.ReadUint32();
        AnimalBand3D_GameData.m_lastHisoryItem = data.ReadObject<iG08_HistoryItem>();
        AnimalBand3D_GameData.m_preTurnListColor = data.ReadVector<sbyte>();
        AnimalBand3D_GameData.m_mainOddsList = data.ReadVector<short>();
        AnimalBand3D_GameData.m_pokerOddsList = data.ReadVector<short>();
        AnimalBand3D_GameData.m_iRandomSeed = data.ReadInt32();

        if (dgBetting != null)
        {
            dgBetting();
        }
        AB3D_GlobalResource.Instance.m_txtRoundNo.text = DEF_ROUNDNO_PREFIX + AnimalBand3D_GameData.m_uiRoundNo;
        trace("█ Recv_GAME_BETTING 開始押注 !!" +
            "\n局號 = " + AnimalBand3D_GameData.m_uiRoundNo +
            "\n最新一局的開獎結果 = " + AnimalBand3D_GameData.m_lastHisoryItem.toString() +
            "\n這一局跑燈位置的顏色 = " + iG_ArrayToString.toString(AnimalBand3D_GameData.m_preTurnListColor) +
            "\n主遊戲的odds = " + iG_ArrayToString.toString(AnimalBand3D_GameData.m_mainOddsList) +
            "\nPoker Game的Odds = " + iG_ArrayToString.toString(AnimalBand3D_GameData.m_pokerOddsList) +
            "\n0 ~ 65535, for 視效表現同步使用 = " + AnimalBand3D_GameData.m_iRandomSeed, false, DebugConsole.MessageType.INPUT);

        UnityEngine.Debug.Log("█ Recv_GAME_BETTING 開始押注 !!" +
            "\n局號 = " + AnimalBand3D_GameData.m_uiRoundNo +
            "\n最新一局的開獎結果 = " + AnimalBand3D_GameData.m_lastHisoryItem.toString() +
            "\n這一局跑燈位置的顏色 = " + iG_ArrayToString.toString(AnimalBand3D_GameData.m_preTurnListColor) +
            "\n主遊戲的odds = " + iG_ArrayToString.toString(AnimalBand3D_GameData.m_mainOddsList) +
            "\nPoker Game的Odds = " + iG_ArrayToString.toString(AnimalBand3D_GameData.m_pokerOddsList) +
            "\n0 ~ 65535, for 視效表現同步使用 = " + AnimalBand3D_GameData.m_iRandomSeed);
    }

    public void Recv_BetAck(Command data)
    {
        uint uiRecvRoundNo = data.ReadUint32();
        // A mismatched round returns before the rest of the packet is read.
        if (!_chkRoundNo(uiRecvRoundNo, "ANIMAL_G2U_BET_ACK"))
        {
            return;
        }

        // Once an unknown error code has been seen, every later ack is ignored until
        // Recv_GameBetting clears the flag in the WAIT or SETTLE state.
        if (AnimalBand3D_GameData.m_bRecvBetErr)
        {
            return;
        }

        int smiBetErrType = data.ReadUint8();
        AnimalBand3D_GameData.m_betInfo = data.ReadObject<iG08_BetInfo>();
        AnimalBand3D_GameData.m_iTotalBet = data.ReadInt32();
        AnimalBand3D_GameData.m_cBetState = data.ReadInt8();

        bool bSucess = false;
        bool bReBet = false;
        bool bGsNotRecvBet = false;
        // Maps the server code to the callback flags. No error means success, incorrect betting
        // info asks for a rebet, and game stopped means the bet did not reach the game; any other
        // code sets the sticky error flag.
        switch (smiBetErrType)
        {
            // 正確不用做事
            case (int)CEnumType.EM_BET_ANIMAL_ERROR.ERR_NO_ERR:
                bSucess = true;
                break;
            // 要重新押注
            case (int)CEnumType.EM_BET_ANIMAL_ERROR.ERR_INCORRECT_BETTING_INFOS:
                bReBet = true;
                break;
            // 先恢復 countdown ui or 其他的.  要讓gameStatus下一個進來的封包去處理
            case (int)CEnumType.EM_BET_ANIMAL_ERROR.ERR_GAME_STATUS_STOPED:
                bGsNotRecvBet = true;
                break;
            default:
                AnimalBand3D_GameData.m_bRecvBetErr = true;
                break;
        }

        // Game-stopped and unknown codes both count as a final bet error for the round; success
        // and rebet do not.
        if (!bSucess && !bReBet)
        {
            AnimalBand3D_GameData.m_bFinalBetErr = true;
        }

        if (dgBetAck != null)
        {
            dgBetAck(bSucess, bReBet, bGsNotRecvBet);
        }

        // 還是要通知fuckgame改回正常顯示
        if (AnimalBand3D_MainGame.Instance.stu == CEnumType.EM_GAME_STATE.GAME_STATE_WAIT && dgNotRecvBetting != null)
        {
            // Runs in addition to dgBetAck, and only while the scene is in the WAIT state.
            dgNotRecvBetting();
        }

        trace("█ ANIMAL_G2U_BET_ACK 押注結果" +
            "\n局號 = " + AnimalBand3D_GameData.m_uiRoundNo +
            "\n下注結果 = " + smiBetErrType +
            "\n押注情形 = " + AnimalBand3D_GameData.m_betInfo.toString() +
            "\n總押注 = " + AnimalBand3D_GameData.m_iTotalBet +
            "\n押注時機 = " + AnimalBand3D_GameData.m_cBetState, true);

        UnityEngine.Debug.Log("█ ANIMAL_G2U_BET_ACK 押注結果" +
            "\n局號 = " + AnimalBand3D_GameData.m_uiRoundNo +
            "\n下注結果 = " + smiBetErrType +
            "\n押注情形 = " + AnimalBand3D_GameData.m_betInfo.toString() +
            "\n總押注 = " + AnimalBand3D_GameData.m_iTotalBet +
            "\n押注時機 = " + AnimalBand3D_GameData.m_cBetState);
    }

    /// 押注階段結束
    public void Recv_StopBetting(Command data)
    {
        uint uiRecvRoundNo = data.ReadUint32();
        if (!_chkRoundNo(uiRecvRoundNo, "ANIMAL_G2U_GAME_STOP_BETTING"))
        {
            return;
        }

        // BET moves the scene to stop betting and WAIT only restores the normal display. Any other
        // state reports itself to the server and marks the client to wait for the next round.
        if (AnimalBand3D_MainGame.Instance.stu == CEnumType.EM_GAME_STATE.GAME_STATE_BET)
        {
            if (dgStopBetting != null)
            {
                dgStopBetting();
            }
        }
        else if (AnimalBand3D_MainGame.Instance.stu == CEnumType.EM_GAME_STATE.GAME_STATE_WAIT)
        {
            if (dgNotRecvBetting != null)
            {
                dgNotRecvBetting();
            }
        }
        else
        {
            AnimalBand3D_Join_Send.Instance.Send_Client_Log("Recv_GAME_STOP_BETTING , " + AnimalBand3D_MainGame.Instance.stu);
            AnimalBand3D_GameData.m_bWaitNextRound = true;
        }

        UnityEngine.Debug.Log("█ ANIMAL_G2U_GAME_STOP_BETTING 停止押注 !!");

        trace("█ ANIMAL_G2U_GAME_STOP_BETTING 停止押注", true, DebugConsole.MessageType.INPUT);
    }
    #endregion ---- 押注 ----

    #region ---- 開獎與結算通知 ----
    // 開獎通知
    public void Recv_Drawing(Command data)
    {
        uint uiRecvRoundNo = data.ReadUint32();
        // Both fields are read before the round check, so the prize is consumed even when the
        // packet belongs to another round.
        iG08_PrizeInfo smiPrizeInfo = data.ReadObject<iG08_PrizeInfo>();

        // 要先回
        if (!_chkRoundNo(uiRecvRoundNo, "ANIMAL_G2U_GAME_DRAWING"))
        {
            // A stale drawing is still acknowledged, carrying the stored round number, and its
            // prize is dropped.
            AnimalBand3D_Join_Send.Instance.Send_Drawing_Ack();
            return;
        }

        AnimalBand3D_GameData.m_prizeInfo = smiPrizeInfo;

        // In BET the scene plays the draw and this method sends no ack. Every other state restores
        // the display or flags a wait, then acks at once.
        if (AnimalBand3D_MainGame.Instance.stu == CEnumType.EM_GAME_STATE.GAME_STATE_BET)
        {
            if (dgDrawing != null)
            {
                dgDrawing();
            }
        }
        else
        {
            if (AnimalBand3D_MainGame.Instance.stu == CEnumType.EM_GAME_STATE.GAME_STATE_WAIT)
            {
                if (dgNotRecvBetting != null)
                {
                    dgNotRecvBetting();
                }
            }
            else
            {
                AnimalBand3D_Join_Send.Instance.Send_Client_Log("Recv_GAME_DRAWING, " + AnimalBand3D_MainGame.Instance.stu);
                AnimalBand3D_GameData.m_bWaitNextRound = true;
            }

            // The local server in this document sends the result only after a drawing ack that
            // matches its round and has not been acked yet.
            AnimalBand3D_Join_Send.Instance.Send_Drawing_Ack();
        }

        trace("█ ANIMAL_G2U_GAME_DRAWING 開獎 !!" +
            "\n局號 = " + AnimalBand3D_GameData.m_uiRoundNo +
            "\n開獎資訊 = " + AnimalBand3D_GameData.m_prizeInfo.toString(), true);
        UnityEngine.Debug.Log("█ ANIMAL_G2U_GAME_DRAWING 開獎 !!" +
            "\n局號 = " + AnimalBand3D_GameData.m_uiRoundNo +
            "\n開獎資訊 = " + AnimalBand3D_GameData.m_prizeInfo.toString());

    }

    // 得獎結果通知
    public void Recv_Resulting(Command data)
    {
        uint uiRecvRoundNo = data.ReadUint32();
        // Unlike a stale drawing, a stale result is not acknowledged.
        if (!_chkRoundNo(uiRecvRoundNo, "ANIMAL_G2U_GAME_RESULTING"))
        {
            return;
        }

        int iTotalWin = data.ReadInt32();
        // The win arrives in tenths and is kept as a float, e.g. 125 becomes 12.5.
        AnimalBand3D_GameData.m_iTotalWin = iTotalWin / 10f;

        if (AnimalBand3D_MainGame.Instance.stu == CEnumType.EM_GAME_STATE.GAME_STATE_RESULT)
        {
            if (dgResulting != null)
            {
                dgResulting();
            }
        }
        else
        {
            if (AnimalBand3D_MainGame.Instance.stu == CEnumType.EM_GAME_STATE.GAME_STATE_WAIT)
            {
                if (dgNotRecvBetting != null)
                {
                    dgNotRecvBetting();
                }
            }
            else
            {
                // In BET the result still drives the scene, but the state is reported to the
                // server and the client waits for the next round.
                if (AnimalBand3D_MainGame.Instance.stu == CEnumType.EM_GAME_STATE.GAME_STATE_BET && dgResulting != null)
                {
                    dgResulting();
                }
                AnimalBand3D_Join_Send.Instance.Send_Client_Log("Recv_GAME_RESULTING, " + AnimalBand3D_MainGame.Instance.stu);
                AnimalBand3D_GameData.m_bWaitNextRound = true;
            }
            // Every state except RESULT acks here; in RESULT this method sends no ack.
            AnimalBand3D_Join_Send.Instance.Send_Resulting_Ack();
        }

        trace("█ ANIMAL_G2U_GAME_RESULTING 得獎結果(結算)" +
            "\n局號 = " + AnimalBand3D_GameData.m_uiRoundNo +
            "\n總贏分 = " + AnimalBand3D_GameData.m_iTotalWin, true);

        UnityEngine.Debug.Log("█ ANIMAL_G2U_GAME_RESULTING 得獎結果(結算)" +
            "\n局號 = " + AnimalBand3D_GameData.m_uiRoundNo +
            "\n總贏分 = " + AnimalBand3D_GameData.m_iTotalWin);
    }

    #endregion ---- 開獎與結算通知 ----
    void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.INPUT)
    {
        // When bShowTime is set, the local date and time and a space are put before the message.
        string tmp = bShowTime ? System.DateTime.Now + " " : "";
        tmp += msg;
        DebugConsole.Log(tmp, msgType);
    }

    // 局號錯誤處理
    bool _chkRoundNo(uint uiRecvRoundNo, string recvType)
    {
        // Within this class, only Recv_JoinRoomAck and Recv_GameBetting store this round number.
        uint uiNowRoundNo = AnimalBand3D_GameData.m_uiRoundNo;
        if (uiRecvRoundNo != uiNowRoundNo)
        {
            trace("██ " + recvType + " uiRoundNo ErrrecvRoundNo = " + uiRecvRoundNo + " now uiRoundNo = " + uiNowRoundNo, true, DebugConsole.MessageType.WARNING);

            // 避免連續發送
            if (AnimalBand3D_GameData.m_iRoundNoErr != uiNowRoundNo)
            {
                // Sent to the server only when GameData's m_iRoundNoErr differs from the current
                // round. The local warning above is written every time.
                _sendLogMsg("RoundNo Err! nowNo = " + uiNowRoundNo + ", recvNo = " + uiRecvRoundNo + ", state = " + System.Enum.GetName(typeof(AnimalBandProtocol.EM_GAME_STATE), AnimalBand3D_MainGame.Instance.stu));
            }
            return false;
        }
        return true;
    }

    void _sendLogMsg(string sz)
    {
        // Forwards the text to the server through the client-log command.
        AnimalBand3D_Join_Send.Instance.Send_Client_Log(sz);
    }
}
