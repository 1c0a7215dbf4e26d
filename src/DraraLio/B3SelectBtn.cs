/*
 * Drives a select button whose UISprite, on the same object, shows a focus, ready or disabled
 * look. A click reports a stored index to a shared callback.
 */
using System;
using UnityEngine;

namespace DraraLio
{
    class B3SelectBtn : MonoBehaviour
    {
        const string FOCUS_SPRITE_NAME = "select_03";
        const string NORMAL_SPRITE_NAME = "select_01";

        Action<int> m_clickCb = null;
        int m_clickIndex;

        /// <summary>
        /// Disabling clears the click handler outright. Enabling installs _OnBtnClick, which does
        /// nothing until SetBtnCallback has run.
        /// </summary>
        public void SetBtnEnable(bool enable)
        {
            if (!enable)
            {
                UIEventListener.Get(this.gameObject).onClick = null;
            }
            else
            {
                UIEventListener.Get(this.gameObject).onClick = _OnBtnClick;
            }
        }
        void _OnBtnClick(GameObject g)
        {
            if (m_clickCb != null)
            {
                // The stored index lets many buttons share one callback and still tell which one
                // was pressed.
                m_clickCb(m_clickIndex);
            }
        }

        public void SetBtnCallback(int index, Action<int> clickCb)
        {
            m_clickIndex = index;
            m_clickCb = clickCb;
        }

        public void SetFocus()
        {
            this.gameObject.GetComponent<UISprite>().spriteName = FOCUS_SPRITE_NAME;
            this.gameObject.GetComponent<UISprite>().color = Color.white;
        }

        public void SetReady()
        {
            this.gameObject.GetComponent<UISprite>().spriteName = NORMAL_SPRITE_NAME;
            this.gameObject.GetComponent<UISprite>().color = Color.white;
        }

        /// <summary>
        /// Only changes the look; clicks still reach the callback unless SetBtnEnable(false) is
        /// also called.
        /// </summary>
        public void SetDisable()
        {
            this.gameObject.GetComponent<UISprite>().spriteName = NORMAL_SPRITE_NAME;
            this.gameObject.GetComponent<UISprite>().color = Color.gray;
        }
    }
}
