/*
 * Holds the game on a waiting screen until the server opens or stops betting. Enabling sets INIT,
 * which shows the wait-for-new-game overlay, enables the home button and plays the betting music;
 * WAIT_RECV_BETTING moves to NEXT_STATE once either message has set m_bRecvBetting.
 */
using System;
using UnityEngine;

public class RL_StateWait : MonoBehaviour {
    // Change Game State.
    public enum State{
        NONE = 0,
        WAIT,
        INIT,
        WAIT_RECV_BETTING,
        NEXT_STATE,
    }

    // field.
    [HideInInspector] public State m_sStu = State.NONE;
    [HideInInspector] public State m_sBefStu = State.NONE;
    private bool m_bRecvBetting = false;
    private RL_UIMgr UIMgr;

    // Init.
    private void Start() {
        // Disabling here runs OnDisable and clear before UIMgr is assigned on the next line, which
        // is why clear checks UIMgr for null.
        this.enabled = false;
        UIMgr = RL_UIMgr.Instance;
    }

    // Update.
    private void Update() {
        switch (m_sStu) {
            case State.INIT:
                _init();
                break;
            case State.WAIT_RECV_BETTING:
                _waitRecvBetting();
                break;
        }
    }

    private void OnEnable() {
        iG07_Join_Recv.Instance.cbBetting += onRecv_Game_BETTING;
        // The betting and stop-betting events end the wait through the same handler.
        iG07_Join_Recv.Instance.cbStopBetting += onRecv_Game_BETTING;
        m_sStu = State.INIT;
    }

    private void OnDisable() {
        iG07_Join_Recv.Instance.cbBetting -= onRecv_Game_BETTING;
        iG07_Join_Recv.Instance.cbStopBetting -= onRecv_Game_BETTING;
        clear();
    }

    // clear.
    public void clear() {
        m_sBefStu = m_sStu;
        m_sStu = State.NONE;
        m_bRecvBetting = false;

        if( UIMgr != null ) {
            UIMgr.TimeOutChk.Stop();
        }
    }

    #region State Run.
    private void _init() {
        trace("### WaitState ###");

        UIMgr.TimeOutChk.StartCD(0f, -1f, "WaitState");

        UIMgr.TopBar.SetHomeBtnDisable(false);

        UIMgr.m_goNoMoreBet.SetActive(false);
        UIMgr.m_goPlaceBets.SetActive(false);
        UIMgr.m_goWaitNewGame.SetActive(true);

        UIMgr.SndMgr.Play(UIMgr.SndMgr.BGM_BET, true);

        // set flag.
        m_bRecvBetting = false;
        // m_bRecvBetting is cleared just above, so a message that arrives between OnEnable and
        // this first Update is dropped; only one received after INIT ends the wait.
        m_sBefStu = m_sStu;
        m_sStu = State.WAIT_RECV_BETTING;
    }

    private void _waitRecvBetting() {
        if (m_bRecvBetting) {
            m_sBefStu = m_sStu;
            m_sStu = State.NEXT_STATE;

            DebugConsole.Log("(_waitRecvBetting)OK");
        }
    }

    // 收到server押注結果進行下一步.
    public void onRecv_Game_BETTING() {
        m_bRecvBetting = true;
    }
    #endregion

    private void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL) {
        string message = ((bShowTime) ? DateTime.Now + " " : string.Empty) + msg;
        Debug.LogWarning(message);
        DebugConsole.Log(message,msgType);
    }
}
