/*
 * Fades the attached UIPanel's alpha with a TweenAlpha, which is added if missing and configured
 * once in Awake. fadeIn and fadeOut each start the tween from the panel's current alpha, so a fade
 * can reverse partway without a jump.
 */
using UnityEngine;

/// <summary>
/// 面板閃一下.
/// </summary>
public class iG_ConfirmFailure : MonoBehaviour {
	//-----
	#region Singleton
	private static iG_ConfirmFailure m_Instance;
	public static iG_ConfirmFailure Instance {
		get {
			return m_Instance;
		}
	}
	#endregion
	//-----

	private UIPanel m_panel;
	private TweenAlpha m_twAlpha;
	
	private readonly float DEF_FADE_TIME = 0.5f;

	void Awake() {
		m_Instance = this;
		
		m_panel		= gameObject.GetComponent<UIPanel>();

		m_twAlpha	= gameObject.GetComponent<TweenAlpha>();
		
		if (m_twAlpha == null) {
			m_twAlpha = gameObject.AddComponent<TweenAlpha>();
		}
		
		// Kept disabled so the tween runs only after fadeIn or fadeOut.
		m_twAlpha.enabled	= false;
		
		m_twAlpha.duration	= DEF_FADE_TIME;
		m_twAlpha.from		= 0.0f;
		m_twAlpha.to		= 1.0f;
		m_twAlpha.style		= UITweener.Style.Once;
		m_twAlpha.eventReceiver = gameObject;
	}

	void Start () {
		this.enabled = false;
	}

	public void fadeIn() {
		// from is set before ResetToBeginning so the reset samples the panel's current alpha as
		// the start value.
		m_twAlpha.from = m_panel.alpha;
		m_twAlpha.ResetToBeginning();
		m_twAlpha.to = 1.0f;
		m_twAlpha.enabled = true;
	}

	public void fadeOut() {
		m_twAlpha.from = m_panel.alpha;
		m_twAlpha.ResetToBeginning();
		m_twAlpha.to = 0.0f;
		m_twAlpha.enabled = true;
	}
}
