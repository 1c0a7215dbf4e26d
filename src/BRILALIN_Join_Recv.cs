/*
 * Reads each server packet's fields in wire order into the shared BRILALIN_GameData, then uses the
 * round number and BRILALIN_MainGame's current stu to choose between firing a UI delegate and only
 * acknowledging the packet. GameData.m_bWaitNextRound ties the handlers together. Stop betting,
 * drawing and resulting set it when the local state is out of step, and only Recv_GameBetting
 * clears it, so a client that fell behind sits out the rest of that round. Out-of-step cases are
 * reported through BRILALIN_Join_Send's client log, and lobby completion chains straight into the
 * room request.
 */
using UnityEngine;
using Bralefen.Common;

/// <summary>
/// Singleton that decodes server-to-client game packets in protocol order, updates BRILALIN_GameData and
/// fires the matching callbacks so the UI can move between phases.
/// </summary>
public class BRILALIN_Join_Recv
{
	public dgCallback		dgJoinLobbyComplete;	//BRILALIN_G2U_JOIN_LOBBY_COMPLETE
	public dgCallback		dgJoinRoomAck;			//BRILALIN_G2U_JOIN_ROOM_ACK
	public dgCallback		dgBetting;				//BRILALIN_G2U_GAME_BETTING
	public dgCallback		dgStopBetting;			//BRILALIN_G2U_GAME_STOP_BETTING
	public dgCallback		dgDrawing;				//BRILALIN_G2U_GAME_DRAWING
	public dgCallback		dgResulting;			//BRILALIN_G2U_GAME_RESULTING
	/// <summary>
	/// Fired by Recv_StopBetting right after dgBetting when stop betting arrives in IDLE and the
	/// client is not waiting, so the UI jumps from betting to drawing.
	/// </summary>
	public dgCallback		dgSkipToDrawing;
	/// <summary>
	/// Fired at the start of bet ack, stop betting, drawing and resulting whenever stu is still
	/// IDLE, before the round number is checked.
	/// </summary>
	public dgCallback		dgNotRecvBetting;
	public dgBetCb			dgBetAck;				//BRILALIN_G2U_BET_ACK

	private BRILALIN_GameData	GameData;
	private readonly string DEF_ROUNDNO_PREFIX	= "Round No. ";

	public delegate void dgCallback ();
	/// <summary>
	/// At most one flag is true: code 0 sets bSucess, 5 sets bReBet, 7 sets bGsNotRecvBet, and any
	/// other code leaves all three false.
	/// </summary>
	public delegate void dgBetCb (bool bSucess,bool bReBet,bool bGsNotRecvBet);
	
	/// <summary>
	/// simpleton 
	/// </summary>
	private static BRILALIN_Join_Recv m_Instance = new BRILALIN_Join_Recv();
	public static BRILALIN_Join_Recv Instance{
		get{
			return m_Instance;
		}
	}
	
	#region ----- [ local function ] -----
	public BRILALIN_Join_Recv()
	{
		// The static initializer runs this constructor while m_Instance is still null, so that
		// instance picks up GameData; an instance built later with new leaves GameData null.
		if( m_Instance == null ) {
			GameData = BRILALIN_GameData.Instance;
		}
	}
	#endregion

	#region ----- [ recv function ] -----
	//BRILALIN_G2U_JOIN_LOBBY_COMPLETE
	public void Recv_JoinLobbyComplete ( Command data )
	{
		int iResult = data.ReadInt32();
		// Any non-zero result is ignored: the theme is not read and no room request is sent.
		if( iResult == 0 ) {
			GameData.m_ThemeSetting	= data.ReadObject<iG23_ThemeInfo>();
			
			if( dgJoinLobbyComplete != null )
				dgJoinLobbyComplete();

			trace ("█ Recv_JOIN_LOBBY_COMPLETE -- " + GameData.m_ThemeSetting.toString() );
			
			// init registers the client send and local-server receive functions with iG_cmdSender,
			// so it comes before the join-room request goes out.
			BRILALIN_Join_Send.Instance.init();
			BRILALIN_Join_Send.Instance.Send_Join_Room();
		}
	}
	
	//BRILALIN_G2U_JOIN_ROOM_ACK
	public void Recv_JoinRoomAck( Command data )
	{
		// A signed byte. 0 is success, and any other value is looked up by name in
		// EM_PLAYER_JOINROOM_ERROR for the message text.
		int cResult = data.ReadInt8();
		trace ("█ Recv_JOIN_ROOM_ACK = "+cResult);
		
		if( cResult == 0 ) {
			// These reads must follow the ack layout exactly: round, room, machine, background,
			// music, history, odds.
			GameData.m_uiRoundNo		= data.ReadUint32();
			GameData.m_iRoomID			= data.ReadInt32();
			GameData.m_iMachineID		= data.ReadInt32();
			GameData.m_cBackGround		= data.ReadInt8();
			GameData.m_cBackMusic		= data.ReadInt8();
			GameData.m_vecHistoryItem	= data.ReadVector<iG23_HistoryItem>();
			GameData.m_vecOddsList		= data.ReadVector<int>();
			
			if( dgJoinRoomAck != null )
				dgJoinRoomAck();

			BRILALIN_GlobalResource.Instance.m_txtRoundNo.text = DEF_ROUNDNO_PREFIX+GameData.m_uiRoundNo;
			string szHistoryList = string.Empty;			//歷史
			// Separators go only between items, so three items give "A, B, C" with no trailing
			// comma.
			for( int i=0, iMax=GameData.m_vecHistoryItem.Count; i < iMax; ++i) {
				szHistoryList += GameData.m_vecHistoryItem[i].toString();
				if(i < iMax-1)
					szHistoryList += ", ";
			}
			
			trace ("局號 = " + GameData.m_uiRoundNo +
					"\n房間ID = " + GameData.m_iRoomID + 
					"\n機台ID = " + GameData.m_iMachineID +
					"\n背景ID = " + GameData.m_cBackGround +
					"\n背景音樂ID = " + GameData.m_cBackMusic +
					"\n歷史記錄 = " + szHistoryList +
					"\n主遊戲的odds = " + iG_ArrayToString.toString( GameData.m_vecOddsList ),
					false
				);
		}
		else {
			// A critical, confirm-only dialog whose button takes the player back to game
			// selection.
			TopViewModel.Instance().ShowMessageUI(
				TopViewModel.MessageUI_Priority.Critical,
				TopViewModel.MessageUI_BtnType.OnlyConfirm,
				System.Enum.GetName( typeof(BRILALIN_Protocol.EM_PLAYER_JOINROOM_ERROR), cResult ),
				BRILALIN.BRILALIN_Client.Instance.OnReturnSelectGame
			);
		}
	}
	
	//BRILALIN_G2U_GAME_BETTING
	public void Recv_GameBetting( Command data )
	{
		//有可能是震荡启封后刚刚从断线中恢复，但却只有重CB收
		//例如:原本我在押注阶段,启封后补接受的开始押注封包会正常处理
		//但如果发现于启封前我就收到该封包,代表可能是因为网络掉线重连时间过长,伺服器重新传送押注封包
		//但对于本机现在处在非押注阶段,而不能真正的开始处理押注
		//所以设定在押注阶段开始时我们在来对押注资讯做初始化与更新
		switch (BRILALIN_MainGame.Instance.stu) {
		// Betting starts locally only from IDLE, or from RESULT in its WAIT_RECV_BETTING
		// sub-state. Those paths also clear the previous round's bet error flags.
		case (int)GameStu.IDLE:
			GameData.m_bWaitNextRound	= false;
			GameData.m_bRecvBetErr		= false;
			GameData.m_bFinalBetErr		= false;
			break;
		case (int)GameStu.RESULT:
			if(BRILALIN_MainGame.Instance.m_stateResult.m_sStu == BRILALIN_StateResult.State.WAIT_RECV_BETTING) {
				GameData.m_bWaitNextRound	= false;
				GameData.m_bRecvBetErr		= false;
				GameData.m_bFinalBetErr		= false;
			}
			else {
				// Any other RESULT sub-state, or any other stu, means the previous round is still
				// on screen, so the client sits this round out.
				GameData.m_bWaitNextRound	= true;
			}
			break;
		default:
			GameData.m_bWaitNextRound	= true;
			break;
		}
		// Fires on every path, before the payload is read.
		if( dgBetting != null )
			dgBetting();
		
		// When waiting, the payload is left unread and an empty bet with total 0 and cBetState 1
		// is sent; Send_Bet labels a non-zero state as the final bet.
		if( GameData.m_bWaitNextRound ) {
			_sendLogMsg("Recv_GAME_BETTING but waitNextRound");
			BRILALIN_Join_Send.Instance.Send_Bet( new iG23_BetInfo(), 0, 1 );
		}
		else {
			GameData.m_uiRoundNo		= data.ReadUint32();
			GameData.m_vecHistoryItem	= data.ReadVector<iG23_HistoryItem>();
			GameData.m_vecOddsList		= data.ReadVector<int>();
			GameData.setRandomSeed( data.ReadInt32() );

			BRILALIN_GlobalResource.Instance.m_txtRoundNo.text = DEF_ROUNDNO_PREFIX+GameData.m_uiRoundNo;
			string szHistoryList = string.Empty;			//歷史
			for( int i=0, iMax=GameData.m_vecHistoryItem.Count; i < iMax; ++i) {
				szHistoryList += GameData.m_vecHistoryItem[i].toString();
				if(i < iMax-1)
					szHistoryList += ", ";
			}
			trace (	"█ Recv_GAME_BETTING 開始押注" +
					"\n局號 = " + GameData.m_uiRoundNo +
					"\n歷史記錄 = " + szHistoryList +
					"\n主遊戲的odds = " + iG_ArrayToString.toString( GameData.m_vecOddsList ) +
					"\n視效表現同步亂數 = " + GameData.m_iRandomSeed
				);
		}
	}
	
	//BRILALIN_G2U_BET_ACK
	public void Recv_BetAck ( Command data )
	{
		if( BRILALIN_MainGame.Instance.stu == (int)GameStu.IDLE ) {
			if( dgNotRecvBetting != null )
				dgNotRecvBetting();
		}

		// The round number is read first; on a mismatch the rest of the packet stays unread.
		uint uiRoundNo = data.ReadUint32();
		if( !_chkRoundNo( uiRoundNo, "BRILALIN_G2U_BET_ACK" ) ) {
			return;
		}

		// Once an unrecognised result code has set m_bRecvBetErr, later acks are dropped until
		// Recv_GameBetting clears the flag.
		if( GameData.m_bRecvBetErr ) {
			return;
		}

		int iResult = data.ReadUint8();
		GameData.m_betInfo = data.ReadObject<iG23_BetInfo>();
		GameData.m_iTotalBet = data.ReadInt32();
		GameData.m_cBetState = data.ReadInt8();

		bool bSuccess	= false;
		bool bReBet		= false;
		bool bGsNotRecvBet		= false;
		// Example: code 7 sets bGsNotRecvBet and m_bFinalBetErr but leaves m_bRecvBetErr false.
		// Code 3 leaves all three locals false and sets both error flags.
		switch( iResult ) {
		//下注成功
		case 0:
			bSuccess = true;
			break;
		//伺服器收到的RoundNo跟我們現在的不一樣
		case 5:
			bReBet = true;
			break;
		case 7:
			bGsNotRecvBet = true;
			break;
		default:
			GameData.m_bRecvBetErr = true;
			break;
		}
		// m_bFinalBetErr is set for every code except 0 and 5.
		if(!bSuccess && !bReBet) {
			GameData.m_bFinalBetErr	= true;
		}
		
		if( dgBetAck != null )
			dgBetAck( bSuccess, bReBet, bGsNotRecvBet );
		
		trace (	"█ BRILALIN_G2U_BET_ACK 押注結果" +
				"\n局號 = " + GameData.m_uiRoundNo +
				"\n下注結果 = " + iResult +
				"\n押注情形 = " + GameData.m_betInfo.toString() +
				"\n總押注 = " + GameData.m_iTotalBet +
				"\n押注時機 = " + GameData.m_cBetState
			);
	}
	
	//BRILALIN_G2U_GAME_STOP_BETTING
	public void Recv_StopBetting ( Command data )
	{
		if( BRILALIN_MainGame.Instance.stu == (int)GameStu.IDLE ) {
			if( dgNotRecvBetting != null )
				dgNotRecvBetting();
		}
		
		uint uiRoundNo = data.ReadUint32();
		if( !_chkRoundNo( uiRoundNo, "BRILALIN_G2U_GAME_STOP_BETTING" ) ) {
			return;
		}
		if( BRILALIN_MainGame.Instance.stu == (int)GameStu.BETTING ) {
			if( dgStopBetting != null )
				dgStopBetting();
		}
		else if( BRILALIN_MainGame.Instance.stu == (int)GameStu.IDLE ) {
			// In IDLE and not waiting, the client replays the betting start and then skips
			// straight to drawing. In IDLE while waiting, nothing fires.
			if( !GameData.m_bWaitNextRound ) {
				_sendLogMsg("No bet state to show Spin");
				
				if( dgBetting != null )
					dgBetting();
				if( dgSkipToDrawing != null )
					dgSkipToDrawing();
			}
		}
		else if( BRILALIN_MainGame.Instance.stu != (int)GameStu.IDLE ) {
			// Reached for any stu other than BETTING and IDLE. The state is logged and the client
			// waits for the next round.
			BRILALIN_Join_Send.Instance.Send_Client_Log("Recv_GAME_STOP_BETTING , "+BRILALIN_MainGame.Instance.stu);
			GameData.m_bWaitNextRound = true;
		}
		trace ("█ BRILALIN_G2U_GAME_STOP_BETTING 停止押注");
	}

	//BRILALIN_G2U_GAME_DRAWING
	public void Recv_Drawing ( Command data )
	{
		if( BRILALIN_MainGame.Instance.stu == (int)GameStu.IDLE ) {
			if( dgNotRecvBetting != null )
				dgNotRecvBetting();
		}

		// All fields are read before the round check, so the whole packet is consumed on both
		// paths.
		uint 			uiRoundNo		= data.ReadUint32();
		iG23_PrizeInfo	prizeInfo		= data.ReadObject<iG23_PrizeInfo>();
		int				iRandomSeed		= data.ReadInt32();
		int				cBackGround		= data.ReadInt8();
		int				cBackMusic		= data.ReadInt8();

		// On a mismatch the prize is not stored, and the drawing is acknowledged with the client's
		// own round number.
		if( !_chkRoundNo( uiRoundNo, "BRILALIN_G2U_GAME_DRAWING" ) ) {
			GameData.m_cBackGround		= cBackGround;
			GameData.m_iRandomSeed		= cBackMusic;
			BRILALIN_Join_Send.Instance.Send_Drawing_Ack();
			return;
		}

		GameData.m_prizeInfo 		= prizeInfo;
		GameData.setRandomSeed( iRandomSeed );
		GameData.setBackGround( cBackGround );
		GameData.setBackMusic( cBackMusic );

		// The drawing plays from BETTING, or from IDLE when not waiting. Otherwise the client acks
		// at once, and any non-IDLE state also logs and waits.
		if( BRILALIN_MainGame.Instance.stu == (int)GameStu.BETTING ) {
			if( dgDrawing != null )
				dgDrawing();
		}
		else if( BRILALIN_MainGame.Instance.stu == (int)GameStu.IDLE && !GameData.m_bWaitNextRound ) {
			if( dgDrawing != null )
				dgDrawing();
		}
		else {
			if( BRILALIN_MainGame.Instance.stu != (int)GameStu.IDLE ) {
				BRILALIN_Join_Send.Instance.Send_Client_Log("Recv_GAME_DRAWING, "+BRILALIN_MainGame.Instance.stu);
				GameData.m_bWaitNextRound = true;
			}
			BRILALIN_Join_Send.Instance.Send_Drawing_Ack();
		}
		trace (	"█ BRILALIN_G2U_GAME_DRAWING 開獎(開始跑燈)" +
				"\n局號 = " + GameData.m_uiRoundNo +
				"\n開獎資訊 = " + GameData.m_prizeInfo.toString() +
				"\n視效表現同步亂數 = " + GameData.m_iRandomSeed + 
				"\n背景ID = " + GameData.m_cBackGround +
				"\n背景音樂ID = " + GameData.m_cBackMusic
			);
	}
	
	//BRILALIN_G2U_GAME_RESULTING
	public void Recv_Resulting ( Command data )
	{
		if( BRILALIN_MainGame.Instance.stu == (int)GameStu.IDLE ) {
			if( dgNotRecvBetting != null )
				dgNotRecvBetting();
		}

		uint uiRoundNo = data.ReadUint32();
		if( !_chkRoundNo( uiRoundNo, "BRILALIN_G2U_GAME_RESULTING" ) ) {
			return;
		}
		// The four wins are read in order: total, main, baccarat, bonus.
		GameData.m_iTotalWin	= data.ReadInt32();
		GameData.m_iMainWin		= data.ReadInt32();
		GameData.m_iBaccaratWin	= data.ReadInt32();
		GameData.m_iBonusWin	= data.ReadInt32();

		// WAIT_RESULTING is the normal path. BETTING still fires dgResulting but also logs, waits
		// and acks. Other non-IDLE states log, wait and ack. IDLE only acks.
		if( BRILALIN_MainGame.Instance.stu == (int)GameStu.WAIT_RESULTING ) {
			if( dgResulting != null )
				dgResulting();
		}
		else {
			if( BRILALIN_MainGame.Instance.stu != (int)GameStu.IDLE ) {
				if( BRILALIN_MainGame.Instance.stu == (int)GameStu.BETTING ) {
					if( dgResulting != null )
						dgResulting();
				}
				BRILALIN_Join_Send.Instance.Send_Client_Log("Recv_GAME_RESULTING, "+BRILALIN_MainGame.Instance.stu);
				GameData.m_bWaitNextRound = true;
			}
			BRILALIN_Join_Send.Instance.Send_Resulting_Ack();
		}
		trace (	"█ BRILALIN_G2U_GAME_RESULTING 得獎結果(結算)" +
				"\n局號 = " + GameData.m_uiRoundNo +
				"\n總贏分 = " + GameData.m_iTotalWin +
				"\n主遊戲贏分 = " + GameData.m_iMainWin +
				"\n百家樂贏分 = " + GameData.m_iBaccaratWin +
				"\n彩金贏分 = " + GameData.m_iBonusWin
			);
	}
	#endregion
	
	#region ----- [ 私有方法 ] -----
	private bool _chkRoundNo( uint recvRoundNo, string recvType )
	{
		// Every mismatch logs a warning. The server log is skipped only when
		// GameData.m_iRoundNoErr equals the current round number.
		uint uiGameRoundNo = GameData.m_uiRoundNo;
		if( uiGameRoundNo != recvRoundNo ) {
			trace ("██ " + recvType + " uiRoundNo ErrrecvRoundNo = "+recvRoundNo+" now uiRoundNo = "+uiGameRoundNo, true, DebugConsole.MessageType.WARNING);
			if( GameData.m_iRoundNoErr != uiGameRoundNo ) {
				_sendLogMsg("RoundNo Err! nowNo = "+uiGameRoundNo+", recvNo = "+recvRoundNo+", state = "+System.Enum.GetName( typeof( BRILALIN_Protocol.EM_GAME_STATE ), BRILALIN_MainGame.Instance.stu ));
			}
			return false;
		}
		return true;
	}

	private void _sendLogMsg( string sz ) {
		BRILALIN_Join_Send.Instance.Send_Client_Log(sz);
	}

	private void trace( string msg, bool bShowTime=true, DebugConsole.MessageType msgType= DebugConsole.MessageType.INPUT)
	{
		// With bShowTime, the local date and time plus a space come before the message.
		string szOut = ((bShowTime)? System.DateTime.Now+" ": string.Empty) + msg;
		DebugConsole.Log( szOut, msgType);
	}
	#endregion
}
