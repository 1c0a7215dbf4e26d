using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The fifteen bet spots: the bets of this round (m_vecBetValue, credit, by bet index), the last
/// accepted bets for rebet (m_vecReBetValue), the odds shown on each spot and the spots that won.
/// </summary>
public class BRILALIN_BetBtnMgr : MonoBehaviour
{
	public List<BRILALIN_BetBtnHnd>		m_vecBetBtn;			// 依押注index順序
	[HideInInspector]
	public List<int>				m_vecBetValue		= new List<int>();
	[HideInInspector]
	public List<int>				m_vecReBetValue		= new List<int>();

	void Awake()
	{
		if( m_vecBetBtn == null || m_vecBetBtn.Count == 0 )
			Debug.LogError( "請把15個押注按鈕(BRILALIN_BetBtnHnd)依序拖進來" );
		for( int i = 0; i < m_vecBetBtn.Count; ++i )
		{
			m_vecBetBtn[i].m_iBetIndex = i;
			m_vecBetValue.Add( 0 );
			m_vecReBetValue.Add( 0 );
		}
	}

	void Start()
	{
		enabled = false;
	}

	public void init()
	{
		clear();
		setAllStatus( BRILALIN_BetBtnHnd.Status.LOCK_DARK );
	}

	/// <summary>Clears this round's bets and the shine; the rebet values are kept.</summary>
	public void clear()
	{
		for( int i = 0; i < m_vecBetBtn.Count; ++i )
		{
			m_vecBetBtn[i].Bet	= 0;
			m_vecBetValue[i]	= 0;
		}
		clearEfft();
	}

	public void clearEfft()
	{
		for( int i = 0; i < m_vecBetBtn.Count; ++i )
			m_vecBetBtn[i].m_shineHnd.clear();
	}

	public void setAllStatus( BRILALIN_BetBtnHnd.Status status )
	{
		for( int i = 0; i < m_vecBetBtn.Count; ++i )
			m_vecBetBtn[i].setStatus( status );
	}

	/// <summary>Shows the bets the server took, spot by spot.</summary>
	public void setBetValue( List<int> vecBet )
	{
		for( int i = 0; i < m_vecBetBtn.Count && i < vecBet.Count; ++i )
		{
			m_vecBetBtn[i].Bet	= vecBet[i];
			m_vecBetValue[i]	= vecBet[i];
		}
	}

	public void setOdds( List<int> vecOdds )
	{
		for( int i = 0; i < m_vecBetBtn.Count && i < vecOdds.Count; ++i )
			m_vecBetBtn[i].setOdds( vecOdds[i] );
	}

	public void showStopBetting()
	{
		setAllStatus( BRILALIN_BetBtnHnd.Status.LOCK_DARK );
	}

	/// <summary>
	/// Shines the people x colour spot of every prize light and the baccarat side that won.
	/// </summary>
	public void showResult( iG23_PrizeInfo prizeInfo )
	{
		foreach( iG23_PrizeItem item in prizeInfo.m_vecPrizeItemList )
			_shine( ( item.m_cSymbolPeople - 1 ) * 3 + item.m_cSymbolColor - 1 );
		switch( prizeInfo.m_cBaccaratPrize )
		{
		case BRILALIN_Protocol.SYMBOL_BACCARAT_DRAW:	_shine( BRILALIN_Protocol.BET_ID_BACCARAT_DRAW ); break;
		case BRILALIN_Protocol.SYMBOL_BACCARAT_BANKER:	_shine( BRILALIN_Protocol.BET_ID_BACCARAT_BANKER ); break;
		case BRILALIN_Protocol.SYMBOL_BACCARAT_PLAYER:	_shine( BRILALIN_Protocol.BET_ID_BACCARAT_PLAYER ); break;
		}
	}

	void _shine( int index )
	{
		if( index >= 0 && index < m_vecBetBtn.Count )
			m_vecBetBtn[index].m_shineHnd.doShine();
	}
}
