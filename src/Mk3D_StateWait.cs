/*
 * Runs the wait phase of a Monkey3D round as a per-frame state machine. OnEnable subscribes to
 * both the betting and stop-betting notices and sets INIT. _init starts the timeout check and
 * moves to WAIT_RECV_BETTING, and either notice then lets Update move to NEXT_STATE. Separately, a
 * callback registered in Start shows the wait-next-round screen when betting is not received.
 */
using System;
using UnityEngine;

public class Mk3D_StateWait : MonoBehaviour
{
    public enum State
    {
        NONE = 0,
        WAIT,       // 這個狀態沒用到
        INIT,
        WAIT_RECV_BETTING,
        NEXT_STATE,
    }
    [HideInInspector]
    public State m_sStu = State.NONE;
    [HideInInspector]
    public State m_sBefStu = State.NONE;

    private bool m_bRecvBetting = false;

    private Mk3D_GlobalResource GlobalResource;

    void Start()
    {
        enabled = false;
        GlobalResource = Mk3D_GlobalResource.Instance;

        // Assigned with = rather than +=, so it replaces any handler already on dgNotRecvBetting.
        // It is never removed, so it stays registered while the component is disabled.
        Monkey3D_Join_Recv.Instance.dgNotRecvBetting = new Monkey3D_Join_Recv.dgCallback(on_NOT_Recv_GAME_BETTING);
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
        Monkey3D_Join_Recv.Instance.dgBetting += onRecv_Game_BETTING;
        // Either notice ends the wait, whether the next round is in its betting step or its
        // stop-betting step.
        Monkey3D_Join_Recv.Instance.dgStopBetting += onRecv_Game_BETTING;
        m_sStu = State.INIT;
    }

    void OnDisable()
    {
        Monkey3D_Join_Recv.Instance.dgBetting -= onRecv_Game_BETTING;
        Monkey3D_Join_Recv.Instance.dgStopBetting -= onRecv_Game_BETTING;
        clear();
    }

    public void clear()
    {
        m_sBefStu = m_sStu;
        m_sStu = State.NONE;

        // Cleared here and again in _init, so a notice from an earlier phase cannot end the next
        // wait early.
        m_bRecvBetting = false;

        Mk3D_GlobalResource.Instance.TimeOutChk.Stop();

    }

    private void _init()
    {
        trace("### WaitState ###");
        GlobalResource.TopBar.SetHomeBtnDisable(false);
        m_bRecvBetting = false;

        m_sBefStu = m_sStu;
        m_sStu = State.WAIT_RECV_BETTING;
        GlobalResource.TimeOutChk.StartCD(0f, -1f, "WaitState");
    }

    private void _waitRecvBetting()
    {
        if (!m_bRecvBetting) return;

        m_sBefStu = m_sStu;
        m_sStu = State.NEXT_STATE;

        DebugConsole.Log("(_waitRecvBetting)OK");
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
        // Returns early when the wait screen is already showing, so repeated notices do not clear
        // MonkeyFlyHnd and MerryLightHnd again.
        if (Mk3D_GlobalResource.Instance.m_goWaitNextRound.activeInHierarchy == true)
        {
            return;
        }

        GlobalResource.m_goWaitNextRound.SetActive(true);
        GlobalResource.BetPanelMgr.m_panelBlackScr.gameObject.SetActive(true);
        GlobalResource.MonkeyFlyHnd.clear();
        GlobalResource.MerryLightHnd.clear();
    }

    private void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL)
    {
        string szTrace = (bShowTime) ? string.Format("{0} {1}", DateTime.Now, msg) : msg;

        Debug.LogWarning(szTrace);
        DebugConsole.Log(szTrace, msgType);
    }
}
