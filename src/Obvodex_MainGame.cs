/*
 * Runs the main slot round as a per-frame state machine: Update dispatches on m_stu, and each
 * handler polls flags set by network, UI and animation callbacks before moving m_stu on. A round
 * goes through the join wait, init, spin click, roll request and ack, reel stop, the dinosaur
 * check, settle request and ack, line and win display, optional win banners and money rolling. It
 * then returns to INIT, or enters the free game when at least three free-scatter cells landed.
 * Start wires the UI callbacks and OnEnable wires the network and display callbacks, and the
 * states that wait on flags rely on those callbacks. m_preStu records the state just left, which
 * ShowFreeGameStart and WaitSpinClick read to tell a fresh free game from a recovered one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Obvodex;

public class Obvodex_MainGame : MonoBehaviour
{
	public delegate void cbFunc();

	/// <summary>
	/// Round phases read by Update; WAIT and NONE have no handler, so the machine idles in them
	/// until a coroutine or callback assigns the next state.
	/// </summary>
	private enum State
	{
		NONE = -1,
		WAIT = 0,
		WAIT_JOIN_COMPLETE,
		INIT,
		WAIT_SPIN_CLICK,
		WAIT_SPIN_ACK,
		DO_STOP,
		WAIT_DINOSAUR,
		SEND_SETTLE,
		WAIT_SETTLE_ACK,
		SHOW_RESULT,
		SHOW_FREEGAME_START,
		CHK_FREEGAME_END,
		SHOW_YOU_WIN,
		WAIT_LOOP_CB,
		WAIT_MONEY_ROLLING,
	}

	//------------------------------Manager------------------------------------
	private Obvodex_SoundMgr SoundMgr;
	/// <summary>
	/// Cached in Start from singletons; every state handler and callback below uses them, so none
	/// may run before Start.
	/// </summary>
	private Obvodex_GlobalResource GlobalResource;
	private Obvodex_SlotBtnMgr SlotBtnMgr;
	private Obvodex_WheelScrollMgr ReelCtrl;
	private Obvodex_Join_Send JoinSend;

	//------------------------------Display------------------------------------
	public Obvodex_WinPrize WinPrize;
	/// <summary>
	/// Display components assigned in the scene; the state machine starts their coroutines and
	/// polls flags such as FreeGame.m_bEnding.
	/// </summary>
	public Obvodex_FreeGame FreeGame;
	public Obvodex_LineShow LineShow;
	public Obvodex_LineNumberShow LineNumShow;
	public Obvodex_SetSymbolDark SymbolDark;
	public Obvodex_HitBoxShow BoxShow;
	public Obvodex_SymbolAnimation Animate;
	public Obvodex_WildX2 WildX2;
	public Obvodex_Dinosaur Dinosaur;
	public Obvodex_BombHitBox BombBox;
	public Obvodex_Shake Shake;
	//------------------------------JP label------------------------------------
	public UILabel Jp;
	/// <summary>
	/// Its text holds the current total bet and is read with int.Parse in several places, so it
	/// must hold a plain integer whenever those run or Parse throws.
	/// </summary>
	public UILabel TotalPlay;
	//------------------------------Receive Client Msg------------------------------------
	private bool m_bJoinLobbyComplete = false;
	/// <summary>
	/// Set by receive callbacks and polled from Update; _initFlag clears the roll, settle and
	/// free-game acks at each INIT. The local join flag only decides in WaitJoinComplete whether
	/// recover data is applied, separate from Obvodex_GameData.m_bJoinLobbyComplete.
	/// </summary>
	private bool m_bBroadJp = false;
	public bool m_bRollAck = false;
	private bool m_bSettleAck = false;
	private bool m_bFreeGameRollAck = false;
	private bool m_bFreeGameResultAck = false;
	private bool m_bFreeGameStart = false;
	//------------------------------local------------------------------------
	private State m_stu = State.NONE;
	/// <summary>
	/// State left at the last transition; only some transitions record it, so after INIT it still
	/// holds the state before INIT, which WaitSpinClick relies on to detect the first spin after a
	/// free game.
	/// </summary>
	private State m_preStu = State.NONE;
	/// <summary>
	/// Bet passed in by the spin button and sent in the roll request; the win ratios instead divide
	/// by Obvodex_GameData.m_iTotalBet.
	/// </summary>
	private int m_iTotalBet = 0;
	public bool m_bAutoSpin = false;
	private bool m_bMoneyRolling = false;
	private bool m_bCanSpinNext = false;
	private bool m_bSpinStartClick = false;
	private bool m_bSpinStopClick = false;
	private int m_iAddMoney = 0;
	/// <summary>
	/// Passed to SlotBar.SetMoney; set true when a spin starts and set to m_bAutoSpin when the
	/// round returns to INIT.
	/// </summary>
	private bool m_bIgnoreCheckBtn = false;
	private bool m_bLineResultShow = false;
	private bool m_bShowYouWinOK = false;
	private bool m_bLoopResultShow = false;
	/// <summary>
	/// Number of the 15 cells with a nonzero free-scatter mark in the last roll; 3 or more routes
	/// the round into the free game, and fewer than 2 allows the dinosaur walk.
	/// </summary>
	private int FreeCount = 0;
	private int JPRealValue = 0;
	/// <summary>
	/// m_bDinosaurShow gates SendSettle; m_bDinosaur is set when the final wild layout differs from
	/// the pre-dinosaur one.
	/// </summary>
	private bool m_bDinosaurShow = false;
	private bool m_bDinosaur = false;
	//--------------------------Cross Free Game -----------------------
	private List<sbyte> vecResFreeToMain;

	/// <summary>
	/// Index 0 is shown outside the free game, index 1 during it, and index 2 is shown on return
	/// from it and hidden on the next spin.
	/// </summary>
	public GameObject[] background;

	/// <summary>
	/// Total bet seen at the previous bet button press, starting at 15; onNegativeBtnClick compares
	/// it with the new total to detect a jackpot tier change.
	/// </summary>
	private int prevalue = 15;
	public TweenColor tweenC;

	/// <summary>
	/// Reel strips per column, filled in WaitJoinComplete and passed as arrays to startScroll on
	/// every frame of a spin.
	/// </summary>
	public static List<sbyte> vecRes1;
	public static List<sbyte> vecRes2;
	public static List<sbyte> vecRes3;
	public static List<sbyte> vecRes4;
	public static List<sbyte> vecRes5;

	public GameObject DinosaurActive;
	public GameObject DinosaurWalkActive;
	public GameObject JPActive;
	public TweenPosition JPtweenP;
	public GameObject Info;

	/// <summary>
	/// Running sum of line wins shown by onPerLineShow and reused by ShowResult.
	/// </summary>
	private int nowWin;

	/// <summary>
	/// Spins without a dinosaur attack since the last walk; after the first walk, another can start
	/// only once this reaches 60.
	/// </summary>
	private int m_iDinosaurWalkCount = 0;
	private bool m_bDinosaurWalkFirst = true;

	/// <summary>
	/// Scale and alpha tweens replayed on the jackpot number when the bet crosses a tier edge.
	/// </summary>
	public TweenScale JPnumberS;
	public TweenAlpha JPnumberA;
	public iG_UISpriteAnimation JPBoxAnimation;
	//===========================function============================
	void Start ()
	{
		GlobalResource = Obvodex_GlobalResource.Instance;
		SlotBtnMgr = Obvodex_SlotBtnMgr.Instance;
		SoundMgr = GlobalResource.SndMgr;
		ReelCtrl = GlobalResource.SpinReelCtrl;
		JoinSend = Obvodex_Join_Send.Instance;

		// Online mode registers the game client only while the shared join flag is unset, so
		// entering the scene after a completed join skips registration.
		if( false == iG_cmdSender.Instance.isLocalMode )
		{
			if( false == Obvodex_GameData.m_bJoinLobbyComplete )
			{
				ClientNetwork.Instance.RegistGameClient( ObvodexClient.Instance, 3201, "IG_Obvodex" );
			}// if
		}// if
		else
		{
			// Local mode joins the local server, whose join reply sets the shared join flag.
			Obvodex_LocalSever.Instance.JoinLocalServer();
		}// if

		SoundMgr.Play( SoundMgr.BGM_MAINGAMEB_BG, true );

		// The end of the top bar's money roll sets m_bMoneyRolling, which WaitMoneyRolling polls.
		GlobalResource.TopBar.SetFinishRollingCB( new FinishRollingCB( this.onMoneyAniOK ) );
		// Top bar buttons stay disabled until init enables them for a manual spin.
		GlobalResource.TopBar.SetAllBtnsDisable( true );
		GlobalResource.TopBar.SetHomeBtnClickedCB( new HomeBtnClickedCB( this.onBtnHomeClick ) );
		GlobalResource.TopBar.SetInfoBtnClickedCB (new InfoBtnClickedCB(this.onInfoClick));
		GlobalResource.SlotBar.SetSpinBtnClickedCB( new SpinBtnClickedCB( this.onSpinClick ) );
		GlobalResource.SlotBar.SetChangeAutoSpinStateCB( new ChangeAutoSpinStateCB( this.onAutoSpinStateChg ) );
		// Both bet buttons run onNegativeBtnClick, which reads the new total from TotalPlay rather
		// than the direction pressed.
		GlobalResource.SlotBar.SetPositiveBtnClickedCB(new PositiveBtnClickedCB(this.onNegativeBtnClick));
		GlobalResource.SlotBar.SetNegativeBtnClickedCB( new NegativeBtnClickedCB( this.onNegativeBtnClick ) );
		// The end of the win banner's count-up sets m_bShowYouWinOK for ShowYouWin.
		GlobalResource.YouWinHnd.m_numAniWin.SetFinishRollingCB( new FinishRollingCB( this.onShowYouWinOK ) );
		
		ObvodexClient.Instance.m_dgExitThemeCB = OnExitThemeCB;

		iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();

		// Before this, m_stu is NONE and Update does nothing; from here it polls for the join.
		m_stu = State.WAIT_JOIN_COMPLETE;
	}

	void Update()
	{
		// Runs one handler per frame; most handlers return without change until their flag is set,
		// so each state is effectively a poll loop.
		switch( m_stu )
		{
			case State.WAIT_JOIN_COMPLETE:
				WaitJoinComplete ();
				break;
			case State.INIT:
				init ();
				break;
			case State.WAIT_SPIN_CLICK:
				WaitSpinClick ();
				break;
			case State.WAIT_SPIN_ACK:
				WaitSpinAck ();
				break;
			case State.DO_STOP:
				DoStop ();
				break;
			case State.WAIT_DINOSAUR:
				WaitDinosaur ();
				break;
			case State.SEND_SETTLE:
				SendSettle ();
				break;
			case State.WAIT_SETTLE_ACK:
				WaitSettleAck ();
				break;
			case State.SHOW_RESULT:
				ShowResult ();
				break;
			case State.SHOW_FREEGAME_START:
				ShowFreeGameStart (); 
				break;
			case State.CHK_FREEGAME_END:
				ChkFreeGameEnd ();
				break;
			case State.SHOW_YOU_WIN:
				ShowYouWin ();
				break;	
			case State.WAIT_LOOP_CB:
				WaitLoopCb ();
				break;
			case State.WAIT_MONEY_ROLLING:
				WaitMoneyRolling ();
				break;
		}// switch
	}

	/// <summary>
	/// Handlers are assigned with '=' so each replaces any earlier delegate instead of stacking a
	/// second copy.
	/// </summary>
	void OnEnable()
	{
		ObvodexClient.Instance.delegateJoinOK = onRecvJoin;
		Obvodex_Join_Recv.Instance.dgJoinLobbyComplete = onRecvJoinLobbyComplete;
		Obvodex_Join_Recv.Instance.dgBroadJp = onRecvBroadJp;
		Obvodex_Join_Recv.Instance.dgRollAck = onRecvRollAck;
		Obvodex_Join_Recv.Instance.dgSettleAck = onRecvSettleAck;
		// LineFinish sets m_bLineResultShow, BoxFinish sets m_bLoopResultShow, and DinosaurFinish
		// sets m_bDinosaurShow; ShowResult, WaitLoopCb and SendSettle wait on these.
		LineShow.LineFinish = new Obvodex_LineShow.delegateDef (this.onRecvLineFinish);
		BoxShow.BoxFinish = new Obvodex_HitBoxShow.delegateDef (this.onRecvBoxFinish);
		Dinosaur.DinosaurFinish = new Obvodex_Dinosaur.delegateDef (this.onRecvDinosaurFinish);
		
		ObvodexClient.Instance.dgOnMoneyChange = onMoneyChange;
		ObvodexClient.Instance.dgOnMoneyAdded = onMoneyAdded;
		ObvodexClient.Instance.dgOnLiveMoneyAdded = onLiveMoneyAdded;
		ObvodexClient.Instance.dgOnReconnectNotify = this.onReconnectNotify;
	}// OnEnable()

	void OnDisable()
	{
		ObvodexClient.Instance.delegateJoinOK -= onRecvJoin;
		Obvodex_Join_Recv.Instance.dgJoinLobbyComplete -= onRecvJoinLobbyComplete;
		Obvodex_Join_Recv.Instance.dgBroadJp -= onRecvBroadJp;
		Obvodex_Join_Recv.Instance.dgRollAck -= onRecvRollAck;
		Obvodex_Join_Recv.Instance.dgSettleAck -= onRecvSettleAck;
		LineShow.LineFinish -= this.onRecvLineFinish;
		BoxShow.BoxFinish -= this.onRecvBoxFinish;
		Dinosaur.DinosaurFinish = new Obvodex_Dinosaur.delegateDef (this.onRecvDinosaurFinish);
		
		ObvodexClient.Instance.dgOnMoneyChange -= onMoneyChange;
		ObvodexClient.Instance.dgOnMoneyAdded -= onMoneyAdded;
		ObvodexClient.Instance.dgOnLiveMoneyAdded -= onLiveMoneyAdded;
		ObvodexClient.Instance.dgOnReconnectNotify -= this.onReconnectNotify;
	}// onDisable()

	/// <summary>
	/// Polls the shared join flag; once it is set, this loads the reel face, strips and bet levels,
	/// then applies recover data and picks INIT or the free game.
	/// </summary>
	void WaitJoinComplete()
	{
		if(true == Obvodex_GameData.m_bJoinLobbyComplete )
		{
			m_preStu = m_stu;
			// Parking in WAIT lets the check at the end tell whether recovery already chose the
			// next state.
			m_stu = State.WAIT;
			//Initail Wheel Data
			List<sbyte> vecReelList = new List<sbyte> ();
			//reel 5 * 3
			for (int i = 0; i < (5 * 3); ++i)
			{
				// Builds a 15-cell face row by row, five columns per row: cell i takes reel (i %
				// 5) + 1 at row i / 5, since (i - i % 5) / 5 equals i / 5. For example, i = 7
				// gives reel3[1], the second symbol of the third reel.
				if( 0 == i % 5 )
				{
					vecReelList.Add (Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel1[(i - (i % 5)) / 5]);
				}
				if( 1 == i % 5 )
				{
					vecReelList.Add (Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel2[(i - (i % 5)) / 5]);
				}
				if( 2 == i % 5 )
				{
					vecReelList.Add (Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel3[(i - (i % 5)) / 5]);
				}
				if( 3 == i % 5 )
				{
					vecReelList.Add (Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel4[(i - (i % 5)) / 5]);
				}
				if( 4 == i % 5 )
				{
					vecReelList.Add (Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel5[(i - (i % 5)) / 5]);
				}
			}// for ( i )
			
			// Shares the strip lists statically; spins pass them to startScroll.
			vecRes1 = Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel1;
			vecRes2 = Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel2;
			vecRes3 = Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel3;
			vecRes4 = Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel4;
			vecRes5 = Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel5;
			//set wheel with face data
			ReelCtrl.setSymbolReelGroupData( vecReelList.ToArray() );
			//Initial Bet data
			{
				// Copies the ushort bet levels into an int array for SetBetLevel.
				List<ushort> vecBetList = Obvodex_GameData.m_gameSetting.m_betLevel;
				int iBetNum = vecBetList.Count;
				int[] arrBetNum = new int[iBetNum];
				
				for (int i = 0; i < iBetNum; ++i)
				{
					arrBetNum[i] = vecBetList[i];
				}
				GlobalResource.SlotBar.SetBetLevel( arrBetNum );
			}
			
			// Shows the balance at once instead of rolling up to it.
			this._updUsrMoney( ObvodexClient.Instance.m_userClient.money, true );
			// Recover data is applied only if the join-complete callback has fired for this
			// instance.
			if ( this.m_bJoinLobbyComplete )
			{
				iG11_RecoverData recoverData = Obvodex_GameData.m_recoverData;
				// A positive count of remaining free spins resumes the free game: its reel face
				// and bet are restored and the state goes straight to SHOW_FREEGAME_START, which
				// takes its recovery branch because m_preStu is WAIT_JOIN_COMPLETE.
				if (recoverData.m_curFreeTimes > 0)
				{
					ObvodexClient.Instance.SetLoadingBarReady();

					List<sbyte> vecReelFreeGame = recoverData.m_freeReelFace;
					ReelCtrl.setSymbolReelGroupData( vecReelFreeGame.ToArray() );
					Obvodex_GameData.m_iTotalBet = recoverData.m_curFreeBet; 
					m_stu = State.SHOW_FREEGAME_START;
				}
				else
				{
					List<sbyte> vecReelMainGame = recoverData.m_mainReelFace;
					ReelCtrl.setSymbolReelGroupData( vecReelMainGame.ToArray() );
				}// if
			}// if
			
			// Still WAIT means no free game resumed, so normal play starts at INIT.
			if( m_stu == State.WAIT )
			{
				ObvodexClient.Instance.SetLoadingBarReady();
				m_stu = State.INIT;
			}// if
		}// if
	}// WaitJoinComplete()
	
	
	/// <summary>
	/// Clears the round flags and sets the buttons for manual or auto spin, then opens
	/// WAIT_SPIN_CLICK.
	/// </summary>
	void init()
	{
		m_stu = State.WAIT;
		//init Flag
		_initFlag();

		print (m_bLoopResultShow + " in INIT");
		
		GlobalResource.SlotBar.SetSpinState( IG_SlotBar.SpinState.State_SpinFinish );
		
		// With auto spin on, the top bar buttons stay disabled between spins.
		if( true == m_bAutoSpin )
		{
			SlotBtnMgr.setSlotBtnStu( SlotBtnMgr.Stu.Stu_SpinWithAutoOn, m_bAutoSpin );
			GlobalResource.TopBar.SetAllBtnsDisable( true );
		}
		else
		{
			SlotBtnMgr.setSlotBtnStu( SlotBtnMgr.Stu.Stu_ReadyForSpin, m_bAutoSpin );
			GlobalResource.TopBar.SetAllBtnsDisable( false );
		}//if		
		
		m_stu = State.WAIT_SPIN_CLICK;
	}// init()
	
	/// <summary>
	/// Clears per-round flags and counters, including FreeCount and the free game's ending flag;
	/// onNegativeBtnClick also calls it when the bet changes.
	/// </summary>
	void _initFlag()
	{
		m_bSpinStartClick = false;
		m_bLoopResultShow = false;
		m_bLineResultShow = false;
		m_bFreeGameResultAck = false;
		m_bFreeGameRollAck = false;
		m_bSettleAck = false;
		m_bRollAck = false;
		m_bShowYouWinOK = false;
		m_bMoneyRolling = false;
		nowWin = 0;
		FreeCount = 0;
		FreeGame.m_bEnding = false;
		m_bDinosaurShow = false;
		m_bDinosaur = false;
	}
	
	/// <summary>
	/// Calls the looping win displays with their continue flags false, the reverse of what
	/// ShowResult does with true, then clears the win banner and the win field.
	/// </summary>
	void _initShow()
	{

		BoxShow.StartCoroutine (BoxShow.ContinueShow (false));
		LineNumShow.m_bContinue = false;
		LineNumShow.StartCoroutine (LineNumShow.ContinueShow ());
		WildX2.m_bContinue = false;
		WildX2.StartCoroutine (WildX2.ContinueShow ());
		SymbolDark.ContinueShow (false);
		Animate.StartCoroutine (Animate.ContinueShow (false));
		Animate.StartCoroutine (Animate.JpAnimate (false));
		ReelCtrl.setSymbolActive (false);
		if (GlobalResource.YouWinHnd.isShow)
		{
			GlobalResource.YouWinHnd.clear();
		}//if
		GlobalResource.SlotBar.SetWinMoneyNow( 0 );
		
		// Undoes the downward offset that ShowResult applies for a jackpot.
		Animate.gameObject.transform.localPosition = new Vector3(0, 0, 0);
	}
	
	void WaitSpinClick()
	{
		// While no jackpot has been won, the label follows the board value by tier: under 75 shows
		// 0, 75 to 149 shows half, and 150 or more shows the full value. For example, a board of
		// 9001 at a total of 90 shows 4500, because the halving is integer division.
		if (Obvodex_GameData.m_winJPValue == 0)
		{
			// A stored board value of zero is seeded from the current board value.
			if (Obvodex_GameData.m_JPBoardValue == 0)
			{
				Obvodex_GameData.m_JPBoardValue = Obvodex_GameData.m_curJPBoardValue;
			}//if
			if (int.Parse(TotalPlay.text) < 75)
			{
				JPRealValue = 0;
				Jp.text = JPRealValue.ToString();
			}
			else if (int.Parse(TotalPlay.text) >= 75 && int.Parse(TotalPlay.text) < 150)
			{
				JPRealValue = Obvodex_GameData.m_JPBoardValue / 2;
				Jp.text = JPRealValue.ToString();
			}
			else
			{
				JPRealValue = Obvodex_GameData.m_JPBoardValue;
				Jp.text = JPRealValue.ToString();
			}
		}
		if (m_bSpinStartClick == true)
		{
			Info.SetActive(false);

			// First spin after a free game: restart the tint tween and hide the return overlay
			// that _delayFromFreeGame showed.
			if (m_preStu == State.CHK_FREEGAME_END)
			{
				tweenC.ResetToBeginning();
				tweenC.enabled = true;
				background[2].SetActive(false);
			}
			

			m_preStu = m_stu;
			m_stu = State.WAIT_SPIN_ACK;
			ReelCtrl.m_bNowStop = false;
			SlotBtnMgr.setSlotBtnStu( SlotBtnMgr.Stu.Stu_SpinWithAutoOn, m_bAutoSpin );
			GlobalResource.TopBar.SetAllBtnsDisable( true );
			
			// Passed to SlotBar.SetMoney for balance updates while the spin runs.
			m_bIgnoreCheckBtn = true;
			
			_initShow();
			
			// Each wheel is flagged to scroll before startScroll begins the spin.
			for (int i = 0; i < 5; ++i)
			{
				ReelCtrl.WheelScroll[i].m_bStartScroll = true;
			}//for
			ReelCtrl.startScroll(vecRes1.ToArray(), vecRes2.ToArray(), vecRes3.ToArray(), vecRes4.ToArray(), vecRes5.ToArray() );
			
			// Sends the roll request with the clicked bet and 15; the reply arrives through
			// onRecvRollAck.
			JoinSend.Send_RollReq(m_iTotalBet, 15);
			
			SoundMgr.Play(SoundMgr.BGM_WHEEL_START, true);
		}// if
	}// WaitSpinClick()
	
	/// <summary>
	/// startScroll runs every frame while waiting for the ack, and again in DoStop, with the same
	/// strips.
	/// </summary>
	void WaitSpinAck()
	{
		ReelCtrl.startScroll(vecRes1.ToArray(), vecRes2.ToArray(), vecRes3.ToArray(), vecRes4.ToArray(), vecRes5.ToArray() );
		
		
		if( true == m_bRollAck )
		{
			// Same tier rule as WaitSpinClick, but using the board value that came with the roll.
			if (Obvodex_GameData.m_winJPValue == 0)
			{
				if (int.Parse(TotalPlay.text) < 75)
				{
					JPRealValue = 0;
					Jp.text = JPRealValue.ToString();
				}
				else if (int.Parse(TotalPlay.text) >= 75 && int.Parse(TotalPlay.text) < 150)
				{
					JPRealValue = Obvodex_GameData.m_curJPBoardValue / 2;
					Jp.text = JPRealValue.ToString();
				}
				else
				{
					JPRealValue = Obvodex_GameData.m_curJPBoardValue;
					Jp.text = JPRealValue.ToString();
				}
				// Stores the current board value so the next WaitSpinClick shows the same number.
				Obvodex_GameData.m_JPBoardValue = Obvodex_GameData.m_curJPBoardValue;
			}//if
			else
			{
				JPRealValue = Obvodex_GameData.m_curJPBoardValue;
				Jp.text = JPRealValue.ToString();
				Obvodex_GameData.m_JPBoardValue = Obvodex_GameData.m_curJPBoardValue;
			}
			// Sets the face as it stands before any dinosaur wilds; WaitDinosaur compares it with
			// the final face.
			List<SByte> vecPre = Obvodex_GameData.m_sMWinInfo.m_iSymPreWild;
			ReelCtrl.setPreReelData( vecPre.ToArray() );
			_updUsrMoney( ObvodexClient.Instance.m_userClient.money, true );
			SlotBtnMgr.setSlotBtnStu( SlotBtnMgr.Stu.Stu_SpinOK, m_bAutoSpin );
			ReelCtrl.m_bSlowStop = true;
			// Counts scatter cells; _initFlag zeroed FreeCount at INIT, so the count covers only
			// this roll.
			for (int i = 0; i < 15; i ++)
			{
				if (Obvodex_GameData.m_sMWinInfo.m_cFreeScattorIs[i] != 0)
				{
					FreeCount ++;
				}
			}
			m_stu = State.DO_STOP;
		}
	}
	
	void DoStop()
	{
		ReelCtrl.startScroll(vecRes1.ToArray(), vecRes2.ToArray(), vecRes3.ToArray(), vecRes4.ToArray(), vecRes5.ToArray() );
		
		// A second spin press during DO_STOP arrives through onSpinClick and forces the reels to
		// stop now.
		if( true == m_bSpinStopClick )
		{
			m_bSpinStopClick = false;
			SoundMgr.StopSoundByOrder(1);
			
			ReelCtrl.m_bNowStop = true;
			
			SlotBtnMgr.setSlotBtnStu( SlotBtnMgr.Stu.Stu_SpinWithAutoOn, m_bAutoSpin );
		}// if
		
		// Once every reel reports finished, the machine moves to the dinosaur check; the WAIT
		// assignment is overwritten in the same call.
		if( ReelCtrl.getAllReelIsFinishSpin() == true )
		{
			m_preStu = m_stu;
			m_stu = State.WAIT;
			SlotBtnMgr.setSlotBtnStu( SlotBtnMgr.Stu.Stu_SpinWithAutoOn, m_bAutoSpin );
			m_stu = State.WAIT_DINOSAUR;
		}// if
	}// DoStop()

	/// <summary>
	/// Runs once per round: chooses between the dinosaur attack, a random walk or nothing, then
	/// moves to SEND_SETTLE, which waits for m_bDinosaurShow.
	/// </summary>
	void WaitDinosaur()
	{
		// Any cell whose wild layout differs between the pre and final faces means the dinosaur
		// adds wilds.
		for (int i= 0; i < 15; i ++)
		{
			if (Obvodex_GameData.m_sMWinInfo.m_iSymPreWild[i] != Obvodex_GameData.m_sMWinInfo.m_iSymFinalWild[i])
			{
				m_bDinosaur = true;
				break;
			}//if
		}//for
		if (!m_bDinosaur)
		{
			// Random.Range with int arguments returns 0 to 49, so i == 0 has a 1 in 50 chance.
			int i = UnityEngine.Random.Range(0, 50);
			m_iDinosaurWalkCount ++;
			DebugConsole.Log ("m_iDinosaurWalkCount = " + m_iDinosaurWalkCount);
			// The first walk needs only that chance and fewer than two scatters; later walks also
			// need 60 counted spins. Without a walk, m_bDinosaurShow is set at once; with a walk
			// it waits for the dinosaur's finish callback.
			if (m_bDinosaurWalkFirst)
			{
				if (i == 0 && FreeCount < 2)
				{
					SoundMgr.StopMusic();
					StartCoroutine (DinosaurWalkSound());
					Shake.ShakeSwitch = true;
					m_iDinosaurWalkCount = 0;
					m_bDinosaurWalkFirst = false;
				}
				else
				{
					m_bDinosaurShow = true;
				}//if
			}
            else
			{
				if (i == 0 && m_iDinosaurWalkCount >= 60 && FreeCount < 2)
				{
					SoundMgr.StopMusic();
					StartCoroutine (DinosaurWalkSound());
					Shake.ShakeSwitch = true;
					m_iDinosaurWalkCount = 0;
				}
				else
				{
					m_bDinosaurShow = true;
				}//if
			}//if
		}
		else
		{
			SoundMgr.StopMusic();
			StartCoroutine(DinasourSound());
			StartCoroutine(ReelCtrl.setDinosaurWild());
		}
		m_stu = State.SEND_SETTLE;
	}

	/// <summary>
	/// Waits for m_bDinosaurShow, hides both dinosaur objects, then sends the settle request, which
	/// onRecvSettleAck answers.
	/// </summary>
	void SendSettle()
	{
		if (m_bDinosaurShow)
		{
			DinosaurActive.SetActive(false);
			Dinosaur.DinosaurShow = false;
			DinosaurWalkActive.SetActive(false);
			Dinosaur.DinosaurWalkShow = false;
			m_preStu = m_stu;
			m_stu = State.WAIT_SETTLE_ACK;
			JoinSend.Send_SettleReq();
			SoundMgr.StopMusic();
		}//if
	}

	/// <summary>
	/// With a win, the line display runs and its LineFinish callback later sets m_bLineResultShow;
	/// with no win the flag is set here, so ShowResult proceeds on the next frame.
	/// </summary>
	void WaitSettleAck()
	{
		if( true == m_bSettleAck )
		{
			m_preStu = m_stu;
			BombBox.SetActiveFalse();
			if (Obvodex_GameData.m_totalWin > 0)
			{
				LineShow.StartCoroutine(LineShow.Show ());
				LineNumShow.StartCoroutine (LineNumShow.Show ());
				SymbolDark.StartCoroutine (SymbolDark.Show ());
				
				StartCoroutine(onPerLineShow());
			}//if
			else
			{
				m_bLineResultShow = true;
			}//if
			m_stu = State.SHOW_RESULT;
		}// if
	}// WaitSettleAck

	void ShowResult()
	{
		if (m_bLineResultShow)
		{
			int iLWinIs = Obvodex_GameData.m_totalWin;
			// The ratio comes from integer division before the float conversion: a win of 290 on a
			// bet of 15 gives 19, not 19.33. The bet must be nonzero or the division throws.
			float winrate = iLWinIs / Obvodex_GameData.m_iTotalBet;
			// Below ten times the bet, the base music resumes; higher ratios leave room for the
			// banner music.
			if (winrate < 10)
			{
				SoundMgr.Play(SoundMgr.BGM_MAINGAMEB_BG, true);
			}//if
			// Restarts the win loops with continue flags true, the reverse of _initShow.
			if (iLWinIs > 0)
			{
				LineNumShow.m_bContinue = true;
				LineNumShow.StartCoroutine (LineNumShow.ContinueShow ());
				WildX2.m_bContinue = true;
				WildX2.StartCoroutine (WildX2.ContinueShow ());
				SymbolDark.ContinueShow (true);
				BoxShow.StartCoroutine (BoxShow.ContinueShow (true));
				Animate.StartCoroutine (Animate.ContinueShow (true));
				// A jackpot shows JPRealValue in the win field and lowers the animation by 50
				// units.
				if ( Obvodex_GameData.m_winJPValue > 0 )
				{
					Animate.StartCoroutine (Animate.JpAnimate (true));
					Animate.gameObject.transform.localPosition = new Vector3(0, -50, 0);
					SoundMgr.Play( SoundMgr.BGM_JACKPOT, true, -1f, -1, 0f, true );
					GlobalResource.SlotBar.SetWinMoneyNow( JPRealValue );
				}//if
				else
				{
					// Otherwise the win field shows the line sum plus the scatter odds, as
					// onPerLineShow ends with.
					GlobalResource.SlotBar.SetWinMoneyNow( nowWin + Obvodex_GameData.m_sMWinInfo.m_iFreeScattorOdds );
                }//if
				WinPrize.WinSound ();
				ReelCtrl.setSymbolActive (true);
			}//if
			StartCoroutine(_delayToShowYouWin());
			// Clearing the flag keeps ShowResult from repeating while m_stu stays SHOW_RESULT; the
			// coroutine moves m_stu on later.
			m_bLineResultShow = false;
		}//if
	}

	/// <summary>
	/// Waits for the banner's count-up to finish; WAIT then holds the machine during the one-second
	/// delay.
	/// </summary>
	void ShowYouWin()
	{
		if( true == m_bShowYouWinOK )
		{
			m_stu = State.WAIT;
			StartCoroutine(_delayShowYouWin());
		}
	}

	/// <summary>
	/// Used in auto spin with a win: waits until BoxFinish reports a pass of the hit-box loop, then
	/// moves to money rolling.
	/// </summary>
	void WaitLoopCb()
	{
		if (m_bLoopResultShow)
		{
			print ("進入WaitLoopCb");
			m_preStu = m_stu;
			m_stu = State.WAIT_MONEY_ROLLING;
		}//if
	}

	/// <summary>
	/// Proceeds once the money roll ended or the round won nothing. With fewer than 3 scatters it
	/// returns to INIT and refreshes SlotBar money, passing the button-check flag only during auto
	/// spin. Otherwise it enters the free game with m_preStu set to WAIT_MONEY_ROLLING, which
	/// selects the fresh-entry branch.
	/// </summary>
	void WaitMoneyRolling()
	{
		if( true == m_bMoneyRolling || Obvodex_GameData.m_totalWin == 0)
		{
			if (FreeCount < 3)
			{
				m_preStu = m_stu;
				m_stu = State.INIT;
				m_bIgnoreCheckBtn = m_bAutoSpin;
				GlobalResource.SlotBar.SetMoney( ObvodexClient.Instance.m_userClient.money, out m_bCanSpinNext, m_bIgnoreCheckBtn );
			}//if
			else
			{
				m_preStu = m_stu;
				m_stu = State.SHOW_FREEGAME_START;
			}//if
		}//if
	}

	void ShowFreeGameStart()
	{
		// Fresh entry: the jackpot panel starts at y 290 and is tweened up to 370 two seconds
		// later by _delayJPActiveUp, which also swaps the backgrounds. The roll's final face is
		// kept for restoring the reels afterwards.
		if (m_preStu == State.WAIT_MONEY_ROLLING)
		{
			
			GlobalResource.TopBar.SetAllBtnsDisable( true );
			
			m_preStu = m_stu;
			
			m_stu = State.WAIT;
			
			m_bFreeGameStart = true;
			FreeCount = 0;
			
			FreeGame.ShowIntoFreeGame();
			
			m_stu = State.CHK_FREEGAME_END;
			JPtweenP.ResetToBeginning();
			JPActive.transform.localPosition = new Vector3(0, 290, 0);
			JPtweenP.from = new Vector3(0, 290, 0);
			JPtweenP.to = new Vector3(0, 370, 0);
			vecResFreeToMain = Obvodex_GameData.m_sMWinInfo.m_iSymFinalWild;
			StartCoroutine(_delayJPActiveUp());
		}
		else
		{
			// Recovery entry: the backgrounds swap at once, the panel sits at its raised spot, and
			// the reels are later restored to the recovered main face.
			GlobalResource.TopBar.SetAllBtnsDisable( true );

			m_preStu = m_stu;
			
			m_stu = State.WAIT;
			background[0].SetActive(false);
			background[1].SetActive(true);
			

			FreeGame.RecoverIntoFreeGame();
			
			m_stu = State.CHK_FREEGAME_END;

			vecResFreeToMain = Obvodex_GameData.m_recoverData.m_mainReelFace;
			JPActive.transform.localPosition = new Vector3(50, 370, 0);
		}
	}
	
	/// <summary>
	/// Polls FreeGame.m_bEnding; at the end it assigns this class's line, box, dinosaur and
	/// reconnect handlers again, then schedules the panel drop and the return sequence.
	/// </summary>
	void ChkFreeGameEnd()
	{
		if( true == FreeGame.m_bEnding )
		{
			m_preStu = m_stu;
			m_stu = State.WAIT;
			
			LineShow.LineFinish = new Obvodex_LineShow.delegateDef (this.onRecvLineFinish);
			BoxShow.BoxFinish = new Obvodex_HitBoxShow.delegateDef (this.onRecvBoxFinish);
			Dinosaur.DinosaurFinish = new Obvodex_Dinosaur.delegateDef (this.onRecvDinosaurFinish);
			
			m_bFreeGameStart = false;
			
			StartCoroutine(_delayJPActive());
			StartCoroutine (_delayFromFreeGame ());
			// The label takes the larger of the current and stored board values within the tier;
			// for example, at a total of 150 with current 5000 and stored 4800 it shows 5000.
			if (int.Parse(TotalPlay.text) < 75)
			{
				JPRealValue = 0;
				Jp.text = JPRealValue.ToString();
			}
			else if (int.Parse(TotalPlay.text) >= 75 && int.Parse(TotalPlay.text) < 150)
			{
				if (Obvodex_GameData.m_curJPBoardValue > Obvodex_GameData.m_JPBoardValue)
				{
					JPRealValue = Obvodex_GameData.m_curJPBoardValue / 2;
				}
				else
				{
					JPRealValue = Obvodex_GameData.m_JPBoardValue / 2;
				}
				Jp.text = JPRealValue.ToString();
			}
			else
			{
				if (Obvodex_GameData.m_curJPBoardValue > Obvodex_GameData.m_JPBoardValue)
				{
					JPRealValue = Obvodex_GameData.m_curJPBoardValue;
				}
				else
				{
					JPRealValue = Obvodex_GameData.m_JPBoardValue;
				}
				Jp.text = JPRealValue.ToString();
			}
			ObvodexClient.Instance.dgOnReconnectNotify = this.onReconnectNotify;
		}// if
	}
	
	/// <summary>
	/// Adds each nonzero line win among the first 15 line entries to nowWin, updating the win field
	/// with a half-second pause per winning line, then adds the scatter odds. For example, lines of
	/// 30 and 45 show 30, then 75, then 75 plus the odds.
	/// </summary>
	IEnumerator onPerLineShow()
	{
		for (int i = 0; i < 15; i ++)
		{
			if (Obvodex_GameData.m_sMWinInfo.m_sLineInfo[i].m_iLWinIs != 0)
			{
				nowWin += Obvodex_GameData.m_sMWinInfo.m_sLineInfo[i].m_iLWinIs;
				GlobalResource.SlotBar.SetWinMoneyNow( nowWin );
				yield return new WaitForSeconds(0.5f);
			}
		}
		GlobalResource.SlotBar.SetWinMoneyNow( nowWin + Obvodex_GameData.m_sMWinInfo.m_iFreeScattorOdds );
	}
	
	IEnumerator _delayShowYouWin() 
	{
		yield return new WaitForSeconds(1f);
		
		_chkAutoPlayWaitLoop();
	}
	
	public bool isFreeGameStart()
	{
		return this.m_bFreeGameStart;
	}//isFreeGameStart()
	
	public void SetFreeGameStart( bool isStart )
	{
		this.m_bFreeGameStart = isStart;
	}//SetFreeGameStart()
	
	/// <summary>
	/// Auto spin with a win waits in WAIT_LOOP_CB for a display loop pass; any other case goes to
	/// money rolling after a delay.
	/// </summary>
	void _chkAutoPlayWaitLoop()
	{
		if( true == m_bAutoSpin && Obvodex_GameData.m_totalWin > 0 )
		{
			this.m_stu = State.WAIT_LOOP_CB;
		}
		else
		{
			StartCoroutine(_delayToEnd());
		}// if
	}

	/// <summary>
	/// Waits 3 s when a free game follows, and 0.5 s otherwise.
	/// </summary>
	IEnumerator _delayToEnd()
	{
		if (FreeCount >= 3)
		{
			yield return new WaitForSeconds(3f);
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
		}
		m_stu = State.WAIT_MONEY_ROLLING;
	}
	
	/// <summary>
	/// Picks the banner: a jackpot first, then a big win at a ratio of 20 or more, then a normal
	/// win at 10 to 19, and none below 10 or when a free game follows. Banner paths set
	/// SHOW_YOU_WIN, whose OK callback leads to _chkAutoPlayWaitLoop; the no-banner path calls it
	/// directly.
	/// </summary>
	IEnumerator _delayToShowYouWin()
	{
		int iTotalWin = Obvodex_GameData.m_totalWin;
		float fWinRate = (iTotalWin / Obvodex_GameData.m_iTotalBet);
		if (Obvodex_GameData.m_winJPValue > 0)
		{
			JPBoxAnimation.enabled = true;
			yield return new WaitForSeconds(2f);
			JPBoxAnimation.enabled = false;
			JPBoxAnimation.ResetToBeginning(false);
			GlobalResource.YouWinHnd.showJpWin( JPRealValue );
			m_stu = State.SHOW_YOU_WIN;
		}//if
		else if (fWinRate >= 20 && FreeCount < 3)
		{
			yield return new WaitForSeconds (0.5f);

			GlobalResource.YouWinHnd.showBigWin( iTotalWin );
			
			SoundMgr.Play( SoundMgr.BGM_BIGWIN, true );
			
			m_stu = State.SHOW_YOU_WIN;				
		}//if		
		else if (fWinRate >= 10 && fWinRate < 20 && FreeCount < 3)
		{
			yield return new WaitForSeconds (0.5f);
			
			GlobalResource.YouWinHnd.showYouWin( iTotalWin );
			
			SoundMgr.Play( SoundMgr.BGM_YOUWIN, true );
			
			m_stu = State.SHOW_YOU_WIN;
		}//if		
		else
		{
			_chkAutoPlayWaitLoop();
		}//if
		// For ratios of 10 or more the top bar money roll starts one second later; below that it
		// starts at once. Before a free game, m_bMoneyRolling is set instead, so WaitMoneyRolling
		// does not wait for a roll.
		if (fWinRate >= 10)
		{
			yield return new WaitForSeconds (1);
			GlobalResource.TopBar.SetMoney ( ObvodexClient.Instance.m_userClient.money );
		}//if
		else
		{
			if (FreeCount < 3)
			{
				GlobalResource.TopBar.SetMoney (ObvodexClient.Instance.m_userClient.money);
			}//if
			else
			{
				m_bMoneyRolling = true;
			}//if
		}//if
	}
	/// <summary>
	/// Return sequence: shows the overlay, and 2.5 s later restores the outer backgrounds, stops
	/// the win loops and puts back the saved main face. After 1.5 s more it shows a big win banner
	/// if the combined free and main win reaches 20 times the bet, or otherwise the normal one. It
	/// then rolls the money and restarts at INIT 3 s later.
	/// </summary>
	IEnumerator _delayFromFreeGame()
	{
		background[2].SetActive(true);
		yield return new WaitForSeconds (2.5f);

		background[0].SetActive(true);
		background[1].SetActive(false);

		BoxShow.StartCoroutine (BoxShow.ContinueShow (false));
		LineNumShow.m_bContinue = false;
		LineNumShow.StartCoroutine (LineNumShow.ContinueShow ());
		WildX2.m_bContinue = false;
		WildX2.StartCoroutine (WildX2.ContinueShow ());
		SymbolDark.ContinueShow (false);
		Animate.StartCoroutine (Animate.ContinueShow (false));
		Animate.StartCoroutine (Animate.JpAnimate (false));
		ReelCtrl.setSymbolActive (false);
		ReelCtrl.setSymbolReelGroupData( vecResFreeToMain.ToArray() );
		yield return new WaitForSeconds (1.5f);
		
		int iTotalWin = Obvodex_GameData.m_iFreeTotalWin + Obvodex_GameData.m_iMainTotalWin;
		float fWinRate = (iTotalWin / Obvodex_GameData.m_iTotalBet);
		if (fWinRate >= 20)
		{
			yield return new WaitForSeconds (1f);
			GlobalResource.YouWinHnd.showBigWin( iTotalWin );
			SoundMgr.Play( SoundMgr.BGM_BIGWIN, true );
		}//if
		else
		{
			yield return new WaitForSeconds (1f);
			GlobalResource.YouWinHnd.showYouWin( iTotalWin );
			SoundMgr.Play( SoundMgr.BGM_YOUWIN, true );
		}//if
		yield return new WaitForSeconds (1f);
		GlobalResource.TopBar.SetMoney ( ObvodexClient.Instance.m_userClient.money );
		yield return new WaitForSeconds (3f);
		m_stu = State.INIT;
	}

	/// <summary>
	/// Drops the jackpot panel from 370 back to 290, 1.75 s after the free game ends, the reverse
	/// of _delayJPActiveUp.
	/// </summary>
	IEnumerator _delayJPActive()
	{
		yield return new WaitForSeconds (1.75f);
		JPtweenP.ResetToBeginning();
		JPActive.transform.localPosition = new Vector3(0, 370, 0);
		JPtweenP.from = new Vector3(0, 370, 0);
		JPtweenP.to = new Vector3(0, 290, 0);
		JPtweenP.enabled = true;

	}

	IEnumerator _delayJPActiveUp()
	{
		yield return new WaitForSeconds (2f);
		background[0].SetActive(false);
		background[1].SetActive(true);
		JPtweenP.enabled = true;
	}

	/// <summary>
	/// One button serves start and stop: in WAIT_SPIN_CLICK it records the bet and starts a spin,
	/// in DO_STOP it requests a stop, and in any other state it has no effect.
	/// </summary>
	public void onSpinClick( int totalbet )
	{
		if( m_stu == State.WAIT_SPIN_CLICK )
		{
			m_iTotalBet = totalbet;
			m_bSpinStartClick = true;
		}// if

		if( m_stu == State.DO_STOP )
		{
			m_bSpinStopClick = true;
		}// if
	}// onSpinClick()

	public void onAutoSpinStateChg( bool bInAutoSpin )
	{
		m_bAutoSpin = bInAutoSpin;

		GlobalResource.SlotBar.SetAutoSpinBtnActive( bInAutoSpin );
		if (m_bAutoSpin)
		{
			SoundMgr.Play (SoundMgr.VOICE_AUTOON, false);
		}//if
		else
		{
			SoundMgr.Play (SoundMgr.VOICE_AUTOOFF, false);
		}//if
	}//onAutoSpinStateChg()

	public void onBtnHomeClick()
	{
		ObvodexClient.Instance.Leave();
		ObvodexClient.Instance.OnReturnSelectGame ();
	}//onBtnHomeClick()

	/// <summary>
	/// Clears the shared join flag so the next entry into the game registers the client again in
	/// Start; SoundMgr is checked because it is set only in Start.
	/// </summary>
	void OnExitThemeCB ()
	{
		Obvodex_GameData.m_bJoinLobbyComplete = false;
		if (SoundMgr != null)
		{
			SoundMgr.StopSound ();
			SoundMgr.StopMusic ();
		}//if
	}//OnExitThemeCB()

	/// <summary>
	/// Clears the round flags, displays and jackpot win, then plays the tier-change effect for four
	/// exact steps of the total: 60 to 75, 135 to 150, 150 to 135, and 15 to 1500. Any other change
	/// plays the plain bet voice.
	/// </summary>
	public void onNegativeBtnClick()
	{
		this._initFlag();
		_initShow();
		
		SoundMgr.Play( SoundMgr.BGM_MAINGAMEB_BG, true );
		Obvodex_GameData.m_winJPValue = 0;
		if (int.Parse(TotalPlay.text) == 75 && prevalue == 60)
		{
			JPnumberS.ResetToBeginning();
			JPnumberS.enabled = true;
			JPnumberA.ResetToBeginning();
			JPnumberA.enabled = true;
			SoundMgr.Play (SoundMgr.VOICE_CHANGE_JP, false);
		}//if
        else if (int.Parse(TotalPlay.text) == 150 && prevalue == 135)
		{
			JPnumberS.ResetToBeginning();
			JPnumberS.enabled = true;
			JPnumberA.ResetToBeginning();
			JPnumberA.enabled = true;
			SoundMgr.Play (SoundMgr.VOICE_CHANGE_JP, false);
		}//if
        else if (int.Parse(TotalPlay.text) == 135 && prevalue == 150)
		{
			JPnumberS.ResetToBeginning();
			JPnumberS.enabled = true;
			JPnumberA.ResetToBeginning();
			JPnumberA.enabled = true;
			SoundMgr.Play (SoundMgr.VOICE_CHANGE_JP, false);
		}//if
		else if (int.Parse(TotalPlay.text) == 1500 && prevalue == 15)
		{
			JPnumberS.ResetToBeginning();
			JPnumberS.enabled = true;
			JPnumberA.ResetToBeginning();
			JPnumberA.enabled = true;
			SoundMgr.Play (SoundMgr.VOICE_CHANGE_JP, false);
		}//if
		else
		{
			SoundMgr.Play (SoundMgr.VOICE_BET, false);
        }//if

		// Remembered so the next press can compare against it.
		prevalue = int.Parse(TotalPlay.text);
	}//onNegativeBtnClick()

	public void onInfoClick()
	{
		if (!Info.activeSelf)
		{
			Info.SetActive(true);
			SoundMgr.Play (SoundMgr.VOICE_CLICK_INFO, false);
		}
		else
		{
			Info.SetActive(false);
			SoundMgr.Play (SoundMgr.VOICE_CLICK_INFO, false);
		}//if
	}//onInfoClick()

	public void onShowYouWinOK()
	{
		this.m_bShowYouWinOK = true;
	}// onShowYouWinOK()

	public void onMoneyAniOK()
	{
		m_bMoneyRolling = true;
	}

	/// <summary>
	/// Clears both join flags, registers the client again and returns the machine to
	/// WAIT_JOIN_COMPLETE from whatever state it was in; recover data then decides where play
	/// resumes.
	/// </summary>
	public void onReconnectNotify()
	{
		Obvodex_GameData.m_bJoinLobbyComplete = false;
		m_bJoinLobbyComplete = false;
		
		ClientNetwork.Instance.RegistGameClient( ObvodexClient.Instance, 3201, "IG_Obvodex" );
		
		m_stu = State.WAIT_JOIN_COMPLETE;
	}// onReconnectNotify()

	public void onRecvJoin()
	{
		this._updUsrMoney( ObvodexClient.Instance.m_userClient.money, true );
		GlobalResource.TopBar.SetAllBtnsDisable(true);
	}
	
	public void onRecvJoinLobbyComplete()
	{
		this.m_bJoinLobbyComplete = true;
	}// onRecvJoinLobbyComplete()

	/// <summary>
	/// rightNow shows the value at once, otherwise the top bar rolls to it; SlotBar is updated
	/// either way and writes m_bCanSpinNext.
	/// </summary>
	void _updUsrMoney( int money, bool rightNow )
	{
		if( true == rightNow )
		{
			GlobalResource.TopBar.SetMoneyNow( money );
		}
		else
		{
			GlobalResource.TopBar.SetMoney( money );
		}// if
		
		GlobalResource.SlotBar.SetMoney( money, out m_bCanSpinNext, m_bIgnoreCheckBtn );
	}// _updUsrMoney()

	public void onRecvBroadJp()
	{
		this.m_bBroadJp = true;
	}// onRecvBroadJp()
	
	public void onRecvRollAck()
	{
		this.m_bRollAck = true;
	}// onRecvRollAck()
	
	public void onRecvSettleAck()
	{
		this.m_bSettleAck = true;
	}// onRecvSettleAck()
	
	public void onRecvFreeGameRollAck()
	{
		this.m_bFreeGameRollAck = true;
	}// onRecvFreeGameRollAck()
	
	public void onRecvFreeGameResultAck()
	{
		this.m_bFreeGameResultAck = true;
	}// onRecvFreeGameResultAck()

	public void onRecvLineFinish()
	{
		this.m_bLineResultShow = true;
	}// onRecvLineFinish()

	public void onRecvBoxFinish()
	{
		this.m_bLoopResultShow = true;
	}// onRecvBoxFinish()

	public void onRecvDinosaurFinish()
	{
		this.m_bDinosaurShow = true;
	}

	public void onMoneyChange( int money )
	{
		
	}// onMoneyChange
	
	/// <summary>
	/// Stores the amount and adds it to the display at once.
	/// </summary>
	public void onMoneyAdded( int money, int addMoney )
	{
		m_iAddMoney = addMoney;
		
		this._addUsrMoney();
	}// onMoneyAdded()
	
	/// <summary>
	/// Holds the amount until the player confirms the critical message, whose confirm callback runs
	/// _addUsrMoney.
	/// </summary>
	public void onLiveMoneyAdded( int money, int addMoney )
	{
		m_iAddMoney = addMoney;
		
		TopViewModel.Instance().ShowMessageUI
		(
			TopViewModel.MessageUI_Priority.Critical,
			TopViewModel.MessageUI_BtnType.OnlyConfirm,
			"LiveMoneyAdded : " + addMoney,
			new TopViewModel.TopMenuEventDelegate( this._addUsrMoney ),
			null
		);
	}// onLiveMoneyAdded()

	/// <summary>
	/// Adds m_iAddMoney to the top bar and zeroes it, so a repeated call adds nothing.
	/// </summary>
	void _addUsrMoney()
	{
		GlobalResource.TopBar.AddMoney( m_iAddMoney );
		
		m_iAddMoney = 0;
		
		GlobalResource.SlotBar.SetMoney( ObvodexClient.Instance.m_userClient.money, out m_bCanSpinNext, m_bIgnoreCheckBtn );
	}// _addUsrMoney()

	public int FreeGameSymbolCount()
	{
		return FreeCount;
	}

	public int GetDinosaurWalkCount()
	{
		return m_iDinosaurWalkCount;
	}

	/// <summary>
	/// Timed sound script for the attack: shake and ready sound, then after 1.5 s it shows the
	/// dinosaur and plays run, hit, roar and tail sounds, about 8.65 s in all. It sets no state;
	/// settle waits on the finish callback.
	/// </summary>
	IEnumerator DinasourSound()
	{
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_READY, false);
		ReelCtrl.Shake.ShakeSwitch = true;
		yield return new WaitForSeconds(1.5f);
		DinosaurActive.SetActive(true);
		Dinosaur.DinosaurShow = true;
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN, false);
		yield return new WaitForSeconds(0.3f);
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN, false);
		yield return new WaitForSeconds(0.25f);
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_HIT, false);
		yield return new WaitForSeconds(0.85f);
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN, false);
		yield return new WaitForSeconds(0.5f);
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN, false);
		yield return new WaitForSeconds(0.75f);
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN, false);
		yield return new WaitForSeconds(1f);
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN, false);
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_ROAR, false);
		yield return new WaitForSeconds(0.5f);
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_TAIL, false);
		yield return new WaitForSeconds(1f);
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_HIT, false);
		yield return new WaitForSeconds(1f);
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN, false);
		yield return new WaitForSeconds(0.5f);
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN, false);
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Walk version: ready sound, then after 1.5 s the walking dinosaur appears with five run
	/// sounds half a second apart, 4 s in all.
	/// </summary>
	IEnumerator DinosaurWalkSound()
	{
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_READY, false);
		yield return new WaitForSeconds(1.5f);
		DinosaurWalkActive.SetActive(true);
		Dinosaur.DinosaurWalkShow = true;
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN, false);
		yield return new WaitForSeconds(0.5f);
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN, false);
		yield return new WaitForSeconds(0.5f);
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN, false);
		yield return new WaitForSeconds(0.5f);
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN, false);
		yield return new WaitForSeconds(0.5f);
		SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN, false);
		yield return new WaitForSeconds(0.5f);
	}
}// class Obvodex_MainGame
