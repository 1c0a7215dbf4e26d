/*
 * Static storage shared by the packet readers and the rest of the game. Aladdin_Join_Recv
 * overwrites these fields as each server reply is read, and Aladdin_Join_Send records the total
 * bet of the last spin request. Readers see whatever the most recent packet wrote.
 */
using UnityEngine;
using System.Collections.Generic;

public class Aladdin_GameData : MonoBehaviour
{
    public static iG12_GameSetting m_gameSetting;
    public static iG12_RecoverData m_recoverData;
    public static iG12_ReelInfo m_reelInfo;
    public static iG12_ThemeSetting m_themeSetting = null;
    public static int m_curJPBoardValue;
    public static int m_JPBoardValue;

    public static int m_nextStatus;
    public static int m_FreeSymbol;
    public static int m_totalWin;
    // 當前是否進free
    public static sbyte m_cIsFeature;
    public static int m_iScatterWin;
    public static int m_NowStatus;
    public static int m_freeWinTimes;
    public static int m_winJPValue;
    public static List<iG12_WinLine> m_winLines;
    public static List<iG12_WinLine> m_vecWinLines;
    public static List<iG12_WinLine> m_vecWinLines2;
    public static List<int> m_mainReelFace;
    /// <summary>
    /// Filled from the last value of a spin ack, read after the main reel face and the win lines.
    /// </summary>
    public static List<int> m_BeforemainReelFace;
    public static List<int> m_vecMainReelFace;
    public static List<int> m_vecMainReelFace2;

    public static int m_iFailResult;	//RESULT_FAIL

    public static int m_iBet;
    public static int m_iCredit;
    public static int m_dMoney;
    public static int m_iMainWin;
    public static int m_iFreeWin;
    public static int m_iDoubleWin;
    public static int m_iTotalWin;

    public static int m_freeWinCredit;
    public static int m_totalFreeWinCredit;
    public static int m_iRemainingFreeTimes;
    public static int m_iFreeSymbol;

    public static int m_iRoundWin;
    public static int m_iFreeMysteryWin;
    public static sbyte m_cFreeWinFree;
    public static int m_iFreeTotalWin;
    public static int m_iMainTotalWin;

    /// <summary>
    /// The whole bet written by Send_SpinReq, not the per-line amount that is sent to the server.
    /// </summary>
    public static int m_iTotalBet;
    public static bool m_bJoinLobbyComplete;
}
