/*
 * Plays the bonus-entry banner on the "Panel230_Entry" panel. The constructor finds the logo and
 * three prize sprites and hides the panel. Play is accepted only in the ready state. It shows the
 * sprite that matches the current spin's prize type and tweens that sprite and the logo in.
 * _Update is registered with Call and feeds frame time to the TweenLine, and it unregisters itself
 * once the panel is hidden or the tween stops. _OnPlayFinish then returns to ready and runs the
 * caller's callback.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace SeasonsGreetings {
    public class BonusEntry {

        const int STATE_NONE = 0;
        const int STATE_READY = 1;
        const int STATE_PLAY = 2;

        int m_state;

        GameObject m_src;
        GoAdaptor m_logo;
        /// <summary>
        /// Prize sprites in the order Play indexes them: prize type 4 selects "s1", 5 selects "s2"
        /// and 6 selects "s4".
        /// </summary>
        List<GoAdaptor> m_bonusObj;
        TweenLine m_tw;
        System.Action m_finishCb;
        public BonusEntry() {
            m_state = STATE_NONE;
            m_src = GameObject.Find("Panel230_Entry");
            m_logo = new GoAdaptor(m_src.transform.FindChild("BonusLogo").gameObject);
            m_bonusObj = new List<GoAdaptor>();

            m_bonusObj.Add(new GoAdaptor(m_src.transform.FindChild("s1").gameObject));
            m_bonusObj.Add(new GoAdaptor(m_src.transform.FindChild("s2").gameObject));
            m_bonusObj.Add(new GoAdaptor(m_src.transform.FindChild("s4").gameObject));

            m_tw = new TweenLine();
            m_state = STATE_READY;
            Show(false);
        }

        public void Show(bool beShow) {
            m_src.SetActive(beShow);

            if (beShow == false)
                m_tw.Stop();
        }

        public void Play(System.Action finishCb) {
            if (m_state != STATE_READY)
                return;

            int index = -1;
            switch (SG_GameApp.instance.m_cmdMainSpinAck.m_prizeType) {
                case 4: index = 0; break;
                case 5: index = 1; break;
                case 6: index = 2; break;
            }

            m_state = STATE_PLAY;
            GoAdaptor obj = m_bonusObj[index];
            m_finishCb = finishCb;

            // Only the chosen sprite stays visible, so a sprite from an earlier play does not
            // linger.
            foreach (var item in m_bonusObj)
                item.gameObject.SetActive(false);

            obj.gameObject.SetActive(true);
            m_logo.gameObject.SetActive(true);

            m_tw.Reset();
            m_tw.PushTween(0, m_logo, "alpha", 0, 1, 700, 1200);
            m_tw.PushTween(0, m_logo, "scaleY", 0.2, 1, 700, 1200, null, new double[][] { new double[] { 0.6, 0.55 }, new double[] { 0.8, 0.05 }, new double[] { 0.9, 0.15 } });
            // The end value is read from obj.y before the line below shifts it, so the sprite
            // lands back where it started; for y = 100 the tween runs from -1100 to 100.
            m_tw.PushTween(0, obj, "y", obj.y - 1200, obj.y, 0, 900, null, new double[][] { new double[] { 0.8, 0.30 } });
            m_tw.PushEnd();

            // Sets the start pose before the first tween update, so the logo and sprite never show
            // at their final place for a frame.
            m_logo.scaleY = 0;
            obj.y = obj.y - 1200;
            m_tw.Start(_OnPlayFinish);
            Call.instance.AddUpdate(_Update);
        }

        void _OnPlayFinish() {
            if (m_state != STATE_PLAY)
                return;
            m_state = STATE_READY;

            if (m_finishCb != null)
                m_finishCb();
        }

        void _Update(ICallItem item) {
            if (m_src.activeSelf == false || false == m_tw.isPlaying) {
                Call.instance.Remove(_Update);
                return;
            }
            m_tw.Update(item.passTime / 1000f);
        }
    }
}
