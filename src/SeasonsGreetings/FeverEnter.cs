/*
 * Slides the "FeverEntry" panel in from a y offset of +1400 and out to +1500 with tweens. Both
 * directions start only in the ready state and measure from the y captured in the constructor.
 * Each registers _Update with Call to advance the TweenLine. On completion each returns to ready
 * and runs the stored callback, and the hide direction also deactivates the panel.
 */
using UnityEngine;

namespace SeasonsGreetings {
    // fever 入场动画
    public class FeverEnter {
        const int STATE_NONE = 0;
        const int STATE_READY = 1;
        const int STATE_PLAY_SHOW = 2;
        const int STATE_PLAY_HIDE = 3;

        int m_state;

        GoAdaptor m_src;
        TweenLine m_tw;
        System.Action m_cb;
        float m_originalY;

        public FeverEnter() {
            m_state = STATE_NONE;
            m_src = new GoAdaptor(GameObject.Find("FeverEntry"));
            m_tw = new TweenLine();
            Show(false);
            m_state = STATE_READY;
            // This is captured once, so repeated show and hide runs start and end at the same
            // place rather than drifting.
            m_originalY = m_src.y;
        }

        /// <summary>
        /// This does not activate the panel. The caller must call Show(true) first; otherwise
        /// _Update removes itself on its first tick because the panel is inactive, and the tween
        /// never advances.
        /// </summary>
        public void PlayShowAction(System.Action cb) {
            if (m_state != STATE_READY)
                return;

            m_cb = cb;

            m_state = STATE_PLAY_SHOW;
            m_tw.Reset();
            m_tw.PushTween(0, m_src, "y", m_originalY + 1400, m_originalY, 0, 1000, null, new double[][] { new double[] { 0.7, 0.34 }, new double[] { 0.8, 0.18 }, new double[] { 0.95, 0.07 } });
            m_tw.PushEnd();
            m_tw.Start(_OnPlayShowFinish);
            Call.instance.AddUpdate(_Update);

        }

        void _OnPlayShowFinish() {
            if (m_state != STATE_PLAY_SHOW)
                return;
            m_state = STATE_READY;
            if (null != m_cb)
                m_cb();
        }

        public void PlayHideAction(System.Action cb) {
            if (m_state != STATE_READY)
                return;

            m_cb = cb;

            m_state = STATE_PLAY_HIDE;
            m_tw.Reset();
            m_tw.PushTween(0, m_src, "y", m_originalY, m_originalY + 1500, 0, 900, null, new double[][] { new double[] { 0.25, -0.27 }, new double[] { 0.8, 0.1 } });
            m_tw.PushEnd();
            m_tw.Start(_OnPlayHideFinish);
            Call.instance.AddUpdate(_Update);
        }

        void _OnPlayHideFinish() {
            if (m_state != STATE_PLAY_HIDE)
                return;

            m_state = STATE_READY;
            Show(false);

            if (null != m_cb)
                m_cb();
        }

        void _Update(ICallItem item) {
            // Self-removal stops a finished or hidden tween from being ticked; each new play
            // registers _Update again.
            if (false == m_src.gameObject.activeSelf || false == m_tw.isPlaying) {
                Call.instance.Remove(_Update);
                return;
            }
            m_tw.Update(item.passTime / 1000f);
        }

        public void Show(bool beShow) {
            m_src.gameObject.SetActive(beShow);

            if (false == beShow)
                m_tw.Stop();
        }
    }
}
