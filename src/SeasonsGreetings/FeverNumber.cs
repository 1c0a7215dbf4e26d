/*
 * Shows the fever multiplier as a sprite that pops in, pulses and shrinks away, driven by a state
 * field. SetNumber picks the sprite only while ready. Play runs a scale-up tween and then a pulse
 * tween, and stays in the loop state; it can be called directly or after DelayPlay's timer. Leave
 * shrinks the sprite to 0 and calls Show(false), which stops the tween and resets to ready; it can
 * likewise follow DelayLeave. _Update advances the TweenLine and removes itself when the sprite is
 * inactive or the tween has stopped.
 */
using UnityEngine;

namespace SeasonsGreetings {
    // fever 倍数表现
    public class FeverNumber {
        const int STATE_NONE = 0;
        const int STATE_READY = 1;
        const int STATE_PLAY_SHOW = 2;
        const int STATE_PLAY_LOOP = 3;
        const int STATE_PLAY_HIDE = 4;
        const int STATE_DELAY_START = 5;
        const int STATE_DELAY_LEAVE = 6;

        int m_state;

        GoAdaptor m_src;
        TweenLine m_tw;

        public FeverNumber(GameObject go) {
            m_src = new GoAdaptor(go);
            m_tw = new TweenLine(false);

            m_state = STATE_READY;
            Show(false);
        }

        public void Show(bool beShow) {
            m_src.gameObject.SetActive(beShow);

            if (false == beShow) {
                m_tw.Stop();
                m_state = STATE_READY;
            }
        }

        public void SetNumber(int num) {
            if (m_state != STATE_READY)
                return;
            // For example, 5 gives "FeverNum_05" and 12 gives "FeverNum_12"; values of three or
            // more digits keep all their digits.
            m_src.gameObject.GetComponent<UISprite>().spriteName = string.Format("FeverNum_{0:00}", num);
        }

        /// <summary>
        /// This does not activate the sprite. Call Show(true) first, otherwise _Update drops out on
        /// its first tick.
        /// </summary>
        public void Play(bool beSkipBeginAction = false) {
            if (m_state != STATE_READY && m_state != STATE_DELAY_START)
                return;

            if (beSkipBeginAction) {
                // The state must be PLAY_SHOW before the direct call, because _OnPlayShowFinish
                // returns early in any other state.
                m_state = STATE_PLAY_SHOW;
                _OnPlayShowFinish();

            } else {
                m_tw.Reset();
                m_tw.PushTween(0, m_src, "scale", 0.3, 1, 0, 400, null, new double[][] { new double[] { 0.5, 0.3 } });
                m_tw.PushEnd();
                m_tw.Start(_OnPlayShowFinish);
                Call.instance.AddUpdate(_Update);

                m_state = STATE_PLAY_SHOW;
            }
        }

        void _OnPlayShowFinish() {
            if (m_state != STATE_PLAY_SHOW)
                return;

            m_tw.Reset();
            m_tw.PushTween(0, m_src, "scale", 1, 1.1, 0, 600, null, new double[][] { new double[] { 0.5, 0.3 } });
            m_tw.PushTween(0, m_src, "scale", 1.1, 1, 600, 1200, null, new double[][] { new double[] { 0.5, -0.3 } });
            m_tw.PushEnd();
            m_tw.Start(null, 0);
            m_state = STATE_PLAY_LOOP;

            // Removing before adding keeps one registration, whether or not the show tween's
            // _Update is still registered.
            Call.instance.Remove(_Update);
            Call.instance.AddUpdate(_Update);
        }

        void _Update(ICallItem item) {
            if (false == m_src.gameObject.activeSelf || false == m_tw.isPlaying) {
                Call.instance.Remove(_Update);
                return;
            }
            m_tw.Update(item.passTime / 1000f);
        }


        public void DelayPlay(int delayMs) {
            if (m_state != STATE_READY)
                return;
            m_state = STATE_DELAY_START;
            Call.instance.AddTimeUpdate((item) => {
                // A Show(false) or DelayLeave before the timer fires changes the state, so the
                // delayed Play is skipped.
                if (m_state != STATE_DELAY_START)
                    return;
                Play();
            }, 1, delayMs);
        }

        public void DelayLeave(int delayMs) {
            // There is no state guard here. This also cancels a pending DelayPlay, because that
            // timer checks for DELAY_START.
            m_state = STATE_DELAY_LEAVE;
            Call.instance.AddTimeUpdate((item) => {
                if (m_state != STATE_DELAY_LEAVE)
                    return;
                Leave();
            }, 1, delayMs);
        }

        public void Leave() {
            m_tw.Reset();
            m_tw.PushTween(0, m_src, "scale", 1, 0, 0, 400, null, new double[][] { new double[] { 0.5, 0.3 } });
            m_tw.PushEnd();
            m_tw.Start(_OnPlayHideFinish);

            m_state = STATE_PLAY_HIDE;
            Call.instance.Remove(_Update);
            Call.instance.AddUpdate(_Update);
            m_state = STATE_PLAY_HIDE;
        }

        void _OnPlayHideFinish() {
            if (m_state != STATE_PLAY_HIDE)
                return;

            Show(false);
        }

        public bool isActive {
            get {
                return m_src.gameObject.activeSelf;
            }
        }
    }
}
