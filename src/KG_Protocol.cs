/*
 * Defines the numbers both ends agree on and the serializable records carried in the join reply.
 * Africa_Protocol holds message type codes for each direction, result codes, bonus item and main
 * symbol IDs, and game statuses; the client dispatch and the local server switch compare
 * Command.type against these. The iG17_ classes describe settings, odds, reel strips and recovery
 * state. Each lists its fields to a SerializationInfo in a fixed order in GetObjectData, and the
 * constructors create the list fields so callers can add to them at once.
 */
using System;
using System.Collections.Generic;
using Bralefen;
using Bralefen.Common;
using Bralefen.Serialization;

#region COMMAND

/// <summary>
/// A request and its reply share a number; for example, the spin request and the spin reply are
/// both 10. Every code stays below 256 because Command takes the type as a byte.
/// </summary>
public class Africa_Protocol
{
// SERVER TO USER
////////////////////////////
// JOIN
    public const int AFRICA_G2U_JOIN_LOBBY_COMPLETE                   =  0 ;
    /// <summary>
    /// The client dispatch handles the jackpot broadcast under AFRICA_G2U_BROADCAST_JP_ACK (102),
    /// not under this code.
    /// </summary>
    public const int AFRICA_G2U_BORADCAST_JP                          =  1 ;
    public const int AFRICA_G2U_SPIN_ACK                              = 10 ;
    public const int AFRICA_G2U_CHARGE_FAILED                         = 11 ;
    public const int AFRICA_G2U_SPIN_SETTLE_ACK                       = 13 ;
    public const int AFRICA_G2U_FREEGAME_START_ACK                    = 20 ;
    public const int AFRICA_G2U_FREEGAME_SPIN_ACK                     = 21 ;
    public const int AFRICA_G2U_FREEGAME_SETTLE_ACK                   = 22 ;
    public const int AFRICA_G2U_BONUSGAME_START_ACK                   = 30 ;
    public const int AFRICA_G2U_BONUSGAME_SPIN_ACK                    = 31 ;
    public const int AFRICA_G2U_BONUSGAME_SETTLE_ACK                  = 32 ;
    public const int AFRICA_G2U_BONUSGAME_START_SETTLE_ACK            = 33 ;
    public const int AFRICA_G2U_DBGAME_START_ACK                      = 40 ;
    public const int AFRICA_G2U_DBGAME_SPIN_ACK                       = 41 ;
    public const int AFRICA_G2U_DBGAME_SETTLE_ACK                     = 42 ;
    public const int AFRICA_G2U_DBGAME_CHARGE_FAILED                  = 43 ;
    public const int AFRICA_G2U_DBGAME_LEAVE_ACK                      = 44 ;
    public const int AFRICA_G2U_JPGAME_START_ACK                      = 50 ;
    public const int AFRICA_G2U_JPGAME_SPIN_ACK                       = 51 ;
    public const int AFRICA_G2U_JPGAME_SETTLE_ACK                     = 52 ;
    public const int AFRICA_G2U_CHEAT_ACK                             = 100;
    public const int AFRICA_G2U_ALIVE_REQ                             = 101;
    public const int AFRICA_G2U_BROADCAST_JP_ACK                      = 102;

    // USER TO SERVER
    public const int AFRICA_U2G_SPIN_REQ                              =  10;
    public const int AFRICA_U2G_SPIN_SETTLE_REQ                       =  13;
    public const int AFRICA_U2G_FREEGAME_START_REQ                   =  20;
    public const int AFRICA_U2G_FREEGAME_SPIN_REQ                    =  21;
    public const int AFRICA_U2G_FREEGAME_SETTLE_REQ                  =  22;
    public const int AFRICA_U2G_BONUSGAME_START_REQ                  =  30;
    public const int AFRICA_U2G_BONUSGAME_SPIN_REQ                   =  31;
    public const int AFRICA_U2G_BONUSGAME_SETTLE_REQ                 =  32;
    public const int AFRICA_U2G_BONUSGAME_START_SETTLE_REQ           =  33;
    public const int AFRICA_U2G_DBGAME_START_REQ                     =  40;
    public const int AFRICA_U2G_DBGAME_SPIN_REQ                      =  41;
    public const int AFRICA_U2G_DBGAME_SETTLE_REQ                    =  42;
    public const int AFRICA_U2G_DBGAME_LEAVE_REQ                     =  44;
    public const int AFRICA_U2G_JPGAME_START_REQ                     =  50;
    public const int AFRICA_U2G_JPGAME_SPIN_REQ                      =  51;
    public const int AFRICA_U2G_JPGAME_SETTLE_REQ                    =  52;
    public const int AFRICA_U2G_CHEAT_REQ                            =  100;
    public const int AFRICA_U2G_ALIVE_ACK                            =  101;

    // RESULT
    public const int RESULT_SUCCESSFUL                                              =  0;
    /// <summary>
    /// Results travel as Int32, so negative values arrive intact. RESULT_SUCCESSFUL is the only
    /// value any Recv_ method tests for, and only the jackpot start and spin handlers test it.
    /// </summary>
    public const int SPIN_FAILED_UNKNOWN                                            = -1;
    public const int SPIN_FAILED_OVER_MAXBET                                        = -2;
    public const int SPIN_FAILED_MINUS_BET                                          = -3;
    public const int SPIN_FAILED_INVALID_BET_LINE_COUNTS                            = -4;
    public const int CHARGE_FAILED_UNKNOWN                                          = -10;
    /// <summary>
    /// OnRecvSpinReq returns this when line bet × 50 exceeds the local balance.
    /// </summary>
    public const int CHARGE_FAILED_INSUFFICIENT_CREDIT                              = -11;
    public const int CHARGE_FAILED_OVER_MAXGATE                                     = -12;
    public const int CHARGE_FAILED_UNDER_MINGATE                                    = -13;
    public const int DOUBLE_FAILED_OVER_MAXDOUBLE                                   = -20;
    public const int DOUBLE_FAILED_UNKNOW_DOUBLETYPE                                = -21;
    public const int DOUBLE_FAILED_DIFFERENT_DOUBLEBET_FROM_CLIENT                  = -22;
    public const int JOIN_LOBBY_FAILED_UNFINISHED_BONUS_GAME_WITH_INCORRECT_THEMEID = -101;
    public const int JOIN_LOBBY_FAILED_UNFINISHED_FREE_GAME_WITH_INCORRECT_THEMEID  = -102;
    public const int JOIN_LOBBY_FAILED_UNFINISHED_JP_GAME_WITH_INCORRECT_THEMEID    = -103;
    public const int UNKNOWN_CHEAT_TYPE                                             = -111;
    public const int CROSS_JP_FAILED_JP_SERVER_NO_RESPONSE                          = -1001;
    public const int CROSS_JP_FAILED_JP_SERVER_ERROR                                = -1002;
    public const int CROSS_JP_FAILED_ASK_JP_WIN_ERROR                               = -1003;
    public const int CROSS_JP_FAILED_GOT_JP_INVALID_WIN                             = -1004;

    // BONUS SYMBOL
    public const int BONUS_SYMBOL_LION                               =  0;
    public const int BONUS_SYMBOL_ELEPHANT                           =  1;
    public const int BONUS_SYMBOL_RHINOCEROS                         =  2;
    public const int BONUS_SYMBOL_ZEBRA                              =  3;
    public const int BONUS_SYMBOL_OSTRICH                            =  4;
    /// <summary>
    /// Draws above OSTRICH pay nothing: NEXTSTAGE raises the bonus level, and SPACE is an empty
    /// pick that also fills the item slot of a refused pick.
    /// </summary>
    public const int BONUS_SYMBOL_NEXTSTAGE                          =  5;
    public const int BONUS_SYMBOL_SPACE                              =  6;

    // GAME STATUS
    public const int GAME_STU_MAINGAME                               =  0;
    public const int GAME_STU_FREEGAME                               =  1;
    /// <summary>
    /// The local server only ever sets MAINGAME and BONUSGAME; the values are not consecutive, with
    /// JPGAME at 4.
    /// </summary>
    public const int GAME_STU_BONUSGAME                              =  2;
    public const int GAME_STU_JPGAME                                 =  4;

    // MAIN SYMBOL
    public const int MAIN_SYMBOL_LION                                =  1;
    /// <summary>
    /// Main symbols number the lion 1, while the bonus lion is 0. These values index rows of the
    /// local server's ODDS table, which also has rows 0 and 6..9.
    /// </summary>
    public const int MAIN_SYMBOL_ELEPHANT                            =  2;
    public const int MAIN_SYMBOL_RHINOCEROS                          =  3;
    public const int MAIN_SYMBOL_ZEBRA                               =  4;
    public const int MAIN_SYMBOL_OSTRICH                             =  5;
    /// <summary>
    /// WILD and BONUS lie outside ODDS rows 0..9; the line evaluator handles both before any table
    /// lookup.
    /// </summary>
    public const int MAIN_SYMBOL_WILD                                =  11;
    public const int MAIN_SYMBOL_BONUS                               =  13;
}
#endregion

#region STM

/// <summary>
/// Mirrors the join reply as Recv_JoinLobbyComplete reads it and JoinLocalServer writes it: result,
/// theme, settings, recovery, jackpot board values, reels.
/// </summary>
public class iG17_JoinLobbyComplete : Bralefen.Serialization.Serializable
{
    public int m_iResult;
    public iG17_ThemeSetting m_themeSetting;
    public iG17_GameSetting m_gameSetting;
    
    public iG17_RecoverData m_recoverData;

    public List<int> m_curJPBoardValues ;
    public iG17_ReelInfo m_ReelInfo;
    /// <summary>
    /// Creates every reference member, so none is null on a fresh instance.
    /// </summary>
    public  iG17_JoinLobbyComplete()
    {
    	m_themeSetting = new iG17_ThemeSetting();
    	m_gameSetting = new iG17_GameSetting();

    	m_recoverData = new iG17_RecoverData();

    	m_curJPBoardValues = new  List<int>();
    	m_ReelInfo = new iG17_ReelInfo();
    }
	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue<int>(() => m_iResult);

		info.AddValue<iG17_ThemeSetting>(() => m_themeSetting);
		info.AddValue<iG17_GameSetting>(() => m_gameSetting);
        
        info.AddValue<iG17_RecoverData>(() => m_recoverData);
        info.AddValue<List<int>>(() => m_curJPBoardValues);
        info.AddValue<iG17_ReelInfo>(() => m_ReelInfo);

	}
};

/// <summary>
/// Recovery state of an interrupted game. The local server fills only m_iStatus and
/// m_vecMainReelFace, leaving the counters at 0 and the lists empty; Recv_JoinLobbyComplete copies
/// the face into Africa_GameData.
/// </summary>
public class iG17_RecoverData : Bralefen.Serialization.Serializable
{
    public int m_iStatus;
    public List<int> m_vecMainReelFace;
    public int m_iCurLineBet;
    public int m_iCurSelectLine;
    public int m_iCurTotalBet;
    public int m_iMainTotalWin;
    public int m_iCurBonusLevel;
    public int m_iBonusWin;
    public int m_iRemainingBonusTimes;
    
    public List<iG17_BonusItem> m_iBonusGameInfo;
    public int m_iCurLvRemainingJPTimes;
    public List<int> m_vecJPLevelScoreRank;
    public int m_iCurLvAccumulateJPScores;
    public int m_iCurJPLevel;
    public List<int> m_vecCurLvJPScoresMap;

    public iG17_RecoverData()
    {
        m_vecMainReelFace = new List<int>();
        m_iBonusGameInfo = new List<iG17_BonusItem>();
        m_vecJPLevelScoreRank = new List<int>();
        m_vecCurLvJPScoresMap = new List<int>();
    }
    
    public void GetObjectData(SerializationInfo info)
    {
        // The fields are listed to info in this fixed order.
        info.AddValue<int>(() => m_iStatus);
        info.AddValue<List<int>>(() => m_vecMainReelFace);
        info.AddValue<int>(() => m_iCurLineBet);
        info.AddValue<int>(() => m_iCurSelectLine);
        info.AddValue<int>(() => m_iCurTotalBet);
        info.AddValue<int>(() => m_iMainTotalWin);
        info.AddValue<int>(() => m_iCurBonusLevel);
        info.AddValue<int>(() => m_iBonusWin);
        info.AddValue<int>(() => m_iRemainingBonusTimes);
        
        info.AddValue<List<iG17_BonusItem>>(() => m_iBonusGameInfo);
        info.AddValue<int>(() => m_iCurLvRemainingJPTimes);
        info.AddValue<List<int>>(() => m_vecJPLevelScoreRank);
        info.AddValue<int>(() => m_iCurLvAccumulateJPScores);
        info.AddValue<int>(() => m_iCurJPLevel);
        info.AddValue<List<int>>(() => m_vecCurLvJPScoresMap);
    }
}

/// <summary>
/// JoinLocalServer fills this with one main odds record per ODDS row plus the bonus item and level
/// multipliers; m_vecDoubleSymbolOdds stays empty there.
/// </summary>
public class iG17_GameSetting : Bralefen.Serialization.Serializable
{
    public List<iG17_GameOdds> m_vecMainSymbolOdds;
    public List<int> m_vecBonusSymbolOdds;
    public List<int> m_vecBonusLevelOdds;
    public List<int> m_vecDoubleSymbolOdds;

    public iG17_GameSetting()
    {
        m_vecMainSymbolOdds = new List<iG17_GameOdds>();
        m_vecBonusSymbolOdds = new List<int>();
        m_vecBonusLevelOdds = new List<int>();
        m_vecDoubleSymbolOdds = new List<int>();
    }
	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue<List<iG17_GameOdds>>(() => m_vecMainSymbolOdds);
		info.AddValue<List<int>>(() => m_vecBonusSymbolOdds);
		info.AddValue<List<int>>(() => m_vecBonusLevelOdds);
		info.AddValue<List<int>>(() => m_vecDoubleSymbolOdds);
	}
	
	/// <summary>
	/// Returns a fixed header only, with no field values.
	/// </summary>
	public string toString()
	{
		return "\n===== GameSetting =====";
	}

};

/// <summary>
/// Pays by run length; JoinLocalServer fills it from ODDS columns 0..3 in this order.
/// </summary>
public class iG17_GameOdds : Bralefen.Serialization.Serializable
{
    public int m_iOdds5Symbol;
    public int m_iOdds4Symbol;
    public int m_iOdds3Symbol;
    public int m_iOdds2Symbol;
	public void GetObjectData(SerializationInfo info)
	{
        info.AddValue<int>(() => m_iOdds5Symbol);
        info.AddValue<int>(() => m_iOdds4Symbol);
        info.AddValue<int>(() => m_iOdds3Symbol);
        info.AddValue<int>(() => m_iOdds2Symbol);
	}
};

/// <summary>
/// One reel strip stored as sbyte. JoinLocalServer converts each REELS entry, and all of them lie
/// in 0..13.
/// </summary>
public class iG17_ReelData : Bralefen.Serialization.Serializable
{
	public List<sbyte> Reel;
    public iG17_ReelData()
    {
       Reel = new List<sbyte>();
    }
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue<List<sbyte>>(() => Reel);
    }
}


public class iG17_PJPLevel : Bralefen.Serialization.Serializable
{
    public int m_iBet;
    public int m_iPercent;
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(() => m_iBet);
        info.AddValue<int>(() => m_iPercent);
    }
};

/// <summary>
/// Element type of iG17_RecoverData.m_iBonusGameInfo: an item index and that item's win.
/// </summary>
public class iG17_BonusItem : Bralefen.Serialization.Serializable
{
    public int m_iItemIndex;
    public int m_iItemWin;

    public iG17_BonusItem()
    {
    }
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(() => m_iItemIndex);
        info.AddValue<int>(() => m_iItemWin);
    }
};




#endregion STM
