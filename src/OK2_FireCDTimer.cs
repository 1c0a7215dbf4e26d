/*
 * Runs a countdown kept in hundredths of a second from system clock ticks. FixedUpdate runs only
 * while the countdown is active, updates the label about every hundredth and fires the start
 * callback once. In the last 10 seconds it replays an effect tween and a sound at each whole
 * second, then stops at zero and calls the end callback. PauseCD and ContinueCD shift the stored
 * start time so paused time is not counted.
 */
using UnityEngine;

public class OK2_FireCDTimer : MonoBehaviour {

		public delegate void cbFunc();

		public UILabel		m_txtCD;
		public TweenPosition	m_twPosEfft;

		private long			m_lStartTime;
		private long			m_lBefTime;
		private int				m_iCDTime;
		private long			m_lPauseTimeOffset;

		private bool			m_isCDing;

		private int				m_iEfftNum;

		private bool			m_bShow30;

		private bool			m_isMyFort;

		private cbFunc	m_StCb;
		private cbFunc	m_EndCb;

		/// <summary>
		/// 10000 ticks are 1 ms. Multiplying ticks by 1e-05 gives hundredths of a second, so
		/// RATE_TICKS_TO_CENTISEC converts to hundredths.
		/// </summary>
		const long		DEF_SECTOR_TICK_TIME = 10000;
		const double	RATE_TICKS_TO_CENTISEC = 1e-05;
		const double	TIMER_INVALL_TIME = 1;

		public bool isCDing {
				get {
						return m_isCDing;
				}
		}

		public bool isShow30ToWaitShowStart {
				get {
						return m_bShow30;
				}
		}

		public int cdTime {
				get {
						// Converts the stored hundredths to whole seconds, so 2550 gives 25.
						return (m_iCDTime / 100);
				}
		}

		void Awake() {
				if(m_txtCD == null) {
						Debug.LogError("m_txtCD is null");
				}
				if(m_twPosEfft == null) {
						Debug.LogError("m_twPosEfft is null");
				}

				m_isCDing = false;
				m_twPosEfft.enabled = false;
		}
		void Start() {
				Debug.LogError("Fire CDTimer: void Start()");
				if(!m_isCDing) {
						this.enabled = false;
				}
		}

		void FixedUpdate() {
				this._chkCD();
		}

		public void init(bool isMyFort) {
				m_isMyFort = isMyFort;

				this.clear();
		}

		public void clear() {
				Debug.LogError("Fire CDTimer clear ===================");
				this.enabled = false;
				m_twPosEfft.enabled = false;
				m_isCDing = false;
		}

		public void StartCD(int cdTime = 30, cbFunc StCb = null, cbFunc EndCb = null) {
				// A timer already running is not restarted; the call is ignored.
				if(m_isCDing) {
						Debug.LogError("FireCD is CDing");
						return;
				}

				Debug.LogError("Fire CDTimer Start ===================");
				m_isCDing = true;
				m_bShow30 = true;

				m_StCb = StCb;
				m_EndCb = EndCb;

				m_lStartTime = System.DateTime.Now.Ticks;
				m_lBefTime = m_lStartTime;
				m_iCDTime = cdTime * 100;

				m_iEfftNum = -1;

				m_txtCD.text = "30:00";
				m_twPosEfft.enabled = false;

				this.enabled = true;
		}

		public void PauseCD() {
				if(!m_isCDing) {
						return;
				}

				this.enabled = false;

				long nowTick = System.DateTime.Now.Ticks;
				// DEF_SECTOR_TICK_TIME is used only here.
				m_lPauseTimeOffset = DEF_SECTOR_TICK_TIME - (nowTick - m_lBefTime);

				m_lBefTime = nowTick;
		}

		public void ContinueCD() {
				if(!m_isCDing) {
						return;
				}

				long nowTick = System.DateTime.Now.Ticks;
				// Shifting the start forward by the pause length removes the pause from elapsed
				// time.
				m_lStartTime += (nowTick - m_lBefTime);

				m_lBefTime = nowTick - m_lPauseTimeOffset;

				this.enabled = true;
		}

		public void StopCD() {
				this.clear();

				m_txtCD.text = "00:00";

				if(m_EndCb != null) m_EndCb();
		}

		public void addCDTime(int addTime) {
				if(m_isCDing) {
						m_iCDTime += (addTime * 100);
				}
				else {
						// A stopped timer restarts with addTime seconds, keeps the previous end
						// callback and has no start callback.
						this.StartCD(addTime, null, m_EndCb);
				}
		}

		private void _chkCD() {
				long nowTick = System.DateTime.Now.Ticks;
				if((nowTick - m_lBefTime) * RATE_TICKS_TO_CENTISEC >= TIMER_INVALL_TIME) {
						m_lBefTime = nowTick;

						// Remaining time in hundredths equals the total minus the elapsed ticks
						// converted to hundredths.
						int cCDTime = m_iCDTime - (int)((nowTick - m_lStartTime) * RATE_TICKS_TO_CENTISEC);

						int nowSec = 0;

						if(cCDTime >= 30 * 100 && m_bShow30) {
								m_txtCD.text = "30:00";
						}
						else if(cCDTime >= 0) {
								// The start callback fires once and is then cleared; the m_bShow30
								// flag clears on the next eligible tick.
								if(m_StCb != null) {
										m_StCb();
										m_StCb = null;
								}
								else if(m_bShow30) {
										m_bShow30 = false;
								}

								// The label shows whole seconds, then hundredths. For example,
								// 1234 becomes "12:34".
								int sec = cCDTime % 100;
								string strSec = sec.ToString("D2");

								nowSec = (cCDTime - sec) / 100;
								string strMin = nowSec.ToString("D2");

								m_txtCD.text = strMin + ":" + strSec;
						}

						if(cCDTime < 10 * 100) {
								// m_iEfftNum starts at -1, so the first tick under 10 seconds
								// triggers. After that, the effect replays only when the
								// whole-second value changes. nowSec stays 0 once the count is
								// negative.
								if(m_iEfftNum != nowSec) {
										m_iEfftNum = nowSec;
										m_twPosEfft.ResetToBeginning();
										m_twPosEfft.enabled = true;

										if(m_isMyFort) {
												if(nowSec > 0) {
														OK2_GlobalResource.Instance.SndMgr.Play(OK2_GlobalResource.Instance.SndMgr.SE_CD321);
												}
												else {
														OK2_GlobalResource.Instance.SndMgr.Play(OK2_GlobalResource.Instance.SndMgr.SE_CD0);
												}
										}
								}

								if(cCDTime < 0) {
										this.StopCD();
								}
						}
				}
		}
}
