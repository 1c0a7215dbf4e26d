/*
 * Runs one table-game round loop: Start picks local or network joining, Update waits for both
 * lobby and room joins, then cycles four state components by enabling one at a time and polling
 * its m_sStu. m_iStu is -1 when idle, 0 while joining, and 1 to 4 for wait, betting, play and
 * result; result returns to either wait or betting. OnCommand checks each server command against
 * m_rcBefRecvStu, the stage of the last accepted command, forwards in-order ones to
 * Monkey3D_Join_Recv and reports some out-of-order ones once through _showStateErr. The exit and
 * reconnect handlers reset these fields; the timeout handler shows a dialog whose confirm leaves
 * the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Bralefen.Common;
using lannelio;
using Monkey3D;

public class Monkey3D_MainGame : MonoBehaviour 
{
	public Mk3D_StateWait					m_stateWait;
	public Mk3D_StateBetting				m_stateBetting;
	public Mk3D_StatePlay					m_statePlay;
	public Mk3D_StateResult					m_stateResult;

	/// <summary>
	/// Set in Awake, so Instance is null until an instance has woken and points to the most
	/// recently woken one.
	/// </summary>
	private static Monkey3D_MainGame		m_Instance = null;
	private Mk3D_GlobalResource				GlobalResource;
	private Monkey3D_GameData				GameData;

	/// <summary>
	/// Stays -1 until Start has registered every callback, and returns to -1 after OnExitThemeCB,
	/// where Update matches no case.
	/// </summary>
	private int								m_iStu = -1;
	/// <summary>
	/// Advances NONE, JOIN_LOBBY_COMPLETE, JOIN_ROOM, BETTING, STOP_BETTING, SPIN, RESULT, then
	/// loops back to BETTING for each new round.
	/// </summary>
	private RecvCmd							m_rcBefRecvStu = RecvCmd.NONE;
	/// <summary>
	/// Set by a bet ack and cleared by each accepted betting command; a drawing command after stop
	/// betting is accepted only when this is true.
	/// </summary>
	private bool							m_bRecvBetAck = false;
	/// <summary>
	/// Limits the error dialog to one showing until OnExitThemeCB clears this; the client log is
	/// still sent on every error.
	/// </summary>
	private bool							m_bStateErr = false;
	/// <summary>
	/// Set by onJoinRoom once Monkey3D_Join_Recv handles the room ack.
	/// </summary>
	private bool							m_bJoinRoom = false;

	//--------------------------------------------------------------------------------

	public static Monkey3D_MainGame Instance
	{
		get{ return m_Instance;}
	}

	//--------------------------------------------------------------------------------
	public int stu
	{
		get{ return m_iStu;}
	}
	
	//--------------------------------------------------------------------------------
	//	Awake & Start
	//--------------------------------------------------------------------------------
	void Awake()
	{
		m_Instance = this;

		if( m_stateWait == null ) Debug.LogError("請將Mk3D_StateWait拖進來" );
		if( m_stateBetting == null ) Debug.LogError("請將Mk3D_StateBetting拖進來" );
		if( m_statePlay == null ) Debug.LogError("請將Mk3D_StatePlay拖進來" );
		if( m_stateResult == null ) Debug.LogError("請將Mk3D_StateResult拖進來" );
	}

	void Start () 
	{
		GlobalResource		= Mk3D_GlobalResource.Instance;
		GameData			= Monkey3D_GameData.Instance;
		_setCbFunc();
		
		// In local mode, commands come through iG_cmdSender, and the local server join is delayed
		// one second by a coroutine.
		if( iG_cmdSender.Instance.isLocalMode )
		{
			//設定收指令函數的進入點，測試收指令使用
			iG_cmdSender.Instance.setRecvFunc( new iG_cmdSender.cbFunc( OnCommand ));
			m_bJoinRoom		= false;
			StartCoroutine( _delayToJoinLocal() );
		}
		else
		{
			iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();
			// Network registration happens only when the lobby join is not already complete.
			if( !GameData.m_bJoinLobbyComplete )
			{
				ClientNetwork.Instance.RegistGameClient( Monkey3D_Client.Instance, 3807, "IG_Monkey3D" );
				GameData.m_bJoinLobbyComplete = false;
				m_bJoinRoom		= false;
			}
			// In both branches OnCommand becomes the receiver of incoming commands.
			Monkey3D_Client.Instance.dgOnCommand		= OnCommand;
		}
		
		GlobalResource.TopBar.SetAllBtnsDisable( true );
		GlobalResource.TopBar.SetHomeBtnClickedCB( onBtnHomeClick );
		GlobalResource.TopBar.SetInfoBtnClickedCB( onInfoClick );
		// The timeout checker is given 150 seconds and calls _OnServerTimeout when it expires.
		GlobalResource.TimeOutChk.init( 150.0f, _OnServerTimeout );
		
		Monkey3D_Client.Instance.m_dgExitThemeCB = OnExitThemeCB;
		// Polling for the join begins only here, after the callbacks above are in place.
		m_iStu		= 0;
	}

	void Update()
	{
		switch( m_iStu )
		{
		case 0:
			_waitJoinRoom();
			break;
		case 1:
			// Each case waits for the active state to report done, then disables it, enables the
			// next one and advances m_iStu.
			if( m_stateWait.m_sStu == Mk3D_StateWait.State.NEXT_STATE )
			{
				m_stateWait.enabled			= false;
				m_stateBetting.enabled		= true;
				m_iStu						= 2;
			}
			break;
		case 2:
			if( m_stateBetting.m_sStu == Mk3D_StateBetting.State.NEXT_STATE )
			{
				m_stateBetting.enabled	= false;
				m_statePlay.enabled		= true;
				m_iStu					= 3;
			}
			break;
		case 3:
			if( m_statePlay.m_sStu == Mk3D_StatePlay.State.NEXT_STATE )
			{
				m_statePlay.enabled		= false;
				m_stateResult.enabled	= true;
				m_iStu					= 4;
			}
			break;
		case 4:
			// The two result targets are different enum values, so at most one transition happens
			// per frame.
			if( m_stateResult.m_sStu == Mk3D_StateResult.State.NEXT_STATE_WAIT )
			{
				m_stateResult.enabled	= false;
				m_stateWait.enabled		= true;
				m_iStu					= 1;
			}
			if( m_stateResult.m_sStu == Mk3D_StateResult.State.NEXT_STATE_BETTING )
			{
				m_stateResult.enabled	= false;
				m_stateBetting.enabled	= true;
				m_iStu					= 2;
			}
			break;
		}
	}

	void OnEnable()
	{
		// Assignment with = replaces any delegates already on the client; OnDisable removes these
		// handlers with -=.
		Monkey3D_Client.Instance.dgOnMoneyAdded		= onMoneyAdded;
		Monkey3D_Client.Instance.dgOnLiveMoneyAdded	= onLiveMoneyAdded;
		Monkey3D_Client.Instance.dgOnReconnectNotify	= onReconnectNotify;
	}
	
	void OnDisable()
	{
		Monkey3D_Client.Instance.dgOnMoneyAdded		-= onMoneyAdded;
		Monkey3D_Client.Instance.dgOnLiveMoneyAdded	-= onLiveMoneyAdded;
		Monkey3D_Client.Instance.dgOnReconnectNotify	-= onReconnectNotify;
		
		if( GlobalResource.SndMgr != null )
		{
			GlobalResource.SndMgr.StopSound();
			GlobalResource.SndMgr.StopMusic();
			DebugConsole.LogWarning("(OnDisable) stopSound&Music");
		}
	}

	//--------------------------------------------------------------------------------
	//	join room
	//--------------------------------------------------------------------------------
	IEnumerator _delayToJoinLocal()
	{
		yield return new WaitForSeconds( 1.0f );
		Monkey3D_LocalSever.Instance.JoinLocalServer();
	}

	void _waitJoinRoom()
	{
		// Both flags must be set, so whichever join callback arrives last releases the loop;
		// setting m_iStu to 1 makes the setup below run once per join.
		if( GameData.m_bJoinLobbyComplete && m_bJoinRoom )
		{
			m_iStu		= 1;
			
			GlobalResource.BackgroundHnd.play( false );
			GlobalResource.BetPanelMgr.m_txtRoomID.text		= GameData.m_iRoomID + "";
			GlobalResource.BetPanelMgr.m_txtMachineID.text	= GameData.m_iMachineID + "";
			// Plays the last clip in BGM_NORMAL.
			GlobalResource.SndMgr.PlayBGM( GlobalResource.SndMgr.BGM_NORMAL.Count - 1 );
			GlobalResource.m_goWaitNextRound.SetActive( true );
			
			GlobalResource.BetPanelMgr.m_panelBlackScr.gameObject.SetActive( true );
			
			iG_RatioCtrl.Instance.Ratio			= GameData.m_ThemeSetting.m_iMoneyRatio;

			iG04_ThemeInfo theSetting		= GameData.m_ThemeSetting;
			// The smaller of the main and baccarat minimum bets picks the bet unit: for example a
			// minimum of 5 gives 1, 50 gives 10 and 250 gives 100.
			int	minBet						= (theSetting.m_iMainMinBet <= theSetting.m_iBaccaratMinBet )?
									theSetting.m_iMainMinBet : theSetting.m_iBaccaratMinBet;
			GlobalResource.BetPanelMgr.m_betBarMgr.BetUnit = (minBet < 10)? 1 :
															((minBet < 100 )? 10 : 100 );

			// The top bar money is set only in network mode, while the slot bar below reads the
			// client's money in both modes.
			if( iG_cmdSender.Instance.isLocalMode == false )
			{
				GlobalResource.TopBar.SetMoneyNow(Monkey3D_Client.Instance.m_userClient.money);
			}
			
			GlobalResource.TopBar.SetAllBtnsDisable( false );
			
			IG_SlotBar SlotBar                                  = GlobalResource.SlotBar;
			SlotBar.SetBetLevel(new int[]{1});
			bool again = false;
			SlotBar.SetMoney( Monkey3D_Client.Instance.m_userClient.money, out again, false );
			SlotBar.SetSpinBtnActive( false );
			SlotBar.SetAutoSpinBtnActive( false );
			SlotBar.SetTakeBtnActive( false );
			SlotBar.SetStartBtnActive( false );
			SlotBar.SetPositiveNegativeBtnsDisable( true );
			
			GlobalResource.BetPanelMgr.m_betBarMgr.totalBet		= 0;
			
			// Enabling the wait state matches m_iStu 1, so Update starts watching it next frame.
			m_stateWait.enabled	= true;

			Monkey3D_Client.Instance.SetLoadingBarReady();
		}
	}

	//--------------------------------------------------------------------------------
	//	network
	//--------------------------------------------------------------------------------
	public void OnCommand( Bralefen.Common.Command command ) 
	{
		// Command type 10 is the bet ack; the other cases are numbered in round order.
		switch( command.type )
		{
		case 0:		// join lobby complete
			if( m_rcBefRecvStu == RecvCmd.NONE )
			{
				m_rcBefRecvStu		= RecvCmd.JOIN_LOBBY_COMPLETE;
				Monkey3D_Join_Recv.Instance.Recv_JoinLobbyComplete( command );
			}
			break;
		case 1:		// join room ack
			if( m_rcBefRecvStu == RecvCmd.JOIN_LOBBY_COMPLETE )
			{
				m_rcBefRecvStu		= RecvCmd.JOIN_ROOM;
				Monkey3D_Join_Recv.Instance.Recv_JoinRoomAck( command );
			}
			break;
		case 2:		// game betting
			// Because && binds tighter than ||, this accepts the command when the stage is
			// JOIN_ROOM, when the stage is RESULT and m_iStu is 1, or whenever m_iStu is 4.
			if( m_rcBefRecvStu == RecvCmd.JOIN_ROOM ||
				( m_rcBefRecvStu == RecvCmd.RESULT && m_iStu == 1 || m_iStu == 4 ) )
			{
				m_rcBefRecvStu		= RecvCmd.BETTING;
				m_bRecvBetAck		= false;
				Monkey3D_Join_Recv.Instance.Recv_GameBetting( command );
			}
			break;
		case 10:	// bet ack
			// A bet ack only sets the flag and never changes the stage.
			if( m_rcBefRecvStu == RecvCmd.BETTING ||
				m_rcBefRecvStu == RecvCmd.STOP_BETTING )
			{
				m_bRecvBetAck		= true;
				Monkey3D_Join_Recv.Instance.Recv_BetAck( command );
			}
			break;
		case 3:		// game stop betting
			if( m_rcBefRecvStu == RecvCmd.BETTING )
			{
				m_rcBefRecvStu		= RecvCmd.STOP_BETTING;
				Monkey3D_Join_Recv.Instance.Recv_StopBetting( command );
			}
			else if( m_rcBefRecvStu != RecvCmd.JOIN_ROOM &&
					 m_rcBefRecvStu != RecvCmd.RESULT )
			{
				_showStateErr( m_rcBefRecvStu, "GAME_STOP_BETTING" );
			}
			break;
		case 4:		// game drawing
			// Drawing is accepted after stop betting once a bet ack has arrived, while
			// GameData.m_bWaitNextRound is true, or directly after joining the room.
			if( ( m_rcBefRecvStu == RecvCmd.STOP_BETTING && m_bRecvBetAck ) ||
				GameData.m_bWaitNextRound ||
				m_rcBefRecvStu == RecvCmd.JOIN_ROOM )
			{
				m_rcBefRecvStu		= RecvCmd.SPIN;
				Monkey3D_Join_Recv.Instance.Recv_Drawing( command );
			}
			else
			{
				if( m_rcBefRecvStu != RecvCmd.RESULT )
				_showStateErr( m_rcBefRecvStu, "GAME_DRAWING" );
			}
			break;
		case 5:		// game result
			if( m_rcBefRecvStu == RecvCmd.SPIN )
			{
				m_rcBefRecvStu		= RecvCmd.RESULT;
				Monkey3D_Join_Recv.Instance.Recv_Resulting( command );
			}
			else
			{
				// A result arriving in the JOIN_ROOM or RESULT stage is dropped silently; any
				// other stage except SPIN is reported.
				if( m_rcBefRecvStu != RecvCmd.JOIN_ROOM && m_rcBefRecvStu != RecvCmd.RESULT )
				_showStateErr( m_rcBefRecvStu, "GAME_RESULTING" );
			}
			break;
		}
	}

	/// <summary>
	/// Sends a log with the command name, the previous stage and GameData's time log, then on the
	/// first error stops the timeout check and shows error 200 with a confirm that returns to game
	/// selection.
	/// </summary>
	void _showStateErr( RecvCmd stateID, string recvType )
	{
		string msg		= "*** Recv state err!(" + recvType + "), pre:";
		string dataMsg	= GameData.getTimeLogMsg();
		
		Monkey3D_Join_Send.Instance.Send_Client_Log( msg + "(" + stateID + ")" + dataMsg );
		if( !m_bStateErr )
		{
			m_bStateErr		= true;
			GlobalResource.TimeOutChk.Stop();
			
			TopViewModel.Instance().
			ShowMessageUI( TopViewModel.MessageUI_Priority.Critical, 
				          TopViewModel.MessageUI_BtnType.OnlyConfirm,
				          lannelio.GameErrorCode.instance.GetMsg( 200 ) + "(200)",
				          Monkey3D_Client.Instance.OnReturnSelectGame );
		}
	}

	//--------------------------------------------------------------------------------
	//	CallBack Func
	//--------------------------------------------------------------------------------
	void _setCbFunc()
	{
		// These callbacks set the two flags that _waitJoinRoom waits for.
		Monkey3D_Join_Recv.Instance.dgJoinLobbyComplete		= onJoinLobbyComplete;
		Monkey3D_Join_Recv.Instance.dgJoinRoomAck			= onJoinRoom;
	}

	//--------------------------------------------------------------------------------
	public void onBtnHomeClick()
	{
		Debug.LogWarning( "onBtnHomeClick" );
		Monkey3D_Client.Instance.Leave();
		// Reconnection is re-enabled after leaving the game.
		ClientNetwork.Instance.m_bEnableReconnect	= true;
	}

	void OnExitThemeCB()
	{
		GameData.m_bJoinLobbyComplete		= false;
		// m_iStu -1 halts the Update loop; unlike onReconnectNotify, this does not disable the
		// four state components.
		m_iStu			= -1;
		m_rcBefRecvStu	= RecvCmd.NONE;
		m_bRecvBetAck	= false;
		m_bStateErr		= false;
		m_bJoinRoom		= false;
	}
	//--------------------------------------------------------------------------------
	public void onInfoClick()
	{
		// The info button toggles the info panel according to whether it is currently active in
		// the hierarchy.
		if( ! GlobalResource.InfoHnd.m_goInfo.activeInHierarchy )
		{
			GlobalResource.InfoHnd.show();
		}
		else
		{
			GlobalResource.InfoHnd.clear();
		}
		GlobalResource.SndMgr.Play( GlobalResource.SndMgr.NOR_SE_BTN );
	}

	public void onJoinLobbyComplete()
	{
		GameData.m_bJoinLobbyComplete		= true;
	}

	public void onJoinRoom()
	{
		m_bJoinRoom		= true;
	}

	private void _OnServerTimeout( float waitTime )
	{
		// Stopping the checker first prevents a second timeout from firing while the dialog is
		// open.
		GlobalResource.TimeOutChk.Stop();

		uint closeCode		= (uint)lannelio.GameErrorCode.CLIENT_IDLE_TOO_LONG_CLOSED;
		string closeMsg		= lannelio.GameErrorCode.instance.GetMsg( closeCode );
		string showMsg		= closeMsg + "\n(" + closeCode + ") - TimeOut " + waitTime;
		
		TopViewModel.Instance().ShowMessageUI( TopViewModel.MessageUI_Priority.Critical,
																TopViewModel.MessageUI_BtnType.OnlyConfirm, showMsg, _CloseGame );
	}

	private void _CloseGame()
	{
		// The home button is re-enabled before leaving, in case the top bar had it disabled.
		GlobalResource.TopBar.SetHomeBtnDisable( false );
		onBtnHomeClick();
		Monkey3D_Client.Instance.OnReturnSelectGame();
	}
	
	public void onReconnectNotify()
	{
		// Re-registers the client and disables every state, so with m_iStu 0 Update waits for a
		// fresh lobby and room join; m_bStateErr is left unchanged.
		GameData.m_bJoinLobbyComplete	= false;
		ClientNetwork.Instance.RegistGameClient( Monkey3D_Client.Instance, 3807, "IG_Monkey3D" );
		m_bJoinRoom						= false;
		m_rcBefRecvStu					= RecvCmd.NONE;
		m_stateWait.enabled				= false;
		m_stateBetting.enabled			= false;
		m_statePlay.enabled				= false;
		m_stateResult.enabled			= false;
		m_iStu							= 0;
	}
	
	/// <summary>
	/// Both money handlers pass only the delta addMoney to the top bar and ignore the total.
	/// </summary>
	public void onMoneyAdded( int money, int addMoney )
	{
		GlobalResource.TopBar.AddMoney( addMoney );
	}

	public void onLiveMoneyAdded( int money, int addMoney )
	{
		GlobalResource.TopBar.AddMoney( addMoney );
	}
	
	//--------------------------------------------------------------------------------
	//	internal used variable
	//--------------------------------------------------------------------------------
	private enum			RecvCmd{ NONE = 0, JOIN_LOBBY_COMPLETE, JOIN_ROOM, BETTING,
									STOP_BETTING, SPIN, RESULT }
	
	//--------------------------------------------------------------------------------
}
