/*
 * Animates the roulette ball along preloaded point paths, one point per FixedUpdate, driven by the
 * state field. Spin starts a repeating wait path. Stop picks a stop path and the wheel angle for
 * the result number, then finds where the wait loop should hand over to that path. When the stop
 * path ends, the ball snaps to its rest spot with a wobble tween. A coroutine then shows the
 * result view, plays the sounds and invokes the caller's callback. showIn and showOut slide the
 * wheel and background in and out, and showIn starts a spin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RL_RouletteCtrl : MonoBehaviour
{
	public delegate void cbFunc();
	private cbFunc m_callback;

	public GameObject m_goRouletteCntr;
	public Transform m_tfRlRotCntr;

	public UIPanel m_panelBk;
	
	public Transform m_tfBall;
	
	public Transform m_tfBallCntr;

	public RL_ResultViewHnd ResultViewHnd;

	public int m_fRotateAroundTime = 0;

	private UISprite m_sptBall;

	private readonly Vector3 DEF_BALL_STOP_SIT = new Vector3(0, 235);

	private readonly float DEF_ROULETTE_SHOW_TIME = 0.6f;
	private readonly float DEF_ROULETTE_OUT_TIME = 0.6f;
	private readonly float DEF_BALL_SHOW_TIME = 0.2f;

	private readonly float DEF_BALL_AROUND_TIME_ADD = 3.0f;

	public readonly float DEF_WAIT_TO_SHOW_RESULT_TIME = 1.0f;
	public readonly float DEF_SHOW_RESULT_TO_END_TIME = 0.5f;

	private Transform m_tfRouletteCntr;

    public enum state
	{
		START_SPIN,
		WAIT_TO_STOP,
		SPIN_TO_STOP,
		WAIT_TO_SHOW_RESULT,
		END,
	}

	private state m_sState = state.END;

	private int m_iCount;
	private bool m_bStopWaitOK = false;

	private List<List<RL_BallPathData>> m_vecBallPaths;
	private List<RL_BallPathData> m_vecPathWait;
	private List<Vector3> m_vecV3GlblWaitPos;
	private List<RL_BallPathData> m_vecPathStop;
	
	private Vector3 m_v3Two;
	private Vector3 m_v3OutPos;
	/// <summary>
	/// Container Z rotations indexed by ball number, so Stop needs ballNum from 0 to 36 for these
	/// 37 entries.
	/// </summary>
	private List<float> m_vecV3NumRotZ = new List<float>()
	{
		   0f, 136f, -58.5f,  19.5f, -39f,  175f, -97.5f,  57.5f, -155.5f,   97f, -175f, -136f,
		38.5f, -117f,   117f, -19.5f,  155f, -78f,    77f, -29.5f,    127f, -48.5f, 87.5f, -165f,
		 165f,  -68f,    10f, -107.5f,   48f,  67.5f, -145.5f,   107.5f, -9.5f,   146f,  -88f,   29f,
		-126.5f,
	};
	private Vector3 m_v3Rot;

	private int m_iChgStopIndex;
	private int m_iStopUpdCount;

	private TweenPosition m_twBallPos;
	private RL_SoundMgr SndMgr;

	private bool m_bStartJump = false;
    // Use this for initialization
    void Awake ()
	{
		if (m_tfBall == null)
		{
			Debug.LogError("Transform m_tfBall is null");
		}
		if (m_tfBallCntr == null)
		{
			Debug.LogError("Transform m_tfBallCntr is null");
		}
		if (ResultViewHnd == null)
		{
			Debug.LogError("RL_ResultViewHnd ResultViewHnd is null");
		}
		
		m_tfRouletteCntr = m_goRouletteCntr.transform;
		
		m_v3Two = new Vector3(2f, 2f, 0f);
		m_v3OutPos = m_tfRouletteCntr.localPosition;
		m_v3Rot = Vector3.zero;
		
		m_twBallPos = m_tfBall.GetComponent<TweenPosition>();
		if (m_twBallPos == null)
		{
			m_twBallPos = m_tfBall.gameObject.AddComponent<TweenPosition>();
			m_twBallPos.style = UITweener.Style.Once;
			m_twBallPos.from = DEF_BALL_STOP_SIT;
			m_twBallPos.to = DEF_BALL_STOP_SIT;
			m_twBallPos.to.x += 3;
			m_twBallPos.duration = DEF_ROULETTE_SHOW_TIME;
			m_twBallPos.ignoreTimeScale = false;
			
			// The tween lerps from the stop spot to a point 3 units right of it. These curve
			// values swing between -1 and 0.6 before settling at 0, so the ball shakes sideways
			// and ends exactly on DEF_BALL_STOP_SIT.
			Keyframe[] kf = new Keyframe[]{
				new Keyframe(0f, 0f),
				new Keyframe(0.1f, -1f),
				new Keyframe(0.3f, 0.6f),
				new Keyframe(0.5f, -0.5f),
				new Keyframe(0.7f, 0.3f),
				new Keyframe(0.85f, -0.2f),
				new Keyframe(1f, 0f),
			};
			m_twBallPos.animationCurve = new AnimationCurve(kf);
		}
		m_twBallPos.enabled = false;
		
		
		m_sptBall = m_tfBall.GetComponent<UISprite>();
		m_sptBall.alpha = 0f;
		
		// A zero set in the inspector becomes 12.
		if (m_fRotateAroundTime == 0) m_fRotateAroundTime = 12;
	}

	void Start ()
	{
		SndMgr = RL_UIMgr.Instance.SndMgr;

		// Path 0 is the looping wait path; paths 1 and up are stop paths that Stop chooses from.
		m_vecBallPaths = RL_XmlData.getInstance.loadBallPath();
		m_vecPathWait = m_vecBallPaths[0];
		
		// Keeps FixedUpdate from running until Spin enables the component.
		this.enabled = false;
		
		
		m_vecV3GlblWaitPos = new List<Vector3>();
		for (int i=0, max=m_vecPathWait.Count; i<max; i++)
		{
			Vector3 v3GlblWaitPos = m_tfBallCntr.TransformPoint(
				m_vecPathWait[i].v3Path);
			
			m_vecV3GlblWaitPos.Add(v3GlblWaitPos);
		}
	}

	/// <summary>
	/// Each fixed step advances the ball by at most one path point. WAIT_TO_SHOW_RESULT and END do
	/// nothing here because coroutines drive the rest.
	/// </summary>
	void FixedUpdate ()
	{
		switch (m_sState)
		{
		case state.START_SPIN:
			_startSpin();
			break;
			
		case state.WAIT_TO_STOP:
			_waitToStop();
			break;
			
		case state.SPIN_TO_STOP:
			_spinToStop();
			break;
			
		case state.WAIT_TO_SHOW_RESULT:
			break;
		}
	}
	
	public void init()
	{
		ResultViewHnd.init();
		m_goRouletteCntr.SetActive(false);
	}

	public void clear(bool bClearView = true)
	{
		this.enabled = false;
		m_sState = state.END;
		StopAllCoroutines();
		
		m_callback = null;
		if (bClearView)
		{
			ResultViewHnd.clear();
		}
	}

	public void showIn()
	{
		// Returns early if the background is already showing, so a repeated call does not restart
		// the tweens or the spin.
		if (m_panelBk.gameObject.activeInHierarchy) return;

		RL_UIMgr.Instance.setTopBarPanelDepth(true);
		m_panelBk.gameObject.SetActive(true);
		TweenAlpha.Begin(m_panelBk.gameObject, DEF_ROULETTE_SHOW_TIME, 1f);
		
		m_goRouletteCntr.SetActive(true);
		TweenPosition twp = TweenPosition.Begin(m_goRouletteCntr, DEF_ROULETTE_SHOW_TIME, Vector3.zero);
		
		Spin();
	}
	
	public void showOut()
	{
		TweenAlpha.Begin(m_panelBk.gameObject, DEF_ROULETTE_OUT_TIME, 0);
		// Deactivates the panel and wheel only after the fade and slide have had
		// DEF_ROULETTE_OUT_TIME to finish.
		iG_AfterCall.Instance.call(DEF_ROULETTE_OUT_TIME, _onOutBk, null);

		TweenPosition twp = TweenPosition.Begin(m_goRouletteCntr, DEF_ROULETTE_OUT_TIME, m_v3OutPos);
	}
	
	public void Spin()
	{
		StopAllCoroutines();

		ResultViewHnd.clear();

		m_sState = state.START_SPIN;
		
		// Clears any rotation left by the previous Stop, because the wait path is laid out in the
		// unrotated frame.
		m_tfBallCntr.localEulerAngles = Vector3.zero;
		
		m_iCount = 0;
		
		this.enabled = true;
		m_sptBall.alpha = 0f;
		TweenAlpha.Begin(m_tfBall.gameObject, DEF_BALL_SHOW_TIME, 1f);
	}
	
	public void Stop(int ballNum, int ballPathNum, int waitTime, cbFunc callback)
	{
		m_callback = callback;
	
		ResultViewHnd.setResultView(ballNum);
		
		// The modulo is taken over the stop paths only, and the +1 skips wait path 0. For example,
		// with 5 loaded paths, ballPathNum 2 and waitTime 3000 give 3002 % 4 = 2, so path 3 is
		// used.
		ballPathNum = (ballPathNum + waitTime)%(m_vecBallPaths.Count - 1);
		m_vecPathStop = m_vecBallPaths[ballPathNum + 1];

		Debug.LogWarning("--- real path = " + ballPathNum + " ---");

		m_v3Rot.z = m_vecV3NumRotZ[ballNum];
		
		// The container is briefly rotated to the result angle so TransformPoint gives the stop
		// path's first point in world space as it will appear. It is then reset so the wait loop
		// keeps running unrotated.
		Vector3 v3GlblStpPos = m_vecPathStop[0].v3Path;
		m_tfBallCntr.localEulerAngles = m_v3Rot;
		v3GlblStpPos = m_tfBallCntr.TransformPoint(v3GlblStpPos);
		m_tfBallCntr.localEulerAngles = Vector3.zero;
		
		float _distance = int.MaxValue;
		for (int i=0, max=m_vecPathWait.Count; i<max; i++)
		{
			Vector3 v3GlblWait = m_tfBallCntr.TransformPoint(
				m_vecPathWait[i].v3Path);
			
			float _dis = Vector3.Distance(v3GlblWait, v3GlblStpPos);
			if (_dis < _distance)
			{
				_distance = _dis;
				// Stores the index one before the closest wait point, wrapping at 0 to max-1.
				// _waitToStop switches paths when the loop counter reaches this value.
				m_iChgStopIndex = (i+max-1)%max;
			}
		}
		m_bStopWaitOK = false;
		
		m_bStartJump = false;
		
		// waitTime is in milliseconds, and 3 seconds are added; waitTime 2000 allows the hand-off
		// after 5 seconds.
		StartCoroutine(_waitTimeToStop((waitTime*0.001f + DEF_BALL_AROUND_TIME_ADD)));
		m_sState = state.WAIT_TO_STOP;
	}

	private void _startSpin()
	{
		// Writes the point at m_iCount and then advances it, wrapping so the wait path loops with
		// no end.
		m_tfBall.localPosition = m_vecPathWait[m_iCount].v3Path;
		m_tfBall.localScale = m_vecPathWait[m_iCount].v3Scale;
		m_iCount = (m_iCount+1)%m_vecPathWait.Count;
	}
	
	private void _waitToStop()
	{
		if (m_bStopWaitOK)
		{
			// Both conditions are needed: the minimum wait has passed and the loop has reached the
			// hand-off point, so the ball does not jump across the wheel.
			if (m_iCount == m_iChgStopIndex)
			{
				// From here on, stop-path coordinates are applied inside the container rotated for
				// the result number.
				m_tfBallCntr.localEulerAngles = m_v3Rot;

				m_iCount = 0;
				m_tfBall.localPosition = m_vecPathStop[m_iCount].v3Path;
				// Starting at 1 makes the first _spinToStop call toggle to 0 and run, which
				// redraws point 0. After that the stop path moves on every second fixed step, half
				// the speed of the wait loop.
				m_iStopUpdCount = 1;
				
				m_sState = state.SPIN_TO_STOP;
				return;
			}
		}
		_startSpin();
	}

	private void _spinToStop()
	{
		m_iStopUpdCount = (m_iStopUpdCount+1)%2;
		if (m_iStopUpdCount != 0) return;
		
		
		if (m_iCount >= m_vecPathStop.Count)
		{
			m_iCount = 0;
			
			// Stops FixedUpdate. The wobble tween and the result coroutine finish the sequence.
			this.enabled = false;

			m_tfBall.localPosition = DEF_BALL_STOP_SIT;
			m_twBallPos.ResetToBeginning();
			m_twBallPos.enabled = true;
			
			m_sState = state.WAIT_TO_SHOW_RESULT;
			StartCoroutine(_waitToShowView());
		}
		else
		{
			RL_BallPathData vecData = m_vecPathStop[m_iCount];

			m_tfBall.localPosition = vecData.v3Path;
			m_tfBall.localScale = vecData.v3Scale;
			
			// The first point whose scale is not one stops sound order 2, and only once per Stop
			// because m_bStartJump stays set.
			if (!m_bStartJump && vecData.v3Scale != Vector3.one)
			{
				m_bStartJump = true;
				SndMgr.StopSoundByOrder(2);
			}

			// A sound value of 0 means no hit sound. Any other value indexes SE_BALL_HIT.
			if (vecData.sound != 0)
			{
				SndMgr.Play(SndMgr.SE_BALL_HIT[vecData.sound], false, -1f, 3, 0f, false);
				DebugConsole.LogWarning("play ball se: " + vecData.sound + " index = " + m_iCount);
			}
			
			m_iCount++;
		}
	}

	private IEnumerator _waitTimeToStop(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		m_bStopWaitOK = true;
	}
	
	private IEnumerator _waitToShowView()
	{
		yield return new WaitForSeconds(DEF_WAIT_TO_SHOW_RESULT_TIME);
		int ballNum = ResultViewHnd.fadeIn(null);
		
		SndMgr.Play(SndMgr.SE_BALL_VIEW, false, -1f, -1, 0f, false);
		// The voice is delayed by the length of the view sound effect so the two do not overlap.
		SndMgr.DelayPlay(SndMgr.VOICE_BALL_RESULT[ballNum], SndMgr.SE_BALL_VIEW.length, false, -1f, -1, 0f, false);
		
		yield return new WaitForSeconds(DEF_SHOW_RESULT_TO_END_TIME);

		// The state is set to END before the callback runs, so a callback that calls Spin again is
		// not overwritten.
		m_sState = state.END;
		
		if (m_callback != null)
		{
			m_callback.Invoke();
		}
	}
	
    private void _onOutBk(object obj = null)
	{
		m_panelBk.gameObject.SetActive(false);
		m_goRouletteCntr.SetActive(false);
		
		RL_UIMgr.Instance.setTopBarPanelDepth(false);
	}
}
