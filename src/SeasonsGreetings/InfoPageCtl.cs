/*
 * Controls the info panel found by the name "Panel150_Info". PlayShow activates it, slides it in
 * from 150 units to the left of its original x while fading alpha from 0.3 to 1, and calls back
 * when the tween finishes. A Call update callback drives the tween and unregisters itself once the
 * tween stops playing. Hiding resets the tween and returns to the ready state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SeasonsGreetings
{
    public class InfoPageCtl
    {
        public const int STATE_NONE = 0;
        public const int STATE_READY = 1;

        public const int STATE_PLAY_SHOW = 2;

        private GoAdaptor m_src;
        private int m_state;
        private TweenLine m_tw;
        /// <summary>
        /// The x captured at construction; it is restored before each slide, so repeated shows
        /// start from the same place.
        /// </summary>
        private float m_originalX;
        private System.Action m_showFinishCb;

        public InfoPageCtl()
        {
            m_state = STATE_NONE;

            m_src = new GoAdaptor(GameObject.Find("Panel150_Info"));

            m_originalX = m_src.x;

            m_tw = new TweenLine();

            Show(false);
            m_state = STATE_READY;
        }

        public void Show(bool beShow)
        {
            m_src.gameObject.SetActive(beShow);

            if (false == beShow)
            {
                m_tw.Reset();
                // Returning to READY here is what lets a hidden page be shown again, since
                // PlayShow only runs from READY.
                m_state = STATE_READY;
            }
        }

        public bool isActive { get { return m_src.gameObject.activeSelf; } }

        public void PlayShow(System.Action finishCb)
        {
            if (m_state != STATE_READY)
                return;

            Show(true);
            m_showFinishCb = finishCb;
            m_tw.Reset();
            m_src.x = m_originalX;
            // Slides from m_originalX - 150 to m_originalX, e.g. an original x of 400 moves from
            // 250 to 400.
            m_tw.PushTween(0, m_src, "x", m_src.x - 150.0f, m_src.x, 0, 200, null, new double[][] { new double[] { 0.75, 0.29 }, new double[] { 0.9, 0.08 }});
            m_tw.PushTween(0, m_src, "alpha", 0.3, 1.0, 0, 200, null, null);            
            m_tw.PushEnd();
            m_tw.Start(_OnPlayShowFinish);
            Call.instance.AddUpdate(_OnUpdate);

            m_state = STATE_PLAY_SHOW;
            SoundPlayer.Play(Sound.instance.SD_31Select, false);
        }

        private void _OnPlayShowFinish()
        {
            // A hide during the slide resets the state to READY, so a late completion does not
            // call the show callback.
            if (m_state != STATE_PLAY_SHOW)
                return;

            m_state = STATE_READY;
            if (m_showFinishCb != null)
                m_showFinishCb();
        }

        private void _OnUpdate(ICallItem item)
        {
            // passTime is divided by 1000 before it reaches TweenLine.Update.
            if (true == m_tw.isPlaying)
                m_tw.Update(item.passTime / 1000.0f);
            else
                Call.instance.Remove(_OnUpdate);
        }

        public void PlayHide(bool bePlaySound)
        {
            m_state = STATE_READY;
            Show(false);

            if (true == bePlaySound)
                SoundPlayer.Play(Sound.instance.SD_31Select, false);
        }
    }
}
