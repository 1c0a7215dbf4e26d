/*
 * Holds a theme's bet limits, ratio, line-bet range and PJP level list. GetObjectData exposes
 * these fields to the Bralefen serializer, and toString formats them for logging.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Bralefen.Serialization;

public class Pirate_ThemeSettings : Serializable
{
	public	int						m_iRatio;
	public	int						m_iMaxBet;
	public	int						m_iMinLineBet;
	public	int						m_iMaxLineBet;
	public	int						m_iMaxGate;
	public	int						m_iMinGate;
	public	int						m_iDoubleMaxBet;
	public	List<S4R_PJPLevel>		m_pjpLevel;
	public	List<short>				m_vecLineBetRange;

	public Pirate_ThemeSettings()
	{
		// Both lists are created here, so they are non-null from construction.
		m_vecLineBetRange = new List<short>();
		m_pjpLevel = new List<S4R_PJPLevel>();
	}
	
	public void GetObjectData( SerializationInfo info )
	{
		// Each field is registered through a lambda that names it; m_vecLineBetRange comes before
		// m_pjpLevel here, the reverse of their declaration order.
		info.AddValue( ()=>m_iRatio );
		info.AddValue( ()=>m_iMaxBet );
		info.AddValue( ()=>m_iMinLineBet );
		info.AddValue( ()=>m_iMaxLineBet );
		info.AddValue( ()=>m_iMaxGate );
		info.AddValue( ()=>m_iMinGate );
		info.AddValue( ()=>m_iDoubleMaxBet );
		info.AddValue( ()=>m_vecLineBetRange );
		info.AddValue( ()=>m_pjpLevel );
	}
	
	/// <summary>
	/// Prints every field except m_pjpLevel; iG_ArrayToString turns the line-bet range into text.
	/// </summary>
	public string toString()
	{
		return	"\n"+
				" ========== GameOdds ==========\n"+
				" m_iRatio = "+m_iRatio+"\n"+
				" m_iMaxBet = "+m_iMaxBet+"\n"+
				" m_iMinLineBet = "+m_iMinLineBet+"\n"+
				" m_iMaxLineBet = "+m_iMaxLineBet+"\n"+
				" m_iMaxGate = "+m_iMaxGate+"\n"+
				" m_iMinGate = "+m_iMinGate+"\n"+
				" m_iDoubleMaxBet = "+m_iDoubleMaxBet+"\n"+
				" 隨著長度變更押注階段 = "+iG_ArrayToString.toString( m_vecLineBetRange )+"\n"+
				" ==============================="; 

	}
}
