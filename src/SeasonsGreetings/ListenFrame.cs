/*
 * Adds a dark drop shadow under a frame sprite and plays a short pop-in tween on it, with alpha
 * rising from 0.3 to 1 while scale shrinks to 1 from 1.9 or 2.5. A Call update callback drives the
 * tween. The callback stops everything itself once the frame is hidden, and Show(false) also stops
 * the tween and unregisters it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SeasonsGreetings
{
    public class ListenFrame
    {
        const int STATE_NONE = 0;
        const int STATE_READY = 1;
        const int STATE_PLAYING = 2;

        private int m_state;
        private GoAdaptor m_src;
        private TweenLine m_tw;

        public ListenFrame(UnityEngine.GameObject src)
        {
            m_src = new GoAdaptor(src);
            _AddShadown(m_src.gameObject);

            m_tw = new TweenLine();
            Show(false);
            m_state = STATE_READY;
        }

        private void _AddShadown(UnityEngine.GameObject src)
        {
            var frame = src.GetComponent<UISprite>();

            // Add shadow
            var sp = NGUITools.AddSprite(src, frame.atlas, frame.spriteName);
            sp.gameObject.name = "shadow";
            // One depth below the frame, so the shadow draws behind it; it is offset 4 units right
            // and 3 down in local space.
            sp.depth = frame.depth - 1;
            sp.width = frame.width;
            sp.height = frame.height;
            sp.color = new Color(0, 0, 0, 0.7058824f);

            var v = sp.gameObject.transform.localPosition;
            v.x = 4.0f;
            v.y = -3.0f;
            sp.gameObject.transform.localPosition = v;
            sp.gameObject.SetActive(true);
        }

        public void Show(bool beShow)
        {
            m_src.gameObject.SetActive(beShow);
            if (false == beShow)
                Stop();
        }

        /// <summary>
        /// Neither Play method changes m_state, so the READY check passes on every call after
        /// construction or Stop.
        /// </summary>
        public void Play1()
        {
            if (m_state != STATE_READY)
                return;

            m_tw.Reset();
            m_tw.PushTween(0, m_src, "alpha", 0.3, 1.0, 0, 100, null, null); 
            m_tw.PushTween(0, m_src, "scale", 1.9, 1.0, 0, 140, null, new double[][] { new double[] { 0.8, 0.1 } });
            m_tw.PushEnd();
            m_tw.Start(null);
            Call.instance.AddUpdate(_Update);
        }

        /// <summary>
        /// Same as Play1 but with a larger starting scale of 2.5 and slightly longer timings.
        /// </summary>
        public void Play2()
        {
            if (m_state != STATE_READY)
                return;
            
            m_tw.Reset();
            m_tw.PushTween(0, m_src, "alpha", 0.3, 1.0, 0, 120, null, null);
            m_tw.PushTween(0, m_src, "scale", 2.5, 1.0, 0, 160, null, new double[][] { new double[] { 0.8, 0.1 } });
            m_tw.PushEnd();
            m_tw.Start(null);
            Call.instance.AddUpdate(_Update);
        }

        public void Stop()
        {
            m_tw.Stop();        
            m_state = STATE_READY;
            Call.instance.Remove(_Update);
        }

        private void _Update(ICallItem item)
        {
            // A frame hidden by other code unregisters its callback on the next tick.
            if (false == m_src.gameObject.activeSelf)
            {
                Stop();
                return;
            }

            if (m_tw.isPlaying)
                m_tw.Update(item.passTime / 1000.0f);
        }
    }
}
