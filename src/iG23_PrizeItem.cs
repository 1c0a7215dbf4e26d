/*
 * One winning light of a round: its position, people, colour and odds, with enums naming the
 * BRILALIN_Protocol people and colour values.
 */
using UnityEngine;
using System;
using System.Linq.Expressions;
using Bralefen.Serialization;

public class iG23_PrizeItem : Serializable
{
	/// <summary>The people of a light (m_cSymbolPeople), BRILALIN_Protocol.PEOPLE_*.</summary>
	public enum SymbolType
	{
		MONKEY = BRILALIN_Protocol.PEOPLE_MONKEY,
		/// <summary>
		/// BOY carries PEOPLE_PIG, value 2.
		/// </summary>
		BOY = BRILALIN_Protocol.PEOPLE_PIG,
		MONK = BRILALIN_Protocol.PEOPLE_MONK,
		BULL = BRILALIN_Protocol.PEOPLE_BULL,
	}

	/// <summary>The colour of a light (m_cSymbolColor), BRILALIN_Protocol.COLOR_*.</summary>
	public enum LightColor
	{
		RED = BRILALIN_Protocol.COLOR_RED,
		GREEN = BRILALIN_Protocol.COLOR_GREEN,
		YELLOW = BRILALIN_Protocol.COLOR_YELLOW,
	}

	/// <summary>
	/// No constructor sets these, so a new item has people 0 and colour 0, the PEOPLE_NONE and
	/// COLOR_ERROR values.
	/// </summary>
	public sbyte m_cPrizePosition;
	public sbyte m_cSymbolPeople;
	public sbyte m_cSymbolColor;
	public int m_iOdds;

	#region Serializable implementation
	
	public void GetObjectData( SerializationInfo info )
	{
		// Reordering these calls changes the sequence of values the serializer receives.
		info.AddValue<sbyte>( () => this.m_cPrizePosition );
		info.AddValue<sbyte>( () => this.m_cSymbolPeople );
		info.AddValue<sbyte>( () => this.m_cSymbolColor );
		info.AddValue<int>( () => this.m_iOdds );
	}
	#endregion

	public string toString()
	{
		string szMsg = "\n ========== PrizeItem ==========";
		szMsg += "\n 獎項位置 = " + m_cPrizePosition;
		szMsg += "\n 主遊戲人物 = " + m_cSymbolPeople;
		szMsg += "\n 主遊戲顏色 = " + m_cSymbolColor;
		szMsg += "\n 獎項odds = " + m_iOdds;
		szMsg += "\n ================================";
		return szMsg;
	}
}
