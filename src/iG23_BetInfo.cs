using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Bralefen.Serialization;

/// <summary>
/// Bets for one round, with one slot per bet id 0 to 14 from BRILALIN_Protocol.
/// </summary>
public class iG23_BetInfo : Serializable
{
	public List<int> m_vecBetList;

	// constructor
	public iG23_BetInfo() {
		m_vecBetList = new List<int>();

		// This fills all 15 slots with zero so they can be indexed by bet id without growing the
		// list.
		for( int i = 0; i < 15; i++ )
		{
			m_vecBetList.Add(0);
		}
	}

	#region Serializable implementation
	
	public void GetObjectData( SerializationInfo info )
	{
		info.AddValue<List<int>>( () => this.m_vecBetList );
	}
	#endregion
	
	public string toString()
	{
		string szMsg = "\n ========== BetInfo ==========";
		szMsg += "\n 遊戲押注 = " + iG_ArrayToString.toString( this.m_vecBetList );
		szMsg += "\n ===============================";
		return szMsg;
	}
}
