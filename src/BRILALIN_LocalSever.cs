using UnityEngine;
using System.Collections.Generic;
using Bralefen.Common;

public class BRILALIN_LocalSever
{
	private iG_cmdSender		m_cmdSender;
	private uint				m_uiRoundNo			= 1;
	/// <summary>
	/// Stop betting fires BETTING_TIME+1 = 4 s after betting starts and drawing fires at
	/// BETTING_TIME+3 = 6 s, so the drawing always follows the stop.
	/// </summary>
	private const int			BETTING_TIME		= 3;		//押注秒數扣除設置

	#region temp data
	private List<iG23_HistoryItem>	m_vecHistoryItem	= null;
	private List<int>				m_vecOddsList		= null;
	#endregion

	#region ----- [ simpleton ] -----
	private static BRILALIN_LocalSever m_Instance = new BRILALIN_LocalSever();
	public static BRILALIN_LocalSever Instance{
		get{
			return m_Instance;
		}
	}
	#endregion

	#region ----- [ local function ] -----
	public BRILALIN_LocalSever()
	{
		// Built once in the static initializer; this fills fixed history and odds that are sent
		// unchanged every round.
		if( m_Instance == null ) {
			m_cmdSender		= iG_cmdSender.Instance;
			
			//建立歷史記錄
			m_vecHistoryItem			= new List<iG23_HistoryItem>();
			for( int i=0, iMax=10; i < iMax; ++i ) {
				iG23_HistoryItem item 		= new iG23_HistoryItem();
				// Random.Range with ints excludes the top value, hence +1 so that the last enum
				// value can appear.
				item.m_cPrizeType			= (sbyte)Random.Range( (int)BRILALIN_Protocol.EM_PRIZE_TYPE.PRIZE_BLUNDER, (int)BRILALIN_Protocol.EM_PRIZE_TYPE.MAINGAME_BLUNDER+1 );
				item.m_cSymbolPeople		= (sbyte)Random.Range( (int)BRILALIN_Protocol.EM_SYMBOL_PEOPLE.WU_KON,  (int)BRILALIN_Protocol.EM_SYMBOL_PEOPLE.MONK_TANG+1 );
				item.m_cSymbolColor			= (sbyte)Random.Range( (int)BRILALIN_Protocol.EM_SYMBOL_COLOR.RED,  (int)BRILALIN_Protocol.EM_SYMBOL_COLOR.YELLOW+1 );
				// The position is below MAX_HIT_LIGHT_COUNT, so the hit-light index below stays in
				// range.
				item.m_cPosition			= (sbyte)Random.Range( 0, (int)BRILALIN_Protocol.EM_SYMBOL_PEOPLE.MAX_HIT_LIGHT_COUNT);
				item.m_vecHitLight			= new List<sbyte>((int)BRILALIN_Protocol.EM_SYMBOL_PEOPLE.MAX_HIT_LIGHT_COUNT);
				for( int j=0; j<(int)BRILALIN_Protocol.EM_SYMBOL_PEOPLE.MAX_HIT_LIGHT_COUNT; ++j) {
					item.m_vecHitLight.Add( 0 );
				}
				item.m_vecHitLight[item.m_cPosition]= 1;
				item.m_cBaccaratPrize		= (sbyte)Random.Range( (int)BRILALIN_Protocol.EM_BACCARAT_PRIZE.PLAYER, (int)BRILALIN_Protocol.EM_BACCARAT_PRIZE.TIE+1 );
				m_vecHistoryItem.Add(item);
			}
			
			//oddsList
			m_vecOddsList				= new List<int>();
			m_vecOddsList.Add(40);	//有對男孫悟空符號時可中的獎項
			m_vecOddsList.Add(35);
			m_vecOddsList.Add(28);
			m_vecOddsList.Add(20);
			m_vecOddsList.Add(17);
			m_vecOddsList.Add(14);
			m_vecOddsList.Add(11);
			m_vecOddsList.Add(10);
			m_vecOddsList.Add(8);
			m_vecOddsList.Add(7);	//有紅色符號時可中的獎項
			m_vecOddsList.Add(6);
			m_vecOddsList.Add(5);
			m_vecOddsList.Add(8);
			m_vecOddsList.Add(2);		//打敗蜘蛛精時額外獲得
			m_vecOddsList.Add(2);		//打敗四大天王
		}
	}
	#endregion

	#region ----- [ public ] -----
	public void JoinLocalServer()
	{
		Command cmd = new Command( (byte)BRILALIN_Protocol.EM_PROTOCOL.BRILALIN_G2U_JOIN_LOBBY_COMPLETE );
		// Result 0 makes the client read the theme and then request the room.
		cmd.WriteInt32( 0 );
		
		iG23_ThemeInfo themeInfo		= new iG23_ThemeInfo();
		themeInfo.m_iBetTime			= 3;
		themeInfo.m_iMinGate			= 0;
		themeInfo.m_iMaxGate			= 300000;
		themeInfo.m_iMinBet				= 0;
		themeInfo.m_iMaxBet				= 0;
		themeInfo.m_iMainMinBet			= 1;
		themeInfo.m_iMainMaxBet			= 300;
		themeInfo.m_iBaccaratMinBet		= 1;
		themeInfo.m_iBaccaratMaxBet		= 1000;
		themeInfo.m_iMoneyRatio			= 10;
		themeInfo.m_iIdleRound			= 5;
		cmd.WriteObject( themeInfo );

		m_cmdSender.SendToClientCommand( cmd );
	}
	
	public void OnRecvClientCommand( Command cmd )
	{
		switch( cmd.type ) {
		case (uint)BRILALIN_Protocol.EM_PROTOCOL.BRILALIN_U2G_JOIN_ROOM_REQ:
			_showLog("BRILALIN_U2G_JOIN_ROOM_REQ", false);
			
			m_cmdSender.SendToClientCommand( _Send_JoinRoomAck() );
			
			//隔1秒後開始下注
			iG_AfterCall.Instance.call( 1, _waitToSendGameBetting );
			break;
		case (uint)BRILALIN_Protocol.EM_PROTOCOL.BRILALIN_U2G_BET_REQ:
			_showLog("BRILALIN_U2G_BET_REQ", false);
			m_cmdSender.SendToClientCommand( _Send_BetAck(cmd) );
			break;
		case (uint)BRILALIN_Protocol.EM_PROTOCOL.BRILALIN_U2G_GAME_DRAWING_ACK:
			_showLog("BRILALIN_U2G_GAME_DRAWING_ACK", false);
			
			//隔1秒後開始傳送結果
			iG_AfterCall.Instance.call( 1, _waitToSendGameResulting );
			break;
		case (uint)BRILALIN_Protocol.EM_PROTOCOL.BRILALIN_U2G_GAME_RESULTING_ACK:
			_showLog("BRILALIN_U2G_GAME_RESULTING_ACK", false);
			
			//隔5秒傳送下一局開始下注
			iG_AfterCall.Instance.call( 5, _waitToSendGameBetting );
			break;
		}
	}
	#endregion

	#region ----- [ private function ] -----
	private void _waitToSendGameBetting( object data )
	{
		//開始一局新的
		m_uiRoundNo ++;
		m_cmdSender.SendToClientCommand( _Send_GameBetting() );
		
		//隔幾秒後傳送停止下注
		iG_AfterCall.Instance.call( BETTING_TIME+1, _waitToSendStopBetting );
		
		//隔幾秒後傳送開始跑燈
		iG_AfterCall.Instance.call( BETTING_TIME+3, _waitToSendGameDrawing );
	}

	private void _waitToSendStopBetting( object data )
	{
		m_cmdSender.SendToClientCommand( _Send_GameStopBetting() );
	}
	
	private void _waitToSendGameDrawing( object data )
	{
		m_cmdSender.SendToClientCommand( _Send_GameDrawing() );
	}
	
	private void _waitToSendGameResulting( object data )
	{
		m_cmdSender.SendToClientCommand( _Send_GameResulting() );
	}
	
	private Command _Send_JoinRoomAck()
	{
		Command cmd = new Command( (byte)BRILALIN_Protocol.EM_PROTOCOL.BRILALIN_G2U_JOIN_ROOM_ACK );
		cmd.WriteInt8( 0 );
		cmd.WriteUint32( m_uiRoundNo );
		cmd.WriteInt32( 1 );
		cmd.WriteInt32( 1 );
		// These give a background from 0 to 2 and music from 0 to 5.
		cmd.WriteInt8( (sbyte)(Random.Range(0, 65535)%3) );
		cmd.WriteInt8( (sbyte)(Random.Range(0, 65535)%6) );
		cmd.WriteVector<iG23_HistoryItem>( m_vecHistoryItem );
		cmd.WriteVector<int>( m_vecOddsList );
		_showLog("BRILALIN_G2U_JOIN_ROOM_ACK");
		return cmd;
	}
	
	private Command _Send_GameBetting()
	{
		Command cmd = new Command( (byte)BRILALIN_Protocol.EM_PROTOCOL.BRILALIN_G2U_GAME_BETTING );
		cmd.WriteUint32( m_uiRoundNo );
		cmd.WriteVector<iG23_HistoryItem>( m_vecHistoryItem );
		cmd.WriteVector<int>( m_vecOddsList );
		cmd.WriteInt32( Random.Range(0, 65536) );
		_showLog("BRILALIN_G2U_GAME_BETTING");
		return cmd;
	}
	
	private Command _Send_GameStopBetting()
	{
		Command cmd = new Command( (byte)BRILALIN_Protocol.EM_PROTOCOL.BRILALIN_G2U_GAME_STOP_BETTING );
		cmd.WriteUint32( m_uiRoundNo );
		_showLog("BRILALIN_G2U_GAME_STOP_BETTING");
		return cmd;
	}

	private Command _Send_BetAck( Command cmd )
	{
		uint uiRoundNo				= cmd.ReadUint32();
		iG23_BetInfo	betInfo		= cmd.ReadObject<iG23_BetInfo>();
		int iTotalBet				= cmd.ReadInt32();
		sbyte cBetState				= cmd.ReadInt8();
		
		Command resultCmd	= new Command( (byte)BRILALIN_Protocol.EM_PROTOCOL.BRILALIN_G2U_BET_ACK );
		// The ack echoes the server's own round number rather than the one in the request, and its
		// result is always 0 (success).
		resultCmd.WriteUint32( m_uiRoundNo );
		resultCmd.WriteInt8( 0 );
		resultCmd.WriteObject( betInfo );
		resultCmd.WriteInt32( iTotalBet );
		resultCmd.WriteInt8( cBetState );
		_showLog("BRILALIN_G2U_BET_ACK");
		return resultCmd;
	}
	
	private Command _Send_GameDrawing()
	{
		Command cmd = new Command( (byte)BRILALIN_Protocol.EM_PROTOCOL.BRILALIN_G2U_GAME_DRAWING );
		cmd.WriteUint32( m_uiRoundNo );
		iG23_PrizeInfo prize	= new iG23_PrizeInfo();
		// The prize content is fixed for every round; only the seed, background and music change.
		prize.m_iBonusValue		= 42500;
		prize.m_vecEnemySlot	= new List<sbyte>();
		prize.m_vecEnemySlot.Add( (sbyte)BRILALIN_Protocol.EM_ENEMY_TYPE.ENEMY1_54 );
		prize.m_vecEnemySlot.Add( (sbyte)BRILALIN_Protocol.EM_ENEMY_TYPE.ENEMY3_48 );
		prize.m_vecPrizeItemList = new List<iG23_PrizeItem>();
		iG23_PrizeItem item;
		item							= new iG23_PrizeItem();
		item.m_cPrizePosition			= (sbyte)BRILALIN_Protocol.EM_LIGHT_POSITION.RED_48;
		item.m_cSymbolPeople			= (sbyte)BRILALIN_Protocol.EM_SYMBOL_PEOPLE.PIG_ZHU;
		item.m_cSymbolColor				= (sbyte)BRILALIN_Protocol.EM_SYMBOL_COLOR.YELLOW;
		item.m_iOdds					= 8;
		prize.m_vecPrizeItemList.Add( item );
		item							= new iG23_PrizeItem();
		item.m_cPrizePosition			= (sbyte)BRILALIN_Protocol.EM_LIGHT_POSITION.RED_108;
		item.m_cSymbolPeople			= (sbyte)BRILALIN_Protocol.EM_SYMBOL_PEOPLE.PIG_ZHU;
		item.m_cSymbolColor				= (sbyte)BRILALIN_Protocol.EM_SYMBOL_COLOR.GREEN;
		item.m_iOdds					= 10;
		prize.m_vecPrizeItemList.Add( item );
		prize.m_cPrizeType				= (sbyte)BRILALIN_Protocol.EM_PRIZE_TYPE.TARNSFORM;
		prize.m_cBaccaratPrize			= (sbyte)BRILALIN_Protocol.EM_BACCARAT_PRIZE.PLAYER;
		prize.m_cBaccaratOdds			= (sbyte)BRILALIN_Protocol.EM_BACCARAT_ODDS.BANKER_TIE;
		prize.m_cFight					= (sbyte)BRILALIN_Protocol.EM_FIGHT_TYPE.FAIL_4;
		
		cmd.WriteObject( prize );
		
		cmd.WriteInt32( Random.Range(0, 65536) );
		cmd.WriteInt8(  (sbyte)Random.Range( (int)BRILALIN_Protocol.EM_BACKGROUND_TYPE.MOUNTAIN,	(int)BRILALIN_Protocol.EM_BACKGROUND_TYPE.SPIDER+1) );
		cmd.WriteInt8(  (sbyte)Random.Range( (int)BRILALIN_Protocol.EM_BACKGROUND_MUSIC.C1, 		(int)BRILALIN_Protocol.EM_BACKGROUND_MUSIC.F3+1) );
		_showLog("BRILALIN_G2U_GAME_DRAWING");
		return cmd;
	}
	
	private Command _Send_GameResulting()
	{
		Command cmd = new Command( (byte)BRILALIN_Protocol.EM_PROTOCOL.BRILALIN_G2U_GAME_RESULTING );
		cmd.WriteUint32( m_uiRoundNo );
		// All four win totals are zero: total, main, baccarat and bonus, in the order the client
		// reads them.
		cmd.WriteInt32( 0 );
		cmd.WriteInt32( 0 );
		cmd.WriteInt32( 0 );
		cmd.WriteInt32( 0 );
		_showLog("BRILALIN_G2U_GAME_RESULTING");
		return cmd;
	}

	private void _showLog( string msg, bool bRes=true )
	{
		// bRes true logs an outgoing packet and false logs an incoming one.
		if( bRes )
			Debug.LogWarning("◇ send "+msg);
		else
			Debug.LogWarning("◆ recv "+msg);
	}
	#endregion
}
