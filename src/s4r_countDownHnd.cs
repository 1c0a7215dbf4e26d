/*
 * Runs a wall-clock countdown that is off until StartCD enables the component, so FixedUpdate
 * starts checking elapsed time. Each full second lowers the count. The last three steps show the
 * number with tweens and a sound, and zero ends it through StopCD and the stored callback.
 */
using UnityEngine;

public class S4R_CountDownHnd : MonoBehaviour {
	public UILabel m_txtNum;
	private TweenAlpha m_twAlpha;
	private TweenScale m_twScale;

	public delegate void cbFunc();
	private cbFunc m_cb;

	private int m_iCount;
	private long m_lBefTime;

	public S4R_SoundMgr m_SndMgr;

	void Awake() {
		if(m_txtNum == null) {
			Debug.LogError("m_txtNum is null");
		}
		m_twAlpha = m_txtNum.GetComponent<TweenAlpha>();
		if(m_twAlpha == null) {
			Debug.LogError("m_twAlpha is null");
		}
		m_twAlpha.enabled = false;

		m_twScale = m_txtNum.GetComponent<TweenScale>();
		if(m_twScale == null) {
			Debug.LogError("m_twScale is null");
		}
		m_twScale.enabled = false;
	}

	// Use this for initialization
	void Start () {
		this.enabled = false;
	}

	void FixedUpdate() {
		_chkCD();
	}
	
	public void init() {
		m_txtNum.alpha = 0.0f;
		m_twAlpha.enabled = false;
		m_twAlpha.ResetToBeginning();
		m_twScale.enabled = false;
		m_twScale.ResetToBeginning();
	}

	public void clear() {
		this.enabled = false;
		init();
	}
	
	public void StartCD(int cdTime, cbFunc callback) {
		m_cb = callback;
		m_iCount = cdTime;
		init();

		m_lBefTime = System.DateTime.Now.Ticks;
		// Enabling the component is what starts FixedUpdate calls.
		this.enabled = true;
	}

	public void StopCD() {
		clear();

		// Stopping early still runs the callback.
		if(m_cb != null) {
			m_cb();
		}
	}

	private void _chkCD() {
		long curTime = System.DateTime.Now.Ticks;
		// DateTime ticks are 100 ns, so multiplying by 1e-7 gives seconds; this wall-clock time
		// ignores Time.timeScale.
		double diff = (curTime-m_lBefTime) * 0.0000001;
		if(diff >= 1.0) {
			m_lBefTime = curTime;
			m_iCount--;
			Debug.LogWarning(m_iCount);
			
			// StartCD(5) counts 4 silently, shows 3, 2, 1, and calls back at 0 after about five
			// seconds.
			if(m_iCount <= 3 && m_iCount > 0) {
				m_txtNum.text = m_iCount + "";
				init();
				m_twAlpha.enabled = true;
				m_twScale.enabled = true;
				m_SndMgr.Play(m_SndMgr.JP_COUNTDOWN, false, 0.8f);
			}
			
			if(m_iCount == 0) {
				StopCD();
			}
		}
	}
}
