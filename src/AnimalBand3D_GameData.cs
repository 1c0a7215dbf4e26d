/*
 * Holds the game's shared state in static fields: theme, room and machine identifiers, the
 * previous round's panel state and history, odds tables, the current bet and prize, error flags
 * and debug timing strings. The instance constructor resets several of these statics, so creating
 * the component reinitialises them for every reader. getTimeLogMsg joins the debug strings into
 * one log line.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using We5CsvReader;

public class AnimalBand3D_GameData : MonoBehaviour
{
    //ThemeSetting
    public static iG08_ThemeInfo m_ThemeSetting;
    public static uint m_uiRoomID;
    public static uint m_uiMachineID;
    public static uint m_uiRoundNo;
    //PanelInit
    public static int AnimalMaxNum = 24;
    public static sbyte m_preArrowIndex;
    public static sbyte m_preAnimalPosOffset;
    public static sbyte m_preTurnPokerCard;
    public static List<sbyte> m_preTurnListColor;
    public static List<iG08_HistoryItem> m_preTurnHistory;
    public static List<Int16> m_mainOddsList;
    public static List<Int16> m_pokerOddsList;

    //Play
    public static int m_iRandomSeed;
    public static iG08_HistoryItem m_lastHisoryItem;
    public static iG08_BetInfo m_betInfo;
    public static int m_iTotalBet;//總下注金額
    public static int m_cBetState;//下注狀態 0：尚未下注 1：已下注(含投注待結)
    //每局開獎結果 m_cBetState==0時有效
    public static iG08_PrizeInfo m_prizeInfo;
    public static float m_iTotalWin;
    public static bool m_bJoinLobbyComplete;
    public static bool m_bWaitNextRound;
    public static int m_iRoundNoErr = -1;
    public static bool m_bRecvBetErr;
    public static bool m_bFinalBetErr;
    public static float YouWinOdds = 99;
    public static float BigWinOdds = 499;

    /// <summary>
    /// The colour codes of the light ring and the prize (iG08_SYMBOL_COLOR): 1 red, 2 green, 3
    /// yellow.
    /// </summary>
    public enum eM_COLOR
    {
        RED = 1,
        GREEN,
        YELLOW,
    }

    //debug
    public static string m_szRecvBetSt = string.Empty;
    public static string m_szSendBet = string.Empty;
    public static string m_szRecvBetAck = string.Empty;
    public static string m_szRecvBetEnd = string.Empty;
    public static string m_szRecvDraw = string.Empty;
    public static string m_szRecvResult = string.Empty;

    /// <summary>
    /// Replaces the static theme and history each time an instance is constructed. The history
    /// always starts with ten default items, so indexes 0 to 9 are valid straight away.
    /// </summary>
    public AnimalBand3D_GameData()
    {
        //ThemeSetting
        m_ThemeSetting = new iG08_ThemeInfo();

        m_preTurnHistory = new List<iG08_HistoryItem>();
        for (int i = 0; i < 10; i++)
        {
            m_preTurnHistory.Add(new iG08_HistoryItem());
        }

        // The arguments are capacities, not counts. Both odds lists start empty and must be filled
        // with Add before they are indexed.
        m_mainOddsList = new List<Int16>(12);
        m_pokerOddsList = new List<Int16>(3);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Appends each non-empty debug stamp, preceded by a space and its tag, in a fixed order: bet
    /// start, send, ack, bet end, draw, result. If all stamps are empty, the result is
    /// string.Empty.
    /// </summary>
    public static string getTimeLogMsg()
    {
        string strLog = string.Empty;

        if (m_szRecvBetSt != string.Empty)
        {
            strLog += " [recvBetSt]" + m_szRecvBetSt;
        }
        if (m_szSendBet != string.Empty)
        {
            strLog += " [sendBet]" + m_szSendBet;
        }
        if (m_szRecvBetAck != string.Empty)
        {
            strLog += " [recvBetAck]" + m_szRecvBetAck;
        }
        if (m_szRecvBetEnd != string.Empty)
        {
            strLog += " [recvBetEnd]" + m_szRecvBetEnd;
        }
        if (m_szRecvDraw != string.Empty)
        {
            strLog += " [recvDraw]" + m_szRecvDraw;
        }
        if (m_szRecvResult != string.Empty)
        {
            strLog += " [recvRes]" + m_szRecvResult;
        }

        return strLog;
    }
}
