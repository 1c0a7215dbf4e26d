using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The round data Monkey3D_Join_Recv stores for the stages: the theme, the room, the history and
/// odds, this round's bet, prize and win, and the flags that tell a round the client skips.
/// </summary>
public class Monkey3D_GameData
{
	private static Monkey3D_GameData m_Instance = new Monkey3D_GameData();
	public static Monkey3D_GameData Instance
	{
		get { return m_Instance; }
	}

	public bool						m_bJoinLobbyComplete	= false;
	public iG04_ThemeInfo			m_ThemeSetting			= new iG04_ThemeInfo();

	public uint						m_uiRoundNo;						// 局號
	public uint						m_iRoundNoErr;						// 已回報過局號錯誤的局
	public int						m_iRoomID;							// 房間ID
	public int						m_iMachineID;						// 機台ID
	public sbyte					m_cBackGround;						// 背景ID
	public sbyte					m_cBackMusic;						// 背景音樂ID
	public List<iG04_HistoryItem>	m_vecHistoryItem		= new List<iG04_HistoryItem>();
	public List<int>				m_vecOddsList			= new List<int>();	// 每個押注的odds
	public int						m_iRandomSeed;						// 視效表現同步亂數

	public iG04_BetInfo				m_betInfo				= new iG04_BetInfo();
	public int						m_iTotalBet;
	public sbyte					m_cBetState;
	public iG04_PrizeInfo			m_prizeInfo;
	public int						m_iTotalWin;						// 總贏分 (credit)
	public int						m_iMainWin;
	public int						m_iBaccaratWin;
	public int						m_iBonusWin;

	public bool						m_bWaitNextRound		= false;	// 本局不參加, 等下一局
	public bool						m_bRecvBetErr			= false;	// 本局收到未知的押注錯誤
	public bool						m_bFinalBetErr			= false;	// 本局最終押注失敗

	public long						m_iStartRun;						// 計時起點 (DateTime ticks)
	private string					m_szTimeLog				= string.Empty;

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
	/// The fight music of this round's enemy (enemy slot 0: 1 god, 2 dragon, 3 princess, 4 spider).
	/// </summary>
	public AudioClip getFightBGM()
	{
		Monkey3D_SoundMgr snd	= Mk3D_GlobalResource.Instance.SndMgr;
		switch( m_prizeInfo.m_vecEnemySlot[0] )
		{
		case Monkey3D_Protocol.ENEMY_GOD:		return snd.BGM_GOD;
		case Monkey3D_Protocol.ENEMY_DRAGON:	return snd.BGM_DRAGON;
		case Monkey3D_Protocol.ENEMY_PRINCESS:	return snd.BGM_PRINCESS;
		default:								return snd.BGM_SPIDER;
		}
	}
}
