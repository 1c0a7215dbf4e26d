/*
 * Runs the betting phase of a round as a small state machine that Update polls each frame: INIT
 * opens the bet panel, RECV_STOP_BETTING waits for the server's stop signal, RECV_DRAWING waits
 * for both the drawing message and the local stage animation, then NEXT_STATE. Network callbacks
 * only raise flags, and Update acts on them later, so server events and frame logic meet through
 * these shared booleans. While betting is open, button and bar callbacks build per-slot credit
 * values in the bet-button manager and take the amounts off the displayed money. A timeout or a
 * confirm then sends one bet request, with values scaled by 10 into ints. The ack writes the
 * server's values back and stores them as the next re-bet list. Enabling the component restarts
 * the phase at INIT, and disabling it unsubscribes handlers and resets the flags.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AB3D_StateBetting : MonoBehaviour
{
    // 押倍階段
    public enum State
    {
        NONE,
        WAIT,
        INIT,
        RECV_STOP_BETTING,
        RECV_DRAWING,
        NEXT_STATE,
    }
    [HideInInspector]
    public State m_sStu;
    [HideInInspector]
    public State m_sBefStu;

    /// <summary>
    /// Guard against re-entry. Each button or bar action sets it first, and every exit path
    /// releases it, except confirm.
    /// </summary>
    private bool m_bBetLock;           //押注按鈕壓下暫時鎖住狀態
    /// <summary>
    /// Set once a bet request is sent. It blocks any second send, and _onMsgBoxEnd will not
    /// re-enable the buttons while it is set. Only _init or a retryable failure ack resets it.
    /// </summary>
    bool m_bConfirm;
    /// <summary>
    /// Latched by the ack handler. Once true it stays true until the next _init, and it turns
    /// sending into a local failure.
    /// </summary>
    bool m_bGsNotRecvBet = false;
    /// <summary>
    /// Scaled total of the last request actually sent, or 0 if none was sent. A failure ack shows
    /// an error message only when this is nonzero.
    /// </summary>
    int m_iSendTotalBet;

    bool m_bRecvToDrawing;
    bool m_bRecvBetAck;
    bool m_bRecvStopBet;
    bool m_bRecvDrawing;
    bool m_bStopBetVoiceOK;

    // 資源
    AB3D_GlobalResource GlobalResource;
    AB3D_BetPanelMgr BetPanel;
    AnimalBand3D_SoundMgr SndMgr;

    /// <summary>
    /// Becomes true only after AnimalStageRotate has closed the panel and started the stage.
    /// _recvDrawing waits for it as well as for the server flag.
    /// </summary>
    bool m_bSetPlay = false;

    void Start()
    {
        GlobalResource = AB3D_GlobalResource.Instance;
        BetPanel = GlobalResource.BetPanelMgr;
        SndMgr = GlobalResource._animalBand3D_SoundMgr;

        // These two handlers are assigned, which replaces any previous ones, and they stay for the
        // object's lifetime. The ack and stop-betting handlers are added in OnEnable and removed
        // in OnDisable.
        AnimalBand3D_Join_Recv.Instance.dgSkipToDrawing = onRecvSkipToDrawing;
        AnimalBand3D_Join_Recv.Instance.dgDrawing = onRecvDrawing;

        // Keeps Update idle until outside code enables the component. Each enable then starts the
        // phase from INIT.
        enabled = false;
    }

	void Update ()
    {
        // Only these three states have work. NONE, WAIT and NEXT_STATE fall through, so the
        // component sits idle in them.
        switch(m_sStu)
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

    void OnEnable()
    {
        AnimalBand3D_Join_Recv.Instance.dgBetAck += onRecvBetAck;
        AnimalBand3D_Join_Recv.Instance.dgStopBetting += onRecvStopBetting;
        // The handlers are subscribed before the first Update runs _init, so a stop-betting or ack
        // message that arrives meanwhile is still recorded.
        m_sStu = State.INIT;
    }

    void OnDisable()
    {
        AnimalBand3D_Join_Recv.Instance.dgBetAck -= onRecvBetAck;
        AnimalBand3D_Join_Recv.Instance.dgStopBetting -= onRecvStopBetting;
        _rmBetListener();
        clear();
    }

    public void clear()
    {
        // Keeps the state the phase was in when cleared, for the drawing log in onRecvDrawing.
        m_sBefStu = m_sStu;
        m_sStu = State.NONE;

        m_bRecvToDrawing = false;
        m_bRecvBetAck = false;
        m_bRecvStopBet = false;
        m_bRecvDrawing = false;
        m_bSetPlay = false;
        // Stops the round timeout watchdog started in _init, so it cannot fire after the phase
        // ends.
        GlobalResource.TimeOutChk.Stop();
    }

    private void _init()
    {
        trace("### BetState ###");
        m_sBefStu = m_sStu;

        //開場計時器：開始倒時
        GlobalResource.SetBetting();
        // Starts the timeout watchdog for the theme's bet time plus an added grace delay. clear()
        // stops it.
        GlobalResource.TimeOutChk.StartCD(AnimalBand3D_GameData.m_ThemeSetting.m_iBetTime, GlobalResource.TimeOutChk.DEF_DELAY_BET_WAIT_ADD, "BetState");

        // Resets every per-round flag so no server signal or lock from the previous round leaks
        // into this one.
        m_bRecvToDrawing = false;
        m_bRecvBetAck = false;
        m_bRecvStopBet = false;
        m_bRecvDrawing = false;
        m_bSetPlay = false;
        m_bBetLock = false;
        m_bConfirm = false;
        m_bGsNotRecvBet = false;
        m_iSendTotalBet = 0;
           m_bSetPlay = false;

        // The home button starts enabled. It is disabled once a bet is placed or accepted, and
        // enabled again on clear or failure.
        GlobalResource.TopBar.SetHomeBtnDisable(false);

        BetPanel.m_betBtnMgr.clear();

        if (m_bRecvToDrawing)
        {
            m_sStu = State.RECV_DRAWING;
        }
        else
        {
            m_sStu = State.RECV_STOP_BETTING;

            GlobalResource._animalStageController.ChangeAnimalLight_Dark();
            GlobalResource._aB3D_ResultController.setOdds(AnimalBand3D_GameData.m_mainOddsList, AnimalBand3D_GameData.m_pokerOddsList);
            // Subscribed once per _init. OnDisable removes them, so one enable/disable cycle
            // leaves no subscriptions behind.
            _addBetListener();
            BetPanel.m_betBarMgr.totalBet = 0;
            // The panel animates in first. Its callback onBetPanelIn then starts the countdown and
            // unlocks the buttons.
            BetPanel.ShowPanel(onBetPanelIn);
        }
    }
    public void onBetPanelIn()
    {
        SndMgr.Play(SndMgr._gameStart);
        // When this countdown ends, onTimeOut sends the request with state 1. The request still
        // goes out if the player never pressed confirm.
        BetPanel.m_cdHnd.startCD(AnimalBand3D_GameData.m_ThemeSetting.m_iBetTime, onTimeOut);
        GlobalResource._animalStageController.AllAnimalAnimPhaseOne();

        //檢查重複下註
        float fReBetValue = _getTotalBet(BetPanel.m_betBtnMgr.m_vecReBetValue);
        // Checked with messages suppressed, so no popup appears at round start. Re-bet is offered
        // only if the last accepted bet is nonzero, fits the current balance and passes the money
        // gate.
        if (fReBetValue > 0 && _isMoneyEnough(fReBetValue, false) && _chkMaxMinGate(false))
        {
            BetPanel.m_betBarMgr.setStatus(AB3D_BetBarBtnMgr.Status.REBET);
        }
        else
        {
            BetPanel.m_betBarMgr.setStatus(AB3D_BetBarBtnMgr.Status.UNREBET);
        }

        BetPanel.m_betBtnMgr.setAllStatus(AB3D_BetBtnHnd.Status.CAN_CLICK);
    }
    //時間到，Send押注
    public void onTimeOut()
    {
        Debug.Log("押注倒數時間到(停止押注) !!!!!");
        _send_BET_REQ(1); //1:停止押注
    }
    /// <summary>
    /// 發送下注封包
    /// </summary>
    /// <param name="cBetState">0:可重複押注  1:停止下注</param>
    private void _send_BET_REQ(int cBetState)
    {
        // Makes every path that sends (timeout, confirm) send at most once per round, unless a
        // failure ack clears m_bConfirm.
        if (m_bConfirm== true)
            return;
        m_bConfirm = true;

        //Send BET_REQ
        BetPanel.m_betBtnMgr.setAllStatus(AB3D_BetBtnHnd.Status.LOCK_BRIGHT);
        BetPanel.m_betBarMgr.setStatus(AB3D_BetBarBtnMgr.Status.SPIN);
        float fTotalBet = _getTotalBet(BetPanel.m_betBtnMgr.m_vecBetValue);
        // Credits become tenths, truncated toward zero. For example, a total of 12.5 becomes 125,
        // and 0.25 becomes 2.
        int iSendBet = (int)(fTotalBet * 10);
        _isOverMinTotalBet(fTotalBet);

        // When the server has flagged that it is not receiving bets, nothing is sent. A nonzero
        // local bet is only logged to the server and shown as a failed bet.
        if (!m_bGsNotRecvBet)
        {   
            List<int> main = new List<int>();
            // Slots 0–11 are the main bets. Each one is scaled by 10 in the same way as the total.
            for (int i = 0; i < 12; ++i)
            {
                main.Add((int)(BetPanel.m_betBtnMgr.m_vecBetValue[i] * 10));
            }
            //撲克牌以及joker
            List<int> poker = new List<int>(3);
            // Slots 12 and 13 are the two poker bets and slot 14 is the joker, all sent as a
            // second list.
            poker.Add((int)(BetPanel.m_betBtnMgr.m_vecBetValue[12] * 10));
            poker.Add((int)(BetPanel.m_betBtnMgr.m_vecBetValue[13] * 10));
            poker.Add((int)(BetPanel.m_betBtnMgr.m_vecBetValue[14] * 10));

            AnimalBand3D_Join_Send.Instance.Send_Bet(new iG08_BetInfo() { m_pokerBetList = poker, m_mainBetList = main }, iSendBet, (sbyte)cBetState);
            m_iSendTotalBet = iSendBet;
        }
        else
        {
            if (fTotalBet > 0)
            {
                m_iSendTotalBet = 0;
                AnimalBand3D_Join_Send.Instance.Send_Client_Log("server drawing， not send bet = " + fTotalBet);
                BetPanel.m_betBarMgr.showBetResultMsg(false, false);
            }
        }
    }
    //等待RECV_STOP_BETTING
    private void _recvStopBetting()
    {
        // Polled every frame until onRecvStopBetting sets the flag. The state change makes this
        // branch run only once.
        if (m_bRecvStopBet == true)
        {
            GlobalResource._stageBackGround.StopBetting();

            trace("=== _recvStopBetting ===");
            m_sBefStu = m_sStu;
            m_sStu = State.RECV_DRAWING;

            // The panel close and stage start are delayed in a coroutine. _recvDrawing will not
            // advance until that coroutine sets m_bSetPlay.
            StartCoroutine(AnimalStageRotate());
            // Stops the panel countdown if the server stopped betting before it ran out.
            if (BetPanel.m_cdHnd.m_bCDing == true)
                BetPanel.m_cdHnd.stopCD();
        }
    }
    IEnumerator AnimalStageRotate()
    {
        // Waits 0.7 seconds before closing the bet panel.
        yield return new WaitForSeconds(0.7f);
        BetPanel.ClosePanel();
        GlobalResource._animalStageController.AllAnimalAnimOff();
        GlobalResource._animalStageController._animalRotateTool.SetVirtualPlay();
        GlobalResource._animalStageController._pointRotateTool.SetVirtualPlay();

        SndMgr.Play(SndMgr._goodLuck);
        StartCoroutine(ShowGoodLuck(0f));
        // Set last, so the drawing state can only complete after the panel is closed and the
        // rotation tools are started.
        m_bSetPlay = true;
    }
    IEnumerator ShowGoodLuck(float delaytime)
    {
        yield return new WaitForSeconds(delaytime);
        GlobalResource.GoodLuckWordObj.SetActive(true);
        GlobalResource.GoodLuckWordObj.GetComponent<UISprite>().alpha = 1;
        GlobalResource.GoodLuckWordObj.GetComponent<TweenAlpha>().enabled = true;
    }
    //等待RECV_DRAWING
    private void _recvDrawing()
    {
        // Both conditions are needed. The server's drawing message can arrive before the local
        // rotation setup finishes, and either order works.
        if (m_bRecvDrawing == true && m_bSetPlay == true)
        {
            SndMgr.StopMusic();

            trace("=== _recvDrawing ===");
            m_sBefStu = m_sStu;
            // Update has no case for NEXT_STATE, so the component stays idle from here until it is
            // disabled.
            m_sStu = State.NEXT_STATE;
        }
    }

    public void onRecvSkipToDrawing()
    {
        // Only sets a flag. _init resets it to false, and the only place that reads it is in
        // _init, right after that reset.
        m_bRecvToDrawing = true;
    }

    public void onRecvDrawing()
    {
        // The flag is set in any state, so a drawing message that arrives early is honoured when
        // RECV_DRAWING is reached. The early arrival is reported to the server log.
        m_bRecvDrawing = true;
        if (m_sStu != State.RECV_DRAWING)
        {
            string sLog = "bet state - onRecv_GAME_DRAWING(), stu = " + m_sStu + " befStu = " + m_sBefStu;
            AnimalBand3D_Join_Send.Instance.Send_Client_Log(sLog);
        }
    }
    //舊版回傳false不需要HomeCmd
    public void onRecvBetAck(bool bSucess, bool bReBet, bool bGsNotRecvBet)
    {
        m_bGsNotRecvBet = m_bGsNotRecvBet || bGsNotRecvBet;//重送B封包時，使用者點擊DOUBLE ，G路徑會執行deleteBet，需要重新設定m_bGsNotRecvBet
        if (bSucess)
        {

            // On success the server's accepted bet info is the source of truth for the buttons and
            // for the result display.
            BetPanel.m_betBtnMgr.setBetValue(AnimalBand3D_GameData.m_betInfo.m_mainBetList, AnimalBand3D_GameData.m_betInfo.m_pokerBetList);
            GlobalResource._aB3D_ResultController.setBetValue(AnimalBand3D_GameData.m_betInfo.m_mainBetList, AnimalBand3D_GameData.m_betInfo.m_pokerBetList);
            // This sums the raw scaled ints, so the result is only used to test for a nonzero bet.
            if (_getTotalBet(AnimalBand3D_GameData.m_betInfo.m_mainBetList) + _getTotalBet(AnimalBand3D_GameData.m_betInfo.m_pokerBetList) > 0)
            {
                // Builds the re-bet list in slot order: main entries divided by 10, then the poker
                // entries. With 12 main and 3 poker entries this gives slots 0–14.
                List<float> reBetList = new List<float>();
                for (int i = 0; i < AnimalBand3D_GameData.m_betInfo.m_mainBetList.Count; i++)
                {
                    reBetList.Add(AnimalBand3D_GameData.m_betInfo.m_mainBetList[i] / 10f);
                }
                for (int i = 0; i < AnimalBand3D_GameData.m_betInfo.m_pokerBetList.Count; i++)
                {
                    reBetList.Add(AnimalBand3D_GameData.m_betInfo.m_pokerBetList[i] / 10f);
                }
                BetPanel.m_betBtnMgr.m_vecReBetValue = reBetList;
            }

            // Scaled back to credits. For example, an m_iTotalBet of 125 shows as 12.5.
            BetPanel.m_betBarMgr.totalBet = AnimalBand3D_GameData.m_iTotalBet / 10f;
            if (AnimalBand3D_GameData.m_iTotalBet > 0)
            {
                BetPanel.m_betBarMgr.showBetResultMsg(true, false);
                GlobalResource.TopBar.SetHomeBtnDisable(true);
            }
            else
            {
                GlobalResource.TopBar.SetHomeBtnDisable(false);
            }
            BetPanel.m_betBtnMgr.showStopBetting();
        }
        else
        {
            BetPanel.m_betBtnMgr.setBetValue(AnimalBand3D_GameData.m_betInfo.m_mainBetList, AnimalBand3D_GameData.m_betInfo.m_pokerBetList);
            GlobalResource._aB3D_ResultController.setBetValue(AnimalBand3D_GameData.m_betInfo.m_mainBetList, AnimalBand3D_GameData.m_betInfo.m_pokerBetList);

            BetPanel.m_betBarMgr.totalBet = 0;

            // The failure is final when the countdown has already ended or the ack is not for a
            // retryable bet. Otherwise the player may bet again.
            if (!BetPanel.m_cdHnd.m_bCDing || !bReBet)
            {
                if (m_iSendTotalBet != 0)
                {
                    BetPanel.m_betBarMgr.showBetResultMsg(false, false);
                }

                BetPanel.m_betBtnMgr.showStopBetting();
                // Marks the round's bet as failed in shared game data.
                AnimalBand3D_GameData.m_bFinalBetErr = true;
            }
            else
            {
                BetPanel.m_betBarMgr.showBetResultMsg(false, true);

                //取得總投注數
                BetPanel.m_betBarMgr.setStatus(_getTotalBet(BetPanel.m_betBtnMgr.m_vecReBetValue) > 0 ? AB3D_BetBarBtnMgr.Status.REBET : AB3D_BetBarBtnMgr.Status.UNREBET);
                BetPanel.m_betBtnMgr.setAllStatus(AB3D_BetBtnHnd.Status.CAN_CLICK);

                // Reopens sending and input so the player can place and confirm a new bet before
                // the countdown ends.
                m_bConfirm = false;
                m_bBetLock = false;

            }

            GlobalResource.TopBar.SetHomeBtnDisable(false);
        }

        trace("◈ m_vecReBetValue = " + iG_ArrayToString.toString(BetPanel.m_betBtnMgr.m_vecReBetValue));

        // Resets the displayed money to the client's real balance. This overrides the local
        // deductions and refunds made by AddMoneyNow during betting.
        GlobalResource.TopBar.SetMoneyNow(AnimalBand.AnimalBandClient.Instance.m_userClient.money);
    }
    //不可下注
    public void onRecvStopBetting()
    {
        m_bRecvStopBet = true;
    }

    //加入玩家下注事件
    private void _addBetListener()
    {
        for (int i = 0; i < BetPanel.m_betBtnMgr.m_vecBetBtn.Count; i++)
        {
            BetPanel.m_betBtnMgr.m_vecBetBtn[i].m_cbOnBtnPressed += onBetBtnPressed;
        }

        BetPanel.m_betBarMgr.m_cbReBet += onRebet;
        BetPanel.m_betBarMgr.m_cbClear += onClear;
        BetPanel.m_betBarMgr.m_cbConfirm += onConfirm;
        
    }

    //移除玩家下注事件
    private void _rmBetListener()
    {
        for (int i = 0; i < BetPanel.m_betBtnMgr.m_vecBetBtn.Count; i++)
        {
            BetPanel.m_betBtnMgr.m_vecBetBtn[i].m_cbOnBtnPressed -= onBetBtnPressed;
        }

        BetPanel.m_betBarMgr.m_cbReBet -= onRebet;
        BetPanel.m_betBarMgr.m_cbClear -= onClear;
        BetPanel.m_betBarMgr.m_cbConfirm -= onConfirm;
    }

    //可下注時玩家可做的行為
    //如果押注金額超過額度上限，顯示提示框
    public void onBetBtnPressed(AB3D_BetBtnHnd btnHnd)
    {
        // A second press while one is being handled is dropped, not queued.
        if (m_bBetLock == true)
            return;
        m_bBetLock = true;

        if (_chkMaxMinGate() == false)
        {
            m_bBetLock = false;
            return;
        }
        
        int iBtnIndex = btnHnd.m_iBetIndex;
        float fBetUnit = BetPanel.m_betBarMgr.BetUnit;
        float fBetValue = btnHnd.Bet;

        iG08_ThemeInfo theme = AnimalBand3D_GameData.m_ThemeSetting;

        float fMinBet = 0;
        // The slot index picks the limits: 0–11 use the main limits, 12–13 the poker limits, and
        // any higher index the joker limits.
        if (iBtnIndex < 12)
        {
            fMinBet = theme.m_iMainMinBet;
        }
        else if (iBtnIndex == 12 || iBtnIndex == 13)
        {
            fMinBet = theme.m_iPokerMinBet;
        }
        else
        {
            fMinBet = theme.m_iJokerMinBet;
        }

        float fMaxBet = 0;
        if (iBtnIndex < 12)
        {
            fMaxBet = theme.m_iMainMaxBet;
        }
        else if (iBtnIndex == 12 || iBtnIndex == 13)
        {
            fMaxBet = theme.m_iPokerMaxBet;
        }
        else
        {
            fMaxBet = theme.m_iJokerMaxBet;
        }

        // A slot already at its maximum ignores further presses. A max of 0 means no per-slot
        // maximum.
        if (fMaxBet > 0 && fBetValue == fMaxBet)
        {
            m_bBetLock = false;
            return;
        }

        // The cap on the round total is checked with the unclamped unit, before the min/max
        // adjustment below.
        if (theme.m_iMaxBet > 0 && _getTotalBet(BetPanel.m_betBtnMgr.m_vecBetValue) + fBetUnit > theme.m_iMaxBet)
        {
            m_bBetLock = false;
            //押注此金額會超過最大總押註數                    
            Debug.Log("若押注此金額會超過最大總押注數 !!!");

            string sMsg2 = lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.BET_ERROR_MAX_BET);
            // Splits the localized message on "%s" and puts the max bet, converted to cents,
            // between the first two parts.
            string[] paramList2 = System.Text.RegularExpressions.Regex.Split(sMsg2, "%s", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            string sSendMsg2 = paramList2[0] + iG_RatioCtrl.Instance.CreditToCent(theme.m_iMaxBet).ToString() + paramList2[1];
            TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, sSendMsg2);
            return;
        }

        BetPanel.m_betBarMgr.setStatus(AB3D_BetBarBtnMgr.Status.UNABLE);
        // Adds one unit, then clamps. For example, with min 10 and max 20, a value of 3 plus 5
        // becomes 10 with unit 7, and 18 plus 5 becomes 20 with unit 2.
        fBetValue += fBetUnit;
        if (fBetValue < fMinBet)
        {
            fBetUnit += (fMinBet - fBetValue);
            fBetValue = fMinBet;
        }
        if (fMaxBet > 0 && fBetValue > fMaxBet)
        {
            fBetUnit -= (fBetValue - fMaxBet);
            fBetValue = fMaxBet;
        }
        // The money check uses the adjusted unit, so a min/max clamp changes how much this press
        // needs.
        if (_isMoneyEnough(BetPanel.m_betBarMgr.totalBet + fBetUnit) == false)
        {
            m_bBetLock = false;
            // If the press fails for lack of money, the bar is restored to match the existing
            // bets: clear if any are placed, otherwise re-bet or no re-bet.
            if (_getTotalBet(BetPanel.m_betBtnMgr.m_vecBetValue) > 0)
                BetPanel.m_betBarMgr.setStatus(AB3D_BetBarBtnMgr.Status.CLEAR);
            else
            {
                float fReBetValue = _getTotalBet(BetPanel.m_betBtnMgr.m_vecReBetValue);
                if (fReBetValue > 0 && _isMoneyEnough(fReBetValue) == true)
                {
                    BetPanel.m_betBarMgr.setStatus(AB3D_BetBarBtnMgr.Status.REBET);
                }
                else
                {
                    BetPanel.m_betBarMgr.setStatus(AB3D_BetBarBtnMgr.Status.UNREBET);
                }
            }
            return;
        }

        // Only the displayed money is deducted here, in cents. The real balance is resynced when
        // the ack arrives.
        GlobalResource.TopBar.AddMoneyNow(-1 * iG_RatioCtrl.Instance.CreditToCent(fBetUnit));

        btnHnd.Bet = fBetValue;
        BetPanel.m_betBarMgr.totalBet += fBetUnit;
        BetPanel.m_betBtnMgr.m_vecBetValue[iBtnIndex] = fBetValue;

        //檢查是否已經可以確認下注
        if (_isOverMinTotalBet(BetPanel.m_betBarMgr.totalBet, false) == true)
        {
            BetPanel.m_betBarMgr.setStatus(AB3D_BetBarBtnMgr.Status.CLEAR);
        }
        else
        {
            BetPanel.m_betBarMgr.setStatus(AB3D_BetBarBtnMgr.Status.CLEAR_CANT_CONFIRM);
        }

        if (fBetValue > 0)
        {
            btnHnd.SetBetChangeSprite(true);
        }
        else
        {
            btnHnd.SetBetChangeSprite(false);
        }


        // Slots are paired onto bet sounds 1–6. Slots 1 and 5 have their own sounds, and the rest
        // (slots 9 and 15+) fall to sound 9.
        if (iBtnIndex == 0 || iBtnIndex == 3) SndMgr.Play(SndMgr._Bet1);
        else if (iBtnIndex == 4 || iBtnIndex == 7) SndMgr.Play(SndMgr._Bet2);
        else if (iBtnIndex == 8 || iBtnIndex == 11) SndMgr.Play(SndMgr._Bet3);
        else if (iBtnIndex == 2 || iBtnIndex == 12) SndMgr.Play(SndMgr._Bet4);
        else if (iBtnIndex == 6 || iBtnIndex == 14) SndMgr.Play(SndMgr._Bet5);
        else if (iBtnIndex == 10 || iBtnIndex == 13) SndMgr.Play(SndMgr._Bet6);
        else if (iBtnIndex == 1) SndMgr.Play(SndMgr._Bet7);
        else if (iBtnIndex == 5) SndMgr.Play(SndMgr._Bet8);
        else SndMgr.Play(SndMgr._Bet9);
        GlobalResource.TopBar.SetHomeBtnDisable(true);

        m_bBetLock = false;
    }

    //重複押注
    public void onRebet()
    {
        if (m_bBetLock == true)
            return;
        m_bBetLock = true;
        if (_chkMaxMinGate() == false)
        {
            m_bBetLock = false;
            return;
        }

        List<float> reBetValueList = BetPanel.m_betBtnMgr.m_vecReBetValue;
        float fTotalReBet = _getTotalBet(reBetValueList);
        // The whole re-bet total has to fit the current balance, or nothing changes.
        if (_isMoneyEnough(fTotalReBet) == false)
        {
            m_bBetLock = false;
            return;
        }

        BetPanel.m_betBarMgr.setStatus(AB3D_BetBarBtnMgr.Status.UNABLE);

        GlobalResource.TopBar.AddMoneyNow(-1 * iG_RatioCtrl.Instance.CreditToCent(fTotalReBet));


        int iCnt = 0;
        // Copies the re-bet list index by index onto the buttons. The list must have at least one
        // entry per button.
        for (iCnt = 0; iCnt < BetPanel.m_betBtnMgr.m_vecBetBtn.Count; iCnt++)
        {
            BetPanel.m_betBtnMgr.m_vecBetBtn[iCnt].Bet = reBetValueList[iCnt];
            BetPanel.m_betBtnMgr.m_vecBetValue[iCnt] = reBetValueList[iCnt];

            if (reBetValueList[iCnt] > 0)
            {
                BetPanel.m_betBtnMgr.m_vecBetBtn[iCnt].SetBetChangeSprite(true);
            }
            else
            {
                BetPanel.m_betBtnMgr.m_vecBetBtn[iCnt].SetBetChangeSprite(false);
            }
        }
        // The total is replaced, not added to, and matches the values copied above.
        BetPanel.m_betBarMgr.totalBet = fTotalReBet;
        BetPanel.m_betBarMgr.setStatus(AB3D_BetBarBtnMgr.Status.CLEAR);

        SndMgr.Play(SndMgr._Rebet);
        GlobalResource.TopBar.SetHomeBtnDisable(true);
        m_bBetLock = false;
    }
    public void onClear()
    {
        if (m_bBetLock == true)
            return;
        // The sound plays before the lock is set, then _clearBet releases the lock.
        SndMgr.Play(SndMgr._Clear);
        m_bBetLock = true;

        BetPanel.m_betBarMgr.setStatus(AB3D_BetBarBtnMgr.Status.UNABLE);

        // Refunds the displayed money for every current slot value, converted to cents, before the
        // values are zeroed.
        GlobalResource.TopBar.AddMoneyNow(iG_RatioCtrl.Instance.CreditToCent(_getTotalBet(BetPanel.m_betBtnMgr.m_vecBetValue)));
        _clearBet();
    }
    void onConfirm()
    {
        if (m_bBetLock == true)
            return;
        SndMgr.Play(SndMgr._Confirm);
        m_bBetLock = true;
        // Confirm sets the lock and never releases it here. Bet presses stay blocked until the
        // next _init or a failure ack that allows a re-bet.
        _send_BET_REQ(1); //1:停止押注
    }

    /// <summary>
    /// Sums the raw ints with no scaling. Callers use it on server lists that are in tenths of a
    /// credit.
    /// </summary>
    private float _getTotalBet(List<int> vecBetValue)
    {
        int iCnt;
        int iTotalBetNum = vecBetValue.Count;
        float fTotalBetValue = 0;
        for (iCnt = 0; iCnt < iTotalBetNum; iCnt++)
        {
            fTotalBetValue += (float)vecBetValue[iCnt];
        }
        return fTotalBetValue;
    }

    /// <summary>
    /// Sums credit values. An empty list gives 0, which every caller treats as no bet.
    /// </summary>
    private float _getTotalBet(List<float> vecBetValue)
    {
        int iCnt;
        int iTotalBetNum = vecBetValue.Count;
        float fTotalBetValue = 0;
        for (iCnt = 0; iCnt < iTotalBetNum; iCnt++)
        {
            fTotalBetValue += (float)vecBetValue[iCnt];
        }
        return fTotalBetValue;
    }

    /// <summary>
    /// 檢查是否在MaxMin Box額度內
    /// </summary>
    /// <param name="bShowMsg">是否要顯示提示框</param>
    /// <returns></returns>
    private bool _chkMaxMinGate(bool bShowMsg = true)
    {
        iG08_ThemeInfo theme = AnimalBand3D_GameData.m_ThemeSetting;
        int iMoney = AnimalBand.AnimalBandClient.Instance.m_userClient.money;
        // The balance is stored in cents and compared in credits.
        int iCredit = iG_RatioCtrl.Instance.CentToCredit(iMoney);
        // Fails when credits are below the minimum gate. Also fails when they are at or above the
        // maximum gate, but only if that gate is positive.
        if (iCredit < theme.m_iMinGate)
        {
            if (bShowMsg == true)
            {
                BetPanel.m_betBtnMgr.setAllStatus(AB3D_BetBtnHnd.Status.LOCK_BRIGHT);

                {
                    //押注金額偏低
                    TopViewModel.Instance().ShowMessageUI(
                        TopViewModel.MessageUI_Priority.Critical,
                        TopViewModel.MessageUI_BtnType.OnlyConfirm,
                        lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.JOINGAME_MONEY_IS_BELOW_MINIMUM),
                        _onMsgBoxEnd
                    );
                }
            }
            return false;
        }
        else if (theme.m_iMaxGate > 0 && iCredit >= theme.m_iMaxGate)
        {
            if (bShowMsg == true)
            {
                BetPanel.m_betBtnMgr.setAllStatus(AB3D_BetBtnHnd.Status.LOCK_BRIGHT);
                {
                    //押注金額過高
                    TopViewModel.Instance().ShowMessageUI(
                        TopViewModel.MessageUI_Priority.Critical,
                        TopViewModel.MessageUI_BtnType.OnlyConfirm,
                        lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.JOINGAME_MONEY_IS_ABOVE_MAXIMUM),
                        _onMsgBoxEnd
                    );
                }
            }
            return false;
        }
        else
            return true;
    }


    private bool _isOverMinTotalBet(float totalBet, bool bShowBox = true)
    {
        iG08_ThemeInfo theme = AnimalBand3D_GameData.m_ThemeSetting;
        int minTotalBet = theme.m_iMinBet;
        // A total of 0 passes, so an empty bet is never rejected. For example, with a minimum of
        // 10, 5 fails while 0 and 10 pass.
        if (totalBet >= minTotalBet || totalBet == 0)
        {
            return true;
        }
        else
        {
            // The popup is skipped in local mode. The result is still false.
            if (bShowBox == true && iG_cmdSender.Instance.isLocalMode == false)
            {
                BetPanel.m_betBtnMgr.setAllStatus(AB3D_BetBtnHnd.Status.LOCK_BRIGHT);
                {
                    //尚有注單還在統計,請稍候再重試!
                    TopViewModel.Instance().ShowMessageUI(
                        TopViewModel.MessageUI_Priority.Critical,
                        TopViewModel.MessageUI_BtnType.OnlyConfirm,
                        lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.BET_ERROR_DATA),
                        _onMsgBoxEnd
                    );

                }
            }
            return false;
        }
    }



    private bool _isMoneyEnough(float totalBet, bool bShowBox = true)
    {
        // Credits are compared as floats, so a fractional total is checked exactly against the
        // converted balance.
        float fMoney = iG_RatioCtrl.Instance.CentToCredit(AnimalBand.AnimalBandClient.Instance.m_userClient.money);
        if (fMoney < totalBet)
        {
            if (bShowBox == true)
            {
                // Locks all buttons while the popup is shown. _onMsgBoxEnd unlocks them when it
                // closes.
                BetPanel.m_betBtnMgr.setAllStatus(AB3D_BetBtnHnd.Status.LOCK_BRIGHT);
                //已超過帳戶餘額! 

                TopViewModel.Instance().ShowMessageUI(
                    TopViewModel.MessageUI_Priority.Critical ,
                    TopViewModel.MessageUI_BtnType.OnlyConfirm ,
                    lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.ERRORID_COIN_NOT_ENOUGH),
                    _onMsgBoxEnd
                );
            }
            return false;
        }
        else
        {
            return true;
        }
    }

    private void _onMsgBoxEnd()
    {
        // Buttons become clickable again only while no request has been sent this round.
        if (m_bConfirm == false)
            BetPanel.m_betBtnMgr.setAllStatus(AB3D_BetBtnHnd.Status.CAN_CLICK);
    }

    private void _clearBet()
    {
        int iCnt = 0;
        // Zeroes every button and its slot value. The re-bet list is kept.
        for (iCnt = 0; iCnt < BetPanel.m_betBtnMgr.m_vecBetBtn.Count; iCnt++)
        {
            BetPanel.m_betBtnMgr.m_vecBetBtn[iCnt].Bet = 0;
            BetPanel.m_betBtnMgr.m_vecBetBtn[iCnt].SetBetChangeSprite(false);
            BetPanel.m_betBtnMgr.m_vecBetValue[iCnt] = 0;
        }
        BetPanel.m_betBarMgr.totalBet = 0;
        // This status is replaced right away by re-bet or no re-bet, depending on whether a re-bet
        // list exists.
        BetPanel.m_betBarMgr.setStatus(AB3D_BetBarBtnMgr.Status.CLEAR);

        float fReBetValue = _getTotalBet(BetPanel.m_betBtnMgr.m_vecReBetValue);
        if (fReBetValue > 0)
        {
            BetPanel.m_betBarMgr.setStatus(AB3D_BetBarBtnMgr.Status.REBET);
        }
        else
        {
            BetPanel.m_betBarMgr.setStatus(AB3D_BetBarBtnMgr.Status.UNREBET);
        }
        GlobalResource.TopBar.SetHomeBtnDisable(false);

        m_bBetLock = false;
    }


    void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL)
    {
        // Prefixes the local time unless bShowTime is false, and logs to both the Unity log and
        // the debug console.
        string sMsg = (bShowTime == true ? DateTime.Now + " " : string.Empty) + msg;
        Debug.LogWarning(sMsg);
        DebugConsole.Log(sMsg, msgType);
    }
}
