/*
 * Holds the theme's shared game state as static fields with no instance members, so any script can
 * read or overwrite them directly, and the values last for the whole process. Only m_themeSetting
 * and m_bJoinLobbyComplete get initial values, null and false. The lists start null until other
 * code assigns them.
 */
using UnityEngine;
using System.Collections.Generic;
using lannelio;

public class Africa_GameData
{
    //*****static cs define***//
    public static iG17_ThemeSetting m_themeSetting = null;
    public static iG17_GameSetting m_gameSetting;
    public static iG17_RecoverData m_recoverData;
    public static List<int> m_curJPBoardValues;
    public static iG17_ReelInfo m_ReelInfo;
    public static int m_iNextStatus;
    public static int m_iTotalWin;
	public static List<int> m_vecFirstReelFace;
    /// <summary>
    /// WheelMgr.CanShowWild reads this as at least 15 entries in rows of five, with column i at
    /// indices i, i + 5 and i + 10.
    /// </summary>
    public static List<int> m_vecMainReelFace;
    public static List<iG17_WinLine> m_vecWinLines;

    public static int m_iRemainingBonusTimes;
    public static int m_iCurBonusLevel;

	
    public static int m_iThisWin;
    public static int m_iAccumulateBonusWin;

    public static int m_iBonusItem;

    public static int m_iCurLvRemainingJPTimes;
    public static int m_iJPTargetScores;

    public static List<int> m_vecJPValueList;
    public static int m_iCurJPLevel;
    public static int m_iThisJPScores;
    public static int m_iCurLvAccumulateJPScores;
    public static List<int> m_vecCurLvJPScoresMap;

    ////用來判斷當前贏的JP是什麼以及Mini的數值
    ////Main =    1
    ////Grad =    2
    ////Mini =    3
    public static int m_iFinalWinJPType;                 //存當前贏的JP類別(Main, Grand, Mini)
    public static int m_iFinalJPWin;                     //存當前贏的JP數值  (Mini)
    public static List<int> m_vecJPValue;                //存當前贏的JP數值  (Main, Grand)

    public static int m_iCheatItem;

    public static int m_iTotalBet;

    public static bool m_bJoinLobbyComplete = false;
    //*****static cs define***//
}
