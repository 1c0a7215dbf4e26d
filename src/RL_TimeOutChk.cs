/*
 * Runs a single pending timeout with Unity's Invoke. A new start is ignored while one is already
 * pending. When it fires, it sends a client log with the wait time, the start note and
 * RL_GameData's stage timestamps, then passes the delay to the callback set by init.
 */
using UnityEngine;

public class RL_TimeOutChk : MonoBehaviour
{
	private float _timeout;
	public delegate void cbFunc(float delayTime);
	public cbFunc _timeoutcb;
	
	private float m_fDelayTime;
	
	private readonly float DEF_DELAY_WAIT_ADD = 30f;
	public readonly float DEF_DELAY_SPIN_WAIT_ADD = 90f;
	public readonly float DEF_DELAY_BET_WAIT_ADD = 90f;

	private string m_szStartLog = string.Empty;
	
	public void init(float timeout, cbFunc timeoutcb)
	{
		_timeout = timeout;
		_timeoutcb = timeoutcb;
	}
	
	public void StartCD(float delay, float delayAdd = -1, string state = "")
	{
		// Only one timer can be pending, so calling again does not extend or restart it. Call Stop
		// first to reset it.
		if (!IsInvoking("_onTimer"))
		{
			if (delayAdd == -1f)
			{
				delayAdd = DEF_DELAY_WAIT_ADD;
			}
			
			state = (state == string.Empty)? string.Empty: ("[now state]" + state + " ");
			m_szStartLog = state + "[startTime]" + System.DateTime.Now;
			
			// A delay below 0.02 falls back to the timeout given to init; otherwise the extra time
			// is added. With delay 10 and the default extra, the timer fires after 40 seconds.
			m_fDelayTime = ((delay >= 0.02f)? delay+delayAdd: _timeout);
			Debug.LogWarning("=== TimeOutChk cdTime = " + m_fDelayTime);
			Invoke("_onTimer", m_fDelayTime);
		}
	}

	public void Stop()
	{
		// Cancels every Invoke on this component, not only _onTimer.
		CancelInvoke();
		m_szStartLog = string.Empty;
	}
	
	private void _onTimer()
	{
		string logMsg = "** TimeOut to close. [wait time]" + m_fDelayTime + " " + m_szStartLog + RL_GameData.getTimeLogMsg();
		
		iG07_Join_Send.Instance.Send_Client_Log(logMsg);


		if (_timeoutcb != null)
		{
			_timeoutcb(m_fDelayTime);
		}
	}
}
