using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The main-game round, a per-frame state machine like Aladdin_FreeGame: the server callbacks
/// only set flags and Update moves the round on. A round is spin click, spin request, the reels
/// stop on the face before the giant's wilds, the wild feature, settle, the line result, the
/// Aladdin feature, the win display and the money; a next status of 1 hands the round to
/// Aladdin_FreeGame, which sets m_NowStatus back to 0 when it leaves.
/// </summary>
public class Aladdin_MainGame : MonoBehaviour {
	private enum MainGameState
	{
		NONE = -1,
		WAIT_JOIN_COMPLETE = 0,
		INIT,
		WAIT_SPIN_CLICK,
		WAIT_SPIN_ACK,
		WAIT_REEL_STOP,
		SHOW_FEATURE_WILD,
		SEND_SETTLE,
		WAIT_SETTLE_ACK,
		SHOW_RESULT,
		SHOW_FEATURE,
		CHECK_WIN,
		SHOW_YOU_WIN,
		WAIT_FREEGAME,
		WAIT,
	};

	/// <summary>Spin speed of the reels, in whole steps (see Aladdin_WheelSrcollMgr).</summary>
	public const int SPIN_SPEED = 30;

	public Aladdin_Feature Feature;
	public Aladdin_FeatureWild FeatureWild;

	/// <summary>The main-game face kept while a free game runs; ChangeStage puts it back.</summary>
	public List<int> m_TempMainReel = new List<int>();

	private Aladdin_GlobalResource GlobalResource;
	private Aladdin_SoundMgr SoundMgr;
	private Aladdin_SlotBtnMgr SlotBtnMgr;
	private Aladdin_Join_Send JoinSend;

	private MainGameState m_iStu = MainGameState.NONE;
	private bool m_bSpinClick = false;
	private bool m_bSpinAck = false;
	private bool m_bSettleAck = false;
	private bool m_bLineResultShow = false;
	private bool m_bFeatureShow = false;
	private bool m_bShowYouWinOK = false;
	private bool m_bAutoSpin = false;
	private bool m_bCanSpinNext = false;
	private int m_iTotalBet = 0;
	private int m_iMoney = 0;

	void Start ()
	{
		GlobalResource = Aladdin_GlobalResource.Instance;
		SoundMgr = GlobalResource.SoundMgr;
		SlotBtnMgr = Aladdin_SlotBtnMgr.Instance;
		JoinSend = Aladdin_Join_Send.Instance;

		GlobalResource.TopBar.SetAllBtnsDisable(true);
		GlobalResource.TopBar.SetHomeBtnClickedCB(onBtnHomeClick);
		GlobalResource.SlotBar.SetSpinBtnClickedCB(onSpinClick);
		GlobalResource.SlotBar.SetChangeAutoSpinStateCB(onAutoSpinStateChg);
		SlotBtnMgr.setSlotBtnStu(Aladdin_SlotBtnMgr.DISABLE, false);

		if (iG_cmdSender.Instance.isLocalMode)
		{
			iG_cmdSender.Instance.setRecvFunc(Aladdin_Join_Recv.Instance.OnCommand);
			StartCoroutine(_delayToJoinLocal());
		}
		else if (!Aladdin_GameData.m_bJoinLobbyComplete)
		{
			iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();
			ClientNetwork.Instance.RegistGameClient(Aladdin.Aladdin_Client.Instance, 3207, "IG_Aladdin");
		}

		SoundMgr.Play(SoundMgr.BGM_MAINGAME_BG, true, 1f, -1, 1f, true);
		m_iStu = MainGameState.WAIT_JOIN_COMPLETE;
	}

	void OnEnable()
	{
		Aladdin_Join_Recv.Instance.dgJoinLobbyComplete = onRecvJoinLobbyComplete;
		Aladdin_Join_Recv.Instance.dgSpinAck = onRecvSpinAck;
		Aladdin_Join_Recv.Instance.dgSpinSettleAck = onRecvSpinSettleAck;

		Aladdin.Aladdin_Client.Instance.delegateJoinOK = onRecvJoin;
		Aladdin.Aladdin_Client.Instance.dgOnMoneyChange = onMoneyChange;
		Aladdin.Aladdin_Client.Instance.dgOnMoneyAdded = onMoneyAdded;
		Aladdin.Aladdin_Client.Instance.dgOnReconnectNotify = onReconnectNotify;
		Aladdin.Aladdin_Client.Instance.m_dgExitThemeCB = OnExitThemeCB;
	}

	void OnDisable()
	{
		Aladdin_Join_Recv.Instance.dgJoinLobbyComplete -= onRecvJoinLobbyComplete;
		Aladdin_Join_Recv.Instance.dgSpinAck -= onRecvSpinAck;
		Aladdin_Join_Recv.Instance.dgSpinSettleAck -= onRecvSpinSettleAck;

		Aladdin.Aladdin_Client.Instance.delegateJoinOK -= onRecvJoin;
		Aladdin.Aladdin_Client.Instance.dgOnMoneyChange -= onMoneyChange;
		Aladdin.Aladdin_Client.Instance.dgOnMoneyAdded -= onMoneyAdded;
		Aladdin.Aladdin_Client.Instance.dgOnReconnectNotify -= onReconnectNotify;
	}

	void Update ()
	{
		switch(m_iStu)
		{
			case MainGameState.WAIT_JOIN_COMPLETE: WaitJoinComplete(); break;
			case MainGameState.INIT: init(); break;
			case MainGameState.WAIT_SPIN_CLICK: WaitSpinClick(); break;
			case MainGameState.WAIT_SPIN_ACK: WaitSpinAck(); break;
			case MainGameState.WAIT_REEL_STOP: WaitReelStop(); break;
			case MainGameState.SHOW_FEATURE_WILD: break;
			case MainGameState.SEND_SETTLE: SendSettle(); break;
			case MainGameState.WAIT_SETTLE_ACK: WaitSettleAck(); break;
			case MainGameState.SHOW_RESULT: ShowResult(); break;
			case MainGameState.SHOW_FEATURE: ShowFeature(); break;
			case MainGameState.CHECK_WIN: CheckWin(); break;
			case MainGameState.SHOW_YOU_WIN: ShowYouWin(); break;
			case MainGameState.WAIT_FREEGAME: WaitFreeGame(); break;
		}
	}

	private IEnumerator _delayToJoinLocal()
	{
		// The local join waits a second, so every component of the scene has run its Start.
		yield return new WaitForSeconds(1f);
		Aladdin_LocalSever.Instance.JoinLocalServer();
	}

	/// <summary>
	/// Lays the joined (or recovered) face on the reels, gives the slot bar its 20 lines and the
	/// theme's line bets and the money; a recovered free game goes straight back to the free game.
	/// </summary>
	private void WaitJoinComplete()
	{
		if (!Aladdin_GameData.m_bJoinLobbyComplete)
		{
			return;
		}
		Aladdin_GameData.m_NowStatus = 0;
		if (!iG_cmdSender.Instance.isLocalMode)
		{
			m_iMoney = Aladdin.Aladdin_Client.Instance.m_userClient.money;
			Aladdin.Aladdin_Client.Instance.SetLoadingBarReady();
		}

		for (int i = 0; i < 5; i++)
		{
			GlobalResource.SpinReelCtrl.WheelScroll[i].JoinInit(i);
		}
		m_TempMainReel = new List<int>(Aladdin_GameData.m_mainReelFace);
		GlobalResource.SpinReelCtrl.setSymbolReelGroupData(Aladdin_GameData.m_mainReelFace.ToArray());

		List<int> vecBet = Aladdin_GameData.m_themeSetting.m_vecLineBetRange;
		GlobalResource.SlotBar.m_iLines = 20;
		GlobalResource.SlotBar.SetBetLevel(vecBet.ToArray());
		_updUsrMoney(true);

		iG12_RecoverData recover = Aladdin_GameData.m_recoverData;
		if (recover.m_RemainFreeTimes > 0)
		{
			if (recover.m_curLineBet > 0)
			{
				GlobalResource.SlotBar.SetBetForce(recover.m_curLineBet);
			}
			Aladdin_GameData.m_iTotalBet = recover.m_NowBet;
			Aladdin_GameData.m_iRemainingFreeTimes = recover.m_RemainFreeTimes;
			GlobalResource.ShowResultMgr.RecoverTotalWin();
			Aladdin_GameData.m_NowStatus = 1;
			GlobalResource.FreeGameMgr.ShowIntoFreeGame();
			m_iStu = MainGameState.WAIT_FREEGAME;
			return;
		}
		m_iStu = MainGameState.INIT;
	}

	private void init()
	{
		m_bSpinClick = false;
		m_bSpinAck = false;
		m_bSettleAck = false;
		m_bLineResultShow = false;
		m_bFeatureShow = false;
		m_bShowYouWinOK = false;

		GlobalResource.SlotBar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
		SlotBtnMgr.setSlotBtnStu(Aladdin_SlotBtnMgr.WAIT_TO_SPIN, m_bAutoSpin);
		GlobalResource.TopBar.SetAllBtnsDisable(m_bAutoSpin);
		m_iStu = MainGameState.WAIT_SPIN_CLICK;
	}

	private void WaitSpinClick()
	{
		if (!m_bSpinClick)
		{
			return;
		}
		SlotBtnMgr.setSlotBtnStu(Aladdin_SlotBtnMgr.WAIT_TO_STOP, m_bAutoSpin);
		GlobalResource.TopBar.SetAllBtnsDisable(true);

		SoundMgr.StopSound();
		GlobalResource.YouWinHnd._init();
		GlobalResource.NumMarkMgr._init();
		GlobalResource.SymbolAnimationMgr.init();
		GlobalResource.ShowResultMgr.clear();
		GlobalResource.SlotBar.SetWinMoneyNow(0);
		GlobalResource.SpinReelCtrl.StartScroll(SPIN_SPEED);

		m_iStu = MainGameState.WAIT_SPIN_ACK;
		JoinSend.Send_SpinReq(m_iTotalBet);
		// The bet has been taken: the balance shows without it while the reels turn.
		_updUsrMoney(true);
	}

	private void WaitSpinAck()
	{
		if (m_bSpinAck)
		{
			m_iStu = MainGameState.WAIT_REEL_STOP;
		}
	}

	/// <summary>
	/// The reels stop on the face before the giant's wilds. Cells the wilds change (the spin
	/// ack's face differs there) are struck by Aladdin_FeatureWild before the settle.
	/// </summary>
	private void WaitReelStop()
	{
		if (!GlobalResource.SpinReelCtrl.GetIsSpinFinish())
		{
			return;
		}
		SoundMgr.StopSoundByOrder(2);

		int[] arrMagic = new int[15];
		bool bWild = false;
		for (int i = 0; i < Aladdin_GameData.m_mainReelFace.Count; i++)
		{
			if (Aladdin_GameData.m_BeforemainReelFace[i] != Aladdin_GameData.m_mainReelFace[i])
			{
				arrMagic[i] = 1;
				bWild = true;
			}
		}
		if (bWild)
		{
			FeatureWild.enabled = true;
			FeatureWild.Play(arrMagic, onFeatureWildOK);
			m_iStu = MainGameState.SHOW_FEATURE_WILD;
		}
		else
		{
			m_iStu = MainGameState.SEND_SETTLE;
		}
	}

	private void SendSettle()
	{
		m_iStu = MainGameState.WAIT_SETTLE_ACK;
		JoinSend.Send_SettleReq();
	}

	private void WaitSettleAck()
	{
		if (!m_bSettleAck)
		{
			return;
		}
		if (Aladdin_GameData.m_winLines.Count > 0 || Aladdin_GameData.m_iScatterWin > 0)
		{
			GlobalResource.ShowResultMgr.showLineResult(Aladdin_GameData.m_mainReelFace, Aladdin_GameData.m_winLines, onLineResultOK);
		}
		else
		{
			m_bLineResultShow = true;
		}
		m_iStu = MainGameState.SHOW_RESULT;
	}

	private void ShowResult()
	{
		if (!m_bLineResultShow)
		{
			return;
		}
		if (Aladdin_GameData.m_cIsFeature == 1)
		{
			Feature.enabled = true;
			Feature.Play(onFeatureOK);
			m_iStu = MainGameState.SHOW_FEATURE;
		}
		else
		{
			m_iStu = MainGameState.CHECK_WIN;
		}
	}

	private void ShowFeature()
	{
		if (m_bFeatureShow)
		{
			m_iStu = MainGameState.CHECK_WIN;
		}
	}

	/// <summary>
	/// A win of 20 times the bet or more shows the big win, 10 times or more the you win; a next
	/// status of 1 starts the free game. Otherwise the round ends with the money.
	/// </summary>
	private void CheckWin()
	{
		int iWin = Aladdin_GameData.m_totalWin;
		if (Aladdin_GameData.m_nextStatus == 1)
		{
			_updUsrMoney(false);
			Aladdin_GameData.m_NowStatus = 1;
			// The reels spin for the free game on the free game's own ack from here.
			m_bSpinAck = false;
			m_TempMainReel = new List<int>(Aladdin_GameData.m_mainReelFace);
			SlotBtnMgr.setSlotBtnStu(Aladdin_SlotBtnMgr.DISABLE, false);
			GlobalResource.FreeGameMgr.ShowIntoFreeGameStart();
			m_iStu = MainGameState.WAIT_FREEGAME;
		}
		else if (m_iTotalBet > 0 && iWin >= m_iTotalBet * 10)
		{
			if (iWin >= m_iTotalBet * 20)
			{
				GlobalResource.YouWinHnd.ShowBigWin(iWin);
				SoundMgr.Play(SoundMgr.BGM_BIGWIN, false);
			}
			else
			{
				GlobalResource.YouWinHnd.ShowYouWin(iWin);
				SoundMgr.Play(SoundMgr.BGM_YOUWIN, false);
			}
			m_iStu = MainGameState.SHOW_YOU_WIN;
		}
		else
		{
			_updUsrMoney(false);
			m_iStu = MainGameState.INIT;
		}
	}

	private void ShowYouWin()
	{
		if (m_bShowYouWinOK)
		{
			_updUsrMoney(false);
			m_iStu = MainGameState.INIT;
		}
	}

	/// <summary>
	/// Aladdin_FreeGame sets m_NowStatus back to 0 when its round has ended and changes the stage
	/// back; the stage change locks the slot bar on its way, so the round starts again (and the
	/// money the free game won is shown) once its overlay has gone.
	/// </summary>
	private void WaitFreeGame()
	{
		if (Aladdin_GameData.m_NowStatus == 0 && !GlobalResource.ChangeStageMgr.gameObject.activeSelf)
		{
			_updUsrMoney(false);
			m_iStu = MainGameState.INIT;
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
		GlobalResource.SlotBar.SetMoney(m_iMoney, out m_bCanSpinNext, m_bAutoSpin);
	}

	/// <summary>
	/// The slot bar's spin button: it starts a spin while the round waits for one, and stops the
	/// reels at once once the result has come.
	/// </summary>
	public void onSpinClick(int totalbet)
	{
		if (m_iStu == MainGameState.WAIT_SPIN_CLICK)
		{
			m_iTotalBet = totalbet;
			m_bSpinClick = true;
		}
		else if (m_iStu == MainGameState.WAIT_REEL_STOP && !GlobalResource.SpinReelCtrl.GetIsSpinFinish())
		{
			GlobalResource.SpinReelCtrl.StopScroll();
		}
	}

	public void onAutoSpinStateChg(bool bInAutoSpin)
	{
		m_bAutoSpin = bInAutoSpin;
	}

	public bool GetAutoSpinStatus()
	{
		return m_bAutoSpin;
	}

	public bool GetSpinAck()
	{
		return m_bSpinAck;
	}

	public void onBtnHomeClick()
	{
		if (!iG_cmdSender.Instance.isLocalMode)
		{
			Aladdin.Aladdin_Client.Instance.Leave();
			Aladdin.Aladdin_Client.Instance.OnReturnSelectGame();
		}
	}

	void OnExitThemeCB()
	{
		Aladdin_GameData.m_bJoinLobbyComplete = false;
		if (SoundMgr != null)
		{
			SoundMgr.StopSound();
			SoundMgr.StopMusic();
		}
	}

	public void onReconnectNotify()
	{
		Aladdin_GameData.m_bJoinLobbyComplete = false;
		ClientNetwork.Instance.RegistGameClient(Aladdin.Aladdin_Client.Instance, 3207, "IG_Aladdin");
		m_iStu = MainGameState.WAIT_JOIN_COMPLETE;
	}

	public void onRecvJoin()
	{
		GlobalResource.TopBar.SetAllBtnsDisable(true);
	}

	public void onRecvJoinLobbyComplete()
	{
	}

	/// <summary>
	/// The reels take their stop symbols from the face before the wilds as soon as the ack is in.
	/// </summary>
	public void onRecvSpinAck()
	{
		GlobalResource.SpinReelCtrl.setSymbolReelPreData(Aladdin_GameData.m_BeforemainReelFace.ToArray());
		m_bSpinAck = true;
	}

	public void onRecvSpinSettleAck()
	{
		m_bSettleAck = true;
	}

	public void onFeatureWildOK()
	{
		m_iStu = MainGameState.SEND_SETTLE;
	}

	public void onFeatureOK()
	{
		m_bFeatureShow = true;
	}

	public void onLineResultOK()
	{
		m_bLineResultShow = true;
	}

	public void onShowYouWinOK()
	{
		m_bShowYouWinOK = true;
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
