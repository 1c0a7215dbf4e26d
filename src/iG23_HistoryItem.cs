/*
 * One past round's result for history display: prize type, people, colour, light position, every
 * lit position and the baccarat result, handed to the serializer in a fixed field order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Bralefen.Serialization;

public class iG23_HistoryItem : Serializable
{
	public sbyte m_cPrizeType;
	public sbyte m_cSymbolPeople;
	public sbyte m_cSymbolColor;
	public sbyte m_cPosition;
	public List<sbyte> m_vecHitLight;
	public sbyte m_cBaccaratPrize;

	// constructor
	public iG23_HistoryItem() {
		m_vecHitLight = new List<sbyte>();
	}
	
	#region Serializable implementation
	
	public void GetObjectData( SerializationInfo info )
	{
		// Reordering these calls changes the sequence of values the serializer receives.
		info.AddValue<sbyte>( () => this.m_cPrizeType );
		info.AddValue<sbyte>( () => this.m_cSymbolPeople );
		info.AddValue<sbyte>( () => this.m_cSymbolColor );
		info.AddValue<sbyte>( () => this.m_cPosition );
		info.AddValue<List<sbyte>>( () => this.m_vecHitLight );
		info.AddValue<sbyte>( () => this.m_cBaccaratPrize );
	}
	#endregion
	
	public string toString()
	{
		string szLights = string.Empty;
		int len = m_vecHitLight.Count;

		int i = 0;
		foreach( sbyte aa in m_vecHitLight )
		{
			szLights += aa;
			
			// Only puts a separator between items, e.g. lights 3, 7, 12 give "3, 7, 12"; an empty
			// list leaves the text empty.
			if( i < len-1 )
				szLights += ", ";
			++i;
		}
		
		string szMsg = "\n ========== HistoryItem ==========";
		szMsg += "\n 主遊戲獎項 = " + m_cPrizeType
			+ ", 主遊戲角色 = " + m_cSymbolPeople
				+ ", 主遊戲顏色 = " + m_cSymbolColor
				+ ", 主遊戲燈號位置 = " + m_cPosition;
		szMsg += "\n 主遊戲所有亮燈位置 = " + szLights;
		szMsg += "\n 百家樂獎項 = " + m_cBaccaratPrize;
		return szMsg;
	}
}
