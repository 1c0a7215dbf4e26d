/*
 * Shows a flash or dark overlay over a symbol using the UISprite on the given object. SetDark
 * tints it black at 0.7 alpha. PlayFlash tweens alpha from 0.2 up to 1 and then down to 0 across
 * the 0 to 400 span, hides the overlay and calls the finish callback. An _Update registered with
 * Call.instance advances the tween and removes itself once it stops playing. Hiding also stops the
 * tween.
 */
using System;
using UnityEngine;

namespace SeasonsGreetings
{
	public class SymbolFlashCtl
	{
        private GoAdaptor m_src;
        private Action m_cb;
        private TweenLine m_tw=new TweenLine(false);
        public SymbolFlashCtl(GameObject go)
        {
            m_src = new GoAdaptor(go);
            m_tw = new TweenLine(false);
            Show(false);
        }
        

        public void Show(bool beShow)
        {
            m_src.gameObject.SetActive(beShow);
            if (!beShow)
            {
                m_tw.Stop();
            }
        }
        public void SetDark(bool beDark)
        {
            UISprite sprite = m_src.gameObject.GetComponent<UISprite>();
            if (beDark)
            {
                sprite.color=Color.black;
                sprite.alpha=0.7f;
                m_tw.Reset();
                Show(true);
            }
            else
            {
                Show(false);
            }
        }


        public void PlayFlash(Action flashFinishCb)
        {
            Show(true);
            m_src.gameObject.GetComponent<UISprite>().color = Color.white; ;
            m_tw.Reset();
            m_tw.PushTween(0,m_src, "alpha", 0.2, 1.0, 0, 200);
            m_tw.PushTween(0,m_src, "alpha", 1.0, 0.0, 200, 400);
            m_tw.PushEnd();
            m_tw.Start(_OnFlashFinish, 2);
            m_cb = flashFinishCb;

            Call.instance.AddUpdate(_Update);
        }

        void _Update(ICallItem item)
        {
            if (m_tw.isPlaying)
            {
                // passTime from Call goes straight to the tween, so the tween spans above share
                // its millisecond units.
                m_tw.Update(item.passTime);
            }
            else
            {
                Call.instance.Remove(_Update);
            }
        }

        void _OnFlashFinish()
        {
            Show(false);
            if (m_cb != null)
            {
                m_cb();
            }
        }
    }
}
