/*
 * One registered callback for Call. Its type decides whether Update calls it on each pass or only
 * once enough milliseconds have built up, and IsFinish tells Call when the allowed call count is
 * reached. Reset loads fresh settings, which lets Call recycle the same object. The callback
 * receives the item itself, so it can read passTime and args, or set beStall and timeScale.
 */
using System;

namespace DraraLio
{
	public class CallbackItem : ICallItem
	{
		public const int TYPE_UPDATE = 1;
		public const int TYPE_TIME_UPDATE = 2;
		
		
		private int m_type;
		private Action<ICallItem> m_cb;
		//args for anything
		private object m_args;
		private int m_groupId = -1;
		private int m_exeTimes;
		private int m_curExeTimes ;
		private bool m_beStall;
		private float m_timeScale;
		private int m_thisCallDuration;

		private int m_targetDelayTimes;
		private int m_delayTimesSum;
	
		public CallbackItem ()
		{
			Clear ();
		}

		/// <summary>
		/// Clear this instance.</summary>
		private void Clear ()
		{
			// Type -1 makes a fresh item count as finished, and Update never calls it.
			m_type = -1;
			m_cb = null;
			m_args = null;
			m_groupId = -1;
			m_exeTimes = 0;
			m_targetDelayTimes = 0;
			m_delayTimesSum = 0;
			m_curExeTimes = 0;
			m_beStall = false;
			m_timeScale = 1.0f;
		}

		public void Reset (int type, Action<ICallItem> cb, int groupId, int exeTimes, int delayMs
		                   , int delayFrames , object arg = null)
		{
			//check Valid
			if (type == CallbackItem.TYPE_UPDATE) {
				if (cb == null) {
					throw new System.Exception ("cb is null");
				}
			} else if (type == CallbackItem.TYPE_TIME_UPDATE) {
				if (cb == null) {
					throw new System.Exception ("cb is null");
				}
				if (exeTimes < 0) {
					throw new System.Exception ("exeTime < 0");
				}
				if (delayMs <= 0) {
					throw new System.Exception ("delayMs < 0");
				}
			}
			m_type = type;
			m_cb = cb;
			m_args = arg;
			m_groupId = groupId;
			m_exeTimes = exeTimes;
			m_targetDelayTimes = delayMs;
			m_delayTimesSum = 0;
			m_curExeTimes = 0;
			m_beStall = false;
			m_timeScale = 1.0f;
		}

		public Action<ICallItem> cb
		{
			get{return m_cb;}
		}

		public int groupId
		{
			get{return m_groupId;}
		}

		public bool beStall
		{
			get{return m_beStall;}
			set{m_beStall = value;}
		}

		public float timeScale {
			set{m_timeScale = value;}
		}

		public int passTime {
			get{return m_thisCallDuration;}
		}

		public object args {
			get{return m_args;}
		}

		public void ResetGroupId (int newGroupId)
		{
			m_groupId = newGroupId;
		}

		/// <summary>Determines whether this instance is finish.</summary>
		/// <returns><c>true</c> if this instance is finish; otherwise, <c>false</c>.</returns>
		public bool IsFinish ()
		{
			if (m_type == TYPE_UPDATE || m_type == TYPE_TIME_UPDATE) {
				// An exeTimes of 0 means there is no limit on calls.
				if (m_exeTimes > 0) {
					if (m_curExeTimes >= m_exeTimes) {
						return true;
					}
				}
				return false;
			}
			return true;
		}

		/// <summary>Update the specified passTime.</summary>
		/// <param name="passTime">Pass time.</param>
		public void Update (int passTime)
		{
			if (m_beStall) {
				return;
			}
			// A scale of 0 or below pauses the item, the same as beStall.
			if (m_timeScale <= 0f) {
				return;
			}
			//change passTime with TimeScale
			if (m_timeScale != 1f) {
				passTime = (int)(passTime * m_timeScale);
				// A small positive scale still moves time on by at least 1 ms: 16 ms at 0.05 gives
				// 0.8, which is cut to 0 and then raised to 1.
				if (passTime <= 0) {
					passTime = 1;
				}
			}
			if (m_type == TYPE_UPDATE) {
				m_thisCallDuration = passTime;
				m_curExeTimes ++;
				if (m_cb != null) {
					m_cb (this);
				}
			} else if (m_type == TYPE_TIME_UPDATE) {
				m_delayTimesSum += passTime;
				// At most one call happens per Update, and the overshoot is kept. With a 600 ms
				// target and 250 ms passes, the sum goes 250, 500, 750; the callback gets passTime
				// 750, and 150 carries over.
				if (m_delayTimesSum >= m_targetDelayTimes) {
					m_thisCallDuration = m_delayTimesSum;
					m_delayTimesSum -= m_targetDelayTimes;
					m_curExeTimes ++;
					if (m_cb != null) {
						m_cb (this);
					}
				}
			}
		}
	}
}
