using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The round data BRILALIN_Join_Recv stores for the stages: the theme, the room, the history and
/// odds, this round's bet, prize and win, and the flags that tell a round the client skips.
/// </summary>
public class BRILALIN_GameData
{
	private static BRILALIN_GameData m_Instance = new BRILALIN_GameData();
	public static BRILALIN_GameData Instance
	{
		get { return m_Instance; }
	}

	public bool						m_bJoinLobbyComplete	= false;
	public iG23_ThemeInfo			m_ThemeSetting			= new iG23_ThemeInfo();

	public uint						m_uiRoundNo;						// 局號
	public uint						m_iRoundNoErr;						// 已回報過局號錯誤的局
	public int						m_iRoomID;							// 房間ID
	public int						m_iMachineID;						// 機台ID
	public int						m_cBackGround;						// 背景ID
	public int						m_cBackMusic;						// 背景音樂ID (BGM_NORMAL index)
	public List<iG23_HistoryItem>	m_vecHistoryItem		= new List<iG23_HistoryItem>();
	public List<int>				m_vecOddsList			= new List<int>();	// 每個押注的odds
	public int						m_iRandomSeed;						// 視效表現同步亂數

	public iG23_BetInfo				m_betInfo				= new iG23_BetInfo();
	public int						m_iTotalBet;
	public sbyte					m_cBetState;
	public iG23_PrizeInfo			m_prizeInfo;
	public int						m_iTotalWin;						// 總贏分 (credit)
	public int						m_iMainWin;
	public int						m_iBaccaratWin;
	public int						m_iBonusWin;

	public bool						m_bWaitNextRound		= false;	// 本局不參加, 等下一局
	public bool						m_bRecvBetErr			= false;	// 本局收到未知的押注錯誤
	public bool						m_bFinalBetErr			= false;	// 本局最終押注失敗

	public long						m_iStartRun;						// 計時起點 (DateTime ticks)
	private string					m_szTimeLog				= string.Empty;

	public void setRandomSeed( int iSeed )
	{
		m_iRandomSeed = iSeed;
	}

	public void setBackGround( int iBackGround )
	{
		m_cBackGround = iBackGround;
	}

	public void setBackMusic( int iBackMusic )
	{
		m_cBackMusic = iBackMusic;
	}

	/// <summary>
	/// Logs the seconds since m_iStartRun under the given name and keeps it for the time log.
	/// </summary>
	public void printRunTime( string name )
	{
		double sec			= ( DateTime.Now.Ticks - m_iStartRun ) * 0.0000001;
		string msg			= name + " = " + sec.ToString("0.00") + "s";
		m_szTimeLog			+= "[" + msg + "]";
		DebugConsole.Log( msg );
	}

	public string getTimeLogMsg()
	{
		return " [round]" + m_uiRoundNo + " " + m_szTimeLog;
	}

	public void clearTimeLog()
	{
		m_szTimeLog			= string.Empty;
	}

	/// <summary>
	/// The fight music of this round's enemy: the enemy of equal slots, otherwise the one met
	/// through the door or cave (m_cFight): 1 god, 2 dragon, 3 princess, 4 spider.
	/// </summary>
	public AudioClip getFightBGM()
	{
		BRILALIN_SoundMgr snd	= BRILALIN_GlobalResource.Instance.SndMgr;
		int iEnemy				= m_prizeInfo.m_vecEnemySlot[0] == m_prizeInfo.m_vecEnemySlot[1] ? m_prizeInfo.m_vecEnemySlot[0] : m_prizeInfo.m_cFight;
		switch( iEnemy )
		{
		case BRILALIN_Protocol.ENEMY_GOD:		return snd.BGM_GOD;
		case BRILALIN_Protocol.ENEMY_DRAGON:	return snd.BGM_DRAGON;
		case BRILALIN_Protocol.ENEMY_PRINCESS:	return snd.BGM_PRINCESS;
		default:								return snd.BGM_SPIDER;
		}
	}
}
