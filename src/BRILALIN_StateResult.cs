/*
 * Drives the result phase of a round as a state machine polled by Update. OnEnable subscribes to
 * the betting notice and sets INIT, and each later step moves m_sStu forward once its flag is set.
 * INIT shows the win, fades in the bet panel and starts a coroutine that, after a delay, moves the
 * win to the top bar and fades the panel out; the fade-out callback releases SHOW_RESULT.
 * SHOW_RESULT may add a stage-change animation and a further delay. CHANGE_STATE then either sends
 * the result acknowledgement and waits for betting, or ends in NEXT_STATE_WAIT if betting already
 * arrived. OnDisable unsubscribes and resets everything through clear.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using lannelio;
using BRILALIN;
public class BRILALIN_StateResult : MonoBehaviour
{
    //---Public---
    public enum State
    {
        NONE,
        WAIT,
        INIT,
        SHOW_RESULT,
        CHANGE_STATE,
        WAIT_RECV_BETTING,
        /// <summary>
        /// The two NEXT_STATE values have no case in Update, so the machine rests there until the
        /// component is disabled or re-enabled.
        /// </summary>
        NEXT_STATE_WAIT,
        NEXT_STATE_BETTING
    };

    [HideInInspector]
    public State m_sStu = State.NONE;
    /// <summary>
    /// Each transition copies the current state here before changing m_sStu, and clear does the
    /// same before resetting to NONE.
    /// </summary>
    [HideInInspector]
    public State m_sBefStu = State.NONE;
    [HideInInspector]
    private bool m_bShowResultOK = false;

    //---Private---
    private float DEF_SHOW_RESULT_TIME = 6.0f;
    /// <summary>
    /// Added to the show time for the timeout started in _init, so 6 + 4 gives a 10-second window.
    /// </summary>
    private float DEF_END_DELAY = 4.0f;
    private bool m_bCanChangeStage = false;
    private bool m_bRecvBetting = false;
    private bool m_bPlayTakeSe = false;
    private int m_iPlayTakeCount = 0;
    /// <summary>
    /// The running coroutine, kept so clear can stop it; starting a new one overwrites the
    /// reference, so only the latest can be stopped.
    /// </summary>
    IEnumerator m_delay = null;
    private BRILALIN_GlobalResource GlobalResource;
    private BRILALIN_GameData GameData;

    void Start()
    {
        GlobalResource = BRILALIN_GlobalResource.Instance;
        GameData = BRILALIN_GameData.Instance;

        // Unity runs OnEnable before Start, so disabling here triggers OnDisable and clear,
        // undoing the INIT set by OnEnable; clear uses GlobalResource, so the two assignments
        // above must come first.
        this.enabled = false;
    }

    void Update()
    {
        switch (m_sStu)
        {
            case State.INIT:
                _init();
                break;
            case State.SHOW_RESULT:
                _showResult();
                break;
            case State.CHANGE_STATE:
                _changeState();
                break;
            case State.WAIT_RECV_BETTING:
                _waitRecvBetting();
                break;
        }
    }

    void OnEnable()
    {
        // A new delegate to the same method compares equal, so the matching removal in OnDisable
        // unsubscribes it.
        BRILALIN_Join_Recv.Instance.dgBetting += new BRILALIN_Join_Recv.dgCallback(onRecv_GAME_BETTING);
        m_sStu = State.INIT;
    }

    void OnDisable()
    {
        BRILALIN_Join_Recv.Instance.dgBetting -= new BRILALIN_Join_Recv.dgCallback(onRecv_GAME_BETTING);
        clear();
    }

    //---Function---
    public void clear()
    {
        m_sBefStu = m_sStu;
        m_sStu = State.NONE;
        if (m_delay != null)
        {
            StopCoroutine(m_delay);
            m_delay = null;
        }
        m_bShowResultOK = false;
        m_bCanChangeStage = false;
        m_bRecvBetting = false;
        GlobalResource.WheelHnd.clear();
        GlobalResource.AwardFrameHnd.clear();
        GameData.clearTimeLog();
		GlobalResource.TimeOutChk.Stop();
        System.GC.Collect();
    }

    private void _init()
    {
        trace("### ResultState ###");
        
		m_sBefStu = m_sStu;
        m_sStu = State.SHOW_RESULT;
        m_bShowResultOK = false;
		m_bCanChangeStage = false;
		m_bRecvBetting = false;
        GameData.m_iStartRun = System.DateTime.Now.Ticks;

		GlobalResource.TimeOutChk.StartCD(DEF_SHOW_RESULT_TIME + DEF_END_DELAY, -1f, "ResultState");

        //---顯示得分---
        GlobalResource.SlotBar.SetWinMoneyNow(iG_RatioCtrl.Instance.CreditToCent(GameData.m_iTotalWin, -1));

        //---BetInfo Panel---
        GlobalResource.BetPanelMgr.m_goResultTitle.SetActive(true);
        GlobalResource.BetPanelMgr.m_betBtnMgr.showResult(GameData.m_prizeInfo);
        GlobalResource.BetPanelMgr.m_historyHnd.clear();
        GlobalResource.BetPanelMgr.fadeIn(_onBetPanelIn);

        m_delay = _waitToShowResult();
        StartCoroutine(m_delay);
    }

    private void _showResult()
    {
        if (m_bShowResultOK)
        {
            m_sBefStu = m_sStu;
            m_sStu = State.CHANGE_STATE;
            GlobalResource.BetPanelMgr.m_betBarMgr.unShowBetResultMsg();

            // A stage-change animation plays when the first two enemy slots match or the prize
            // type is nonzero, and CHANGE_STATE is released DEF_END_DELAY later; slots 3 and 3
            // take this branch, while 3 and 5 with prize type 0 release it at once.
            if (GameData.m_prizeInfo.m_vecEnemySlot[0] == GameData.m_prizeInfo.m_vecEnemySlot[1]
                || GameData.m_prizeInfo.m_cPrizeType != 0)
            {
                GlobalResource.BackgroundHnd.play(false);
                GlobalResource.SndMgr.StopMusic();
                GlobalResource.ChgStgAniHnd.fadeIn();
                m_delay = _onWaitToEnd();
                StartCoroutine(m_delay);
            }
            else
            {
                m_bCanChangeStage = true;
            }
        }
    }

    private void _changeState()
    {
        if (m_bCanChangeStage)
        {
            m_sBefStu = m_sStu;
            GameData.printRunTime("結算時間");
            GlobalResource.ChgStgAniHnd.fadeOut();

            // Set by onRecv_GAME_BETTING when betting arrived before this state reached
            // WAIT_RECV_BETTING; in that case no acknowledgement is sent.
            if (!GameData.m_bWaitNextRound)
            {
                BRILALIN_Join_Send.Instance.Send_Resulting_Ack();
                m_sStu = State.WAIT_RECV_BETTING;
            }
            else
            {
                m_sStu = State.NEXT_STATE_WAIT;
            }
        }
    }

    private void _waitRecvBetting()
    {
        if (m_bRecvBetting)
        {
            m_sBefStu = m_sStu;
            m_sStu = State.NEXT_STATE_BETTING;
        }
    }

    public void onRecv_GAME_BETTING()
    {
        m_bRecvBetting = true;
        // Because m_bRecvBetting is set first, a notice during WAIT_RECV_BETTING is picked up by
        // the next Update; a notice in any other state also marks GameData to wait for the next
        // round.
        if (m_sStu != State.WAIT_RECV_BETTING)
        {
            BRILALIN_Join_Send.Instance.Send_Client_Log("wait for next round = true, result state >> hasn't finish");
            GameData.m_bWaitNextRound = true;
        }
    }

    private void _onBetPanelIn()
    {
        GlobalResource.AwardFrameHnd.m_norHnd.clear();
        GlobalResource.AwardFrameHnd.m_splHnd.clear();
        GlobalResource.BonusNumHnd.fadeOut();
    }

    private IEnumerator _waitToShowResult()
    {
        UnityEngine.Debug.Log("_waitToShowResult wait................");
        yield return new WaitForSeconds(DEF_SHOW_RESULT_TIME);
        UnityEngine.Debug.Log("_waitToShowResult wait ok!!!");

        // With a win, _onTakeWinOK runs from the slot bar's rolling-finished callback after the
        // 0.8-second roll; with no win it runs at once, so both paths end in the panel fade-out.
        if (GameData.m_iTotalWin > 0)
        {
            BRILALIN_SoundMgr sndMgr = GlobalResource.SndMgr;
            sndMgr.Play(sndMgr.NOR_SE_TAKE, false);
            yield return new WaitForSeconds(0.3f);

            GlobalResource.SlotBar.SetWinMoneyRollingTime(0.8f);
            GlobalResource.SlotBar.SetFinishRollingCB(_onTakeWinOK);
            GlobalResource.SlotBar.SetWinMoney(0);
            GlobalResource.TopBar.SetMoneyRollingTime(0.8f);
            GlobalResource.TopBar.AddMoney(iG_RatioCtrl.Instance.CreditToCent(GameData.m_iTotalWin, -1));
        }
        else
        {
            _onTakeWinOK();
        }
    }

    public void _onTakeWinOK()
    {
        // Outside local mode the top bar is then set to the client's money value, replacing the
        // rolled total.
        if (!iG_cmdSender.Instance.isLocalMode)
        {
            GlobalResource.TopBar.SetMoneyNow(BRILALIN.BRILALIN_Client.Instance.m_userClient.money);
        }
        GlobalResource.BetPanelMgr.m_betBarMgr.totalBet = 0;
        GlobalResource.BetPanelMgr.m_betBtnMgr.clear();
        GlobalResource.BetPanelMgr.m_betBtnMgr.showStopBetting();
        GlobalResource.BetPanelMgr.fadeOut(_onBetPanelOut);

    }

    private void _onBetPanelOut()
    {
        m_bShowResultOK = true;
    }

    private IEnumerator _onWaitToEnd()
    {
        yield return new WaitForSeconds(DEF_END_DELAY);
        m_bCanChangeStage = true;
    }

    private void _onMoneyRolling()
    {
        BRILALIN_SoundMgr sndMgr = GlobalResource.SndMgr;
        // The counter wraps at 3 and only 0 plays the sound, so across six calls it plays on the
        // 1st and the 4th.
        m_iPlayTakeCount %= 3;
        switch (m_iPlayTakeCount)
        {
            case 0:
                SoundManager.Instance().StopSoundbyOrder(2);
                SoundManager.Instance().PlaySoundByOrder(2, sndMgr.NOR_SE_TAKE, -0.2f);
                break;

            case 1:
                break;

            case 2:
                break;
        }
        m_iPlayTakeCount++;
    }

    /// <summary>
    /// Send_Client_Log開時，不要trace關連函數
    /// </summary>
    private void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL)
    {
        string log = (bShowTime ? DateTime.Now + " " : string.Empty) + msg;
        UnityEngine.Debug.LogWarning(log);
        DebugConsole.Log(log, msgType);
    }
}
