namespace DraraLio
{
    /// <summary>
    /// Maps each state array onto the slot bar and top bar buttons. Index i of a state array drives
    /// entry i of m_setBtnStateFunc, so both use the same ten-slot order.
    /// </summary>
    class BtnBarCtl
    {
        #region 按钮状态参数配置
        /// <summary>
        /// O shows the button and enables it. X shows it but disables it. H hides it and disables
        /// it.
        /// </summary>
        public const int O = 0;
        public const int X = 1;
        public const int H = 2;
        
        /// <summary>
        /// Each state array needs no more than ten entries. SetState indexes m_setBtnStateFunc by
        /// position.
        /// </summary>
        public static readonly int[] STATE_SPIN_READY = new int[]
        {
        O,//开始转动按钮
        H,//结果下的滚分
        H,//遮罩
        O,//资讯按钮
        O,//下注按钮
        O,//下注按钮
        H,//手动自动模式切换
        H,//unused
        O,//系统按钮
        O,//主页按钮
        };


        public static readonly int[] STATE_CLICK_SPIN = new int[]
        {
        X,//开始转动按钮
        H,//结果下的滚分
        H,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };

        public static readonly int[] STATE_ROLLING = new int[]
        {
        O,//开始转动按钮
        H,//结果下的滚分
        H,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };

        public static readonly int[] STATE_REEL_STOPING = new int[]
        {
        X,//开始转动按钮
        H,//结果下的滚分
        H,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };

        /// <summary>
        /// Slot 7 has two null setters, so its value (X or H) has no effect.
        /// </summary>
        public static readonly int[] STATE_CALL_STOP = new int[]
        {
        X,//开始转动按钮
        H,//结果下的滚分
        H,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        X,//unused
        X,//系统按钮
        X,//主页按钮
        };

        public static readonly int[] STATE_STOPED = new int[]
        {
        X,//开始转动按钮
        H,//结果下的滚分
        H,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        X,//unused
        X,//系统按钮
        X,//主页按钮
        };

        public static readonly int[] STATE_LINE_PATTERN = new int[]
        {
        X,//开始转动按钮
        H,//结果下的滚分
        H,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        X,//unused
        X,//系统按钮
        X,//主页按钮
        };

        public static readonly int[] STATE_SYMBOL_GREETING = new int[]
        {
        X,//开始转动按钮
        H,//结果下的滚分
        H,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        X,//unused
        X,//系统按钮
        X,//主页按钮
        };

        public static readonly int[] STATE_YOU_WIN = new int[]
        {
        X,//开始转动按钮
        H,//结果下的滚分
        H,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        X,//unused
        X,//系统按钮
        X,//主页按钮
        };

        public static readonly int[] STATE_PRIZE_BEGIN_ANIMATION = new int[]
        {
        X,//开始转动按钮
        H,//结果下的滚分
        H,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        X,//unused
        X,//系统按钮
        X,//主页按钮
        };

        public static readonly int[] STATE_BONUS_ENTRY = new int[]
        {
        X,//开始转动按钮
        H,//结果下的滚分
        H,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };

        public static readonly int[] STATE_SHOW_INFO_PAGE = new int[]
        {
        X,//开始转动按钮
        H,//结果下的滚分
        H,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };
        /// <summary>
        /// Only the result roll (take) button is enabled. The spin button is hidden.
        /// </summary>
        public static readonly int[] STATE_WAIT_TAKE = new int[]
        {
        H,//开始转动按钮
        O,//结果下的滚分
        X,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };
        public static readonly int[] STATE_TAKE_CLICK = new int[]
        {
        H,//开始转动按钮
        X,//结果下的滚分
        H,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };
        /// <summary>
        /// SetState substitutes this state while the main game is auto-playing. The toggle is the
        /// only enabled control.
        /// </summary>
        public static readonly int[] STATE_AUTO_PLAY_MODE = new int[]
        {
        H,//开始转动按钮
        H,//结果下的滚分
        H,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        O,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };

        /// <summary>
        /// The CLICL_TO_START states enable only the start button (mask slot). The WAIT_TAKE states
        /// enable only the take slot.
        /// </summary>
        public static readonly int[] STATE_FREE_CLICL_TO_START = new int[]
        {
        H,//开始转动按钮
        H,//结果下的滚分
        O,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };
        public static readonly int[] STATE_FREE_PLAY_MODE = new int[]
        {
        H,//开始转动按钮
        H,//结果下的滚分
        X,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮

        };
        public static readonly int[] STATE_FREE_READY = new int[]
        {
        H,//开始转动按钮
        H,//结果下的滚分
        X,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };
        public static readonly int[] STATE_FREE_WAIT_TAKE = new int[]
        {
        H,//开始转动按钮
        O,//结果下的滚分
        X,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };

        public static readonly int[] STATE_BONUS3_CLICL_TO_START = new int[]
        {
        H,//开始转动按钮
        H,//结果下的滚分
        O,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };
        public static readonly int[] STATE_BONUS3_PLAY_MODE = new int[]
        {
        H,//开始转动按钮
        H,//结果下的滚分
        X,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮

        };
        public static readonly int[] STATE_BONUS3_READY = new int[]
        {
        H,//开始转动按钮
        H,//结果下的滚分
        X,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };
        public static readonly int[] STATE_BONUS3_WAIT_TAKE = new int[]
        {
        H,//开始转动按钮
        O,//结果下的滚分
        X,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };

        public static readonly int[] STATE_BONUS2_CLICL_TO_START = new int[]
        {
        H,//开始转动按钮
        H,//结果下的滚分
        O,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };
        public static readonly int[] STATE_BONUS2_PLAY_MODE = new int[]
        {
        H,//开始转动按钮
        H,//结果下的滚分
        X,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮

        };
        public static readonly int[] STATE_BONUS2_READY = new int[]
        {
        H,//开始转动按钮
        H,//结果下的滚分
        X,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };
        public static readonly int[] STATE_BONUS2_WAIT_TAKE = new int[]
        {
        H,//开始转动按钮
        O,//结果下的滚分
        X,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };

        public static readonly int[] STATE_BONUS1_CLICL_TO_START = new int[]
        {
        H,//开始转动按钮
        H,//结果下的滚分
        O,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };
        public static readonly int[] STATE_BONUS1_PLAY_MODE = new int[]
        {
        H,//开始转动按钮
        H,//结果下的滚分
        X,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮

        };
        public static readonly int[] STATE_BONUS1_READY = new int[]
        {
        H,//开始转动按钮
        H,//结果下的滚分
        X,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };
        public static readonly int[] STATE_BONUS1_WAIT_TAKE = new int[]
        {
        H,//开始转动按钮
        O,//结果下的滚分
        X,//遮罩
        X,//资讯按钮
        X,//下注按钮
        X,//下注按钮
        H,//手动自动模式切换
        H,//unused
        X,//系统按钮
        X,//主页按钮
        };
        #endregion

        IG_SlotBar m_slotBar;
        IG_TopBar m_topBar;

        /// <summary>
        /// Per slot: [0] is the disable setter and [1] the show/active setter. A null entry means
        /// that part is skipped.
        /// </summary>
        System.Action<bool>[][] m_setBtnStateFunc;

        int[] m_autoPlaySwitchedBtnState;

        /// <summary>
        /// True while a bar animates money toward a target. The finish callbacks registered in the
        /// constructor set it back to false.
        /// </summary>
        bool m_beTopBarMoneyRolling = false;
        bool m_beSlotBarWinMoneyRolling = false;
        public bool beTopBarMoneyRolling
        {
            get
            {
                return m_beTopBarMoneyRolling;
            }
        }
        public bool beSlotBarWinMoneyRolling
        {
            get
            {
                return m_beSlotBarWinMoneyRolling;
            }
        }

        #region 对外API
        /// <summary>
        /// With beNow the amount is applied immediately and no rolling flag is raised. Otherwise
        /// the flag stays true until the top bar reports the roll finished.
        /// </summary>
        public void AddTopBarMoney(int money, bool beNow = false)    //添加到滚分条
        {
            if (beNow)
            {
                m_topBar.AddMoneyNow(money);
                m_beTopBarMoneyRolling = false;
            }
            else
            {
                m_topBar.AddMoney(money);
                m_beTopBarMoneyRolling = true;
            }
        }

        public void SetTopBarMoney(int money, bool beNow = false)
        {
            if (beNow)
            {
                m_topBar.SetMoneyNow(money);
                m_beTopBarMoneyRolling = false;
            }
            else
            {
                m_topBar.SetMoney(money);
                m_beTopBarMoneyRolling = true;
            }
        }

        public void AddSlotBarWinMoney(int money, bool beNow = false) //添加到滚分条
        {
            if (beNow)
            {
                m_slotBar.AddWinMoneyNow(money);
                m_beSlotBarWinMoneyRolling = false;
            }
            else
            {
                m_slotBar.AddWinMoney(money);
                m_beSlotBarWinMoneyRolling = true;
            }
        }

        public void SetBetForce(int bet)
        {
            m_slotBar.SetBetForce(bet);
        }

        public void SetBetLevel(int[] level)
        {
            m_slotBar.SetBetLevel(level);
        }

        public void SetSpinState(IG_SlotBar.SpinState state)
        {
            m_slotBar.SetSpinState(state);
        }
        /// <summary>
        /// The same rule as the top bar: beNow skips the roll and leaves the flag false.
        /// </summary>
        public void SetSlotBarWinMoney(int money, bool beNow = false)
        {
            if (beNow)
            {
                m_slotBar.SetWinMoneyNow(money);
                m_beSlotBarWinMoneyRolling = false;
            }
            else
            {
                m_slotBar.SetWinMoney(money);
                m_beSlotBarWinMoneyRolling = true;
            }
        }

        /// <summary>
        /// beEnableSpinNext is filled in by the slot bar.
        /// </summary>
        public void SetSlotBarUserMoney(int money, out bool beEnableSpinNext, bool beIgnoreCheckBtn = false)
        {
            m_slotBar.SetMoney(money, out beEnableSpinNext, beIgnoreCheckBtn);
        }

        void  _OnTopBarMOneyRollingFinish()
        {
            m_beTopBarMoneyRolling = false;
        }
        void _OnSlotBarWinMoneyRollingFinish()
        {
            m_beSlotBarWinMoneyRolling = false;
        }
        #endregion

        /// <summary>
        /// GameObject.Find returns null when no object has that name. Both bar prefabs must already
        /// be in the scene when this is constructed.
        /// </summary>
        public BtnBarCtl()
        {
            m_topBar = UnityEngine.GameObject.Find("IG_TopBarPrefab").GetComponent<IG_TopBar>();
            m_slotBar = UnityEngine.GameObject.Find("IG_SlotBarPrefab").GetComponent<IG_SlotBar>();

            // These callbacks are the only place the rolling flags are cleared after an animated
            // change.
            m_topBar.SetFinishRollingCB(_OnTopBarMOneyRollingFinish);
            m_slotBar.SetWinMoneyRollingCB(_OnSlotBarWinMoneyRollingFinish);

            // The row order must match the slot order of the STATE_ arrays. Both bet slots use the
            // same setter, and the system and home slots both use SetAllBtnsDisable.
            m_setBtnStateFunc = new System.Action<bool>[][]
            {
                new System.Action<bool>[]{ m_slotBar.SetSpinBtnDisable, 
                                            m_slotBar.SetSpinBtnActive,},//开始转动按钮

                 new System.Action<bool>[]{ m_slotBar.SetTakeBtnDisable, 
                                            m_slotBar.SetTakeBtnActive,},//结果下的滚分

                 new System.Action<bool>[]{ m_slotBar.SetStartBtnDisable,  
                                            m_slotBar.SetStartBtnActive,},//遮罩

                new System.Action<bool>[]{ m_topBar.SetInfoBtnDisable,  
                                            null,},//"资讯", 资讯按钮

                new System.Action<bool>[]{ m_slotBar.SetPositiveNegativeBtnsDisable,  
                                            null,},//下注

                new System.Action<bool>[]{ m_slotBar.SetPositiveNegativeBtnsDisable,  
                                            null,},//下注

                 new System.Action<bool>[]{ m_slotBar.SetAutoSpinBtnDisable,  
                                            m_slotBar.SetAutoSpinBtnActive,},//手动自动模式切换

                 new System.Action<bool>[]{ null,  
                                            null,},//unused

                 new System.Action<bool>[]{ m_topBar.SetAllBtnsDisable,  
                                            null,},//系统按钮

                 new System.Action<bool>[]{ m_topBar.SetAllBtnsDisable,  
                                            null,},//主页按钮
            };
        }

        #region 状态处理
        /// <summary>
        /// The state most recently requested while auto-play replaced it. It is not cleared when
        /// auto-play ends.
        /// </summary>
        public int[] autoPlaySwitchedBtnState
        {
            get
            {
                return m_autoPlaySwitchedBtnState;
            }
        }
        public void SetState(int[] StateArray, bool ignoreAutoPlay = false)
        {
            // When the main stage is auto-playing, the requested state is remembered and
            // STATE_AUTO_PLAY_MODE is applied instead. Pass ignoreAutoPlay to apply it as given.
            if (MG_GameApp.instance.fsm.curStage == MG_GameApp.instance.mainGameStage && 
                MG_GameApp.instance.mainGameStage.beAutoPlaying && !ignoreAutoPlay)
            {
                m_autoPlaySwitchedBtnState = StateArray;
                StateArray = STATE_AUTO_PLAY_MODE;
            }

            for (int i = 0; i < StateArray.Length; i++)
            {
                int state = StateArray[i];
                System.Action<bool>[] funcs = m_setBtnStateFunc[i];
                var acSetInvisble = funcs[0];
                var acSwitchState = funcs[1];
                // Values other than O, X and H fall through the switch and leave that button
                // unchanged.
                switch (state)
                {
                    case O:
                        // For slots whose show setter is null, O and X differ only in the disable
                        // flag. H then behaves like X.
                        if (acSwitchState != null)
                        {
                            acSwitchState(true);
                        }
                        if (acSetInvisble != null)
                        {
                            acSetInvisble(false);
                        }
                        break;
                    case X:
                        if (acSwitchState != null)
                        {
                            acSwitchState(true);
                        }
                        if (acSetInvisble != null)
                        {
                            acSetInvisble(true);
                        }
                        break;
                    case H:
                        if (acSwitchState != null)
                        {
                            acSwitchState(false);
                        }
                        if (acSetInvisble != null)
                        {
                            acSetInvisble(true);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 设置各种按钮的回调
        /// </summary>
        public void SetCallback(
            SpinBtnClickedCB spinCb,
            TakeBtnClickedCB takeCb,
            StartBtnClickedCB startCb,
            InfoBtnClickedCB infoCb,
            HomeBtnClickedCB homeCb,
            PositiveBtnClickedCB addCb,
            NegativeBtnClickedCB subCb,
            ChangeAutoSpinStateCB autoSpinCb
            )
        {
            m_slotBar.SetSpinBtnClickedCB(spinCb);
            m_slotBar.SetTakeBtnClickedCB(takeCb);
            m_slotBar.SetStartBtnClickedCB(startCb);
            m_slotBar.SetChangeAutoSpinStateCB(autoSpinCb);

            m_slotBar.SetPositiveBtnClickedCB(addCb);
            m_slotBar.SetNegativeBtnClickedCB(subCb);

            m_topBar.SetInfoBtnClickedCB(infoCb);
            m_topBar.SetHomeBtnClickedCB(homeCb);
        }
        #endregion
    }
}
