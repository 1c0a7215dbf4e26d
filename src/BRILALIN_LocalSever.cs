using UnityEngine;
using System.Collections.Generic;
using Bralefen.Common;

/// <summary>
/// The project's offline BRILALIN server, answered through iG_cmdSender in the layouts
/// BRILALIN_Join_Recv reads. It keeps the player's balance (which BRILALIN_Client reads through
/// BRILALIN_LocalUserClient), checks and takes the bets the client sends, draws the lights, the
/// two enemy slots and the baccarat hand, pays the bets from its odds table and runs the round
/// loop: betting, stop betting, drawing (after the client's final bet), resulting (after the
/// drawing ack), next betting (after the resulting ack).
/// </summary>
public class BRILALIN_LocalSever
{
	private iG_cmdSender		m_cmdSender;
	private uint				m_uiRoundNo			= 1;
	/// <summary>
	/// Stop betting fires BETTING_TIME+1 = 4 s after betting starts. The drawing follows the
	/// client's final bet, 2 s after the stop at the earliest.
	/// </summary>
	private const int			BETTING_TIME		= 3;		//押注秒數扣除設置
	private const float			DRAWING_DELAY		= 2f;		// stop betting -> drawing
	private const float			FINAL_BET_WAIT		= 20f;		// stop betting -> drawing without a final bet
	/// <summary>The local balance in cents: 10000 credits at the theme's ratio of 10.</summary>
	private const int			DEF_LOCAL_MONEY		= 100000;
	private const int			DEF_HISTORY_COUNT	= 10;
	private const int			DEF_LIGHT_COUNT		= 24;		// 瑪莉燈數 (南天門, 水濂洞 not counted)
	private const int			DEF_BET_ID_COUNT	= 15;

	#region temp data
	private List<iG23_HistoryItem>	m_vecHistoryItem	= null;
	private List<int>				m_vecOddsList		= null;
	#endregion

	private iG23_ThemeInfo			m_theme;
	private int						m_iMoney;
	private List<int>				m_vecBet			= new List<int>();	// this round's accepted bets (credit)
	private bool					m_bBetOpen;			// from betting until the drawing
	private bool					m_bRecvFinalBet;
	private bool					m_bStopped;
	private int						m_iDrawRound		= -1;	// the round a drawing is scheduled for
	private iG23_PrizeInfo			m_prize;

	#region ----- [ simpleton ] -----
	private static BRILALIN_LocalSever m_Instance = new BRILALIN_LocalSever();
	public static BRILALIN_LocalSever Instance{
		get{
			return m_Instance;
		}
	}
	#endregion

	/// <summary>The player's balance in cents, which BRILALIN_LocalUserClient reports.</summary>
	public int money
	{
		get { return m_iMoney; }
	}

	#region ----- [ local function ] -----
	public BRILALIN_LocalSever()
	{
		if( m_Instance == null ) {
			m_cmdSender		= iG_cmdSender.Instance;

			//oddsList (by bet id: the twelve people x colour lights, then draw, banker, player)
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
	/// <summary>Sets up a fresh table and balance and answers the join with the theme.</summary>
	public void JoinLocalServer()
	{
		m_iMoney			= DEF_LOCAL_MONEY;
		BRILALIN.BRILALIN_Client.Instance.OnInit( new BRILALIN_LocalUserClient(), "IG_MonkeyStoryPlus" );

		//建立歷史記錄
		m_vecHistoryItem	= new List<iG23_HistoryItem>();
		for( int i=0; i < DEF_HISTORY_COUNT; ++i ) {
			m_vecHistoryItem.Add( _makeHistory( _drawPrize() ) );
		}
		m_vecBet			= new List<int>();
		m_bBetOpen			= false;
		m_iDrawRound		= -1;

		Command cmd = new Command( (byte)BRILALIN_Protocol.BRILALIN_G2U_JOIN_LOBBY_COMPLETE );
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
		m_theme							= themeInfo;
		cmd.WriteObject( themeInfo );

		m_cmdSender.SendToClientCommand( cmd );

		// The balance reaches the top bar the way the user client reports money added.
		BRILALIN.BRILALIN_Client.Instance.OnMoneyAdded( m_iMoney, m_iMoney );
	}
	
	public void OnRecvClientCommand( Command cmd )
	{
		switch( cmd.type ) {
		case BRILALIN_Protocol.BRILALIN_U2G_JOIN_ROOM_REQ:
			_showLog("BRILALIN_U2G_JOIN_ROOM_REQ", false);
			
			m_cmdSender.SendToClientCommand( _Send_JoinRoomAck() );
			
			//隔1秒後開始下注
			iG_AfterCall.Instance.call( 1, _waitToSendGameBetting );
			break;
		case BRILALIN_Protocol.BRILALIN_U2G_BET_REQ:
			_showLog("BRILALIN_U2G_BET_REQ", false);
			_onBetReq( cmd );
			break;
		case BRILALIN_Protocol.BRILALIN_U2G_GAME_DRAWING_ACK:
			_showLog("BRILALIN_U2G_GAME_DRAWING_ACK", false);
			
			//隔1秒後開始傳送結果
			if( cmd.ReadUint32() == m_uiRoundNo && m_iDrawRound == (int)m_uiRoundNo ) {
				m_iDrawRound = -1;
				iG_AfterCall.Instance.call( 1, _waitToSendGameResulting );
			}
			break;
		case BRILALIN_Protocol.BRILALIN_U2G_GAME_RESULTING_ACK:
			_showLog("BRILALIN_U2G_GAME_RESULTING_ACK", false);
			
			//隔5秒傳送下一局開始下注
			if( cmd.ReadUint32() == m_uiRoundNo )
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
		m_vecBet			= new List<int>();
		m_bBetOpen			= true;
		m_bRecvFinalBet		= false;
		m_bStopped			= false;
		m_prize				= null;
		m_cmdSender.SendToClientCommand( _Send_GameBetting() );
		
		//隔幾秒後傳送停止下注
		iG_AfterCall.Instance.call( BETTING_TIME+1, _waitToSendStopBetting, m_uiRoundNo );
	}

	/// <summary>
	/// The client sends its final bet when its countdown ends; the drawing waits for it, or for
	/// FINAL_BET_WAIT seconds, when the client is told its bet was not taken.
	/// </summary>
	private void _waitToSendStopBetting( object data )
	{
		if( (uint)data != m_uiRoundNo )
			return;
		m_bStopped = true;
		m_cmdSender.SendToClientCommand( _Send_GameStopBetting() );

		if( m_bRecvFinalBet )
			_scheduleDrawing();
		else
			iG_AfterCall.Instance.call( FINAL_BET_WAIT, _onFinalBetTimeout, m_uiRoundNo );
	}

	private void _onFinalBetTimeout( object data )
	{
		if( (uint)data != m_uiRoundNo || m_bRecvFinalBet || !m_bBetOpen )
			return;
		m_bRecvFinalBet = true;
		m_cmdSender.SendToClientCommand( _Send_BetAck( BRILALIN_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_NO_RECIEVE_BET, 0 ) );
		_scheduleDrawing();
	}

	private void _scheduleDrawing()
	{
		m_bBetOpen		= false;
		m_iDrawRound	= (int)m_uiRoundNo;
		//隔幾秒後傳送開始跑燈
		iG_AfterCall.Instance.call( DRAWING_DELAY, _waitToSendGameDrawing );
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
		Command cmd = new Command( (byte)BRILALIN_Protocol.BRILALIN_G2U_JOIN_ROOM_ACK );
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
		Command cmd = new Command( (byte)BRILALIN_Protocol.BRILALIN_G2U_GAME_BETTING );
		cmd.WriteUint32( m_uiRoundNo );
		cmd.WriteVector<iG23_HistoryItem>( m_vecHistoryItem );
		cmd.WriteVector<int>( m_vecOddsList );
		cmd.WriteInt32( Random.Range(0, 65536) );
		_showLog("BRILALIN_G2U_GAME_BETTING");
		return cmd;
	}
	
	private Command _Send_GameStopBetting()
	{
		Command cmd = new Command( (byte)BRILALIN_Protocol.BRILALIN_G2U_GAME_STOP_BETTING );
		cmd.WriteUint32( m_uiRoundNo );
		_showLog("BRILALIN_G2U_GAME_STOP_BETTING");
		return cmd;
	}

	/// <summary>
	/// Checks the bet (round, timing, one amount per bet id, each within the table's limits, the
	/// total matching and within the balance). An accepted bet replaces the round's earlier one
	/// and is taken from the balance; the ack echoes what was taken.
	/// </summary>
	private void _onBetReq( Command cmd )
	{
		uint uiRoundNo				= cmd.ReadUint32();
		iG23_BetInfo	betInfo		= cmd.ReadObject<iG23_BetInfo>();
		int iTotalBet				= cmd.ReadInt32();
		sbyte cBetState				= cmd.ReadInt8();

		if( uiRoundNo != m_uiRoundNo || !m_bBetOpen ) {
			m_cmdSender.SendToClientCommand( _Send_BetAck( BRILALIN_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_ERROR_TIMING, cBetState ) );
			return;
		}

		// The earlier bet of this round goes back before the new one is checked.
		m_iMoney	+= _sum( m_vecBet ) * m_theme.m_iMoneyRatio;
		m_vecBet	= new List<int>();

		BRILALIN_Protocol.EM_BET_RESULT_TYPE ret = _chkBet( betInfo.m_vecBetList, iTotalBet );
		if( ret == BRILALIN_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_SUCCESS ) {
			m_vecBet	= new List<int>( betInfo.m_vecBetList );
			m_iMoney	-= iTotalBet * m_theme.m_iMoneyRatio;
		}
		m_cmdSender.SendToClientCommand( _Send_BetAck( ret, cBetState ) );

		if( cBetState != 0 && !m_bRecvFinalBet ) {
			m_bRecvFinalBet = true;
			if( m_bStopped )
				_scheduleDrawing();
		}
	}

	private BRILALIN_Protocol.EM_BET_RESULT_TYPE _chkBet( List<int> vecBet, int iTotal )
	{
		if( vecBet.Count != DEF_BET_ID_COUNT || _sum( vecBet ) != iTotal )
			return BRILALIN_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_NO_BET;
		for( int i = 0; i < vecBet.Count; ++i ) {
			int iBet = vecBet[i];
			if( iBet == 0 )
				continue;
			int iMin = i < BRILALIN_Protocol.BET_ID_BACCARAT_DRAW ? m_theme.m_iMainMinBet : m_theme.m_iBaccaratMinBet;
			int iMax = i < BRILALIN_Protocol.BET_ID_BACCARAT_DRAW ? m_theme.m_iMainMaxBet :
				( i == BRILALIN_Protocol.BET_ID_BACCARAT_DRAW ? m_theme.getDrawMaxBet() : m_theme.m_iBaccaratMaxBet );
			if( iBet < iMin || ( iMax > 0 && iBet > iMax ) )
				return BRILALIN_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_SINGLE_BET_LIMIT;
		}
		if( iTotal * m_theme.m_iMoneyRatio > m_iMoney )
			return BRILALIN_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_NOMONEY;
		return BRILALIN_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_SUCCESS;
	}

	private Command _Send_BetAck( BRILALIN_Protocol.EM_BET_RESULT_TYPE ret, sbyte cBetState )
	{
		iG23_BetInfo betInfo = new iG23_BetInfo();
		for( int i = 0; i < m_vecBet.Count; ++i )
			betInfo.m_vecBetList[i] = m_vecBet[i];

		Command resultCmd	= new Command( (byte)BRILALIN_Protocol.BRILALIN_G2U_BET_ACK );
		resultCmd.WriteUint32( m_uiRoundNo );
		resultCmd.WriteUint8( (byte)ret );
		resultCmd.WriteObject( betInfo );
		resultCmd.WriteInt32( _sum( m_vecBet ) );
		resultCmd.WriteInt8( cBetState );
		_showLog("BRILALIN_G2U_BET_ACK " + ret);
		return resultCmd;
	}
	
	private Command _Send_GameDrawing()
	{
		m_prize	= _drawPrize();
		m_vecHistoryItem.Insert( 0, _makeHistory( m_prize ) );
		m_vecHistoryItem.RemoveAt( m_vecHistoryItem.Count - 1 );

		Command cmd = new Command( (byte)BRILALIN_Protocol.BRILALIN_G2U_GAME_DRAWING );
		cmd.WriteUint32( m_uiRoundNo );
		cmd.WriteObject( m_prize );
		cmd.WriteInt32( Random.Range(0, 65536) );
		// A background from 0 to 2 and music from 0 to 5, as at the join.
		cmd.WriteInt8( (sbyte)(Random.Range(0, 65535)%3) );
		cmd.WriteInt8( (sbyte)(Random.Range(0, 65535)%6) );
		_showLog("BRILALIN_G2U_GAME_DRAWING");
		return cmd;
	}
	
	/// <summary>
	/// Pays this round's bets on the drawn prize, adds the win to the balance and sends the total,
	/// main, baccarat and bonus wins (credit), in the order the client reads them.
	/// </summary>
	private Command _Send_GameResulting()
	{
		int iMain, iBaccarat, iBonus;
		int iTotal	= GetWin( m_prize, m_vecBet, m_vecOddsList, out iMain, out iBaccarat, out iBonus );
		m_iMoney	+= iTotal * m_theme.m_iMoneyRatio;
		m_vecBet	= new List<int>();

		Command cmd = new Command( (byte)BRILALIN_Protocol.BRILALIN_G2U_GAME_RESULTING );
		cmd.WriteUint32( m_uiRoundNo );
		cmd.WriteInt32( iTotal );
		cmd.WriteInt32( iMain );
		cmd.WriteInt32( iBaccarat );
		cmd.WriteInt32( iBonus );
		_showLog("BRILALIN_G2U_GAME_RESULTING");
		return cmd;
	}
	#endregion

	#region ----- [ rules ] -----
	/// <summary>
	/// The people and colour of a light: the 24 lights run monkey, boy, monk, bull in turn, and
	/// the colour changes every four lights (red, green, yellow, twice round).
	/// </summary>
	private static sbyte GetPeople( int position ) { return (sbyte)( position % 4 + 1 ); }
	private static sbyte GetColor( int position ) { return (sbyte)( position / 4 % 3 + 1 ); }
	private static int GetBetID( int people, int color ) { return ( people - 1 ) * 3 + color - 1; }

	/// <summary>
	/// The round's win (credit) for the bets: each lit light pays its people x colour bet times
	/// its odds; the baccarat side that wins pays bet times its odds, and on a draw the banker and
	/// player bets are given back; a bonus goes to a player who has a light bet in the round.
	/// </summary>
	private static int GetWin( iG23_PrizeInfo prize, List<int> vecBet, List<int> vecOdds, out int iMain, out int iBaccarat, out int iBonus )
	{
		iMain = iBaccarat = iBonus = 0;
		if( prize == null || vecBet.Count < DEF_BET_ID_COUNT )
			return 0;
		int iMainBet = 0;
		for( int i = 0; i < BRILALIN_Protocol.BET_ID_BACCARAT_DRAW; ++i )
			iMainBet += vecBet[i];
		foreach( iG23_PrizeItem item in prize.m_vecPrizeItemList )
			iMain += vecBet[GetBetID( item.m_cSymbolPeople, item.m_cSymbolColor )] * item.m_iOdds;

		switch( prize.m_cBaccaratPrize ) {
		case BRILALIN_Protocol.SYMBOL_BACCARAT_DRAW:
			iBaccarat = vecBet[BRILALIN_Protocol.BET_ID_BACCARAT_DRAW] * vecOdds[BRILALIN_Protocol.BET_ID_BACCARAT_DRAW]
				+ vecBet[BRILALIN_Protocol.BET_ID_BACCARAT_BANKER] + vecBet[BRILALIN_Protocol.BET_ID_BACCARAT_PLAYER];
			break;
		case BRILALIN_Protocol.SYMBOL_BACCARAT_BANKER:
			iBaccarat = vecBet[BRILALIN_Protocol.BET_ID_BACCARAT_BANKER] * vecOdds[BRILALIN_Protocol.BET_ID_BACCARAT_BANKER];
			break;
		case BRILALIN_Protocol.SYMBOL_BACCARAT_PLAYER:
			iBaccarat = vecBet[BRILALIN_Protocol.BET_ID_BACCARAT_PLAYER] * vecOdds[BRILALIN_Protocol.BET_ID_BACCARAT_PLAYER];
			break;
		}
		if( iMainBet > 0 )
			iBonus = prize.m_iBonusValue;
		return iMain + iBaccarat + iBonus;
	}

	/// <summary>
	/// Draws the two enemy slots, the lights and the baccarat hand. Equal slots mean a battle
	/// with that enemy; unequal slots lead, one round in ten, through the door or the cave to a
	/// won battle with the enemy of m_cFight. A won battle lights more lights (spider 2, princess
	/// 3, dragon 4) or, for the god, pays a bonus; any other round lights one light.
	/// </summary>
	private iG23_PrizeInfo _drawPrize()
	{
		iG23_PrizeInfo prize	= new iG23_PrizeInfo();
		prize.m_vecEnemySlot.Add( (sbyte)Random.Range( BRILALIN_Protocol.ENEMY_GOD, BRILALIN_Protocol.ENEMY_SPIDER + 1 ) );
		prize.m_vecEnemySlot.Add( (sbyte)Random.Range( BRILALIN_Protocol.ENEMY_GOD, BRILALIN_Protocol.ENEMY_SPIDER + 1 ) );
		bool bBattle			= prize.m_vecEnemySlot[0] == prize.m_vecEnemySlot[1];
		int iEnemy				= bBattle ? prize.m_vecEnemySlot[0] : Random.Range( BRILALIN_Protocol.ENEMY_GOD, BRILALIN_Protocol.ENEMY_SPIDER + 1 );
		bool bWin				= bBattle ? Random.Range( 0, 2 ) == 0 : Random.Range( 0, 10 ) == 0;

		int iLights				= 1;
		prize.m_cPrizeType		= BRILALIN_Protocol.MAIN_PRIZE_NORMAL;
		if( bWin ) {
			switch( iEnemy ) {
			case BRILALIN_Protocol.ENEMY_SPIDER:	iLights = 2; prize.m_cPrizeType = BRILALIN_Protocol.MAIN_PRIZE_LAST_2; break;
			case BRILALIN_Protocol.ENEMY_PRINCESS:	iLights = 3; prize.m_cPrizeType = BRILALIN_Protocol.MAIN_PRIZE_LAST_3; break;
			case BRILALIN_Protocol.ENEMY_DRAGON:	iLights = 4; prize.m_cPrizeType = BRILALIN_Protocol.MAIN_PRIZE_RANDOM; break;
			default:
				prize.m_cPrizeType	= BRILALIN_Protocol.MAIN_PRIZE_BONUS;
				prize.m_iBonusValue	= Random.Range( 10, 101 ) * 10;
				break;
			}
		}
		prize.m_cFight			= (sbyte)( bBattle || bWin ? iEnemy : BRILALIN_Protocol.ENEMY_NONE );

		List<int> vecPos		= new List<int>();
		while( vecPos.Count < iLights ) {
			int pos = Random.Range( 0, DEF_LIGHT_COUNT );
			if( !vecPos.Contains( pos ) )
				vecPos.Add( pos );
		}
		foreach( int pos in vecPos ) {
			iG23_PrizeItem item		= new iG23_PrizeItem();
			item.m_cPrizePosition	= (sbyte)pos;
			item.m_cSymbolPeople	= GetPeople( pos );
			item.m_cSymbolColor		= GetColor( pos );
			item.m_iOdds			= m_vecOddsList[GetBetID( item.m_cSymbolPeople, item.m_cSymbolColor )];
			prize.m_vecPrizeItemList.Add( item );
		}

		// Banker and player 9 in 20 each, a draw 2 in 20.
		int iHand					= Random.Range( 0, 20 );
		prize.m_cBaccaratPrize		= (sbyte)( iHand < 9 ? BRILALIN_Protocol.SYMBOL_BACCARAT_BANKER :
			( iHand < 18 ? BRILALIN_Protocol.SYMBOL_BACCARAT_PLAYER : BRILALIN_Protocol.SYMBOL_BACCARAT_DRAW ) );
		prize.m_cBaccaratOdds		= (sbyte)m_vecOddsList[prize.m_cBaccaratPrize == BRILALIN_Protocol.SYMBOL_BACCARAT_DRAW ?
			BRILALIN_Protocol.BET_ID_BACCARAT_DRAW : ( prize.m_cBaccaratPrize == BRILALIN_Protocol.SYMBOL_BACCARAT_BANKER ?
			BRILALIN_Protocol.BET_ID_BACCARAT_BANKER : BRILALIN_Protocol.BET_ID_BACCARAT_PLAYER )];
		return prize;
	}

	private iG23_HistoryItem _makeHistory( iG23_PrizeInfo prize )
	{
		iG23_HistoryItem item	= new iG23_HistoryItem();
		iG23_PrizeItem first	= prize.m_vecPrizeItemList[0];
		item.m_cPrizeType		= prize.m_cPrizeType;
		item.m_cSymbolPeople	= first.m_cSymbolPeople;
		item.m_cSymbolColor		= first.m_cSymbolColor;
		item.m_cPosition		= first.m_cPrizePosition;
		for( int j=0; j < DEF_LIGHT_COUNT; ++j )
			item.m_vecHitLight.Add( 0 );
		foreach( iG23_PrizeItem it in prize.m_vecPrizeItemList )
			item.m_vecHitLight[it.m_cPrizePosition] = 1;
		item.m_cBaccaratPrize	= prize.m_cBaccaratPrize;
		return item;
	}
	#endregion

	private static int _sum( List<int> vec )
	{
		int sum = 0;
		for( int i = 0; i < vec.Count; ++i )
			sum += vec[i];
		return sum;
	}

	private void _showLog( string msg, bool bRes=true )
	{
		// bRes true logs an outgoing packet and false logs an incoming one.
		if( bRes )
			Debug.LogWarning("◇ send "+msg);
		else
			Debug.LogWarning("◆ recv "+msg);
	}
}
