/*
 * Maps named UI states to the buttons on the top bar and the slot bar, and passes money, bet and
 * click-callback calls on to those two bars. Each STATE_ array holds one code for each row of
 * m_setBtnStateFunc, and SetState walks those rows calling each row's disable and enable setters.
 * While the main game stage is auto-playing, SetState applies the auto-play layout instead and
 * keeps the requested one. Two flags record whether a money counter is still rolling. The animated
 * money calls set them, and callbacks that the bars invoke when rolling ends clear them.
 */
using UnityEngine;
using System;

namespace SeasonsGreetings {
    class BtnBarCtl {
        /// <summary>
        /// These match the codes SetState switches on: 0 enable, 1 disable, 2 hide.
        /// </summary>
        public const int O = 0;
        public const int X = 1;
        public const int H = 2;

        IG_SlotBar m_slotBar = null;
        IG_TopBar m_topBar = null;
        /// <summary>
        /// There is one row per button column, indexed like the STATE_ arrays: 0 spin, 1 take, 2
        /// start, 3 info, 4 and 5 the positive/negative pair, 6 auto spin, 7 no setters, and 8 and
        /// 9 all top-bar buttons. A null enable setter means that row only ever gets its disable
        /// setter called.
        /// </summary>
        System.Action<bool>[][] m_setBtnStateFunc;

        /// <summary>
        /// Holds the last state array that SetState received while auto-playing and replaced with
        /// STATE_AUTO_PLAY_MODE; it stays null until that first happens.
        /// </summary>
        int[] m_autoPlaySwitchedBtnState;

        bool m_beTopBarMoneyRolling;
        bool m_beSlotBarWinMoneyRolling;

        public BtnBarCtl() {
            m_topBar = GameObject.Find("IG_TopBarPrefab").GetComponent<IG_TopBar>();
            m_slotBar = GameObject.Find("IG_SlotBarPrefab").GetComponent<IG_SlotBar>();

            // The bars call these when their money counters stop rolling, which clears the flags
            // that the animated setters raised.
            m_topBar.SetFinishRollingCB(_OnTopBarMOneyRollingFinish);
            m_slotBar.SetWinMoneyRollingCB(_OnSlotBarWinMoneyRollingFinish);

            // [0]->disable button, [1]->enable button
            m_setBtnStateFunc = new System.Action<bool>[][] {
                new System.Action<bool>[] {m_slotBar.SetSpinBtnDisable, m_slotBar.SetSpinBtnActive},
                new System.Action<bool>[] {m_slotBar.SetTakeBtnDisable, m_slotBar.SetTakeBtnActive},
                new System.Action<bool>[] {m_slotBar.SetStartBtnDisable, m_slotBar.SetStartBtnActive},
                new System.Action<bool>[] {m_topBar.SetInfoBtnDisable, null},
                new System.Action<bool>[] {m_slotBar.SetPositiveNegativeBtnsDisable, null},
                new System.Action<bool>[] {m_slotBar.SetPositiveNegativeBtnsDisable, null},
                new System.Action<bool>[] {m_slotBar.SetAutoSpinBtnDisable, m_slotBar.SetAutoSpinBtnActive},
                new System.Action<bool>[2],
                new System.Action<bool>[] {m_topBar.SetAllBtnsDisable, null},
                new System.Action<bool>[] {m_topBar.SetAllBtnsDisable, null},
            };

        }


        /// <summary>
        /// Position i drives row i of m_setBtnStateFunc. Here spin, info, the positive/negative
        /// pair and the top bar are enabled, while take, start and auto spin are hidden.
        /// </summary>
        public static readonly int[] STATE_SPIN_READY                       = new int[] {0, 2, 2, 0, 0, 0, 2, 2, 0, 0};

        public static readonly int[] STATE_CLICK_SPIN                       = new int[] {1, 2, 2, 1, 1, 1, 2, 2, 1, 1};

        public static readonly int[] STATE_ROLLING                          = new int[] {0, 2, 2, 1, 1, 1, 2, 2, 1, 1};

        public static readonly int[] STATE_REEL_STOPING                     = new int[] {1, 2, 2, 1, 1, 1, 2, 2, 1, 1};

        public static readonly int[] STATE_CALL_STOP                        = new int[] {1, 2, 2, 1, 1, 1, 2, 1, 1, 1};

        public static readonly int[] STATE_STOPED                           = new int[] {1, 2, 2, 1, 1, 1, 2, 1, 1, 1};


        public static readonly int[] STATE_LINE_PATTERN                     = new int[] {1, 2, 2, 1, 1, 1, 2, 1, 1, 1};
        public static readonly int[] STATE_SYMBOL_GREETING                  = new int[] {1, 2, 2, 1, 1, 1, 2, 1, 1, 1};
        public static readonly int[] STATE_YOU_WIN                          = new int[] {1, 2, 2, 1, 1, 1, 2, 1, 1, 1};
        public static readonly int[] STATE_PRIZE_BEGIN_ANIMATION            = new int[] {1, 2, 2, 1, 1, 1, 2, 1, 1, 1};
        public static readonly int[] STATE_BONUS_ENTRY                      = new int[] {1, 2, 2, 1, 1, 1, 2, 2, 1, 1};
        public static readonly int[] STATE_SHOW_INFO_PAGE                   = new int[] {1, 2, 2, 1, 1, 1, 2, 2, 1, 1};

        /// <summary>
        /// SetState applies this in place of the requested array during auto-play: only the
        /// auto-spin button is enabled, and spin, take and start are hidden.
        /// </summary>
        public static readonly int[] STATE_AUTO_PLAY_MODE                   = new int[] {2, 2, 2, 1, 1, 1, 0, 2, 1, 1};

        /// <summary>
        /// The click-to-start states enable only the start button; the play and ready states that
        /// follow show start disabled.
        /// </summary>
        public static readonly int[] STATE_FEVER_CLICL_TO_START             = new int[] {2, 2, 0, 1, 1, 1, 2, 2, 1, 1};
        public static readonly int[] STATE_FEVER_PLAY_MODE                  = new int[] {2, 2, 1, 1, 1, 1, 2, 2, 1, 1};
        public static readonly int[] STATE_FEVER_READY                      = new int[] {2, 2, 1, 1, 1, 1, 2, 2, 1, 1};

        public static readonly int[] STATE_BONUS3_CLICL_TO_START            = new int[] {2, 2, 0, 1, 1, 1, 2, 2, 1, 1};
        public static readonly int[] STATE_BONUS3_PLAY_MODE                 = new int[] {2, 2, 1, 1, 1, 1, 2, 2, 1, 1};
        public static readonly int[] STATE_BONUS3_READY                     = new int[] {2, 2, 1, 1, 1, 1, 2, 2, 1, 1};
        /// <summary>
        /// The wait-take states enable the take button, and they are the only states that do.
        /// </summary>
        public static readonly int[] STATE_BONUS3_WAIT_TAKE                 = new int[] {2, 0, 1, 1, 1, 1, 2, 2, 1, 1};

        public static readonly int[] STATE_BONUS2_CLICL_TO_START            = new int[] {2, 2, 0, 1, 1, 1, 2, 2, 1, 1};
        public static readonly int[] STATE_BONUS2_PLAY_MODE                 = new int[] {2, 2, 1, 1, 1, 1, 2, 2, 1, 1};
        public static readonly int[] STATE_BONUS2_READY                     = new int[] {2, 2, 1, 1, 1, 1, 2, 2, 1, 1};
        public static readonly int[] STATE_BONUS2_WAIT_TAKE                 = new int[] {2, 0, 1, 1, 1, 1, 2, 2, 1, 1};

        public static readonly int[] STATE_BONUS1_CLICL_TO_START            = new int[] {2, 2, 0, 1, 1, 1, 2, 2, 1, 1};
        public static readonly int[] STATE_BONUS1_PLAY_MODE                 = new int[] {2, 2, 1, 1, 1, 1, 2, 2, 1, 1};
        public static readonly int[] STATE_BONUS1_READY                     = new int[] {2, 2, 1, 1, 1, 1, 2, 2, 1, 1};
        public static readonly int[] STATE_BONUS1_WAIT_TAKE                 = new int[] {2, 0, 1, 1, 1, 1, 2, 2, 1, 1};

        void Update() {
        }

        public bool beTopBarMoneyRolling {
            get {
                return m_beTopBarMoneyRolling;
            }
        }

        public bool beSlotBarWinMoneyRolling {
            get {
                return m_beSlotBarWinMoneyRolling;
            }
        }

        /// <summary>
        /// With beNow, the top bar is updated at once and the rolling flag is cleared. Otherwise
        /// the flag stays raised until the bar's finish callback runs.
        /// </summary>
        public void AddTopBarMoney(int money, bool beNow = false) {
            if (beNow) {
                m_topBar.AddMoneyNow(money);
                m_beTopBarMoneyRolling = false;
            } else {
                m_topBar.AddMoney(money);
                m_beTopBarMoneyRolling = true;
            }
        }

        /// <summary>
        /// Handles the flag the same way as AddTopBarMoney, but sets an absolute amount instead of
        /// adding.
        /// </summary>
        public void SetTopBarMoney(int money, bool beNow = false) {
            if (beNow) {
                m_topBar.SetMoneyNow(money);
                m_beTopBarMoneyRolling = false;
            } else {
                m_topBar.SetMoney(money);
                m_beTopBarMoneyRolling = true;
            }
        }

        /// <summary>
        /// Follows the same pattern for the slot bar's win money; beSlotBarWinMoneyRolling stays
        /// true until _OnSlotBarWinMoneyRollingFinish runs.
        /// </summary>
        public void AddSlotBarWinMoney(int money, bool beNow = false) {
            if (beNow) {
                m_slotBar.AddWinMoneyNow(money);
                m_beSlotBarWinMoneyRolling = false;
            } else {
                m_slotBar.AddWinMoney(money);
                m_beSlotBarWinMoneyRolling = true;
            }
        }

        public void SetBetForce(int bet) {
            m_slotBar.SetBetForce(bet);
        }

        public void SetBetLevel(int[] level) {
            m_slotBar.SetBetLevel(level);
        }

        public void SetSpinState(IG_SlotBar.SpinState state) {
            m_slotBar.SetSpinState(state);
        }

        public void SetSlotBarWinMoney(int money, bool beNow = false) {
            if (beNow) {
                m_slotBar.SetWinMoneyNow(money);
                m_beSlotBarWinMoneyRolling = false;
            } else {
                m_slotBar.SetWinMoney(money);
                m_beSlotBarWinMoneyRolling = true;
            }
        }

        /// <summary>
        /// beEnableSpinNext comes straight from IG_SlotBar.SetMoney; this wrapper neither reads nor
        /// changes it and does not touch the rolling flags.
        /// </summary>
        public void SetSlotBarUserMoney(int money, out bool beEnableSpinNext, bool beIgnoreCheckBtn = false) {
            m_slotBar.SetMoney(money, out beEnableSpinNext, beIgnoreCheckBtn);
        }
        void _OnTopBarMOneyRollingFinish() {
            m_beTopBarMoneyRolling = false;
        }

        void _OnSlotBarWinMoneyRollingFinish() {
            m_beSlotBarWinMoneyRolling = false;
        }

        public int[] autoPlaySwitchedBtnState {
            get {
                return m_autoPlaySwitchedBtnState;
            }
        }

        /// <summary>
        /// The array must have no more entries than the 10 rows of m_setBtnStateFunc, since each
        /// index is looked up there.
        /// </summary>
        public void SetState(int[] StateArray) {
            // 如果处在自动游玩下, 调整状态到自动游玩的状态, 并且保存当前的状态
            if (SG_GameApp.instance.fsm.curStage == SG_GameApp.instance.mainGameStage && SG_GameApp.instance.mainGameStage.beAutoPlaying) {
                // The requested layout can be read back through autoPlaySwitchedBtnState.
                m_autoPlaySwitchedBtnState = StateArray;
                StateArray = BtnBarCtl.STATE_AUTO_PLAY_MODE;
            }

            for (int i = 0; i < StateArray.Length; i++) {
                int state = StateArray[i];
                System.Action<bool>[] btnStateFunc = m_setBtnStateFunc[i];
                System.Action<bool> disableFunc = btnStateFunc[0];
                System.Action<bool> enableFunc = btnStateFunc[1];
                // Worked case: STATE_SPIN_READY[1] is 2, so the take row gets
                // SetTakeBtnActive(false) and then SetTakeBtnDisable(true). For rows with a null
                // enable setter, hide and disable both end in the disable setter being called with
                // true, and any code outside 0 to 2 does nothing.
                switch (state) {
                    case 0: // enable
                        if (null != enableFunc)
                            enableFunc(true);
                        if (null != disableFunc)
                            disableFunc(false);
                        break;
                    case 1: // disable
                        if (null != enableFunc)
                            enableFunc(true);
                        if (null != disableFunc)
                            disableFunc(true);

                        break;
                    case 2: // hide
                        if (null != enableFunc)
                            enableFunc(false);
                        if (null != disableFunc)
                            disableFunc(true);

                        break;
                }
            }
        }

        /// <summary>
        /// Wires the click handlers: spin, take, start, auto spin and the positive/negative buttons
        /// go to the slot bar, and info and home go to the top bar.
        /// </summary>
        public void SetCallback(
            SpinBtnClickedCB spinCb,
            TakeBtnClickedCB takeCb,
            StartBtnClickedCB startCb,
            InfoBtnClickedCB infoCb,
            HomeBtnClickedCB homeCb,
            PositiveBtnClickedCB addCb,
            NegativeBtnClickedCB subCb,
            ChangeAutoSpinStateCB autoSpinCb) {

            m_slotBar.SetSpinBtnClickedCB(spinCb);
            m_slotBar.SetTakeBtnClickedCB(takeCb);
            m_slotBar.SetStartBtnClickedCB(startCb);
            m_slotBar.SetChangeAutoSpinStateCB(autoSpinCb);
            m_slotBar.SetPositiveBtnClickedCB(addCb);
            m_slotBar.SetNegativeBtnClickedCB(subCb);
            m_topBar.SetInfoBtnClickedCB(infoCb);
            m_topBar.SetHomeBtnClickedCB(homeCb);
        }
    }
}
