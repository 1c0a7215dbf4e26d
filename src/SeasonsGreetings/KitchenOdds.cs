/*
 * Shows the kitchen bonus odds table: six rows, each an icon and a number label. After a spin it
 * blinks the winning row. Play reads the 1-based result item from the spin acknowledgement and
 * enters STATE_PLAY. It registers an 80 ms toggle and a 2000 ms finish timer. The finish timer
 * removes the toggle, leaves the row visible, returns to STATE_READY and calls back. ReBindingOdds
 * refreshes the labels from the lobby game settings. It and Play act only in STATE_READY. Reset
 * forces that state.
 */
namespace SeasonsGreetings
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    internal class KitchenOdds
    {
        private const int STATE_NONE = 0;
        private const int STATE_READY = 1;
        private const int STATE_PLAY = 2;
        private int m_state;
        private GameObject m_src;
        /// <summary>
        /// The row lists are parallel. Entry i in each is built from the scene children numbered i
        /// + 1.
        /// </summary>
        private List<UILabel> m_oddsNum;
        private List<GoAdaptor> m_oddsIcon;
        private TweenLine m_tw;
        /// <summary>
        /// Zero-based row that is blinking. For example, result item 3 blinks row 2.
        /// </summary>
        private int m_playIndex;
        private Action m_flashCb;

        public KitchenOdds()
        {
            this.m_src = GameObject.Find("Bonus3_OddsTable");
            this.m_tw = new TweenLine(false);
            this.m_oddsNum = new List<UILabel>();
            GameObject gameObject = this.m_src.transform.FindChild("OddsNum").gameObject;
            for (int i = 0; i < 6; i++)
            {
                UILabel component = gameObject.transform.FindChild(string.Format("odds{0}Num", i + 1)).GetComponent<UILabel>();
                this.m_oddsNum.Add(component);
            }
            this.m_oddsIcon = new List<GoAdaptor>();
            gameObject = this.m_src.transform.FindChild("OddsIcon").gameObject;
            for (int j = 0; j < 6; j++)
            {
                GameObject obj3 = gameObject.transform.FindChild(string.Format("odds{0}", j + 1)).gameObject;
                this.m_oddsIcon.Add(new GoAdaptor(obj3));
            }
            this.m_state = STATE_READY;
        }

        /// <summary>
        /// The icon and the label are toggled together, keyed on the icon, so they stay in the same
        /// phase.
        /// </summary>
        private void _OnFlash(ICallItem item)
        {
            if (this.m_state == STATE_PLAY)
            {
                GameObject obj2 = this.m_oddsIcon[this.m_playIndex].gameObject;
                GameObject gameObject = this.m_oddsNum[this.m_playIndex].gameObject;
                if (obj2.activeSelf)
                {
                    obj2.SetActive(false);
                    gameObject.SetActive(false);
                }
                else
                {
                    obj2.SetActive(true);
                    gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Both parts of the row are re-shown explicitly, because the toggle may have stopped on
        /// the hidden phase.
        /// </summary>
        private void _OnFlashFinish(ICallItem item)
        {
            if (this.m_state == STATE_PLAY)
            {
                Call.instance.Remove(new Action<ICallItem>(this._OnFlash));
                this.m_oddsIcon[this.m_playIndex].gameObject.SetActive(true);
                this.m_oddsNum[this.m_playIndex].gameObject.SetActive(true);
                this.m_state = STATE_READY;
                if (this.m_flashCb != null)
                {
                    this.m_flashCb();
                }
            }
        }

        public void Play(Action finishCb)
        {
            if (this.m_state == STATE_READY)
            {
                this.m_flashCb = finishCb;
                this.m_state = STATE_PLAY;
                // The result item is 1-based, while the row lists are 0-based.
                this.m_playIndex = SG_GameApp.instance.m_cmdBonusKitchenSpinAck.m_resultItem - 1;
                // The same delegate targets are passed to Remove when the flash ends.
                Call.instance.AddTimeUpdate(new Action<ICallItem>(this._OnFlash), 0, 80, null);
                Call.instance.AddTimeUpdate(new Action<ICallItem>(this._OnFlashFinish), 1, 0x7d0, null);
            }
        }

        /// <summary>
        /// Writes "x" plus each configured kitchen odds value into its label. The loop runs over
        /// the settings list, so each setting maps to the label at the same position.
        /// </summary>
        public void ReBindingOdds()
        {
            if (this.m_state == STATE_READY)
            {
                for (int i = 0; i < SG_GameApp.instance.m_cmdJoinLobbyComplete.m_gameSetting.m_bonusKitchenOdds.Count; i++)
                {
                    this.m_oddsNum[i].text = "x" + $"{SG_GameApp.instance.m_cmdJoinLobbyComplete.m_gameSetting.m_bonusKitchenOdds[i]}";
                }
            }
        }

        /// <summary>
        /// Shows every row and forces STATE_READY. It does not remove timers that are already
        /// registered.
        /// </summary>
        public void Reset()
        {
            foreach (GoAdaptor adaptor in this.m_oddsIcon)
            {
                adaptor.gameObject.SetActive(true);
            }
            foreach (UILabel label in this.m_oddsNum)
            {
                label.gameObject.SetActive(true);
            }
            this.m_state = STATE_READY;
        }
    }
}
