/*
 * Drives a sprite-frame animation on the given object's UISprite. The constructor collects frame
 * names from its atlas by prefix once. Each PlayBonusNAnimation then plays the shared
 * "symbol_bonus_a" frames followed by that bonus's own frames. The finish callback passed in is
 * kept until the animation reports completion through _OnPlayFinish.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace SeasonsGreetings {
    /// <summary>
    /// 预熊出场的毛玻璃背景
    /// </summary>
    public class BonusSpriteAnimationCtl {
        const int STATE_NONE = 0;
        const int STATE_READY = 0;
        const int STATE_PLAY = 0;

        GoAdaptor m_src;
        SGUISpriteAnimation m_animation;

        string[] m_commonFrames;
        string[] m_bonus1Frames;
        string[] m_bonus2Frames;
        string[] m_bonus3Frames;
        System.Action m_finishCb;
        int m_state;

        public BonusSpriteAnimationCtl(GameObject go) {
            m_src = new GoAdaptor(go);
            // framesPerSecond is overridden to 15 right after construction.
            m_animation = new SGUISpriteAnimation(go, 30);
            m_animation.framesPerSecond = 15;

            UIAtlas atlas = m_src.gameObject.GetComponent<UISprite>().atlas;
            // Each list holds every sprite in the atlas whose name starts with the given prefix;
            // the bonus 2 list uses the "_d" prefix and the bonus 3 list uses the "_c" prefix.
            m_commonFrames = Utility.FindUISpriteInAtlasStartWithName(atlas, "symbol_bonus_a");
            m_bonus1Frames = Utility.FindUISpriteInAtlasStartWithName(atlas, "symbol_bonus_b");
            m_bonus2Frames = Utility.FindUISpriteInAtlasStartWithName(atlas, "symbol_bonus_d");
            m_bonus3Frames = Utility.FindUISpriteInAtlasStartWithName(atlas, "symbol_bonus_c");

            m_state = STATE_NONE;
        }

        public void Show(bool beShow) {
            m_src.gameObject.SetActive(beShow);
        }

        void Update() {
        }

        /// <summary>
        /// Sets the frame index that the next play begins from back to 0.
        /// </summary>
        public void Reset() {
            m_animation.SetBeginIndex(0);
        }

        public void PlayBonus1Animation(System.Action finishCb) {
            _PlayBonusAnimation(finishCb, m_bonus1Frames);
        }

        public void PlayBonus2Animation(System.Action finishCb) {
            _PlayBonusAnimation(finishCb, m_bonus2Frames);
        }

        public void PlayBonus3Animation(System.Action finishCb) {
            _PlayBonusAnimation(finishCb, m_bonus3Frames);
        }

        void _PlayBonusAnimation(System.Action finishCb, string[] bonusFrames) {
            if (m_state != STATE_READY)
                return;

            // A fresh list is built on every call with the common frames first; for example, 8
            // common frames and 6 bonus frames give a 14-frame sequence.
            List<string> frames = new List<string>();
            frames.AddRange(m_commonFrames);
            frames.AddRange(bonusFrames);
            m_animation.ResetAnimationFrames(frames);
            m_animation.Play(1, _OnPlayFinish);
            m_finishCb = finishCb;

            m_state = STATE_PLAY;
        }

        /// <summary>
        /// Runs the callback stored by the last _PlayBonusAnimation call, if there is one.
        /// </summary>
        void _OnPlayFinish() {
            if (m_state != STATE_PLAY)
                return;
            m_state = STATE_READY;

            if (null != m_finishCb)
                m_finishCb();
        }
    }
}
