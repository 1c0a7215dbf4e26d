/*
 * Plays the taichi transition, built from three children of the given root: a "Taichi" frame
 * animation switched between "TaichiA_" and "TaichiB_" frames, a hide-light frame animation, and a
 * lion sprite. PlayTransIn and PlayTransOut each accept a call only in the ready state. Each runs
 * a psJob coroutine that steps through the phases in order, waiting on each animation's isPlaying.
 * isPlaying stays true until the coroutine sets ready and calls the finish callback. Reset hides
 * everything, and the constructor and PlayTransIn both run it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace SeasonsGreetings {

    // taichi 过场动画
    class TaichiTrans {
        const int STATE_NONE = 0;
        const int STATE_READY = 1;
        const int STATE_TRANS_IN = 2;
        const int STATE_TRANS_OUT = 3;
        int m_state;

        GameObject m_src;
        SGUISpriteAnimation m_taichi;
        SGUISpriteAnimation m_hideLight;
        GoAdaptor m_lion;

        public TaichiTrans(GameObject src) {
            m_src = src;
            m_taichi = new SGUISpriteAnimation(m_src.gameObject.transform.FindChild("Taichi").gameObject, 30);
            m_taichi.framesPerSecond = 14;
            m_hideLight = new SGUISpriteAnimation(m_src.transform.FindChild("HideLight").gameObject, 30);
            m_hideLight.framesPerSecond = 14;
            m_hideLight.namePrefix = "Bonus2_Hide_Effect_";

            m_lion = new GoAdaptor(m_src.transform.FindChild("lion").gameObject);
            
            m_state = STATE_READY;
            Reset();

        }

        /// <summary>
        /// Reads and writes the lion's scaleX; nothing else in the class changes it, so it keeps
        /// the last value set.
        /// </summary>
        public float faceTo {
            get {
                return m_lion.scaleX;
            }
            set {
                m_lion.scaleX = value;
            }
        }

        /// <summary>
        /// Leaves the lion's scaleX untouched and its alpha at 1, so a later ShowTransOutReadyState
        /// shows the lion fully opaque.
        /// </summary>
        public void Reset() {
            m_src.SetActive(false);
            m_taichi.Pause();
            m_taichi.Show(false);
            m_hideLight.Pause();
            m_hideLight.Show(false);
            m_lion.alpha = 1f;
            m_lion.gameObject.SetActive(false);

            m_state = STATE_READY;
        }

        public bool isPlaying {
            get {
                return m_state == STATE_TRANS_IN || m_state == STATE_TRANS_OUT;
            }
        }

        /// <summary>
        /// Shows the root with only the lion visible, which is the pose PlayTransOut fades out
        /// from; this is ignored while a transition runs.
        /// </summary>
        public void ShowTransOutReadyState() {
            if (m_state != STATE_READY)
                return;

            m_src.SetActive(true);
            m_lion.gameObject.SetActive(true);
            m_lion.alpha = 1f;
            m_lion.scaleX = faceTo;

            m_hideLight.Show(false);
            m_taichi.Show(false);
        }

        /// <summary>
        /// Unlike PlayTransIn, this does not call Reset first, so a lion already shown by
        /// ShowTransOutReadyState stays visible.
        /// </summary>
        public void PlayTransOut(System.Action finishCb = null) {
            if (m_state != STATE_READY)
                return;
            m_state = STATE_TRANS_OUT;

            m_src.SetActive(true);
            psJob.AddJob(_PlayTransOut(finishCb));
        }

        System.Collections.IEnumerator _PlayTransOut(System.Action finishCb) {
            SoundPlayer.Play(Sound.instance.SD_78Out);

            m_src.SetActive(true);
            m_taichi.Show(true);
            m_taichi.namePrefix = "TaichiA_";
            m_taichi.SetBeginIndex(0);
            m_taichi.Play();
            while (m_taichi.isPlaying)
                yield return 0;
            yield return new waitTime(500);


            // The lion fade runs from 800 to 1300 on the tween's timeline; the coroutine does not
            // wait for it and moves straight on to the hide light.
            int lionHideBegin = 800;
            int lionHideDuration = 500;
            TweenLine tw = TweenLine.Get(true);
            tw.Reset();
            tw.PushTween(0, m_lion, "alpha", 1, 0, lionHideBegin, lionHideBegin + lionHideDuration, null);
            tw.PushEnd();
            tw.Start();

            m_hideLight.Show(true);
            m_hideLight.SetBeginIndex(0);
            m_hideLight.Play();
            while (m_hideLight.isPlaying)
                yield return 0;
            m_hideLight.Show(false);

            yield return new waitTime(500);

            m_taichi.namePrefix = "TaichiB_";
            m_taichi.SetBeginIndex(0);
            m_taichi.Play();
            while (m_taichi.isPlaying)
                yield return 0;
            m_taichi.Show(false);

            // When this finishes, the lion is still active with alpha 0; Reset restores alpha 1
            // and deactivates it.
            yield return new waitTime(1600);
            m_state = STATE_READY;
            if (null != finishCb)
                finishCb();
        }

        public void PlayTransIn(System.Action finishCb = null) {
            if (m_state != STATE_READY)
                return;
            // Reset runs before the state changes, because Reset itself sets the state to ready.
            Reset();
            m_state = STATE_TRANS_IN;
            psJob.AddJob(_PlayTransIn(finishCb));
        }

        System.Collections.IEnumerator _PlayTransIn(System.Action finishCb) {
            SoundPlayer.Play(Sound.instance.SD_79In);

            m_src.SetActive(true);
            m_taichi.Show(true);
            m_taichi.namePrefix = "TaichiA_";
            m_taichi.SetBeginIndex(0);
            m_taichi.Play();
            while (m_taichi.isPlaying)
                yield return 0;

            // The lion becomes active at alpha 0 and fades in from 800 to 1300 while the coroutine
            // moves on to the hide light. Unlike the trans-out path, there are no waitTime pauses
            // between phases.
            m_lion.gameObject.SetActive(true);
            m_lion.scaleX = faceTo;
            m_lion.alpha = 0f;
            int lionHideBegin = 800;
            int lionHideDuration = 500;
            TweenLine tw = TweenLine.Get(true);
            tw.Reset();
            tw.PushTween(0, m_lion, "alpha", 0, 1, lionHideBegin, lionHideBegin + lionHideDuration, null);
            tw.PushEnd();
            tw.Start();

            m_hideLight.Show(true);
            m_hideLight.SetBeginIndex(0);
            m_hideLight.Play();
            while (m_hideLight.isPlaying)
                yield return 0;
            m_hideLight.Show(false);

            m_taichi.namePrefix = "TaichiB_";
            m_taichi.SetBeginIndex(0);
            m_taichi.Play();
            while (m_taichi.isPlaying)
                yield return 0;
            m_taichi.Show(false);

            m_state = STATE_READY;
            if (null != finishCb)
                finishCb();
        }
    }
}
