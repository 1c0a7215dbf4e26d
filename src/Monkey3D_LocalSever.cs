using UnityEngine;
using System.Collections.Generic;
using Bralefen.Common;

/// <summary>
/// The project's offline Monkey3D server, answered through iG_cmdSender in the layouts
/// Monkey3D_Join_Recv reads. It keeps the player's balance (which Monkey3D_Client reads through
/// Monkey3D_LocalUserClient, as it reads the lobby's user client online), checks and takes the
/// bets the client sends, draws the light, the two enemies and the baccarat hand, pays the bets from its odds
/// table and runs the round loop: betting, stop betting, drawing (after the client's final bet),
/// resulting (after the drawing ack), next betting (after the resulting ack).
/// </summary>
public class Monkey3D_LocalSever
{
	private iG_cmdSender		m_cmdSender;

	private static Monkey3D_LocalSever m_Instance = new Monkey3D_LocalSever();
	public static Monkey3D_LocalSever Instance
	{
		get { return m_Instance; }
	}

	public Monkey3D_LocalSever()
	{
		if( m_Instance == null )
		{
			m_cmdSender = iG_cmdSender.Instance;
		}
	}

	/// <summary>The local balance in cents: 10000 credits at the theme's ratio of 10.</summary>
	private const int			DEF_LOCAL_MONEY		= 100000;

	/// <summary>The player's balance in cents, which Monkey3D_LocalUserClient reports.</summary>
	public int money
	{
		get { return m_iMoney; }
	}
	private const int			DEF_HISTORY_COUNT	= 20;
	private const float			DEF_FINAL_BET_WAIT	= 20f;		// stop betting -> drawing without a final bet
	/// <summary>
	/// Odds per bet id: the twelve people x colour lights, then the baccarat draw, banker, player.
	/// A winning bet is paid bet x odds, its stake included.
	/// </summary>
	private static readonly int[] DEF_ODDS = { 40, 35, 28, 20, 17, 14, 11, 10, 8, 7, 6, 5, 8, 2, 2 };

	private uint					m_uiRoundNo			= 1;
	private iG04_ThemeInfo			m_theme;
	private int						m_iMoney;
	private List<iG04_HistoryItem>	m_vecHistoryItem;
	private List<int>				m_vecBet			= new List<int>();	// this round's accepted bets (credit)
	private bool					m_bBetOpen;			// from betting until the drawing
	private bool					m_bRecvFinalBet;
	private bool					m_bStopped;
	private int						m_iDrawRound		= -1;	// the round a drawing is scheduled for

	/// <summary>Sets up a fresh table and balance and answers the join with the theme.</summary>
	public void JoinLocalServer()
	{
		m_iMoney			= DEF_LOCAL_MONEY;
		Monkey3D.Monkey3D_Client.Instance.OnInit( new Monkey3D_LocalUserClient(), "IG_Monkey3D" );

		m_vecHistoryItem	= new List<iG04_HistoryItem>();
		for( int i = 0; i < DEF_HISTORY_COUNT; ++i )
		{
			m_vecHistoryItem.Add( _makeHistory( _drawPrize() ) );
		}
		m_vecBet			= new List<int>();
		m_bBetOpen			= false;

		m_theme						= new iG04_ThemeInfo();
		m_theme.m_iBetTime			= 10;
		m_theme.m_iMinGate			= 0;
		m_theme.m_iMaxGate			= 0;
		m_theme.m_iMinBet			= 0;
		m_theme.m_iMaxBet			= 0;
		m_theme.m_iMainMinBet		= 1;
		m_theme.m_iMainMaxBet		= 300;
		m_theme.m_iBaccaratMinBet	= 1;
		m_theme.m_iBaccaratMaxBet	= 1000;
		m_theme.m_iMoneyRatio		= 10;
		m_theme.m_iIdleRound		= 5;

		Command cmd = new Command( Monkey3D_Protocol.MONKEY_G2U_JOIN_LOBBY_COMPLETE );
		cmd.WriteInt32( 0 );
		cmd.WriteObject( m_theme );
		_showLog( "MONKEY_G2U_JOIN_LOBBY_COMPLETE" );
		m_cmdSender.SendToClientCommand( cmd );

		// The balance reaches the top bar the way the user client reports money added.
		Monkey3D.Monkey3D_Client.Instance.OnMoneyAdded( m_iMoney, m_iMoney );
	}

	public void OnRecvClientCommand( Command cmd )
	{
		switch( cmd.type )
		{
		case Monkey3D_Protocol.MONKEY_U2G_JOIN_ROOM_REQ:
			_showLog( "MONKEY_U2G_JOIN_ROOM_REQ", false );
			m_cmdSender.SendToClientCommand( _makeJoinRoomAck() );
			iG_AfterCall.Instance.call( 1f, _Send_GameBetting );
			break;
		case Monkey3D_Protocol.MONKEY_U2G_BET_REQ:
			_showLog( "MONKEY_U2G_BET_REQ", false );
			_onBetReq( cmd );
			break;
		case Monkey3D_Protocol.MONKEY_U2G_GAME_DRAWING_ACK:
			_showLog( "MONKEY_U2G_GAME_DRAWING_ACK", false );
			if( cmd.ReadUint32() == m_uiRoundNo && m_iDrawRound == (int)m_uiRoundNo )
			{
				m_iDrawRound = -1;
				iG_AfterCall.Instance.call( 1f, _Send_GameResulting );
			}
			break;
		case Monkey3D_Protocol.MONKEY_U2G_GAME_RESULTING_ACK:
			_showLog( "MONKEY_U2G_GAME_RESULTING_ACK", false );
			if( cmd.ReadUint32() == m_uiRoundNo )
				iG_AfterCall.Instance.call( 3f, _Send_GameBetting );
			break;
		}
	}

	#region round loop
	private iG04_PrizeInfo			m_prize;

	private void _Send_GameBetting( object obj = null )
	{
		++m_uiRoundNo;
		m_vecBet			= new List<int>();
		m_bBetOpen			= true;
		m_bRecvFinalBet		= false;
		m_bStopped			= false;
		m_prize				= null;

		Command cmd = new Command( Monkey3D_Protocol.MONKEY_G2U_GAME_BETTING );
		cmd.WriteUint32( m_uiRoundNo );
		cmd.WriteVector<iG04_HistoryItem>( m_vecHistoryItem );
		cmd.WriteVector<int>( new List<int>( DEF_ODDS ) );
		cmd.WriteInt32( Random.Range( 0, 65536 ) );
		_showLog( "MONKEY_G2U_GAME_BETTING" );
		m_cmdSender.SendToClientCommand( cmd );

		iG_AfterCall.Instance.call( m_theme.m_iBetTime + 2, _Send_GameStopBetting, m_uiRoundNo );
	}

	private void _Send_GameStopBetting( object round )
	{
		if( (uint)round != m_uiRoundNo )
			return;
		m_bStopped = true;
		Command cmd = new Command( Monkey3D_Protocol.MONKEY_G2U_GAME_STOP_BETTING );
		cmd.WriteUint32( m_uiRoundNo );
		_showLog( "MONKEY_G2U_GAME_STOP_BETTING" );
		m_cmdSender.SendToClientCommand( cmd );

		// The client sends its final bet when its countdown ends; the drawing waits for it, or
		// for DEF_FINAL_BET_WAIT seconds, when the client is told its bet was not taken.
		if( m_bRecvFinalBet )
			_scheduleDrawing();
		else
			iG_AfterCall.Instance.call( DEF_FINAL_BET_WAIT, _onFinalBetTimeout, m_uiRoundNo );
	}

	private void _onFinalBetTimeout( object round )
	{
		if( (uint)round != m_uiRoundNo || m_bRecvFinalBet || !m_bBetOpen )
			return;
		m_bRecvFinalBet = true;
		m_cmdSender.SendToClientCommand( _makeBetAck( Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_NO_RECIEVE_BET, 0 ) );
		_scheduleDrawing();
	}

	private void _scheduleDrawing()
	{
		m_bBetOpen		= false;
		m_iDrawRound	= (int)m_uiRoundNo;
		iG_AfterCall.Instance.call( 1f, _Send_GameDrawing );
	}

	private void _Send_GameDrawing( object obj = null )
	{
		m_prize = _drawPrize();
		m_vecHistoryItem.Insert( 0, _makeHistory( m_prize ) );
		m_vecHistoryItem.RemoveAt( m_vecHistoryItem.Count - 1 );

		Command cmd = new Command( Monkey3D_Protocol.MONKEY_G2U_GAME_DRAWING );
		cmd.WriteUint32( m_uiRoundNo );
		cmd.WriteObject( m_prize );
		cmd.WriteInt32( Random.Range( 0, 65536 ) );
		cmd.WriteInt8( (sbyte)Random.Range( 0, 3 ) );		// background
		cmd.WriteInt8( (sbyte)Random.Range( 0, 3 ) );		// music: one of three normal BGMs
		_showLog( "MONKEY_G2U_GAME_DRAWING" );
		m_cmdSender.SendToClientCommand( cmd );
	}

	/// <summary>
	/// Pays this round's bets on the drawn prize, adds the win to the balance and sends the total,
	/// main, baccarat and bonus wins (credit), in the order the client reads them.
	/// </summary>
	private void _Send_GameResulting( object obj = null )
	{
		int iMain, iBaccarat, iBonus;
		int iTotal = GetWin( m_prize, m_vecBet, out iMain, out iBaccarat, out iBonus );
		m_iMoney += iTotal * m_theme.m_iMoneyRatio;
		m_vecBet = new List<int>();

		Command cmd = new Command( Monkey3D_Protocol.MONKEY_G2U_GAME_RESULTING );
		cmd.WriteUint32( m_uiRoundNo );
		cmd.WriteInt32( iTotal );
		cmd.WriteInt32( iMain );
		cmd.WriteInt32( iBaccarat );
		cmd.WriteInt32( iBonus );
		_showLog( "MONKEY_G2U_GAME_RESULTING" );
		m_cmdSender.SendToClientCommand( cmd );
	}
	#endregion

	#region bets
	/// <summary>
	/// Checks the bet (round, timing, one amount per bet id, each within the table's limits, the
	/// total matching and within the balance). An accepted bet replaces the round's earlier one
	/// and is taken from the balance; the ack echoes what was taken.
	/// </summary>
	private void _onBetReq( Command cmd )
	{
		uint uiRoundNo		= cmd.ReadUint32();
		iG04_BetInfo info	= cmd.ReadObject<iG04_BetInfo>();
		int iTotal			= cmd.ReadInt32();
		sbyte cBetState		= cmd.ReadInt8();

		if( uiRoundNo != m_uiRoundNo || !m_bBetOpen )
		{
			m_cmdSender.SendToClientCommand( _makeBetAck( Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_ERROR_TIMING, cBetState ) );
			return;
		}

		// The earlier bet of this round goes back before the new one is checked.
		m_iMoney	+= _sum( m_vecBet ) * m_theme.m_iMoneyRatio;
		m_vecBet		= new List<int>();

		Monkey3D_Protocol.EM_BET_RESULT_TYPE ret = _chkBet( info.m_vecBetList, iTotal );
		if( ret == Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_SUCCESS )
		{
			m_vecBet		= new List<int>( info.m_vecBetList );
			m_iMoney	-= iTotal * m_theme.m_iMoneyRatio;
		}
		m_cmdSender.SendToClientCommand( _makeBetAck( ret, cBetState ) );

		if( cBetState != 0 && !m_bRecvFinalBet )
		{
			m_bRecvFinalBet = true;
			if( m_bStopped )
				_scheduleDrawing();
		}
	}

	private Monkey3D_Protocol.EM_BET_RESULT_TYPE _chkBet( List<int> vecBet, int iTotal )
	{
		if( vecBet.Count != Monkey3D_Protocol.BET_ID_COUNT || _sum( vecBet ) != iTotal )
			return Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_NO_BET;
		for( int i = 0; i < vecBet.Count; ++i )
		{
			int iBet = vecBet[i];
			if( iBet == 0 )
				continue;
			int iMin = i < Monkey3D_Protocol.BET_ID_BACCARAT_DRAW ? m_theme.m_iMainMinBet : m_theme.m_iBaccaratMinBet;
			int iMax = i < Monkey3D_Protocol.BET_ID_BACCARAT_DRAW ? m_theme.m_iMainMaxBet :
				( i == Monkey3D_Protocol.BET_ID_BACCARAT_DRAW ? m_theme.getDrawMaxBet() : m_theme.m_iBaccaratMaxBet );
			if( iBet < iMin || ( iMax > 0 && iBet > iMax ) )
				return Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_SINGLE_BET_LIMIT;
		}
		if( iTotal * m_theme.m_iMoneyRatio > m_iMoney )
			return Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_NOMONEY;
		return Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_SUCCESS;
	}

	private Command _makeBetAck( Monkey3D_Protocol.EM_BET_RESULT_TYPE ret, sbyte cBetState )
	{
		iG04_BetInfo info = new iG04_BetInfo();
		for( int i = 0; i < m_vecBet.Count; ++i )
			info.m_vecBetList[i] = m_vecBet[i];

		Command cmd = new Command( Monkey3D_Protocol.MONKEY_G2U_BET_ACK );
		cmd.WriteUint32( m_uiRoundNo );
		cmd.WriteUint8( (byte)ret );
		cmd.WriteObject( info );
		cmd.WriteInt32( _sum( m_vecBet ) );
		cmd.WriteInt8( cBetState );
		_showLog( "MONKEY_G2U_BET_ACK " + ret );
		return cmd;
	}
	#endregion

	#region rules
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
	private static int GetWin( iG04_PrizeInfo prize, List<int> vecBet, out int iMain, out int iBaccarat, out int iBonus )
	{
		iMain = iBaccarat = iBonus = 0;
		if( vecBet.Count < Monkey3D_Protocol.BET_ID_COUNT )
			return 0;
		int iMainBet = 0;
		for( int i = 0; i < Monkey3D_Protocol.BET_ID_BACCARAT_DRAW; ++i )
			iMainBet += vecBet[i];
		foreach( iG04_PrizeItem item in prize.m_vecPrizeItemList )
			iMain += vecBet[GetBetID( item.m_cSymbolPeople, item.m_cSymbolColor )] * item.m_iOdds;

		switch( prize.m_cBaccaratPrize )
		{
		case Monkey3D_Protocol.SYMBOL_BACCARAT_DRAW:
			iBaccarat = vecBet[Monkey3D_Protocol.BET_ID_BACCARAT_DRAW] * DEF_ODDS[Monkey3D_Protocol.BET_ID_BACCARAT_DRAW]
				+ vecBet[Monkey3D_Protocol.BET_ID_BACCARAT_BANKER] + vecBet[Monkey3D_Protocol.BET_ID_BACCARAT_PLAYER];
			break;
		case Monkey3D_Protocol.SYMBOL_BACCARAT_BANKER:
			iBaccarat = vecBet[Monkey3D_Protocol.BET_ID_BACCARAT_BANKER] * DEF_ODDS[Monkey3D_Protocol.BET_ID_BACCARAT_BANKER];
			break;
		case Monkey3D_Protocol.SYMBOL_BACCARAT_PLAYER:
			iBaccarat = vecBet[Monkey3D_Protocol.BET_ID_BACCARAT_PLAYER] * DEF_ODDS[Monkey3D_Protocol.BET_ID_BACCARAT_PLAYER];
			break;
		}
		if( iMainBet > 0 )
			iBonus = prize.m_iBonusValue;
		return iMain + iBaccarat + iBonus;
	}

	/// <summary>
	/// Draws a light, the two enemy slots and the baccarat hand. Equal enemies mean a battle; a
	/// won battle lights more lights (spider 2, princess 3, dragon 4) or, for the god, pays a bonus.
	/// </summary>
	private iG04_PrizeInfo _drawPrize()
	{
		iG04_PrizeInfo prize	= new iG04_PrizeInfo();
		prize.m_vecEnemySlot.Add( (sbyte)Random.Range( Monkey3D_Protocol.ENEMY_GOD, Monkey3D_Protocol.ENEMY_SPIDER + 1 ) );
		prize.m_vecEnemySlot.Add( (sbyte)Random.Range( Monkey3D_Protocol.ENEMY_GOD, Monkey3D_Protocol.ENEMY_SPIDER + 1 ) );
		int iEnemy				= prize.m_vecEnemySlot[0];
		bool bBattle			= prize.m_vecEnemySlot[0] == prize.m_vecEnemySlot[1];
		bool bWin				= bBattle && Random.Range( 0, 2 ) == 0;

		int iLights				= 1;
		prize.m_cPrizeType		= Monkey3D_Protocol.MAIN_PRIZE_NORMAL;
		if( bWin )
		{
			switch( iEnemy )
			{
			case Monkey3D_Protocol.ENEMY_SPIDER:	iLights = 2; prize.m_cPrizeType = Monkey3D_Protocol.MAIN_PRIZE_LAST_2; break;
			case Monkey3D_Protocol.ENEMY_PRINCESS:	iLights = 3; prize.m_cPrizeType = Monkey3D_Protocol.MAIN_PRIZE_LAST_3; break;
			case Monkey3D_Protocol.ENEMY_DRAGON:	iLights = 4; prize.m_cPrizeType = Monkey3D_Protocol.MAIN_PRIZE_RANDOM; break;
			default:
				prize.m_cPrizeType	= Monkey3D_Protocol.MAIN_PRIZE_BONUS;
				prize.m_iBonusValue	= Random.Range( 10, 101 ) * 10;
				break;
			}
		}
		prize.m_cFight			= (sbyte)( bBattle ? iEnemy : 0 );

		List<int> vecPos		= new List<int>();
		while( vecPos.Count < iLights )
		{
			int pos = Random.Range( 0, Monkey3D_Protocol.LIGHT_COUNT );
			if( !vecPos.Contains( pos ) )
				vecPos.Add( pos );
		}
		foreach( int pos in vecPos )
		{
			iG04_PrizeItem item		= new iG04_PrizeItem();
			item.m_cPrizePosition	= (sbyte)pos;
			item.m_cSymbolPeople	= GetPeople( pos );
			item.m_cSymbolColor		= GetColor( pos );
			item.m_iOdds			= DEF_ODDS[GetBetID( item.m_cSymbolPeople, item.m_cSymbolColor )];
			prize.m_vecPrizeItemList.Add( item );
		}

		// Banker and player 9 in 20 each, a draw 2 in 20.
		int iHand					= Random.Range( 0, 20 );
		prize.m_cBaccaratPrize		= (sbyte)( iHand < 9 ? Monkey3D_Protocol.SYMBOL_BACCARAT_BANKER :
			( iHand < 18 ? Monkey3D_Protocol.SYMBOL_BACCARAT_PLAYER : Monkey3D_Protocol.SYMBOL_BACCARAT_DRAW ) );
		prize.m_cBaccaratOdds		= (sbyte)DEF_ODDS[prize.m_cBaccaratPrize == Monkey3D_Protocol.SYMBOL_BACCARAT_DRAW ?
			Monkey3D_Protocol.BET_ID_BACCARAT_DRAW : ( prize.m_cBaccaratPrize == Monkey3D_Protocol.SYMBOL_BACCARAT_BANKER ?
			Monkey3D_Protocol.BET_ID_BACCARAT_BANKER : Monkey3D_Protocol.BET_ID_BACCARAT_PLAYER )];
		return prize;
	}

	private iG04_HistoryItem _makeHistory( iG04_PrizeInfo prize )
	{
		iG04_HistoryItem item	= new iG04_HistoryItem();
		iG04_PrizeItem first	= prize.m_vecPrizeItemList[0];
		item.m_cPrizeType		= prize.m_cPrizeType;
		item.m_cSymbolPeople	= first.m_cSymbolPeople;
		item.m_cSymbolColor		= first.m_cSymbolColor;
		item.m_cPosition		= first.m_cPrizePosition;
		for( int i = 0; i < Monkey3D_Protocol.LIGHT_COUNT; ++i )
			item.m_vecHitLight.Add( 0 );
		foreach( iG04_PrizeItem it in prize.m_vecPrizeItemList )
			item.m_vecHitLight[it.m_cPrizePosition] = 1;
		item.m_cBaccaratPrize	= prize.m_cBaccaratPrize;
		return item;
	}
	#endregion

	private Command _makeJoinRoomAck()
	{
		Command cmd = new Command( Monkey3D_Protocol.MONKEY_G2U_JOIN_ROOM_ACK );
		cmd.WriteInt8( 0 );
		cmd.WriteUint32( m_uiRoundNo );
		cmd.WriteInt32( 1 );		// room
		cmd.WriteInt32( 1 );		// machine
		cmd.WriteInt8( (sbyte)Random.Range( 0, 3 ) );
		cmd.WriteInt8( (sbyte)Random.Range( 0, 3 ) );
		cmd.WriteVector<iG04_HistoryItem>( m_vecHistoryItem );
		cmd.WriteVector<int>( new List<int>( DEF_ODDS ) );
		_showLog( "MONKEY_G2U_JOIN_ROOM_ACK" );
		return cmd;
	}

	private static int _sum( List<int> vec )
	{
		int sum = 0;
		for( int i = 0; i < vec.Count; ++i )
			sum += vec[i];
		return sum;
	}

	private void _showLog( string msg, bool bRes = true )
	{
		Debug.LogWarning( ( bRes ? "◇ send " : "◆ recv " ) + msg );
	}
}
