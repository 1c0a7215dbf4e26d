/*
 * Defines the serializable records sent at join: per-symbol odds, the game settings that gather
 * them, the recover state and the reel strips. Each class lists its fields for serialization in
 * GetObjectData and builds its lists in the constructor, so a fresh object carries empty lists
 * rather than null. Pirate_LocalServer fills and writes these records, and Pirate_JoinRecv reads
 * them into Pirate_GameData; the toString methods only build log text.
 */
using System;
using System.Collections.Generic;
using Bralefen.Serialization;

// 贏分線資料
public class Pirate_GameOdds : Serializable
{
    /// <summary>
    /// Pay multiples of the line bet for a run of five, four, three or two from reel 0; a 0 means
    /// that run pays nothing.
    /// </summary>
    public int m_iOdds5Symbol;                  // 五格連線符號的賠率
    public int m_iOdds4Symbol;                  // 四格連線符號的賠率
    public int m_iOdds3Symbol;                  // 三格連線符號的賠率
    public int m_iOdds2Symbol;                  // 兩格連線符號的賠率

    public Pirate_GameOdds()
    {
    }

    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_iOdds5Symbol);
        info.AddValue(() => m_iOdds4Symbol);
        info.AddValue(() => m_iOdds3Symbol);
        info.AddValue(() => m_iOdds2Symbol);
    }

    // to string
    public string toString()
    {
        return "\n ========== GameOdds ==========" +
                            "\n 5Symbol = " + m_iOdds5Symbol +
                            "\n 4Symbol = " + m_iOdds4Symbol +
                            "\n 5Symbol = " + m_iOdds3Symbol +                            
                            "\n ===============================";
    }
}

// Game資料
public class Pirate_GameSettings : Serializable
{
    /// <summary>
    /// The index is the symbol. The local server fills ten rows, and ComputeWinLines uses the last
    /// row for runs of wilds with no line symbol.
    /// </summary>
    public List<Pirate_GameOdds> m_vecMainSymbolOdds;       // 基本遊戲(除了BonusSymbol)十張牌面個別賠率
    /// <summary>
    /// The index is the bonus symbol count minus 3, and the value is multiplied by the total bet;
    /// three entries cover three to five symbols.
    /// </summary>
    public List<int>             m_vecBonusSymbolOdds;      // Bonus Symbol的獎分倍數
    /// <summary>
    /// The index is the double symbol count minus 2; four entries cover two to five symbols.
    /// </summary>
    public List<int>             m_vecDoubleSymbolOdds;     // Double Symbol的獎分倍數

    public Pirate_GameSettings()
    {
        m_vecMainSymbolOdds     = new List<Pirate_GameOdds>();
        m_vecBonusSymbolOdds    = new List<int>();
        m_vecDoubleSymbolOdds   = new List<int>();
    }
       
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_vecMainSymbolOdds);
        info.AddValue(() => m_vecBonusSymbolOdds);
        info.AddValue(() => m_vecDoubleSymbolOdds);
    }

    // to string
    public string toString()
    {
        string szLine = string.Empty;
        // Each odds row goes on its own line, followed by a comma.
        m_vecMainSymbolOdds.ForEach(i => szLine += "\n" + i + i.toString() + ",");

        return "\n ========== GameSettings ==========" +
                            "\n MainSymbolOdds = " + szLine +
                            "\n BonusSymbolOdds = " + iG_ArrayToString.toString(m_vecBonusSymbolOdds) +
                            "\n DoubleSymbolOdds = " + iG_ArrayToString.toString(m_vecDoubleSymbolOdds) +
                            "\n ===============================";
    }
}

public class Pirate_RecoverData : Serializable
{
    public int              m_iStatus;                // 重連後滿足條件的JoinLobby(例如: BT151外面會遊戲中, 兩邊會一起發送-因為onconnect)
    // BaseGame
    public List<int>        m_vecFirstReelFace;       // 大轉盤剛長出來未移動時候的牌面
    public List<int>        m_vecMainReelFace;        // 目前轉輪的位子
    public int              m_iCurLineBet;            // 目前每線押注(Free or Bonus使用)
    public int              m_iCurSelectLine;         // 目前選擇幾線(Free or Bonus使用)    
    public int              m_iCurTotalBet;           // 目前的TotalBet
    public int              m_iTotalWin;              // 目前此局的TotalWin(MainGame的Win)
    // BonusGame
    public int              m_iBonusWin;              // BonusGame中累積的Win
    public int              m_iBonusCurStage;         // 目前在第幾關
    public int              m_iBonusSelfLives;        // 第四關自己的血量
    public int              m_iBonusEnemyLives;       // 第四關敵方的血量  
    // JP
    public int              m_iCurLvRemainingJPTimes; // 目前JP關卡剩餘次數    
    public List<int>        m_vecJPLevelScoreRank;    // JP四關的晉級門檻分數
    public int              m_iCurLvAccumulateJPScores; // 目前JP關卡累積的分數    
    public int              m_iCurJPLevel;            // 目前JP的關卡
    public List<int>        m_vecCurLvJPScoresMap;    // 目前JP關卡全部位置JP得分的清單    

    /// <summary>
    /// The local server fills only the two faces, so the other fields stay at 0 and the other lists
    /// stay empty.
    /// </summary>
    public Pirate_RecoverData()
    {
        m_vecFirstReelFace = new List<int>();
        m_vecMainReelFace = new List<int>();
        m_vecJPLevelScoreRank = new List<int>();
        m_vecCurLvJPScoresMap = new List<int>();
    }
       
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_iStatus);
        info.AddValue(() => m_vecFirstReelFace);
        info.AddValue(() => m_vecMainReelFace);
        info.AddValue(() => m_iCurLineBet);
        info.AddValue(() => m_iCurSelectLine);
        info.AddValue(() => m_iCurTotalBet);
        info.AddValue(() => m_iTotalWin);
        info.AddValue(() => m_iBonusWin);
        info.AddValue(() => m_iBonusCurStage);
        info.AddValue(() => m_iBonusSelfLives);
        info.AddValue(() => m_iBonusEnemyLives);
        info.AddValue(() => m_iCurLvRemainingJPTimes);
        info.AddValue(() => m_vecJPLevelScoreRank);
        info.AddValue(() => m_iCurLvAccumulateJPScores);
        info.AddValue(() => m_iCurJPLevel);
        info.AddValue(() => m_vecCurLvJPScoresMap);
    }

    public string toString()
    {
        return "\n ========== RecoverData ==========" +
                                "\n m_iStatus = " + m_iStatus +
                                "\n 未長牌之前的牌型 = " + iG_ArrayToString.toString(m_vecFirstReelFace) + 
                                "\n 最後的牌面 = " + iG_ArrayToString.toString(m_vecMainReelFace) +
                                "\n 目前每線押注(Free or Bonus使用) = " + m_iCurLineBet +
                                "\n 目前選擇幾線(Free or Bonus使用) = " + m_iCurSelectLine +                                
                                "\n 目前的TotalBet = " + m_iCurTotalBet +
                                "\n 目前此局的TotalWin(MainGame的Win) = " + m_iTotalWin +
                                "\n BonusGame中累積的Win = " + m_iBonusWin +
                                "\n BonusGame目前在第幾關 = " + m_iBonusCurStage +
                                "\n BonusGame第四關自己的血量 = " + m_iBonusSelfLives +
                                "\n BonusGame第四關敵方的血量 = " + m_iBonusEnemyLives +
                                "\n 目前JP關卡剩餘次數 = " + m_iCurLvRemainingJPTimes +
                                "\n JP四關的晉級門檻分數 = " + iG_ArrayToString.toString(m_vecJPLevelScoreRank) +
                                "\n 目前JP關卡累積的分數 = " + m_iCurLvAccumulateJPScores +                                
                                "\n 目前JP的關卡 = " + m_iCurJPLevel +
                                "\n 目前JP關卡全部位置JP得分的清單 = " + iG_ArrayToString.toString(m_vecCurLvJPScoresMap) +
                                "\n ===============================";
    }
}

public class Pirate_ReelData : Serializable
{
    /// <summary>
    /// One reel strip as symbol ids. The local server casts its int strips to sbyte, and its
    /// symbols run up to 13.
    /// </summary>
    public List<sbyte>           Reel;
    public Pirate_ReelData()
    {
        Reel = new List<sbyte>();
    }
       
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => Reel);
    }

    // toString
    public string toString()
    {
        string sz = string.Empty;
        // Comma-separated with no trailing separator; an empty strip gives an empty string.
        for(int i =0,iCount = Reel.Count; i < iCount; i++)
        {
            sz += (Reel[i] + (i == (iCount - 1) ? string.Empty : ", "));
        }
        return sz;
    }
}

// 轉輪資料
public class Pirate_ReelInfo : Serializable
{
    /// <summary>
    /// One strip per reel. The local server sends five and puts the same strip objects in both
    /// lists.
    /// </summary>
    public List<Pirate_ReelData> m_vecMainGameReel;                 // 大轉輪
    public List<Pirate_ReelData> m_vecFreeGameReel;                 // 小轉輪

    public Pirate_ReelInfo()
    {
        m_vecMainGameReel   = new List<Pirate_ReelData>();
        m_vecFreeGameReel = new List<Pirate_ReelData>();
    }

    public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
    {
        info.AddValue(() => m_vecMainGameReel);
        info.AddValue(() => m_vecFreeGameReel);
    }

    // to string
    public string toString()
    {        
        return "\n ========== ReelInfo ==========" +
                            "\n MainGame的轉輪資料 = " + _vecToSz(m_vecMainGameReel) +
                            "\n FreeGame的轉輪資料 = " + _vecToSz(m_vecFreeGameReel) +
                            "\n ===============================";
    }

    private string _vecToSz(List<Pirate_ReelData> vec)
    {
        string sz = string.Empty;
        // Each strip goes on its own line, prefixed by the strip object's own string form.
        vec.ForEach(i => sz += ("\n" + i + " : " + i.toString()));
        return sz;
    }
}
