/*
 * Wraps one clickable pot sprite in the kitchen bonus. It switches the pot's food sprite and dim
 * tint, gates its click callback, blinks its lid when selected, and bobs an arrow above it. Clicks
 * reach the owner's callback only while enableBtn is true. The setter also switches the collider,
 * the button and the NGUI click hook together. LidSelectedFlash enters STATE_FLASH and registers
 * two timer callbacks: one blinks the lid and one ends the flash. While in STATE_FLASH, the view
 * setters gated on STATE_READY are ignored.
 */
namespace SeasonsGreetings
{
    using System;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    internal class KitchenDisk
    {
        private const int STATE_NONE = 0;
        private const int STATE_READY = 1;
        private const int STATE_FLASH = 2;
        private int m_state;
        private GoAdaptor m_src;
        private Action m_clickCb;
        /// <summary>
        /// Read by _OnBtnClick as a second guard in addition to the unhooked listener.
        /// </summary>
        private bool m_beEnableBtn;
        /// <summary>
        /// Callback stored by LidSelectedFlash and invoked once by _OnFlashFinish.
        /// </summary>
        private Action m_flashCb;
        private GoAdaptor m_arrow;
        private TweenLine m_arrowTw;
        /// <summary>
        /// Captured once, so every arrow bob starts from the same rest height.
        /// </summary>
        private float m_arrowOriginalY;

        public KitchenDisk(GameObject src, Action clickCb)
        {
            this.m_src = new GoAdaptor(src);
            this.m_arrow = new GoAdaptor(this.m_src.gameObject.transform.FindChild("Arrow").gameObject);
            this.m_clickCb = clickCb;
            // Goes through the property, so the collider and button start disabled and no click
            // hook is attached.
            this.enableBtn = false;
            this.m_arrow.gameObject.SetActive(false);
            this.m_arrowTw = new TweenLine(true);
            this.m_arrowOriginalY = this.m_arrow.y;
            this.m_state = STATE_READY;
        }

        /// <summary>
        /// The view resets run before STATE_FLASH is set, because they act only in STATE_READY. The
        /// lid then toggles on a 50 ms timer. A second timer at 800 ms ends the flash, removes the
        /// toggle and calls finishCb. The call is ignored if a flash is already running.
        /// </summary>
        public void LidSelectedFlash(Action finishCb)
        {
            if (this.m_state == STATE_READY)
            {
                this.SetLidFocus(false);
                this.SetDark(false);
                this.SetFood(0);
                this.enableBtn = false;
                this.m_flashCb = finishCb;
                // Passed as a delegate so that _OnFlashFinish can remove it later with an equal
                // delegate.
                Call.instance.AddTimeUpdate(new Action<ICallItem>(this._OnFlashLid), 0, 50, null);
                Call.instance.AddTimeUpdate(new Action<ICallItem>(this._OnFlashFinish), 1, 800, null);
                this.m_state = STATE_FLASH;
                SoundPlayer.Play(Sound.instance.SD_31Select, false);
            }
        }

        private void _OnBtnClick(GameObject go)
        {
            if (this.m_beEnableBtn && (this.m_clickCb != null))
            {
                this.m_clickCb();
            }
        }

        /// <summary>
        /// Leaves the sprite on "Bonus3_Pot" whichever phase the toggle stopped on, then returns to
        /// STATE_READY before calling back.
        /// </summary>
        private void _OnFlashFinish(ICallItem item)
        {
            if (this.m_state == STATE_FLASH)
            {
                this.m_src.gameObject.GetComponent<UISprite>().spriteName = "Bonus3_Pot";
                Call.instance.Remove(new Action<ICallItem>(this._OnFlashLid));
                this.m_state = STATE_READY;
                if (this.m_flashCb != null)
                {
                    this.m_flashCb();
                }
            }
        }

        private void _OnFlashLid(ICallItem item)
        {
            if (this.m_state == STATE_FLASH)
            {
                // Flips between the plain and focused pot sprites on each tick.
                if (this.m_src.gameObject.GetComponent<UISprite>().spriteName == "Bonus3_Pot")
                {
                    this.m_src.gameObject.GetComponent<UISprite>().spriteName = "Bonus3_PotFocus";
                }
                else
                {
                    this.m_src.gameObject.GetComponent<UISprite>().spriteName = "Bonus3_Pot";
                }
            }
        }

        /// <summary>
        /// Resets the arrow to its captured height before building the tweens. Without this,
        /// repeated calls would move the bob down by 20 each time. The arrow moves down 20 over
        /// 0–250 and back up over 250–500. Passing false hides the arrow and clears its tween.
        /// </summary>
        public void PlayArrowEffect(bool bePlay)
        {
            if (bePlay)
            {
                this.m_arrow.gameObject.SetActive(true);
                this.m_arrow.y = this.m_arrowOriginalY;
                this.m_arrowTw.Reset();
                this.m_arrowTw.PushTween(0, this.m_arrow, "y", this.m_arrow.y, this.m_arrow.y - 20f, 0, 250, null, null);
                this.m_arrowTw.PushTween(0, this.m_arrow, "y", this.m_arrow.y - 20f, this.m_arrow.y, 250, 500, null, null);
                this.m_arrowTw.PushEnd();
                this.m_arrowTw.Start(null, 0);
            }
            else
            {
                this.m_arrow.gameObject.SetActive(false);
                this.m_arrowTw.Reset();
            }
        }

        /// <summary>
        /// Forces STATE_READY first, so SetFood takes effect even during a flash. It then restores
        /// food 0, scale 1, white tint and a disabled button.
        /// </summary>
        public void ResetViewLid()
        {
            this.m_state = STATE_READY;
            this.SetFood(0);
            this.m_src.scale = 1f;
            this.enableBtn = false;
            this.m_src.gameObject.GetComponent<UISprite>().color = Color.white;
        }

        public void SetDark(bool beDark)
        {
            if (this.m_state == STATE_READY)
            {
                // Dark is a 0.3 grey multiply on the sprite. Either branch also resets the scale
                // to 1.
                Color white = beDark ? new Color(0.3f, 0.3f, 0.3f) : Color.white;
                this.m_src.gameObject.GetComponent<UISprite>().color = white;
                this.m_src.scale = 1f;
            }
        }

        public void SetFood(int id)
        {
            if (this.m_state == STATE_READY)
            {
                // Id 0 is the default passed by every reset path here.
                string spriteName = Define.BONUS3_ID_TO_SPRITE_NAME[id];
                this.m_src.gameObject.GetComponent<UISprite>().spriteName = spriteName;
                // Setting the button's normal sprite as well keeps the button from reverting to
                // the old sprite when its state changes.
                this.m_src.gameObject.GetComponent<UIButton>().normalSprite = spriteName;
            }
        }

        public void SetLidFocus(bool beFocus)
        {
            if (this.m_state == STATE_READY)
            {
                this.SetFood(0);
            }
        }

        /// <summary>
        /// Hiding clears the click flag and the arrow tween and forces STATE_READY. Hiding does not
        /// switch off the collider or unhook the click listener.
        /// </summary>
        public void Show(bool beShow)
        {
            this.m_src.gameObject.SetActive(beShow);
            if (!beShow)
            {
                this.m_beEnableBtn = false;
                this.m_state = STATE_READY;
                this.m_arrowTw.Reset();
            }
            // An inactive arrow has no visible bob, so its tween is cleared whether the pot is
            // being shown or hidden.
            if (!this.m_arrow.gameObject.activeSelf)
            {
                this.m_arrowTw.Reset();
            }
        }

        /// <summary>
        /// Keeps the flag, the collider, the button and the NGUI onClick delegate in step.
        /// </summary>
        public bool enableBtn
        {
            get
            {
                return this.m_beEnableBtn;
            }
            set
            {
                this.m_beEnableBtn = value;
                this.m_src.gameObject.GetComponent<Collider2D>().enabled = value;
                this.m_src.gameObject.GetComponent<UIButton>().enabled = value;
                if (this.m_beEnableBtn)
                {
                    UIEventListener.Get(this.m_src.gameObject).onClick = new UIEventListener.VoidDelegate(this._OnBtnClick);
                }
                else
                {
                    UIEventListener.Get(this.m_src.gameObject).onClick = null;
                }
            }
        }
    }
}
