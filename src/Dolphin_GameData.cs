using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static store shared by Dolphin_Join_Recv and the game screens. Each ack overwrites only the
/// fields it reads. m_nextStatus: 0 main game, 1 fever, 2 bonus.
/// </summary>
public class Dolphin_GameData : MonoBehaviour
{
    public static iG01_ThemeSetting m_ThemeSetting;
    public static iG01_GameSetting m_gameSetting;
    public static iG01_RecoverData m_recoverData;

    public static bool m_bJoinLobbyComplete;
    public static int m_nextStatus;
    public static int m_feverSymbol;
    public static int m_totalWin;
    public static List<int> m_mainReelFace = new List<int>();
    public static List<iG01_WinLine> m_winLines = new List<iG01_WinLine>();
    public static int m_iTotalBet;

    // Bonus game
    public static int m_bonusSymbol;
    public static int m_bonusOdds;
    public static int m_level;
    public static int m_remainingBonusGameTimes;
}
