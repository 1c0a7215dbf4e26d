/*
 * Runs the Christmas bonus round as two nested step chains driven by animation callbacks, timers
 * and server acks. The outer chain m_state moves from the entry animation to waiting for start,
 * then one odds spin, then repeated prize spins, then the win screen. The inner chain m_subState
 * handles a single spin: wait for start, send a request and wait for its ack, stop the panel, play
 * the prize. Every step and callback first checks that its chain is still on the expected step and
 * returns otherwise, so late timers or animation callbacks do nothing. Start must run on each
 * entry, and when the shared join data marks a recovery, steps are skipped or filled from that
 * data instead of replayed.
 */
namespace SeasonsGreetings
{
    using UnityEngine;
    using Bralefen.Common;
    using System.Collections.Generic;

    /// <summary>
    /// 聖誕節Bonus
    /// </summary>
    public class BonusXmasStage : BaseStage
    {
        /// <summary>
        /// Seven multiplier values shown on the spin panel during the odds spin. Start shuffles a
        /// copy on each entry, and the duplicates (two 3s, three 2s, two 1s) give a server odds
        /// value several possible panel slots.
        /// </summary>
        private readonly int[] MULTI_ODDS_LIST = {
            3, 1, 2, 
            3, 2, 2, 
            1
        };

        /// <summary>
        /// Bonus panel root, found by name in the constructor. It stays hidden until the entry
        /// transition or a recovery shows it, and it is hidden again on return to the main stage.
        /// </summary>
        private GameObject m_src;
        private Bonus1OddsTable m_oddsTable;
        private Bonus1Phase m_phase;
        private Bonus1Spin m_spin;
        /// <summary>
        /// Outer step chain. The action order set in the constructor is relied on by every Next
        /// call, including the double Next that skips the odds step on recovery.
        /// </summary>
        private ProcessChain m_state;
        /// <summary>
        /// Inner per-spin chain, started once for the odds spin and restarted for each prize spin.
        /// </summary>
        private ProcessChain m_subState;
        /// <summary>
        /// Shuffled copy of MULTI_ODDS_LIST. It is both the face passed to m_spin and the list that
        /// OnStopBtnClick searches for the server's extra odds, so both see the same order.
        /// </summary>
        private List<int> m_randomMultiOddsList;
        /// <summary>
        /// True from Start until the first spin begins, which lets the first inner-chain pass spin
        /// without a click.
        /// </summary>
        private bool m_beFirstCallStartBtn;

        /// <summary>
        /// 構造函數
        /// </summary>
        public BonusXmasStage()
        {
            // GameObject.Find only matches active objects, so this lookup comes before the
            // SetActive(false) at the end of the constructor.
            m_src = GameObject.Find("Panel70_Bonus1");
            m_oddsTable = new Bonus1OddsTable();
            m_phase = new Bonus1Phase();
            m_spin = new Bonus1Spin();
            m_randomMultiOddsList = new List<int>();
            m_state = new ProcessChain();
            // Array order is the step order: entry, click to start, odds spin, prize spins,
            // you-win.
            m_state.Initialize(new System.Action[]{ 
                this.DO_WAIT_BONUS_ENTER_END, 
                this.DO_WAIT_CLICK_TO_START,
                this.DO_WAIT_ODDS_PROCESS_FINISH, 
                this.DO_WAIT_SPIN_PROCESS_FINISH, 
                this.DO_WAIT_YOU_WIN_END, 
            });
            m_subState = new ProcessChain();
            // Order is one spin's lifecycle. CMD_ACK and PANEL_STOP are left by external callbacks
            // (ack handlers and the spin animation), not by these step methods.
            m_subState.Initialize(new System.Action[]{ 
                this.SUB_DO_WAIT_START_BTN_CLICK, 
                this.SUB_DO_WAIT_CMD_ACK, 
                this.SUB_DO_WAIT_PANEL_STOP, 
                this.SUB_DO_WAIT_PRIZE_PLAY_FINISH, 
            });

            m_src.SetActive(false);
        }

        #region BaseStage

        /// <summary>
        /// 開始
        /// </summary>
        public void Start()
        {
            SGGameLog.Log("Bonus1 - Start");

            // Picks a random index scaled by the remaining count and moves that value into other.
            // After seven passes other holds the same seven values in random order: with 7 left an
            // index up to 6 is taken, then up to 5, and so on.
            m_randomMultiOddsList.Clear();
            m_randomMultiOddsList.AddRange(MULTI_ODDS_LIST);
            List<int> other = new List<int> { };
            while (m_randomMultiOddsList.Count > 0)
            {
                int index = (int)(Rnd.Next()*m_randomMultiOddsList.Count);
                other.Add(m_randomMultiOddsList[index]);
                m_randomMultiOddsList.RemoveAt(index);
            }
            m_randomMultiOddsList = other;

            // Rebinds the shared button bar to this stage's handlers. Start, take and auto-mode
            // are the only ones with bodies here.
            SG_GameApp.instance.btnBarCtl.SetCallback(this._OnSpinBtnClick,
                this._OnTakeBtnClick,
                this._OnStartBtnClick,
                this._OnInfoBtnClick,
                this._OnHomeBtnClick,
                this._OnAddBtnClick,
                this._OnSubBtnClick,
                this._OnAutoModeChange
            );

            // Puts the odds table back to multiplier 1 before any recovered or new odds are
            // applied.
            m_oddsTable.RebindingOdds(1);
            m_oddsTable.Reset();
            m_phase.Show(false);
            m_spin.Reset();
            // Shows the shuffled multipliers as the idle face with hit index 0.
            m_spin.SetFace(true, 0, m_randomMultiOddsList.ToArray());

            // On recovery, restores the main-game view, reels, bet and money from the join data.
            // Total bet is the recovered line bet times 9, so a line bet of 10 gives 90. Hit marks
            // are applied only when a saved panel list has entries.
            if (this.beRecover)
            {
                SG_GameApp.instance.ShowMainLayer(false);
                SG_GameApp.instance.mainGameStage.m_slotMgt.SetReelFace(Utility.ConvertArrayType<int>(SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace.ToArray()));
                SG_GameApp.instance.btnBarCtl.SetBetForce(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curLineBet);
                SG_GameApp.instance.btnBarCtl.SetSlotBarWinMoney(System.Convert.ToInt32(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curTotalWin),true);
                SG_GameApp.instance.mainGameStage.totalBet = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curLineBet * 9;
                SG_GameApp.instance.mainGameStage.totalWin = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curTotalWin;
                if (SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasPanelList.Count > 0)
                {
                    m_oddsTable.ApplyHitListView(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasPanelList.ToArray());
                }
            }

            // Reset on every entry so the first inner-chain pass spins without waiting for a
            // click.
            m_beFirstCallStartBtn = true;

            // Both chains are reset before m_state starts, so a previous entry's step cannot leak
            // in. The inner chain starts later, from the odds or spin step.
            m_subState.Reset();
            m_state.Reset();
            m_state.Start();
        }

        public void End()
        {
        }

        public void Update()
        {
        }

        #endregion

        #region commandHandler
        /// <summary>
        /// 命令處理
        /// </summary>
        /// <param name="cmd"></param>
        public void OnCommand(Command cmd)
        {
            // Types other than 21, 23 and 24 are ignored.
            switch (cmd.type)
            {
                //odds
                case 21:
                    this._OnOddsAckCmd(cmd);
                    break;
                //spin
                case 23:
                    _OnSpinAckCmd(cmd);
                    break;
                //settle
                case 24:
                    this._OnSettleAckCmd(cmd);
                    break;
            }
        }


        /// <summary>
        /// Only logs. The flow does not wait for this ack, because _OnPlayPrizeFinish moves on
        /// right after sending the settle request.
        /// </summary>
        private void _OnSettleAckCmd(Command cmd)
        {
            SGGameLog.Log("-- recv Bonus1 settleAck");
        }

        #endregion

        /// <summary>
        /// True when the join data's recover state is 3. That value is set to -1 once the recovered
        /// step is reached, so later steps of the same entry behave as normal play.
        /// </summary>
        private bool beRecover
        {
            get
            {
                return SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverState == 3;
            }
        }

        /// <summary>
        /// Recovered bonus step while recovering, otherwise -1, so every switch on it does nothing
        /// in normal play.
        /// </summary>
        private int recoverState
        {
            get
            {
                if (this.beRecover)
                {
                    return SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasState;
                }
                return -1;
            }
        }

        #region state
        private void DO_WAIT_BONUS_ENTER_END()
        {
            if (m_state.state != this.DO_WAIT_BONUS_ENTER_END)
            {
                return;
            }
            SGGameLog.Log("Bonus1 - DO_WAIT_BONUS_ENTER_END");

            // On recovery the entry animation is hidden and its finish handler is called directly.
            if (this.beRecover)
            {
                SG_GameApp.instance.mainGameStage.bonusEntry.Show(false);
                this.OnBonusEnterFinish();
            }
            else
            {
                SG_GameApp.instance.mainGameStage.bonusEntry.Show(true);
                SG_GameApp.instance.mainGameStage.bonusEntry.Play(this.OnBonusEnterFinish);
            }
        }

        private void OnBonusEnterFinish()
        {
            if (m_state.state != this.DO_WAIT_BONUS_ENTER_END)
            {
                return;
            }

            // Recover state 1 resumes before the odds spin. The panel is shown in play mode, the
            // multiplier selection is scheduled with 700, and the move to click-to-start is
            // scheduled with 1000. State 3 resumes before a prize spin.
            if (this.beRecover)
            {
                switch (this.recoverState)
                {
                    case 1:
                        m_spin.SetFace(true, 0, m_randomMultiOddsList.ToArray());
                        SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS1_PLAY_MODE);
                        m_src.SetActive(true);
                        Call.instance.AddTimeUpdate((ICallItem) =>{
                            m_phase.PlayPhase_ShowMultipliseSelection(_OnShowPhaseFinish);
                        }, 1, 700);
                        Call.instance.AddTimeUpdate((ICallItem) =>{
                            this._OnTransFinish();
                        }, 1, 1000);
                        break;
                    case 3:
                        // State 3 rebinds the table to the recovered extra odds and shows the
                        // saved panel at the saved hit index.
                        m_oddsTable.RebindingOdds(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasExtraOdds);
                        m_spin.SetFace(false, SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasHitItemIndex, SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasPanelList.ToArray());

                        //!!!沒有時間參數，所以不可補播方式
                        SG_GameApp.instance.m_cmdBonusXMasOddsAck.m_extraOdds = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasExtraOdds;
                        SG_GameApp.instance.m_cmdBonusXmasTimeAck.m_spinTimes = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasRemainderTimes;
                        SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_hitItemIndex = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasHitItemIndex;
                        SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_bonusXmasPanelList = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasPanelList;
                        // Item, item win and total win are copied into the spin ack only when the
                        // recovered item win is positive.
                        if (SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasItemWin > 0)
                        {
                            SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_item = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasItem;
                            SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_itemWin = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasItemWin;
                            SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_totalWin = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curTotalWin;
                        }
                        m_src.SetActive(true);
                        // Called directly, with no timer, so the chain advances at once.
                        this._OnTransFinish();
                        break;
                }
            }
            else
            {
                // Normal entry keeps the panel hidden during the transition. _OnTransInFinish
                // shows it at the transition's first callback, and _OnTransFinish advances the
                // chain at its end.
                m_src.SetActive(false);
                SG_GameApp.instance.mainGameStage.bonusTransEntry.Show(true);
                SG_GameApp.instance.mainGameStage.bonusTransEntry.Play(this._OnTransInFinish, this._OnTransFinish);
            }
        }

        private void _OnTransInFinish()
        {
            if (m_state.state != this.DO_WAIT_BONUS_ENTER_END)
            {
                return;
            }
            // This path is reached only without recovery, so isShowPhase is true and the
            // multiplier selection is always scheduled.
            m_src.SetActive(true);
            SG_GameApp.instance.mainGameStage.bonusEntry.Show(false);
            SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS1_READY);
            SG_GameApp.instance.ShowMainLayer(false);
            if (this.isShowPhase)
            {
                Call.instance.AddTimeUpdate((ICallItem) =>{
                    m_phase.PlayPhase_ShowMultipliseSelection(this._OnShowPhaseFinish);
                }, 1, 700);
            }
        }

        /// <summary>
        /// Shared end of entry for both the normal and the recovered path. The guard stops a second
        /// call from advancing twice.
        /// </summary>
        private void _OnTransFinish()
        {
            if (m_state.state != this.DO_WAIT_BONUS_ENTER_END)
            {
                return;
            }
            m_state.Next();
        }

        private bool isShowPhase
        {
            get
            {
                // Reduces to not recovering, or recover state 1: the cases where the selection
                // phase is played and must be hidden before starting.
                return ((!this.beRecover) || (this.beRecover && SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasState == 1));
            }
        }

        private void DO_WAIT_CLICK_TO_START()
        {
            if (m_state.state != this.DO_WAIT_CLICK_TO_START)
            {
                return;
            }
            SGGameLog.Log("Bonus1 - DO_WAIT_CLICK_TO_START");
            SoundPlayer.Play(Sound.instance.SD_91Bonus, true);
            // While the selection phase plays, _OnShowPhaseFinish sets the click-to-start bar
            // state, so this branch does nothing.
            if (this.isShowPhase)
            {
            }
            else
            {
                SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS1_CLICL_TO_START);
            }
        }

        private void _OnShowPhaseFinish()
        {
            // Also accepts the entry step, because the selection phase is scheduled during the
            // transition and may end before _OnTransFinish advances the chain.
            if (m_state.state != this.DO_WAIT_CLICK_TO_START && m_state.state != this.DO_WAIT_BONUS_ENTER_END)
            {
                return;
            }
            SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS1_CLICL_TO_START);
        }

        private void _OnStartBtnClick()
        {
            // During prize spins the start button feeds the inner chain's wait-for-click step.
            // OnSpinBtnClick ignores the click unless the inner chain is waiting.
            if (m_state.state == this.DO_WAIT_SPIN_PROCESS_FINISH)
            {
                this.OnSpinBtnClick(null);
                return;
            }
            if (m_state.state != this.DO_WAIT_CLICK_TO_START)
            {
                return;
            }
            SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS1_PLAY_MODE);
            // The selection phase is hidden first, so the chain only advances after the hide
            // animation calls back.
            if (this.isShowPhase)
            {
                m_phase.PlayPhase_HideMultipliseSelection(this._OnDelayStartBtnClick);
            }
            else
            {
                this._OnDelayStartBtnClick();
            }
        }

        private void _OnDelayStartBtnClick()
        {
            if (m_state.state != this.DO_WAIT_CLICK_TO_START)
            {
                return;
            }

            // Recover state 1 goes to the odds step, where the recovery flags are cleared. State 3
            // calls Next twice: the odds step returns early for state 3, and the spin step then
            // clears the flags and restores the saved panel.
            if (this.beRecover)
            {
                switch (this.recoverState)
                {
                    case 1:
                        m_state.Next();
                        break;
                    case 3:
                        m_state.Next();
                        m_state.Next();
                        break;
                }
            }
            else
            {
                m_state.Next();
            }
        }

        private void DO_WAIT_ODDS_PROCESS_FINISH()
        {
            if (m_state.state != this.DO_WAIT_ODDS_PROCESS_FINISH)
            {
                return;
            }
            SGGameLog.Log("Bonus1 - DO_WAIT_ODDS_PROCESS_FINISH");

            // State 1 is cleared here so the rest of the bonus runs as normal play. State 3
            // returns without starting the inner chain, because _OnDelayStartBtnClick advances
            // past this step at once.
            switch (this.recoverState)
            {
                case 1:
                    SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverState = -1;
                    SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasState = -1;
                    break;
                case 3:
                    return;
            }


            m_subState.Reset();
            m_subState.Start();
        }

        private void DO_WAIT_SPIN_PROCESS_FINISH()
        {
            if (m_state.state != this.DO_WAIT_SPIN_PROCESS_FINISH)
            {
                return;
            }
            SGGameLog.Log("Bonus1 - DO_WAIT_SPIN_PROCESS_FINISH");

            // Recover states 1 and 2 return without starting a spin. State 3 clears the recovery
            // flags and redraws the saved panel and hit marks before the first prize spin.
            switch (this.recoverState)
            {
                case 1:
                    return;
                case 2:
                    return;
                case 3:
                    SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverState = -1;
                    SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasState = -1;
                    m_spin.SetFace(false, SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasHitItemIndex, SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasPanelList.ToArray());
                    m_oddsTable.ApplyHitListView(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusXmas.m_bonusXmasPanelList.ToArray());
                    break;
            }

            // Starts one prize spin. _OnResetPanelItemForSpinProcess restarts the inner chain for
            // each further spin.
            m_subState.Reset();
            m_subState.Start();
        }

        private void DO_WAIT_YOU_WIN_END()
        {
            if (m_state.state != this.DO_WAIT_YOU_WIN_END)
            {
                return;
            }
            SGGameLog.Log("Bonus1 - DO_WAIT_YOU_WIN_END");

            // The win screen is scheduled rather than shown at once, and _delayPlayYouWin rechecks
            // the step before playing it.
            Call.instance.AddTimeUpdate(_delayPlayYouWin, 1, 1000);
        }

        private void _delayPlayYouWin(ICallItem item)
        {
            if (m_state.state != this.DO_WAIT_YOU_WIN_END)
            {
                return;
            }

            SoundPlayer.StopMusic();
            SoundPlayer.Play(Sound.instance.SD_12Line1, true);
            SG_GameApp.instance.mainGameStage.youWin.Ready();
            SG_GameApp.instance.mainGameStage.youWin.Show(true);
            SG_GameApp.instance.mainGameStage.youWin.Play(this._OnYouWinPlayFinish);
        }

        private void _OnYouWinPlayFinish()
        {
            if (m_state.state != this.DO_WAIT_YOU_WIN_END)
            {
                return;
            }
            // Moves the bar to its wait-for-take state. The take handler itself only checks that
            // the outer chain is on the you-win step.
            SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS1_WAIT_TAKE);
        }

        private void _OnTakeBtnClick()
        {
            if (m_state.state != this.DO_WAIT_YOU_WIN_END)
            {
                return;
            }
            // Clears the slot-bar win display before leaving. Music is stopped after the stage
            // change call.
            SG_GameApp.instance.btnBarCtl.SetSlotBarWinMoney(0, true);
            this._OnBackToMainStageFinish();
            SoundPlayer.StopMusic();
        }

        private void _OnBackToMainStageFinish()
        {
            if (m_state.state != this.DO_WAIT_YOU_WIN_END)
            {
                return;
            }
            // Clears every reel's effects and hides the frames, the win screen and the bonus panel
            // before handing control back to the main stage through the app's fsm.
            foreach (SlotCtl slot in SG_GameApp.instance.mainGameStage.m_slotMgt.slotCtls)
            {
                slot.ClearAllEffect();
            }
            foreach (var frame in SG_GameApp.instance.mainGameStage.m_frames)
            {
                frame.gameObject.SetActive(false);
            }
            SG_GameApp.instance.mainGameStage.youWin.Show(false);
            m_src.SetActive(false);
            SG_GameApp.instance.fsm.ChangeStage(SG_GameApp.instance.mainGameStage);
        }

        #endregion


        #region subState

        private void SUB_DO_WAIT_START_BTN_CLICK()
        {
            if (m_subState.state != this.SUB_DO_WAIT_START_BTN_CLICK)
            {
                return;
            }
            SGGameLog.Log("Bonus1 - SUB_DO_WAIT_START_BTN_CLICK");

            // Auto play schedules the spin with 1000. Otherwise the first pass of each entry spins
            // at once, and later passes wait for the start button.
            if (SG_GameApp.instance.beBonusAutoPlay)
            {
                Call.instance.AddTimeUpdate(this.OnSpinBtnClick, 1, 1000);
            }
            else if (m_beFirstCallStartBtn)
            {
                this.OnSpinBtnClick(null);
            }
            else
            {
                SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS1_CLICL_TO_START);
            }
        }

        private void OnSpinBtnClick(ICallItem item)
        {
            if (m_subState.state != this.SUB_DO_WAIT_START_BTN_CLICK)
            {
                return;
            }
            // Cleared here, so without auto play only the first spin after Start is automatic.
            m_beFirstCallStartBtn = false;
            SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS2_PLAY_MODE);
            //spinStart
            m_spin.PlaySpin(this._OnSpinFinish);

            // The spin animation is already running while the request is sent in
            // SUB_DO_WAIT_CMD_ACK. Its stop result is set later by OnStopBtnClick, and
            // _OnSpinFinish moves the chain past PANEL_STOP.
            m_subState.Next();
        }

        private void SUB_DO_WAIT_CMD_ACK()
        {
            if (m_subState.state != this.SUB_DO_WAIT_CMD_ACK)
            {
                return;
            }
            SGGameLog.Log("Bonus1 - SUB_DO_WAIT_CMD_ACK");
            // Request type follows the outer step: 21 during the odds spin, 23 during prize spins.
            // The matching ack handler advances this chain.
            if (m_state.state == this.DO_WAIT_ODDS_PROCESS_FINISH)
            {
                SGCmdSender.instance.SendCommand(21);
                SGGameLog.Log("Bonus1 - SendCommand req odds");
            }
            else if (m_state.state == this.DO_WAIT_SPIN_PROCESS_FINISH)
            {
                SGCmdSender.instance.SendCommand(23);
                SGGameLog.Log("Bonus1 - SendCommand - req spin");
            }
        }

        private void _OnOddsAckCmd(Command cmd)
        {
            var tempCmd = new CMD_BonusXmasOddsAck();
            tempCmd.Unserialize(cmd);
            SGGameLog.Log("-- recv Bonus1 oddsAckCmd, data: " + TraceLog.toStr(tempCmd));
            // Stores the odds ack on the app, then seeds the spin ack with hit index 0 and the
            // odds panel list. Code that reads the spin ack before a real spin ack arrives
            // therefore sees the odds panel.
            SG_GameApp.instance.m_cmdBonusXMasOddsAck = tempCmd;
            SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_hitItemIndex = 0;
            SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_bonusXmasPanelList = SG_GameApp.instance.m_cmdBonusXMasOddsAck.m_bonusXmasPanelList;
            m_subState.Next();
        }

        private void _OnSpinAckCmd(Command cmd)
        {
            // Ignored unless the inner chain is waiting for an ack during prize spins.
            if (!(m_subState.state == this.SUB_DO_WAIT_CMD_ACK && m_state.state == this.DO_WAIT_SPIN_PROCESS_FINISH))
            {
                return;
            }

            var tempCmd = new CMD_BonusXmasSpinAck();
            tempCmd.Unserialize(cmd);
            SG_GameApp.instance.m_cmdBonusXmasSpinAck = tempCmd;
            // Copies the ack's total win into the main stage's totalWin.
            SG_GameApp.instance.mainGameStage.totalWin = tempCmd.m_totalWin;

            SGGameLog.Log("-- recv Bonus1 spinAck, data: " + TraceLog.toStr(tempCmd));

            m_subState.Next();
        }

        private void SUB_DO_WAIT_PANEL_STOP()
        {
            if (m_subState.state != this.SUB_DO_WAIT_PANEL_STOP)
            {
                return;
            }
            SGGameLog.Log("Bonus1 - SUB_DO_WAIT_PANEL_STOP");

            // Schedules the stop with 3000 after entering this step.
            Call.instance.AddTimeUpdate(OnStopBtnClick, 1, 3000);
        }

        private void OnStopBtnClick(ICallItem item)
        {
            // Besides PANEL_STOP, the guard also accepts the inner chain's wait-for-ack and
            // wait-for-click steps.
            if (m_subState.state != this.SUB_DO_WAIT_PANEL_STOP 
                && m_subState.state != this.SUB_DO_WAIT_CMD_ACK 
                && m_subState.state != this.SUB_DO_WAIT_START_BTN_CLICK)
            {
                return;
            }
            if (m_state.state == this.DO_WAIT_ODDS_PROCESS_FINISH)
            {
                // During the odds spin the stop slot is a random index holding the server's extra
                // odds. For example, with shuffled list [2,3,1,2,3,2,1] and extra odds 3, the
                // matches are indices 1 and 4, and one is chosen. An odds value absent from the
                // list throws.
                int odds = m_randomMultiOddsList.IndexOf(SG_GameApp.instance.m_cmdBonusXMasOddsAck.m_extraOdds);
                if (odds == -1)
                {
                    throw new System.Exception(string.Format("Bonus2 cmd ack error, no odds({0}) in SpinPanel({1})!", SG_GameApp.instance.m_cmdBonusXMasOddsAck.m_extraOdds, TraceLog.toStr(m_randomMultiOddsList)));
                }
                List<int> list = new List<int> { };
                for (int i=0;  i< m_randomMultiOddsList.Count; i++)
                {
                    if (m_randomMultiOddsList[i] == SG_GameApp.instance.m_cmdBonusXMasOddsAck.m_extraOdds)
                    {
                        list.Add(i);
                    }
                }
                int total = list[(int)(Rnd.Next() * list.Count)];
                m_spin.SetSpinResult(total);
            }
            else
            {
                // Prize spins stop at the server's hit index as given.
                m_spin.SetSpinResult(SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_hitItemIndex);
            }
        }

        private void _OnSpinFinish()
        {
            // Callback of m_spin.PlaySpin; it advances only from PANEL_STOP.
            if (m_subState.state != this.SUB_DO_WAIT_PANEL_STOP)
            {
                return;
            }
            m_subState.Next();
        }

        private void SUB_DO_WAIT_PRIZE_PLAY_FINISH()
        {
            if (m_subState.state != this.SUB_DO_WAIT_PRIZE_PLAY_FINISH)
            {
                return;
            }
            SGGameLog.Log("Bonus1 - SUB_DO_WAIT_PRIZE_PLAY_FINISH");

            // The odds spin plays the hit on the spin panel only. Prize spins also play it on the
            // odds table, except for item 8, which stops the music first.
            if (m_state.state == this.DO_WAIT_ODDS_PROCESS_FINISH)
            {
                m_spin.PlayHit(this._OnSpinPanelItemPlayFinish);
            }
            else if (m_state.state == this.DO_WAIT_SPIN_PROCESS_FINISH)
            {
                if (SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_item == 8)
                {
                    //prize is JackPot => show youWin
                    SoundPlayer.StopMusic();
                    m_spin.PlayHit(this._OnSpinPanelItemPlayFinish);
                }
                else
                {
                    m_spin.PlayHit(this._OnSpinPanelItemPlayFinish);
                    m_oddsTable.PlayHit(SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_item, this._OnOddsTablePlayHitFinish);
                }
            }
        }

        private void _OnOddsTablePlayHitFinish()
        {
            if (m_subState.state != this.SUB_DO_WAIT_PRIZE_PLAY_FINISH)
            {
                return;
            }
            // After the odds table's hit effect ends, the hit marks are redrawn from the latest
            // spin ack panel list.
            m_oddsTable.ApplyHitListView(SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_bonusXmasPanelList.ToArray());
        }

        private void _OnSpinPanelItemPlayFinish()
        {
            if (m_subState.state != this.SUB_DO_WAIT_PRIZE_PLAY_FINISH)
            {
                return;
            }
            SGGameLog.Log("Bonus1 - _OnSpinPanelItemPlayFinish");

            // Odds spin: extra odds 1 waits 1500 and then finishes, while any other value first
            // plays the table's multiplier animation. Prize spin: item 8 finishes at once with no
            // money added. Other items add the item win to both the slot-bar and top-bar money,
            // then finish after 1000.
            if (m_state.state == this.DO_WAIT_ODDS_PROCESS_FINISH)
            {
                if (SG_GameApp.instance.m_cmdBonusXMasOddsAck.m_extraOdds == 1)
                {
                    Call.instance.AddTimeUpdate((ICallItem it) =>{
                        this._OnPlayPrizeFinish();
                    }, 1, 1500);
                }
                else
                {
                    m_oddsTable.PlayOddsMultiple(this._OnOddsMultiplePlayFinish);
                }
            }
            else if (m_state.state == this.DO_WAIT_SPIN_PROCESS_FINISH)
            {
                if (SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_item == 8)
                {
                    this._OnPlayPrizeFinish();
                }
                else
                {
                    SG_GameApp.instance.btnBarCtl.AddSlotBarWinMoney(SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_itemWin);
                    SG_GameApp.instance.btnBarCtl.AddTopBarMoney(SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_itemWin);
                    Call.instance.AddTimeUpdate((ICallItem it) =>{
                        this._OnPlayPrizeFinish();
                    }, 1, 1000);
                }
            }
        }

        private void _OnOddsMultiplePlayFinish()
        {
            if (m_subState.state != this.SUB_DO_WAIT_PRIZE_PLAY_FINISH)
            {
                return;
            }
            SGGameLog.Log("Bonus1 - _OnOddsMultiplePlayFinish");

            // Adds a 500 pause after the multiplier animation before finishing the prize.
            Call.instance.AddTimeUpdate((ICallItem it) =>{
                this._OnPlayPrizeFinish();
            }, 1, 500);
        }

        private void _OnPlayPrizeFinish()
        {
            if (m_subState.state != this.SUB_DO_WAIT_PRIZE_PLAY_FINISH)
            {
                return;
            }
            SGGameLog.Log("Bonus1 - _OnPlayPrizeFinish");

            //不做回補，直接送settle!
            SGCmdSender.instance.SendCommand(24);
            SGGameLog.Log("Bonus1 send settle req");

            // After the odds spin, the panel is refilled from the odds ack's panel list at a
            // random index, then the outer chain moves on to prize spins.
            if (m_state.state == this.DO_WAIT_ODDS_PROCESS_FINISH)
            {
                int index = (int)(Rnd.Next() * SG_GameApp.instance.m_cmdBonusXMasOddsAck.m_bonusXmasPanelList.Count);
                m_spin.PlayChangeItems(false, index, SG_GameApp.instance.m_cmdBonusXMasOddsAck.m_bonusXmasPanelList.ToArray(), this._OnResetPanelItemForOddsProcess);
            }
            else if (m_state.state == this.DO_WAIT_SPIN_PROCESS_FINISH)
            {
                // Item 8 ends the spins and goes to the win screen.
                if (SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_item == 8)
                {
                    m_state.Next();
                }
                else
                {
                    // A panel made only of item 8 also ends the spins; so does an empty list,
                    // since allJackPot stays true. For example, [8,8,8] goes to the win screen,
                    // while [8,5,8] is refilled around the hit index and another spin starts.
                    bool allJackPot = true;
                    foreach (var curItem in SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_bonusXmasPanelList)
                    {
                        if (curItem != 8)
                        {
                            allJackPot = false;
                            break;
                        }
                    }

                    // if all is jackpot
                    // do not change anything
                    if (allJackPot)
                    {
                        m_state.Next();
                        return;
                    }
                    //play back effect
                    m_spin.PlayChangeItems(false, SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_hitItemIndex,
                        SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_bonusXmasPanelList.ToArray(),
                        this._OnResetPanelItemForSpinProcess);
                }
            }
        }

        private void _OnResetPanelItemForOddsProcess()
        {
            if (m_subState.state != this.SUB_DO_WAIT_PRIZE_PLAY_FINISH)
            {
                return;
            }
            // The inner chain is reset before Next, so the spin step's own Reset and Start begin
            // from a clean chain.
            m_subState.Reset();
            m_state.Next();
        }

        private void _OnResetPanelItemForSpinProcess()
        {
            if (m_subState.state != this.SUB_DO_WAIT_PRIZE_PLAY_FINISH)
            {
                return;
            }
            SGGameLog.Log("Bonus1 - _OnResetPanelItemForSpinProcess");
            // Restarting the inner chain is the loop that gives one more prize spin. It continues
            // until item 8 is hit or the panel is all 8.
            m_subState.Reset();
            m_subState.Start();
        }

        #endregion

        #region btn

        /// <summary>
        /// The empty handlers make the spin, stop, info, home, add and subtract buttons do nothing
        /// during this bonus.
        /// </summary>
        private void _OnSpinBtnClick(int totalBet)
        {
        }

        private void _OnStopBtnClick()
        {
        }

        private void _OnInfoBtnClick()
        {
        }

        private void _OnHomeBtnClick()
        {
        }

        private void _OnAddBtnClick()
        {
        }

        private void _OnSubBtnClick()
        {
        }

        private void _OnAutoModeChange(bool beAutoMode)
        {
            // Auto mode changes are forwarded to the main stage. Each spin reads the app's
            // beBonusAutoPlay flag when the inner chain waits for start.
            SG_GameApp.instance.mainGameStage.OnAutoModeChange(beAutoMode);
        }

        #endregion
    }
}
