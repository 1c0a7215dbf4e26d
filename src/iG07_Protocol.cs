/*
 * Protocol values shared by the roulette client and the local server: command ids in both
 * directions, game states, bet result codes, and two serializable payloads whose GetObjectData
 * fixes the field order. The readers in iG07_Join_Recv and the writers in Roulette_LocalSever rely
 * on these values and orders matching, so a change here must be made on both sides.
 */
using System;
using System.Collections.Generic;
using Bralefen.Common;
using Bralefen.Serialization;

public class iG07_Protocol
{
    /// <summary>
    /// PREPARE is -1 and the rest count up from WAIT = 0; the local server reports WAIT on join and
    /// BETTING in every ack.
    /// </summary>
    public enum EM_GAME_STATE { PREPARE= -1, WAIT = 0, BETTING, PREPARE_DRAWING, DRAWING, RESULTING }

    #region //====================================================
    // 伺服器回應包

    public const int ROU_G2U_JOIN_LOBBY_COMPLETE = 0x0;
    /// <summary>
    /// Shares its value with ROU_U2G_ROLL_REQ, which travels the other way.
    /// </summary>
    public const int ROU_G2U_UPDATE_BET_STATE = 0x1;
    public const int ROU_G2U_ROLL_ACK = 0x2;
    public const int ROU_G2U_GAME_BETTING = 0x0B;
    public const int ROU_G2U_GAME_PREPARE_DRAWING = 0x0C;
    public const int ROU_G2U_GAME_DRAWING = 0x0D;
    public const int ROU_G2U_GAME_RESULTING = 0x0E;

    /// <summary>
    /// The server commands as RL_MainGame.OnCommand switches on them; each value is the matching
    /// ROU_G2U_ constant.
    /// </summary>
    public enum iGCmd
    {
        JOIN_LOBBY_COMPLETE = ROU_G2U_JOIN_LOBBY_COMPLETE,
        ROLL_ACK = ROU_G2U_ROLL_ACK,
        GAME_BETTING = ROU_G2U_GAME_BETTING,
        /// <summary>
        /// Stop-betting uses the prepare-drawing id; ROU_G2U_UPDATE_BET_STATE has no member here.
        /// </summary>
        GAME_STOP_BETTING = ROU_G2U_GAME_PREPARE_DRAWING,
        GAME_DRAWING = ROU_G2U_GAME_DRAWING,
        GAME_RESULTING = ROU_G2U_GAME_RESULTING,
    }

    #endregion //====================================================

    #region //====================================================
    // 客戶端請求包

    public const int ROU_U2G_ROLL_REQ = 0x1;
    public const int ROU_U2G_CLIENT_MSG = 0x14;
    #endregion //====================================================

    #region //====================================================
    // BET_RESULT

    public const int BET_RESULT_SUCCESS = 0;
    /// <summary>
    /// The local server returns NO_BET for a closed or wrong round, malformed lists, a total under
    /// the minimum or a spot id over 156, then checks NOMONEY, TOTAL_BET_LIMIT, and
    /// SINGLE_BET_LIMIT per spot; the client stops reading acks after 1, 2 or 3.
    /// </summary>
    public const int BET_RESULT_NOMONEY = 1;
    public const int BET_RESULT_TOTAL_BET_LIMIT = 2;
    public const int BET_RESULT_SINGLE_BET_LIMIT = 3;
    public const int BET_RESULT_NO_BET = 4;
    #endregion //====================================================
}

/// <summary>
/// The local server fills only the total win and the round number.
/// </summary>
public class iG07_RecvResulting : Serializable
{
    public uint m_iTotalWin;
    public List<string> m_vecRankName;
    public List<uint> m_vecRankWin;
    public uint m_uiRoundNO;
    /// <summary>
    /// A fresh object has empty rather than null rank lists.
    /// </summary>
    public iG07_RecvResulting()
    {
        m_vecRankName = new List<string>();
        m_vecRankWin = new List<uint>();
    }

    /// <summary>
    /// Field order: total win, rank names as wide strings, rank wins, round number.
    /// </summary>
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue<uint>(() => m_iTotalWin);
        info.AddValue<List<string>>(() => m_vecRankName, StringType.WIDE);
        info.AddValue<List<uint>>(() => m_vecRankWin);
        info.AddValue<uint>(() => m_uiRoundNO);
    }

    public string toString()
    {
        string str = string.Empty;
        for (int i = 0, imax = m_vecRankName.Count; i < imax; i++)
        {
            str += m_vecRankName[i] + (i == imax - 1 ? string.Empty : ", ");
        }
        // The rank wins come from RL_GameData, not from this object; Recv_GameResulting copies
        // them there before calling this.
        return "█ ROU_G2U_GAME_RESULTING 得獎結果(結算)" +
            "\n玩家總贏 = " + m_iTotalWin +
            "\n排行榜玩家名稱 = " + str +
            "\n排行榜玩家總贏 = " + _toString(RL_GameData.m_vecRankWin.ToArray()) +
            "\n收到的局號 = " + m_uiRoundNO +
            "\n目前進行的局號 = " + RL_GameData.m_uiRoundNo;
    }

    private string _toString(uint[] arr)
    {
        string str = string.Empty;
        for (int i = 0, imax = arr.Length; i < imax; i++)
        {
            str += arr[i] + (i == imax - 1 ? string.Empty : ", ");
        }
        return str;
    }
}

/// <summary>
/// m_iMinBet and m_iMaxBet bound a bet's total, while the two lists give per-spot limits indexed by
/// Roulette_LocalSever._getTypeIndex from 0 to 6, so the local server needs seven entries in each.
/// </summary>
public class iG07_ThemeSetting : Serializable
{
    // 押注時間
    public int m_iBetTime;
    // 最小門檻
    public int m_iMinGate;
    // 最大門檻
    public int m_iMaxGate;
    // 最小押注
    public int m_iMinBet;
    // 最大押注
    public int m_iMaxBet;
    // 幣值比
    public int m_iMoneyRatio;
    // 最小押注列表
    public List<int> m_vecMinBet;
    // 最大押注列表
    public List<int> m_vecMaxBet;
    // 閒置局數
    public int m_iIdleRound;
    public iG07_ThemeSetting()
    {
        m_vecMinBet = new List<int>();
        m_vecMaxBet = new List<int>();
    }

    /// <summary>
    /// Readers and writers rely on this order, with the two lists between money ratio and idle
    /// round.
    /// </summary>
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(()=> m_iBetTime);
        info.AddValue<int>(() => m_iMinGate);
        info.AddValue<int>(() => m_iMaxGate);
        info.AddValue<int>(() => m_iMinBet);
        info.AddValue<int>(() => m_iMaxBet);
        info.AddValue<int>(() => m_iMoneyRatio);
        info.AddValue<List<int>>(() => m_vecMinBet);
        info.AddValue<List<int>>(() => m_vecMaxBet);
        info.AddValue<int>(() => m_iIdleRound);
    }

    public string toString()
    {
        return "\n ========== ThemeSetting ==========" +
                "\n 押注時間 = " + m_iBetTime +
                "\n 最小門檻 = " + m_iMinGate +
                "\n 最大門檻 = " + m_iMaxGate +
                "\n 最小押注 = " + m_iMinBet +
                "\n 最大押注 = " + m_iMaxBet +
                "\n 幣值比 = " + m_iMoneyRatio +
                "\n 最小押注列表 = " + iG_ArrayToString.toString(m_vecMinBet.ToArray()) +
                "\n 最大押注列表 = " + iG_ArrayToString.toString(m_vecMaxBet.ToArray()) +
                "\n 閒置局數 = " + m_iIdleRound +
                "\n ===============================";

    }
}
