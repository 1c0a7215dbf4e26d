/*
 * Shows and hides the first bonus's multiplier-selection banner, which is a background plus a
 * multiplier logo under one scene root. Three coroutines share two reusable tween lines: one fades
 * the banner in and leaves it up, one fades it out and hides the root, and one fades it in, holds
 * it, then fades it out. Each entry point runs only in STATE_READY, queues its coroutine with
 * psJob, and holds STATE_PLAY until the callback. A direct variant sets the shown end state with
 * no animation. Show(false) deactivates the root and forces STATE_READY.
 */
namespace SeasonsGreetings
{
    using System;
    using System.Collections;
    using UnityEngine;

    internal class Bonus1Phase
    {
        private const int STATE_READY = 1;
        private const int STATE_PLAY = 2;
        private int m_state;
        private GameObject m_src;
        private GoAdaptor m_bg;
        private GoAdaptor m_phaseMultiple;
        /// <summary>
        /// The two tween lines are reused by every animation here. Each use calls Reset before
        /// pushing new tweens.
        /// </summary>
        private TweenLine m_twBg;
        private TweenLine m_twLogo;

        public Bonus1Phase()
        {
            this.m_src = GameObject.Find("Bonus1_Phase");
            this.m_bg = new GoAdaptor(this.m_src.transform.FindChild("PhaseBg").gameObject);
            this.m_phaseMultiple = new GoAdaptor(this.m_src.transform.FindChild("PhaseMultiplier").gameObject);
            this.m_twBg = new TweenLine(true);
            this.m_twLogo = new TweenLine(true);
            // The banner starts hidden and the state starts at STATE_READY.
            this.Show(false);
        }

        /// <summary>
        /// Fade-out only. The logo fades from 1 to 0 over 0–300. The background shrinks in Y and
        /// fades over 100–400, so the logo leads by 100. After 500 ms the root is hidden and the
        /// callback runs.
        /// </summary>
        private IEnumerator _Phase_HideMultipliseSelection(Action cb)
        {
            this.Show(true);
            this.m_state = STATE_PLAY;
            this.m_bg.gameObject.SetActive(true);
            this.m_phaseMultiple.gameObject.SetActive(true);
            double[][] access = new double[][] { new double[] { 0.5, -0.2 } };
            this.m_twLogo.Reset();
            this.m_twLogo.PushTween(0, this.m_phaseMultiple, "alpha", 1.0, 0.0, 0, 300, null, access);
            this.m_twLogo.PushEnd();
            this.m_twLogo.Start(null, 1);
            this.m_twBg.Reset();
            this.m_twBg.PushTween(0, this.m_bg, "scaleY", 1.0, 0.0, 100, 400, null, access);
            // The background fade starts from its current alpha, for example 0.7 after a show,
            // rather than from a fixed value. This avoids a jump in brightness.
            this.m_twBg.PushTween(0, this.m_bg, "alpha", this.m_bg.alpha, 0.0, 100, 400, null, access);
            this.m_twBg.PushEnd();
            this.m_twBg.Start(null, 1);
            yield return new waitTime(500);
            this.m_state = STATE_READY;
            this.Show(false);
            if (cb != null)
            {
                cb();
            }
        }

        /// <summary>
        /// Full cycle. The banner fades in using the same steps as the show variant, holds for 2000
        /// ms, then fades out using the same steps as the hide variant. The root is hidden 1000 ms
        /// after the fade-out starts, and then the callback runs.
        /// </summary>
        private IEnumerator _Phase_MultipliseSelection(Action cb)
        {
            this.Show(true);
            this.m_state = STATE_PLAY;
            this.m_bg.gameObject.SetActive(true);
            this.m_phaseMultiple.gameObject.SetActive(true);
            // Both alphas are zeroed before the tweens start, so the first frame does not flash
            // the banner at its previous opacity.
            this.m_phaseMultiple.alpha = 0f;
            this.m_bg.alpha = 0f;
            double[][] position = new double[][] { new double[] { 0.5, 0.2 } };
            this.m_twBg.Reset();
            this.m_twBg.PushTween(0, this.m_bg, "scaleY", 0.0, 1.0, 0, 300, null, position);
            // The background only reaches alpha 0.7. The show variant and the direct variant rest
            // at the same value.
            this.m_twBg.PushTween(0, this.m_bg, "alpha", 0.1, 0.7, 0, 300, null, position);
            this.m_twBg.PushEnd();
            this.m_twBg.Start(null, 1);
            this.m_twLogo.Reset();
            // The logo's fade runs over 200–500, after the background has grown in over 0–300.
            this.m_twLogo.PushTween(0, this.m_phaseMultiple, "alpha", 0.0, 1.0, 200, 500, null, position);
            this.m_twLogo.PushEnd();
            this.m_twLogo.Start(null, 1);
            yield return new waitTime(0x7d0);
            position = new double[][] { new double[] { 0.5, -0.2 } };
            this.m_twLogo.Reset();
            this.m_twLogo.PushTween(0, this.m_phaseMultiple, "alpha", 1.0, 0.0, 0, 300, null, position);
            this.m_twLogo.PushEnd();
            this.m_twLogo.Start(null, 1);
            this.m_twBg.Reset();
            this.m_twBg.PushTween(0, this.m_bg, "scaleY", 1.0, 0.0, 100, 400, null, position);
            this.m_twBg.PushTween(0, this.m_bg, "alpha", this.m_bg.alpha, 0.0, 100, 400, null, position);
            this.m_twBg.PushEnd();
            this.m_twBg.Start(null, 1);
            yield return new waitTime(0x3e8);
            this.m_state = STATE_READY;
            this.Show(false);
            if (cb != null)
            {
                cb();
            }
        }

        /// <summary>
        /// Fade-in only. The banner is left visible. The state returns to STATE_READY after 500 ms
        /// so that a later hide can be accepted.
        /// </summary>
        private IEnumerator _Phase_ShowMultipliseSelection(Action cb)
        {
            this.Show(true);
            this.m_state = STATE_PLAY;
            this.m_bg.gameObject.SetActive(true);
            this.m_phaseMultiple.gameObject.SetActive(true);
            this.m_phaseMultiple.alpha = 0f;
            this.m_bg.alpha = 0f;
            double[][] position = new double[][] { new double[] { 0.5, 0.2 } };
            this.m_twBg.Reset();
            this.m_twBg.PushTween(0, this.m_bg, "scaleY", 0.0, 1.0, 0, 300, null, position);
            this.m_twBg.PushTween(0, this.m_bg, "alpha", 0.1, 0.7, 0, 300, null, position);
            this.m_twBg.PushEnd();
            this.m_twBg.Start(null, 1);
            this.m_twLogo.Reset();
            this.m_twLogo.PushTween(0, this.m_phaseMultiple, "alpha", 0.0, 1.0, 200, 500, null, position);
            this.m_twLogo.PushEnd();
            this.m_twLogo.Start(null, 1);
            yield return new waitTime(500);
            this.m_state = STATE_READY;
            if (cb != null)
            {
                cb();
            }
        }

        public void PlayPhase_HideMultipliseSelection(Action finishCb)
        {
            if (this.m_state == STATE_READY)
            {
                psJob.AddJob(this._Phase_HideMultipliseSelection(finishCb));
            }
        }

        public void PlayPhase_MultipliseSelection(Action finishCb)
        {
            if (this.m_state == STATE_READY)
            {
                psJob.AddJob(this._Phase_MultipliseSelection(finishCb));
            }
        }

        public void PlayPhase_ShowMultipliseSelection(Action finishCb)
        {
            if (this.m_state == STATE_READY)
            {
                psJob.AddJob(this._Phase_ShowMultipliseSelection(finishCb));
            }
        }

        /// <summary>
        /// Sets the same end values that the fade-in reaches: background Y scale 1, alpha 0.7, logo
        /// alpha 1. There is no tween, and the state is not changed.
        /// </summary>
        public void PlayPhase_ShowMultipliseSelectionDirect()
        {
            if (this.m_state == STATE_READY)
            {
                this.Show(true);
                this.m_bg.gameObject.SetActive(true);
                this.m_phaseMultiple.gameObject.SetActive(true);
                this.m_bg.scaleY = 1f;
                this.m_bg.alpha = 0.7f;
                this.m_phaseMultiple.alpha = 1f;
            }
        }

        /// <summary>
        /// Hiding always forces STATE_READY, even while a coroutine still holds STATE_PLAY.
        /// </summary>
        public void Show(bool beShow)
        {
            this.m_src.SetActive(beShow);
            if (!beShow)
            {
                this.m_state = STATE_READY;
            }
        }
    }
}
