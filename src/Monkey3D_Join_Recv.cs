using UnityEngine;
using Bralefen.Common;

/// <summary>
/// Singleton that decodes the server-to-client game packets of Monkey3D in protocol order, stores
/// them in Monkey3D_GameData and fires the matching callbacks so the stages can move on.
/// Monkey3D_MainGame.OnCommand has already checked the order of the packets.
/// </summary>
public class Monkey3D_Join_Recv
{
	public delegate void dgCallback();
	/// <summary>
	/// bSucess is result 0, bReBet is result 5 and bGsNotRecvBet is result 7.
	/// </summary>
	public delegate void dgBetCb( bool bSucess, bool bReBet, bool bGsNotRecvBet );

	public dgCallback		dgJoinLobbyComplete;
	public dgCallback		dgJoinRoomAck;
	public dgCallback		dgBetting;
	public dgCallback		dgStopBetting;
	public dgCallback		dgDrawing;
	public dgCallback		dgResulting;
	public dgCallback		dgSkipToDrawing;		// stop-betting while still waiting: show the spin
	public dgCallback		dgNotRecvBetting;		// a round packet while waiting: show the wait screen
	public dgBetCb			dgBetAck;

	private static Monkey3D_Join_Recv m_Instance = new Monkey3D_Join_Recv();
	public static Monkey3D_Join_Recv Instance
	{
		get { return m_Instance; }
	}

	private Monkey3D_GameData GameData
	{
		get { return Monkey3D_GameData.Instance; }
	}

	private int stu
	{
		get { return Monkey3D_MainGame.Instance.stu; }
	}

	public void Recv_JoinLobbyComplete( Command data )
	{
		// The theme follows only a result of 0; on any other value nothing is read and no room
		// join is sent.
		int iResult = data.ReadInt32();
		if( iResult == 0 )
		{
			GameData.m_ThemeSetting = data.ReadObject<iG04_ThemeInfo>();

			if( dgJoinLobbyComplete != null )
				dgJoinLobbyComplete();
			trace( "█ Recv_JOIN_LOBBY_COMPLETE -- " + GameData.m_ThemeSetting.toString() );

			Monkey3D_Join_Send.Instance.init();
			Monkey3D_Join_Send.Instance.Send_Join_Room();
		}
	}

	public void Recv_JoinRoomAck( Command data )
	{
		int cResult = data.ReadInt8();
		trace( "█ Recv_JOIN_ROOM_ACK = " + cResult );
		if( cResult == 0 )
		{
			GameData.m_uiRoundNo		= data.ReadUint32();
			GameData.m_iRoomID			= data.ReadInt32();
			GameData.m_iMachineID		= data.ReadInt32();
			GameData.m_cBackGround		= data.ReadInt8();
			GameData.m_cBackMusic		= data.ReadInt8();
			GameData.m_vecHistoryItem	= data.ReadVector<iG04_HistoryItem>();
			GameData.m_vecOddsList		= data.ReadVector<int>();

			if( dgJoinRoomAck != null )
				dgJoinRoomAck();
			trace( "局號 = " + GameData.m_uiRoundNo + "\n房間ID = " + GameData.m_iRoomID +
				"\n機台ID = " + GameData.m_iMachineID + "\n主遊戲的odds = " + iG_ArrayToString.toString( GameData.m_vecOddsList ), false );
		}
		else
		{
			TopViewModel.Instance().ShowMessageUI( TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm,
				System.Enum.GetName( typeof( Monkey3D_Protocol.EM_PLAYER_JOINROOM_ERROR ), cResult ),
				Monkey3D.Monkey3D_Client.Instance.OnReturnSelectGame );
		}
	}

	public void Recv_GameBetting( Command data )
	{
		// Only the wait stage, or a result stage that waits for betting, takes the new round; the
		// round flags are reset only here.
		if( stu == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_WAIT ||
			( stu == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_RESULT &&
			  Monkey3D_MainGame.Instance.m_stateResult.m_sStu == Mk3D_StateResult.State.WAIT_RECV_BETTING ) )
		{
			GameData.m_bWaitNextRound	= false;
			GameData.m_bRecvBetErr		= false;
			GameData.m_bFinalBetErr		= false;
		}
		else
		{
			GameData.m_bWaitNextRound	= true;
		}

		if( GameData.m_bWaitNextRound )
		{
			// The client still answers with an empty final bet, so the server does not wait for it.
			_sendLogMsg( "Recv_GAME_BETTING but waitNextRound" );
			Monkey3D_Join_Send.Instance.Send_Bet( new iG04_BetInfo(), 0, 1 );
		}
		else
		{
			GameData.m_uiRoundNo		= data.ReadUint32();
			GameData.m_vecHistoryItem	= data.ReadVector<iG04_HistoryItem>();
			GameData.m_vecOddsList		= data.ReadVector<int>();
			GameData.m_iRandomSeed		= data.ReadInt32();
			trace( "█ Recv_GAME_BETTING 開始押注\n局號 = " + GameData.m_uiRoundNo +
				"\n主遊戲的odds = " + iG_ArrayToString.toString( GameData.m_vecOddsList ) );
		}

		if( dgBetting != null )
			dgBetting();
	}

	public void Recv_BetAck( Command data )
	{
		if( stu == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_WAIT && dgNotRecvBetting != null )
			dgNotRecvBetting();

		if( !_chkRoundNo( data.ReadUint32(), "MONKEY_G2U_BET_ACK" ) || GameData.m_bRecvBetErr )
			return;

		int iResult				= data.ReadUint8();
		GameData.m_betInfo		= data.ReadObject<iG04_BetInfo>();
		GameData.m_iTotalBet	= data.ReadInt32();
		GameData.m_cBetState	= data.ReadInt8();

		bool bSuccess		= iResult == (int)Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_SUCCESS;
		bool bReBet			= iResult == (int)Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_NO_BET;
		bool bGsNotRecvBet	= iResult == (int)Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_NO_RECIEVE_BET;
		// An unknown result drops the later acks of this round; every failure but a rebet is final.
		if( !bSuccess && !bReBet && !bGsNotRecvBet )
			GameData.m_bRecvBetErr	= true;
		if( !bSuccess && !bReBet )
			GameData.m_bFinalBetErr	= true;

		if( dgBetAck != null )
			dgBetAck( bSuccess, bReBet, bGsNotRecvBet );
		trace( "█ MONKEY_G2U_BET_ACK 押注結果 = " + iResult + GameData.m_betInfo.toString() + "\n總押注 = " + GameData.m_iTotalBet );
	}

	public void Recv_StopBetting( Command data )
	{
		if( !_chkRoundNo( data.ReadUint32(), "MONKEY_G2U_GAME_STOP_BETTING" ) )
			return;

		if( stu == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_BETTING )
		{
			if( dgStopBetting != null )
				dgStopBetting();
		}
		else if( stu == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_WAIT )
		{
			// Still waiting but in this round: betting is over, so the spin is shown straight away.
			if( !GameData.m_bWaitNextRound )
			{
				if( dgStopBetting != null )
					dgStopBetting();
				if( dgSkipToDrawing != null )
					dgSkipToDrawing();
			}
			else if( dgNotRecvBetting != null )
				dgNotRecvBetting();
		}
		else
		{
			_sendLogMsg( "Recv_GAME_STOP_BETTING , " + stu );
			GameData.m_bWaitNextRound = true;
		}
		trace( "█ MONKEY_G2U_GAME_STOP_BETTING 停止押注" );
	}

	public void Recv_Drawing( Command data )
	{
		// Every field is read before the round check, so the packet is consumed on both paths.
		uint			uiRoundNo	= data.ReadUint32();
		iG04_PrizeInfo	prizeInfo	= data.ReadObject<iG04_PrizeInfo>();
		int				iSeed		= data.ReadInt32();
		sbyte			cBackGround	= data.ReadInt8();
		sbyte			cBackMusic	= data.ReadInt8();

		if( !_chkRoundNo( uiRoundNo, "MONKEY_G2U_GAME_DRAWING" ) )
		{
			Monkey3D_Join_Send.Instance.Send_Drawing_Ack();
			return;
		}
		GameData.m_prizeInfo	= prizeInfo;
		GameData.m_iRandomSeed	= iSeed;
		GameData.m_cBackGround	= cBackGround;
		GameData.m_cBackMusic	= cBackMusic;

		if( stu == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_BETTING && !GameData.m_bWaitNextRound )
		{
			if( dgDrawing != null )
				dgDrawing();
		}
		else
		{
			if( stu == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_WAIT )
			{
				if( dgNotRecvBetting != null )
					dgNotRecvBetting();
			}
			else
			{
				_sendLogMsg( "Recv_GAME_DRAWING, " + stu );
				GameData.m_bWaitNextRound = true;
			}
			Monkey3D_Join_Send.Instance.Send_Drawing_Ack();
		}
		trace( "█ MONKEY_G2U_GAME_DRAWING 開獎" + GameData.m_prizeInfo.toString() );
	}

	public void Recv_Resulting( Command data )
	{
		if( !_chkRoundNo( data.ReadUint32(), "MONKEY_G2U_GAME_RESULTING" ) )
			return;
		GameData.m_iTotalWin	= data.ReadInt32();
		GameData.m_iMainWin		= data.ReadInt32();
		GameData.m_iBaccaratWin	= data.ReadInt32();
		GameData.m_iBonusWin	= data.ReadInt32();

		// The play stage sends the resulting ack itself once the result has been shown; any other
		// stage acks at once.
		if( stu == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_PLAY )
		{
			if( dgResulting != null )
				dgResulting();
		}
		else
		{
			if( stu == (int)Monkey3D_Protocol.EM_GAME_STATE.GAME_STATE_WAIT )
			{
				if( dgNotRecvBetting != null )
					dgNotRecvBetting();
			}
			else
			{
				_sendLogMsg( "Recv_GAME_RESULTING, " + stu );
				GameData.m_bWaitNextRound = true;
			}
			Monkey3D_Join_Send.Instance.Send_Resulting_Ack();
		}
		trace( "█ MONKEY_G2U_GAME_RESULTING 結算\n總贏分 = " + GameData.m_iTotalWin );
	}

	/// <summary>
	/// False when the packet belongs to another round; the error is logged to the server once per
	/// round.
	/// </summary>
	private bool _chkRoundNo( uint recvRoundNo, string recvType )
	{
		uint uiRoundNo = GameData.m_uiRoundNo;
		if( uiRoundNo == recvRoundNo )
			return true;
		trace( "██ " + recvType + " roundNo err: recv = " + recvRoundNo + " now = " + uiRoundNo, true, DebugConsole.MessageType.WARNING );
		if( GameData.m_iRoundNoErr != uiRoundNo )
		{
			GameData.m_iRoundNoErr = uiRoundNo;
			_sendLogMsg( "RoundNo Err! nowNo = " + uiRoundNo + ", recvNo = " + recvRoundNo + ", state = " +
				System.Enum.GetName( typeof( Monkey3D_Protocol.EM_GAME_STATE ), stu ) );
		}
		return false;
	}

	private void _sendLogMsg( string sz )
	{
		Monkey3D_Join_Send.Instance.Send_Client_Log( sz );
	}

	private void trace( string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.INPUT )
	{
		DebugConsole.Log( ( bShowTime ? System.DateTime.Now + " " : string.Empty ) + msg, msgType );
	}
}
