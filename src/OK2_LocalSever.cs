using UnityEngine;
using System.Collections.Generic;
using Bralefen.Common;

/// <summary>
/// The project's offline OceanKing2 server, answered through iG_cmdSender in the layouts
/// OK2_Join_Recv reads. The player sits alone in a room with a credit balance. A shot takes its bet
/// (or is refused when the credit is short); a blast rolls each hit fish against its odds, drawn from
/// the theme's odds tables for its fish ID: a caught fish pays the shot's bet times its odds, and
/// over many shots the hits pay back DEF_RETURN_RATE of the bets. After a blast the player's new
/// credit goes out as a player update. The fish scripts take turns every DEF_SCRIPT_TIME seconds.
/// </summary>
public class OK2_LocalSever
{
	private iG_cmdSender m_cmdSender;

	private static OK2_LocalSever m_Instance = new OK2_LocalSever();
	public static OK2_LocalSever Instance
	{
		get { return m_Instance; }
	}

	public OK2_LocalSever()
	{
		if( m_Instance == null )
		{
			m_cmdSender = iG_cmdSender.Instance;
		}
	}

	public const int DEF_LOCAL_CREDIT = 10000;
	private const int DEF_ROOM_ID = 1;
	private const int DEF_PLAYER_MAX = 4;
	private const sbyte DEF_PLAYER_ID = 0;
	private const float DEF_RETURN_RATE = 0.97f;
	private const float DEF_SCRIPT_TIME = 60f;
	private static readonly int[] DEF_SCRIPT_IDS = { 1, 2 };
	private static readonly int[] DEF_CREDIT_BET_RANGE = { 1, 2, 5, 10, 20, 50, 100 };
	// odds per fish ID: IDs 0..16 small fish, 17..26 big fish (min..max)
	private static readonly int[] DEF_SMALL_ODDS = { 2, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 15, 18, 20, 25, 30, 35 };
	private static readonly int[] DEF_BIG_MIN = { 40, 50, 60, 60, 80, 80, 80, 100, 30, 30 };
	private static readonly int[] DEF_BIG_MAX = { 100, 150, 200, 200, 300, 300, 300, 500, 30, 30 };

	private iG06_ThemeSettings m_theme;
	private iG06_PlayerInfo m_player;
	private int m_iBulletID;
	private Dictionary<int, int> m_dicBulletBet = new Dictionary<int, int>();
	private List<int> m_vecDieSID = new List<int>();
	private int m_iScriptIndex;
	private float m_fScriptStart;
	private int m_iScriptRound;

	/// <summary>The player's credit.</summary>
	public int credit
	{
		get { return m_player == null ? 0 : m_player.m_iCredit; }
	}

	public iG06_ThemeSettings theme
	{
		get { return m_theme; }
	}

	/// <summary>Opens a fresh room and balance and answers the join with the theme.</summary>
	public void JoinLocalServer()
	{
		m_theme = new iG06_ThemeSettings();
		m_theme.m_iRatio = 1;
		m_theme.m_iMaxBet = DEF_CREDIT_BET_RANGE[DEF_CREDIT_BET_RANGE.Length - 1];
		m_theme.m_iMinGate = 0;
		m_theme.m_iMaxGate = 0;
		m_theme.m_vecCreditBetRange.AddRange( DEF_CREDIT_BET_RANGE );
		m_theme.m_vecFishOddsTableSmallMin.AddRange( DEF_SMALL_ODDS );
		m_theme.m_vecFishOddsTableSmallMax.AddRange( DEF_SMALL_ODDS );
		m_theme.m_vecFishOddsTableBigMin.AddRange( DEF_BIG_MIN );
		m_theme.m_vecFishOddsTableBigMax.AddRange( DEF_BIG_MAX );

		m_player = new iG06_PlayerInfo();
		m_player.m_cPlayerID = DEF_PLAYER_ID;
		m_player.m_vUserName = "local";
		m_player.m_iBet = 0;
		m_player.m_iCredit = DEF_LOCAL_CREDIT;
		m_player.m_dMoney = DEF_LOCAL_CREDIT;
		m_iBulletID = 0;
		m_dicBulletBet.Clear();
		m_vecDieSID.Clear();
		m_iScriptIndex = 0;
		m_fScriptStart = Time.time;
		++m_iScriptRound;

		Command cmd = new Command( 0 );
		cmd.WriteInt32( 0 );
		cmd.WriteObject( m_theme );
		m_cmdSender.SendToClientCommand( cmd );
		iG_AfterCall.Instance.call( DEF_SCRIPT_TIME, _nextScript, m_iScriptRound );
	}

	public void OnRecvClientCommand( Command cmd )
	{
		if( m_player == null )
			return;
		switch( cmd.type )
		{
		case 1: _onGameInfoReq(); break;
		case 20: _onShootReq( cmd ); break;
		case 30: _onBlastReq( cmd ); break;
		}
	}

	/// <summary>The odds a fish ID pays, drawn between its table's min and max.</summary>
	public int drawOdds( int iFishID )
	{
		int small = m_theme.m_vecFishOddsTableSmallMin.Count;
		if( iFishID < 0 )
			return 0;
		if( iFishID < small )
			return Random.Range( m_theme.m_vecFishOddsTableSmallMin[iFishID], m_theme.m_vecFishOddsTableSmallMax[iFishID] + 1 );
		int big = iFishID - small;
		if( big < m_theme.m_vecFishOddsTableBigMin.Count )
			return Random.Range( m_theme.m_vecFishOddsTableBigMin[big], m_theme.m_vecFishOddsTableBigMax[big] + 1 );
		return 0;
	}

	void _onGameInfoReq()
	{
		Command cmd = new Command( 1 );
		cmd.WriteInt32( 0 );
		cmd.WriteInt32( DEF_ROOM_ID );
		cmd.WriteInt32( DEF_PLAYER_MAX );
		cmd.WriteInt8( DEF_PLAYER_ID );
		cmd.WriteVector( _mainScript() );
		cmd.WriteVector( new List<iG06_PlayerInfo> { m_player } );
		cmd.WriteVector( new List<int>( m_vecDieSID ) );
		m_cmdSender.SendToClientCommand( cmd );
	}

	List<iG06_MainScriptInfo> _mainScript()
	{
		iG06_MainScriptInfo info = new iG06_MainScriptInfo();
		info.m_iMainScriptID = DEF_SCRIPT_IDS[m_iScriptIndex];
		info.m_iScriptTime = (int)( ( Time.time - m_fScriptStart ) * 1000f );
		return new List<iG06_MainScriptInfo> { info };
	}

	/// <summary>
	/// A paid shot (normal, rapid, targeted) must bet one of the theme's bets and is charged; the
	/// special guns' follow-up shots (bullet type 3 and up) cost nothing.
	/// </summary>
	void _onShootReq( Command req )
	{
		req.ReadInt8();							// player id (not used by the server)
		sbyte cGunID = req.ReadInt8();
		int iBet = req.ReadInt32();
		req.ReadInt8();							// main script offset
		int iFishSID = req.ReadInt32();
		int iLocX = req.ReadInt32();
		int iLocY = req.ReadInt32();
		sbyte cBulletType = req.ReadInt8();
		int iStX = req.ReadInt32();
		int iStY = req.ReadInt32();
		sbyte cCrab = req.ReadInt8();

		bool bPaid = cBulletType >= 0 && cBulletType <= 2;
		if( bPaid )
		{
			int reason = 0;
			if( !m_theme.m_vecCreditBetRange.Contains( iBet ) )
				reason = 2;
			else if( m_player.m_iCredit < iBet )
				reason = 1;
			if( reason != 0 )
			{
				Command fail = new Command( 21 );
				fail.WriteInt32( 0 );
				fail.WriteInt32( reason );
				fail.WriteInt32( m_player.m_iBet );
				fail.WriteInt32( m_player.m_iCredit );
				m_cmdSender.SendToClientCommand( fail );
				return;
			}
			m_player.m_iCredit -= iBet;
			m_player.m_iBet = iBet;
		}

		iG06_BulletInfo info = new iG06_BulletInfo();
		info.m_cPlayerID = DEF_PLAYER_ID;
		info.m_cGunID = cGunID;
		info.m_iBet = bPaid ? iBet : m_player.m_iBet;
		info.m_iBulletID = ++m_iBulletID;
		info.m_cBulletProperty = cBulletType;
		info.m_iLocationX = iLocX;
		info.m_iLocationY = iLocY;
		info.m_iStartLocationX = iStX;
		info.m_iStartLocationY = iStY;
		info.m_iFishSerialID = iFishSID;
		info.m_cCrabUseNumber = cCrab;
		info.m_iCrabLastTimes = cCrab;
		m_dicBulletBet[info.m_iBulletID] = bPaid ? iBet : 0;

		Command ack = new Command( 20 );
		ack.WriteInt32( 0 );
		ack.WriteInt32( m_player.m_iBet );
		ack.WriteInt32( m_player.m_iCredit );
		ack.WriteObject( info );
		m_cmdSender.SendToClientCommand( ack );
	}

	/// <summary>
	/// Each bullet blasts once. Of n fish hit by one bullet each is caught with chance
	/// DEF_RETURN_RATE / (odds * n), so a bullet pays back its bet on average.
	/// </summary>
	void _onBlastReq( Command req )
	{
		req.ReadInt8();
		int iBulletID = req.ReadInt32();
		sbyte cBulletType = req.ReadInt8();
		iG06_BlastInfo blast = req.ReadObject<iG06_BlastInfo>();

		iG06_BlastResultInfo result = new iG06_BlastResultInfo();
		result.m_cPlayerID = DEF_PLAYER_ID;
		result.m_iBulletID = iBulletID;
		result.m_cBulletProperty = (byte)cBulletType;
		result.m_iPlayerState = 0;

		int iBet;
		if( m_dicBulletBet.TryGetValue( iBulletID, out iBet ) )
		{
			m_dicBulletBet.Remove( iBulletID );
			result.m_iBet = iBet;
			int n = blast.m_vecHitFishInfo.Count;
			for( int i = 0; i < n; i++ )
			{
				iG06_HitFishInfo hit = blast.m_vecHitFishInfo[i];
				if( hit.m_iMainScriptID != DEF_SCRIPT_IDS[m_iScriptIndex] || m_vecDieSID.Contains( hit.m_iFishSerialID ) )
					continue;
				int odds = drawOdds( hit.m_iFishIndexID );
				if( odds <= 0 || iBet <= 0 || Random.value >= DEF_RETURN_RATE / ( odds * n ) )
					continue;
				iG06_DieFishInfo die = new iG06_DieFishInfo();
				die.m_iFishSerialID = hit.m_iFishSerialID;
				die.m_iFishIndexID = hit.m_iFishIndexID;
				die.m_iFishNowOdds = odds;
				die.m_iFishNowDieNowWin = iBet * odds;
				result.m_sDieResult.m_vecDieFishInfo.Add( die );
				m_vecDieSID.Add( hit.m_iFishSerialID );
				m_player.m_iCredit += die.m_iFishNowDieNowWin;
			}
		}

		Command ack = new Command( 30 );
		ack.WriteInt32( 0 );
		ack.WriteObject( result );
		m_cmdSender.SendToClientCommand( ack );

		Command upd = new Command( 10 );
		upd.WriteInt32( 0 );
		upd.WriteVector( new List<iG06_PlayerInfo> { m_player } );
		m_cmdSender.SendToClientCommand( upd );
	}

	void _nextScript( object round )
	{
		if( (int)round != m_iScriptRound )
			return;
		m_iScriptIndex = ( m_iScriptIndex + 1 ) % DEF_SCRIPT_IDS.Length;
		m_fScriptStart = Time.time;
		m_vecDieSID.Clear();

		Command cmd = new Command( 11 );
		cmd.WriteInt32( 0 );
		cmd.WriteVector( _mainScript() );
		m_cmdSender.SendToClientCommand( cmd );
		iG_AfterCall.Instance.call( DEF_SCRIPT_TIME, _nextScript, m_iScriptRound );
	}
}
