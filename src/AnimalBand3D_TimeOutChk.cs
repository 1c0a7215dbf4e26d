/*
 * Watchdog that runs a delayed timeout on its GameObject. init stores the fallback timeout and the
 * callback. StartCD schedules _onTimer through Unity's Invoke unless one is already pending, and
 * Stop cancels it. When it fires, it reports the wait time and start info to the server, then
 * passes the wait time to the callback.
 */
using UnityEngine;

public class AnimalBand3D_TimeOutChk : MonoBehaviour
{
    public delegate void cbFunc(float delayTime);

    float _timeout;
    public cbFunc _timeoutcb;
    // 計算時間
    float m_fDelayTime;
    readonly float DEF_DELAY_WAIT_ADD = 30f;
    public readonly float DEF_DELAY_SPIN_WAIT_ADD = 90f;
    public readonly float DEF_DELAY_BET_WAIT_ADD = 90f;

    public readonly float DEF_NO_BATTLE_TIME = 20f;
    public readonly float DEF_SPIDER_TIME = 40f;
    public readonly float DEF_PRINCESS_TIME = 40f;
    public readonly float DEF_DRAGON_TIME = 60f;
    public readonly float DEF_GOD_TIME = 40f;
    string m_szStartLog = string.Empty;

    public void init(float timeout, cbFunc timeoutcb)
    {
        _timeout = timeout;
        _timeoutcb = timeoutcb;
    }

    public void StartCD(float delay, float delayAdd = -1, string state = "")
    {
        // While a timer is pending, further calls are ignored and the first deadline stands.
        if (!IsInvoking("_onTimer"))
        {
            if (delayAdd == -1)
            {
                delayAdd = DEF_DELAY_WAIT_ADD;
            }
            // A non-empty state is wrapped with a tag and a trailing space for the log.
            state = state == string.Empty ? string.Empty : ("[now state]" + state + " ");
            m_szStartLog = state + ("[startTime]") + System.DateTime.Now;
            // A delay under 0.02 seconds uses the init timeout with nothing added. Otherwise the
            // extra time is added, e.g. a delay of 10 with the default extra of 30 waits 40
            // seconds.
            m_fDelayTime = delay >= 0.02f ? delay + delayAdd : _timeout;
            Invoke("_onTimer", m_fDelayTime);
        }
    }

    public void Stop()
    {
        if (IsInvoking("_onTimer"))
        {
            // CancelInvoke with no arguments cancels every pending Invoke on this behaviour.
            CancelInvoke();
        }
        m_szStartLog = string.Empty;
    }

    void _onTimer()
    {
        // Combines the wait time, the start log and GameData's time log into the line sent to the
        // server.
        string szTmp = "** TimeOut to close. [wait time]" + m_fDelayTime + " " + m_szStartLog + AnimalBand3D_GameData.getTimeLogMsg();
        AnimalBand3D_Join_Send.Instance.Send_Client_Log(szTmp);

        if (_timeoutcb != null)
        {
            _timeoutcb(m_fDelayTime);
        }
    }
}
