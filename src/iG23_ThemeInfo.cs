/*
 * Table settings for a room: bet time, gate and bet limits for the whole table, the main game and
 * baccarat, coin ratio and idle rounds. Only these ints go through GetObjectData; the two private
 * tables are built in the constructor and used by getDrawMaxBet to derive the tie bet limit from
 * the baccarat maximum.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Bralefen.Serialization;

public class iG23_ThemeInfo : Serializable
{
	public int m_iBetTime;		//押注時間
	public int m_iMinGate;		//最小門檻
	public int m_iMaxGate;		//最大門檻
	public int m_iMinBet;		//最小押注
	public int m_iMaxBet;		//最大押注
	public int m_iMainMinBet;	//主遊戲最小押注
	public int m_iMainMaxBet;	//主遊戲最大押注
	public int m_iBaccaratMinBet;	//百家樂最小押注
	public int m_iBaccaratMaxBet;	//百家樂最大押注
	public int m_iMoneyRatio;	//幣值比
	public int m_iIdleRound;	//閒置局數
	private List<int> m_vecBankPlayerMax; // 檯面最大下注限制
	private List<int> m_vecDrawMax;		// 檯面限制

	// Use this for initialization
	public iG23_ThemeInfo()
	{
		// The two tables are parallel: entry i of the banker/player maxima pairs with entry i of
		// the draw maxima, so they must keep the same length.
		List<int> tmp = new List<int>();
		tmp.Add( 500 );
		tmp.Add( 1000 );
		tmp.Add( 2000 );
		tmp.Add( 5000 );
		tmp.Add( 9900 );
		this.m_vecBankPlayerMax = tmp;

		tmp = new List<int>();
		tmp.Add( 100 );
		tmp.Add( 200 );
		tmp.Add( 400 );
		tmp.Add( 1000 );
		tmp.Add( 2000 );
		this.m_vecDrawMax = tmp;
	}

	#region Serializable implementation
	
	public void GetObjectData( SerializationInfo info )
	{
		info.AddValue<int>( () => this.m_iBetTime );
		info.AddValue<int>( () => this.m_iMinGate );
		info.AddValue<int>( () => this.m_iMaxGate );
		info.AddValue<int>( () => this.m_iMinBet );
		info.AddValue<int>( () => this.m_iMaxBet );
		info.AddValue<int>( () => this.m_iMainMinBet );
		info.AddValue<int>( () => this.m_iMainMaxBet );
		info.AddValue<int>( () => this.m_iBaccaratMinBet );
		info.AddValue<int>( () => this.m_iBaccaratMaxBet );
		info.AddValue<int>( () => this.m_iMoneyRatio );
		info.AddValue<int>( () => this.m_iIdleRound );
	}
	#endregion
	
	public string toString()
	{
		string szMsg = "\n ========== ThemeInfo ==========";
		szMsg += "\n 押注時間 = " + this.m_iBetTime;
		szMsg += "\n 最小門檻 = " + this.m_iMinGate;
		szMsg += "\n 最大門檻 = " + this.m_iMaxGate;
		szMsg += "\n 最小押注 = " + this.m_iMinBet;
		szMsg += "\n 最大押注 = " + this.m_iMaxBet;
		szMsg += "\n 主遊戲最小押注 = " + this.m_iMainMinBet;
		szMsg += "\n 主遊戲最大押注 = " + this.m_iMainMaxBet;
		szMsg += "\n 百家樂最小押注 = " + this.m_iBaccaratMinBet;
		szMsg += "\n 百家樂最大押注 = " + this.m_iBaccaratMaxBet;
		szMsg += "\n 幣值比 = " + this.m_iMoneyRatio;
		szMsg += "\n 閒置局數 = " + this.m_iIdleRound;
		szMsg += "\n ===============================";
		
		return szMsg;
	}

	// 檯面下注限制
	public int getDrawMaxBet()
	{
		int iDrawMaxBet = this.m_vecDrawMax[0];

		// Looks up the exact baccarat maximum; e.g. 2000 is index 2 and gives 400, 9900 gives
		// 2000, and a value not in the table, such as 3000 or 0, keeps the first draw entry, 100.
		for( int i = 0, len = this.m_vecBankPlayerMax.Count; i < len; ++i )
		{
			if( this.m_iBaccaratMaxBet == this.m_vecBankPlayerMax[i] )
			{
				iDrawMaxBet = this.m_vecDrawMax[i];
				break;
			}
		}

		return iDrawMaxBet;
	}
}
