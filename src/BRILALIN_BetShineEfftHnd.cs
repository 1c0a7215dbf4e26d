/*
 * Pulses a win highlight: a gold frame and a background sprite fade up and down together without
 * end. _show fades the frame from 0.1 to 1 and the background to 0.8. Its finish message calls
 * _unshow, which fades back down and names _show as its own finish, so the two alternate every 0.5
 * s. The loop stops only when init or clear disables the tweens or hides the object. showBrightBg
 * instead sets a steady state.
 */
using UnityEngine;

public class BRILALIN_BetShineEfftHnd : MonoBehaviour {

        public UISprite m_sptBg;
        public TweenAlpha m_twAlphaFrame;
        TweenAlpha m_twBg;
        GameObject m_go;
        readonly float DEF_SHINE_TIME = 0.5f;

	void Awake () {
            if(m_sptBg == null)
                Debug.LogError("請把顯示中獎效果背景的UISprite拖進來");
            if(m_twAlphaFrame == null)
                Debug.LogError("請把顯示中獎效果金框的TweenAlpha拖進來");

            m_go = this.gameObject;

            m_twAlphaFrame.enabled = false;
            m_twAlphaFrame.duration = DEF_SHINE_TIME;
            m_twAlphaFrame.style = UITweener.Style.Once;
            // Finish messages go to this object, so the names set in _show and _unshow must be
            // methods here.
            m_twAlphaFrame.eventReceiver = m_go;

            // TweenAlpha.Begin drives a TweenAlpha on this same object, so holding it here lets
            // init and showBrightBg stop the background fade by disabling it.
            m_twBg = m_sptBg.GetComponent<TweenAlpha>();
            if(m_twBg == null)
                m_twBg = m_sptBg.gameObject.AddComponent<TweenAlpha>();
            m_twBg.enabled = false;
            m_twBg.duration = DEF_SHINE_TIME;
            m_twBg.style = UITweener.Style.Once;
        }
	
	void Start() {
            this.enabled = false;	
        }

        public void init() {
            if(m_go != null)
                m_go.SetActive(false);
            if(m_twAlphaFrame != null)
                m_twAlphaFrame.enabled = false;
            if(m_twBg != null)
                m_twBg.enabled = false;
        }

        public void clear() {
            init();
        }

        public void doShine() {
            m_go.SetActive(true);
            _show();
        }

        /// <summary>
        /// clear runs first so any pulse is stopped before the fixed look is applied.
        /// </summary>
        public void showBrightBg(bool bShow) {
            clear();
            m_go.SetActive(bShow);

            if(m_twBg != null)
                m_twBg.enabled = false;
            // Shown means background at 0.8 with the frame hidden; not shown means 0.1 with the
            // frame left active.
            m_sptBg.alpha = bShow ? 0.8f : 0.1f;
            m_twAlphaFrame.gameObject.SetActive(!bShow);
        }

        private void _show() {
            m_twAlphaFrame.from = 0.1f;
            m_twAlphaFrame.value = 0.1f;
            m_twAlphaFrame.ResetToBeginning();
            m_twAlphaFrame.to = 1f;
            m_twAlphaFrame.callWhenFinished = "_unshow";
            m_twAlphaFrame.gameObject.SetActive(true);
            m_twAlphaFrame.enabled = true;

            m_sptBg.alpha = 0.1f;
            TweenAlpha.Begin(m_sptBg.gameObject, DEF_SHINE_TIME, 0.8f);
        }

        /// <summary>
        /// It must stay public and keep its name, because _show refers to it by that string.
        /// </summary>
        public void _unshow() {
            m_twAlphaFrame.from = 1f;
            m_twAlphaFrame.value = 1f;
            m_twAlphaFrame.ResetToBeginning();
            m_twAlphaFrame.to = 0.1f;
            m_twAlphaFrame.callWhenFinished = "_show";
            m_twAlphaFrame.enabled = true;

            m_sptBg.alpha = 0.8f;
            TweenAlpha.Begin(m_sptBg.gameObject, DEF_SHINE_TIME, 0.1f);
        }
}
