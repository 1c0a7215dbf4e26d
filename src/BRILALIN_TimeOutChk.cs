/*
 * Watchdog timer: StartCD schedules _onTimer with Unity's Invoke, and when it fires the component
 * sends a client log line with the wait time, the start state and time, then calls the callback
 * given to init; Stop cancels it.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class BRILALIN_TimeOutChk : MonoBehaviour
{
    /// <summary>The enemy of a battle, as BRILALIN_Protocol.ENEMY_* numbers them.</summary>
    public enum Fight
    {
        GOD = BRILALIN_Protocol.ENEMY_GOD,
        DRAGON = BRILALIN_Protocol.ENEMY_DRAGON,
        QUEEN = BRILALIN_Protocol.ENEMY_PRINCESS,
        SPIDER = BRILALIN_Protocol.ENEMY_SPIDER,
    }

    public cbFunc _timeoutcb;
    // private
    private float m_fDelayTime;
    private readonly float DEF_DELAY_WAIT_ADD = 60f;
    public readonly float DEF_DELAY_SPIN_WAIT_ADD = 120f;
    public readonly float DEF_DELAY_BET_WAIT_ADD = 120f;

    public readonly float DEF_NO_BATTLE_TIME = 20f;     //3隻獸槓其中一隻以上  20秒

    public readonly float DEF_SPIDER_TIME = 40f;        //螳螂
    public readonly float DEF_PRINCESS_TIME = 40f;      //公主
    public readonly float DEF_DRAGON_TIME = 60f;        //龍
    public readonly float DEF_GOD_TIME = 40f;           //仙同

    public delegate void cbFunc(float delayTime);

    //---------------------
    private string m_szStartLog = string.Empty;

    public void init( float timeout, cbFunc timeoutcb)
    {
        _timeout = timeout;
        _timeoutcb = timeoutcb;
    }

    public void StartCD( float delay, float delayAdd = -1, string state = "")
    {
        // A pending timer is never restarted: calling StartCD again before it fires or before Stop
        // does nothing.
        if (!IsInvoking("_onTimer"))
        {
            if (delayAdd == -1)
                delayAdd = DEF_DELAY_WAIT_ADD;

            state = (state == string.Empty) ? string.Empty : "[now state]" + state + " ";
            m_szStartLog = state + "[startTime]" + DateTime.Now;

            // Delays under 0.02 fall back to the init timeout; otherwise the margin is added, e.g.
            // StartCD(15) waits 15 + 60 = 75 seconds and StartCD(15, 120) waits 135.
            m_fDelayTime = delay >= 0.02f ? delay + delayAdd : _timeout;
            Invoke("_onTimer", m_fDelayTime);
        }
    }

    public void Stop()
    {
        // Cancels every Invoke on this component, not only _onTimer.
        CancelInvoke();
        m_szStartLog = string.Empty;
    }

    private float _timeout;
    private void _onTimer()
    {
        string szLogMsg = "** TimeOut to close. [wait time]" + m_fDelayTime +" "+ m_szStartLog + BRILALIN_GameData.Instance.getTimeLogMsg();
        BRILALIN_Join_Send.Instance.Send_Client_Log(szLogMsg);      
        if (_timeoutcb != null)
            _timeoutcb(m_fDelayTime);
    }
}
