/*
 * Drives a seven-slot odds table for the first bonus: it highlights the slots that can be hit,
 * flashes one slot's focus frame, and plays a staggered odds-multiplier reveal. The constructor
 * locates the odds labels, icons, focus frames and flash animations under the table's scene
 * object, then calls Reset. Each public trigger runs only in STATE_READY and queues a coroutine
 * with psJob. That coroutine holds STATE_PLAY until it finishes, so overlapping triggers are
 * dropped. It then returns to STATE_READY and invokes the caller's callback.
 */
namespace SeasonsGreetings
{
    using System;
    using System.Collections;
    using UnityEngine;

    internal class Bonus1OddsTable
    {
        private const int STATE_READY = 1;
        private const int STATE_PLAY = 2;
        private int m_state;
        /// <summary>
        /// Maps a prize id to a slot index. Ids 1 to 7 map to slots 0 to 6; id 0 maps to -1.
        /// </summary>
        private readonly int[] ITEM_ID_TO_INDEX = new int[] { -1, 0, 1, 2, 3, 4, 5, 6, 7 };
        /// <summary>
        /// The four arrays are parallel: index i in each one refers to the same slot, built from
        /// the scene children numbered i + 1.
        /// </summary>
        private GoAdaptor[] m_odds;
        private GoAdaptor[] m_logo;
        private GoAdaptor[] m_focus;
        private SGUISpriteAnimation[] m_flash;
        /// <summary>
        /// The slot whose focus frame _FlashFocus toggles. _PlayHit sets it.
        /// </summary>
        private int m_curIndex;

        public Bonus1OddsTable()
        {
            GameObject obj2 = GameObject.Find("Bonus1OddsTable");
            this.m_odds = new GoAdaptor[7];
            for (int i = 0; i < 7; i++)
            {
                // Child names are 1-based, so slot 0 is "odds1" and slot 6 is "odds7".
                this.m_odds[i] = new GoAdaptor(obj2.transform.FindChild($"odds{i + 1}").gameObject);
            }
            this.m_logo = new GoAdaptor[7];
            for (int j = 0; j < 7; j++)
            {
                this.m_logo[j] = new GoAdaptor(obj2.transform.FindChild(string.Format("icon{0}", j + 1)).gameObject);
            }
            this.m_focus = new GoAdaptor[7];
            for (int k = 0; k < 7; k++)
            {
                this.m_focus[k] = new GoAdaptor(obj2.transform.FindChild(string.Format("focus{0}", k + 1)).gameObject);
            }
            this.m_flash = new SGUISpriteAnimation[7];
            for (int m = 0; m < 7; m++)
            {
                this.m_flash[m] = new SGUISpriteAnimation(obj2.transform.FindChild(string.Format("flash{0}", m + 1)).gameObject, 0x12, "Bonus1_UpEffect_");
            }
            // Reset hides the focus frames and flashes, shows the odds and icons at full alpha,
            // and sets STATE_READY, so the table starts usable.
            this.Reset();
        }

        /// <summary>
        /// Timer callback that flips the current focus frame between visible and hidden on each
        /// tick, which makes it blink. The state check stops it acting once the play has ended.
        /// </summary>
        private void _FlashFocus(ICallItem item)
        {
            if (this.m_state == STATE_PLAY)
            {
                GoAdaptor adaptor = this.m_focus[this.m_curIndex];
                adaptor.gameObject.SetActive(!adaptor.gameObject.activeSelf);
            }
        }

        /// <summary>
        /// Reveals one slot's multiplied odds. It shows the flash animation, waits 300 ms, rewrites
        /// the label, and stretches the label's Y scale from 0.4 to 1.0. It waits frame by frame
        /// until that tween stops, then hides the flash again.
        /// </summary>
        private IEnumerator _FlashOdds(int index, GoAdaptor odds, SGUISpriteAnimation flash)
        {
            flash.goAdaptor.gameObject.SetActive(true);
            flash.SetBeginIndex(0);
            flash.Play(1, null);
            yield return new waitTime(300);
            // The label shows the acknowledged extra odds times this slot's configured odds. For
            // example, extra odds 3 and slot odds 5 give "x15".
            odds.gameObject.GetComponent<UILabel>().text = "x" + $"{SG_GameApp.instance.m_cmdBonusXMasOddsAck.m_extraOdds * SG_GameApp.instance.m_cmdJoinLobbyComplete.m_gameSetting.m_bonusXmasOdds[index]}";
            TweenLine line = TweenLine.Get(true);
            line.Reset();
            double[][] access = new double[][] { new double[] { 0.5, 1.0 } };
            line.PushTween(0, odds, "scaleY", 0.4, 1.0, 0, 600, null, access);
            line.PushEnd();
            line.Start(null, 1);
            // Polls once per frame, so the flash stays visible until the scale tween has
            // completed.
            while (line.isPlaying)
            {
                yield return 0;
            }
            flash.goAdaptor.gameObject.SetActive(false);
        }

        /// <summary>
        /// Blinks the focus frame of the slot for prizeId. The frame is toggled on each timer tick
        /// for 2000 ms, then removed and left hidden.
        /// </summary>
        private IEnumerator _PlayHit(int prizeId, Action finishCb)
        {
            this.m_state = STATE_PLAY;
            this.m_curIndex = this.ITEM_ID_TO_INDEX[prizeId];
            GoAdaptor go = this.m_focus[this.m_curIndex];
            // The same delegate target is later passed to Remove, which stops the blinking.
            Call.instance.AddTimeUpdate(new Action<ICallItem>(this._FlashFocus), 0, 80, null);
            yield return new waitTime(0x7d0);
            Call.instance.Remove(new Action<ICallItem>(this._FlashFocus));
            // The toggle can stop on either phase, so the frame is hidden explicitly.
            go.gameObject.SetActive(false);
            this.m_state = STATE_READY;
            if (finishCb != null)
            {
                finishCb();
            }
        }

        private IEnumerator _PlayOddsMultiple(Action finishCb)
        {
            // Reset runs first so that every slot starts visible at full alpha. Reset leaves
            // STATE_READY, so STATE_PLAY is set straight after it.
            this.Reset();
            this.m_state = STATE_PLAY;
            SoundPlayer.Play(Sound.instance.SD_96Magic, false);
            int i = 0;
            while (i < this.m_odds.Length)
            {
                // Slots 0 to 5 start as separate jobs 90 ms apart, so their flashes overlap. Slot
                // 0 starts at 0 ms and slot 5 at 450 ms. The last slot, started at 540 ms, is
                // yielded from this coroutine instead of queued, so the sequence continues only
                // after it.
                if (i >= (this.m_odds.Length - 1))
                {
                    yield return this._FlashOdds(i, this.m_odds[i], this.m_flash[i]);
                }
                else
                {
                    psJob.AddJob(this._FlashOdds(i, this.m_odds[i], this.m_flash[i]));
                    yield return new waitTime(90);
                }
                i++;
            }
            // A pause after the last reveal, before the table is handed back and the callback
            // runs.
            yield return new waitTime(800);
            this.m_state = STATE_READY;
            if (finishCb != null)
            {
                finishCb();
            }
        }

        /// <summary>
        /// Dims every odds label and icon to alpha 0.3, then restores alpha 1 for each listed id.
        /// For example, {2, 5} lights slots 1 and 4. Id 8 is skipped. The method does nothing while
        /// a play is running.
        /// </summary>
        public void ApplyHitListView(int[] hitableItemList)
        {
            if (this.m_state == STATE_READY)
            {
                foreach (GoAdaptor adaptor in this.m_odds)
                {
                    adaptor.gameObject.SetActive(true);
                    adaptor.gameObject.GetComponent<UIWidget>().alpha = 0.3f;
                }
                foreach (GoAdaptor adaptor2 in this.m_logo)
                {
                    adaptor2.gameObject.SetActive(true);
                    adaptor2.gameObject.GetComponent<UIWidget>().alpha = 0.3f;
                }
                foreach (int num in hitableItemList)
                {
                    if (num != 8)
                    {
                        this.m_odds[this.ITEM_ID_TO_INDEX[num]].gameObject.GetComponent<UIWidget>().alpha = 1f;
                        this.m_logo[this.ITEM_ID_TO_INDEX[num]].gameObject.GetComponent<UIWidget>().alpha = 1f;
                    }
                }
            }
        }

        public void PlayHit(int prizeId, Action finishCb)
        {
            if (this.m_state == STATE_READY)
            {
                psJob.AddJob(this._PlayHit(prizeId, finishCb));
            }
        }

        public void PlayOddsMultiple(Action finishCb)
        {
            if (this.m_state == STATE_READY)
            {
                psJob.AddJob(this._PlayOddsMultiple(finishCb));
            }
        }

        /// <summary>
        /// Rewrites every label as configured odds times multiple. For example, odds 10 with
        /// multiple 2 gives "x20". It is ignored during a play.
        /// </summary>
        public void RebindingOdds(int multiple)
        {
            if (this.m_state == STATE_READY)
            {
                for (int i = 0; i < this.m_odds.Length; i++)
                {
                    this.m_odds[i].gameObject.GetComponent<UILabel>().text = "x" + Convert.ToString(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_gameSetting.m_bonusXmasOdds[i] * multiple);
                }
            }
        }

        /// <summary>
        /// Can be called in any state. It forces STATE_READY without stopping a coroutine that is
        /// already running.
        /// </summary>
        public void Reset()
        {
            foreach (GoAdaptor adaptor in this.m_focus)
            {
                adaptor.gameObject.SetActive(false);
            }
            foreach (SGUISpriteAnimation animation in this.m_flash)
            {
                animation.goAdaptor.gameObject.SetActive(false);
            }
            foreach (GoAdaptor adaptor2 in this.m_odds)
            {
                adaptor2.gameObject.SetActive(true);
                adaptor2.gameObject.GetComponent<UIWidget>().alpha = 1f;
            }
            foreach (GoAdaptor adaptor3 in this.m_logo)
            {
                adaptor3.gameObject.SetActive(true);
                adaptor3.gameObject.GetComponent<UIWidget>().alpha = 1f;
            }
            this.m_state = STATE_READY;
        }
    }
}
