/*
 * Runs a bonus round in which a lion token walks a board of 24 cells (indices 0 to 23), moved by
 * spin results from the server. Eight step methods are handed to a ProcessChain in a fixed order.
 * Every step method, and most animation and network callbacks, first compares m_state.state with
 * its own step, so a callback that arrives during another step does nothing; m_state.Next() moves
 * the chain on. Command 41 asks for the board items, 42 asks for a spin and 43 settles a turn.
 * Replies come back through OnCommand and are stored on SG_GameApp.instance, where later steps
 * read them. When the lobby's recovery state is 4, Start and the first two steps rebuild an
 * interrupted round from the recovery data instead of playing the entry animations.
 */
using UnityEngine;
using Bralefen.Common;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System;

namespace SeasonsGreetings
{
    /// <summary>
    /// Bonus-round stage; OnCommand feeds it server replies, and button-bar callbacks registered in
    /// Start feed it clicks.
    /// </summary>
    public class BonusLionStage : BaseStage
	{
        /// <summary>
        /// Root panel of the bonus; the constructor looks up every child from it by name, so it
        /// must exist when the stage is built.
        /// </summary>
        GameObject m_src;

        /// <summary>
        /// One entry per board cell, where list index i is cell i; the lion's curIndex and the
        /// server's positions index into it.
        /// </summary>
        List<LionMapItem> m_lionMapItems;
        LionOddsTable m_oddsTable;
        LionSpinReel m_spinReel;
        LittleLion m_lion;
        GoAdaptor   m_darkLayer;

        ProcessChain m_state;

        /// <summary>
        /// True from Start until DO_WAIT_CLICK_TO_START first runs; the first two steps do their
        /// setup only while it is true and otherwise just call Next.
        /// </summary>
        bool m_beFirst;
        /// <summary>
        /// Win multiplier used by _PlayGetAllPrize: 1 at Start, 2 after item 8, or the recovered
        /// extra odds.
        /// </summary>
        int m_curOddsMultiple;

        Bonus2Sweet m_sweet;

        /// <summary>
        /// Lets the first DO_WAIT_CLICK_SPIN pass without another click, because the start click
        /// has already been made; later turns wait for a click.
        /// </summary>
        bool m_beFirstClickStart;

        public BonusLionStage() {
            m_src = GameObject.Find("Panel80_Bonus2");

            GameObject mapItems = m_src.transform.FindChild ("MapItems").gameObject;

            m_lionMapItems = new List<LionMapItem> ();
            // The loop bound is inclusive, so it finds 24 cells named Bonus2Items_0 through
            // Bonus2Items_23.
            for (int i = 0; i <= 23; ++i) {
                GameObject item = mapItems.transform.FindChild (string.Format("Bonus2Items_{0}",i)).gameObject;
                m_lionMapItems.Add (new LionMapItem (item));
            }

            m_darkLayer = new GoAdaptor (m_src.transform.FindChild ("DarkMask").gameObject);

            // The odds table shares the dark mask with the map cells, which dim the board through
            // it during transfers and special prizes.
            m_oddsTable = new LionOddsTable (m_darkLayer);

            // The lion gets the same cell objects, so WalkTo and curIndex use the list's
            // numbering.
            m_lion = new LittleLion (m_lionMapItems.ToArray());
            m_spinReel = new LionSpinReel ();

            m_sweet = new Bonus2Sweet (m_src.transform.FindChild ("Bonus2_Sweet").gameObject);

            m_state = new ProcessChain ();
            m_state.Initialize(new Action[]{
                DO_WAIT_BONUS_ENTER_END,
                DO_WAIT_CLICK_TO_START,
                DO_WAIT_CLICK_SPIN,
                DO_WAIT_CMD_ACK,
                DO_WAIT_LION_MOVE,
                DO_WAIT_PRIZE_PLAY_FINISH,
                DO_WAIT_NEXT_TURN,
                DO_WAIT_YOU_WIN_END });

            // Kept hidden until the entry transition or the recovery path shows it.
            Show(false);
        }

        public void Show(bool beShow) {
            m_src.SetActive (beShow);
        }

		/// <summary>
		/// Resets the state for one round, points the shared button bar at this stage's handlers,
		/// rebuilds values when recovering, and then restarts the chain at its first step.
		/// </summary>
		public void Start()
		{
			SGGameLog.Log("Bonus2 -- Start");

            m_curOddsMultiple = 1;

            m_darkLayer.gameObject.SetActive(false);

            SG_GameApp.instance.btnBarCtl.SetCallback (_OnSpinBtnClick, _OnTakeBtnClick, _OnStartBtnClick, _OnInfoBtnClick, _OnHomeBtnClick, _OnAddBtnClick, _OnSubBtnClick, _OnAutoModeChange);

            m_oddsTable.ReBindingOdds (1);
            m_oddsTable.SetReadyView ();

            m_beFirst = true;
            m_lion.Show(true);
            // An index of -1 puts the lion before the board; the start click later walks it to
            // cell 0.
            m_lion.SetAndReady(-1);

            m_sweet.Reset();
            m_sweet.Show(true);

            foreach (LionMapItem item in m_lionMapItems) {
                item.Reset ();
            }

            // Random.Range with int arguments excludes the upper bound, so the reel shows a face
            // from 1 to 4.
            m_spinReel.SetFace (UnityEngine.Random.Range(1,5));
            Show(false);
            m_beFirstClickStart = true;

            // Recovery restores the main stage's reels, bet and win, puts the lion on its saved
            // cell, and fills the spin-ack record so later steps can read it before any new spin.
            if (beRecover) {
                m_beFirstClickStart = true;
                SG_GameApp.instance.ShowMainLayer(false);
                SG_GameApp.instance.mainGameStage.m_slotMgt.SetReelFace(Utility.ConvertArrayType<int>(SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace.ToArray()));
                // Total bet is the line bet times 9; for example, a line bet of 10 gives 90, which
                // the win and sound calculations divide or multiply by.
                SG_GameApp.instance.mainGameStage.totalBet = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curLineBet * 9;
                SG_GameApp.instance.mainGameStage.totalWin = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curTotalWin;

                SG_GameApp.instance.btnBarCtl.SetBetForce(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curLineBet);
                SG_GameApp.instance.btnBarCtl.SetSlotBarWinMoney(Convert.ToInt32(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curTotalWin), true);

                m_lion.SetAndReady(Convert.ToInt32(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusLion.m_bonusLionPosition));

                // Setting m_beTransfer to false stops a stale transfer flag from a previous spin
                // from triggering a transfer animation.
                SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_beTransfer = false;
                SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_moveSteps = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusLion.m_bonusLionMoveStep;
                SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_finalPosition = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusLion.m_bonusLionPosition;

                m_curOddsMultiple = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusLion.m_bonusLionExtraOdds;
            }

            m_state.Reset();
            m_state.Start ();
		}

		public void End()
		{
		}

		public void Update()
		{
		}

		/// <summary>
		/// Sends replies to the handler for their type: 41 is start info, 42 is the spin result and
		/// 43 is the settle reply; other types are ignored.
		/// </summary>
		public void OnCommand(Command cmd)
		{
			switch (cmd.type)
			{
			case 42:
				_OnSpinAck(cmd);
				break;

			case 41:
				_OnStartInfoAck(cmd);
				break;

			case 43:
				_OnSettleAck(cmd);
				break;
			}
		}

        /// <summary>
        /// True only while the lobby's recovery state is 4; _OnStartBtnClick sets it to -1, so
        /// every check after the start click takes the normal path.
        /// </summary>
        bool beRecover
        {
            get {
                return SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverState == 4;
            }
        }

        /// <summary>
        /// The settle reply is only logged; DO_WAIT_NEXT_TURN moves on without waiting for it.
        /// </summary>
        void _OnSettleAck(Command cmd)
        {
            SGGameLog.Log("recv Bonus2 SettleAck");
        }

        void DO_WAIT_BONUS_ENTER_END() {
            if (m_state.state != DO_WAIT_BONUS_ENTER_END) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- DO_WAIT_BONUS_ENTER_END");
            // On a recovery, the entry animation is skipped and start info is requested at once;
            // otherwise the request goes out when the animation ends.
            if (m_beFirst) {
                if (beRecover) {
                    SG_GameApp.instance.mainGameStage.bonusEntry.Show (false);
                    Show(true);
                    OnBonusEnterFinish ();
                } else {
                    SG_GameApp.instance.mainGameStage.bonusEntry.Show (true);
                    SG_GameApp.instance.mainGameStage.bonusEntry.Play(OnBonusEnterFinish);
                }
            } else {
                m_state.Next ();
            }
        }

        void OnBonusEnterFinish () {
            if (m_state.state != DO_WAIT_BONUS_ENTER_END) {
                return;
            }
            SGGameLog.Log ("Bonus2 -- OnBonusEnterFinish");
            // Asks the server for start info with no payload; the reply comes back as type 41 into
            // _OnStartInfoAck.
            SGCmdSender.instance.SendCommand(41, null);
        }

        /// <summary>
        /// Stores the start-info reply. On a recovery, it saves the item layout where
        /// DO_WAIT_CLICK_TO_START reads it and advances at once. Otherwise it lays out the board
        /// and plays the transition, whose out-callback advances the chain.
        /// </summary>
        void _OnStartInfoAck(Command cmd) {
            if (m_state.state != DO_WAIT_BONUS_ENTER_END) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- _OnStartInfoAck");
            CMD_BonusLionStartInfoAck ack = new CMD_BonusLionStartInfoAck();
            ack.Unserialize(cmd);
            SG_GameApp.instance.m_cmdBonusLionStartInfoAck = ack;
            SGGameLog.Log ("-- recv cmd Bonus2StartInfoAck, data: "+TraceLog.toStr(ack));

            if (beRecover) {
                SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusLion.m_bonusLionItemPosition = ack.m_itemPositions;
                _OnTransOutFinish();
            } else {
                m_lion.Show(true);
                m_lion.SetAndReady (-1);
                foreach (LionMapItem item in m_lionMapItems) {
                    item.Reset ();
                }
                // Entry i of the item list describes cell i; only item types 9 and 10 are drawn on
                // the board, and every other cell stays reset.
                for (int i = 0; i < SG_GameApp.instance.m_cmdBonusLionStartInfoAck.m_itemPositions.Count; ++i) {
                    int bonus2ItemType = Convert.ToInt32(SG_GameApp.instance.m_cmdBonusLionStartInfoAck.m_itemPositions [i]);
                    switch (bonus2ItemType) {
                    case 9://Bonus2ItemId.ADD_10:
                    case 10://Bonus2ItemId.ADD_30:
                        m_lionMapItems [i].ShowItem (bonus2ItemType);
                        break;
                    default:
                        break;
                    }
                }
                Show(false);
                SG_GameApp.instance.mainGameStage.bonusTransEntry.Show(true);
                // The transition calls _OnTransInFinish partway through to reveal the panel, and
                // _OnTransOutFinish at the end to advance.
                SG_GameApp.instance.mainGameStage.bonusTransEntry.Play(_OnTransInFinish, _OnTransOutFinish);
            }
        }

        /// <summary>
        /// Runs while the transition covers the screen: it shows the bonus panel, hides the entry
        /// art and main layer, and puts the button bar into the bonus-ready state.
        /// </summary>
        void _OnTransInFinish () {
            if (m_state.state != DO_WAIT_BONUS_ENTER_END) {
                return;
            }

            Show(true);

            SG_GameApp.instance.mainGameStage.bonusEntry.Show (false);
            SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS2_READY);
            SG_GameApp.instance.ShowMainLayer(false);
        }

        void _OnTransOutFinish () {
            if (m_state.state != DO_WAIT_BONUS_ENTER_END) {
                return;
            }

            m_state.Next();
        }

        void DO_WAIT_CLICK_TO_START ()//任何时候恢复时检查这个状态 ,根据状态设置界面 
        {
            if (m_state.state != DO_WAIT_CLICK_TO_START) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- DO_WAIT_CLICK_TO_START");
            // The first visit sets the button bar and music. When recovering, it also redraws the
            // lion, odds, reel face and items from the saved data.
            if (m_beFirst) {
                SG_GameApp.instance.btnBarCtl.SetState (BtnBarCtl.STATE_BONUS2_CLICL_TO_START);
                SoundPlayer.Play(Sound.instance.SD_71Bonus, true);
                m_beFirst = false;

                if (beRecover) {
                    m_lion.Show(true);
                    m_lion.SetAndReady (Convert.ToInt32(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusLion.m_bonusLionPosition));
                    // Cell 23 is the last cell, which ends the round; the sweet is hidden when the
                    // lion is recovered there.
                    if (m_lion.curIndex == 23) {
                        m_sweet.Show (false);
                    }
                    foreach (LionMapItem item in m_lionMapItems) {
                        item.Reset ();
                    }
                    m_oddsTable.ReBindingOdds (SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusLion.m_bonusLionExtraOdds);
                    m_oddsTable.SetReadyView ();
                    m_spinReel.SetFace(Convert.ToInt32(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusLion.m_bonusLionMoveStep));
                    m_spinReel.Down();
                    Show(true);

                    for (int i = 0; i < SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusLion.m_bonusLionItemPosition.Count; ++i) {

                        int bonus2ItemType = Convert.ToInt32(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverBonusLion.m_bonusLionItemPosition [i]);
                        switch (bonus2ItemType) {
                        case 9://Bonus2ItemId.ADD_10:
                        case 10://Bonus2ItemId.ADD_30:
                            m_lionMapItems [i].ShowItem (bonus2ItemType);
                            break;
                        default:
                            break;
                        }
                    }
                }
            } else {
                m_state.Next ();
            }
        }

        /// <summary>
        /// The start button is also the spin button: during DO_WAIT_CLICK_SPIN it starts a spin,
        /// and during DO_WAIT_CLICK_TO_START it begins the round.
        /// </summary>
        void _OnStartBtnClick ()
        {
            if (m_state.state == DO_WAIT_CLICK_SPIN) {
                OnSpinClick ();
                return;
            }
            if (m_state.state != DO_WAIT_CLICK_TO_START) {
                return;
            }
            SGGameLog.Log ("Bonus2 -- _OnStartBtnClick");

            SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS2_PLAY_MODE);

            // A recovered lion is already on its cell, so the walk is skipped; clearing the
            // recovery state here ends recovery mode for the rest of the round.
            if (beRecover) {
                SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverState = -1;
                m_state.Next();
            } else {
                m_lion.WalkTo (0, _OnWalkToStartPosFinish);
            }
        }

        void _OnWalkToStartPosFinish () {
            if (m_state.state != DO_WAIT_CLICK_TO_START) {
                return;
            }



            m_state.Next ();
        }

        /// <summary>
        /// Advances at once on bonus auto-play or for the first spin after the start click;
        /// otherwise it waits for the start button, which calls OnSpinClick.
        /// </summary>
        void DO_WAIT_CLICK_SPIN () {
            if (m_state.state != DO_WAIT_CLICK_SPIN) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- DO_WAIT_CLICK_SPIN");

            if (SG_GameApp.instance.beBonusAutoPlay) {
                m_state.Next();
            } else if (m_beFirstClickStart) {
                m_beFirstClickStart = false;
                m_state.Next();
            } else {
                SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS2_CLICL_TO_START);
            }
        }

        void OnSpinClick () {
            if (m_state.state != DO_WAIT_CLICK_SPIN) {
                return;
            }
            SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS2_PLAY_MODE);
            m_state.Next ();
        }

        /// <summary>
        /// Starts the reel animation and sends the spin request together, so the reel is turning
        /// while the reply is pending.
        /// </summary>
        void DO_WAIT_CMD_ACK () {
            if (m_state.state != DO_WAIT_CMD_ACK) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- DO_WAIT_CMD_ACK");
            m_spinReel.Play (_OnSpinFinish,_OnDownFinish);

            SGCmdSender.instance.SendCommand(42, null);
        }

        /// <summary>
        /// Stores the spin result (steps, final cell, item, wins) where every later step reads it,
        /// and tells the reel that the result has arrived.
        /// </summary>
        void _OnSpinAck ( Command cmd) {
            if (m_state.state != DO_WAIT_CMD_ACK) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- _OnSpinAck");
            CMD_BonusLionSpinAck ack = new CMD_BonusLionSpinAck();
            ack.Unserialize(cmd);
            SG_GameApp.instance.m_cmdBonusLioinSpinAck = ack;
            m_spinReel.SetRecvSpinResult();
            SGGameLog.Log (" -- recv Bonsu2LionSpinAck, data: "+TraceLog.toStr(ack));

            SoundPlayer.Play(Sound.instance.SD_34Timer, false);
            // Schedules _DelayStopSetSpinResultSound, which stops the timer sound started above.
            Call.instance.AddTimeUpdate(_DelayStopSetSpinResultSound, 1, 520, null);
        }

        void _DelayStopSetSpinResultSound (ICallItem item) {
            SoundPlayer.StopSound();
        }

        void _OnSpinFinish () {
            if (m_state.state != DO_WAIT_CMD_ACK) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- _OnSpinFinish");
            // The target cell is clamped to the board: at cell 20 with 5 steps, 25 becomes 23; a
            // negative sum becomes 0.
            int index = m_lion.curIndex + SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_moveSteps;
            if (index > 23) {
                index = 23;
            } else if (index < 0) {
                index = 0;
            }
            // The second argument is true for the last two cells, 22 and 23.
            m_lionMapItems [index].ShowTargetArrow (true, index>=22);

            // Advances to the lion walk after a scheduled delay, so the arrow is shown before the
            // lion moves.
            Call.instance.AddTimeUpdate((ICallItem ICallItem)=>{m_state.Next ();}, 1, 500, null);
        }

        void _OnDownFinish () {
            SGGameLog.Log ("Bonus2 -- _OnDownFinish");
        }

        void DO_WAIT_LION_MOVE () {
            if (m_state.state != DO_WAIT_LION_MOVE) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- DO_WAIT_LION_MOVE");
            // Walks the lion by the server's move steps from its current cell; _OnPlayMoveFinish
            // runs when the walk ends.
            m_lion.WalkTo(m_lion.curIndex + SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_moveSteps, _OnPlayMoveFinish);
        }

        void _OnPlayMoveFinish () {
            if (m_state.state != DO_WAIT_LION_MOVE) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- _OnPlayMoveFinish");

            // Music stops on cells 22 and 23; DO_WAIT_YOU_WIN_END starts the bonus music again for
            // 22 and plays a win sound for 23.
            if (m_lion.curIndex >= 22) {
                SoundPlayer.StopMusic();
            }

            m_lionMapItems [m_lion.curIndex].Reset ();



            // On a transfer, the lion is hidden while its cell plays a trans-out.
            // _OnLionTransOutFinish then plays a trans-in at the server's final position, and
            // _OnLionTransInFinish places the lion there and advances.
            if (SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_beTransfer) {
                m_lion.Show (false);
                m_lionMapItems [m_lion.curIndex].PlayTransOut (m_lion.GetIndexPathFaceTo (m_lion.curIndex), m_darkLayer, _OnLionTransOutFinish);
            } else {
                m_state.Next();
            }
        }

        void _OnLionTransOutFinish () {
            if (m_state.state != DO_WAIT_LION_MOVE) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- _OnLionTransOutFinish");
            m_lionMapItems [m_lion.curIndex].Reset ();

            int m_toIndex = SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_finalPosition;
            m_lionMapItems [m_toIndex].Reset ();
            m_lionMapItems [m_toIndex].PlayTransIn (m_lion.GetIndexPathFaceTo (m_toIndex), m_darkLayer, _OnLionTransInFinish);
        }

        void _OnLionTransInFinish () {
            if (m_state.state != DO_WAIT_LION_MOVE) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- _OnLionTransInFinish");
            // The lion is placed on m_finalPosition, so curIndex matches the server from here on.
            m_lionMapItems [(int)SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_finalPosition].Reset ();
            m_lion.SetAndReady (SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_finalPosition);
            m_lion.Show (true);

            m_state.Next ();
        }

        void DO_WAIT_PRIZE_PLAY_FINISH () {
            if (m_state.state != DO_WAIT_PRIZE_PLAY_FINISH) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- DO_WAIT_PRIZE_PLAY_FINISH");

            if (m_state.state != DO_WAIT_PRIZE_PLAY_FINISH) {
                return;
            }
            
            // Chooses how the prize is shown from the item the lion landed on. Items 1 to 5 play a
            // normal prize, 7 a surprise, 8 doubles the multiplier, and 11 pays every cell. Any
            // other item goes straight to the end of the step.
            switch (SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_getItem) {
            case 1://Bonus2ItemId.ADD_1:
            case 2://Bonus2ItemId.ADD_2:
            case 3://Bonus2ItemId.ADD_3:
            case 4://Bonus2ItemId.ADD_5:
            case 5://Bonus2ItemId.ADD_8:
                // The lion is hidden while its cell plays the prize; _OnPlayPrizeResultFinish
                // shows it again.
                m_lion.Show (false);
                m_lionMapItems [m_lion.curIndex].PlayLionGetPrize (m_lion.GetIndexPathFaceTo (m_lion.curIndex), SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_getItem, SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_itemWin,null);
                m_oddsTable.PlayNormal (SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_getItem, SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_itemWin, _OnPlayNormalPrizeFinish);
                break;
            case 7:
                // The surprise adds the win midway through, in _OnShowSurpriseReadyAddMoney, and
                // ends the step in _OnPlayPrizeResultFinish.
                m_oddsTable.PlaySurprise (m_darkLayer, SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_itemWin, _OnShowSurpriseReadyAddMoney, _OnPlayPrizeResultFinish);
                SoundPlayer.Play(Sound.instance.SD_46JPup, false);
                break;
            case 8:
                // The doubled multiplier only changes wins that _PlayGetAllPrize works out on this
                // client.
                m_curOddsMultiple = 2;
                m_oddsTable.PlayOddsX2 (m_darkLayer, _OnPlayPrizeResultFinish);
                SoundPlayer.Play(Sound.instance.SD_46JPup, false);
                break;
            case 11:
                // Runs the all-prize sequence as a job; _OnAllWinFinish ends the step.
                psJob.AddJob (_PlayGetAllPrize (_OnAllWinGetOneCb, _OnAllWinFinish));
                break;
            default:
                _OnPlayPrizeResultFinish ();
                break;
            }
        }

        void _OnAllWinGetOneCb () {
            if (m_state.state != DO_WAIT_PRIZE_PLAY_FINISH) {
                return;
            }
        }

        /// <summary>
        /// Cells showing a surprise or question keep their look; every other cell is reset before
        /// the step ends.
        /// </summary>
        void _OnAllWinFinish () {
            if (m_state.state != DO_WAIT_PRIZE_PLAY_FINISH) {
                return;
            }

            foreach (LionMapItem item in m_lionMapItems) {
                if (item.IsShowingSurpriseOrQuestion ()) {
                    continue;
                }

                item.Reset ();
            }
            SGGameLog.Log ("Bonus2 -- _OnAllWinFinish");
            _OnPlayPrizeResultFinish ();
        }

        /// <summary>
        /// Waits for the sweet boost animation and a pause, then pays each paying cell in turn.
        /// Item list entry i is cell i, and only items 1 to 5 and 7 pay. Each payment adds its win
        /// to the bars; at the end the bars are overwritten with the server's total win and the
        /// user's money.
        /// </summary>
        IEnumerator _PlayGetAllPrize (System.Action getOneCb, System.Action finishCb) {
            m_sweet.PlayBoost (null);
            while (m_sweet.isPlaying) {
                // Yielding 0 waits one frame per check until the boost animation stops.
                yield return 0;
            }
            yield return new waitTime (800);

            List<int> itemList = SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_itemList;
            int sumWin = 0;

            for (int i = 0; i < itemList.Count; ++i) {
                int itemId = itemList [i];
                if (itemId != 1 &&
                    itemId != 2 &&
                    itemId != 3 &&
                    itemId != 4 &&
                    itemId != 5 &&
                    itemId != 7) {
                    continue;
                }

                int itemWin = 0;
                if (itemId == 7) {
                    int allItemWin = 0;
                    for (int j = 0; j < itemList.Count; ++j) {
                        int _id = itemList [j];
                        if (_id != 1 &&
                            _id != 2 &&
                            _id != 3 &&
                            _id != 4 &&
                            _id != 5) {
                            continue;
                        }

                        // A cell with item k (1 to 5) wins totalBet times multiplier times
                        // m_bonusLionOdds[k-1]; for example, 90 times 2 times odds 5 is 900.
                        allItemWin += SG_GameApp.instance.mainGameStage.totalBet * m_curOddsMultiple * SG_GameApp.instance.m_cmdJoinLobbyComplete.m_gameSetting.m_bonusLionOdds[_id - 1];
                    } 

                    // A surprise cell gets the server's item win minus all the item 1 to 5 cell
                    // wins; for example, 2000 minus 1500 gives 500.
                    itemWin = SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_itemWin - allItemWin;
                } else {
                    itemWin = SG_GameApp.instance.mainGameStage.totalBet * m_curOddsMultiple * SG_GameApp.instance.m_cmdJoinLobbyComplete.m_gameSetting.m_bonusLionOdds[itemId - 1];
                }
                SGGameLog.Log(string.Format("bonus2 all same item({0}) win({1})", itemId, itemWin));
                sumWin += itemWin;
                m_lionMapItems [i].PlayPrize (itemId,itemWin,null);

                m_oddsTable.PlayShortHit (itemId, itemWin, null);

                switch (itemId) {
                    case 1://Bonus2ItemId.ADD_1:
                    case 2://Bonus2ItemId.ADD_2:
                    case 3://Bonus2ItemId.ADD_3:
                        SoundPlayer.Play(Sound.instance.SD_76Mid, false);
                        break;
                    case 4://Bonus2ItemId.ADD_5:
                    case 5://Bonus2ItemId.ADD_8:
                        SoundPlayer.Play(Sound.instance.SD_77Small, false);
                        break;
                        
                default:
                    break;
                }
                yield return new waitTime (400);
                SG_GameApp.instance.btnBarCtl.AddSlotBarWinMoney(itemWin, false);
                SG_GameApp.instance.btnBarCtl.AddTopBarMoney (itemWin, false);

                if (getOneCb != null) {
                    getOneCb ();
                }
            }

            yield return new waitTime (2000);

            // Replaces the running sums added in the loop with the server's totals.
            SG_GameApp.instance.btnBarCtl.SetSlotBarWinMoney (SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_totalWin, true);
            SG_GameApp.instance.btnBarCtl.SetTopBarMoney (SG_GameApp.instance.userMoney, true);

            if (finishCb != null) {
                finishCb ();
            }
        }

        /// <summary>
        /// Called by the surprise animation at its reveal, so the bars gain the item win while the
        /// effect is still playing.
        /// </summary>
        void _OnShowSurpriseReadyAddMoney () {
            if (m_state.state != DO_WAIT_PRIZE_PLAY_FINISH) {
                return;
            }

            SG_GameApp.instance.btnBarCtl.AddTopBarMoney (SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_itemWin, false);
            SG_GameApp.instance.btnBarCtl.AddSlotBarWinMoney (SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_itemWin, false);

        }

        /// <summary>
        /// Adds the item win to both bars, then ends the step after a scheduled delay.
        /// </summary>
        void _OnPlayNormalPrizeFinish () {
            if (m_state.state != DO_WAIT_PRIZE_PLAY_FINISH) {
                return;
            }

            SG_GameApp.instance.btnBarCtl.AddTopBarMoney (SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_itemWin, false);
            SG_GameApp.instance.btnBarCtl.AddSlotBarWinMoney (SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_itemWin, false);

            Call.instance.AddTimeUpdate((ICallItem item)=>{_OnPlayPrizeResultFinish();}, 1, 1200, null);

        }

        /// <summary>
        /// Common end of every prize path: shows the lion again, clears its cell, restores the odds
        /// table and advances.
        /// </summary>
        void _OnPlayPrizeResultFinish () {
            if (m_state.state != DO_WAIT_PRIZE_PLAY_FINISH) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- _OnPlayPrizeResultFinish");
            m_lion.Show (true);
            m_lionMapItems [m_lion.curIndex].Reset ();

            m_oddsTable.SetReadyView ();

            m_state.Next ();
        }

        /// <summary>
        /// Sends the settle request and advances without waiting for its reply.
        /// </summary>
        void DO_WAIT_NEXT_TURN () {
            if (m_state.state != DO_WAIT_NEXT_TURN) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- DO_WAIT_NEXT_TURN");

            SGCmdSender.instance.SendCommand(43, null);

            m_state.Next ();
        }

        void DO_WAIT_YOU_WIN_END (){
            if (m_state.state != DO_WAIT_YOU_WIN_END) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- DO_WAIT_YOU_WIN_END");

            // Cell 23 ends the round and waits for the take button instead of advancing. For other
            // cells the chain moves on, and on cell 22 the bonus music stopped in
            // _OnPlayMoveFinish starts again.
            if (m_lion.curIndex == 23) {
                // Picks the louder win sound when the total win is at least 20 times the total
                // bet; for example, 1800 divided by a bet of 90 gives 20.
                if (SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_totalWin / SG_GameApp.instance.mainGameStage.totalBet >= 20) {
                    SoundPlayer.Play(Sound.instance.SD_13Line2, true);
                }
                else {
                    SoundPlayer.Play(Sound.instance.SD_23Small, true);
                }
                // Hands the bonus total to the main stage before the you-win display plays.
                SG_GameApp.instance.mainGameStage.totalWin = SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_totalWin;

                SG_GameApp.instance.mainGameStage.youWin.Show(true);
                SG_GameApp.instance.mainGameStage.youWin.Ready();
                SG_GameApp.instance.mainGameStage.youWin.Play(_OnYouWinPlayFinish);
            } else if (m_lion.curIndex == 22) {
                SoundPlayer.Play(Sound.instance.SD_71Bonus, true);
                m_state.Next ();
            } else {
                m_state.Next ();
            }

        }

        /// <summary>
        /// Puts the button bar into the wait-for-take state, so the player's take click runs
        /// _OnTakeBtnClick.
        /// </summary>
        void _OnYouWinPlayFinish () {
            if (m_state.state != DO_WAIT_YOU_WIN_END) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- _OnYouWinPlayFinish");
            SG_GameApp.instance.btnBarCtl.SetState (BtnBarCtl.STATE_BONUS2_WAIT_TAKE);
        }

        /// <summary>
        /// Only works at the round's end; it zeroes the slot-bar win before leaving the bonus.
        /// </summary>
        void _OnTakeBtnClick ()
        {
            if (m_state.state != DO_WAIT_YOU_WIN_END) {
                return;
            }

            SGGameLog.Log ("Bonus2 -- _OnTakeBtnClick");
            SG_GameApp.instance.btnBarCtl.SetSlotBarWinMoney(0, true);
            _OnBackToMainStageFinish();
        }

        /// <summary>
        /// Hides the win display, stops music, clears slot effects and frames, hides the bonus
        /// panel and hands control back to the main stage.
        /// </summary>
        void _OnBackToMainStageFinish () {
            if (m_state.state != DO_WAIT_YOU_WIN_END) {
                return;
            }

			SGGameLog.Log ("Bonus2 -- _OnBackToMainStageFinish");

			SG_GameApp.instance.mainGameStage.youWin.Show(false);

			SoundPlayer.StopMusic ();

			foreach (SlotCtl ctl in SG_GameApp.instance.mainGameStage.m_slotMgt.slotCtls) {
				ctl.ClearAllEffect ();
			}

			foreach (FrameCtl ctl in SG_GameApp.instance.mainGameStage.m_frames) {
				ctl.gameObject.SetActive (false);
			}

            m_src.SetActive (false);

			SG_GameApp.instance.fsm.ChangeStage(SG_GameApp.instance.mainGameStage);
        }

		/// <summary>
		/// Registered in Start; the spin, info, home, add and sub buttons have no effect during
		/// this stage.
		/// </summary>
		void _OnSpinBtnClick(int totalBet)
		{

		}

		void _OnStopBtnClick()
		{

		}

		void _OnInfoBtnClick()
		{

		}

		void _OnHomeBtnClick()
		{

		}

		void _OnAddBtnClick()
		{

		}

		void _OnSubBtnClick()
		{

		}

		/// <summary>
		/// Auto-mode changes pass through to the main stage, which keeps that setting.
		/// </summary>
		void _OnAutoModeChange(bool beAutoMode)
		{
			SG_GameApp.instance.mainGameStage.OnAutoModeChange (beAutoMode);
		}
	}
}
