/*
 * Runs the betting phase of a round as a per-frame state machine. Enabling the component
 * subscribes to bet-ack and stop-betting messages and enters INIT. Update then moves through INIT,
 * RECV_STOP_BETTING and RECV_DRAWING until it reaches NEXT_STATE. _init resets the round and
 * either opens the bet panel or, after an early skip message, goes straight to waiting for the
 * draw. Button, rebet, clear and confirm handlers edit per-slot bets under the m_bBetLock guard,
 * and the timeout or confirm sends them once under m_bConfirm. The stop-betting, drawing and skip
 * callbacks mostly set flags that the Update steps poll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BRILALIN;

/// <summary>
/// Start disables the component, so Update runs only after something enables it. The skip and
/// drawing delegates are assigned in Start and so stay attached while the component is disabled.
/// The bet-ack and stop-betting handlers are attached only while it is enabled.
/// </summary>
public class BRILALIN_StateBetting : MonoBehaviour
{
    /// <summary>
    /// Update acts only on INIT, RECV_STOP_BETTING and RECV_DRAWING. In any other state the
    /// component sits idle until the state changes.
    /// </summary>
    public enum State
    {
        NONE,
        WAIT,
        INIT,
        RECV_STOP_BETTING,
        RECV_DRAWING,
        NEXT_STATE
    }

    [HideInInspector]
    public BRILALIN_StateBetting.State m_sStu;

    /// <summary>
    /// Holds the state from before the latest transition. It is sent in the log from onRecvDrawing
    /// when a drawing message arrives out of step.
    /// </summary>
    [HideInInspector]
    public BRILALIN_StateBetting.State m_sBefStu;

    private bool m_bBetLock;                // 避免重複Pressed

    private bool m_bConfirm;                // 避免下注重複送出

    /// <summary>
    /// Set from bet acks and kept true once set, because onRecvBetAck ORs it in; only _init resets
    /// it. While it is true, _send_BET_REQ does not send the bet and reports failure instead.
    /// </summary>
    private bool m_bGsNotRecvBet;           

    /// <summary>
    /// Zero when nothing was sent or when the send was withheld. onRecvBetAck checks it to decide
    /// whether a failed ack should show a failure message.
    /// </summary>
    private int m_iSendTotalBet;            // 送出的totalBet

    /// <summary>
    /// Set by onRecvSkipToDrawing and cleared by clear() on disable. A skip that arrives while the
    /// component is disabled therefore survives until the next _init.
    /// </summary>
    private bool m_bRecvToDrawing;          // 從其它狀態跳到 開獎

    private bool m_bRecvBetAck;

    private bool m_bRecvStopBet;

    private bool m_bRecvDrawing;

    /// <summary>
    /// Gates the move from RECV_DRAWING to NEXT_STATE. It is set either by the coroutine once the
    /// stop-bet clip has played or directly when _init skips to drawing.
    /// </summary>
    private bool m_bStopBetVoiceOK;         // 停止下注語音結束

    private BRILALIN_GlobalResource GlobalResource;

    private BRILALIN_BetPanelMgr BetPanel;

    private BRILALIN_GameData GameData;

    private void Start()
    {
        // Start is assumed to run before the first OnEnable. OnEnable and OnDisable use these
        // cached references, and clear() calls TimeOutChk through GlobalResource.
        this.GlobalResource = BRILALIN_GlobalResource.Instance;
        this.BetPanel = this.GlobalResource.BetPanelMgr;
        this.GameData = BRILALIN_GameData.Instance;
        //----- state event -----
        BRILALIN_Join_Recv.Instance.dgSkipToDrawing = new BRILALIN_Join_Recv.dgCallback(this.onRecvSkipToDrawing);
        BRILALIN_Join_Recv.Instance.dgDrawing = new BRILALIN_Join_Recv.dgCallback(this.onRecvDrawing);
        base.enabled = false;
    }

    private void Update()
    {
        switch (this.m_sStu)
        {
            case BRILALIN_StateBetting.State.INIT: this._init(); break;
            case BRILALIN_StateBetting.State.RECV_STOP_BETTING: this._recvStopBetting(); break;
            case BRILALIN_StateBetting.State.RECV_DRAWING: this._recvDrawing(); break;
   
        }
    }

    private void OnEnable()
    {
        // add state event
        BRILALIN_Join_Recv.Instance.dgBetAck += new BRILALIN_Join_Recv.dgBetCb(this.onRecvBetAck);
        BRILALIN_Join_Recv.Instance.dgStopBetting += new BRILALIN_Join_Recv.dgCallback(this.onRecvStopBetting);

        // Each enable restarts the round at INIT. _init then runs once on the next Update.
        this.m_sStu = BRILALIN_StateBetting.State.INIT;
    }

    private void OnDisable()
    {
        // remove state event
        BRILALIN_Join_Recv.Instance.dgBetAck -= new BRILALIN_Join_Recv.dgBetCb(this.onRecvBetAck);
        BRILALIN_Join_Recv.Instance.dgStopBetting -= new BRILALIN_Join_Recv.dgCallback(this.onRecvStopBetting);

        // Button listeners are attached only on the normal betting path in _init. Removing them
        // here cleans up that path.
        this._rmBetListener();
        this.clear();
    }

    public void clear()
    {
        // The state is saved before being set to NONE, so a drawing log sent later still shows
        // where the round stopped.
        this.m_sBefStu = this.m_sStu;
        this.m_sStu = BRILALIN_StateBetting.State.NONE;

        this.m_bRecvToDrawing = false;
        this.m_bRecvBetAck = false;
        this.m_bRecvStopBet = false;
        this.m_bRecvDrawing = false;

        this.GlobalResource.TimeOutChk.Stop();
    }

    // -----------------
    // 初始化下注介面
    // -----------------
    private void _init()
    {
        this.trace("### BetState ###");

        this.m_sBefStu = this.m_sStu;

        // Starts the overall timeout watcher. It uses the theme's bet time plus the extra delay
        // defined on the watcher, tagged "BetState". clear() stops it.
        this.GlobalResource.TimeOutChk.StartCD(this.GameData.m_ThemeSetting.m_iBetTime, this.GlobalResource.TimeOutChk.DEF_DELAY_BET_WAIT_ADD, "BetState");

        // The flag is copied before the reset just below.
        bool bRecvToDrawing = this.m_bRecvToDrawing;
        this.m_bRecvToDrawing = false;
        this.m_bRecvBetAck = false;
        this.m_bRecvStopBet = false;
        this.m_bRecvDrawing = false;

        this.m_bBetLock = false;
        this.m_bConfirm = false;
        this.m_bGsNotRecvBet = false;
        this.m_bStopBetVoiceOK = false;

        this.m_iSendTotalBet = 0;

        // _recvDrawing waits for this to become non-null, so clearing it here makes the round wait
        // for new prize info.
        this.GameData.m_prizeInfo = null;

        // 回復按鈕
        this.GlobalResource.TopBar.SetHomeBtnDisable(false);

        // BaccaHnd初始化
        this.GlobalResource.BaccaratHnd.clear();

        // init
        this.GlobalResource.MonkeyFlyHnd.setShow(BRILALIN_MonkeyFlyHnd.FlyStu.NORMAL);
        this.GlobalResource.m_goWaitNextRound.SetActive(false);
        this.BetPanel.m_panelBlackScr.gameObject.SetActive(false);
        // Reads m_vecHistoryItem[0], so the history list must contain at least one item when
        // betting starts.
        this.GlobalResource.MerryLightHnd.showPreResult(this.GameData.m_vecHistoryItem[0].m_vecHitLight);

        // 歷史更新
        this.BetPanel.m_historyHnd.updShow(this.GameData.m_vecHistoryItem);

        // 按鈕初始化
        this.BetPanel.m_betBtnMgr.clear();
        this.BetPanel.m_betBtnMgr.setOdds(this.GameData.m_vecOddsList);

        // The skip flag is read before it is reset above, so a skip that arrived before _init
        // still takes this branch.
        if (bRecvToDrawing)
        {
            this.m_sStu = BRILALIN_StateBetting.State.RECV_DRAWING;
            this.GlobalResource.SndMgr.PlayBGM(this.GameData.m_cBackMusic);

            this.m_bStopBetVoiceOK = true;      // 不播語音

            return;
        }

        // From here on the player can bet, and the round waits for the server's stop-betting
        // message.
        this.m_sStu = State.RECV_STOP_BETTING;
        this._addBetListener();

        this.BetPanel.m_betBtnMgr.setAllStatus(BRILALIN_BetBtnHnd.Status.CAN_CLICK);

        this.BetPanel.m_betBarMgr.totalBet = 0;
        int ireBetValue = this._getTotalBet(this.BetPanel.m_betBtnMgr.m_vecReBetValue);
        // The checks run with their message boxes turned off. They only decide whether the rebet
        // button is offered, so failing them shows no error. Rebet is offered only when the
        // remembered bets are above zero, the player can afford them, and the player's credit is
        // within the min/max gate.
        if ((ireBetValue > 0) && this._isMoneyEnough(ireBetValue, false) && this._chkMaxMinGate(false))
        {
            this.BetPanel.m_betBarMgr.setStatus(BRILALIN_BetBarBtnMgr.Status.REBET);
        }
        else
        {
            this.BetPanel.m_betBarMgr.setStatus(BRILALIN_BetBarBtnMgr.Status.UNREBET);
        }

        // The countdown starts only after the panel has faded in, through onBetPanelIn. Its
        // timeout then calls onTimeOut.
        this.BetPanel.fadeIn(this.onBetPanelIn);

        this.GlobalResource.SndMgr.Play(this.GlobalResource.SndMgr.NOR_VOICE_PLEASE_BET);
    }

    public void onBetPanelIn()
    {
        // When the countdown ends, onTimeOut plays the stop voice and sends any bets.
        this.BetPanel.m_cdHnd.startCD(this.GameData.m_ThemeSetting.m_iBetTime, new BRILALIN_CountDownHnd.cbFunc(this.onTimeOut));
        this.GlobalResource.MerryLightHnd.init();
        this.GlobalResource.MerryLightHnd.showPreResult(this.GameData.m_vecHistoryItem[0].m_vecHitLight);

        this.GlobalResource.SndMgr.PlayBGM(this.GameData.m_cBackMusic);     // 下注音效
    }

    // -----------------
    // 載台停止下注
    // -----------------
    private void _recvStopBetting()
    {
        // Polled each frame until onRecvStopBetting sets the flag. The state then moves to waiting
        // for the draw.
        if (this.m_bRecvStopBet)
        {
            this.trace("=== _recvStopBetting ===");

            this.m_sBefStu = this.m_sStu;
            this.m_sStu = BRILALIN_StateBetting.State.RECV_DRAWING;

            // When the server stops betting before the local countdown ends, the countdown is
            // halted here.
            if (this.BetPanel.m_cdHnd.m_bCDing)
            {
                this.BetPanel.m_cdHnd.stopCD();
            }
        }
    }

    // -----------------
    // 開獎
    // -----------------
    private void _recvDrawing()
    {
        // All three conditions must hold in the same frame: the drawing message has arrived, the
        // stop-bet voice has finished (or been skipped), and prize info is present. Until then the
        // state stays RECV_DRAWING.
        if (this.m_bRecvDrawing && this.m_bStopBetVoiceOK && (this.GameData.m_prizeInfo != null))
        {
            this.trace("=== _recvDrawing ===");

            this.m_sBefStu = this.m_sStu;
            this.m_sStu = BRILALIN_StateBetting.State.NEXT_STATE;
        }
    }


    // -----------------
    // 註冊投注按鈕
    // -----------------
    private void _addBetListener()
    {
        List<BRILALIN_BetBtnHnd> vecBetBtn = this.BetPanel.m_betBtnMgr.m_vecBetBtn;
        for (int iIdx = 0, iCnt = vecBetBtn.Count; iIdx < iCnt; ++iIdx)
        {
            // Each press reports its own button handler, so onBetBtnPressed can read the slot
            // index and current bet from it.
            vecBetBtn[iIdx].m_cbOnBtnPressed += this.onBetBtnPressed;
        }

        this.BetPanel.m_betBarMgr.m_cbReBet += new BRILALIN_BetBarBtnMgr.cbFunc(this.onRebet);
        this.BetPanel.m_betBarMgr.m_cbClear += new BRILALIN_BetBarBtnMgr.cbFunc(this.onClear);
        this.BetPanel.m_betBarMgr.m_cbConfirm += new BRILALIN_BetBarBtnMgr.cbFunc(this.onConfirm);
    }

    // -----------------
    // 移除投注按鈕
    // -----------------
    private void _rmBetListener()
    {
        List<BRILALIN_BetBtnHnd> vecBetBtn = this.BetPanel.m_betBtnMgr.m_vecBetBtn;
        for (int iIdx = 0, iCnt = vecBetBtn.Count; iIdx < iCnt; ++iIdx)
        {
            vecBetBtn[iIdx].m_cbOnBtnPressed -= this.onBetBtnPressed;
        }

        // Removing the handlers with new delegate instances works because delegate equality
        // compares the target and the method.
        this.BetPanel.m_betBarMgr.m_cbReBet -= new BRILALIN_BetBarBtnMgr.cbFunc(this.onRebet);
        this.BetPanel.m_betBarMgr.m_cbClear -= new BRILALIN_BetBarBtnMgr.cbFunc(this.onClear);
        this.BetPanel.m_betBarMgr.m_cbConfirm -= new BRILALIN_BetBarBtnMgr.cbFunc(this.onConfirm);
    }


    public void onTimeOut()
    {
        // The clip's length sets how long the coroutine waits before m_bStopBetVoiceOK becomes
        // true.
        AudioClip clp = this.GlobalResource.SndMgr.NOR_VOICE_STOP_BET;
        this.GlobalResource.SndMgr.Play(clp);

        // 等待語音播完再進入下個state
        StartCoroutine(this._waitStopBetVoice(clp.length));

        // This is the same send that confirm uses. If the player already confirmed, m_bConfirm
        // makes this call return without sending.
        this._send_BET_REQ(1);
    }

    private IEnumerator _waitStopBetVoice(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        this.m_bStopBetVoiceOK = true;
    }

    // 發送下注
    private void _send_BET_REQ(int cBetState)
    {
        // Only the first call per round gets past this check. _init resets the flag, and so does a
        // failed rebet ack while the countdown is still running.
        if (this.m_bConfirm)
        {
            return;
        }
        this.m_bConfirm = true;

        this.BetPanel.m_betBtnMgr.setAllStatus(BRILALIN_BetBtnHnd.Status.LOCK_BRIGHT);
        this.BetPanel.m_betBarMgr.setStatus(BRILALIN_BetBarBtnMgr.Status.SPIN);
        // The total is taken from the per-slot values, not from the bet bar's counter.
        int iTotalBet = this._getTotalBet(this.BetPanel.m_betBtnMgr.m_vecBetValue);

        if (!this.m_bGsNotRecvBet)
        {
            iG23_BetInfo _send_betInfo = new iG23_BetInfo();
            _send_betInfo.m_vecBetList = this.BetPanel.m_betBtnMgr.m_vecBetValue;

            BRILALIN_Join_Send.Instance.Send_Bet(_send_betInfo, iTotalBet, (sbyte)cBetState);

            this.m_iSendTotalBet = iTotalBet;
        }
        else
        {
            // When the server has said it will not accept the bet, nothing is sent. Only a
            // non-zero bet is logged and shown as failed.
            if (iTotalBet > 0)
            {
                this.m_iSendTotalBet = 0;

                BRILALIN_Join_Send.Instance.Send_Client_Log("server drawing， not send bet = " + iTotalBet);

                this.BetPanel.m_betBarMgr.showBetResultMsg(false);
            }
        }

        if (iTotalBet > 0)
        {
            this.GlobalResource.SndMgr.Play(this.GlobalResource.SndMgr.NOR_SE_CONFIRM);
        }
    }

    /// <summary>
    /// Sums the per-slot amounts; an empty list gives 0. For example, [10, 0, 20] gives 30.
    /// </summary>
    private int _getTotalBet(List<int> vecBetValue)
    {
        int iCnt = vecBetValue.Count;

        int jTotalBet = 0;
        for (int iIdx = 0; iIdx < iCnt; ++iIdx)
        {
            jTotalBet += vecBetValue[iIdx];
        }

        return jTotalBet;
    }
    
    /// <summary>
    /// 驗證玩家餘額是否在最小上限區間內
    /// </summary>
    private bool _chkMaxMinGate(bool bShowMsg = true)
    {
        iG23_ThemeInfo iG_ThemeInfo = this.GameData.m_ThemeSetting;

        // In local mode a fixed 10000 is used as the player's money. Otherwise the client's money
        // is used. The amount is then converted to credits.
        int iUserMoney = (iG_cmdSender.Instance.isLocalMode) ? 10000 : BRILALIN_Client.Instance.m_userClient.money;

        int iCredit = iG_RatioCtrl.Instance.CentToCredit(iUserMoney);
        // The lower bound is exclusive: with a min gate of 100, a credit of 99 fails and 100
        // passes.
        if (iCredit < iG_ThemeInfo.m_iMinGate)
        {
            // When the message is shown, the bet buttons are locked until the player closes the
            // box. _onMsgBoxEnd then unlocks them.
            if (bShowMsg)
            { 
                // 按鈕下注按鈕設為不可按
                this.BetPanel.m_betBtnMgr.setAllStatus(BRILALIN_BetBtnHnd.Status.LOCK_BRIGHT);
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.JOINGAME_MONEY_IS_BELOW_MINIMUM), this._onMsgBoxEnd);
            }
            return false;
        }

        // A max gate of 0 means there is no upper limit. Otherwise the bound is inclusive on the
        // failing side: credit equal to the max gate is rejected.
        if ((iG_ThemeInfo.m_iMaxGate > 0) && (iCredit >= iG_ThemeInfo.m_iMaxGate))
        {
            if (bShowMsg)
            {
                // 按鈕下注按鈕設為不可按
                this.BetPanel.m_betBtnMgr.setAllStatus(BRILALIN_BetBtnHnd.Status.LOCK_BRIGHT);
                 TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.JOINGAME_MONEY_IS_ABOVE_MAXIMUM), this._onMsgBoxEnd);
            }
            return false;
        }

        return true;
    }

    private bool _isMoneyEnough(int totalBet, bool bShowBox = true)
    {
        // This check always reads the client's money, even in local mode. The money is converted
        // to credits and compared with the whole proposed total.
        if (iG_RatioCtrl.Instance.CentToCredit(BRILALIN_Client.Instance.m_userClient.money) < totalBet)
        {
            if (bShowBox)
            {
                // 按鈕下注按鈕設為不可按
                this.BetPanel.m_betBtnMgr.setAllStatus(BRILALIN_BetBtnHnd.Status.LOCK_BRIGHT);
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.ERRORID_COIN_NOT_ENOUGH), this._onMsgBoxEnd);
            }
            return false;
        }
        return true;
    }

    private void _onMsgBoxEnd()
    {
        // 按鈕開啟
        this.BetPanel.m_betBtnMgr.setAllStatus(BRILALIN_BetBtnHnd.Status.CAN_CLICK);
    }

    /// <summary>
    /// Zeroes every slot and the bar counter. It does not refund money; onClear does that before
    /// calling here.
    /// </summary>
    private void _clearBet()
    {
        // 按鈕清除
        int iCnt = this.BetPanel.m_betBtnMgr.m_vecBetBtn.Count;
        for (int iIdx = 0; iIdx < iCnt; ++iIdx)
        {
            this.BetPanel.m_betBtnMgr.m_vecBetBtn[iIdx].Bet = 0;
            this.BetPanel.m_betBtnMgr.m_vecBetValue[iIdx] = 0;
        }

        // 計數器清除
        this.BetPanel.m_betBarMgr.totalBet = 0;

        // 按鈕更新
        this.BetPanel.m_betBarMgr.setStatus(BRILALIN_BetBarBtnMgr.Status.CLEAR);
        int iReBetValue = this._getTotalBet(this.BetPanel.m_betBtnMgr.m_vecReBetValue);
        if (iReBetValue > 0)
        {
            this.BetPanel.m_betBarMgr.setStatus(BRILALIN_BetBarBtnMgr.Status.REBET);
        }
        else
        {
            this.BetPanel.m_betBarMgr.setStatus(BRILALIN_BetBarBtnMgr.Status.UNREBET);
        }

        this.GlobalResource.SndMgr.Play(this.GlobalResource.SndMgr.NOR_SE_CLEAR);
        this.GlobalResource.TopBar.SetHomeBtnDisable(false);
        // This releases the lock that onClear took.
        this.m_bBetLock = false;
    }

    private void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL)
    {
        // When bShowTime is true, the current local time is prefixed to the message.
        string _msg = (bShowTime ? (System.DateTime.Now + " ") : string.Empty) + msg;
        DebugConsole.Log(_msg, msgType);
    }

    /// <summary>
    /// ★ 事件
    /// 投注按下
    /// </summary>
    public void onBetBtnPressed(BRILALIN_BetBtnHnd btnHnd)
    {
        if (this.m_bBetLock)
        {
            return;
        }
        // Presses are ignored while the info panel is open.
        if (GlobalResource.InfoHnd.m_goInfo.activeInHierarchy)
        {
            return;
        }
        this.m_bBetLock = true;

        // 驗證玩家餘額，不符條件不允許玩家下注
        if (!_chkMaxMinGate())
        {
            this.m_bBetLock = false;
            return;
        }

        int iBetIdx = btnHnd.m_iBetIndex;
        int iBetUnit = this.BetPanel.m_betBarMgr.BetUnit;
        int iCCBet = btnHnd.Bet;

        // 下注上下限
        iG23_ThemeInfo iG_ThemeInfo = this.GameData.m_ThemeSetting;
        // Slots below 12 use the main limits. Slot 12 uses the draw maximum with the baccarat
        // minimum. Higher slots use the baccarat limits. A max of 0 means there is no cap.
        int iMinBet = (iBetIdx < 12) ? iG_ThemeInfo.m_iMainMinBet : iG_ThemeInfo.m_iBaccaratMinBet;
        int iMaxBet = (iBetIdx < 12) ? iG_ThemeInfo.m_iMainMaxBet : ((iBetIdx == 12) ? iG_ThemeInfo.getDrawMaxBet() : iG_ThemeInfo.m_iBaccaratMaxBet);

        // A slot already at its cap ignores the press.
        if ((iMaxBet > 0) && (iCCBet == iMaxBet))      
        {
            this.m_bBetLock = false;
            return;
        }

        // 反灰
        this.BetPanel.m_betBarMgr.setStatus(BRILALIN_BetBarBtnMgr.Status.UNABLE);

        // tmpBet
        iCCBet += iBetUnit;
        // The first chip is raised to the minimum, and the unit grows by the difference. For
        // example, with min 10, unit 5 and a current bet of 0, the bet becomes 10 and the unit
        // becomes 10.
        if (iCCBet < iMinBet)
        {
            iBetUnit += iMinBet - iCCBet;
            iCCBet = iMinBet;
        }

        // The unit is trimmed so the slot lands exactly on the cap. For example, with max 100, a
        // current bet of 95 and unit 10, the sum of 105 becomes 100 and the unit becomes 5.
        if ((iMaxBet > 0) && (iCCBet > iMaxBet))
        {
            iBetUnit -= (iCCBet - iMaxBet);
            iCCBet = iMaxBet;
        }

        // 驗證是否會超過剩餘金額
        if (!this._isMoneyEnough(this.BetPanel.m_betBarMgr.totalBet + iBetUnit))
        {
            this.m_bBetLock = false;

            // 復原BetBar
            BRILALIN_BetBarBtnMgr.Status barStatus;
            // If the check fails, the bar is restored. It shows CLEAR when bets exist, otherwise
            // REBET when the remembered bets are affordable, otherwise UNREBET.
            int iTotalBet = this._getTotalBet(this.BetPanel.m_betBtnMgr.m_vecBetValue);
            if (iTotalBet > 0)
            {
                barStatus = BRILALIN_BetBarBtnMgr.Status.CLEAR;
            }
            else
            {
                int iReBetVal = this._getTotalBet(this.BetPanel.m_betBtnMgr.m_vecReBetValue);
                if ((iReBetVal > 0) && this._isMoneyEnough(iReBetVal))
                {
                    barStatus = BRILALIN_BetBarBtnMgr.Status.REBET;
                }
                else
                {
                    barStatus = BRILALIN_BetBarBtnMgr.Status.UNREBET;
                }
            }

            this.BetPanel.m_betBarMgr.setStatus(barStatus);

            return;
        }

        // The top bar is reduced by the added credits, converted to cents. onClear adds the
        // current bet total back.
        this.GlobalResource.TopBar.AddMoneyNow(-1 * iG_RatioCtrl.Instance.CreditToCent(iBetUnit));

        btnHnd.Bet = iCCBet;
        this.BetPanel.m_betBarMgr.totalBet += iBetUnit;
        this.BetPanel.m_betBtnMgr.m_vecBetValue[iBetIdx] = iCCBet;

        this.BetPanel.m_betBarMgr.setStatus(BRILALIN_BetBarBtnMgr.Status.CLEAR);

        List<AudioClip> vecClp = this.GlobalResource.SndMgr.NOR_SE_BET;     
        // Slot sounds repeat by index modulo the number of clips.
        this.GlobalResource.SndMgr.Play(vecClp[iBetIdx % vecClp.Count]);

        this.GlobalResource.TopBar.SetHomeBtnDisable(true);
        this.m_bBetLock = false;
    }

    /// <summary>
    /// ★ 事件
    /// 重複下注
    /// </summary>
    public void onRebet()
    {
        if (this.m_bBetLock)
        {
            return;
        }

        if (GlobalResource.InfoHnd.m_goInfo.activeInHierarchy)
        {
            return;
        }
        this.m_bBetLock = true;

        // 驗證玩家餘額，不符條件不允許玩家下注
        if (!_chkMaxMinGate())
        {
            this.m_bBetLock = false;
            return;
        }

        // The loop below indexes this list by button position, so it must have at least as many
        // entries as there are bet buttons.
        List<int> vecReBetValue = this.BetPanel.m_betBtnMgr.m_vecReBetValue;

        int iTotalBet = this._getTotalBet(vecReBetValue);

        if (!this._isMoneyEnough(iTotalBet))
        {
            this.m_bBetLock = false;
            return;
        }

        // 反灰
        this.BetPanel.m_betBarMgr.setStatus(BRILALIN_BetBarBtnMgr.Status.UNABLE);

        // The full remembered total is deducted from the top bar. The slot values below are
        // overwritten with the remembered bets rather than added to them.
        this.GlobalResource.TopBar.AddMoneyNow(-1 * iG_RatioCtrl.Instance.CreditToCent(iTotalBet));

        // 按鈕下注量更新
        int iCnt = this.BetPanel.m_betBtnMgr.m_vecBetBtn.Count;
        for (int iIdx = 0; iIdx < iCnt; ++iIdx)
        {
            this.BetPanel.m_betBtnMgr.m_vecBetBtn[iIdx].Bet = vecReBetValue[iIdx];
            this.BetPanel.m_betBtnMgr.m_vecBetValue[iIdx] = vecReBetValue[iIdx];
        }

        // 計數器更新
        this.BetPanel.m_betBarMgr.totalBet = iTotalBet;

        // 按鈕狀態更新
        this.BetPanel.m_betBarMgr.setStatus(BRILALIN_BetBarBtnMgr.Status.CLEAR);

        this.GlobalResource.SndMgr.Play(this.GlobalResource.SndMgr.NOR_SE_REBET);
        this.GlobalResource.TopBar.SetHomeBtnDisable(true);
        this.m_bBetLock = false;
    }


    // 清除按下
    public void onClear()
    {
        if (this.m_bBetLock)
        {
            return;
        }
        if (GlobalResource.InfoHnd.m_goInfo.activeInHierarchy)
        {
            return;
        }
        this.m_bBetLock = true;

        this.BetPanel.m_betBarMgr.setStatus(BRILALIN_BetBarBtnMgr.Status.UNABLE);

        // The current per-slot total is refunded to the top bar before the slots are zeroed.
        this.GlobalResource.TopBar.AddMoneyNow(iG_RatioCtrl.Instance.CreditToCent(this._getTotalBet(this.BetPanel.m_betBtnMgr.m_vecBetValue)));

        this._clearBet();
    }


    // 下注重複 確定
    private void onConfirm()
    {
        if (this.m_bBetLock)
        {
            return;
        }
        if (GlobalResource.InfoHnd.m_goInfo.activeInHierarchy)
        {
            return;
        }
        // The lock is not released here. After confirming, no more betting is possible unless a
        // failed rebet ack, or the next _init, clears it.
        this.m_bBetLock = true;

        this._send_BET_REQ(1);
    }


    /// <summary>
    /// ★ 事件
    /// 收到下注結果
    /// </summary>
    public void onRecvBetAck(bool bSucess, bool bReBet, bool bGsNotRecvBet)
    {
        // Once the server reports that it did not receive the bet, the flag stays set for the rest
        // of the round.
        this.m_bGsNotRecvBet = (this.m_bGsNotRecvBet || bGsNotRecvBet);

        if (bSucess)
        {
            this.BetPanel.m_betBtnMgr.setBetValue(this.GameData.m_betInfo.m_vecBetList);
            
            // Only a non-empty accepted bet is remembered for the next round's rebet. An empty bet
            // leaves the previous rebet values in place.
            if (this._getTotalBet(this.GameData.m_betInfo.m_vecBetList) > 0)
            {
                this.BetPanel.m_betBtnMgr.m_vecReBetValue = this.GameData.m_betInfo.m_vecBetList;
            }
            this.BetPanel.m_betBarMgr.totalBet = this.GameData.m_iTotalBet;

            if (this.GameData.m_iTotalBet > 0)
            {
                this.BetPanel.m_betBarMgr.showBetResultMsg(true);

                // 等待結果中,[精彩秀場]不可馬上開始
                this.GlobalResource.TopBar.SetHomeBtnDisable(true);
            }
            else
            {
                this.GlobalResource.TopBar.SetHomeBtnDisable(false);
            }

            this.BetPanel.m_betBtnMgr.showStopBetting();
        }
        else
        {
            // 下注失敗 
            this.BetPanel.m_betBtnMgr.setBetValue(this.GameData.m_betInfo.m_vecBetList);
            this.BetPanel.m_betBarMgr.totalBet = 0;

            // The retry path applies only when the countdown is still running and the ack is for a
            // rebet. Any other failure ends betting for the round.
            if (!this.BetPanel.m_cdHnd.m_bCDing || !bReBet)
            {
                // The failure message appears only if a non-zero bet was actually sent.
                if (this.m_iSendTotalBet != 0)
                {
                    this.BetPanel.m_betBarMgr.showBetResultMsg(false);
                }

                this.BetPanel.m_betBtnMgr.showStopBetting();
            }
            else
            {
                // 重新下注失敗
                this.BetPanel.m_betBarMgr.showBetResultMsg(false, true);
                this.BetPanel.m_betBarMgr.setStatus((this._getTotalBet(this.BetPanel.m_betBtnMgr.m_vecReBetValue) > 0) ? BRILALIN_BetBarBtnMgr.Status.REBET : BRILALIN_BetBarBtnMgr.Status.UNREBET);
                this.BetPanel.m_betBtnMgr.setAllStatus(BRILALIN_BetBtnHnd.Status.CAN_CLICK);
                // Both guards are reset so the player can change bets and confirm again before
                // time runs out.
                this.m_bConfirm = false;
                this.m_bBetLock = false;
            }
            this.GlobalResource.TopBar.SetHomeBtnDisable(false);
        }

        this.trace("◈ m_vecReBetValue = " + iG_ArrayToString.toString(this.BetPanel.m_betBtnMgr.m_vecReBetValue));

        if (!iG_cmdSender.Instance.isLocalMode)
        {
            // The top bar is overwritten with the client's money to undo the local deductions.
            this.GlobalResource.TopBar.SetMoneyNow(BRILALIN_Client.Instance.m_userClient.money); 
        }
    }

    public void onRecvStopBetting()
    {
        this.m_bRecvStopBet = true;
    }

    public void onRecvDrawing()
    {
        this.m_bRecvDrawing = true;

        // Drawing is expected only while waiting in RECV_DRAWING. At any other time the current
        // and previous states are logged to the server, but the flag is still set.
        if (this.m_sStu != BRILALIN_StateBetting.State.RECV_DRAWING)
        {
            string s = "bet state - onRecv_GAME_DRAWING(), stu = " + this.m_sStu + " befStu = " + this.m_sBefStu;
            BRILALIN_Join_Send.Instance.Send_Client_Log(s);
        }
    }

    public void onRecvSkipToDrawing()
    {
        // _init reads this on the next enable and, if it is set, skips betting and goes straight
        // to waiting for the draw.
        this.m_bRecvToDrawing = true;
    }

}
