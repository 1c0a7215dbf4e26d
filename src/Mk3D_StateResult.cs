/*
 * Runs the result phase of a Monkey3D round as a per-frame state machine that is live only while
 * the component is enabled. OnEnable subscribes to the betting notice and sets INIT, and Update
 * then dispatches on m_sStu. INIT shows the result and starts a coroutine that, after
 * DEF_SHOW_RESULT_TIME, rolls the win into the top bar and fades the bet panel out; the fade-out
 * callback sets m_bShowResultOK. SHOW_RESULT then either plays a stage-change animation and waits
 * DEF_END_DELAY or allows the change at once, and CHANGE_STATE acknowledges the result and waits
 * for betting. Update does nothing once m_sStu reaches a NEXT_STATE_* value.
 */
using System;
using System.Collections;
using UnityEngine;

public class Mk3D_StateResult : MonoBehaviour
{
    public enum State
    {
        NONE = 0,
        WAIT,
        INIT,
        SHOW_RESULT,
        CHANGE_STATE,
        WAIT_RECV_BETTING,
        NEXT_STATE_WAIT,
        NEXT_STATE_BETTING,
    }


    [HideInInspector]
    public State m_sStu = State.NONE;
    [HideInInspector]
    public State m_sBefStu = State.NONE;

    /// <summary>
    /// Seconds the result stays up before the win is taken, and the pause after the stage-change
    /// animation. Their sum, 10 seconds, is the timeout given to TimeOutChk in _init.
    /// </summary>
    private float DEF_SHOW_RESULT_TIME = 6.0f;
    private float DEF_END_DELAY = 4.0f;

    /// <summary>
    /// These flags gate the polling states. m_bShowResultOK is set when the bet panel finishes
    /// fading out, m_bCanChangeStage is set after the stage delay or immediately, and
    /// m_bRecvBetting is set by the betting notice. _init and clear both reset all three.
    /// </summary>
    [HideInInspector]
    private bool m_bShowResultOK = false;
    private bool m_bCanChangeStage = false;
    private bool m_bRecvBetting = false;

    private bool m_bPlayTakeSe = false; // 是否播放增加金額的音效
    private int m_iPlayTakeCount = 0;

    /// <summary>
    /// Holds the running coroutine so that clear can stop it. Only one handle is kept, and
    /// _showResult overwrites it with the end-delay coroutine.
    /// </summary>
    private IEnumerator m_delay = null;

    private Mk3D_GlobalResource GlobalResource;
    private Monkey3D_GameData GameData;


    void Start()
    {
        GlobalResource = Mk3D_GlobalResource.Instance;
        GameData = Monkey3D_GameData.Instance;
        // The component starts disabled. Enabling it is what begins a result phase, through
        // OnEnable.
        enabled = false;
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
        // The subscription lasts only while the component is enabled, so a betting notice can
        // arrive at any point in the phase, including before WAIT_RECV_BETTING.
        Monkey3D_Join_Recv.Instance.dgBetting += onRecv_GAME_BETTING;

        m_sStu = State.INIT;
    }

    void OnDisable()
    {
        Monkey3D_Join_Recv.Instance.dgBetting -= onRecv_GAME_BETTING;
        clear();
    }

    public void clear()
    {
        // Stops any pending coroutine so that a delayed flag write cannot land after the phase has
        // been torn down.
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
        GlobalResource.ChgStgAniHnd.clear();

        GameData.clearTimeLog();
        GlobalResource.TimeOutChk.Stop();
        GC.Collect();
    }

    private void _init()
    {
        trace("### ResultState ###");

        m_sBefStu = m_sStu;
        m_sStu = State.SHOW_RESULT;

        m_bShowResultOK = false;
        m_bCanChangeStage = false;
        m_bRecvBetting = false;

        // Start tick for the elapsed time that _changeState prints through printRunTime.
        GameData.m_iStartRun = DateTime.Now.Ticks;
        GlobalResource.TimeOutChk.StartCD(DEF_SHOW_RESULT_TIME + DEF_END_DELAY, -1f, "ResultState");

        // 設值

        GlobalResource.SlotBar.SetWinMoneyNow(iG_RatioCtrl.Instance.CreditToCent(GameData.m_iTotalWin));
        GlobalResource.BetPanelMgr.m_goResultTitle.SetActive(true);
        GlobalResource.BetPanelMgr.m_betBtnMgr.showResult(GameData.m_prizeInfo);

        // 歷史紀錄
            
        GlobalResource.BetPanelMgr.m_historyHnd.clear();

        // 畫面

        GlobalResource.BetPanelMgr.fadeIn(_onBetPanelIn);

        m_delay = _waitToShowResult();
        StartCoroutine(m_delay);
    }

    private void _showResult()
    {
        if (!m_bShowResultOK) return;

        m_sBefStu = m_sStu;
        m_sStu = State.CHANGE_STATE;

        GlobalResource.BetPanelMgr.m_betBarMgr.unShowBetResultMsg();

        // When the first two enemy slot entries are equal, the stage-change animation plays and
        // _onWaitToEnd sets m_bCanChangeStage 4 seconds later. Otherwise CHANGE_STATE can proceed
        // on the next frame.
        if (GameData.m_prizeInfo.m_vecEnemySlot[0] == GameData.m_prizeInfo.m_vecEnemySlot[1])
        {
            // 播出換台動畫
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


    private void _changeState()
    {
        if (!m_bCanChangeStage) return;

        m_sBefStu = m_sStu;

        GameData.printRunTime("結算時間");

        // Runs in both branches, whether or not the stage animation was faded in.
        GlobalResource.ChgStgAniHnd.fadeOut();

        // m_bWaitNextRound is set by onRecv_GAME_BETTING when betting arrived before this point.
        // In that case no ack is sent and the phase moves straight to NEXT_STATE_WAIT instead of
        // waiting for another notice.
        if (GameData.m_bWaitNextRound == false)
        {
            Monkey3D_Join_Send.Instance.Send_Resulting_Ack();
            m_sStu = State.WAIT_RECV_BETTING;
        }
        else
        {
            m_sStu = State.NEXT_STATE_WAIT;
        }
    }

    private void _waitRecvBetting()
    {
        if (!m_bRecvBetting) return;

        m_sBefStu = m_sStu;
        m_sStu = State.NEXT_STATE_BETTING;
    }
    public void onRecv_GAME_BETTING()
    {
        m_bRecvBetting = true;

        // 因為下注狀態先跑, 然後 結算狀態結束.....OK
        if (m_sStu != State.WAIT_RECV_BETTING)
        {
            Monkey3D_Join_Send.Instance.Send_Client_Log("wait for next round = true, result state >> hasn't finish");

            GameData.m_bWaitNextRound = true; // 表示 result 沒跑完, 下局Betting 先來了
            // 不會收到 game stop 通知, result state 會進入 wait 狀態 !!  
        }
    }

    private void _onBetPanelIn()
    {
        // 清除盤面的獎項資訊
        GlobalResource.AwardFrameHnd.m_norHnd.clear();
        GlobalResource.AwardFrameHnd.m_splHnd.clear();
        GlobalResource.BonusNumHnd.fadeOut();
    }

    // 等結算Panel停住後豹通知重新盤面
    private IEnumerator _waitToShowResult()
    {
        Debug.Log("_waitToShowResult wait................");
        yield return new WaitForSeconds(DEF_SHOW_RESULT_TIME);
        Debug.Log("_waitToShowResult wait ok!!!");

        // 增加錢的部分 1.0秒
        if (GameData.m_iTotalWin > 0)
        {
            // With a win, the take sound plays. After 0.3 seconds both bars roll for 0.8 seconds:
            // the slot bar counts down to zero and the top bar rises by the win converted from
            // credits to cents. The slot bar's finish callback then calls _onTakeWinOK.
            Monkey3D_SoundMgr sndMgr = GlobalResource.SndMgr;
            sndMgr.Play(sndMgr.NOR_SE_TAKE, false);
            
            yield return new WaitForSeconds(0.3f);

            GlobalResource.SlotBar.SetWinMoneyRollingTime(0.8f);
            GlobalResource.SlotBar.SetFinishRollingCB(_onTakeWinOK);
            GlobalResource.SlotBar.SetWinMoney(0);

            GlobalResource.TopBar.SetMoneyRollingTime(0.8f);
            GlobalResource.TopBar.AddMoney(iG_RatioCtrl.Instance.CreditToCent(GameData.m_iTotalWin));

        }
        else
        {
            // With no win, the rolling is skipped and the panel is reset straight away.
            _onTakeWinOK();
        }
    }

    /// <summary>
    /// Snaps the top bar to the client's money value, clears the bet display and fades the bet
    /// panel out. The fade-out callback sets m_bShowResultOK, which releases SHOW_RESULT.
    /// </summary>
    public void _onTakeWinOK()
    {
        GlobalResource.TopBar.SetMoneyNow(Monkey3D.Monkey3D_Client.Instance.m_userClient.money);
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

    /// <summary>
    /// m_iPlayTakeCount is wrapped to 0..2 before use, so the take sound is stopped and replayed on
    /// sound order 2 only on the 1st, 4th, 7th call and so on. Cases 1 and 2 do nothing.
    /// </summary>
    private void _onMoneyRolling()
    {
        Monkey3D_SoundMgr sndMgr = GlobalResource.SndMgr;

        m_iPlayTakeCount %= 3;

        switch (m_iPlayTakeCount)
        {
            case 0:
                lannelio.SoundManager.Instance().StopSoundbyOrder(2);
                lannelio.SoundManager.Instance().PlaySoundByOrder(2, sndMgr.NOR_SE_TAKE, -0.2f, false);
                break;
            case 1:
                break;
            case 2:
                break;
         
        }

        m_iPlayTakeCount++;
    }

    private void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL)
    {
        // Prefixes the current local time unless bShowTime is false, and sends the same text to
        // both the Unity log and DebugConsole.
        string szTrace = (bShowTime) ? string.Format("{0} {1}", DateTime.Now, msg) : msg;

        Debug.LogWarning(szTrace);
        DebugConsole.Log(szTrace, msgType);
    }
}
