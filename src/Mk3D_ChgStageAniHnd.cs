using UnityEngine;

/// <summary>
/// Stage-change overlay: fades in, plays its opening frames, then loops frames 13 to 19 until
/// fadeOut hides and resets it.
/// </summary>
public class Mk3D_ChgStageAniHnd : MonoBehaviour {

        public iG_UISpriteAnimation m_Ani;

        GameObject m_go;
        TweenAlpha m_twAlpha;
        EventDelegate m_edAlphaFadeOut;

        readonly float DEF_FADE_TIME = 0.5f;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		if (m_Ani == null) {
			Debug.LogError("請將顯示過場動畫的iG_UISpriteAnimation拖進來");
		}

		m_go = m_Ani.gameObject;
		m_Ani.loop = false;
		m_Ani.callWhenFinished = _onAniOK;

		//Tween alpha
		m_twAlpha = m_go.GetComponent<TweenAlpha>();
		if(m_twAlpha == null) {
			m_twAlpha = m_go.AddComponent<TweenAlpha>();
		}
		m_twAlpha.enabled = false;
		m_twAlpha.duration = DEF_FADE_TIME;
		m_twAlpha.style = UITweener.Style.Once;
		m_twAlpha.eventReceiver = this.gameObject;

		// A single delegate is kept so fadeIn can remove exactly what fadeOut added; a new
		// instance would not match the one already attached.
		m_edAlphaFadeOut = new EventDelegate(_onFadeOutOK);
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		this.enabled = false;
	}

        public void init() {
            m_Ani.enabled = false;
            if(m_go != null) {
                m_go.SetActive(false);
            }
        }

        public void clear() {
            init();
            m_twAlpha.enabled = false;
        }

        public void fadeIn() {
            m_twAlpha.enabled = false;
            m_twAlpha.from = 0;
            m_twAlpha.value = 0;
            m_twAlpha.ResetToBeginning();
            m_twAlpha.to = 1;
            // A fade-in started during a fade-out must not inherit its finish handler, otherwise
            // the overlay would clear itself right after appearing.
            m_twAlpha.RemoveOnFinished(m_edAlphaFadeOut);
            m_twAlpha.enabled = true;


            m_Ani.ResetToBeginning(false);
            // Uses the same _onAniOK callback as Awake, so when the opening ends it moves into the
            // 13 to 19 loop.
            m_Ani.PlayFromTo(0, 0, false,_onAniOK);
            m_Ani.enabled = true;

            m_go.SetActive(true);
        }

        private void _onAniOK() {
            m_Ani.PlayFromTo(13, 19, true, null);
            m_Ani.enabled = true;
        }

        public void fadeOut() {
            m_twAlpha.enabled = false;
            m_twAlpha.from = 1;
            m_twAlpha.value = 1;
            m_twAlpha.ResetToBeginning();
            m_twAlpha.to = 0;
            // AddOnFinished is run again on each fadeOut; the handler is removed in fadeIn, so
            // fadeOut called twice in a row could add it twice.
            m_twAlpha.AddOnFinished(m_edAlphaFadeOut);
            m_twAlpha.enabled = true;
        }

        private void _onFadeOutOK() {
            Debug.LogWarning("@@@@@@@@ _onFadeOutOK @@@@@@@@");
            clear();
        }
}
