/*
 * Result of one round as the game reports it: bonus score, enemy slots, the list of winning
 * lights, main prize type, baccarat result and odds, and the enemy that fights. The nested enums
 * name only some of the BRILALIN_Protocol values those sbyte fields hold, so casts of other values
 * give unnamed members.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Bralefen.Serialization;

public class iG23_PrizeInfo : Serializable
{
	/// <summary>The main-game prize type (m_cPrizeType), BRILALIN_Protocol.MAIN_PRIZE_*: 0 is no win.</summary>
	public enum PrizeType
	{
		NO_WIN = BRILALIN_Protocol.MAIN_PRIZE_NORMAL,
	}

	/// <summary>The enemies of m_vecEnemySlot and m_cFight, BRILALIN_Protocol.ENEMY_*.</summary>
	public enum Enemy
	{
		/// <summary>
		/// Only two enemies are named here; BRILALIN_TimeOutChk.Fight covers all four ENEMY_*
		/// values.
		/// </summary>
		GOD = BRILALIN_Protocol.ENEMY_GOD,
		DRAGON = BRILALIN_Protocol.ENEMY_DRAGON,
	}

	/// <summary>The baccarat result (m_cBaccaratPrize), BRILALIN_Protocol.SYMBOL_BACCARAT_*.</summary>
	public enum Baccarat
	{
		BAKER = BRILALIN_Protocol.SYMBOL_BACCARAT_BANKER,
		TIE = BRILALIN_Protocol.SYMBOL_BACCARAT_DRAW,
		PLAYER = BRILALIN_Protocol.SYMBOL_BACCARAT_PLAYER,
	}

	public int m_iBonusValue;
	public List<sbyte> m_vecEnemySlot;

	public List<iG23_PrizeItem> m_vecPrizeItemList;
	public sbyte m_cPrizeType;
	public sbyte m_cBaccaratPrize;
	public sbyte m_cBaccaratOdds;
	public sbyte m_cFight;		// 此局遊戲出戰角色
	
	// Use this for initialization
	public iG23_PrizeInfo()
	{
		// Both lists start empty rather than null, so toString and GetObjectData can run on a
		// fresh object.
		m_vecEnemySlot = new List<sbyte>();
		m_vecPrizeItemList = new List<iG23_PrizeItem>(); 
	}

	#region Serializable implementation
	
	public void GetObjectData( SerializationInfo info )
	{
		info.AddValue<int>( () => this.m_iBonusValue );
		info.AddValue<List<sbyte>>( () => this.m_vecEnemySlot );
		info.AddValue<List<iG23_PrizeItem>>( () => this.m_vecPrizeItemList );
		info.AddValue<sbyte>( () => this.m_cPrizeType );
		info.AddValue<sbyte>( () => this.m_cBaccaratPrize );
		info.AddValue<sbyte>( () => this.m_cBaccaratOdds );
		info.AddValue<sbyte>( () => this.m_cFight );
	}
	#endregion
	
	public string toString()
	{
		string szPrizeItemList = string.Empty;

		for( int i = 0, len = m_vecPrizeItemList.Count; i < len; ++i)
		{
			// Each item's own text starts with its header line, so the joined list spans several
			// lines with ", " between items.
			szPrizeItemList += m_vecPrizeItemList[i].toString();
			
			if( i != len-1 )
				szPrizeItemList += ", ";
		}
		
		string szMsg = "\n ========== PrizeInfo ==========";
		szMsg += "\n Bonus分數 = " + m_iBonusValue;
		szMsg += "\n 敵人slot = " + iG_ArrayToString.toString( m_vecEnemySlot );
		szMsg += "\n 主遊戲獎項清單 = " + szPrizeItemList;
		szMsg += "\n 主遊戲獎項 = " + m_cPrizeType;
		szMsg += "\n 百家樂獎項 = " + m_cBaccaratPrize;
		szMsg += "\n 百家樂倍率 = " + m_cBaccaratOdds;
		szMsg += "\n 預中戰鬥角色 = " + m_cFight;
		szMsg += "\n ================================";
		return szMsg;
	}
}
