/*
 * Holds the game's shared state as static fields, with no instance logic. Obvodex_Join_Recv writes
 * the server's lobby, jackpot, roll, settle and free-game results here, and Obvodex_Join_Send
 * records the total bet of each roll request. Display code such as Obvodex_WinPrize reads these
 * values afterwards.
 */
using UnityEngine;

public class Obvodex_GameData {

	public static iG11_ThemeSetting m_themeSetting = null;
	public static iG11_GameSetting  m_gameSetting;
	public static iG11_RecoverData	m_recoverData;
	public static int m_curJPBoardValue;
	public static int m_JPBoardValue;
	public static int m_winType;
	public static int m_totalWin;
	public static int m_freeWinTimes;
	public static int m_winJPValue;
	public static iG11_WinInfo m_sMWinInfo;
	public static int m_iFailResult;
	public static int m_iBet;
	public static int m_iCredit;
	public static int m_dMoney;
	public static int m_iMainWin;
	public static int m_iFreeWin;
	public static int m_iDoubleWin;
	public static int m_iTotalWin;
	public static int m_bonusFreeTimes;
	public static int m_freeWinCredit;
	public static int m_totalFreeWinCredit;
	public static int m_remainderFreeCounts;
	public static int m_iFreeTotalWin;
	public static int m_iMainTotalWin;
	public static int m_iTotalBet;
	public static bool m_bJoinLobbyComplete;
}
