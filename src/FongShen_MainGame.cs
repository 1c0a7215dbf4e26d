/*
 * Runs one slot-machine theme as a per-frame state machine. Update dispatches on m_stu, and most
 * state methods poll boolean flags that receive callbacks on FongShen_Join_Recv and UI callbacks
 * set, then assign the next state. A base round goes from spin click through the spin request,
 * reel stop and settle to the result display. The next-status values in FongShen_GameData branch
 * into a listen sub-game or an all-same sub-game, each with its own start, spin and settle
 * request/ack cycle, before control returns to ShowResult and the money-rolling wait that loops
 * back to INIT. Timed steps count frames in nMainCounter, so at the 60 fps target set in Awake, 60
 * ticks are about one second. Round data is shared through static FongShen_GameData fields, and
 * WaitJoinComplete can re-enter either sub-game from saved recover data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using lannelio;
using NS_FongShen;
using UnityEngine;

public class FongShen_MainGame : MonoBehaviour
{
	/// <summary>
	/// 0xf is 15, the same count of reel cells that the loops below index as 0 to 14.
	/// </summary>
	private const int WHEEL_NUM = 0xf;

	/// <summary>
	/// The state Update dispatches on each frame; handlers change it directly, and setting it to
	/// WAIT parks the machine because Update has no case for WAIT.
	/// </summary>
	private FongShen_MainGame.State m_stu = FongShen_MainGame.State.NONE;

	/// <summary>
	/// Receives the outgoing state on most transitions.
	/// </summary>
	private FongShen_MainGame.State m_preStu = FongShen_MainGame.State.NONE;

	private FongShen_GlobalResource GlobalResource;

	private FongShen_Join_Send JoinSend;

	/// <summary>
	/// Per-instance join flag, set by onRecvJoinLobbyComplete or by local mode in Start;
	/// WaitJoinComplete only tries the recover paths when both this and the static
	/// FongShen_GameData flag are true.
	/// </summary>
	private bool m_bJoinLobbyComplete;

	/// <summary>
	/// Ack flags like this one are set by the matching onRecv callback, and the waiting state polls
	/// them; _initFlag clears them all at INIT so a stale ack from the last round cannot pass a new
	/// wait.
	/// </summary>
	private bool m_bSpinAck;

	private bool m_bSettleAck;

	/// <summary>
	/// Amount buffered between a money-added notice and the moment _addUsrMoney applies it to the
	/// top bar; it is zeroed once applied.
	/// </summary>
	private int m_iAddMoney;

	/// <summary>
	/// Passed to every SlotBar.SetMoney call; set true when a spin starts and reset to the
	/// auto-spin setting in WaitMoneyRolling before the next INIT.
	/// </summary>
	private bool m_bIgnoreCheckBtn;

	private bool m_bAutoSpin;

	private bool m_bSpinStartClick;

	private bool m_bSpinStopClick;

	/// <summary>
	/// Only written through the out parameter of SlotBar.SetMoney; init stays in INIT every frame
	/// until it is true.
	/// </summary>
	private bool m_bCanSpinNext;

	/// <summary>
	/// Set by the top bar's finish-rolling callback; WaitMoneyRolling holds until it is true unless
	/// the spin's total win is zero.
	/// </summary>
	private bool m_bMoneyRolling;

	/// <summary>
	/// Gate that ShowResult waits on; set by onLineResultOK when the line animation ends, or
	/// directly when there is no line animation to wait for (no win, recovery, or after the
	/// all-same display).
	/// </summary>
	private bool m_bLineResultShow;

	private bool m_bLoopResultShow;

	private bool m_bShowYouWinOK;

	private bool m_bListenStartAck;

	private bool m_bListenSpinAck;

	private bool m_bListenSettleAck;

	private bool m_bAllSameStartAck;

	private bool m_bAllSameSpinAck;

	private bool m_bAllSameSettleAck;

	private int m_iTotalBet;

	/// <summary>
	/// Per-state frame counter; transitions reset it to 0, and timed states compare it to fixed
	/// tick numbers, e.g. 120 ticks is about 2 seconds at 60 fps.
	/// </summary>
	private int nMainCounter;

	/// <summary>
	/// Win level of the finished round: 0 none, 1 below ten times the bet, 2 at least ten times, 3
	/// at least twenty times; WaitMoneyRolling uses it to choose the auto-spin pause.
	/// </summary>
	private int nMainGameWinLevel;

	/// <summary>
	/// Number of win lines shown so far in the round; passed to Sound_WinLine so each successive
	/// line gets the next sound index.
	/// </summary>
	private int nCalWinLineTimes;

	/// <summary>
	/// Set to 1 when an all-same spin hits every cell; ShowYouWin then picks Sound_WinLevel3 for
	/// manual play.
	/// </summary>
	private int m_AllSameGameHitSuccess;

	/// <summary>
	/// Absolute nMainCounter value at which a scheduled transition fires; 0 means nothing is
	/// scheduled yet.
	/// </summary>
	private int nCntDelay;

	/// <summary>
	/// Last message trace printed, compared when bPrintSame is false to drop repeats.
	/// </summary>
	private string m_szBefMsg = string.Empty;

	/// <summary>
	/// Latch in ShowAllSameWin so the exit tick is scheduled only once per display.
	/// </summary>
	private bool bChkNext;

	/// <summary>
	/// Cell faces from the latest all-same spin ack; ChkIsRealSpinEnd compares each one with
	/// m_iFeverSymbolID.
	/// </summary>
	private List<int> m_vecRealResFace;

	private int m_iFeverSymbolID;

	/// <summary>
	/// One flag per cell, true while that cell has not yet been locked on the fever symbol;
	/// clearing it makes the lock effects play only once per all-same round.
	/// </summary>
	private bool[] m_bRealReSpinFlag = new bool[15];

	/// <summary>
	/// True while re-entering a sub-game from recover data; the start states skip their requests
	/// and fake the ack, and the first spin request carries the flag before it is cleared.
	/// </summary>
	private bool bFongShenRecoverFlag;

	/// <summary>
	/// Prepares counters and re-spin flags before Start and before the first Update.
	/// </summary>
	private void Awake()
	{
		this.nMainCounter = 0;
		this.nMainGameWinLevel = 0;
		for (int i = 0; i < 15; i++)
		{
			this.m_bRealReSpinFlag[i] = true;
		}
		this.nCntDelay = 0;
		this.bChkNext = false;
		this.bFongShenRecoverFlag = false;
		// Every tick-count delay in this class assumes this frame rate.
		Application.targetFrameRate = 60;
	}

	/// <summary>
	/// Wires the top bar and slot bar callbacks, keeps the top bar disabled, and hands control to
	/// WAIT_JOIN_COMPLETE, which does the rest of the setup once the join data is in.
	/// </summary>
	private void Start()
	{
		this.GlobalResource = FongShen_GlobalResource.Instance;
		this.JoinSend = FongShen_Join_Send.Instance;
		// Registration only happens once per lobby join, and never in local mode; OnExitThemeCB
		// clears the static flag so a later entry registers again.
		if (!FongShen_GameData.m_bJoinLobbyComplete && !iG_cmdSender.Instance.isLocalMode)
		{
			this.trace("ClientNetwork.Instance.RegistGameClient", true);
			ClientNetwork.Instance.RegistGameClient(FongShenClient.Instance, 3209, "IG_FongShen");
		}
		// Local mode joins the local server, whose join reply sets the static flag; until then the
		// reels hold 15 random faces, each in 1 to 8 since Random.Range with ints excludes the
		// upper bound.
		if (iG_cmdSender.Instance.isLocalMode)
		{
			this.trace("iG_cmdSender.Instance.isLocalMode", true);
			FongShen_LocalSever.Instance.JoinLocalServer();
			this.m_bJoinLobbyComplete = true;
			List<int> list = new List<int>();
			for (int i = 0; i < 15; i++)
			{
				list.Add(UnityEngine.Random.Range(1, 9));
			}
			FongShen_GameData.m_mainReelFace = list;
		}
		// onMoneyAniOK is what releases WaitMoneyRolling after a payout animation.
		this.GlobalResource.TopBar.SetFinishRollingCB(new FinishRollingCB(this.onMoneyAniOK));
		this.GlobalResource.TopBar.SetAllBtnsDisable(true);
		this.GlobalResource.TopBar.SetHomeBtnClickedCB(new HomeBtnClickedCB(this.onBtnHomeClick));
		this.GlobalResource.TopBar.SetInfoBtnClickedCB(new InfoBtnClickedCB(this.onInfoClick));
		this.GlobalResource.SlotBar.SetSpinBtnClickedCB(new SpinBtnClickedCB(this.onSpinClick));
		this.GlobalResource.SlotBar.SetChangeAutoSpinStateCB(new ChangeAutoSpinStateCB(this.onAutoSpinStateChg));
		// Both bet-change buttons call onNegativeBtnClick, so either one clears the shown result
		// while idle and plays the bet sound.
		this.GlobalResource.SlotBar.SetPositiveBtnClickedCB(new PositiveBtnClickedCB(this.onNegativeBtnClick));
		this.GlobalResource.SlotBar.SetNegativeBtnClickedCB(new NegativeBtnClickedCB(this.onNegativeBtnClick));
		// The exit-theme callback clears the static join flag and stops audio.
		FongShenClient.Instance.m_dgExitThemeCB = new FongShenClient.dgExitThemeCB(this.OnExitThemeCB);
		this.m_stu = FongShen_MainGame.State.WAIT_JOIN_COMPLETE;
		this.nCalWinLineTimes = 0;
		this.bFongShenRecoverFlag = false;
		// Keeps the device screen awake while this game runs.
		iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();
	}

	/// <summary>
	/// Runs exactly one state handler per frame; states without a case (NONE, WAIT, STATE_MAX) do
	/// nothing until a callback or coroutine assigns another state.
	/// </summary>
	private void Update()
	{
		switch (this.m_stu)
		{
		case FongShen_MainGame.State.WAIT_JOIN_COMPLETE:
			this.WaitJoinComplete();
			break;
		case FongShen_MainGame.State.INIT:
			this.init();
			break;
		case FongShen_MainGame.State.WAIT_SPIN_CLICK:
			this.WaitSpinClick();
			break;
		case FongShen_MainGame.State.WAIT_SPIN_ACK:
			this.WaitSpinAck();
			break;
		case FongShen_MainGame.State.DO_STOP:
			this.DoStop();
			break;
		case FongShen_MainGame.State.SEND_SETTLE:
			this.SendSettle();
			break;
		case FongShen_MainGame.State.WAIT_SETTLE_ACK:
			this.WaitSettleAck();
			break;
		case FongShen_MainGame.State.SHOW_RESULT:
			this.ShowResult();
			break;
		case FongShen_MainGame.State.ENTRY_LISTEN_GAME:
			this.EntryListenGame();
			break;
		case FongShen_MainGame.State.SEND_LISTEN_START:
			this.SendListenStart();
			break;
		case FongShen_MainGame.State.WAIT_LISTEN_START_ACK:
			this.WaitListenStartAck();
			break;
		case FongShen_MainGame.State.SEND_LISTEN_SPIN:
			this.SendListenSpin();
			break;
		case FongShen_MainGame.State.WAIT_LISTEN_SPIN_ACK:
			this.WaitListenSpinAck();
			break;
		case FongShen_MainGame.State.DO_LISTEN_SPIN:
			this.DoListenSpin();
			break;
		case FongShen_MainGame.State.SEND_LISTEN_SETTLE:
			this.SendListenSettle();
			break;
		case FongShen_MainGame.State.WAIT_LISTEN_SETTLE_ACK:
			this.WaitListenSettleAck();
			break;
		case FongShen_MainGame.State.CHECK_LISTEN_GAME_NEXT:
			this.CheckListenGameNext();
			break;
		case FongShen_MainGame.State.REPLAY_LISTEN_GAME:
			this.RePlayListenGame();
			break;
		case FongShen_MainGame.State.ENTRY_ALL_SAME_GAME:
			this.EntryAllSameGame();
			break;
		case FongShen_MainGame.State.SEND_ALL_SAME_START:
			this.SendAllSameStart();
			break;
		case FongShen_MainGame.State.WAIT_ALL_SAME_START_ACK:
			this.WaitAllSameStartAck();
			break;
		case FongShen_MainGame.State.SEND_ALL_SAME_SPIN:
			this.SendAllSameSpin();
			break;
		case FongShen_MainGame.State.WAIT_ALL_SAME_SPIN_ACK:
			this.WaitAllSameSpinAck();
			break;
		case FongShen_MainGame.State.DO_ALL_SAME_SPIN:
			this.DoAllSameSpin();
			break;
		case FongShen_MainGame.State.SEND_ALL_SAME_SETTLE:
			this.SendAllSameSettle();
			break;
		case FongShen_MainGame.State.WAIT_ALL_SAME_SETTLE_ACK:
			this.WaitAllSameSettleAck();
			break;
		case FongShen_MainGame.State.CHECK_ALL_SAME_NEXT:
			this.CheckAllSameNext();
			break;
		case FongShen_MainGame.State.SHOW_ALL_SAME_WIN:
			this.ShowAllSameWin();
			break;
		case FongShen_MainGame.State.SHOW_YOU_WIN:
			this.ShowYouWin();
			break;
		case FongShen_MainGame.State.WAIT_MONEY_ROLLING:
			this.WaitMoneyRolling();
			break;
		}
	}

	/// <summary>
	/// Each receive delegate is assigned, not added, so these handlers replace whatever was set
	/// before, and the ack flags only change while this component is enabled.
	/// </summary>
	private void OnEnable()
	{
		FongShenClient.Instance.delegateJoinOK = new FongShenClient.delegateDef(this.onRecvJoin);
		FongShen_Join_Recv.Instance.dgJoinLobbyComplete = new FongShen_Join_Recv.delegateDef(this.onRecvJoinLobbyComplete);
		FongShen_Join_Recv.Instance.dgSpinAck = new FongShen_Join_Recv.delegateDef(this.onRecvSpinAck);
		FongShen_Join_Recv.Instance.dgSpinSettleAck = new FongShen_Join_Recv.delegateDef(this.onRecvSpinSettleAck);
		FongShen_Join_Recv.Instance.dgListenStartAck = new FongShen_Join_Recv.delegateDef(this.onRecvListenStartAck);
		FongShen_Join_Recv.Instance.dgListenSpinAck = new FongShen_Join_Recv.delegateDef(this.onRecvListenSpinAck);
		FongShen_Join_Recv.Instance.dgListenSettleAck = new FongShen_Join_Recv.delegateDef(this.onRecvListenSettleAck);
		FongShen_Join_Recv.Instance.dgAllSameStartAck = new FongShen_Join_Recv.delegateDef(this.onRecvAllSameStartAck);
		FongShen_Join_Recv.Instance.dgAllSameSpinAck = new FongShen_Join_Recv.delegateDef(this.onRecvAllSameSpinAck);
		FongShen_Join_Recv.Instance.dgAllSameSettleAck = new FongShen_Join_Recv.delegateDef(this.onRecvAllSameSettleAck);
		FongShenClient.Instance.dgOnMoneyChange = new FongShenClient.dgMoneyChange(this.onMoneyChange);
		FongShenClient.Instance.dgOnMoneyAdded = new FongShenClient.dgMoneyAdd(this.onMoneyAdded);
		FongShenClient.Instance.dgOnLiveMoneyAdded = new FongShenClient.dgMoneyAdd(this.onLiveMoneyAdded);
	}

	/// <summary>
	/// Removes the handlers set in OnEnable and silences music and sound if the sound manager still
	/// exists.
	/// </summary>
	private void OnDisable()
	{
		FongShenClient.Instance.delegateJoinOK -= new FongShenClient.delegateDef(this.onRecvJoin);
		FongShen_Join_Recv.Instance.dgJoinLobbyComplete -= new FongShen_Join_Recv.delegateDef(this.onRecvJoinLobbyComplete);
		FongShen_Join_Recv.Instance.dgSpinAck -= new FongShen_Join_Recv.delegateDef(this.onRecvSpinAck);
		FongShen_Join_Recv.Instance.dgSpinSettleAck -= new FongShen_Join_Recv.delegateDef(this.onRecvSpinSettleAck);
		FongShen_Join_Recv.Instance.dgListenStartAck -= new FongShen_Join_Recv.delegateDef(this.onRecvListenStartAck);
		FongShen_Join_Recv.Instance.dgListenSpinAck -= new FongShen_Join_Recv.delegateDef(this.onRecvListenSpinAck);
		FongShen_Join_Recv.Instance.dgListenSettleAck -= new FongShen_Join_Recv.delegateDef(this.onRecvListenSettleAck);
		FongShen_Join_Recv.Instance.dgAllSameStartAck -= new FongShen_Join_Recv.delegateDef(this.onRecvAllSameStartAck);
		FongShen_Join_Recv.Instance.dgAllSameSpinAck -= new FongShen_Join_Recv.delegateDef(this.onRecvAllSameSpinAck);
		FongShen_Join_Recv.Instance.dgAllSameSettleAck -= new FongShen_Join_Recv.delegateDef(this.onRecvAllSameSettleAck);
		FongShenClient.Instance.dgOnMoneyChange -= new FongShenClient.dgMoneyChange(this.onMoneyChange);
		FongShenClient.Instance.dgOnMoneyAdded -= new FongShenClient.dgMoneyAdd(this.onMoneyAdded);
		FongShenClient.Instance.dgOnLiveMoneyAdded -= new FongShenClient.dgMoneyAdd(this.onLiveMoneyAdded);
		if (this.GlobalResource.SndMgr != null)
		{
			this.GlobalResource.SndMgr.StopAllMusicChannel();
			this.GlobalResource.SndMgr.StopAllSoundChannel();
			DebugConsole.LogWarning("(OnDisable) stopSound&Music");
		}
	}

	/// <summary>
	/// Shows the joined user's money at once and keeps the top bar disabled until INIT enables it.
	/// </summary>
	public void onRecvJoin()
	{
		this._updUsrMoney(FongShenClient.Instance.m_userClient.money, true);
		this.GlobalResource.TopBar.SetAllBtnsDisable(true);
		Debug.LogWarning("setMoneyOK");
	}

	public void onRecvJoinLobbyComplete()
	{
		this.m_bJoinLobbyComplete = true;
		Debug.LogWarning("m_bJoinLobbyComplete = true !!!!");
	}

	public void onRecvSpinAck()
	{
		this.m_bSpinAck = true;
	}

	public void onRecvSpinSettleAck()
	{
		this.m_bSettleAck = true;
	}

	public void onRecvListenStartAck()
	{
		this.m_bListenStartAck = true;
	}

	public void onRecvListenSpinAck()
	{
		this.m_bListenSpinAck = true;
	}

	public void onRecvListenSettleAck()
	{
		this.m_bListenSettleAck = true;
	}

	public void onRecvAllSameStartAck()
	{
		this.m_bAllSameStartAck = true;
	}

	public void onRecvAllSameSpinAck()
	{
		this.m_bAllSameSpinAck = true;
	}

	public void onRecvAllSameSettleAck()
	{
		this.m_bAllSameSettleAck = true;
	}

	public void onMoneyChange(int money)
	{
	}

	/// <summary>
	/// Applies the added money at once.
	/// </summary>
	public void onMoneyAdded(int money, int addMoney)
	{
		this.m_iAddMoney = addMoney;
		this._addUsrMoney();
	}

	/// <summary>
	/// Defers the top-up until the player confirms a critical message box; _addUsrMoney runs as the
	/// confirm callback, and a second notice before confirmation overwrites m_iAddMoney with the
	/// newer amount.
	/// </summary>
	public void onLiveMoneyAdded(int money, int addMoney)
	{
		this.m_iAddMoney = addMoney;
		TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, "LiveMoneyAdded : " + addMoney, new TopViewModel.TopMenuEventDelegate(this._addUsrMoney), null, 0, null);
	}

	/// <summary>
	/// Adds the buffered amount to the top bar, zeroes it, and lets the slot bar recompute
	/// m_bCanSpinNext from the current money.
	/// </summary>
	private void _addUsrMoney()
	{
		this.GlobalResource.TopBar.AddMoney(this.m_iAddMoney);
		this.m_iAddMoney = 0;
		this.GlobalResource.SlotBar.SetMoney(FongShenClient.Instance.m_userClient.money, out this.m_bCanSpinNext, this.m_bIgnoreCheckBtn);
	}

	public void onMoneyAniOK()
	{
		this.m_bMoneyRolling = true;
	}

	/// <summary>
	/// Leaves the game and re-enables network reconnect on the way out.
	/// </summary>
	public void onBtnHomeClick()
	{
		FongShenClient.Instance.Leave();
		ClientNetwork.Instance.m_bEnableReconnect = true;
	}

	public void onInfoClick()
	{
		this.GlobalResource.InfoHnd.ShowInfoEntry();
	}

	public void onAutoSpinStateChg(bool bInAutoSpin)
	{
		this.trace("(onAutoSpinStateChg) bInAutoSpin = " + bInAutoSpin, true);
		this.m_bAutoSpin = bInAutoSpin;
		this.GlobalResource.SlotBar.SetAutoSpinBtnActive(bInAutoSpin);
		Debug.Log(" ############################  m_bAutoSpin = " + this.m_bAutoSpin);
	}

	/// <summary>
	/// The result display is only cleared in WAIT_SPIN_CLICK, so a bet change during a round does
	/// not wipe running animations.
	/// </summary>
	public void onNegativeBtnClick()
	{
		if (this.m_stu == FongShen_MainGame.State.WAIT_SPIN_CLICK)
		{
			this._initShow();
		}
		FongShen_GlobalResource.Instance.SndMgr.Sound_Bet();
	}

	/// <summary>
	/// Clearing the static flag makes a later Start register the game client again.
	/// </summary>
	private void OnExitThemeCB()
	{
		FongShen_GameData.m_bJoinLobbyComplete = false;
		this.GlobalResource.SndMgr.StopAllMusicChannel();
		this.GlobalResource.SndMgr.StopAllSoundChannel();
	}

	public void onShowYouWinOK()
	{
		this.m_bShowYouWinOK = true;
	}

	/// <summary>
	/// With bPrintSame false a message equal to the last one is skipped; init uses this because it
	/// runs every frame while m_bCanSpinNext is false, and its message stays the same from frame to
	/// frame.
	/// </summary>
	private void trace(string msg, bool bPrintSame = true)
	{
		if (this.m_szBefMsg == msg && !bPrintSame)
		{
			return;
		}
		DebugConsole.Log(msg, Color.white);
		Debug.LogWarning(msg);
		this.m_szBefMsg = msg;
	}

	/// <summary>
	/// Resets every per-round ack, click and display flag plus the line, hit and delay counters; it
	/// leaves m_bAutoSpin, m_bIgnoreCheckBtn and nMainCounter as they are.
	/// </summary>
	private void _initFlag()
	{
		this.trace("(initFlag)初始旗標", true);
		this.m_bSpinAck = false;
		this.m_bSettleAck = false;
		this.m_bSpinStartClick = false;
		this.m_bSpinStopClick = false;
		this.m_bLineResultShow = false;
		this.m_bShowYouWinOK = false;
		this.m_bMoneyRolling = false;
		this.m_bListenStartAck = false;
		this.m_bListenSpinAck = false;
		this.m_bListenSettleAck = false;
		this.m_bAllSameStartAck = false;
		this.m_bAllSameSpinAck = false;
		this.m_bAllSameSettleAck = false;
		this.nCalWinLineTimes = 0;
		this.m_AllSameGameHitSuccess = 0;
		this.nCntDelay = 0;
		this.bChkNext = false;
	}

	/// <summary>
	/// Clears visuals and resets the static per-round entry flags and m_TempWinScore, which
	/// accumulates winnings across the base game and both sub-games.
	/// </summary>
	private void _initShow()
	{
		this.trace("(initShow)", true);
		this.GlobalResource.clear();
		this.GlobalResource.ShowResultMgr.clear();
		this.GlobalResource.SlotBar.SetWinMoneyNow(0);
		this.GlobalResource.SpinReelGroupCtrl.setReelLightSymbol();
		FongShen_GameData.m_EntryListenGameFlag = 0;
		FongShen_GameData.m_EntryAllSameGameFlag = 0;
		FongShen_GameData.m_TempWinScore = 0;
	}

	/// <summary>
	/// Money must be at least the minimum gate and, when the maximum gate is positive, below it; a
	/// maximum of 0 or less means no upper limit. With a minimum of 100, money 99 fails. On failure
	/// with bShowMsg, buttons are disabled until _onMsgBoxEnd restores WAIT_TO_SPIN on confirm.
	/// </summary>
	private bool _chkMaxMinGate(bool bShowMsg = true)
	{
		iG05_ThemeSetting themeSetting = FongShen_GameData.m_ThemeSetting;
		int money = FongShenClient.Instance.m_userClient.money;
		if (money < themeSetting.m_iMinGate)
		{
			if (bShowMsg)
			{
				this._setSlotBtnStu(FongShen_MainGame.BtnState.DISABLE);
				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_MONEY_IS_BELOW_MINIMUM), new TopViewModel.TopMenuEventDelegate(this._onMsgBoxEnd), null, 0, null);
			}
			return false;
		}
		if (themeSetting.m_iMaxGate > 0 && money >= themeSetting.m_iMaxGate)
		{
			if (bShowMsg)
			{
				this._setSlotBtnStu(FongShen_MainGame.BtnState.DISABLE);
				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_MONEY_IS_ABOVE_MAXIMUM), new TopViewModel.TopMenuEventDelegate(this._onMsgBoxEnd), null, 0, null);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// rightNow sets the top bar value without rolling; in both cases the slot bar recomputes
	/// m_bCanSpinNext.
	/// </summary>
	private void _updUsrMoney(int money, bool rightNow)
	{
		this.trace("(_updUsrMoney)", true);
		if (rightNow)
		{
			this.GlobalResource.TopBar.SetMoneyNow(money);
		}
		else
		{
			this.GlobalResource.TopBar.SetMoney(money);
		}
		this.GlobalResource.SlotBar.SetMoney(money, out this.m_bCanSpinNext, this.m_bIgnoreCheckBtn);
	}

	/// <summary>
	/// Maps a button state to one call per slot bar setter; the take button stays disabled and
	/// inactive in every case. The locals are named by position, so read each one by the setter it
	/// feeds below.
	/// </summary>
	private void _setSlotBtnStu(FongShen_MainGame.BtnState state)
	{
		bool active = true;
		bool disable = true;
		bool disable2 = true;
		bool disable3 = true;
		bool active2 = false;
		bool active3 = false;
		bool disable4 = true;
		bool active4 = false;
		switch (state)
		{
		// All buttons off; the auto-spin button stays active only while auto-spin is on.
		case FongShen_MainGame.BtnState.DISABLE:
			active = true;
			disable = true;
			disable2 = true;
			disable3 = true;
			active2 = false;
			active3 = this.m_bAutoSpin;
			break;
		// Spin enabled; bet buttons are disabled only during auto-spin.
		case FongShen_MainGame.BtnState.WAIT_TO_SPIN:
			active = this.m_bAutoSpin;
			disable = false;
			disable2 = true;
			disable3 = true;
			active2 = false;
			active3 = this.m_bAutoSpin;
			break;
		case FongShen_MainGame.BtnState.WAIT_TO_STOP:
			active = true;
			disable = false;
			disable2 = true;
			disable3 = true;
			active2 = false;
			active3 = this.m_bAutoSpin;
			break;
		// Used when a sub-game waits for its start button: spin inactive and start button enabled
		// and active.
		case FongShen_MainGame.BtnState.WAIT_TO_START:
			active = true;
			disable = true;
			disable2 = false;
			disable3 = false;
			active2 = true;
			active3 = false;
			break;
		}
		this.GlobalResource.SlotBar.SetPositiveNegativeBtnsDisable(active);
		this.GlobalResource.SlotBar.SetSpinBtnDisable(disable);
		this.GlobalResource.SlotBar.SetSpinBtnActive(disable2);
		this.GlobalResource.SlotBar.SetStartBtnDisable(disable3);
		this.GlobalResource.SlotBar.SetStartBtnActive(active2);
		this.GlobalResource.SlotBar.SetAutoSpinBtnActive(active3);
		this.GlobalResource.SlotBar.SetTakeBtnDisable(disable4);
		this.GlobalResource.SlotBar.SetTakeBtnActive(active4);
	}

	private void _onMsgBoxEnd()
	{
		this._setSlotBtnStu(FongShen_MainGame.BtnState.WAIT_TO_SPIN);
	}

	/// <summary>
	/// Hands off to WAIT_MONEY_ROLLING with the counter reset, so the auto-spin pause there counts
	/// from zero.
	/// </summary>
	private void _chkAutoPlayWaitLoop()
	{
		this.trace("(_chkAutoPlayWaitLoop)", true);
		this.m_stu = FongShen_MainGame.State.WAIT_MONEY_ROLLING;
		this.nMainCounter = 0;
	}

	public void onLineResultOK()
	{
		this.m_bLineResultShow = true;
	}

	public void onPerLineShow_MainGame(int index)
	{
		int num = 0;
		for (int i = 0; i <= index; i++)
		{
			num += FongShen_GameData.mPKG_SpinAck.m_vecWinLines[i].m_iLineWinValue;
		}
		this.GlobalResource.SlotBar.SetWinMoneyNow(num);
		this.nCalWinLineTimes++;
		this.GlobalResource.SndMgr.Sound_WinLine(this.nCalWinLineTimes);
	}

	public void onPerLineShow_AllSame(int index)
	{
		int num = FongShen_GameData.m_TempWinScore;
		int num2 = 0;
		for (int i = 0; i <= index; i++)
		{
			num += FongShen_GameData.mPKG_AllSameSpinAck.m_vecWinLines[i].m_iLineWinValue;
			num2 += FongShen_GameData.mPKG_AllSameSpinAck.m_vecWinLines[i].m_iLineWinValue;
		}
		this.GlobalResource.AllSameWinHnd.ShowAllSameLineWin(num2);
		this.GlobalResource.SlotBar.SetWinMoneyNow(num);
		this.nCalWinLineTimes++;
		this.GlobalResource.SndMgr.Sound_WinLine(this.nCalWinLineTimes);
	}

	/// <summary>
	/// ShowYouWin starts this at tick 95; 0.1 s later it moves to WAIT_MONEY_ROLLING.
	/// </summary>
	private IEnumerator _delayShowYouWin()
	{
		yield return new WaitForSeconds(0.1f);
		this._chkAutoPlayWaitLoop();
		yield break;
	}

	private IEnumerator _delayToEnd()
	{
		this.trace("(_delayToEnd)", true);
		yield return new WaitForSeconds(0.1f);
		this.m_stu = FongShen_MainGame.State.WAIT_MONEY_ROLLING;
		this.trace("___  to WAIT_MONEY_ROLLING", true);
		this.nMainCounter = 0;
		yield break;
	}

	/// <summary>
	/// Scans cells 0 to 14 in order and returns false at the first reel still spinning; cells
	/// before that one are already processed. Each finished cell showing the fever symbol gets its
	/// hit box, trigger and symbol effects plus the lock sound once, because its re-spin flag is
	/// then cleared. m_vecRealResFace must be set first, which DoAllSameSpin does at tick 0.
	/// </summary>
	public bool ChkIsRealSpinEnd()
	{
		bool result = true;
		int num = 15;
		for (int i = 0; i < num; i++)
		{
			if (!this.GlobalResource.SpinReelGroupCtrl.getSingleReelIsFinishSpin(i))
			{
				return false;
			}
			if (this.m_vecRealResFace[i] == this.m_iFeverSymbolID && this.m_bRealReSpinFlag[i])
			{
				this.m_bRealReSpinFlag[i] = false;
				this.GlobalResource.ShowResultMgr.m_FrameBox.setHitBoxActive(i, true);
				this.GlobalResource.ShowResultMgr.m_FrameBox.setHitFullTriggerActive(i, true);
				this.GlobalResource.SpinReelGroupCtrl.setHitSymbolEftActive(i, true);
				this.GlobalResource.SndMgr.Sound_AllSameGame_Lock();
			}
		}
		return result;
	}

	/// <summary>
	/// Registered as the start-button callback at tick 140 of EntryListenGame; it only acts in
	/// ENTRY_LISTEN_GAME, then dims the reels and masks them for the listen spin.
	/// </summary>
	public void onEntryListenGameStartBtn()
	{
		if (this.m_stu == FongShen_MainGame.State.ENTRY_LISTEN_GAME)
		{
			this.trace("█ Entry onEntryListenGameStartBtn", true);
			this.m_stu = FongShen_MainGame.State.SEND_LISTEN_START;
			this.GlobalResource.MsgTitleCtrl.HideAllMsgTitle();
			this.GlobalResource.SpinReelGroupCtrl.ClearAllElementSymbolEftActive();
			this.GlobalResource.SpinReelGroupCtrl.setReelAllDarkSymbol();
			this.GlobalResource.ListenSpinGroupCtrl.setListenMask(true);
			this.nMainCounter = 0;
		}
	}

	/// <summary>
	/// Registered as the start-button callback at tick 90 of EntryAllSameGame and only acts in
	/// ENTRY_ALL_SAME_GAME.
	/// </summary>
	public void onEntryAllSameGameStartBtn()
	{
		if (this.m_stu == FongShen_MainGame.State.ENTRY_ALL_SAME_GAME)
		{
			this.m_stu = FongShen_MainGame.State.SEND_ALL_SAME_START;
			this.GlobalResource.MsgTitleCtrl.HideAllMsgTitle();
			this.nMainCounter = 0;
		}
	}

	/// <summary>
	/// The same button means spin in WAIT_SPIN_CLICK and stop in DO_STOP; if the money gate fails,
	/// m_bSpinStartClick stays false and WaitSpinClick keeps waiting.
	/// </summary>
	public void onSpinClick(int totalbet)
	{
		if (this.m_stu == FongShen_MainGame.State.WAIT_SPIN_CLICK)
		{
			if (!this._chkMaxMinGate(true))
			{
				return;
			}
			this.m_iTotalBet = totalbet;
			this.m_bSpinStartClick = true;
			this.trace("(回回回 onSpinClick - SPIN 回回回)", true);
		}
		if (this.m_stu == FongShen_MainGame.State.DO_STOP)
		{
			this.m_bSpinStopClick = true;
			this.trace("(回回回 onSpinClick - STOP 回回回)", true);
		}
	}

	/// <summary>
	/// Polls the static join flag each frame; once it is set, loads the reel faces and bet levels,
	/// then uses the recover status to choose the listen game (1), the all-same game (2) or a
	/// normal start through INIT.
	/// </summary>
	private void WaitJoinComplete()
	{
		this.trace("Entry WaitJoinComplete -- WAIT_JOIN_COMPLETE ", true);
		if (FongShen_GameData.m_bJoinLobbyComplete)
		{
			this.bFongShenRecoverFlag = false;
			this.trace("Entry WaitJoinComplete -- FongShen_GameData.m_bJoinLobbyComplete = true , 000 ", true);
			this.m_preStu = this.m_stu;
			this.m_stu = FongShen_MainGame.State.WAIT;
			List<int> mainReelFace = FongShen_GameData.m_mainReelFace;
			this.GlobalResource.SpinReelGroupCtrl.setSymbolReelGroupData(mainReelFace.ToArray());
			List<int> vecLineBetRange = FongShen_GameData.m_ThemeSetting.m_vecLineBetRange;
			int count = vecLineBetRange.Count;
			int[] array = new int[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = vecLineBetRange[i];
			}
			this.GlobalResource.SlotBar.SetBetLevel(array);
			this._updUsrMoney(FongShenClient.Instance.m_userClient.money, true);
			this.trace("Entry WaitJoinComplete -- FongShen_GameData.m_bJoinLobbyComplete = true , 001 ", true);
			if (this.m_bJoinLobbyComplete)
			{
				this.trace("█ WaitForJoinComplete OK", true);
				iG05_RecoverData m_RecoverData = FongShen_GameData.m_RecoverData;
				Debug.Log(m_RecoverData.toString());
				if (m_RecoverData.m_iStatus == 1)
				{
					Debug.Log("recoverData to ListenGame !!!");
					FongShen_GameData.m_iTotalBet = m_RecoverData.m_iCurTotalBet;
					// The slot bar takes the recovered total bet divided by 9, the same 9 sent
					// with Send_SpinReq; a total of 900 sets 100.
					this.GlobalResource.SlotBar.SetBetForce(FongShen_GameData.m_iTotalBet / 9);
					this.GlobalResource.SlotBar.SetWinMoneyNow(m_RecoverData.m_iNowWin);
					FongShen_GameData.m_TempWinScore = m_RecoverData.m_iNowWin;
					// Builds a spin ack from the current reel faces, so later steps that read
					// mPKG_SpinAck.m_vecMainReelFace see the recovered board.
					FongShen_GameData.mPKG_SpinAck = new iG05_PKG_SpinAck();
					for (int j = 0; j < FongShen_GameData.m_mainReelFace.Count; j++)
					{
						FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace.Add(FongShen_GameData.m_mainReelFace[j]);
					}
					FongShen_GameData.mPKG_ListenStartAck = new iG05_PKG_ListenStartAck();
					FongShen_GameData.mPKG_ListenStartAck.m_iListenReelNO = m_RecoverData.m_iListenReelNO;
					FongShen_GameData.mPKG_ListenStartAck.m_iRemainingListenNum = m_RecoverData.m_iRemainingListenNum;
					FongShen_GameData.setInitListenGameTimes(FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace);
					FongShen_GameData.InitAllSameTimes();
					Debug.Log("recoverData to ListenGame Bingo !!!");
					this.m_stu = FongShen_MainGame.State.ENTRY_LISTEN_GAME;
					this.trace("___ WaitJoinComplete Revover to ENTRY_LISTEN_GAME", true);
					this.nMainCounter = 0;
					// _initFlag runs before these flags are set, so the recover flag and the
					// line-shown gate survive into the sub-game.
					this._initFlag();
					this.bFongShenRecoverFlag = true;
					this.m_bLineResultShow = true;
					this._setSlotBtnStu(FongShen_MainGame.BtnState.DISABLE);
					this.GlobalResource.TopBar.SetAllBtnsDisable(true);
				}
				if (m_RecoverData.m_iStatus == 2)
				{
					Debug.Log("recoverData to AllSameGame !!!");
					FongShen_GameData.m_iTotalBet = m_RecoverData.m_iCurTotalBet;
					this.GlobalResource.SlotBar.SetBetForce(FongShen_GameData.m_iTotalBet / 9);
					this.GlobalResource.SlotBar.SetWinMoneyNow(m_RecoverData.m_iNowWin);
					FongShen_GameData.m_TempWinScore = m_RecoverData.m_iNowWin;
					FongShen_GameData.mPKG_SpinAck = new iG05_PKG_SpinAck();
					for (int k = 0; k < FongShen_GameData.m_mainReelFace.Count; k++)
					{
						FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace.Add(FongShen_GameData.m_mainReelFace[k]);
					}
					FongShen_GameData.InitAllSameTimes();
					this.GlobalResource.GodBarGroupCtrl.ShowGodBar();
					this.GlobalResource.GodBarGroupCtrl.initGodBar();
					// Rebuilds per-symbol play counts: each symbol 1 to 8 in any reel's all-same
					// list adds one at index symbol minus 1, and other values are skipped; symbol
					// 3 listed twice makes index 2 equal 2.
					for (int l = 0; l < m_RecoverData.m_vecReelAllSameInfo.Count; l++)
					{
						for (int m = 0; m < m_RecoverData.m_vecReelAllSameInfo[l].m_vecAllSameSymbol.Count; m++)
						{
							if (m_RecoverData.m_vecReelAllSameInfo[l].m_vecAllSameSymbol[m] >= 1 && m_RecoverData.m_vecReelAllSameInfo[l].m_vecAllSameSymbol[m] <= 8)
							{
								FongShen_GameData.m_Game_AllSamePlayTimes[m_RecoverData.m_vecReelAllSameInfo[l].m_vecAllSameSymbol[m] - 1]++;
							}
						}
					}
					// The current all-same symbol's count is raised to at least 1 even when the
					// reel lists did not include it.
					if (FongShen_GameData.m_Game_AllSamePlayTimes[m_RecoverData.m_iAllSameSymbol - 1] == 0)
					{
						FongShen_GameData.m_Game_AllSamePlayTimes[m_RecoverData.m_iAllSameSymbol - 1]++;
					}
					FongShen_GameData.mPKG_AllSameStartAck = new iG05_PKG_AllSameStartAck();
					FongShen_GameData.mPKG_AllSameSpinAck = new iG05_PKG_AllSameSpinAck();
					FongShen_GameData.mPKG_AllSameStartAck.m_iAllSameSymbol = m_RecoverData.m_iAllSameSymbol;
					// When the first-all-same flag is 0, cells already showing the symbol are
					// highlighted; WaitAllSameStartAck later holds the same cells out of the
					// re-spin.
					if (m_RecoverData.m_cIsFirstAllSameFlag == 0)
					{
						for (int n = 0; n < FongShen_GameData.m_mainReelFace.Count; n++)
						{
							if (m_RecoverData.m_iAllSameSymbol == FongShen_GameData.m_mainReelFace[n])
							{
								this.GlobalResource.ShowResultMgr.m_FrameBox.setHitBoxActive(n, true);
								this.GlobalResource.SpinReelGroupCtrl.setHitSymbolEftActive(n, true);
							}
						}
					}
					Debug.Log("recoverData to AllSameGame Bingo !!!");
					this.m_stu = FongShen_MainGame.State.ENTRY_ALL_SAME_GAME;
					this.trace("___ WaitJoinComplete Revover to ENTRY_ALL_SAME_GAME", true);
					this.nMainCounter = 0;
					this._initFlag();
					this.bFongShenRecoverFlag = true;
					this.m_bLineResultShow = true;
					this._setSlotBtnStu(FongShen_MainGame.BtnState.DISABLE);
					this.GlobalResource.TopBar.SetAllBtnsDisable(true);
				}
			}
			// Reached only when no recover path changed the state; recovery instead marks the
			// loading bar ready below and stays in the chosen sub-game.
			if (this.m_stu == FongShen_MainGame.State.WAIT)
			{
				this.trace("Entry WaitJoinComplete -- FongShen_GameData.m_bJoinLobbyComplete = true , 999 ", true);
				FongShenClient.Instance.SetLoadingBarReady();
				this.m_stu = FongShen_MainGame.State.INIT;
			}
			if (this.bFongShenRecoverFlag)
			{
				this.trace("Entry WaitJoinComplete -- FongShen_GameData.m_bJoinLobbyComplete = true , bFongShenRecoverFlag = true", true);
				FongShenClient.Instance.SetLoadingBarReady();
			}
		}
	}

	/// <summary>
	/// Holds in INIT until m_bCanSpinNext is true, re-applying the idle button layout every frame;
	/// once it is true, round flags are cleared and the buttons are set for manual or auto play
	/// before WAIT_SPIN_CLICK.
	/// </summary>
	private void init()
	{
		this.trace("[init]判斷接下來可以繼續SPIN m_bCanSpinNext = " + this.m_bCanSpinNext, false);
		if (this.m_bCanSpinNext)
		{
			this.m_preStu = this.m_stu;
			this.m_stu = FongShen_MainGame.State.WAIT;
			this.trace("█████ ===== INIT ===== █████", true);
			this._initFlag();
			this.GlobalResource.SlotBar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
			if (this.m_bAutoSpin)
			{
				this.trace("m_bAutoSpin ---> true !!!", true);
				this._setSlotBtnStu(FongShen_MainGame.BtnState.DISABLE);
				this.GlobalResource.TopBar.SetAllBtnsDisable(true);
			}
			else
			{
				this.trace("m_bAutoSpin ---> false !!!", true);
				this._setSlotBtnStu(FongShen_MainGame.BtnState.WAIT_TO_SPIN);
				this.GlobalResource.TopBar.SetAllBtnsDisable(false);
			}
			this.m_stu = FongShen_MainGame.State.WAIT_SPIN_CLICK;
		}
		else
		{
			this.GlobalResource.SlotBar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
			this._setSlotBtnStu(FongShen_MainGame.BtnState.WAIT_TO_SPIN);
			this.GlobalResource.TopBar.SetAllBtnsDisable(false);
		}
	}

	/// <summary>
	/// Reacts to a spin click: disables the UI, clears the old result and audio, starts a fake spin
	/// so the reels move while the request is in flight, then sends the spin request.
	/// </summary>
	private void WaitSpinClick()
	{
		if (this.m_bSpinStartClick)
		{
			this.m_preStu = this.m_stu;
			this.m_stu = FongShen_MainGame.State.WAIT_SPIN_ACK;
			this.trace("█ WaitSpinClick Spin按鈕已點擊 to WaitSpinAck", true);
			this._setSlotBtnStu(FongShen_MainGame.BtnState.DISABLE);
			this.GlobalResource.TopBar.SetAllBtnsDisable(true);
			this.m_bIgnoreCheckBtn = true;
			this._initShow();
			this.GlobalResource.SndMgr.StopAllMusicChannel();
			this.GlobalResource.SndMgr.StopAllSoundChannel();
			int num = this.GlobalResource.SpinReelGroupCtrl.startAllReelFakeSpin();
			if (num != 0)
			{
				Debug.LogError("nSpinFlag != 0 !!!!!");
			}
			FongShen_GlobalResource.Instance.SndMgr.Music_MainGame();
			FongShen_GlobalResource.Instance.SndMgr.Sound_StartMainSpin();
			this.nCalWinLineTimes = 0;
			this.JoinSend.Send_SpinReq(this.m_iTotalBet, 9);
			this.nMainGameWinLevel = 0;
		}
	}

	/// <summary>
	/// The spin ack refreshes money and gives the reels their final faces to stop on; the stop
	/// button is enabled for DO_STOP.
	/// </summary>
	private void WaitSpinAck()
	{
		if (this.m_bSpinAck)
		{
			this.m_preStu = this.m_stu;
			this.m_stu = FongShen_MainGame.State.WAIT;
			this.trace("█ WaitSpinAck OK", true);
			this._updUsrMoney(FongShenClient.Instance.m_userClient.money, true);
			int mNextStatus = FongShen_GameData.mPKG_SpinAck.m_iNextStatus;
			this.GlobalResource.SpinReelGroupCtrl.setFakeSpinAllReelAutoStop(FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace.ToArray());
			this._setSlotBtnStu(FongShen_MainGame.BtnState.WAIT_TO_STOP);
			this.m_stu = FongShen_MainGame.State.DO_STOP;
			this.trace("___ WaitSpinAck to DO_STOP", true);
			this.nMainCounter = 0;
		}
	}

	/// <summary>
	/// A stop click forces an immediate stop; a nonzero return leaves the stop button usable,
	/// otherwise buttons are disabled. Settlement waits until every reel reports finished.
	/// </summary>
	private void DoStop()
	{
		if (this.m_bSpinStopClick)
		{
			this.m_bSpinStopClick = false;
			if (this.GlobalResource.SpinReelGroupCtrl.setAllReelDirectFakeSpinStop() != 0)
			{
				this._setSlotBtnStu(FongShen_MainGame.BtnState.WAIT_TO_STOP);
			}
			else
			{
				this._setSlotBtnStu(FongShen_MainGame.BtnState.DISABLE);
			}
			this.trace("⊙⊙⊙ DoStop 點擊了即停按鈕 ⊙⊙⊙", true);
		}
		// Latches the counter to 1 once the stop-sound check passes.
		if (this.GlobalResource.SpinReelGroupCtrl.getAllReelIsFinishSpinForStopSound() && this.nMainCounter == 0)
		{
			this.nMainCounter = 1;
		}
		if (this.GlobalResource.SpinReelGroupCtrl.getAllReelIsFinishSpin())
		{
			this.GlobalResource.SndMgr.StopAllMusicChannel();
			this._setSlotBtnStu(FongShen_MainGame.BtnState.DISABLE);
			this.m_preStu = this.m_stu;
			this.m_stu = FongShen_MainGame.State.SEND_SETTLE;
			this.trace("█ DoStop to SEND_SETTLE", true);
		}
	}

	/// <summary>
	/// Runs for a single frame: sends the settle request and moves on to wait for its ack.
	/// </summary>
	private void SendSettle()
	{
		this.m_preStu = this.m_stu;
		this.m_stu = FongShen_MainGame.State.WAIT_SETTLE_ACK;
		this.JoinSend.Send_SettleReq();
		this.trace("█ SendSettle to WAIT_SETTLE_ACK", true);
	}

	/// <summary>
	/// On a win the reels are dimmed, the lines play with per-line and end callbacks, and the win
	/// is added to m_TempWinScore, which _initShow zeroed at spin start; with no win the result
	/// gate opens at once.
	/// </summary>
	private void WaitSettleAck()
	{
		if (this.m_bSettleAck)
		{
			this.m_preStu = this.m_stu;
			Debug.Log("FongShen_GameData.mPKG_SpinAck.m_iThisWin = " + FongShen_GameData.mPKG_SpinAck.m_iThisWin);
			this.m_bLineResultShow = false;
			if (FongShen_GameData.mPKG_SpinAck.m_iThisWin > 0)
			{
				this.GlobalResource.SpinReelGroupCtrl.setReelAllDarkSymbol();
				this.GlobalResource.ShowResultMgr.showLineResult(FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace, FongShen_GameData.mPKG_SpinAck.m_vecWinLines, new FongShen_ShowResultMgr.cbFunc(this.onLineResultOK), new FongShen_ShowResultMgr.cbPerLine(this.onPerLineShow_MainGame));
				FongShen_GameData.m_TempWinScore += FongShen_GameData.mPKG_SpinAck.m_iThisWin;
			}
			else
			{
				this.m_bLineResultShow = true;
			}
			this.m_stu = FongShen_MainGame.State.SHOW_RESULT;
			this.trace("█ WaitSettleAck to SHOW_RESULT", true);
			this.nMainCounter = 0;
		}
	}

	/// <summary>
	/// Timed entry into the listen game: tick 0 clears listen acks, tick 10 dims all cells but
	/// lights those showing 9, ticks 35 and 85 play sounds and the title, tick 140 (about 2.3 s)
	/// sets up the bars and the start button. Then it waits for onEntryListenGameStartBtn.
	/// </summary>
	private void EntryListenGame()
	{
		if (this.nMainCounter == 0)
		{
			this.m_preStu = this.m_stu;
			this.m_stu = FongShen_MainGame.State.ENTRY_LISTEN_GAME;
			this.m_bListenStartAck = false;
			this.m_bListenSpinAck = false;
			this.m_bListenSettleAck = false;
		}
		if (this.nMainCounter == 10)
		{
			this.GlobalResource.ShowResultMgr.clear();
			this.GlobalResource.SpinReelGroupCtrl.ClearAllWildSymbolEftActive();
			this.GlobalResource.SpinReelGroupCtrl.setReelAllDarkSymbol();
			for (int i = 0; i < FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace.Count; i++)
			{
				if (FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace[i] == 9)
				{
					this.GlobalResource.SpinReelGroupCtrl.setReelDarkSymbol(i, false);
					this.GlobalResource.SpinReelGroupCtrl.setElementSymbolEftActive(i, true);
				}
			}
			this.GlobalResource.SndMgr.Sound_MainSpinToListenGame1();
		}
		if (this.nMainCounter == 35)
		{
			this.GlobalResource.SndMgr.Sound_MainSpinToListenGame2();
		}
		if (this.nMainCounter == 85)
		{
			this.GlobalResource.MsgTitleCtrl.ShowTitleEntryListen();
			this.GlobalResource.SndMgr.Sound_EntryListenGame();
		}
		if (this.nMainCounter == 140)
		{
			this.GlobalResource.ElementListenBarCtrl.setEntryListenGameInfo(FongShen_GameData.m_Game_InitListenTimes);
			this.GlobalResource.ElementListenBarCtrl.StartAllElementGroupEffect();
			this.GlobalResource.GodBarGroupCtrl.initGodBar();
			this.GlobalResource.GodBarGroupCtrl.ShowGodBar();
			this.GlobalResource.SlotBtnMgr.setSlotBtnStu(10031, false);
			this.GlobalResource.SlotBar.SetStartBtnClickedCB(new StartBtnClickedCB(this.onEntryListenGameStartBtn));
		}
		// Clamps the counter at 10000 while waiting, so it cannot overflow and no timed step fires
		// again.
		if (this.nMainCounter++ >= 10000)
		{
			this.nMainCounter = 10000;
		}
	}

	/// <summary>
	/// On recovery no start request is sent; the ack flag is set directly, and WaitListenStartAck
	/// takes the reel number and remaining count from the recover data instead.
	/// </summary>
	private void SendListenStart()
	{
		this.m_preStu = this.m_stu;
		this.m_stu = FongShen_MainGame.State.WAIT_LISTEN_START_ACK;
		this.m_bListenStartAck = false;
		if (this.bFongShenRecoverFlag)
		{
			this.m_bListenStartAck = true;
			this.trace("█ SendListenStart to WAIT_LISTEN_START_ACK , bFongShenRecoverFlag = true", true);
		}
		else
		{
			this.JoinSend.Send_ListenGameStartReq();
			this.trace("█ SendListenStart to WAIT_LISTEN_START_ACK", true);
		}
		this._setSlotBtnStu(FongShen_MainGame.BtnState.DISABLE);
		this.GlobalResource.TopBar.SetAllBtnsDisable(true);
		this.nMainCounter = 0;
	}

	/// <summary>
	/// After the ack: tick 0 plays the entry sound, tick 20 picks the listen reel and starts its
	/// effects, and tick 50 moves on to the spin request.
	/// </summary>
	private void WaitListenStartAck()
	{
		if (this.m_bListenStartAck)
		{
			this.m_preStu = this.m_stu;
			if (this.nMainCounter == 0)
			{
				this.GlobalResource.SndMgr.Sound_ListenGameElementEntry();
			}
			if (this.nMainCounter == 20)
			{
				this.GlobalResource.ElementListenBarCtrl.StopAllElementEffect();
				if (this.bFongShenRecoverFlag)
				{
					iG05_RecoverData m_RecoverData = FongShen_GameData.m_RecoverData;
					FongShen_GameData.mPKG_ListenStartAck.m_iListenReelNO = m_RecoverData.m_iListenReelNO;
					FongShen_GameData.mPKG_ListenStartAck.m_iRemainingListenNum = m_RecoverData.m_iRemainingListenNum;
				}
				int iListenReelNO = FongShen_GameData.mPKG_ListenStartAck.m_iListenReelNO;
				// Times already used equal the reel's initial times minus one minus the remaining
				// count; with 5 initial and 3 remaining this gives 1.
				int listenTimes = FongShen_GameData.m_Game_InitListenTimes[iListenReelNO] - (1 + FongShen_GameData.mPKG_ListenStartAck.m_iRemainingListenNum);
				this.GlobalResource.ElementListenBarCtrl.StartElementGroupEffect(iListenReelNO, listenTimes);
				this.GlobalResource.ListenSpinGroupCtrl.setListenSpinEntry(iListenReelNO);
			}
			if (this.nMainCounter >= 50)
			{
				this.m_stu = FongShen_MainGame.State.SEND_LISTEN_SPIN;
				this.nMainCounter = 0;
			}
			else
			{
				this.nMainCounter++;
			}
		}
	}

	/// <summary>
	/// The recover flag is passed with this request and then cleared, so only the first listen spin
	/// after recovery carries it.
	/// </summary>
	private void SendListenSpin()
	{
		this.m_preStu = this.m_stu;
		this.m_stu = FongShen_MainGame.State.WAIT_LISTEN_SPIN_ACK;
		this.m_bListenSpinAck = false;
		this.JoinSend.Send_ListenGameSpinReq(this.bFongShenRecoverFlag);
		this.trace("█ SendListenStart to WAIT_LISTEN_SPIN_ACK", true);
		this.nMainCounter = 0;
		this.bFongShenRecoverFlag = false;
	}

	private void WaitListenSpinAck()
	{
		if (this.m_bListenSpinAck)
		{
			this.m_preStu = this.m_stu;
			this.m_stu = FongShen_MainGame.State.DO_LISTEN_SPIN;
			this.nMainCounter = 0;
		}
	}

	/// <summary>
	/// Tick 30 starts the listen spin animation from the ack data; from tick 45 on it waits for
	/// that reel to stop, then credits the win to the top bar and, for an all-same symbol 1 to 8,
	/// adds a god bar count at symbol minus 1.
	/// </summary>
	private void DoListenSpin()
	{
		if (this.nMainCounter == 30)
		{
			Debug.Log("m_iListenReelNO       : " + FongShen_GameData.mPKG_ListenStartAck.m_iListenReelNO);
			Debug.Log("m_vecListenReelBefore : " + FongShen_GameData.mPKG_ListenSpinAck.m_vecListenReelBefore);
			Debug.Log("m_vecListenReelFace   : " + FongShen_GameData.mPKG_ListenSpinAck.m_vecListenReelFace);
			Debug.Log("m_iOddsIndex          : " + FongShen_GameData.mPKG_ListenSpinAck.m_iOddsIndex);
			Debug.Log("m_iThisWin            : " + FongShen_GameData.mPKG_ListenSpinAck.m_iThisWin);
			this.GlobalResource.ListenSpinGroupCtrl.RunListenGameSpin(FongShen_GameData.mPKG_ListenStartAck.m_iListenReelNO, FongShen_GameData.mPKG_ListenSpinAck.m_vecListenReelBefore, FongShen_GameData.mPKG_ListenSpinAck.m_vecListenReelFace, FongShen_GameData.mPKG_ListenSpinAck.m_iOddsIndex, FongShen_GameData.mPKG_ListenSpinAck.m_iThisWin);
		}
		if (this.nMainCounter >= 45 && this.GlobalResource.ListenSpinGroupCtrl.getListenGameSpinIsStop(FongShen_GameData.mPKG_ListenStartAck.m_iListenReelNO))
		{
			this.GlobalResource.TopBar.AddMoney(FongShen_GameData.mPKG_ListenSpinAck.m_iThisWin);
			if (FongShen_GameData.mPKG_ListenSpinAck.m_iAllSameSymbol >= 1 && FongShen_GameData.mPKG_ListenSpinAck.m_iAllSameSymbol <= 8)
			{
				this.GlobalResource.GodBarGroupCtrl.AddGodBarPlayTimes(FongShen_GameData.mPKG_ListenSpinAck.m_iAllSameSymbol - 1, true);
			}
			this.m_stu = FongShen_MainGame.State.SEND_LISTEN_SETTLE;
			this.nMainCounter = 0;
		}
		else
		{
			this.nMainCounter++;
		}
	}

	private void SendListenSettle()
	{
		this.m_preStu = this.m_stu;
		this.m_stu = FongShen_MainGame.State.WAIT_LISTEN_SETTLE_ACK;
		this.m_bListenSettleAck = false;
		this.JoinSend.Send_ListenGameSettleReq();
		this.trace("█ SendListenStart to WAIT_LISTEN_SETTLE_ACK", true);
		this.nMainCounter = 0;
	}

	/// <summary>
	/// After the settle ack it waits 60 more ticks (about 1 s) before deciding what comes next.
	/// </summary>
	private void WaitListenSettleAck()
	{
		if (this.m_bListenSettleAck)
		{
			if (this.nMainCounter == 60)
			{
				this.m_preStu = this.m_stu;
				this.m_stu = FongShen_MainGame.State.CHECK_LISTEN_GAME_NEXT;
				this.nMainCounter = 0;
			}
			else
			{
				this.nMainCounter++;
			}
		}
	}

	/// <summary>
	/// Every transition into this state resets the counter, so the branch runs on entry; an
	/// unmatched next status leaves the state and counter unchanged, and the switch runs again next
	/// frame.
	/// </summary>
	private void CheckListenGameNext()
	{
		if (this.nMainCounter != 0)
		{
			this.nMainCounter++;
			return;
		}
		// Marks that the listen game ran, so ShowResult lights the symbol 9 cells instead of
		// replaying the base-game lines.
		FongShen_GameData.m_EntryListenGameFlag = 1;
		this.m_preStu = this.m_stu;
		switch (FongShen_GameData.mPKG_ListenSettleAck.m_iNextStatus)
		{
		case 0:
			Debug.Log("CheckListenGameNext --> MainGame");
			this.m_stu = FongShen_MainGame.State.SHOW_RESULT;
			this.trace("█ CheckListenGameNext to SHOW_RESULT", true);
			this.GlobalResource.ListenSpinGroupCtrl.Clear();
			this.GlobalResource.GodBarGroupCtrl.initGodBar();
			this.GlobalResource.GodBarGroupCtrl.HideGodBar();
			this.GlobalResource.ElementListenBarCtrl.Clear();
			this.GlobalResource.SpinReelGroupCtrl.setReelLightSymbol();
			// Integer ratio of round winnings to total bet; 1000 won on a 100 bet gives 10, so the
			// symbol 9 cells stay lit for the big-win display.
			if (FongShen_GameData.m_TempWinScore / FongShen_GameData.m_iTotalBet >= 10)
			{
				for (int i = 0; i < FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace.Count; i++)
				{
					if (FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace[i] == 9)
					{
						this.GlobalResource.SpinReelGroupCtrl.setReelDarkSymbol(i, false);
						this.GlobalResource.SpinReelGroupCtrl.setElementSymbolEftActive(i, true);
					}
				}
			}
			this.nMainCounter = 0;
			break;
		case 1:
			Debug.Log("CheckListenGameNext --> ListenGame");
			// A re-listen result shows the listen-again title first; otherwise the next listen
			// round starts directly.
			if (FongShen_GameData.mPKG_ListenSpinAck.m_cIsReListen == 1)
			{
				Debug.Log("CheckListenGameNext --> m_cIsReListen == 1 !!!");
				this.m_stu = FongShen_MainGame.State.REPLAY_LISTEN_GAME;
				this.nMainCounter = 0;
			}
			else
			{
				this.m_stu = FongShen_MainGame.State.SEND_LISTEN_START;
				this.nMainCounter = 0;
			}
			break;
		case 2:
			Debug.Log("CheckListenGameNext --> AllSameGame");
			this.m_stu = FongShen_MainGame.State.ENTRY_ALL_SAME_GAME;
			this.nMainCounter = 0;
			break;
		}
	}

	/// <summary>
	/// Shows the listen-again title and sound for 120 ticks (about 2 s), then starts another listen
	/// round.
	/// </summary>
	private void RePlayListenGame()
	{
		if (this.nMainCounter == 0)
		{
			this.m_preStu = this.m_stu;
			this.GlobalResource.MsgTitleCtrl.ShowTitleListenAgain();
			this.m_bListenStartAck = false;
			this.m_bListenSpinAck = false;
			this.m_bListenSettleAck = false;
			this.GlobalResource.SndMgr.Sound_ReEntryListenGame();
		}
		if (this.nMainCounter == 120)
		{
			this.GlobalResource.MsgTitleCtrl.HideAllMsgTitle();
			this.m_stu = FongShen_MainGame.State.SEND_LISTEN_START;
			this.nMainCounter = 0;
		}
		else
		{
			this.nMainCounter++;
		}
	}

	/// <summary>
	/// Timed entry into the all-same game: tick 0 clears the listen visuals and acks (on recovery
	/// it also shows the rebuilt god bar counts), tick 45 shows the title, tick 90 arms the start
	/// button; then it waits, with the counter clamped.
	/// </summary>
	private void EntryAllSameGame()
	{
		if (this.nMainCounter == 0)
		{
			FongShen_GameData.m_EntryAllSameGameFlag = 1;
			if (this.bFongShenRecoverFlag)
			{
				this.GlobalResource.GodBarGroupCtrl.DirectShowGodBarPlayTimes();
			}
			this.GlobalResource.ElementListenBarCtrl.Clear();
			this.GlobalResource.ListenSpinGroupCtrl.Clear();
			this.GlobalResource.SpinReelGroupCtrl.setReelLightSymbol();
			this.GlobalResource.SndMgr.Sound_EntryAllSamePrePonPonPon();
			this.m_bAllSameStartAck = false;
			this.m_bAllSameSpinAck = false;
			this.m_bAllSameSettleAck = false;
		}
		if (this.nMainCounter == 45)
		{
			this.GlobalResource.MsgTitleCtrl.ShowTitleAllSame();
			this.GlobalResource.SndMgr.Sound_EntryAllSameGame();
		}
		if (this.nMainCounter == 90)
		{
			this.GlobalResource.SlotBtnMgr.setSlotBtnStu(10031, false);
			this.GlobalResource.SlotBar.SetStartBtnClickedCB(new StartBtnClickedCB(this.onEntryAllSameGameStartBtn));
		}
		if (this.nMainCounter++ >= 10000)
		{
			this.nMainCounter = 10000;
		}
	}

	/// <summary>
	/// Also reached from ShowAllSameWin when one symbol's round ends and another follows; on
	/// recovery the ack is faked. Resetting nCalWinLineTimes restarts the win-line sound index for
	/// each all-same round.
	/// </summary>
	private void SendAllSameStart()
	{
		this.m_preStu = this.m_stu;
		this.m_stu = FongShen_MainGame.State.WAIT_ALL_SAME_START_ACK;
		this.m_bAllSameStartAck = false;
		if (this.bFongShenRecoverFlag)
		{
			this.m_bAllSameStartAck = true;
		}
		else
		{
			this.JoinSend.Send_AllSameGameStartReq(this.bFongShenRecoverFlag);
		}
		this.trace("█ SendAllSameStart to WAIT_ALL_SAME_START_ACK", true);
		this._setSlotBtnStu(FongShen_MainGame.BtnState.DISABLE);
		this.GlobalResource.TopBar.SetAllBtnsDisable(true);
		this.nMainCounter = 0;
		this.nCalWinLineTimes = 0;
	}

	/// <summary>
	/// After the ack: tick 0 shows the chosen symbol, tick 40 uses one god bar count for it and
	/// flashes that bar, tick 120 starts the fever spin and resets the per-cell lock flags before
	/// the spin request.
	/// </summary>
	private void WaitAllSameStartAck()
	{
		if (this.m_bAllSameStartAck)
		{
			if (this.nMainCounter == 0)
			{
				if (this.bFongShenRecoverFlag)
				{
					iG05_RecoverData m_RecoverData = FongShen_GameData.m_RecoverData;
					FongShen_GameData.mPKG_AllSameStartAck.m_iAllSameSymbol = m_RecoverData.m_iAllSameSymbol;
				}
				this.m_preStu = this.m_stu;
				this.GlobalResource.MsgTitleCtrl.ShowTitleAllSymbol(FongShen_GameData.mPKG_AllSameStartAck.m_iAllSameSymbol);
				this.GlobalResource.SndMgr.Sound_AllSameGame_DefineSymbol();
			}
			if (this.nMainCounter == 40)
			{
				this.GlobalResource.GodBarGroupCtrl.SubGodBarPlayTimes(FongShen_GameData.mPKG_AllSameStartAck.m_iAllSameSymbol - 1, true);
				this.GlobalResource.GodBarGroupCtrl.setGodBarFlashEnableOne(FongShen_GameData.mPKG_AllSameStartAck.m_iAllSameSymbol - 1);
			}
			if (this.nMainCounter == 120)
			{
				this.GlobalResource.MsgTitleCtrl.HideAllMsgTitle();
				this.GlobalResource.SndMgr.Music_AllSameGame();
				this.GlobalResource.SpinReelGroupCtrl.setFeverRealSpin(true, FongShen_GameData.mPKG_AllSameStartAck.m_iAllSameSymbol);
				for (int i = 0; i < 15; i++)
				{
					this.m_bRealReSpinFlag[i] = true;
				}
				if (this.bFongShenRecoverFlag)
				{
					iG05_RecoverData m_RecoverData = FongShen_GameData.m_RecoverData;
					// On a recovered first-all-same flag of 0, cells already showing the symbol
					// get 0 in the array and a cleared lock flag, so ChkIsRealSpinEnd does not
					// replay their lock effect; with symbol 4 at cells 2 and 7, the array is 1
					// everywhere except 0 at 2 and 7.
					if (m_RecoverData.m_cIsFirstAllSameFlag == 0)
					{
						int[] array = new int[15];
						for (int j = 0; j < 15; j++)
						{
							array[j] = 1;
							if (m_RecoverData.m_iAllSameSymbol == m_RecoverData.m_vecMainReelFace[j])
							{
								array[j] = 0;
								this.m_bRealReSpinFlag[j] = false;
							}
						}
						this.GlobalResource.SpinReelGroupCtrl.setAllSameRecoverData2(array);
					}
				}
				this.m_iFeverSymbolID = FongShen_GameData.mPKG_AllSameStartAck.m_iAllSameSymbol;
				this.m_stu = FongShen_MainGame.State.SEND_ALL_SAME_SPIN;
				this.nMainCounter = 0;
			}
			else
			{
				this.nMainCounter++;
			}
		}
	}

	/// <summary>
	/// Sends the spin request with the recover flag; WaitAllSameSpinAck clears that flag after the
	/// ack.
	/// </summary>
	private void SendAllSameSpin()
	{
		this.m_preStu = this.m_stu;
		this.m_stu = FongShen_MainGame.State.WAIT_ALL_SAME_SPIN_ACK;
		this.m_bAllSameSpinAck = false;
		this.JoinSend.Send_AllSameGameSpinReq(this.bFongShenRecoverFlag);
		this.trace("█ SendAllSameSpin to WAIT_ALL_SAME_SPIN_ACK", true);
		this.nMainCounter = 0;
	}

	private void WaitAllSameSpinAck()
	{
		if (this.m_bAllSameSpinAck)
		{
			this.m_preStu = this.m_stu;
			this.bFongShenRecoverFlag = false;
			this.trace("█ WaitAllSameSpinAck to DO_ALL_SAME_SPIN", true);
			this.m_stu = FongShen_MainGame.State.DO_ALL_SAME_SPIN;
			this.nMainCounter = 0;
		}
	}

	/// <summary>
	/// Tick 0 loads the ack's faces into the reels; from tick 1 it polls ChkIsRealSpinEnd, and when
	/// it first returns true it schedules settlement 30 ticks later. Done at tick 50 means
	/// settlement at tick 80; the schedule is at least 31, so it never collides with the 0 that
	/// means unscheduled.
	/// </summary>
	private void DoAllSameSpin()
	{
		if (this.nMainCounter == 0)
		{
			this.m_vecRealResFace = FongShen_GameData.mPKG_AllSameSpinAck.m_vecMainReelFace;
			this.GlobalResource.SpinReelGroupCtrl.setFeverReSpinInfo(this.m_vecRealResFace.ToArray());
			this.GlobalResource.ShowResultMgr.m_FrameBox.HideAllFullTriggerEffect();
			this.nCntDelay = 0;
		}
		if (this.nMainCounter >= 1 && this.nCntDelay == 0 && this.ChkIsRealSpinEnd())
		{
			this.nCntDelay = this.nMainCounter + 30;
		}
		if (this.nCntDelay > 0 && this.nMainCounter >= this.nCntDelay)
		{
			this.trace("█ DoAllSameSpin to SEND_ALL_SAME_SETTLE", true);
			this.m_stu = FongShen_MainGame.State.SEND_ALL_SAME_SETTLE;
			this.nMainCounter = 0;
		}
		else
		{
			this.nMainCounter++;
		}
	}

	private void SendAllSameSettle()
	{
		this.m_preStu = this.m_stu;
		this.m_stu = FongShen_MainGame.State.WAIT_ALL_SAME_SETTLE_ACK;
		this.m_bAllSameSettleAck = false;
		this.JoinSend.Send_AllSameGameSettleReq();
		this.trace("█ SendAllSameSettle to WAIT_ALL_SAME_SETTLE_ACK", true);
		this.nMainCounter = 0;
	}

	/// <summary>
	/// Waits 20 ticks after the settle ack before checking the next status.
	/// </summary>
	private void WaitAllSameSettleAck()
	{
		if (this.m_bAllSameSettleAck)
		{
			if (this.nMainCounter == 20)
			{
				this.m_preStu = this.m_stu;
				this.m_stu = FongShen_MainGame.State.CHECK_ALL_SAME_NEXT;
				this.nMainCounter = 0;
			}
			else
			{
				this.nMainCounter++;
			}
		}
	}

	/// <summary>
	/// Status 0 shows the win; status 2 spins again while the sequence is not ended and shows the
	/// win when it ends; status 1 only logs. Intermediate spins of a sequence therefore skip
	/// ShowAllSameWin.
	/// </summary>
	private void CheckAllSameNext()
	{
		if (this.nMainCounter != 0)
		{
			return;
		}
		this.m_preStu = this.m_stu;
		switch (FongShen_GameData.m_NextStatus)
		{
		case 0:
			if (FongShen_GameData.mPKG_AllSameSpinAck.m_cIsEnd != 1)
			{
				Debug.LogError("CheckAllSameNext --> Next to MainGame & FongShen_GameData.mPKG_AllSameSpinAck.m_cIsEnd != 1 ");
			}
			Debug.Log("CheckAllSameNext --> MainGame ");
			this.m_stu = FongShen_MainGame.State.SHOW_ALL_SAME_WIN;
			break;
		case 1:
			Debug.LogError("CheckAllSameNext --> Next to ListenGame");
			break;
		case 2:
			if (FongShen_GameData.mPKG_AllSameSpinAck.m_cIsEnd == 0)
			{
				this.m_stu = FongShen_MainGame.State.SEND_ALL_SAME_SPIN;
			}
			if (FongShen_GameData.mPKG_AllSameSpinAck.m_cIsEnd == 1)
			{
				this.m_stu = FongShen_MainGame.State.SHOW_ALL_SAME_WIN;
			}
			break;
		}
		this.nMainCounter = 0;
	}

	/// <summary>
	/// Two display paths. An all-cells hit plays effects, credits the win at tick 30 and schedules
	/// the exit at tick 175. Otherwise win lines play; once they finish and the counter is at least
	/// 10, the win is added and the exit is scheduled 90 ticks later, so lines done at tick 40 exit
	/// at 130.
	/// </summary>
	private void ShowAllSameWin()
	{
		if (this.nMainCounter == 0)
		{
			this.bChkNext = false;
			this.GlobalResource.SndMgr.StopAllMusicChannel();
			this.GlobalResource.SndMgr.StopAllSoundChannel();
			// Cleared here so the line-end callback of this display, not an earlier one, opens the
			// gate.
			this.m_bLineResultShow = false;
			this.GlobalResource.ShowResultMgr.m_FrameBox.HideAllEffect();
			if (FongShen_GameData.mPKG_AllSameSpinAck.m_cIsAllSame == 1)
			{
				this.GlobalResource.SndMgr.Sound_AllSameGame_HitAll_Eft1();
				this.m_AllSameGameHitSuccess = 1;
			}
			else
			{
				this.GlobalResource.ShowResultMgr.showLineResult(FongShen_GameData.mPKG_AllSameSpinAck.m_vecMainReelFace, FongShen_GameData.mPKG_AllSameSpinAck.m_vecWinLines, new FongShen_ShowResultMgr.cbFunc(this.onLineResultOK), new FongShen_ShowResultMgr.cbPerLine(this.onPerLineShow_AllSame));
			}
		}
		if (FongShen_GameData.mPKG_AllSameSpinAck.m_cIsAllSame == 0 && this.nMainCounter >= 10 && this.m_bLineResultShow && !this.bChkNext)
		{
			this.bChkNext = true;
			FongShen_GameData.m_TempWinScore += FongShen_GameData.mPKG_AllSameSpinAck.m_iThisWin;
			this.nCntDelay = this.nMainCounter + 90;
			this.GlobalResource.SndMgr.Sound_AllSameGame_OnlyLineWin();
		}
		if (FongShen_GameData.mPKG_AllSameSpinAck.m_cIsAllSame == 1)
		{
			if (this.nMainCounter == 30)
			{
				this.GlobalResource.AllSameWinHnd.ShowAllSameWin(FongShen_GameData.mPKG_AllSameSpinAck.m_iThisWin);
				this.GlobalResource.SndMgr.Sound_AllSameGame_HitAll_Eft0();
				FongShen_GameData.m_TempWinScore += FongShen_GameData.mPKG_AllSameSpinAck.m_iThisWin;
				this.GlobalResource.SlotBar.SetWinMoneyNow(FongShen_GameData.m_TempWinScore);
				this.GlobalResource.TopBar.AddMoney(FongShen_GameData.mPKG_AllSameSpinAck.m_iThisWin);
			}
			if (this.nMainCounter >= 170 && !this.bChkNext)
			{
				this.bChkNext = true;
				this.nCntDelay = this.nMainCounter + 5;
			}
		}
		// On exit: clears the god bar flashes, checks the symbol's remaining counts, removes hit
		// effects from locked cells and refreshes the top bar. Status 0 returns to SHOW_RESULT;
		// status 2 starts the next symbol's round when the sequence has ended and spins again when
		// it has not.
		if (this.bChkNext && this.nMainCounter >= this.nCntDelay)
		{
			this.GlobalResource.GodBarGroupCtrl.setGodBarFlashAllDisable();
			this.GlobalResource.GodBarGroupCtrl.CheckGodBarClearTimes(FongShen_GameData.mPKG_AllSameStartAck.m_iAllSameSymbol - 1);
			this.GlobalResource.TopBar.SetMoney(FongShenClient.Instance.m_userClient.money);
			this.m_preStu = this.m_stu;
			for (int i = 0; i < 15; i++)
			{
				if (!this.m_bRealReSpinFlag[i])
				{
					this.GlobalResource.SpinReelGroupCtrl.setHitSymbolEftActive(i, false);
				}
			}
			Debug.Log("ShowAllSameWin --> 000 ");
			this.GlobalResource.AllSameWinHnd.HideAllSameWin();
			this.GlobalResource.ShowResultMgr.clear();
			Debug.Log("ShowAllSameWin --> 001 ");
			switch (FongShen_GameData.m_NextStatus)
			{
			case 0:
				Debug.Log("ShowAllSameWin --> 002 ");
				if (FongShen_GameData.mPKG_AllSameSpinAck.m_cIsEnd != 1)
				{
					Debug.LogError("CheckAllSameNext --> Next to MainGame & FongShen_GameData.mPKG_AllSameSpinAck.m_cIsEnd != 1 ");
				}
				Debug.Log("ShowAllSameWin --> 003 ");
				this.m_bLineResultShow = true;
				this.m_stu = FongShen_MainGame.State.SHOW_RESULT;
				break;
			case 1:
				Debug.Log("ShowAllSameWin --> 004 ");
				Debug.LogError("CheckAllSameNext --> Next to ListenGame");
				break;
			case 2:
				Debug.Log("ShowAllSameWin --> 005 ");
				if (FongShen_GameData.mPKG_AllSameSpinAck.m_cIsEnd == 0)
				{
					Debug.Log("ShowAllSameWin --> 006 ");
					this.m_stu = FongShen_MainGame.State.SEND_ALL_SAME_SPIN;
				}
				if (FongShen_GameData.mPKG_AllSameSpinAck.m_cIsEnd == 1)
				{
					Debug.Log("ShowAllSameWin --> 007 ");
					this.m_stu = FongShen_MainGame.State.SEND_ALL_SAME_START;
				}
				Debug.Log("ShowAllSameWin --> 008 ");
				break;
			}
			this.nMainCounter = 0;
		}
		else
		{
			this.nMainCounter++;
		}
	}

	/// <summary>
	/// Waits for the result gate, then refreshes the top bar. Status 0 finishes the round: a
	/// base-game-only win replays all lines, and a listen-only win relights the symbol 9 cells.
	/// Status 1 sets the initial listen counts from the reels and enters the listen game.
	/// </summary>
	private void ShowResult()
	{
		if (this.m_bLineResultShow)
		{
			this.m_preStu = this.m_stu;
			this.m_stu = FongShen_MainGame.State.WAIT;
			this.trace("█ ShowResult", true);
			this.GlobalResource.TopBar.SetMoney(FongShenClient.Instance.m_userClient.money);
			switch (FongShen_GameData.m_NextStatus)
			{
			case 0:
				if (FongShen_GameData.m_TempWinScore > 0)
				{
					if (FongShen_GameData.m_EntryListenGameFlag == 0 && FongShen_GameData.m_EntryAllSameGameFlag == 0)
					{
						this.GlobalResource.ShowResultMgr.showFinalAllResult(FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace, FongShen_GameData.mPKG_SpinAck.m_vecWinLines);
					}
					if (FongShen_GameData.m_EntryListenGameFlag == 1 && FongShen_GameData.m_EntryAllSameGameFlag == 0)
					{
						for (int i = 0; i < FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace.Count; i++)
						{
							if (FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace[i] == 9)
							{
								this.GlobalResource.SpinReelGroupCtrl.setReelDarkSymbol(i, false);
								this.GlobalResource.SpinReelGroupCtrl.setElementSymbolEftActive(i, true);
							}
						}
					}
				}
				// Integer ratio of round winnings to total bet; 900 won on 90 gives 10 and the
				// big-win display, while 850 gives 9 and the level-1 path.
				if (FongShen_GameData.m_TempWinScore / FongShen_GameData.m_iTotalBet >= 10)
				{
					this.GlobalResource.BigWinHnd.setBigNumActive(true, FongShen_GameData.m_TempWinScore, new FS_BigWinNumberCtrl.cbFunc(this.onShowYouWinOK));
					this.GlobalResource.SndMgr.Sound_BigWinNumber1();
					this.m_stu = FongShen_MainGame.State.SHOW_YOU_WIN;
					this.trace("___ ShowResult to SHOW_YOU_WIN", true);
					this.nMainCounter = 0;
				}
				else
				{
					if (FongShen_GameData.m_TempWinScore > 0)
					{
						if (this.m_bAutoSpin)
						{
							this.GlobalResource.SndMgr.Sound_WinLevel0();
						}
						else
						{
							this.GlobalResource.SndMgr.Sound_WinLevel0();
						}
						this.nMainGameWinLevel = 1;
					}
					this._chkAutoPlayWaitLoop();
				}
				break;
			case 1:
				FongShen_GameData.setInitListenGameTimes(FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace);
				FongShen_GameData.InitAllSameTimes();
				this.m_stu = FongShen_MainGame.State.ENTRY_LISTEN_GAME;
				this.trace("___ ShowResult to ENTRY_LISTEN_GAME", true);
				this.nMainCounter = 0;
				break;
			}
		}
	}

	/// <summary>
	/// Tick 75 plays the second big-win sound; tick 90 sets level 3 when winnings are at least
	/// twenty times the bet (2500 on 100 gives 25) and level 2 otherwise; tick 95 starts the
	/// coroutine that moves on after 0.1 s.
	/// </summary>
	private void ShowYouWin()
	{
		if (this.nMainCounter == 75)
		{
			this.GlobalResource.SndMgr.Sound_BigWinNumber2();
		}
		if (this.nMainCounter == 90)
		{
			int num = FongShen_GameData.m_TempWinScore / FongShen_GameData.m_iTotalBet;
			if (num >= 20)
			{
				if (this.m_bAutoSpin)
				{
					this.GlobalResource.SndMgr.Sound_WinLevel2();
				}
				else if (this.m_AllSameGameHitSuccess == 1)
				{
					this.GlobalResource.SndMgr.Sound_WinLevel3();
				}
				else
				{
					this.GlobalResource.SndMgr.Sound_WinLevel2();
				}
				this.nMainGameWinLevel = 3;
			}
			else
			{
				if (this.m_bAutoSpin)
				{
					this.GlobalResource.SndMgr.Sound_WinLevel1();
				}
				else
				{
					this.GlobalResource.SndMgr.Sound_WinLevel1();
				}
				this.nMainGameWinLevel = 2;
			}
		}
		if (this.nMainCounter == 95)
		{
			base.StartCoroutine(this._delayShowYouWin());
			// The counter restarts at 0 and keeps counting here for the few frames before the
			// coroutine fires, staying far below tick 75.
			this.nMainCounter = 0;
		}
		else
		{
			this.nMainCounter++;
		}
	}

	/// <summary>
	/// Holds until the payout roll finishes, unless the spin ack's total win is zero. Auto-spin
	/// then pauses 30 ticks after a win, 150 when the total win is at least ten times the bet, or
	/// 20 ticks with no win; manual play goes straight to INIT. Each path recomputes
	/// m_bCanSpinNext.
	/// </summary>
	private void WaitMoneyRolling()
	{
		if (!this.m_bMoneyRolling && FongShen_GameData.mPKG_SpinAck.m_iTotalWin != 0L)
		{
			return;
		}
		this.m_bIgnoreCheckBtn = this.m_bAutoSpin;
		if (this.m_bAutoSpin && this.nMainGameWinLevel > 0)
		{
			this.nMainCounter++;
			int num = 30;
			// A total win of 1200 on a 100 bet gives 12, so auto-spin pauses 150 ticks (about 2.5
			// s).
			if (FongShen_GameData.mPKG_SpinAck.m_iTotalWin / FongShen_GameData.m_iTotalBet >= 10L)
			{
				num = 150;
			}
			if (this.nMainCounter < num)
			{
				return;
			}
			this.m_preStu = this.m_stu;
			this.m_stu = FongShen_MainGame.State.INIT;
			this.GlobalResource.SlotBar.SetMoney(FongShenClient.Instance.m_userClient.money, out this.m_bCanSpinNext, this.m_bIgnoreCheckBtn);
		}
		else if (this.m_bAutoSpin && this.nMainGameWinLevel == 0)
		{
			this.nMainCounter++;
			if (this.nMainCounter < 20)
			{
				return;
			}
			this.m_preStu = this.m_stu;
			this.m_stu = FongShen_MainGame.State.INIT;
			this.GlobalResource.SlotBar.SetMoney(FongShenClient.Instance.m_userClient.money, out this.m_bCanSpinNext, this.m_bIgnoreCheckBtn);
		}
		else
		{
			this.m_preStu = this.m_stu;
			this.m_stu = FongShen_MainGame.State.INIT;
			this.GlobalResource.SlotBar.SetMoney(FongShenClient.Instance.m_userClient.money, out this.m_bCanSpinNext, this.m_bIgnoreCheckBtn);
		}
	}

	/// <summary>
	/// Button layouts that _setSlotBtnStu applies to the slot bar.
	/// </summary>
	private enum BtnState
	{
		DISABLE,
		WAIT_TO_SPIN,
		WAIT_TO_STOP,
		WAIT_TO_START
	}

	/// <summary>
	/// States dispatched by Update; NONE is -1 and WAIT is 0, and handlers jump between states by
	/// explicit assignment, not by order.
	/// </summary>
	private enum State
	{
		NONE = -1,
		WAIT,
		WAIT_JOIN_COMPLETE,
		INIT,
		WAIT_SPIN_CLICK,
		WAIT_SPIN_ACK,
		DO_STOP,
		SEND_SETTLE,
		WAIT_SETTLE_ACK,
		SHOW_RESULT,
		ENTRY_LISTEN_GAME,
		SEND_LISTEN_START,
		WAIT_LISTEN_START_ACK,
		SEND_LISTEN_SPIN,
		WAIT_LISTEN_SPIN_ACK,
		DO_LISTEN_SPIN,
		SEND_LISTEN_SETTLE,
		WAIT_LISTEN_SETTLE_ACK,
		CHECK_LISTEN_GAME_NEXT,
		REPLAY_LISTEN_GAME,
		ENTRY_ALL_SAME_GAME,
		SEND_ALL_SAME_START,
		WAIT_ALL_SAME_START_ACK,
		SEND_ALL_SAME_SPIN,
		WAIT_ALL_SAME_SPIN_ACK,
		DO_ALL_SAME_SPIN,
		SEND_ALL_SAME_SETTLE,
		WAIT_ALL_SAME_SETTLE_ACK,
		CHECK_ALL_SAME_NEXT,
		SHOW_ALL_SAME_WIN,
		SHOW_YOU_WIN,
		WAIT_MONEY_ROLLING,
		STATE_MAX
	}
}
