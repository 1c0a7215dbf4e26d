/*
 * Runs one phase of a round as a small per-frame state machine: enabling the component sets INIT,
 * Update dispatches on m_sStu, and each step moves on only after flags set by callbacks. INIT
 * starts the wheel stopping on RL_GameData.m_iBallNum. The wheel's callback lets WAIT_OPEN_BALL_OK
 * hide the wheel and show the result, and the result's callback starts the chip recovery
 * animation. WAIT_RECV_RESULTING needs both the end of that animation and the server's resulting
 * message before reaching NEXT_STATE, which Update has no case for, so the machine idles there
 * until disabled.
 */
using System;
using System.Collections;
using UnityEngine;
using Roulette;

public class RL_StatePlay : MonoBehaviour {
    /// <summary>
    /// Change Game State.
    /// </summary>
    public enum State
    {
        NONE = 0,
        WAIT,
        INIT,
        WAIT_OPEN_BALL_OK,
        WAIT_RECV_RESULTING,
        NEXT_STATE,
    }

    // filed
    [HideInInspector] public State m_sStu = State.NONE;
    [HideInInspector] public State m_sBefStu = State.NONE;
    private RL_UIMgr UIMgr;
    private RL_RouletteCtrl RouletteCtrl;
    private RL_SoundMgr SndMgr;
    /// <summary>
    /// One-way flags, each set only by a callback and cleared only by clear: the wheel stop sets
    /// m_bShowBallOK, the end of the chip recovery sets m_bFlagShowOK, and the server's resulting
    /// message sets m_bRecvResulting.
    /// </summary>
    private bool m_bShowBallOK = false;
    private bool m_bFlagShowOK = false;
    private bool m_bRecvResulting = false;

    // Init
    private void Start() {
        UIMgr = RL_UIMgr.Instance;
        RouletteCtrl = UIMgr.RouletteCtrl;
        SndMgr = UIMgr.SndMgr;

        // Subscribed in Start rather than OnEnable, so the handler also runs while the component
        // is disabled; OnEnable does not reset m_bRecvResulting, so a resulting message that
        // arrives after the last clear already counts when the phase next starts.
        iG07_Join_Recv.Instance.cbResulting += onRecv_GAME_RESULTING;

        // Keeps the machine idle until another component enables it; the resulting OnDisable runs
        // clear, which needs the UIMgr assigned above.
        this.enabled = false;
    }

    // Update
    private void Update() {
        switch (m_sStu) {
            case State.INIT:
                _init();
                break;
            case State.WAIT_OPEN_BALL_OK:
                _waitOpenBallOK();
                break;
            case State.WAIT_RECV_RESULTING:
                _waitRecvResulting();
                break;
        }
    }

    private void OnEnable() {
        m_sStu = State.INIT;
    }

    private void OnDisable() {
        clear();
    }

    // clear.
    public void clear() {
        m_sBefStu = m_sStu;
        m_sStu = State.NONE;
        m_bShowBallOK = false;
        m_bFlagShowOK = false;
        m_bRecvResulting = false;

        UIMgr.TimeOutChk.Stop();
    }

    ////////////////////////////////////////////////////////////////////////
#region State Run.

    private void _init() {
        trace("### PlayState ###");

        RL_GameData.m_iStartRun = DateTime.Now.Ticks;
        m_sBefStu = m_sStu;
        m_sStu = State.WAIT_OPEN_BALL_OK;

        // The countdown length is the sum of the two wheel timings, so it spans the whole reveal;
        // DEF_DELAY_SPIN_WAIT_ADD goes in separately as the second argument.
        UIMgr.TimeOutChk.StartCD( RouletteCtrl.DEF_WAIT_TO_SHOW_RESULT_TIME + RouletteCtrl.DEF_SHOW_RESULT_TO_END_TIME, UIMgr.TimeOutChk.DEF_DELAY_SPIN_WAIT_ADD, "SpinState" );

        // 若有中注就直接移除下注結果字串
        if (RL_GameData.m_bFinalBetErr == false) {
            UIMgr.BetBarBtnMgr.unShowBetResultMsg();
        }
        else {
            UIMgr.BetBarBtnMgr.showBetResultMsg(false, false);
            UIMgr.BetBarBtnMgr.totalBet = 0;
        }

        RouletteCtrl.showIn();
        // The wheel stops on the ball number, using the path number and delay from RL_GameData,
        // and calls _onShowBallOK when it is done.
        RouletteCtrl.Stop((int)RL_GameData.m_iBallNum, RL_GameData.m_iBallPathNum, RL_GameData.m_iWasteTimerDelay, _onShowBallOK);
    }

    private void _waitOpenBallOK() {
        if (m_bShowBallOK) {
            m_sBefStu = m_sStu;
            m_sStu = State.WAIT_RECV_RESULTING;

            RouletteCtrl.showOut();
            SndMgr.Play(SndMgr.SE_WHEEL_OUT);

            UIMgr.TopBar.SetAllBtnsDisable(false);

            // SetAllBtnsDisable(false) above re-enables every top bar button; the home button is
            // disabled again only when the round had a bet.
            if (RL_GameData.m_iTotalBet > 0) {
                UIMgr.TopBar.SetHomeBtnDisable(true);
            }

            UIMgr.Result.showResult((int)RL_GameData.m_iBallNum, _onFlagResultOK);
        }
    }
    
    private void _waitRecvResulting() {
        if ( m_bFlagShowOK && m_bRecvResulting == true ) {
            m_sBefStu = m_sStu;
            m_sStu = State.NEXT_STATE;
            RL_GameData.printRunTime("開獎時間");
        }
    }

    private void _onShowBallOK() {
        m_bShowBallOK = true;
    }

    private void _onFlagResultOK() {
        SndMgr.Play(SndMgr.SE_RESULT);
        // The chip animation starts half a second later through a coroutine, so this callback
        // returns at once.
        StartCoroutine(_OutChip());
    }

    private IEnumerator _OutChip() {
        yield return new WaitForSeconds(0.5f);
        // out Chip.
        UIMgr.BetBtnMgr.callRecoverChipAnim((int)RL_GameData.m_iBallNum, _onChipOut);
        // old Result эффект.
        UIMgr.RouletteCtrl.ResultViewHnd.fadeOut(null);
    }

    private void _onChipOut() {
        m_bFlagShowOK = true;
    }

    // 收到server押注結果. 測試WAIT_RECV_RESULTING
    public void onRecv_GAME_RESULTING() {
        m_bRecvResulting = true;
    }

#endregion

#region sub
    private void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL) {
        string message = ((bShowTime ) ? DateTime.Now + " " : string.Empty) + msg;
        Debug.LogWarning(message);
        DebugConsole.Log(message,msgType);
    }
#endregion
}
