/*
 * Waits for the next betting phase as a state machine polled by Update. OnEnable sets INIT, and
 * INIT starts the timeout check and moves to WAIT_RECV_BETTING. A betting or stop-betting notice
 * then sets a flag that the next Update turns into NEXT_STATE. Separately, a not-received-betting
 * notice wired in Start shows the wait-next-round overlay. OnDisable unsubscribes, and clear
 * resets the state and stops the timeout check.
 */
using System;
using UnityEngine;

public class BRILALIN_StateWait : MonoBehaviour
{
    //---Public---
    public enum State
    {
        NONE,
        WAIT,
        INIT,
        WAIT_RECV_BETTING,
        NEXT_STATE
    };

    [HideInInspector]
    public State m_sStu = State.NONE;
    [HideInInspector]
    public State m_sBefStu = State.NONE;

    //---Private---
    private bool m_bRecvBetting = false;
    private BRILALIN_GlobalResource GlobalResource;

    void Start()
    {
        // Disabling runs OnDisable and clear(); clear() reads BRILALIN_GlobalResource.Instance
        // directly, so it does not depend on the next line.
        this.enabled = false;
        GlobalResource = BRILALIN_GlobalResource.Instance;
        // Assigned with = rather than +=, so it replaces any handler already there, and it stays
        // set while this component is disabled.
        BRILALIN_Join_Recv.Instance.dgNotRecvBetting = on_NOT_Recv_GAME_BETTING;
    }

    void Update()
    {

        switch (m_sStu)
        {
            case State.INIT:
                _init();
                break;
            case State.WAIT_RECV_BETTING:
                _waitRecvBetting();
                break;
        }
    }

    void OnEnable()
    {
        BRILALIN_Join_Recv.Instance.dgBetting += new BRILALIN_Join_Recv.dgCallback(onRecv_Game_BETTING);
        // Both notices use one handler, so either one ends the wait.
        BRILALIN_Join_Recv.Instance.dgStopBetting += new BRILALIN_Join_Recv.dgCallback(onRecv_Game_BETTING);
        m_sStu = State.INIT;
    }

    void OnDisable()
    {
        BRILALIN_Join_Recv.Instance.dgBetting -= new BRILALIN_Join_Recv.dgCallback(onRecv_Game_BETTING);
        BRILALIN_Join_Recv.Instance.dgStopBetting -= new BRILALIN_Join_Recv.dgCallback(onRecv_Game_BETTING);
        clear();
    }

    //---Function---
    public void clear()
    {
        m_sBefStu = m_sStu;
        m_sStu = State.NONE;
        m_bRecvBetting = false;
		BRILALIN_GlobalResource.Instance.TimeOutChk.Stop();
    }

    private void _init()
    {
        trace("### WaitState ###");

        GlobalResource.TopBar.SetHomeBtnDisable(false);
        // Any notice that arrived between OnEnable and this first Update is discarded here.
        m_bRecvBetting = false;

        m_sBefStu = m_sStu;
        m_sStu = State.WAIT_RECV_BETTING;
		GlobalResource.TimeOutChk.StartCD(0f, -1f, "WaitState");

    }

    private void _waitRecvBetting()
    {
        if (m_bRecvBetting)
        {
            m_sBefStu = m_sStu;
            // NEXT_STATE has no case in Update, so nothing more runs here until the component is
            // disabled.
            m_sStu = State.NEXT_STATE;
            DebugConsole.Log("(_waitRecvBetting)OK");
        }
    }

    public void onRecv_Game_BETTING()
    {
        m_bRecvBetting = true;
    }
    public void on_NOT_Recv_GAME_BETTING()
    {
        _showWait();
    }

    private void _showWait()
    {
        //---顯示等待字眼、關閉相關機率燈碼---
        if (BRILALIN_GlobalResource.Instance.m_goWaitNextRound.activeInHierarchy)
            return;
        // The check above makes repeated notices do nothing while the overlay is already active.
        GlobalResource.m_goWaitNextRound.SetActive(true);
        GlobalResource.BetPanelMgr.m_panelBlackScr.gameObject.SetActive(true);
        GlobalResource.MonkeyFlyHnd.clear();
		GlobalResource.MerryLightHnd.clear();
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
