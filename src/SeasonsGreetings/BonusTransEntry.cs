/*
 * Cross-fades the "BonusTransEntry" overlay in and out as a screen transition. Play shows the
 * overlay at alpha 0 and runs _Play as a psJob coroutine. That coroutine fades the overlay to full
 * alpha, calls the first callback, fades it back to 0 and then calls the second. _Update ticks the
 * TweenLine only while _Play keeps it registered with Call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeasonsGreetings {
    public class BonusTransEntry {

        GoAdaptor m_src;
        TweenLine m_transTw;
        System.Action m_transInCb;
        System.Action m_transOutCb;

        public BonusTransEntry() {
            GameObject go = GameObject.Find("BonusTransEntry");

            m_src = new GoAdaptor(go);
            m_transTw = new TweenLine();

            Show(false);
        }

        public void Show(bool beShow) {
            m_src.gameObject.SetActive(beShow);
            if (beShow == false)
                m_transTw.Reset();
        }

        public void Play(System.Action transInCb, System.Action transOutCb) {
            Show(true);
            m_src.alpha = 0;
            m_transInCb = transInCb;
            m_transOutCb = transOutCb;
            psJob.AddJob(_Play());
        }

        System.Collections.Generic.IEnumerator<int> _Play() {
            int time = 2500;

            m_transTw.Reset();
            m_transTw.PushTween(0, m_src, "alpha", 0f, 1f, 0, time, null, new double[][] { new double[] { 0.5, -0.3 } });
            m_transTw.PushEnd();
            m_transTw.Start();

            // Removing before adding keeps a single registration if Play is called again while an
            // earlier run is still registered.
            Call.instance.Remove(_Update);
            Call.instance.AddUpdate(_Update);
            while (m_transTw.isPlaying)
                yield return 0;
            // Runs while the overlay is fully opaque, before the fade-out starts.
            if (null != m_transInCb)
                m_transInCb();

            m_transTw.Reset();
            m_transTw.PushTween(0, m_src, "alpha", 1f, 0f, 0, time, null, new double[][] { new double[] { 0.5, 0.3 } });
            m_transTw.PushEnd();
            m_transTw.Start();

            Call.instance.Remove(_Update);
            Call.instance.AddUpdate(_Update);
            while (m_transTw.isPlaying)
                yield return 0;
            
            // _Update never unregisters itself, so this removal is what stops the per-frame
            // ticking.
            Call.instance.Remove(_Update);
            if (null != m_transOutCb)
                m_transOutCb();
        }

        void _Update(ICallItem item) {
            m_transTw.Update(item.passTime / 1000f);
        }
    }
}
