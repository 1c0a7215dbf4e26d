/*
 * Runs the betting phase of a roulette round as a state machine polled in Update. Enabling the
 * component subscribes to the server's bet-ack and stop-betting callbacks and sets INIT; _init
 * resets the round, refreshes history, hooks the bet buttons and offers rebet, then waits in
 * RECV_STOP_BETTING. Player actions (single bet, track, double, rebet, clear, undo, confirm) edit
 * the bet arrays held by BetBtnMgr and adjust the displayed money locally, guarded by m_bBetLock.
 * When the countdown reaches onTimeOut, the bet is sent and the no-more-bets sequence moves to
 * RECV_DRAWING. That state advances to NEXT_STATE once the bet ack, the drawing notice and the end
 * of the stop-bet voice have all arrived. Disabling unhooks the callbacks and clears the state.
 */
using UnityEngine;
using System.Collections;
using lannelio;
using DG.Tweening;

using System.Collections.Generic;

using Roulette;

public class RL_StateBetting : MonoBehaviour
{
    /// <summary>
    /// Update acts only on INIT, RECV_STOP_BETTING and RECV_DRAWING. In NONE, WAIT and NEXT_STATE
    /// it does nothing. WAIT is entered when stop-betting arrives and is left when _showNoMoreBet
    /// sets RECV_DRAWING.
    /// </summary>
    public enum State
    {
        NONE,
        WAIT,
        INIT,
        RECV_STOP_BETTING,
        RECV_DRAWING,
        NEXT_STATE,
    }
    /// <summary>
    /// Current state, read each frame by Update.
    /// </summary>
    [HideInInspector]
    public State m_sStu;
    /// <summary>
    /// The state before the latest transition. Each transition copies m_sStu here first, and
    /// onRecvDrawing logs it.
    /// </summary>
    [HideInInspector]
    public State m_sBefStu;

    /// <summary>
    /// Set at the start of the bet-editing handlers so a second press during processing returns at
    /// once. The handlers clear it on their exit paths, or _clearBet clears it.
    /// </summary>
    private bool m_bBetLock;
    /// <summary>
    /// Set when a bet request is built, so the request goes out at most once until something resets
    /// the flag. Two cases reset it: an empty bet while the countdown still runs, or a rejected bet
    /// that may be retried. _onMsgBoxEnd also reads it.
    /// </summary>
    private bool m_bConfirm;
    /// <summary>
    /// Total of the last bet actually sent, 0 if none. It decides whether the home button stays
    /// disabled during no-more-bets and whether a failed ack shows an error.
    /// </summary>
    private int m_iSendTotalBet;

    private bool m_bRecvToDrawing;
    /// <summary>
    /// True once the bet outcome is settled: the server accepted, the failure is final, or there
    /// was nothing to send.
    /// </summary>
    private bool m_bRecvBetAck;
    private bool m_bRecvStopBet;
    private bool m_bRecvDrawing;
    /// <summary>
    /// Set when the stop-bet voice clip has finished playing. _recvDrawing waits for it so the
    /// result does not start over the voice.
    /// </summary>
    private bool m_bStopBetVoiceOK;

    private RL_UIMgr UIMgr;
    private RL_SoundMgr SndMgr;

    public bool bRecvBetAck
    {
        get { return m_bRecvBetAck; }
    }
    /// <summary>
    /// Caches the managers, then installs the drawing callback by plain assignment, which replaces
    /// any handler already stored there. Disabling at the end keeps Update idle until the component
    /// is enabled to start a round.
    /// </summary>
    void Start()
    {
        UIMgr = RL_UIMgr.Instance;
        SndMgr = UIMgr.SndMgr;

        iG07_Join_Recv.Instance.cbDrawing = this.onRecvDrawing;
        this.enabled = false;
    }

    /// <summary>
    /// Each call runs at most one step; the step functions change m_sStu themselves when their
    /// condition is met.
    /// </summary>
    void Update()
    {
        switch (m_sStu)
        {
            case State.INIT:
                _init();
                break;

            case State.RECV_STOP_BETTING:
                _recvStopBetting();
                break;

            case State.RECV_DRAWING:
                _recvDrawing();
                break;
        }
    }

    /// <summary>
    /// On the first enable this runs before Start, and Start's enabled = false then undoes it
    /// through OnDisable. On later enables the next Update runs _init once.
    /// </summary>
    void OnEnable()
    {
        iG07_Join_Recv.Instance.cbBetAck += onRecvBetAck;
        iG07_Join_Recv.Instance.cbStopBetting += onRecvStopBetting;
        m_sStu = State.INIT;
    }

    /// <summary>
    /// Removing a handler that was never added is a no-op for C# delegates, so this is fine even if
    /// _init took the path that skips _addBetListener.
    /// </summary>
    void OnDisable()
    {
        iG07_Join_Recv.Instance.cbBetAck -= onRecvBetAck;
        iG07_Join_Recv.Instance.cbStopBetting -= onRecvStopBetting;
        _rmBetListener();
        clear();
    }

    /// <summary>
    /// Setting NONE makes Update idle. m_bBetLock, m_bConfirm and m_bStopBetVoiceOK are left as
    /// they are; _init resets them at the next round.
    /// </summary>
    public void clear()
    {
        m_sBefStu = m_sStu;
        m_sStu = State.NONE;

        m_bRecvToDrawing = false;
        m_bRecvBetAck = false;
        m_bRecvStopBet = false;
        m_bRecvDrawing = false;

        UIMgr.TimeOutChk.Stop();
    }
    /// <summary>
    /// Only records the event. _recvStopBetting polls the flag while the state is
    /// RECV_STOP_BETTING.
    /// </summary>
    public void onRecvStopBetting()
    {
        m_bRecvStopBet = true;
    }
    /// <summary>
    /// The flag is kept even if it arrives early, so _recvDrawing can pass on its first frame. It
    /// also stops _send_BET_REQ from sending bets. An arrival in any state other than RECV_DRAWING
    /// is reported to the server log with both states.
    /// </summary>
    public void onRecvDrawing()
    {
        m_bRecvDrawing = true;
        if (m_sStu != State.RECV_DRAWING)
        {
            string logMsg = string.Format("bet state - onRecv_GAME_DRAWING(), stu = {0} befStu = {1}", m_sStu, m_sBefStu);
            iG07_Join_Send.Instance.Send_Client_Log(logMsg);
        }
    }

    /// <summary>
    /// Runs once per enable, on the first frame after OnEnable. It resets the round, starts the
    /// timeout checker with the theme's bet time plus the extra wait delay, and ends in either
    /// RECV_DRAWING or RECV_STOP_BETTING.
    /// </summary>
    void _init()
    {
        trace("### BetState ###", true);
        m_sBefStu = m_sStu;

        // Start time in ticks, later reported by printRunTime in _recvDrawing.
        RL_GameData.m_iStartRun = System.DateTime.Now.Ticks;
        UIMgr.TimeOutChk.StartCD(RL_GameData.m_ThemeSetting.m_iBetTime, UIMgr.TimeOutChk.DEF_DELAY_BET_WAIT_ADD, "BetState");

        // ---------------------------
        m_bRecvToDrawing = false;
        // Per-round flags start false, so an ack, stop or drawing notice left from the previous
        // round cannot satisfy this round's checks. m_iSendTotalBet of 0 means nothing has been
        // sent yet.
        m_bRecvBetAck = false;
        m_bRecvStopBet = false;
        m_bRecvDrawing = false;
        m_bBetLock = false;
        m_bConfirm = false;
        m_bStopBetVoiceOK = false;
        m_iSendTotalBet = 0;
        // ---------------------------

        UIMgr.TopBar.SetHomeBtnDisable(false);

        UIMgr.m_goWaitNewGame.SetActive(false);
        UIMgr.m_goNoMoreBet.SetActive(false);

        // The place-bets banner stays up for 2 seconds. _showPlaceBets then hides it and only then
        // starts the betting countdown.
        UIMgr.m_goPlaceBets.SetActive(true);
        SndMgr.Play(SndMgr.VOICE_BET_START);
        StartCoroutine("_showPlaceBets");

        // ------------------ updata HistoryMgr -------------------------
        UIMgr.HistoryMgr.updateData_Hot_Ball(RL_GameData.m_vecHotBall);   // 熱門號碼 
        UIMgr.HistoryMgr.updateData_Cold_Ball(RL_GameData.m_vecColdBall); // 冷門號碼
        UIMgr.HistoryMgr.updateHistory();                                // 20球號碼
        UIMgr.HistoryMgr.setRouenNum((int)RL_GameData.m_uiRoundNo);
        Debug.LogWarning("歷史紀錄更新 局號 = " + (int)RL_GameData.m_uiRoundNo);
        // 記錄回傳的確實值
        string hotValue = string.Empty;
        string coldValue = string.Empty;
        string LastValue = string.Empty;
        // Builds comma-separated strings only for the warning logs below; each value is followed
        // by ", ".
        for (int i = 0; i < RL_GameData.m_vecHotBall.Count; i++)
        {
            hotValue += RL_GameData.m_vecHotBall[i] + ", ";
            coldValue += RL_GameData.m_vecColdBall[i] + ", ";
        }
        for (int i = 0; i < RL_GameData.m_vecLastBall.Count; i++)
        {
            LastValue += UIMgr.HistoryMgr.m_listHistory[i] + ", ";
        }
        Debug.LogWarning("歷史紀錄更新 HOT = " + hotValue);
        Debug.LogWarning("歷史紀錄更新 COLD = " + coldValue);
        Debug.LogWarning("歷史紀錄更新 20球 = " + LastValue);
        // -------------------------------------------------------------

        UIMgr.BetBtnMgr.clear();

        // Clears the previous round's reward and result displays before betting reopens.
        UIMgr.RewardMgr.clear();
        UIMgr.Result.clear();

        // When set, the round goes straight to waiting for the drawing, with the voice wait marked
        // done and no bet listeners hooked.
        if (m_bRecvToDrawing)
        {
            m_sStu = State.RECV_DRAWING;
            m_bStopBetVoiceOK = true;
            return;
        }

        // Normal path: poll for stop-betting, hook the bet buttons and enable them.
        m_sStu = State.RECV_STOP_BETTING;
        _addBetListener();
        UIMgr.BetBtnMgr.setAllBtnEnable(true);

        // ----------------------
        UIMgr.BetBarBtnMgr.totalBet = 0;
        // The bar's total is zeroed and the win text reset to 0 for the new round.
        UIMgr.BetBarBtnMgr.m_txtWin.text = "0";

        // Rebet is offered only if the previous round's accepted bets sum above 0, the balance
        // covers them and the gate checks pass. Both checks run with their messages off. Example:
        // a rebet total of 500 against a balance of 300 gives UNREBET.
        int m_iReBetTotal = _getTotalBet(UIMgr.BetBtnMgr.m_aryReBetValue);
        if (m_iReBetTotal > 0 && _isMoneyEnough(m_iReBetTotal, false) && _chkMaxMinGate(false))
            UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.REBET);
        else
            UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.UNREBET);
        
        // Betting background music, played with the loop flag set.
        SndMgr.Play(SndMgr.BGM_BET, true);
    }

    /// <summary>
    /// Started by name in _init. After 2 seconds it hides the banner and starts the countdown,
    /// whose end calls onTimeOut.
    /// </summary>
    IEnumerator _showPlaceBets()
    {
        yield return new WaitForSeconds(2f);
        UIMgr.m_goPlaceBets.SetActive(false);
        UIMgr.m_cdHnd.startCD(RL_GameData.m_ThemeSetting.m_iBetTime, onTimeOut);
        StopCoroutine("_showPlaceBets");
    }

    /// <summary>
    /// Polled each frame. Once stop-betting has arrived it parks in WAIT and stops the countdown if
    /// it is still running.
    /// </summary>
    void _recvStopBetting()
    {
        if (m_bRecvStopBet)
        {
            m_sBefStu = m_sStu;
            m_sStu = State.WAIT;
            trace("=== _recvStopBetting ===", true);

            if (UIMgr.m_cdHnd.m_bCDing)
            {
                UIMgr.m_cdHnd.stopCD();
            }
        }
    }

    /// <summary>
    /// Started by onTimeOut. It locks the top bar, but the home button is disabled only when a bet
    /// was sent, so a player with nothing placed can still leave. The banner and voice play, the
    /// voice length is timed by _waitStopBetVoice, and the ball-around sound is delayed by the
    /// ball-start clip's length. After 2 seconds it hides the banner and shows the wheel.
    /// </summary>
    IEnumerator _showNoMoreBet()
    {
        UIMgr.TopBar.SetAllBtnsDisable(true);
        UIMgr.TopBar.SetHomeBtnDisable(m_iSendTotalBet > 0);
        UIMgr.HistoryMgr.hide();
        UIMgr.BetBtnMgr.hideTrack();
        UIMgr.InfoHnd.clear();

        UIMgr.m_goNoMoreBet.SetActive(true);
        SndMgr.Play(SndMgr.VOICE_BET_END);
        StartCoroutine(_waitStopBetVoice(SndMgr.VOICE_BET_END.length));
        SndMgr.Play(SndMgr.SE_BALL_START, false, -1f, 2, -0.3f, false);
        SndMgr.DelayPlay(SndMgr.SE_BALL_AROUND, SndMgr.SE_BALL_START.length, false, -1f, 2, -0.3f, true);
        yield return new WaitForSeconds(2);
        UIMgr.m_goNoMoreBet.SetActive(false);

        m_sBefStu = m_sStu;
        // From here _recvDrawing decides when betting ends.
        m_sStu = State.RECV_DRAWING;
        // 當投注錯誤訊息尚未顯示時 
        if (!RL_GameData.m_bFinalBetErr)
        {
            // m_bFinalBetErr is set by _send_BET_REQ or by a final failed ack. In those cases the
            // bet result message is left on screen.
            UIMgr.BetBarBtnMgr.unShowBetResultMsg();
        }
        UIMgr.RouletteCtrl.showIn();
        SndMgr.Play(SndMgr.SE_WHEEL_IN);
        SndMgr.Play(SndMgr.BGM_RESULT, true);

        StopCoroutine("_showNoMoreBet");
    }

    /// <summary>
    /// All three conditions must hold, in any arrival order. For example, if the drawing notice
    /// arrives during WAIT, the state advances on the first RECV_DRAWING frame in which the ack and
    /// the voice are also done.
    /// </summary>
    void _recvDrawing()
    {
        if (m_bRecvBetAck && m_bRecvDrawing && m_bStopBetVoiceOK)
        {
            trace("=== _recvDrawing ===", true);
            m_sBefStu = m_sStu;
            m_sStu = State.NEXT_STATE;
            RL_GameData.printRunTime("押注時間");
        }
    }

    /// <summary>
    /// Subscribes with +=, once per call. It is paired with _rmBetListener in OnDisable, so an
    /// enable/disable cycle adds and removes each handler once.
    /// </summary>
    void _addBetListener()
    {
        RL_BetBtnHnd[] aryCellBtn = UIMgr.BetBtnMgr.m_aryBetBtn;
        for (int i = 0, iMax = aryCellBtn.Length; i < iMax; i++)
        {
            aryCellBtn[i].m_cbBetButton += this.onBetBtnPressed;
            aryCellBtn[i].m_cbUnPressed += this.onBetBtnUnPressed;
        }
        UIMgr.BetBtnMgr.m_cbTrack += this.onTrackBtnPressed;
        UIMgr.BetBtnMgr.m_cbUnPressed += this.onBetBtnUnPressed;

        UIMgr.BetBarBtnMgr.m_cbReBet += this.onRebet;
        UIMgr.BetBarBtnMgr.m_cbClear += this.onClear;
        UIMgr.BetBarBtnMgr.m_cbUndo += this.onUndo;
        UIMgr.BetBarBtnMgr.m_cbDouble += this.onDouble;
        UIMgr.BetBarBtnMgr.m_cbConfirm += this.onConfirm;
        UIMgr.BetBarBtnMgr.m_cbTrack += this.onTrack;
        UIMgr.BetBarBtnMgr.m_cbHistory += this.onHistory;
    }

    /// <summary>
    /// Mirrors _addBetListener. The cell loop ends at the first null entry in the array.
    /// </summary>
    public void _rmBetListener()
    {
        RL_BetBtnHnd[] aryCellBtn = UIMgr.BetBtnMgr.m_aryBetBtn;
        for (int i = 0, iMax = aryCellBtn.Length; i < iMax; i++)
        {
            if (aryCellBtn[i] == null)
                break;
            aryCellBtn[i].m_cbBetButton -= this.onBetBtnPressed;
            aryCellBtn[i].m_cbUnPressed -= this.onBetBtnUnPressed;
        }
        UIMgr.BetBtnMgr.m_cbTrack -= this.onTrackBtnPressed;
        UIMgr.BetBtnMgr.m_cbUnPressed -= this.onBetBtnUnPressed;

        UIMgr.BetBarBtnMgr.m_cbReBet -= this.onRebet;
        UIMgr.BetBarBtnMgr.m_cbClear -= this.onClear;
        UIMgr.BetBarBtnMgr.m_cbUndo -= this.onUndo;
        UIMgr.BetBarBtnMgr.m_cbDouble -= this.onDouble;
        UIMgr.BetBarBtnMgr.m_cbConfirm -= this.onConfirm;
        UIMgr.BetBarBtnMgr.m_cbTrack -= this.onTrack;
        UIMgr.BetBarBtnMgr.m_cbHistory -= this.onHistory;
    }

    /// <summary>
    /// Countdown end: disables the table, sends whatever is placed, then plays the no-more-bets
    /// sequence. If the player already confirmed, _send_BET_REQ returns at once because m_bConfirm
    /// is set.
    /// </summary>
    public void onTimeOut()
    {
        UIMgr.BetBtnMgr.setAllBtnEnable(false);
        _send_BET_REQ(1);
        StartCoroutine(_showNoMoreBet());
    }

    /// <summary>
    /// Sets the voice flag after the clip's length in seconds, so _recvDrawing does not advance
    /// while the stop-bet voice is playing.
    /// </summary>
    IEnumerator _waitStopBetVoice(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        m_bStopBetVoiceOK = true;
    }

    /// <summary>
    /// Builds and sends the bet as parallel id/amount lists over the non-zero cells. Example: cell
    /// 3 = 100 and cell 17 = 50 give ids [3, 17], amounts [100, 50] and a total of 150. An invalid
    /// bet is refunded and cleared instead. With a zero total, the request is skipped while the
    /// countdown runs; otherwise the ack is marked done so the round can end.
    /// </summary>
    void _send_BET_REQ(int cBetState)
    {
        if (m_bConfirm)
        {
            return;
        }
        m_bConfirm = true;

        UIMgr.BetBtnMgr.clearUnDoHistory();
        int totalBet = _getTotalBet(UIMgr.BetBtnMgr.m_aryBetValue);
        int iLen = UIMgr.BetBtnMgr.m_aryBetValue.Length;

        List<uint> vecBetID = new List<uint>();     // 注區ID
        List<uint> vecBetAmount = new List<uint>(); // 注區金額
        // A total is valid when it is 0 or reaches the minimum. Once the drawing notice has
        // arrived, nothing is sent.
        if (_isOverMinTotalBet() && !m_bRecvDrawing)
        {
            for (int i = 0; i < iLen; i++)
            {
                int betValue = UIMgr.BetBtnMgr.m_aryBetValue[i];
                if (betValue != 0)
                {
                    vecBetID.Add((uint)i);
                    vecBetAmount.Add((uint)betValue);
                }
            }
        }
        else
        {
            // Flags a final error only when the countdown is over and chips were on the table, so
            // the no-more-bets sequence keeps the error message visible.
            if (!UIMgr.m_cdHnd.m_bCDing && totalBet > 0)
            {
                RL_GameData.m_bFinalBetErr = true;
            }
            // The bet handlers deducted each chip from the displayed money, so the whole table
            // total is added back before clearing.
            UIMgr.TopBar.AddMoneyNow(_getTotalBet(UIMgr.BetBtnMgr.m_aryBetValue));
            _clearBet();
            totalBet = 0;
            vecBetID.Add(0);
            vecBetAmount.Add(0);
        }

        // Nothing to send while betting is still open: both flags are released so the player can
        // keep betting and confirm later.
        if (totalBet == 0 && UIMgr.m_cdHnd.m_bCDing && !m_bRecvDrawing)
        {
            m_bConfirm = false;
            m_bBetLock = false;
            return;
        }

        UIMgr.BetBtnMgr.setAllBtnEnable(false);
        UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.UNABLE);

        // m_iSendTotalBet records what went out, so a failed ack can tell a real bet from an empty
        // one.
        if (totalBet > 0)
        {
            iG07_Join_Send.Instance.Send_Bet(totalBet, vecBetID, vecBetAmount, 1);
            m_iSendTotalBet = totalBet;
            SndMgr.Play(SndMgr.SE_CONFIRM);
        }
        else
        {
            m_bRecvBetAck = true;
        }
    }

    /// <summary>
    /// Plain sum of all entries. It is used for both the live and the rebet arrays.
    /// </summary>
    int _getTotalBet(int[] vecBetValue)
    {
        int i, iMax = vecBetValue.Length;
        int totalTemp = 0;
        for (i = 0; i < iMax; i++)
        {
            totalTemp += vecBetValue[i];
        }
        return totalTemp;
    }

    /// <summary>
    /// Checks the balance against the room's entry gates. It fails below the minimum gate, and at
    /// or above the maximum gate when that is positive; 0 means no upper gate. Example: minimum
    /// gate 1000 with a balance of 800 returns false. With bShowMsg set it also disables the table
    /// and shows a message, and _onMsgBoxEnd re-enables the table.
    /// </summary>
    bool _chkMaxMinGate(bool bShowMsg = true)
    {
        iG07_ThemeSetting Gt = RL_GameData.m_ThemeSetting;
        // The balance is the constant in the code when isLocalMode is set, otherwise the client's
        // money.
        int iMoney = iG_cmdSender.Instance.isLocalMode ? 10000 : Roulette.Roulette_Client.Instance.m_userClient.money;
        if (iMoney < Gt.m_iMinGate)
        {
            if (bShowMsg)
            {
                UIMgr.BetBtnMgr.setAllBtnEnable(false);
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_MONEY_IS_BELOW_MINIMUM), _onMsgBoxEnd);
            }
            return false;
        }

        if (Gt.m_iMaxGate > 0 && iMoney >= Gt.m_iMaxGate)
        {
            if (bShowMsg)
            {
                UIMgr.BetBtnMgr.setAllBtnEnable(false);
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_MONEY_IS_ABOVE_MAXIMUM), _onMsgBoxEnd);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Compares the full table total after the change, not just the increment, with the balance.
    /// Example: 900 on the table plus a 200 chip is 1100, which fails against a balance of 1000.
    /// </summary>
    bool _isMoneyEnough(int totalBet, bool bShowBox = true)
    {
        int iMoney = iG_cmdSender.Instance.isLocalMode ? 10000 : Roulette.Roulette_Client.Instance.m_userClient.money;

        if (iMoney < totalBet)
        {
            if (bShowBox)
            {
                UIMgr.BetBtnMgr.setAllBtnEnable(false);
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg((uint)GameErrorCode.ERRORID_COIN_NOT_ENOUGH), _onMsgBoxEnd);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true when the limit is exceeded, the opposite sense of the other checks. A total
    /// exactly equal to m_iMaxBet passes.
    /// </summary>
    bool _isOverMaxTotalBet(int totalBet, bool bShowBox = true)
    {
        int maxBet = RL_GameData.m_ThemeSetting.m_iMaxBet;

        if (totalBet > maxBet)
        {
            if (bShowBox)
            {
                UIMgr.BetBtnMgr.setAllBtnEnable(false);
                string strMsg = GameErrorCode.instance.GetMsg((uint)GameErrorCode.BET_ERROR_MAX_BET);
                // The error text is split on "%s", ignoring case, and the limit is inserted
                // between the first two pieces.
                string[] splitMsg = System.Text.RegularExpressions.Regex.Split(strMsg, "%s", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                strMsg = splitMsg[0] + RL_GameData.m_ThemeSetting.m_iMaxBet + splitMsg[1];
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, strMsg, _onMsgBoxEnd);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when the total is 0 or at least m_iMinBet. Example: with a minimum of 100, a
    /// total of 50 fails and a total of 0 passes. The message is suppressed in local mode.
    /// </summary>
    bool _isOverMinTotalBet(bool bShowBox = true)
    {
        int totalBet = _getTotalBet(UIMgr.BetBtnMgr.m_aryBetValue);
        int minBet = RL_GameData.m_ThemeSetting.m_iMinBet;
        // 投注金額不低於最低或為零
        if (totalBet >= minBet || totalBet == 0)
            return true;

        if (bShowBox && !iG_cmdSender.Instance.isLocalMode)
        {
            UIMgr.BetBtnMgr.setAllBtnEnable(false);
            string strMsg = GameErrorCode.instance.GetMsg((uint)GameErrorCode.BET_ERROR_MIN_BET);
            string[] splitMsg = System.Text.RegularExpressions.Regex.Split(strMsg, "%s", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            strMsg = splitMsg[0] + RL_GameData.m_ThemeSetting.m_iMinBet + splitMsg[1];
            TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, strMsg, _onMsgBoxEnd);
        }
        return false;
    }

    /// <summary>
    /// Re-enables the table after a message only if no bet has been submitted, so dismissing a
    /// message after confirming does not reopen betting.
    /// </summary>
    void _onMsgBoxEnd()
    {
        if (!m_bConfirm)
            UIMgr.BetBtnMgr.setAllBtnEnable(true);
    }

    /// <summary>
    /// Zeroes every cell and chip and picks the bar status. The choice has two parts: rebet if the
    /// previous accepted bet is affordable and the gates pass, and a CAN_UNDO variant if undo
    /// history exists. The caller must refund the money first. The loop assumes m_aryBetValue is at
    /// least as long as m_aryBetBtn.
    /// </summary>
    void _clearBet()
    {
        int i = 0, iMax = UIMgr.BetBtnMgr.m_aryBetBtn.Length;
        for (i = 0; i < iMax; i++)
        {
            UIMgr.BetBtnMgr.m_aryBetBtn[i].clear();
            UIMgr.BetBtnMgr.m_aryBetValue[i] = 0;
        }
        UIMgr.BetBarBtnMgr.totalBet = 0;
        int iHisLen = UIMgr.BetBtnMgr.getUnDoHistoryLengh();
        int m_iReBetTotal = _getTotalBet(UIMgr.BetBtnMgr.m_aryReBetValue);
        if (m_iReBetTotal > 0 && _isMoneyEnough(m_iReBetTotal, false) && _chkMaxMinGate(false))
        {
            if (iHisLen > 0)
                UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.REBET_CAN_UNDO);
            else
                UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.REBET);
        }
        else
        {
            if (iHisLen > 0)
                UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.UNREBET_CAN_UNDO);
            else
                UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.UNREBET);
        }
        UIMgr.TopBar.SetHomeBtnDisable(false);
        // Releases the lock for the callers that end with this method, such as onClear and onUndo.
        m_bBetLock = false;
    }

    /// <summary>
    /// Handles the server's answer to Send_Bet. Success adopts the server's accepted total and
    /// cells. Failure refunds and clears the table; the bet is then either retried while time
    /// remains, or the failure is made final.
    /// </summary>
    public void onRecvBetAck(bool bSucess, bool bReBet)
    {
        int betLen = 0;
        if (RL_GameData.m_vecBetID != null)
        {
            betLen = RL_GameData.m_vecBetID.Count;
        }

        // 成功收到回應
        if (bSucess)
        {
            m_bRecvBetAck = true;
            UIMgr.BetBarBtnMgr.totalBet = RL_GameData.m_iTotalBet;

            // 有下注才顯示
            if (RL_GameData.m_iTotalBet > 0)
            {
                // The rebet array is replaced only when something was accepted. Example: ids [5]
                // and amounts [200] leave every rebet entry 0 except index 5 = 200. A zero-total
                // success keeps the previous rebet.
                UIMgr.BetBarBtnMgr.showBetResultMsg(true, false);

                System.Array.Clear(UIMgr.BetBtnMgr.m_aryReBetValue, 0, UIMgr.BetBtnMgr.m_aryReBetValue.Length);
                for (int i = 0; i < betLen; ++i)
                {
                    int id = (int)RL_GameData.m_vecBetID[i];
                    int amount = (int)RL_GameData.m_vecBetAmount[i];
                    UIMgr.BetBtnMgr.m_aryBetValue[id] = amount;
                    UIMgr.BetBtnMgr.m_aryReBetValue[id] = amount;
                }

                UIMgr.TopBar.SetHomeBtnDisable(true);
            }
            else
            {
                UIMgr.TopBar.SetHomeBtnDisable(false);
            }

            UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.UNABLE);
        }
        else
        {
            UIMgr.TopBar.AddMoneyNow(_getTotalBet(UIMgr.BetBtnMgr.m_aryBetValue));
            _clearBet();
            UIMgr.BetBarBtnMgr.totalBet = 0;

            // The failure is final when the countdown has ended or the server disallows a retry.
            // The error message and flag appear only if a non-empty bet had been sent.
            if (!UIMgr.m_cdHnd.m_bCDing || !bReBet)
            {
                m_bRecvBetAck = true;
                // 第一次失敗則告知
                if (m_iSendTotalBet != 0)
                {
                    UIMgr.BetBarBtnMgr.showBetResultMsg(false, false);
                    RL_GameData.m_bFinalBetErr = true;
                }
                UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.UNABLE);
            }
            else
            {
                // 時間內失敗則重新押注
                UIMgr.BetBarBtnMgr.showBetResultMsg(false, true);
                UIMgr.BetBarBtnMgr.setStatus((_getTotalBet(UIMgr.BetBtnMgr.m_aryReBetValue) > 0) ?
                    RL_BetBarBtnMgr.Status.REBET : RL_BetBarBtnMgr.Status.UNREBET);
                UIMgr.BetBtnMgr.setAllBtnEnable(true);
                m_bConfirm = false;
            }
            UIMgr.TopBar.SetHomeBtnDisable(false);
        }

        trace("◈ m_vecReBetValue = " + iG_ArrayToString.toString(UIMgr.BetBtnMgr.m_aryBetValue), true);
        // Syncs the top bar to the client's money when a client exists, replacing the locally
        // adjusted figure.
        if (Roulette.Roulette_Client.Instance.m_userClient != null)
            UIMgr.TopBar.SetMoneyNow(Roulette.Roulette_Client.Instance.m_userClient.money);
    }

    /// <summary>
    /// Prefixes the current time when bShowTime is set, and writes the same text to the Unity log
    /// and to DebugConsole.
    /// </summary>
    void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL)
    {
        string strResult = (bShowTime ? System.DateTime.Now + " " : string.Empty) + msg;
        Debug.LogWarning(strResult);
        DebugConsole.Log(strResult, msgType);
    }

    /// <summary>
    /// Maps a cell id to an index into the theme's per-type min/max arrays. Example: 100 gives 2. A
    /// negative id fails the first test and falls to 1; anything above 150 gives 6.
    /// </summary>
    int _getVecTypeIndex(int btnID)
    {
        int iType = -1;
        // 單注 0~36, 每局異動
        if (btnID >= 0 && btnID <= 36)
        {
            iType = 0;
        } // 內注 37~96, 每局異動
        else if (btnID <= 96)
        {
            iType = 1;
        } // 行注 97~110, 每局異動
        else if (btnID <= 110)
        {
            iType = 2;
        } // 外注 111~133, 每局異動
        else if (btnID <= 133)
        {
            iType = 3;
        } // 1~36賠率 134~144, 固定
        else if (btnID <= 144)
        {
            iType = 4;
        } // 贏錢號碼賠率 145~150, 固定
        else if (btnID <= 150)
        {
            iType = 5;
        } // 自訂再壓的回合連動的號碼 151, 固定
        else
        {
            iType = 6;
        }
        return iType;
    }

    /// <summary>
    /// Result of one cell's increment check. The default (0, 0) means nothing is to be added.
    /// </summary>
    public struct chkBetInfo
    {
        public int betAdd;
        public int thisBetValue;
    }

    /// <summary>
    /// Adds one bet unit to a cell, raised to the type minimum and capped at the type maximum.
    /// Example with unit 10, minimum 50, maximum 500: an empty cell gets betAdd 50 and value 50,
    /// and a cell at 495 gets betAdd 5 and value 500. A cell already at the maximum returns the
    /// default. The tip is shown before these checks, so it appears even when nothing is added.
    /// </summary>
    chkBetInfo _chkBet(int btnID, int curBetValue)
    {
        int iType = _getVecTypeIndex(btnID);

        int maxBet = RL_GameData.m_ThemeSetting.m_vecMaxBet[iType];
        int minBet = RL_GameData.m_ThemeSetting.m_vecMinBet[iType];
        int betUnit = UIMgr.BetBarBtnMgr.BetUnit;

        int thisBetValue = curBetValue + betUnit;
        int betAdd = betUnit;
        chkBetInfo p = new chkBetInfo();

        UIMgr.Result.onPressedBetBtnShowTipsBg(btnID);

        if (curBetValue == maxBet)
        {
            // 最大額 不再加
            return p;
        }

        if (minBet > 0 && thisBetValue < minBet)
        {
            // 低於最小額
            betAdd = minBet;
            thisBetValue = minBet;
        }

        if (maxBet > 0 && thisBetValue >= maxBet)
        {
            // 高於最大額
            betAdd -= (thisBetValue - maxBet);
            thisBetValue = maxBet;
        }

        p.betAdd = betAdd;
        p.thisBetValue = thisBetValue;
        return p;
    }

    /** 新一般注區押注處理 **/
    public void onBetBtnPressed(int btnID)
    {
        // The info panel being open blocks betting as well as the lock. After the gate check, the
        // increment is sized by _chkBet and validated against the table total and the balance.
        // Then the undo step is recorded, the chip is drawn and the money is deducted.
        if (m_bBetLock || UIMgr.InfoHnd.m_goInfo.activeInHierarchy)
        {
            return;
        }
        m_bBetLock = true;

        if (!_chkMaxMinGate())
        {
            m_bBetLock = false;
            return;
        }

        chkBetInfo chkInfo = _chkBet(btnID, UIMgr.BetBtnMgr.m_aryBetValue[btnID]);

        int betAdd = chkInfo.betAdd;
        int thisBetValue = chkInfo.thisBetValue;

        int totalBet = _getTotalBet(UIMgr.BetBtnMgr.m_aryBetValue) + betAdd;
        // A zero increment means the cell is at its maximum. The other two checks show their own
        // messages before returning.
        if (betAdd == 0 || _isOverMaxTotalBet(totalBet) || !_isMoneyEnough(totalBet))
        {
            m_bBetLock = false;
            return;
        }

        int[] thisBtnArry = new int[1];
        thisBtnArry[0] = btnID;
        UIMgr.BetBtnMgr.setUnDoHistory(thisBtnArry);
        UIMgr.BetBtnMgr.callBetBtnShowChip(btnID, thisBetValue);

        UIMgr.TopBar.AddMoneyNow(-1 * betAdd);

        UIMgr.BetBarBtnMgr.totalBet = totalBet;
        // The confirm button is enabled only when the new total meets the table minimum.
        if (_isOverMinTotalBet(false))
            UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.HADBET);
        else
            UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.HADBET_CANT_CONFIRM);

        UIMgr.TopBar.SetHomeBtnDisable(true);
        m_bBetLock = false;
    }

    /// <summary>
    /// Clears the tip shown by _chkBet on press.
    /// </summary>
    public void onBetBtnUnPressed()
    {
        UIMgr.Result.onUnPressedBetBtn();
    }

    /** 新Track押注處理 **/
    public void onTrackBtnPressed(int[] betBtnIndex)
    {
        // Places one increment on each cell of a track group. Checks run on a copy of the bet
        // values, so a repeated id builds on its earlier increment. Example: the same id twice
        // with unit 10 and no minimum adds 10 then 10, ending at 20. The real table is unchanged
        // until all checks pass.
        if (m_bBetLock || UIMgr.InfoHnd.m_goInfo.activeInHierarchy)
        {
            return;
        }
        m_bBetLock = true;

        if (!_chkMaxMinGate())
        {
            m_bBetLock = false;
            return;
        }

        int iLen = betBtnIndex.Length;
        int betAdd = 0;
        chkBetInfo[] chkInfo = new chkBetInfo[iLen];
        int[] betValue = (int[])UIMgr.BetBtnMgr.m_aryBetValue.Clone();
        // 先檢查否超過自訂同單筆限額
        for (int i = 0; i < iLen; i++)
        {
            int btnID = betBtnIndex[i];
            chkInfo[i] = _chkBet(btnID, betValue[btnID]);

            int iBtnBetAdd = chkInfo[i].betAdd;
            int iBtnThisBetValue = chkInfo[i].thisBetValue;

            betAdd += iBtnBetAdd;
            // 最小Tube需增加 最小注區需疊加 遞增
            if (iBtnBetAdd > 0)
            {
                betValue[btnID] = iBtnThisBetValue;
            }
        }

        // The whole group is accepted or rejected together against the total limit and the
        // balance.
        int totalBet = _getTotalBet(UIMgr.BetBtnMgr.m_aryBetValue) + betAdd;
        if (betAdd == 0 || _isOverMaxTotalBet(totalBet) || !_isMoneyEnough(totalBet))
        {
            m_bBetLock = false;
            return;
        }

        UIMgr.BetBtnMgr.setUnDoHistory(betBtnIndex);

        for (int i = 0; i < iLen; i++)
        {
            int btnID = betBtnIndex[i];
            if (chkInfo[i].betAdd > 0)
            {
                // Cells whose increment was 0 are left untouched. A repeated id is redrawn with
                // its later, larger value.
                UIMgr.BetBtnMgr.callBetBtnShowChip(btnID, chkInfo[i].thisBetValue);
            }
        }
        UIMgr.TopBar.AddMoneyNow(-1 * betAdd);

        UIMgr.BetBarBtnMgr.totalBet = totalBet;
        UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.HADBET);

        UIMgr.TopBar.SetHomeBtnDisable(true);
        m_bBetLock = false;
    }

    /// <summary>
    /// Doubles each non-empty cell that is below its maximum, with the same minimum and maximum
    /// adjustment as _chkBet. Example with minimum 50: 30 doubles to 60 with betAdd 30. With
    /// maximum 500: 300 doubles to 600, capped at 500, so betAdd is 200. The loop index is used as
    /// the cell id for the type lookup.
    /// </summary>
    public void onDouble()
    {
        if (m_bBetLock || UIMgr.InfoHnd.m_goInfo.activeInHierarchy)
        {
            return;
        }
        m_bBetLock = true;

        if (!_chkMaxMinGate())
        {
            m_bBetLock = false;
            return;
        }

        int i = 0, iMax = UIMgr.BetBtnMgr.m_aryBetBtn.Length;
        int betAdd = 0;
        chkBetInfo[] chkInfo = new chkBetInfo[iMax];
        for (i = 0; i < iMax; i++)
        {
            // 檢查下注值是否tmp<此DB區最小金額
            int iType = _getVecTypeIndex(i);
            int maxBet = RL_GameData.m_ThemeSetting.m_vecMaxBet[iType];
            int minBet = RL_GameData.m_ThemeSetting.m_vecMinBet[iType];
            int oldBetValue = UIMgr.BetBtnMgr.m_aryBetValue[i];
            int thisBetValue = oldBetValue * 2;
            int betTempAdd = oldBetValue;
            chkBetInfo p = new chkBetInfo();
            if (oldBetValue == maxBet || oldBetValue == 0)
            {
                chkInfo[i] = p;
                // 達到上限不處理
                continue;
            }

            if (minBet > 0 && thisBetValue < minBet)
            {
                // 低於最小額
                betTempAdd = minBet;
                thisBetValue = minBet;
            }

            if (maxBet > 0 && thisBetValue >= maxBet)
            {
                // 高於最大額
                betTempAdd -= (thisBetValue - maxBet);
                thisBetValue = maxBet;
            }

            p.betAdd = betTempAdd;
            p.thisBetValue = thisBetValue;
            chkInfo[i] = p;

            betAdd += betTempAdd;
        }

        int totalBet = _getTotalBet(UIMgr.BetBtnMgr.m_aryBetValue) + betAdd;

        if (betAdd == 0 || _isOverMaxTotalBet(totalBet) || !_isMoneyEnough(totalBet))
        {
            m_bBetLock = false;
            return;
        }

        // Records an undo snapshot before any chip changes, so the double can be undone.
        UIMgr.BetBtnMgr.setUnDoHistoryNow();

        for (i = 0; i < iMax; i++)
        {
            if (chkInfo[i].betAdd > 0)
            {
                UIMgr.BetBtnMgr.callBetBtnShowChip(i, chkInfo[i].thisBetValue);
            }
        }
        UIMgr.TopBar.AddMoneyNow(-1 * betAdd);

        UIMgr.BetBarBtnMgr.totalBet = totalBet;
        if (_isOverMinTotalBet(false))
            UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.HADBET);
        else
            UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.HADBET_CANT_CONFIRM);

        SndMgr.Play(SndMgr.SE_BET_DOUBLE);
        m_bBetLock = false;
    }

    /// <summary>
    /// Replays the previous round's accepted bet from m_aryReBetValue. Each cell is set to its
    /// rebet value, including zeros, and the full rebet total is deducted from the displayed money.
    /// </summary>
    public void onRebet()
    {
        if (m_bBetLock || UIMgr.InfoHnd.m_goInfo.activeInHierarchy)
        {
            return;
        }
        m_bBetLock = true;

        if (!_chkMaxMinGate())
        {
            m_bBetLock = false;
            return;
        }

        int[] aryReBet = UIMgr.BetBtnMgr.m_aryReBetValue;
        int totalBet = _getTotalBet(aryReBet);
        if (!_isMoneyEnough(totalBet) || _isOverMaxTotalBet(totalBet))
        {
            m_bBetLock = false;
            return;
        }

        UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.UNABLE);

        UIMgr.TopBar.AddMoneyNow(-1 * totalBet);
        UIMgr.BetBtnMgr.setUnDoHistoryNow();
        int i = 0, iMax = UIMgr.BetBtnMgr.m_aryBetBtn.Length;

        for (i = 0; i < iMax; i++)
        {
            UIMgr.BetBtnMgr.callBetBtnShowChip(i, aryReBet[i]);
        }
        UIMgr.BetBarBtnMgr.totalBet = totalBet;
        UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.HADBET);

        UIMgr.TopBar.SetHomeBtnDisable(true);
        m_bBetLock = false;
    }

    /// <summary>
    /// Takes an undo snapshot first so the clear can be undone, refunds the table total, then
    /// _clearBet zeroes the cells and releases the lock.
    /// </summary>
    public void onClear()
    {
        if (m_bBetLock || UIMgr.InfoHnd.m_goInfo.activeInHierarchy)
        {
            return;
        }
        m_bBetLock = true;

        UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.UNABLE);

        SndMgr.Play(SndMgr.SE_BET_CLEAR, false, -1f, 1, 0.3f, false);
        UIMgr.BetBtnMgr.setUnDoHistoryNow();
        UIMgr.TopBar.AddMoneyNow(_getTotalBet(UIMgr.BetBtnMgr.m_aryBetValue));
        _clearBet();
    }

    /// <summary>
    /// Reverts the last undo step and refunds the difference. Example: 150 on the table with 100
    /// left after undo adds 50 back. When callUnDoHistory returns 0 or nothing remains, the table
    /// is cleared and the whole prior total is refunded.
    /// </summary>
    public void onUndo()
    {
        if (m_bBetLock || UIMgr.InfoHnd.m_goInfo.activeInHierarchy)
        {
            return;
        }
        m_bBetLock = true;

        int totalBet = _getTotalBet(UIMgr.BetBtnMgr.m_aryBetValue);
        int resultBetValue = 0;

        if (UIMgr.BetBtnMgr.callUnDoHistory() == 0)
        {
            _clearBet();
        }
        else
        {
            resultBetValue = _getTotalBet(UIMgr.BetBtnMgr.m_aryBetValue);
            if (resultBetValue > 0)
            {
                if (_isOverMinTotalBet(false))
                    UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.HADBET);
                else
                    UIMgr.BetBarBtnMgr.setStatus(RL_BetBarBtnMgr.Status.HADBET_CANT_CONFIRM);
            }
            else
            {
                _clearBet();
            }
        }

        UIMgr.BetBarBtnMgr.totalBet = resultBetValue;
        UIMgr.TopBar.AddMoneyNow(totalBet - resultBetValue);

        SndMgr.Play(SndMgr.SE_BET_UNDO);
        m_bBetLock = false;
    }

    /// <summary>
    /// The lock stays held after a successful send, so the table cannot be edited again. It is
    /// released only by the empty-send return in _send_BET_REQ or by _clearBet.
    /// </summary>
    public void onConfirm()
    {
        if (m_bBetLock || UIMgr.InfoHnd.m_goInfo.activeInHierarchy)
        {
            return;
        }
        m_bBetLock = true;

        _send_BET_REQ(1);
    }

    /// <summary>
    /// The button's current sprite name serves as the toggle state: the "topBar_track_no" sprite
    /// means the track is hidden, so it is shown. No bet lock is needed because bets are not
    /// changed.
    /// </summary>
    public void onTrack()
    {
        if (UIMgr.InfoHnd.m_goInfo.activeInHierarchy)
            return;

        string strStatus = UIMgr.BetBarBtnMgr.m_btnTrack.normalSprite;
        if (strStatus == "topBar_track_no")
        {
            UIMgr.BetBtnMgr.showTrack();
        }
        else
        {
            UIMgr.BetBtnMgr.hideTrack();
        }
        SndMgr.Play(SndMgr.SE_BTN);
    }

    /// <summary>
    /// Same sprite-based toggle as onTrack, for the history panel.
    /// </summary>
    public void onHistory()
    {
        if (UIMgr.InfoHnd.m_goInfo.activeInHierarchy)
            return;

        string strStatus = UIMgr.BetBarBtnMgr.m_btnHistory.normalSprite;
        if (strStatus == "topBar_history_no")
        {
            UIMgr.HistoryMgr.show();
        }
        else
        {
            UIMgr.HistoryMgr.hide();
        }
        SndMgr.Play(SndMgr.SE_BTN);
    }
}
