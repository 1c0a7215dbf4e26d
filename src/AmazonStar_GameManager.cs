using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Bralefen.Common;

/// <summary>
/// AmazonStar's round, a per-frame state machine: the server callbacks only set flags and Update
/// moves the round on. A main round is spin click, spin request (the bet is taken), the reels turn
/// at least m_fSpinTime (a second press stops them once the result is in) and stop on the spin
/// ack's face, settle (the win is paid), the win shown (the big win from 10 times the bet), then the
/// server's next game state: the free game runs its spins by itself, the sun temple hands the round
/// to AmazonStar_BounsManager until it comes back through DelayAndFadeOutToMainGame or DelayAndEnd.
/// </summary>
public class AmazonStar_GameManager : MonoBehaviour {

	public enum BtnState
	{
		DISABLE_ALL,
		WAIT_TO_SPIN,
		WAIT_TO_STOP,
	}

	private enum MainState
	{
		NONE = -1,
		WAIT_JOIN_COMPLETE = 0,
		INIT,
		WAIT_SPIN_CLICK,
		SPINNING,
		WAIT_SETTLE_ACK,
		SHOW_WIN,
		FREE_SPIN,
		FREE_SPINNING,
		FREE_WAIT_SETTLE_ACK,
		FREE_END,
		BOUNS_GAME,
	}

	/// <summary>The server's game states (GAME_STATE in the protocol's code table).</summary>
	public const int GAME_STATE_MAIN = 0;
	public const int GAME_STATE_FREE = 1;
	public const int GAME_STATE_SUNTEMPLE = 2;

	public const int LINES = 5;
	/// <summary>A win of this many times the bet or more shows the big win.</summary>
	public const float BIG_WIN_ODDS = 10f;

	public AmazonStar_GlobalResource m_globalResource;
	public float m_fSpinTime = 1f;
	public float m_fFreeSpinDelay = 0.5f;

	private MainState m_iStu = MainState.NONE;
	private int m_iGameState = GAME_STATE_MAIN;
	private bool m_bSpinClick = false;
	private bool m_bSpinAck = false;
	private bool m_bStopClick = false;
	private bool m_bSettleAck = false;
	private bool m_bWinShown = false;
	private bool m_bAutoSpin = false;
	private bool m_bCanSpinNext = false;
	private float m_fSpinLeft = 0f;
	private int m_iTotalBet = 0;
	private int m_iMoney = 0;

	public AmazonStar_GlobalResource GlobalResource
	{
		get { return m_globalResource != null ? m_globalResource : AmazonStar_GlobalResource.Instance; }
	}

	/// <summary>The total bet of the round being played (the free game and the bonus keep it).</summary>
	public int GetTotalBetThisTime
	{
		get { return m_iTotalBet; }
	}

	public int GameState
	{
		get { return m_iGameState; }
	}

	void Start()
	{
		GlobalResource.TopBar.SetAllBtnsDisable(true);
		GlobalResource.TopBar.SetHomeBtnClickedCB(onBtnHomeClick);
		GlobalResource.SlotBar.m_iLines = LINES;
		GlobalResource.SlotBar.SetSpinBtnClickedCB(onSpinClick);
		GlobalResource.SlotBar.SetChangeAutoSpinStateCB(onAutoSpinStateChg);
		if (GlobalResource.BigWinControl != null)
		{
			GlobalResource.BigWinControl.bwCallBack_WhenBigWinEffectRunEnd = onBigWinEnd;
		}
		if (GlobalResource.BounsManager != null)
		{
			GlobalResource.BounsManager.m_GameManager = this;
			// Each stage that the sun loads plays its own music.
			GlobalResource.BounsManager.boGame_Lv2_LoadDoneCB = GlobalResource.BounsManager.PlayBGM;
			GlobalResource.BounsManager.boGame_Lv3_LoadDoneCB = GlobalResource.BounsManager.PlayBGM;
			GlobalResource.BounsManager.gameObject.SetActive(false);
		}
		_setSlotBtnStu(BtnState.DISABLE_ALL);

		if (iG_cmdSender.Instance.isLocalMode)
		{
			iG_cmdSender.Instance.setRecvFunc(OnCommand);
			AmazonStar_LocalSever.Instance.JoinLocalServer();
		}
		else if (!AmazonStar_GameData.m_bJoinLobbyComplete)
		{
			ClientNetwork.Instance.RegistGameClient(AmazonStar.AmazonStarClient.Instance, LobbyGameDef.Instance.GetGameIDByGameName("IG_AmazonStar"), "IG_AmazonStar");
		}
		m_iStu = MainState.WAIT_JOIN_COMPLETE;
	}

	void OnEnable()
	{
		AmazonStar_Join_Recv recv = AmazonStar_Join_Recv.Instance;
		recv.dgRecv_JoinLobbyComplete = onRecvJoinLobbyComplete;
		recv.dgRecv_MainGameSpinAck = onRecvSpinAck;
		recv.dgRecv_MainGameSpinSettleAck = onRecvSettleAck;
		recv.dgRecv_FreeGame = onRecvSpinAck;
		recv.dgRecv_FreeGameSettle = onRecvSettleAck;
		recv.dgRecv_SunTemple = onRecvSunTemple;
		recv.dgRecv_SunTempleSettle = onRecvSunTempleSettle;

		AmazonStar.AmazonStarClient client = AmazonStar.AmazonStarClient.Instance;
		client.dgOnCommand = OnCommand;
		client.dgOnMoneyChange = onMoneyChange;
		client.dgOnMoneyAdded = onMoneyAdded;
		client.dgOnReconnectNotify = onReconnectNotify;
		client.m_dgExitThemeCB = OnExitThemeCB;
	}

	void OnDisable()
	{
		AmazonStar_Join_Recv recv = AmazonStar_Join_Recv.Instance;
		recv.dgRecv_JoinLobbyComplete -= onRecvJoinLobbyComplete;
		recv.dgRecv_MainGameSpinAck -= onRecvSpinAck;
		recv.dgRecv_MainGameSpinSettleAck -= onRecvSettleAck;
		recv.dgRecv_FreeGame -= onRecvSpinAck;
		recv.dgRecv_FreeGameSettle -= onRecvSettleAck;
		recv.dgRecv_SunTemple -= onRecvSunTemple;
		recv.dgRecv_SunTempleSettle -= onRecvSunTempleSettle;

		AmazonStar.AmazonStarClient client = AmazonStar.AmazonStarClient.Instance;
		client.dgOnCommand -= OnCommand;
		client.dgOnMoneyChange -= onMoneyChange;
		client.dgOnMoneyAdded -= onMoneyAdded;
		client.dgOnReconnectNotify -= onReconnectNotify;
	}

	/// <summary>Hands each server command to the Join_Recv reader of its code.</summary>
	public void OnCommand(Command cmd)
	{
		AmazonStar_Join_Recv recv = AmazonStar_Join_Recv.Instance;
		switch (cmd.type)
		{
		case (uint)AmazonStar_Protocol.AS_G2U_JOIN_LOBBY_COMPLETE: recv.Recv_JoinLobbyComplete(cmd); break;
		case (uint)AmazonStar_Protocol.AS_G2U_SPIN_ACK: recv.Recv_MainGameSpinAck(cmd); break;
		case (uint)AmazonStar_Protocol.AS_G2U_SPIN_SETTLE_ACK: recv.Recv_MainGameSpinSettleAck(cmd); break;
		case (uint)AmazonStar_Protocol.AS_G2U_FREE_ACK: recv.Recv_FreeGame(cmd); break;
		case (uint)AmazonStar_Protocol.AS_G2U_FREE_SETTLE_ACK: recv.Recv_FreeGameSettle(cmd); break;
		case (uint)AmazonStar_Protocol.AS_G2U_SUNTEMPLE_ACK: recv.Recv_SunTemple(cmd); break;
		case (uint)AmazonStar_Protocol.AS_G2U_SUNTEMPLE_SETTLE_ACK: recv.Recv_SunTempleSettle(cmd); break;
		default: Debug.LogWarning("AmazonStar: no reader for command " + cmd.type); break;
		}
	}

	void Update()
	{
		switch (m_iStu)
		{
		case MainState.WAIT_JOIN_COMPLETE: WaitJoinComplete(); break;
		case MainState.INIT: init(); break;
		case MainState.WAIT_SPIN_CLICK: WaitSpinClick(); break;
		case MainState.SPINNING: Spinning(false); break;
		case MainState.WAIT_SETTLE_ACK: WaitSettleAck(); break;
		case MainState.SHOW_WIN: ShowWin(); break;
		case MainState.FREE_SPIN: FreeSpin(); break;
		case MainState.FREE_SPINNING: Spinning(true); break;
		case MainState.FREE_WAIT_SETTLE_ACK: FreeWaitSettleAck(); break;
		case MainState.FREE_END: FreeEnd(); break;
		}
	}

	/// <summary>
	/// Shows the joined face and money and gives the slot bar the theme's line bets; a recovered
	/// free game or sun temple goes on where it was left.
	/// </summary>
	private void WaitJoinComplete()
	{
		if (!AmazonStar_GameData.m_bJoinLobbyComplete)
		{
			return;
		}
		if (!iG_cmdSender.Instance.isLocalMode)
		{
			m_iMoney = AmazonStar.AmazonStarClient.Instance.m_userClient.money;
			AmazonStar.AmazonStarClient.Instance.SetLoadingBarReady();
		}
		iG16_RecoverData recover = AmazonStar_GameData.m_recoverData;
		_showFace(recover.m_vecLastMainSymbols, recover.m_vecSpecialSymbols);

		List<ushort> range = AmazonStar_GameData.m_ThemeSetting.m_vecLineBetRange;
		int[] levels = new int[range.Count];
		for (int i = 0; i < range.Count; i++)
		{
			levels[i] = range[i];
		}
		GlobalResource.SlotBar.SetBetLevel(levels);
		_updUsrMoney(true);
		_showFreeTimes(-1);
		GlobalResource.TopBar.SetAllBtnsDisable(false);

		m_iGameState = recover.m_iGameState;
		if (recover.m_iLastLineBet > 0)
		{
			GlobalResource.SlotBar.SetBetForce(recover.m_iLastLineBet);
			m_iTotalBet = recover.m_iLastLineBet * LINES;
		}
		if (m_iGameState == GAME_STATE_FREE)
		{
			GlobalResource.SlotBar.SetWinMoneyNow(recover.m_iLastTotalWin);
			_showFreeTimes(recover.m_iRemainingTimes);
			_setSlotBtnStu(BtnState.DISABLE_ALL);
			m_iStu = MainState.FREE_SPIN;
			return;
		}
		if (m_iGameState == GAME_STATE_SUNTEMPLE)
		{
			_startBouns(recover.m_iSunTempleLevel, recover.m_vecSunTempleButton);
			return;
		}
		m_iStu = MainState.INIT;
	}

	private void init()
	{
		m_bSpinClick = false;
		m_bSpinAck = false;
		m_bStopClick = false;
		m_bSettleAck = false;
		m_bWinShown = false;
		m_iGameState = GAME_STATE_MAIN;
		_setSlotBtnStu(BtnState.WAIT_TO_SPIN);
		GlobalResource.TopBar.SetAllBtnsDisable(m_bAutoSpin);
		m_iStu = MainState.WAIT_SPIN_CLICK;
	}

	/// <summary>The bet is taken at the spin request: the balance shows without it at once.</summary>
	private void WaitSpinClick()
	{
		if (!m_bSpinClick)
		{
			return;
		}
		_setSlotBtnStu(BtnState.WAIT_TO_STOP);
		GlobalResource.TopBar.SetAllBtnsDisable(true);
		GlobalResource.SlotBar.SetWinMoneyNow(0);
		_startSpin();
		m_iStu = MainState.SPINNING;
		AmazonStar_Join_Send.Instance.Send_MainGame_Spin(m_iTotalBet / LINES);
		_updUsrMoney(true);
	}

	private void _startSpin()
	{
		m_bSpinAck = false;
		m_bStopClick = false;
		m_bSettleAck = false;
		m_fSpinLeft = m_fSpinTime;
		for (int i = 0; i < GlobalResource.SpecialSymbol.Length; i++)
		{
			GlobalResource.SpecialSymbol[i].enabled = false;
		}
	}

	/// <summary>
	/// The reels stop on the ack's face when they have turned m_fSpinTime, or at once when the spin
	/// button is pressed again after the ack; then the round is settled.
	/// </summary>
	private void Spinning(bool bFree)
	{
		m_fSpinLeft -= Time.deltaTime;
		if (!m_bSpinAck || (m_fSpinLeft > 0f && !m_bStopClick))
		{
			return;
		}
		if (bFree)
		{
			_showFace(AmazonStar_GameData.m_FreeGame.m_vecMainSymbols, null);
			m_iStu = MainState.FREE_WAIT_SETTLE_ACK;
			AmazonStar_Join_Send.Instance.Send_FreeGame_Spin_Settle();
		}
		else
		{
			_showFace(AmazonStar_GameData.m_MainGameSpin.m_vecMainSymbols, AmazonStar_GameData.m_MainGameSpin.m_vecSpecialSymbols);
			m_iStu = MainState.WAIT_SETTLE_ACK;
			AmazonStar_Join_Send.Instance.Send_MainGame_Spin_Settle();
		}
	}

	private void WaitSettleAck()
	{
		if (!m_bSettleAck)
		{
			return;
		}
		iG16_MainGameSpin spin = AmazonStar_GameData.m_MainGameSpin;
		m_iGameState = spin.m_iNextGameState;
		_setSlotBtnStu(BtnState.DISABLE_ALL);
		_showWin(spin.m_iWin, spin.m_iWin, spin.m_vecSpecialSymbols.Exists(s => s != AmazonStar_Protocol.SPECIALSYMBOL_None) && spin.m_iScatterOdds > 0);
		m_iStu = MainState.SHOW_WIN;
	}

	/// <summary>Rolls the win on the slot bar; the big win shows from 10 times the bet.</summary>
	private void _showWin(int shownWin, int win, bool isFromScatter)
	{
		m_bWinShown = true;
		if (shownWin > 0)
		{
			GlobalResource.SlotBar.SetWinMoney(shownWin);
		}
		if (win > 0 && m_iTotalBet > 0 && GlobalResource.BigWinControl != null)
		{
			float odds = (float)win / m_iTotalBet;
			if (odds >= BIG_WIN_ODDS)
			{
				m_bWinShown = false;
				StartCoroutine(GlobalResource.BigWinControl.StartEffect(win, odds, isFromScatter));
			}
		}
	}

	private void ShowWin()
	{
		if (!m_bWinShown)
		{
			return;
		}
		_updUsrMoney(false);
		if (m_iGameState == GAME_STATE_FREE)
		{
			GlobalResource.TopBar.SetAllBtnsDisable(true);
			_setSlotBtnStu(BtnState.DISABLE_ALL);
			_showFreeTimes(AmazonStar_GameData.m_MainGameSpin.m_iBonusTotalTimes);
			GlobalResource.SlotBar.SetWinMoneyNow(0);
			m_fSpinLeft = m_fFreeSpinDelay;
			m_iStu = MainState.FREE_SPIN;
		}
		else if (m_iGameState == GAME_STATE_SUNTEMPLE)
		{
			_startBouns(0, null);
		}
		else
		{
			m_iStu = MainState.INIT;
		}
	}

	/// <summary>Each free spin starts by itself a moment after the last one was paid.</summary>
	private void FreeSpin()
	{
		m_fSpinLeft -= Time.deltaTime;
		if (m_fSpinLeft > 0f)
		{
			return;
		}
		_startSpin();
		m_iStu = MainState.FREE_SPINNING;
		AmazonStar_Join_Send.Instance.Send_FreeGame_Spin();
	}

	private void FreeWaitSettleAck()
	{
		if (!m_bSettleAck)
		{
			return;
		}
		iG16_FreeGame free = AmazonStar_GameData.m_FreeGame;
		m_iGameState = free.m_iNextGameState;
		_showFreeTimes(free.m_iRemainingTimes);
		GlobalResource.SlotBar.SetWinMoney(free.m_iTotalWin);
		_updUsrMoney(false);
		if (m_iGameState == GAME_STATE_FREE)
		{
			m_fSpinLeft = m_fFreeSpinDelay;
			m_iStu = MainState.FREE_SPIN;
			return;
		}
		_showWin(0, free.m_iTotalWin, true);
		m_iStu = MainState.FREE_END;
	}

	private void FreeEnd()
	{
		if (!m_bWinShown)
		{
			return;
		}
		_showFreeTimes(-1);
		m_iStu = MainState.INIT;
	}

	/// <summary>
	/// Opens the sun temple on level (its buttons as the server keeps them, or all closed) and
	/// hands the picks to the bonus manager.
	/// </summary>
	private void _startBouns(int level, List<int> buttons)
	{
		AmazonStar_BounsManager bouns = GlobalResource.BounsManager;
		_setSlotBtnStu(BtnState.DISABLE_ALL);
		GlobalResource.TopBar.SetAllBtnsDisable(true);
		m_iStu = MainState.BOUNS_GAME;
		bouns.gameObject.SetActive(true);
		bouns.ResetBouns();
		bouns.isSelectSettle = true;
		if (buttons != null && buttons.Count > 0 && level <= 2)
		{
			bouns.m_bounsLvControl[level].m_listOfResultNow = buttons;
		}
		bouns.CanPlaySound();
		bouns.LoadBounsLevel(level, true);
		bouns.PlayBGM();
	}

	/// <summary>The bonus manager reports the server's next game state after each pick.</summary>
	public void SetGameState(int state)
	{
		m_iGameState = state;
	}

	/// <summary>
	/// Ends the sun temple: after delay, a total of 10 times the bet or more (composedNum) shows
	/// the big win, then the bonus closes and the main game waits for a spin.
	/// </summary>
	public IEnumerator DelayAndFadeOutToMainGame(float delay, float composedNum)
	{
		yield return new WaitForSeconds(delay);
		int win = AmazonStar_GameData.m_SunTemple.m_iTotalWin;
		GlobalResource.SlotBar.SetWinMoneyNow(win);
		m_bWinShown = true;
		if (composedNum >= BIG_WIN_ODDS && GlobalResource.BigWinControl != null)
		{
			m_bWinShown = false;
			StartCoroutine(GlobalResource.BigWinControl.StartEffect(win, composedNum));
		}
		while (!m_bWinShown)
		{
			yield return null;
		}
		yield return StartCoroutine(DelayAndEnd(false));
	}

	/// <summary>Closes the sun temple and goes back to the main game (after a second when bWait).</summary>
	public IEnumerator DelayAndEnd(bool bWait)
	{
		if (bWait)
		{
			yield return new WaitForSeconds(1f);
		}
		AmazonStar_BounsManager bouns = GlobalResource.BounsManager;
		bouns.ResetBouns();
		bouns.gameObject.SetActive(false);
		_updUsrMoney(false);
		m_iStu = MainState.INIT;
	}

	public void _setSlotBtnStu(BtnState state)
	{
		IG_SlotBar bar = GlobalResource.SlotBar;
		switch (state)
		{
		case BtnState.DISABLE_ALL:
			bar.SetSpinBtnDisable(true);
			bar.SetPositiveNegativeBtnsDisable(true);
			break;
		case BtnState.WAIT_TO_SPIN:
			// The bar enables spin and bet only when the money covers the bet (and not in auto spin).
			bar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
			break;
		case BtnState.WAIT_TO_STOP:
			bar.SetSpinBtnDisable(m_bAutoSpin);
			bar.SetPositiveNegativeBtnsDisable(true);
			break;
		}
	}

	private void _showFace(List<int> face, List<int> special)
	{
		UISprite[] cells = GlobalResource.MainSymbol;
		for (int i = 0; i < cells.Length && face != null && i < face.Count; i++)
		{
			cells[i].spriteName = "Symbol_" + face[i];
		}
		UISprite[] marks = GlobalResource.SpecialSymbol;
		for (int i = 0; i < marks.Length; i++)
		{
			bool shown = special != null && i < special.Count && special[i] != AmazonStar_Protocol.SPECIALSYMBOL_None;
			marks[i].enabled = shown;
			if (shown)
			{
				marks[i].spriteName = "Special_" + special[i];
			}
		}
	}

	/// <summary>The free spins left; -1 hides the count.</summary>
	private void _showFreeTimes(int times)
	{
		if (GlobalResource.FreeGameTimes == null)
		{
			return;
		}
		GlobalResource.FreeGameTimes.gameObject.SetActive(times >= 0);
		if (times >= 0)
		{
			GlobalResource.FreeGameTimes.text = times.ToString();
		}
	}

	private void _updUsrMoney(bool rightNow)
	{
		if (rightNow)
		{
			GlobalResource.TopBar.SetMoneyNow(m_iMoney);
		}
		else
		{
			GlobalResource.TopBar.SetMoney(m_iMoney);
		}
		// The buttons are the round's (_setSlotBtnStu): the bar only locks them when the money is short.
		GlobalResource.SlotBar.SetMoney(m_iMoney, out m_bCanSpinNext, true);
	}

	/// <summary>
	/// The slot bar's spin button: it starts a spin while the round waits for one, and stops the
	/// reels once the result has come.
	/// </summary>
	public void onSpinClick(int totalbet)
	{
		if (m_iStu == MainState.WAIT_SPIN_CLICK)
		{
			m_iTotalBet = totalbet;
			m_bSpinClick = true;
		}
		else if (m_iStu == MainState.SPINNING && m_bSpinAck)
		{
			m_bStopClick = true;
		}
	}

	public void onAutoSpinStateChg(bool bInAutoSpin)
	{
		m_bAutoSpin = bInAutoSpin;
	}

	public void onBtnHomeClick()
	{
		if (!iG_cmdSender.Instance.isLocalMode)
		{
			AmazonStar_Join_Send.Instance.Send_PlayerLeaveRoom();
			AmazonStar.AmazonStarClient.Instance.Leave();
			AmazonStar.AmazonStarClient.Instance.OnReturnSelectGame();
		}
	}

	void OnExitThemeCB()
	{
		AmazonStar_GameData.m_bJoinLobbyComplete = false;
		if (GlobalResource != null && GlobalResource.SoundManager != null)
		{
			GlobalResource.SoundManager.StopSound();
		}
	}

	public void onReconnectNotify()
	{
		AmazonStar_GameData.m_bJoinLobbyComplete = false;
		ClientNetwork.Instance.RegistGameClient(AmazonStar.AmazonStarClient.Instance, LobbyGameDef.Instance.GetGameIDByGameName("IG_AmazonStar"), "IG_AmazonStar");
		m_iStu = MainState.WAIT_JOIN_COMPLETE;
	}

	public void onRecvJoinLobbyComplete()
	{
		AmazonStar_GameData.m_bJoinLobbyComplete = true;
	}

	public void onRecvSpinAck()
	{
		m_bSpinAck = true;
	}

	public void onRecvSettleAck()
	{
		m_bSettleAck = true;
	}

	public void onRecvSunTemple()
	{
		GlobalResource.BounsManager.After_Recv_SunTemple();
	}

	public void onRecvSunTempleSettle()
	{
		GlobalResource.BounsManager.After_Recv_SunTempleSettle();
		GlobalResource.BounsManager.ShowTotalWin();
		_updUsrMoney(false);
	}

	public void onBigWinEnd(bool isFromScatter)
	{
		GlobalResource.BigWinControl.HideAllEffect();
		m_bWinShown = true;
	}

	public void onMoneyChange(int money)
	{
		m_iMoney = money;
	}

	public void onMoneyAdded(int money, int addMoney)
	{
		m_iMoney = money;
	}
}
