/*
 * Holds the roulette game's shared state in static fields that any class reads and writes
 * directly, with no locking or access control. The constructor must run once before the lists are
 * used, since only it allocates them. initNewRound clears the per-round bet data and error flags.
 * The six timestamp strings record when each stage of a round was sent or received. getTimeLogMsg
 * joins them into one tagged line for timeout reports, and clearTimeLog blanks them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RL_GameData
{
	public static iG07_ThemeSetting m_ThemeSetting;
	public static int m_iGameState;
	public static List<uint> m_vecLastBall; // 上幾盤結果

	public static int m_iNewBall;//new
	public static List<uint> m_vecHotBall; // 最近出現號碼 最熱號 3個
	public static List<uint> m_vecColdBall; // 最近最冷號碼 3個
	public static uint m_uiRoundNo; // 目前盤號
	public static List<int> m_vecRollCount; //new
	public static List<uint> m_vecTopWinner; // 贏家排行榜

	public static int m_iRecoverMoney;

	public static int m_iHandSpeed; //new

	public static int m_iTotalBet;//new
	public static List<uint> m_vecBetID;//new
	public static List<uint> m_vecBetAmount;//new
	public static int m_iBetResult;//new
	public static int m_iCurrentState;//new

	public static uint m_iBallNum;//new
	public static int m_iBallPathNum;//new
	public static int m_iWasteTimerDelay;//new

	public static int m_iFrameNum;

	public static uint m_iTotalWin;//new
	public static List<string> m_vecRankName;
	public static List<uint> m_vecRankWin; // 贏家排行榜
	
	public static bool m_bJoinLobbyComplete; //已做完 JoinLobby 所有動作
	
	public static bool m_bWaitNextRound; //不會馬上進行遊戲，要等到下一盤

	public static long m_iStartRun;
	public static int m_iRoundNoErr = -1;
	public static bool m_bRecvBetErr = false;
	public static bool m_bFinalBetErr = false;
	
	public static string m_szRecvBetSt = string.Empty;
	public static string m_szSendBet = string.Empty;
	public static string m_szRecvBetAck = string.Empty;
	public static string m_szRecvBetEnd = string.Empty;
	public static string m_szRecvDraw = string.Empty;
	public static string m_szRecvResult = string.Empty;

	/// <summary>
	/// Although this is an instance constructor, it assigns the static fields, so creating any
	/// RL_GameData replaces every shared list and the theme setting with fresh empty ones.
	/// </summary>
	public RL_GameData()
	{
		m_ThemeSetting = new iG07_ThemeSetting();
		m_vecLastBall = new List<uint>();
		m_vecHotBall = new List<uint>();
		m_vecColdBall = new List<uint>();
		m_vecRollCount = new List<int>();
		
		m_vecTopWinner = new List<uint>();
		
		m_vecBetID = new List<uint>();
		m_vecBetAmount = new List<uint>();
		
		m_vecRankName = new List<string>();
		m_vecRankWin = new List<uint>();
	}
	
	/// <summary>
	/// Puts new List objects into the bet fields instead of clearing the old ones, so code still
	/// holding the old list references keeps the previous round's bets. The round number, ball
	/// history and rankings are left as they are.
	/// </summary>
	public static void initNewRound()
	{
		m_bWaitNextRound = false;
		
		m_bRecvBetErr = false;
		m_bFinalBetErr = false;
		
		m_iTotalBet = 0;
		m_vecBetID = new List<uint>();
		m_vecBetAmount = new List<uint>();
	}

	/// <summary>
	/// DateTime ticks are 100 ns each, so multiplying by 1e-7 gives seconds; for example,
	/// 25,000,000 ticks since m_iStartRun logs as 2.5 seconds.
	/// </summary>
	public static void printRunTime(string msg)
	{
		long currentTicks = DateTime.Now.Ticks;
		double timecnt = (currentTicks - m_iStartRun) * 1e-7;
		DebugConsole.Log("◈◇ " + msg + " = " + timecnt + " 秒 ◇◈", Color.cyan);
	}

	/// <summary>
	/// Appends only the stages that have a timestamp, in send/receive order and each behind its own
	/// tag. If all six strings are empty, it returns an empty string.
	/// </summary>
	public static string getTimeLogMsg()
	{
		string msg = string.Empty;

		if (m_szRecvBetSt != string.Empty) msg += " [recvBetSt]" + m_szRecvBetSt;

		if (m_szSendBet != string.Empty) msg += " [sendBet]" + m_szSendBet;

		if (m_szRecvBetAck != string.Empty) msg += " [recvBetAck]" + m_szRecvBetAck;
		
		if (m_szRecvBetEnd != string.Empty) msg += " [recvBetEnd]" + m_szRecvBetEnd;
		
		if (m_szRecvDraw != string.Empty) msg += " [recvDraw]" + m_szRecvDraw;

		if (m_szRecvResult != string.Empty) msg += " [recvRes]" + m_szRecvResult;

		return msg;
	}
	public static void clearTimeLog()
	{
		m_szRecvBetSt = string.Empty;
		m_szSendBet = string.Empty;
		m_szRecvBetAck = string.Empty;
		m_szRecvBetEnd = string.Empty;
		m_szRecvDraw = string.Empty;
		m_szRecvResult = string.Empty;
	}
}
