/*
 * Runs a kitchen bonus round in which the player picks covered disks one at a time, and each pick
 * is resolved by the server. The constructor finds the scene objects, wraps each disk and builds
 * two ProcessChains. Start wires the button bar, restores recovery data if needed and starts the
 * main chain: entry animation, start, turns, win display, then a return to the main stage. During
 * the turn step a sub chain handles one pick: focus cycles until a pick is made, command 31 is
 * sent, the ack is awaited, the oven opens after a random delay, and the prize is played and
 * credited before command 32 is sent. The head of m_selectList is always the current pick. Every
 * callback re-checks both chains' states, so late timers and animation callbacks from an earlier
 * step do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Bralefen.Common;


namespace SeasonsGreetings
{
    /// <summary>
    /// 廚房Bonus關卡
    /// </summary>
    public class BonusKitchenStage : BaseStage
    {
        //--------------------------------------------------------------------
        #region 變數
        /// <summary>
        /// BonusKitchen總物件
        /// </summary>
        private GameObject m_src;
        /// <summary>
        /// 廚房內物件list
        /// </summary>
        private List<KitchenDisk> m_bonus3Disk;
        /// <summary>
        /// 贏取倍率盤OBJ
        /// </summary>
        private KitchenOdds m_bonus3OddsTable;
        /// <summary>
        /// 烤箱OBJ
        /// </summary>
        private KitchenOven m_bonus3Oven;
        /// <summary>
        /// 選中的盤子順序List
        /// </summary>
        private List<int> m_selectList;
        /// <summary>
        /// 如果這一輪選擇過1個,設置成True
        /// </summary>
        private bool m_beThisTurnSelected;
        /// <summary>
        /// 當選擇動畫結束後,此標籤設置為True,reels就不轉了
        /// </summary>
        private bool m_beSelectLidOver;
        /// <summary>
        /// 流程控制
        /// </summary>
        private ProcessChain m_state;
        /// <summary>
        /// 子流程控制(一輪選1個內的流程)
        /// </summary>
        private ProcessChain m_subState;
        /// <summary>
        /// 所有煎盤依附到的底版GO
        /// </summary>
        private GoAdaptor m_diskPanel;
        /// <summary>
        /// DiskPanel移動曲線
        /// </summary>
        private TweenLine m_changeDiskTw;
        /// <summary>
        /// diskPanle起位置
        /// </summary>
        private float m_originalPanelDiskPosX;
        #endregion
        //--------------------------------------------------------------------
        #region 一般public函式
        /// <summary>
        /// 建構
        /// </summary>
        public BonusKitchenStage()
        {
            //------BonusStageOBJ
            this.m_src = GameObject.Find("Panel90_Bonus3");
            // Holds disk indices in cycling order; element 0 is the disk that is focused now and
            // the one that gets sent to the server.
            this.m_selectList = new List<int>();
            //------當前控制的BonusStageOBJ
            this.m_diskPanel = new GoAdaptor(m_src.transform.FindChild("DiskPanel").gameObject);
            // The panel's starting X is kept so the swap slide can move it exactly 1500 units left
            // and back to the same spot.
            this.m_originalPanelDiskPosX = this.m_diskPanel.x;
            // Disks are found by a name prefix and then sorted with the X comparer, so an index
            // into m_bonus3Disk names a screen position and not an order in the hierarchy.
            GameObject[] diskUIs = Utility.FindChildsStartWithName(m_diskPanel.gameObject, "Disk");
            Array.Sort<UnityEngine.GameObject>(diskUIs, Utility.SortGameObjectByX);
            this.m_bonus3Disk = new List<KitchenDisk>();
            for (int i = 0; i < diskUIs.Length; ++i)
            {
                // The index is a fresh local for each iteration, so every disk's click
                // handler captures its own value of i rather than the shared loop variable.
                int index = i;
                // Each disk reports clicks to _OnDiskClick with its own list index, which is the
                // same value that m_selectList stores.
                this.m_bonus3Disk.Add(new KitchenDisk(diskUIs[i], () => this._OnDiskClick(index)));
            }
            // One tween line is reused for both the slide out and the slide in; it is Reset before
            // each use and only advanced from Update.
            m_changeDiskTw = new TweenLine(false);
            //------獎盤面UI
            this.m_bonus3OddsTable = new KitchenOdds();
            //------烤箱物件
            this.m_bonus3Oven = new KitchenOven();
            //------流程
            this.m_state = new ProcessChain();
            // Next walks these steps in the listed order, so DO_WAIT_TURN_FINISH is followed by
            // DO_WAIT_YOU_WIN_END.
            this.m_state.Initialize(DO_WAIT_BONUS_ENTER_END,
                                    DO_WAIT_CLICK_TO_START,
                                    DO_WAIT_TURN_FINISH,
                                    DO_WAIT_YOU_WIN_END);
            this.m_subState = new ProcessChain();
            // The sub chain runs one pick: select, server ack, oven open, prize. It only acts
            // while the main chain is in DO_WAIT_TURN_FINISH.
            this.m_subState.Initialize(SUB_DO_WAIT_SELECT,
                                       SUB_DO_WAIT_CMD_ACK,
                                       SUB_DO_WAIT_OVEN_OPEN,
                                       SUB_DO_WAIT_PRIZE_PLAY_FINISH);
            //------結束前收尾
            m_src.SetActive(false);
        }

        /// <summary>
        /// 是否為斷線恢復進入廚房Bonus
        /// </summary>
        private bool beRecover
        {
            get
            {
                // This is read fresh on every access. DO_WAIT_TURN_FINISH overwrites it with -1,
                // so the recovery branches apply only until the first turn starts.
                int recoverState = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverState;
                // Recovery mode is keyed only on the stored state equalling 5.
                return (recoverState == 5);
            }
        }

        /// <summary>
        /// (state)得到bonus通知,一直等到動畫播完會跳下一個流程
        /// </summary>
        private void DO_WAIT_BONUS_ENTER_END()
        {
            // State判斷,防止流程亂跑
            if (this.m_state.state != DO_WAIT_BONUS_ENTER_END)
                return;
            SGGameLog.Log("Bonus3 -- DO_WAIT_BONUS_ENTER_END");
            
            // 顯示進場特效
            if (beRecover)
            {
                // On recovery the entry animation is skipped: the win panel is hidden and the
                // finish handler is called at once, while the state is still
                // DO_WAIT_BONUS_ENTER_END.
                SG_GameApp.instance.mainGameStage.youWin.Show(false);
                _OnBonusEnterPlayFinish();
            }
            else
            {
                SG_GameApp.instance.mainGameStage.bonusEntry.Show(true);
                // The finish callback runs after the animation, and its own state guard drops it
                // if the flow has moved on by then.
                SG_GameApp.instance.mainGameStage.bonusEntry.Play(_OnBonusEnterPlayFinish);
            }
        }

        /// <summary>
        /// (state)bonus過場場完成
        /// </summary>
        private void _OnBonusEnterPlayFinish()
        {
            // Both the recovery path and the entry animation land here, and only the entry state
            // is allowed to build the disks.
            if (this.m_state.state != DO_WAIT_BONUS_ENTER_END)
                return;
            // State判斷,防止流程亂跑
            if (beRecover)
            {
                // 解碼出來的數值沒有0表示後端沒有給,需要補上
                if (!SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusKitchen.m_bonusKitchenItem.Contains(0))
                {
                    // When the recovered list has no zero at all, every entry is overwritten with
                    // zero, so every disk then counts as still selectable.
                    for (int j = 0; j < SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusKitchen.m_bonusKitchenItem.Count; j++)
                    {
                        SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusKitchen.m_bonusKitchenItem[j] = 0;
                    }
                }
                // 設置disk選擇順序的list
                this.m_selectList.Clear();
                // Disks are indexed by item position, so the disk list has to be at least as long
                // as the recovered item list.
                for (int i = 0; i < SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusKitchen.m_bonusKitchenItem.Count; ++i)
                {
                    // Each disk is shown with the food it recovered; a zero entry means the disk
                    // has not been picked yet.
                    this.m_bonus3Disk[i].Show(true);
                    this.m_bonus3Disk[i].SetFood(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusKitchen.m_bonusKitchenItem[i]);
                }
                this.m_selectList.Clear();
                // Only unpicked disks go back into the cycle, kept in the fixed order 3,0,2,4,1.
                // For example, items [5,0,7,0,0] give [3,4,1]. This loop reads positions up to 4,
                // so at least five items are needed.
                List<int> selectPosFormLeftToRight = new List<int>() { 3, 0, 2, 4, 1 };
                for (int i = 0; i < selectPosFormLeftToRight.Count; ++i)
                {
                    // A zero item marks a disk that can still be chosen.
                    if (SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusKitchen.m_bonusKitchenItem[selectPosFormLeftToRight[i]] == 0)
                    {
                        this.m_selectList.Add(selectPosFormLeftToRight[i]);
                    }
                }
                // 盤面獎盤重新對盤
                this.m_bonus3OddsTable.ReBindingOdds();
                // 顯示BonusStageOBJ
                this.m_src.SetActive(true);
                // Recovery opens the oven and calls _OnTransFinish directly, skipping the
                // transition and its mid-way callback.
                this.m_bonus3Oven.ReadyWithOpen();
                this._OnTransFinish();
            }
            else
            {
                // 煎盤初始化
                foreach (KitchenDisk disk in this.m_bonus3Disk)
                {
                    disk.Show(true);
                    // Food 0 resets every disk to the empty look before a fresh round.
                    disk.SetFood(0);
                }
                // 設置disk選擇順序的list
                this.m_selectList.Clear();
                // A fresh round cycles through all five disks starting from this order.
                this.m_selectList.AddRange(new int[] { 3, 0, 2, 4, 1 });
                // 隱藏BonusStageOBJ
                this.m_src.SetActive(false);
                // 播放轉場
                SG_GameApp.instance.mainGameStage.bonusTransEntry.Show(true);
                // The first callback fires when the kitchen should appear mid-transition, and the
                // second fires when the transition ends and moves the main chain on.
                SG_GameApp.instance.mainGameStage.bonusTransEntry.Play(_OnTransInCb, _OnTransFinish);
            }
        }

        /// <summary>
        /// 轉場出現廚房時,呼叫的函數
        /// </summary>
        private void _OnTransInCb()
        {
            // State判斷,防止流程亂跑
            if (this.m_state.state != DO_WAIT_BONUS_ENTER_END)
                return;
            // 顯示BonusStageOBJ
            this.m_src.SetActive(true);
            // The kitchen object is made active first, so it is already visible when the entry
            // overlay and the main layer are hidden.
            SG_GameApp.instance.mainGameStage.bonusEntry.Show(false);
            // 顯示3分盤BonusUI
            SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS3_READY);
            // 隱藏主介面
            SG_GameApp.instance.ShowMainLayer(false);
        }

        /// <summary>
        /// (state)轉場完成,進到"點下開始按鈕"這個狀態
        /// </summary>
        private void _OnTransFinish()
        {
            // State判斷,防止流程亂跑
            if (this.m_state.state != DO_WAIT_BONUS_ENTER_END)
                return;
            // 跳到下個Stage之點下開始按鈕
            this.m_state.Next();
        }

        /// <summary>
        /// (state)等點下開始按鈕,接著會進到下一個流程
        /// </summary>
        private void DO_WAIT_CLICK_TO_START()
        {
            // State判斷,防止流程亂跑
            if (this.m_state.state != DO_WAIT_CLICK_TO_START)
                return;
            // The background loop starts before the automatic advance is scheduled.
            SGGameLog.Log("Bonus3 -- DO_WAIT_CLICK_TO_START");
            // 播放音樂
            SoundPlayer.Play(Sound.instance.SD_29Bonus, true);
            // 尋求跳下個流程的時機(0.2秒後或按下開始)
            Call.instance.AddTimeUpdate(_delay_status =>
            {
                // The same handler is the start button's callback from Start. Whichever comes
                // first advances the chain, and the state guard turns the other into a no-op.
                this._OnStartBtnClick();
            }, 1, 200);
        }

        /// <summary>
        /// (state)按下開始,進到下一個狀態
        /// </summary>
        private void _OnStartBtnClick()
        {
            // State判斷,防止流程亂跑
            if (this.m_state.state != DO_WAIT_CLICK_TO_START)
                return;
            // Moves on to DO_WAIT_TURN_FINISH, which starts the sub chain.
            this.m_state.Next();
        }

        /// <summary>
        /// (state)Bonus3廚房旋轉主要控制state
        /// </summary>
        private void DO_WAIT_TURN_FINISH()
        {
            // State判斷,防止流程亂跑
            if (this.m_state.state != DO_WAIT_TURN_FINISH)
                return;
            // The sub chain is restarted here, and this step is entered once per bonus; later
            // picks go on inside the sub chain.
            SGGameLog.Log("Bonus3 -- DO_WAIT_TURN_FINISH");
            if (beRecover)
            {
                // Clearing the recovery state makes beRecover false from here on, so later picks
                // follow the normal path.
                SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverState = -1;
            }
            this.m_subState.Reset();
            // The sub chain is reset before Start, so a pick always begins at SUB_DO_WAIT_SELECT.
            this.m_subState.Start();
        }

        /// <summary>
        /// (state)Bonus3廚房結束,顯示WinUI,進到下一個狀態
        /// </summary>
        private void DO_WAIT_YOU_WIN_END()
        {
            // State判斷,防止流程亂跑
            if (this.m_state.state != DO_WAIT_YOU_WIN_END)
                return;
            // The win display is delayed 1400 by a one-shot timer, and the timer callback checks
            // the state again.
            SGGameLog.Log("Bonus3 -- DO_WAIT_YOU_WIN_END");
            // 延遲播放你贏了
            Call.instance.AddTimeUpdate(_delayPlayYouWin, 1, 1400);
        }

        /// <summary>
        /// (state)播放結算的音樂動畫
        /// </summary>
        /// <param name="item"></param>
        private void _delayPlayYouWin(ICallItem item)
        {
            // State判斷,防止流程亂跑
            if (this.m_state.state != DO_WAIT_YOU_WIN_END)
                return;
            // 隱藏烤箱選項
            this.m_bonus3Oven.HideItemWin();
            // 獎金播給玩家
            SG_GameApp.instance.mainGameStage.totalWin = SG_GameApp.instance.m_cmdBonusKitchenSpinAck.m_totalWin;
            // The bonus music is stopped before the win loop plays, so the two tracks do not
            // overlap.
            SoundPlayer.StopMusic();
            SoundPlayer.Play(Sound.instance.SD_36Win, true);
            SG_GameApp.instance.mainGameStage.youWin.Show(true);
            SG_GameApp.instance.mainGameStage.youWin.Ready();
            // When the win animation ends, the button bar switches to its take-win state, and the
            // take button then triggers _OnTakeBtnClick.
            SG_GameApp.instance.mainGameStage.youWin.Play(_OnYouWinPlayFinish);
        }

        /// <summary>
        /// bonus獎金動畫完成
        /// </summary>
        private void _OnYouWinPlayFinish()
        {
            // State判斷,防止流程亂跑
            if (this.m_state.state != DO_WAIT_YOU_WIN_END)
                return;
            // ui控制顯示轉為獎金面板
            SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS3_WAIT_TAKE);
        }

        /// <summary>
        /// (state)拿錢-進下個流程
        /// </summary>
        private void _OnTakeBtnClick()
        {
            // State判斷,防止流程亂跑
            if (this.m_state.state != DO_WAIT_YOU_WIN_END)
                return;
            // Taking the win clears the slot bar's win amount and goes straight back to the main
            // stage.
            SoundPlayer.StopMusic();
            SG_GameApp.instance.btnBarCtl.SetSlotBarWinMoney(0, true);
            this._OnBackToMainStageFinish();
        }

        /// <summary>
        /// (state)回到主遊戲轉輪畫面
        /// </summary>
        private void _OnBackToMainStageFinish()
        {
            // State判斷,防止流程亂跑
            if (this.m_state.state != DO_WAIT_YOU_WIN_END)
                return;
            // 隱藏You Win
            SG_GameApp.instance.mainGameStage.youWin.Show(false);
            // 清除中獎特效
            foreach (SlotCtl slot in SG_GameApp.instance.mainGameStage.m_slotMgt.slotCtls)
            {
                // Leftover highlight effects and frames from the main game's triggering spin are
                // cleared before that stage comes back.
                slot.ClearAllEffect();
            }
            foreach (FrameCtl frame in SG_GameApp.instance.mainGameStage.m_frames)
            {
                frame.gameObject.SetActive(false);
            }
            //  隱藏BonusStageOBJ
            this.m_src.SetActive(false);
            // 切換回主遊戲
            SG_GameApp.instance.fsm.ChangeStage(SG_GameApp.instance.mainGameStage);
        }
        #endregion
        //--------------------------------------------------------------------
        #region 子(DO_WAIT_TURN_FINISH)控制流程
        /// <summary>
        /// (subState)使用者手動操作,跳轉DO_WAIT_CMD_ACK
        /// </summary>
        private void SUB_DO_WAIT_SELECT()
        {
            // Both chains must match; otherwise a sub step left over from an earlier bonus could
            // run outside the turn step.
            if (this.m_subState.state != SUB_DO_WAIT_SELECT ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            SGGameLog.Log("Bonus3 -- SUB_DO_WAIT_SELECT");
            // The per-pick flags are cleared, so a new pick accepts clicks and focus moves again.
            this.m_beThisTurnSelected = false;
            this.m_beSelectLidOver = false;
            // 烤箱先開唄
            this.m_bonus3Oven.ReadyWithOpen();
            // disk設定為不可點
            foreach (KitchenDisk dish in this.m_bonus3Disk)
            {
                // Every disk is disabled first, and then only the disks still in m_selectList are
                // enabled below.
                dish.enableBtn = false;
            }
            // 設定Action按鈕
            SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS3_PLAY_MODE);
            //  搜尋流程控制-每1秒移動1次
            if (this.m_selectList.Count > 1)
            {
                // The first rotation runs at once so a disk is focused without waiting. For
                // example, [3,0,2,4,1] becomes [0,2,4,1,3], which focuses disk 0. Removing any
                // earlier registration before adding the repeating timer keeps only one timer
                // moving the focus.
                this._OnAutoSelectPosMove(null);
                Call.instance.Remove(_OnAutoSelectPosMove);
                Call.instance.AddTimeUpdate(_OnAutoSelectPosMove, 0, 1000);
                foreach (int diskIndex in this.m_selectList)
                {
                    // Only the remaining disks get a working button and an arrow, so
                    // already-picked disks cannot be clicked.
                    this.m_bonus3Disk[diskIndex].enableBtn = true;
                    this.m_bonus3Disk[diskIndex].PlayArrowEffect(true);
                }
            }
            else if (this.m_selectList.Count == 1)
            {
                //  搜尋流程控制-|1秒
                Call.instance.AddTimeUpdate(_OnItemSelected, 1, 1000);
            }
        }

        /// <summary>
        /// 每1秒跑1次選鍋移動,sub state在SUB_DO_WAIT_SELECT時才會執行
        /// </summary>
        private void _OnAutoSelectPosMove(ICallItem item)
        {
            // 判定是不是這個state,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_SELECT ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            // An empty list has no head to rotate.
            if (this.m_selectList.Count == 0)
            {
                return;
            }
            // Once a pick is made, the repeating timer keeps firing but no longer moves the focus.
            if (this.m_beThisTurnSelected)
            {
                return;
            }
            //  自動移動時設定為True
            bool beAuto = true;
            if (item != null && item.args != null)
            {
                beAuto = (bool)item.args;
            }
            // While this flag is set, the repeating timer removes itself on its next tick.
            if (this.m_beSelectLidOver)
            {
                Call.instance.Remove(_OnAutoSelectPosMove);
                return;
            }
            // 左到右移位1個位置
            this.m_selectList.Add(this.m_selectList[0]);
            this.m_selectList.RemoveAt(0);
            foreach (int i in this.m_selectList)
            {
                // All remaining lids are unfocused, and then only the new head is focused, so
                // exactly one lid is lit.
                this.m_bonus3Disk[i].SetLidFocus(false);
            }
            // The disk focused now is always the one at index 0.
            this.m_bonus3Disk[this.m_selectList[0]].SetLidFocus(true);
        }

        /// <summary>
        /// 點選盤子,將該盤移到選擇順序最前方後選定
        /// </summary>
        private void _OnDiskClick(int indexOfDisk)
        {
            // 判定是不是這個state,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_SELECT ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            if (this.m_beThisTurnSelected)
            {
                return;
            }
            // The list is rotated so the clicked disk becomes the head while the cyclic order is
            // kept. For example, in [0,2,4,1,3] a click on disk 4 finds index 2. Appending
            // elements 0 and 1 gives [0,2,4,1,3,0,2], and removing indices 1 then 0 gives
            // [4,1,3,0,2].
            int selectedPosIndex = this.m_selectList.IndexOf(indexOfDisk);
            // An index of 0 needs no rotation. An index of -1 leaves the order unchanged, so the
            // disk already at the head is picked.
            if (selectedPosIndex > 0)
            {
                // 左移幾個就置幾次放入後方
                for (int i = 0; i < selectedPosIndex; ++i)
                {
                    // The leading elements are copied to the tail before any removal, so indices 0
                    // to selectedPosIndex-1 still point at the originals.
                    this.m_selectList.Add(this.m_selectList[i]);
                }
                // 置入後方後,移除到裡面左移個次序
                for (int i = selectedPosIndex - 1; i >= 0; --i)
                {
                    // Removing from the highest index down keeps the lower indices valid while
                    // elements are deleted.
                    this.m_selectList.RemoveAt(i);
                }
            }
            // After the click the pick goes through the stop path, the same as the stop action.
            this.OnStopBtnClick();
        }

        /// <summary>
        /// 手動點選,直接選現在選到的項目
        /// </summary>
        private void OnStopBtnClick()
        {
            // 判定是不是這個state,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_SELECT ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;

            // The focus timer is removed before the already-selected check, so the cycling stops
            // even when a second click is ignored.
            Call.instance.Remove(_OnAutoSelectPosMove);

            if (this.m_beThisTurnSelected)
            {
                return;
            }
            this._OnItemSelected(null);
        }

        /// <summary>
        /// Disk選定食物盤後,播放翻鍋子的動畫
        /// </summary>
        private void _OnItemSelected(ICallItem item)
        {
            // state判斷,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_SELECT ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            // From here on this flag blocks more clicks, stop calls and focus moves until the next
            // SUB_DO_WAIT_SELECT.
            this.m_beThisTurnSelected = true;
            //  disk設定為不可點
            foreach (KitchenDisk dish in this.m_bonus3Disk)
            {
                dish.enableBtn = false;
                // All buttons and arrows are turned off, so no disk reacts while the pick
                // animates.
                dish.PlayArrowEffect(false);
            }
            foreach (int i in this.m_selectList)
            {
                this.m_bonus3Disk[i].SetLidFocus(false);
            }
            // The head is the chosen disk; its lid flash leads on to the oven animation.
            this.m_bonus3Disk[this.m_selectList[0]].LidSelectedFlash(_OnFlashSelectedItemFinish);
        }

        /// <summary>
        /// Disk選定食物盤後,播放翻鍋子的動畫完成
        /// </summary>
        private void _OnFlashSelectedItemFinish()
        {
            // 判定是不是這個state,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_SELECT ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;

            // The chosen disk is hidden while its food is shown going into the closing oven.
            this.m_bonus3Disk[this.m_selectList[0]].Show(false);
            // When the oven has closed, the sub chain moves to SUB_DO_WAIT_CMD_ACK, which sends
            // the request.
            this.m_bonus3Oven.PlayClose(_OnPutFoodInOvenFinish);
        }

        /// <summary>
        /// Disk選定食物盤後,播放把鍋子放到烤箱動畫完成
        /// 進到下一個流程(SUB_DO_WAIT_CMD_ACK)
        /// </summary>
        private void _OnPutFoodInOvenFinish()
        {
            // state判斷,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_SELECT ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            this.m_subState.Next();
        }
        #endregion
        //--------------------------------------------------------------------
        #region 子(DO_WAIT_TURN_FINISH)控制流程
        /// <summary>
        /// (subState)等後端封包
        /// </summary>
        private void SUB_DO_WAIT_CMD_ACK()
        {
            // 判定是不是這個state,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_CMD_ACK ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            // The request carries only the head disk's index, which at 0..4 fits the byte field.
            SGGameLog.Log("Bonus3 -- SUB_DO_WAIT_CMD_ACK");
            // 依照玩家選定的位子,傳送封包
            CMD_BonusKitchenSpinReq cmd = new CMD_BonusKitchenSpinReq();
            // 使用者選中的物件index
            cmd.m_selectIndex = (byte)Convert.ToByte(this.m_selectList[0]);
            // The reply arrives through OnCommand case 31 and is handled by _OnCmdAck.
            SGCmdSender.instance.SendCommand((byte)31, cmd);
        }

        /// <summary>
        /// 伺服器拉回來的封包
        /// </summary>
        private void _OnCmdAck(Command cmd)
        {
            // An ack that arrives outside SUB_DO_WAIT_CMD_ACK is dropped and never stored.
            if (this.m_subState.state != SUB_DO_WAIT_CMD_ACK ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            // 得到封包
            CMD_BonusKitchenSpinAck ack = new CMD_BonusKitchenSpinAck();
            ack.Unserialize(cmd);
            // The stored ack is read later for the food shown, the item win, the end flag and the
            // final total win.
            SGGameLog.Log(" -- recv bonus3 spin ack, data: " + TraceLog.toStr(ack));
            // 記憶體存封包
            SG_GameApp.instance.m_cmdBonusKitchenSpinAck = ack;
            // 得到封包,下一個子流程
            this.m_subState.Next();
        }

        /// <summary>
        /// (subState)開烤箱(如果是第一個應該先開烤箱再說)
        /// </summary>
        private void SUB_DO_WAIT_OVEN_OPEN()
        {
            // This log is written before the state check, so it appears even when the step does
            // nothing.
            SGGameLog.Log("Bonus3 -- SUB_DO_WAIT_OVEN_OPEN");
            // 判定是不是這個state,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_OVEN_OPEN ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            // 0.5~3.0秒後開烤箱
            double intervalTime = Rnd.Next() * 2.5 + 0.5;
            Call.instance.AddTimeUpdate(_DelayWorkingFinish, 1, Convert.ToInt32(intervalTime * 1000));
        }

        /// <summary>
        /// 結束當作開烤箱動畫
        /// </summary>
        private void _DelayWorkingFinish(ICallItem item)
        {
            // state判斷,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_OVEN_OPEN ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            //  蓋子打開(播放烤箱內的物件,動畫)
            this.m_bonus3Oven.PlayOpen(_OnOvenOpenFinish);
        }

        /// <summary>
        /// 烤箱開門動畫結束,以後進下個狀態
        /// </summary>
        private void _OnOvenOpenFinish()
        {
            // state判斷,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_OVEN_OPEN ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            // With the oven open, the prize sub step plays the odds table.
            this.m_subState.Next();
        }

        /// <summary>
        /// (subState)刷新煎盤
        /// </summary>
        private void SUB_DO_WAIT_PRIZE_PLAY_FINISH()
        {
            // 判定是不是這個state,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_PRIZE_PLAY_FINISH)
                return;
            // The first guard checks only the sub chain and the second checks both chains, so both
            // must pass before the odds table plays.
            SGGameLog.Log("Bonus3 -- SUB_DO_WAIT_PRIZE_PLAY_FINISH");
            // 判定是不是這個state,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_PRIZE_PLAY_FINISH ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            // 強制搖獎
            this.m_bonus3OddsTable.Play(_DelayAddMoney);
        }

        /// <summary>
        /// 盤面動畫結束,這次開出的獎金點到PlayerBar上
        /// </summary>
        private void _DelayAddMoney()
        {
            // 判定是不是這個state,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_PRIZE_PLAY_FINISH)
                return;
            // The item win from the stored ack is added to both the top bar and the slot bar.
            SG_GameApp.instance.btnBarCtl.AddTopBarMoney(SG_GameApp.instance.m_cmdBonusKitchenSpinAck.m_itemWin, false);
            SG_GameApp.instance.btnBarCtl.AddSlotBarWinMoney(SG_GameApp.instance.m_cmdBonusKitchenSpinAck.m_itemWin, false);
            // A result item of 6 moves on after 100 instead of 2000.
            if (SG_GameApp.instance.m_cmdBonusKitchenSpinAck.m_resultItem == 6)
            {
                Call.instance.AddTimeUpdate(_delayStatus => _OnPlayPrizeFinish(), 1, 100);
            }
            else
            {
                Call.instance.AddTimeUpdate(_delayStatus => _OnPlayPrizeFinish(), 1, 2000);
            }
        }

        /// <summary>
        /// 開獎結束後執行
        /// 此時SUB_DO_WAIT_PRIZE_PLAY_FINISH已結束
        /// </summary>
        private void _OnPlayPrizeFinish()
        {
            // The settle command is sent first, and then the ack's end flag decides whether the
            // bonus ends, the disks are swapped, or another pick starts.
            SGGameLog.Log("Bonus3 -- _OnPlayPrizeFinish");
            // 判定是不是這個state,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_PRIZE_PLAY_FINISH ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            // 回應給伺服器,開獎結束
            SGCmdSender.instance.SendCommand((byte)32, null);
            // 後端判定結束,直接進下個流程
            if (SG_GameApp.instance.m_cmdBonusKitchenSpinAck.m_beEnd)
            {
                // On the end path the picked head is dropped, the sub chain is reset, and the main
                // chain moves to DO_WAIT_YOU_WIN_END. The reset sub state makes every pending sub
                // callback a no-op.
                this.m_selectList.RemoveAt(0);
                this.m_subState.Reset();
                this.m_state.Next();
            }
            else
            {
                //  只剩一個直接將那一格亮燈
                if (this.m_selectList.Count == 1)
                {
                    // The last disk of this set is shown with the food it won, and every disk is
                    // undarkened before the list is emptied for the swap.
                    this.m_bonus3Disk[this.m_selectList[0]].Show(true);
                    this.m_bonus3Disk[this.m_selectList[0]].SetFood(SG_GameApp.instance.m_cmdBonusKitchenSpinAck.m_resultItem);
                    this.m_bonus3Oven.ReadyWithOpen();
                    foreach (KitchenDisk dish in this.m_bonus3Disk)
                    {
                        dish.SetDark(false);
                    }
                    // The list stays empty until _OnDiskChangeFinish fills it again, and any
                    // selection callback in that gap returns early.
                    this.m_selectList.Clear();
                    // 切換盤子
                    Call.instance.AddTimeUpdate(_DelayChangeDisk, 1, 500);
                }
                else
                {
                    // The won food is shown on the picked disk, and that disk is then removed from
                    // the cycle so the next pick only sees the rest.
                    this.m_bonus3Disk[this.m_selectList[0]].Show(true);
                    this.m_bonus3Disk[this.m_selectList[0]].SetFood(SG_GameApp.instance.m_cmdBonusKitchenSpinAck.m_resultItem);
                    this.m_bonus3Disk[this.m_selectList[0]].SetDark(false);
                    this.m_bonus3Oven.ReadyWithOpen();
                    // 移除當前的list值
                    this.m_selectList.RemoveAt(0);
                    // After 500 the sub chain advances from its last step to begin the next pick
                    // with the shorter list.
                    Call.instance.AddTimeUpdate(item =>
                    {
                        this.m_subState.Next();
                    }, 1, 500);
                }
            }
        }

        /// <summary>
        /// 切換Disk,x軸向左退
        /// </summary>
        private void _DelayChangeDisk(ICallItem item)
        {
            // The panel slides out as soon as this runs, and Update advances the tween only while
            // the chains remain in the prize step.
            SGGameLog.Log("Bonus3 -- _DelayChangeDisk");
            // 判定是不是這個state,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_PRIZE_PLAY_FINISH ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            //  播放切換音效
            SoundPlayer.Play(Sound.instance.SD_105Jump, false);
            this.m_changeDiskTw.Reset();
            // The panel moves from its original X to 1500 units left of it.
            this.m_changeDiskTw.PushTween(0, this.m_diskPanel, "x",
                this.m_originalPanelDiskPosX,
                (this.m_originalPanelDiskPosX - 1500f),
                0, 500);
            this.m_changeDiskTw.PushEnd();
            // When the slide out completes, a 400 pause is scheduled before the slide in.
            this.m_changeDiskTw.Start(_OnSwitchDiskOutFinish, 1);
        }

        /// <summary>
        /// Disk移出結束呼叫
        /// </summary>
        private void _OnSwitchDiskOutFinish()
        {
            // 判定是不是這個state,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_PRIZE_PLAY_FINISH ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            // The pause gives time between the panel leaving and the refreshed disks coming back.
            Call.instance.AddTimeUpdate(_DelayStartSwitchInDisk, 1, 400);
        }

        /// <summary>
        /// disk移出後400毫秒,開始滑動移入
        /// </summary>
        /// <param name="item"></param>
        private void _DelayStartSwitchInDisk(ICallItem item)
        {
            // 判定是不是這個state,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_PRIZE_PLAY_FINISH ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            //  盤子皆重置
            foreach (KitchenDisk disk in this.m_bonus3Disk)
            {
                // Disks are reset to empty while they are off screen, so the new set slides in
                // without the old food.
                disk.SetFood(0);
            }
            //  播放切換盤子音效
            SoundPlayer.Play(Sound.instance.SD_31Select, false);
            this.m_changeDiskTw.Reset();
            // This reverses the slide out and ends exactly at the stored original X.
            this.m_changeDiskTw.PushTween(0, this.m_diskPanel, "x",
                (this.m_originalPanelDiskPosX - 1500f),
                this.m_originalPanelDiskPosX,
                0, 500);
            this.m_changeDiskTw.PushEnd();
            // When the panel is back, the full cycle order is restored and a new set of picks
            // begins.
            this.m_changeDiskTw.Start(_OnDiskChangeFinish, 1);
        }

        /// <summary>
        /// 鍋子移動結束(也就是回到原位後)
        /// 要開始進行一個新的子流程
        /// </summary>
        private void _OnDiskChangeFinish()
        {
            // 判定是不是這個state,不是就結束他
            if (this.m_subState.state != SUB_DO_WAIT_PRIZE_PLAY_FINISH ||
                this.m_state.state    != DO_WAIT_TURN_FINISH)
                return;
            // 重新填入數值
            this.m_selectList.Clear();
            // The refill uses the same fixed order as a fresh round.
            this.m_selectList.AddRange(new int[] { 3, 0, 2, 4, 1 });
            // The sub chain advances from its last step to begin picking on the refreshed disks.
            this.m_subState.Next();
        }

        /// <summary>
        /// 搖中,以備以後改動規格
        /// </summary>
        /// <param name="totalBet"></param>
        private void _OnSpinBtnClick(int totalBet)
        {
        }

        /// <summary>
        /// 暫停鍵按下
        /// </summary>
        private void _OnStopBtnClick()
        {

        }

        /// <summary>
        /// 資訊按鈕
        /// </summary>
        private void _OnInfoBtnClick()
        {

        }

        /// <summary>
        /// home按鈕
        /// </summary>
        private void _OnHomeBtnClick()
        {

        }

        /// <summary>
        /// 加註按鈕
        /// </summary>
        private void _OnAddBtnClick()
        {


        }

        /// <summary>
        /// 減註按鈕
        /// </summary>
        private void _OnSubBtnClick()
        {

        }

        /// <summary>
        /// 自動搖中按鈕
        /// </summary>
        /// <param name="beAutoMode"></param>
        private void _OnAutoModeChange(bool beAutoMode)
        {
            // The auto-mode change is handed on unchanged to the main game stage.
            SG_GameApp.instance.mainGameStage.OnAutoModeChange(beAutoMode);
        }
        #endregion
        //--------------------------------------------------------------------
        #region BaseState成員函數
        /// <summary>
        /// Enter BonusKitchenStage-BaseState
        /// </summary>
        public void Start()
        {
            // 設定btn按下的callback
            SG_GameApp.instance.btnBarCtl.SetCallback(
                this._OnSpinBtnClick,
                this._OnTakeBtnClick,
                this._OnStartBtnClick,
                this._OnInfoBtnClick,
                this._OnHomeBtnClick,
                this._OnAddBtnClick,
                this._OnSubBtnClick,
                this._OnAutoModeChange
            );
            // 重新將獎盤擺到預設為對的狀態
            this.m_bonus3OddsTable.ReBindingOdds();
            // 斷線恢復時重設主遊戲資料
            if (this.beRecover)
            {
                // Recovery rebuilds the main game's state, the reels, the bet and the win amounts
                // from the join-lobby data, so that return and settlement show the right values.
                SG_GameApp.instance.ShowMainLayer(false);
                // The main spin's prize type is set to 6 during recovery.
                SG_GameApp.instance.m_cmdMainSpinAck.m_prizeType = 6;
                SG_GameApp.instance.mainGameStage.m_slotMgt.SetReelFace(
                    Utility.ConvertArrayType<int>(SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace.ToArray()));
                // 設置BTN區域
                SG_GameApp.instance.btnBarCtl.SetBetForce(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curLineBet);
                // The slot bar's win amount and totalWin both take the win total recorded before
                // the disconnect.
                SG_GameApp.instance.btnBarCtl.SetSlotBarWinMoney(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curTotalWin, true);
                // 顯示內部
                SG_GameApp.instance.mainGameStage.totalBet = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curLineBet * 9;
                SG_GameApp.instance.mainGameStage.totalWin = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curTotalWin;
            }
            // 重置盤子蓋子
            foreach (KitchenDisk dish in this.m_bonus3Disk)
            {
                // Lids are reset for every disk, whatever state the last bonus left them in.
                dish.ResetViewLid();
            }
            // 獎金重新Update
            this.m_bonus3OddsTable.ReBindingOdds();
            // The odds table is rebound and reset before the stage is revealed.
            this.m_bonus3OddsTable.Reset();
            // 烤箱開啟
            this.m_bonus3Oven.ReadyWithOpen();
            // 隱藏BonusStageOBJ
            this.m_src.SetActive(false);
            // 重置流程
            this.m_state.Reset();
            // The main chain is reset and then started, so a new bonus always begins with
            // DO_WAIT_BONUS_ENTER_END.
            this.m_state.Start();
        }

        /// <summary>
        /// 離開
        /// </summary>
        public void End()
        {
        }

        /// <summary>
        /// 每個Frame會被呼叫一次
        /// </summary>
        public void Update()
        {
            // The disk-swap tween is advanced only during the prize step of a turn, and that is
            // the only step that starts it.
            if (this.m_subState.state == SUB_DO_WAIT_PRIZE_PLAY_FINISH &&
                this.m_state.state    == DO_WAIT_TURN_FINISH)
            {
                // The tween is advanced by frame time.
                this.m_changeDiskTw.Update(Time.deltaTime);
            }
        }

        /// <summary>
        /// 封包回應
        /// </summary>
        public void OnCommand(Command cmd)
        {
            // Only command types 31 and 32 are handled; any other type is ignored.
            switch (cmd.type)
            {
                case 31:
                    // Type 31 is the spin ack, and _OnCmdAck checks that it is waiting for one.
                    this._OnCmdAck(cmd);
                    break;
                case 32:
                    // Type 32 answers the settle command sent after each prize.
                    this._OnSettleAck();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 伺服器拉回來的封包
        /// </summary>
        private void _OnSettleAck()
        {
            // The settle ack is only logged; the flow moves on by its own timers and does not wait
            // for this reply.
            SGGameLog.Log(" -- recv bonus3 settle ack");
        }
        #endregion
        //--------------------------------------------------------------------
    }
}
