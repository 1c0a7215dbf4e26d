/*
 * Runs one main slot round as an ordered chain of six handlers: wait for a spin, wait for the
 * server's spin acknowledgement while the reels roll, wait for every reel to stop, play line
 * patterns, wait for symbol effects, then show the win. Button callbacks, SlotMgt reel callbacks,
 * server commands and delayed calls on Call first compare m_state.state with the handler they
 * belong to, and they drop out if the round has moved on, so late or repeated events do nothing.
 * The spin result is stored in SG_GameApp.instance.m_cmdMainSpinAck when the acknowledgement
 * arrives, and the later steps read it from there. A fever pattern switches reel stopping to a
 * timed sequence, and at the end the prize type either advances the chain or changes to another
 * stage.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using lannelio;
using Bralefen.Common;


namespace SeasonsGreetings
{
	class MainGameStage : BaseStage
	{
		/// <summary>
		/// Gaps between stopping the remaining normal reels during fever: the 600 value is used
		/// normally, and the 130 value once a failed fever reel has stopped.
		/// </summary>
		const int FEVER_NORMAL_RELL_DELAY_TIME = 600;
		const int FEVER_NORMAL_RELL_DELAY_TIME2 = 130;
		
		private ProcessChain m_state;

		public List<BulbCtl> m_bulbs;
		//bonus line 1-9
		public List<LineCtrl> m_lines;
		//card 1-15
		public List<FrameCtl> m_frames;
		public BtnBarCtl m_btnBarCtrl;
		//control 15 reel rolling and stop
		public SlotMgt m_slotMgt;

		private bool m_beAutoPlayMode;
		private List<int> m_feverHitIndex = new List<int>();
		private List<int> m_feverFailedIndex = new List<int>();
		//在FEVER演出中会随机停一些普通转轮
		private List<int> m_feverStopNormalReel = new List<int>();
		private bool m_beFeverPerformance;

		//按钮提前按下的时候，状态为true
		private bool m_beCallStop;
		private bool m_beSetedReelPanelResult;
		/// <summary>
		/// Next position in m_feverHitIndex that _OnShowFeverFrame stops; it is zeroed for each
		/// spin.
		/// </summary>
		private int m_curStopFeverFrameIndex;
		private List<HoldFrame> m_holdFrames;
		/// <summary>
		/// Set when a reel in m_feverFailedIndex stops during fever, so the lose sound plays once
		/// and the later normal reels stop at the shorter gap.
		/// </summary>
		private bool m_beHitedFailedIndex;
		//截点判定模型,
		private ListenModel m_listenModel;

		private LinePatternModel m_linePatternCtl;
		private YouWin m_youWin;
		private int m_totalBet;
		private int m_totalWin;
		
		private BonusEntry m_bonusEntry;
		private bool m_beStopable;
		private BonusTransEntry m_bonsuTransEntry;
		private InfoPageCtl m_infoPage;
		
		public MainGameStage ()
		{
			GameObject go = null;

			m_bulbs = new List<BulbCtl>();
			go = GameObject.Find("Panel60_Bulbs");
			// Index i holds the child named Bulb(i+1); m_lines is built the same way.
			for (int i = 0; i < 9; i++) {
				BulbCtl bulb = go.transform.Find(string.Format("Bulb{0}",i+1)).GetComponent<BulbCtl>();
				m_bulbs.Add(bulb);
			}
			
			m_frames = new List<FrameCtl>();
			go = GameObject.Find("Panel30_FrameBox");
			for (int i = 0; i < 15; i++) {
				FrameCtl frame = go.transform.FindChild(string.Format("w{0}",i+1)).GetComponent<FrameCtl>();
				m_frames.Add(frame);
			}
			// The frames are reordered by on-screen position through
			// Utility.SortGameObjectByXThenY, so list order need not follow the w1..w15 names.
			m_frames.Sort((FrameCtl c1, FrameCtl c2)=>{
				return Utility.SortGameObjectByXThenY(c1.gameObject, c2.gameObject);
			}
			); 
			
			m_lines = new List<LineCtrl>();
			go = GameObject.Find("Panel50_Lines");
			for (int i = 0; i < 9; i++) {
				LineCtrl line = go.transform.FindChild(string.Format("Line{0}",i+1)).GetComponent<LineCtrl>();
				m_lines.Add(line);
			}

			m_listenModel = new ListenModel();

			m_holdFrames = new List<HoldFrame>();
			for (int i = 0; i < 15; i++) {
				m_holdFrames.Add(new HoldFrame(i));
			}
			
			m_slotMgt = new SlotMgt();
			// Start sets the same timings and reel callback again.
			m_slotMgt.autoStopTime = 550;
			m_slotMgt.singleReelStopDuration = 110;

			m_slotMgt.onEachReelReadyStop = _OnEachReelReadyStop;

			m_btnBarCtrl = new BtnBarCtl();
			
			m_youWin = new YouWin();
			
			// The pattern model receives the line, bulb and frame lists and the slot controls, so
			// it is built only after all of them exist.
			m_linePatternCtl = new LinePatternModel(m_lines, m_bulbs, m_frames, m_slotMgt.slotCtls);
			m_bonusEntry = new BonusEntry();
			m_bonsuTransEntry = new BonusTransEntry();
			m_infoPage = new InfoPageCtl();
			
			m_state = new ProcessChain();
			// The handlers are registered in round order; Next steps forward one handler, and each
			// handler repeats its own state check on entry.
			m_state.Initialize(new System.Action[]{
				DO_WAIT_SPIN,
				DO_WAIT_SPIN_ACK_AND_ON_ROLLING,
				DO_WAIT_REEL_STOP,
				DO_WAIT_LINE_PATTERN_END,
				DO_WAIT_SYMBOL_GREETING_END,
				DO_WAIT_YOU_WIN_END,
			});
		}

		public int totalBet { get{return m_totalBet;} set{m_totalBet = value;} }
		public int totalWin { get{return m_totalWin;} set{m_totalWin = value;} }
		public bool beAutoPlaying { get{return m_beAutoPlayMode;} }
		public LinePatternModel linePatternCtl {get{return m_linePatternCtl;}}
		public YouWin youWin { get{return m_youWin;} }
		public BonusEntry bonusEntry { get{return m_bonusEntry;} }
		public BonusTransEntry bonusTransEntry { get{return m_bonsuTransEntry;} }
		
		public void Start()
		{
			SG_GameApp.instance.ShowMainLayer(true);
			m_slotMgt.SetRealSpinMode(false);
			m_slotMgt.autoStopTime = 550;
			m_slotMgt.singleReelStopDuration = 110;
			m_slotMgt.onEachReelReadyStop = _OnEachReelReadyStop;
			// Start shows the faces from the stored spin acknowledgement, so m_cmdMainSpinAck must
			// already be set before Start is called.
			m_slotMgt.SetReelFace(Utility.ConvertArrayType<int>(SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace.ToArray()));
			
			foreach (var frame in m_lines) {
				frame.Show(false);
			}

			foreach (var bulb in m_bulbs) {
				bulb.SetNormal();
			}
			// Spin and stop share one button, because _OnSpinBtnClick turns into a stop press
			// while the reels are rolling.
			m_btnBarCtrl.SetCallback(
				_OnSpinBtnClick, 
				_OnTakeBtnClick,
				_OnStartBtnClick, 
				_OnInfoBtnClick, 
				_OnHomeBtnClick,
				_OnAddBtnClick,
				_OnSubBtnClick ,
				OnAutoModeChange
				);

			m_state.Reset();
			m_state.Start();
		}
		
		public void End()
		{
			m_state.Reset();
		}
		
		public void Update ()
		{
			// The symbol effects have no end callback, so the greeting step is ended by polling
			// here on every frame.
			m_slotMgt.Update();//check to force stop slotbar or slot
			if (m_state.state == DO_WAIT_SYMBOL_GREETING_END && !m_linePatternCtl.IsSymbolEffectPlaying()) {
				_OnSymbolGreetingEnd();
			}
		}
		
		public void OnCommand(Command cmd)
		{
			// Type 1 carries the spin acknowledgement; type 2 is only logged, and any other type
			// is ignored.
			switch (cmd.type) {
			case 1:
				_OnRecvMainSpinAck(cmd);
				break;
			case 2:
				_OnCmdMainSettleAck();
				break;

			default:
				break;
			}
		}

		void _OnTakeBtnClick()
		{
		}
		
		void _OnStartBtnClick()
		{
		}
		
		
		void _OnInfoBtnClick()
		{
			// The info page toggles only between spins, and opening it clears the previous result
			// from the display first.
			if (m_state.state != DO_WAIT_SPIN) {
				return;
			}
			
			if (m_infoPage.isActive) {
				m_infoPage.PlayHide(true);
			} else {
				_SetReadySpinFace();
				m_btnBarCtrl.SetState (BtnBarCtl.STATE_SHOW_INFO_PAGE);
				m_infoPage.PlayShow(_OnShowInfoPageFinish);
			}
		}
		
		void _OnShowInfoPageFinish()
		{
			m_btnBarCtrl.SetState (BtnBarCtl.STATE_SPIN_READY);
		}
		
		void _OnHomeBtnClick()
		{
			SoundPlayer.StopMusic();
			SoundPlayer.StopSound();
			lannelio.SoundPlayer.StopAll();
			SGGameClient.Instance.Leave();
		}
		
		void _OnAddBtnClick()
		{
			
			// Bet presses act only between spins; they clear the previous result display and play
			// the bet sound.
			if (m_state.state != DO_WAIT_SPIN) {
				return;
			}
			_SetReadySpinFace();
			SoundPlayer.Play(Sound.instance.SD_BET, false);
		}
		
		void _OnSubBtnClick()
		{
			
			if (m_state.state != DO_WAIT_SPIN) {
				return;
			}
			_SetReadySpinFace();
			SoundPlayer.Play(Sound.instance.SD_BET, false);
		}

		public void OnAutoModeChange(bool beAutoMode)
		{
			m_beAutoPlayMode = beAutoMode;

			// Leaving auto mode restores the button state that BtnBarCtl saved, if there is one.
			if (!beAutoMode && m_btnBarCtrl.autoPlaySwitchedBtnState != null) {
				m_btnBarCtrl.SetState (m_btnBarCtrl.autoPlaySwitchedBtnState);
			}
		}

		
		private void DO_WAIT_SPIN()
		{
			SGGameLog.Log("Enter main Game state - DO_WAIT_SPIN");
			if (m_state.state != DO_WAIT_SPIN) {
				return;
			}
			// Unlocks the money sync that was locked when the spin started, then zeroes the round
			// totals.
			SG_GameApp.instance.lockSyncMoney = false;
			if (beAutoPlaying) {
				SG_GameApp.instance.SynncMoneyUI(true);

			}
			m_totalBet = 0;
			m_totalWin = 0;

			m_btnBarCtrl.SetState (BtnBarCtl.STATE_SPIN_READY);
			m_btnBarCtrl.SetSpinState (IG_SlotBar.SpinState.State_SpinFinish);
		}
		
		private void _SetReadySpinFace()
		{ 
			// Outside DO_WAIT_SPIN the display is left as it is, so bet or info presses in the
			// middle of a round cannot wipe the reels.
			if (m_state.state != DO_WAIT_SPIN) {
				return;
			}
			foreach (var frame in m_lines) {
				frame.Show(false);
			}
			foreach (var bulb in m_bulbs) {
				bulb.SetNormal();
			}
			foreach (var frame in m_frames) {
				frame.Show (false);
			}

			foreach (var frame in m_holdFrames) {
				frame.Show (false);
			}

			foreach(var slotCtl in m_slotMgt.slotCtls) {
				slotCtl.ClearAllEffect();
			}

			m_youWin.Show (false);
			m_btnBarCtrl.SetSlotBarWinMoney (0, true);
			m_infoPage.PlayHide(false);
			SoundPlayer.StopMusic();
			SoundPlayer.StopSound();

		}
		
		//点击旋转按钮
		private void _OnSpinBtnClick(int totalBet)
		{
			
			// While waiting for the acknowledgement or for the reels to stop, a press is handled
			// as a stop.
			if (m_state.state == DO_WAIT_SPIN_ACK_AND_ON_ROLLING
			    || m_state.state == DO_WAIT_REEL_STOP) {
				SGGameLog.Log("Stop Btn Click");
				_OnStopBtnClick();
				return;
			}
			if (m_state.state != DO_WAIT_SPIN) {
				return;
			}
			
			SGGameLog.Log("START SPIN");
			m_btnBarCtrl.SetState (BtnBarCtl.STATE_CLICK_SPIN);
			_SetReadySpinFace();
			// If the money check fails, the chain is reset and started again, which leaves the
			// round waiting for a spin without sending a request.
			if (!Utility.CheckMoneyInThemeGate ()) {
				m_state.Reset ();
				m_state.Start ();
				return;
			}

			SoundPlayer.StopMusic();
			SoundPlayer.Play(Sound.instance.SD_10Wheel, true);

			SG_GameApp.instance.lockSyncMoney = true;
			// Shows the balance minus the bet straight away, clamped at 0; for example, a balance
			// of 50 with a bet of 90 shows 0.
			int top = SG_GameApp.instance.userMoney - totalBet;
			if (top < 0) {
				top = 0;
			}
			m_btnBarCtrl.SetTopBarMoney (top, true);
			m_beFeverPerformance = false;
			
			m_beCallStop = false;
			m_beSetedReelPanelResult = false;
			m_beHitedFailedIndex = false;
			m_totalBet = totalBet;
			m_totalWin = 0;
			m_curStopFeverFrameIndex = 0;
			m_beStopable = false;
			
			//reset all content(clear all effect)
			m_slotMgt.ClearAllEffect();
			//把全部面板都改成随机状态并开始滚动
			m_slotMgt.ReadyNextSpin();
			// The reels start rolling before the request is sent, and the real result is applied
			// later in DO_WAIT_REEL_STOP.
			m_slotMgt.Spin(_OnSpinStopable, _OnSingleReelFinish, _OnAllReelFinish, null);
			//发送spin
			
			CMD_MainSpinReq req = new CMD_MainSpinReq();
			req.m_selectLine = (byte)9;

			// All 9 lines are played, so the line bet is the total divided by 9 with integer
			// division; 90 gives 10, and 95 also gives 10.
			req.m_lineBet = System.Convert.ToUInt16 (totalBet / 9);
			SGCmdSender.instance.SendCommand((byte)1, req);
			
			m_state.Next();
		}
		
		private void DO_WAIT_SPIN_ACK_AND_ON_ROLLING()
		{
			SGGameLog.Log("Enter main Game state - DO_WAIT_SPIN_ACK_AND_ON_ROLLING");
			if (m_state.state != DO_WAIT_SPIN_ACK_AND_ON_ROLLING) {
				return;
			}
		}
		
		///recv spin respond
		private void _OnRecvMainSpinAck(Command cmd)
		{
			// An acknowledgement that arrives in any other state is discarded.
			if (m_state.state != DO_WAIT_SPIN_ACK_AND_ON_ROLLING) {
				return;
			}

			CMD_MainSpinAck ack = new CMD_MainSpinAck();
			ack.Unserialize(cmd);
			SGGameLog.Log(string.Format ("-- recv mainSpinAck, data{0}", TraceLog.toStr (ack)));
			// The acknowledgement is stored before the charge check, so it is kept even when
			// charging failed.
			SG_GameApp.instance.m_cmdMainSpinAck = ack;
			
			m_totalWin = ack.m_totalWin;
			// Any nonzero charge result shows a warning, whose confirm stops the reels and restarts
			// the chain at DO_WAIT_SPIN; values 1 and 2 show the bet error and the rest show the
			// spin-data error.
			if (ack.m_chargeResult != 0) {
				if (ack.m_chargeResult == 1 || ack.m_chargeResult == 2) {
					TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning
					                                      , TopViewModel.MessageUI_BtnType.OnlyConfirm
					                                      , lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.BET_ERROR)
					                                      , new TopViewModel.TopMenuEventDelegate(_OnServerChargeFailed)
					                                      );
				} else {
					TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning
					                                      , TopViewModel.MessageUI_BtnType.OnlyConfirm
					                                      , lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.SERVER_DATA_ERROR_MAINGAME_SPIN_ACK)
					                                      , new TopViewModel.TopMenuEventDelegate(_OnServerChargeFailed)
					                                      );
				}
				
				
				SGGameLog.Warning("main spin charge failed!");
				return;
			}
			
			//set result
			int[] reelFaces = Utility.ConvertArrayType<int>(SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace.ToArray());
			// Fills the lists of fever-hit reels and fever-failed reels from the faces.
			Utility.GetFeverLikeInfo(reelFaces, m_feverHitIndex, m_feverFailedIndex);
			//init array:m_feverStopNormalReel 
			m_feverStopNormalReel.Clear();
			//these value is feverStopNormalReel index ,when one of them was set to false,they should be stoped
			m_feverStopNormalReel.AddRange(new int[]{0,1,2,3,4,5,6,7,8,9,10,11,12,13,14});


			// Removes the fever-hit reels, so the list keeps only the reels to stop one by one
			// afterwards; for example, hits on reels 2 and 7 leave 13 reels.
			for (int i = 0; i < m_feverHitIndex.Count; i++) {
				int index = m_feverStopNormalReel.IndexOf(m_feverHitIndex[i]);
				if (index != -1) {
					m_feverStopNormalReel.RemoveAt(index);
				}
			}
			
			
			//find fever trigger
			int feverType = Utility.IsPatternLikeFever(reelFaces);

			// Results 1 and 2 both turn on the fever performance; any other value means a normal
			// stop.
			switch (feverType) {
			case 1 :
				m_beFeverPerformance = true;
				break;
			case 2 :
				m_beFeverPerformance = true;
				break;
			default:
				m_beFeverPerformance = false;
				break;
			}
			
			if (m_beFeverPerformance) {
				SGGameLog.Log("triger fever performance!");
			}
			
			m_state.Next();
		}
		
		private void _OnServerChargeFailed()
		{
			if (m_state.state != DO_WAIT_SPIN_ACK_AND_ON_ROLLING) {
				return;
			}
			SoundPlayer.StopMusic();
			// A fixed set of faces is applied so the rolling reels can land, and then the chain
			// restarts.
			int[] reelFaces = new int[]{1,2,3,4,5,6,7,8,3,2,1,4,5,5,6};
			m_slotMgt.SetSpinResult(reelFaces);
			m_state.Reset();
			m_state.Start();
		}
		
		private void DO_WAIT_REEL_STOP()
		{
			SGGameLog.Log("Enter main Game state - DO_WAIT_REEL_STOP");
			if (m_state.state != DO_WAIT_REEL_STOP) {
				return;
			}
			// During fever, the result is applied from a call scheduled on Call with a 1500 delay
			// instead of at once.
			if (m_beFeverPerformance) {
				Call.instance.AddTimeUpdate((ICallItem item)=>{
					//set spin result
					_SetSpinResult();
				}, 1, 1500);
			} else {
				_SetSpinResult();
			}

		}
		
		void _SetSpinResult()
		{
			if (m_state.state != DO_WAIT_REEL_STOP) {
				return;
			}
			m_slotMgt.SetSpinResult(Utility.ConvertArrayType<int>(SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace.ToArray()));
			// In fever mode, all 15 reels get HandUp, and then _OnShowFeverFrame stops the
			// fever-hit reels on a repeating 250 timer.
			if (m_beFeverPerformance) {
				for (int i = 0; i < 15; i++) {
					m_slotMgt.HandUp(i, 99000);
				}
				Call.instance.AddTimeUpdate(_OnShowFeverFrame, 0, 250);
			}
			// Lets a later stop press stop every reel at once.
			m_beSetedReelPanelResult = true;
		}
		
		private void _OnSpinStopable()
		{
			if (m_state.state != DO_WAIT_REEL_STOP && m_state.state != DO_WAIT_SPIN_ACK_AND_ON_ROLLING) {
				return;
			}
			// A stop press made earlier is acted on here unless fever is playing; without one, the
			// button switches to its rolling state.
			m_beStopable = true;

			if (m_beCallStop && !m_beFeverPerformance) {
				m_slotMgt.StopAll();
			} else if (m_beStopable && !m_beCallStop) { //可以停止  但是用户没有按下停止按钮
				m_btnBarCtrl.SetState (BtnBarCtl.STATE_ROLLING);
			}
			
		}
		
		
		private void _OnStopBtnClick()
		{
			if (m_state.state != DO_WAIT_REEL_STOP && m_state.state != DO_WAIT_SPIN_ACK_AND_ON_ROLLING) {
				return;
			}
			m_btnBarCtrl.SetState (BtnBarCtl.STATE_CALL_STOP);
			m_beCallStop = true;
			// Before the result is set, the press is only recorded, and _OnSpinStopable acts on
			// it.
			if (m_beSetedReelPanelResult) {
				m_slotMgt.StopAll();
			}
		}
		
		private void _OnShowFeverFrame(ICallItem item)
		{
			
			if (m_state.state != DO_WAIT_REEL_STOP) {
				Call.instance.Remove(_OnShowFeverFrame);
				return;
			} 
			// The call removes itself after the fifth stop, so it reads positions 0 to 4 of
			// m_feverHitIndex.
			m_slotMgt.StopSingleReel(m_feverHitIndex[m_curStopFeverFrameIndex++]);
			if (m_curStopFeverFrameIndex >= 5) {
				Call.instance.Remove(_OnShowFeverFrame);
			}
		}
		
		private void _OnEachReelReadyStop(int index)
		{
			// A reel that passes the listen rule is switched to direct stop, and a fever-hit reel
			// also schedules the win sound with an 80 delay.
			if (_listenRuleCheckOK(index)) {
				m_slotMgt.SetDirectStopMode(index);
			}
			
			if (m_feverHitIndex.Contains(index)) {
				Call.instance.AddTimeUpdate((ICallItem it)=>{
					SoundPlayer.Play(Sound.instance.SD_70Win, false);
				}, 1, 80);
			}
		}
		
		private bool _listenRuleCheckOK(int reelIndex)
		{
			
			// The rule passes only for a bonus symbol while the main stage is still current; reel
			// 13 also needs one bonus on reels 0 to 12, and reel 14 needs two bonuses on reels 0
			// to 13.
			if (SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace[reelIndex] != (int)eSymbol.Sym_Bonus) {
				return false;
			}
			//if maingame over
			if (SG_GameApp.instance.fsm.curStage != SG_GameApp.instance.mainGameStage) {
				return false;
			}
			
			int showBonusSymbolCounts = _getShowBonusSymbolCounts(reelIndex);
			
			if (reelIndex == 13 && showBonusSymbolCounts < 1) {
				return false;
			}
			
			if (reelIndex == 14 && showBonusSymbolCounts < 2) {
				
				return false;
			}
			return true;
		}
		
		private int _getShowBonusSymbolCounts(int len)
		{
			// Counts bonus symbols on reels 0 to len-1 of the stored result; for example, len 14
			// with bonuses on reels 3 and 9 gives 2.
			int reelIndex = 0;
			int beHited = 0;
			while (reelIndex < len) {
				if (SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace[reelIndex] == (int)eSymbol.Sym_Bonus) {
					beHited++;
				}
				reelIndex++;
			}
			
			return beHited;
		}
		
		
		private void _OnSingleReelFinish(int index)
		{
			if (m_state.state != DO_WAIT_REEL_STOP) {
				return;
			}
			// During fever, the stop of the last fever-hit reel schedules the normal-reel stops
			// after 1600, and the first failed fever reel plays the lose sound. Outside fever,
			// reels that pass the listen rule are reported to m_listenModel.
			if (m_beFeverPerformance) {
				if (m_feverHitIndex.Contains(index)) {
					if (m_feverHitIndex[m_feverHitIndex.Count - 1] == index) {
						Call.instance.AddTimeUpdate(_FeverStopNormalReel, 1, 1600);
					}
				} else if (m_feverFailedIndex.Contains(index)){
					if (!m_beHitedFailedIndex) {
						SoundPlayer.Play(Sound.instance.SD_24Lose, false);
					}
					m_beHitedFailedIndex = true;
				}
				
			} else if (_listenRuleCheckOK(index)) {
				m_listenModel.OnReelStoped(index);
			}
		}


		private void _FeverStopNormalReel(ICallItem item)
		{
			
			if (m_state.state != DO_WAIT_REEL_STOP) {
				return;
			}
			// Stops the first reel left in the list and removes it; while reels remain, it cancels
			// its own call and schedules itself again at the gap chosen by m_beHitedFailedIndex.
			m_slotMgt.StopSingleReel(m_feverStopNormalReel[0]);
			m_feverStopNormalReel.RemoveAt(0);
			if (m_feverStopNormalReel.Count > 0) {
				Call.instance.Remove(_FeverStopNormalReel);
				if (m_beHitedFailedIndex) {
					Call.instance.AddTimeUpdate(_FeverStopNormalReel, 1, 
					                            FEVER_NORMAL_RELL_DELAY_TIME2);
				} else {
					Call.instance.AddTimeUpdate(_FeverStopNormalReel, 1,
					                            FEVER_NORMAL_RELL_DELAY_TIME);
				}
			}			
		}

		private void _OnAllReelFinish()
		{
			if (m_state.state != DO_WAIT_REEL_STOP) {
				return;
			}
			//停止按钮至结束状态
			m_btnBarCtrl.SetState (BtnBarCtl.STATE_STOPED);
			//删除满足次数限制的call
			Call.instance.Remove(_DelayOnReelFinish);

			// The round advances after 500 when the listen model is in state 4, or after 450
			// otherwise; the preceding Remove keeps only one pending advance call.
			if (m_listenModel.state == 4
			    ) {
				Call.instance.AddTimeUpdate(_DelayOnReelFinish, 1, 500);
			} else {
				Call.instance.AddTimeUpdate(_DelayOnReelFinish, 1, 450);
			}
			Call.instance.AddTimeUpdate((ICallItem item)=>{
				SoundPlayer.StopMusic();
			}, 1, 200);
		}
		
		
		///延迟执行StopReelFinish()，防止maingame结果不正确
		private void _DelayOnReelFinish(ICallItem item)
		{
			if (m_state.state != DO_WAIT_REEL_STOP) {
				return;
			}
			// Clears the listen state and the hold frames before the line-pattern step begins.
			m_listenModel.Reset();
			foreach (var frame in m_holdFrames) {
				frame.Show (false);
			}

			m_state.Next();
		}
		
		
		private void DO_WAIT_LINE_PATTERN_END()
		{
			SGGameLog.Log("Enter main Game state - DO_WAIT_LINE_PATTERN_END");
			if (m_state.state != DO_WAIT_LINE_PATTERN_END) {
				return;
			}
			m_btnBarCtrl.SetState (BtnBarCtl.STATE_LINE_PATTERN);
			// Fever prizes skip line drawing and advance at once.
			if (SG_GameApp.instance.m_cmdMainSpinAck.m_prizeType == (uint)ePricePoolType.ePricePoolType_Fever) {
				//no need to render ,skip this stage
				_OnLinePatternPlayEnd();
			} else {
				m_linePatternCtl.Play(SG_GameApp.instance.m_cmdMainSpinAck.m_lineInfo, _OnLinePatternPlayEnd, 500);
			}
			
		}
		
		private void _OnLinePatternPlayEnd()
		{
			if (m_state.state != DO_WAIT_LINE_PATTERN_END) {
				return;
			}
			m_state.Next();
		}
		
		private void DO_WAIT_SYMBOL_GREETING_END()
		{
			SGGameLog.Log("Enter main Game state - DO_WAIT_SYMBOL_GREETING_END");
			if (m_state.state != DO_WAIT_SYMBOL_GREETING_END) {
				return;
			}

			m_btnBarCtrl.SetState (BtnBarCtl.STATE_SYMBOL_GREETING);
		}
		
		private void _OnSymbolGreetingEnd()
		{
			if (m_state.state != DO_WAIT_SYMBOL_GREETING_END) {
				return;
			}
			m_state.Next();
		}
		
		private void DO_WAIT_YOU_WIN_END()
		{
			SGGameLog.Log("Enter main Game state - DO_WAIT_YOU_WIN_END");
			if (m_state.state != DO_WAIT_YOU_WIN_END) {
				return;
			}
			
			// The win money is shown first, and the YouWin display follows after 500 for a win or
			// at once when the win is zero.
			m_btnBarCtrl.SetSlotBarWinMoney (SG_GameApp.instance.m_cmdMainSpinAck.m_totalWin, true);
			if (SG_GameApp.instance.m_cmdMainSpinAck.m_totalWin > 0) {
				Call.instance.AddTimeUpdate(_DelayPlayYouWin, 1, 500);
			} else {
				_DelayPlayYouWin(null);
			}
			
		}

		private void _DelayPlayYouWin(ICallItem item)
		{
			if (m_state.state != DO_WAIT_YOU_WIN_END) {
				return;
			}
			m_youWin.Show(true);
			m_youWin.Play(_OnYouWinPlayFinish);
			//send server account your balance
			SGCmdSender.instance.SendCommand((byte)2, null);
		}
		
		private void _OnYouWinPlayFinish()
		{
			if (m_state.state != DO_WAIT_YOU_WIN_END) {
				return;
			}
			
			// The win is credited to the top bar before branching on the prize type.
			m_btnBarCtrl.AddTopBarMoney (SG_GameApp.instance.m_cmdMainSpinAck.m_totalWin, false);
			switch (SG_GameApp.instance.m_cmdMainSpinAck.m_prizeType)
			{
			// No-win and normal prizes move the chain on, waiting 2000 first when auto play has a
			// positive win. The other listed prize types change to their own stages, and an
			// unknown type leaves the chain where it is.
			case (int)ePricePoolType.ePricePoolType_NoWin:
			case (int)ePricePoolType.ePricePoolType_Normal:
				if (beAutoPlaying && totalWin > 0) {
					Call.instance.AddTimeUpdate ((ICallItem ICallItem) => {
						m_state.Next();
					}, 1, 2000);
				} else {
					m_state.Next();
				}
				break;
			case (int)ePricePoolType.ePricePoolType_Fever:
				SG_GameApp.instance.fsm.ChangeStage(SG_GameApp.instance.feverGameStage);
				break;
			case (int)ePricePoolType.ePricePoolType_XmasBonus:
				SG_GameApp.instance.fsm.ChangeStage(SG_GameApp.instance.bonusXmasStage);
				break;
			case (int)ePricePoolType.ePricePoolType_LionBonus:
				SG_GameApp.instance.fsm.ChangeStage(SG_GameApp.instance.bonusLionStage);
				break;
			case (int)ePricePoolType.ePricePoolType_KitchenBonus:
				SG_GameApp.instance.fsm.ChangeStage(SG_GameApp.instance.bonusKitchenStage);
				break;
			default:
				return;
			}
		}
		
		private void _DelayChangeNextStage()
		{
		}
		
		private void _OnCmdMainSettleAck()
		{
			SGGameLog.Log("-- recv mainSettleAck");
		}
	}
	
}
