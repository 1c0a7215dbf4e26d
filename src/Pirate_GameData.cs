/*
 * Holds the client's copy of the main game and bonus state in one shared instance. Pirate_JoinRecv
 * overwrites these fields from each server reply before it fires that reply's callback, so a
 * callback reads fresh values here. The list fields are replaced with new lists on each reply
 * rather than refilled, so a reference kept from an earlier reply still holds the old data.
 */
using System.Collections.Generic;

public class Pirate_GameData
{
    #region Variables

    public Pirate_ThemeSettings     m_ThemeSetting;             // 佈景資料
    public Pirate_GameSettings      m_GameSetting;              // Game資料
    public Pirate_RecoverData       m_RecoverData;              // 恢復遊戲用的資料
    public List<int>                m_curJPBoardValues;         // 第一次進入遊戲時候的JP顯示值
    public Pirate_ReelInfo          m_ReelInfo;                 // 全體轉輪資料
    // 通用
    public int                      m_iResult;                  // 封包內的成功與失敗的結果
    public int                      m_iNextStatus;              // 接下來要送Command的類型
    public int                      m_iTotalWin;                // 整個遊戲或一局遊戲中贏得的分數
    /// <summary>
    /// Fifteen symbols row by row (cell row*5+reel) before the bomb on the middle reel turns its
    /// neighbours into wilds; m_vecMainReelFace is the face after that step, and the two are equal
    /// when no bomb shows.
    /// </summary>
    public List<int>                m_vecFirstReelFace;       // 大轉盤未長牌之前的牌型
    public List<int>                m_vecMainReelFace;        // 最後的牌面
    /// <summary>
    /// Paylines arrive with indexes 0 to 19; the local server adds index 20 for a double scatter
    /// win and 21 for a bonus scatter win.
    /// </summary>
    public List<Pirate_WinLine>     m_vecWinLines;              // 本次的遊戲的贏牌線(若無贏分則為空)
    // Bonus
    public int                      m_iThisWin;                 // 每次送Command,伺服器傳送來當次的嬴分 
    public int                      m_iAccumulateBonusWin;      // Bonus的累積的嬴分
    public int                      m_iBonusSelIndex;           // 玩家選擇的index
    public int                      m_iBonusCurStage;           // 目前在第幾關
    public int                      m_iBonusSelfLives;          // 第四關自己的血量
    public int                      m_iBonusEnemyLives;         // 第四關敵方的血量
    public List<int>                m_vecBonusCreditList;       // 全部可能BonusGame的分數
    public int                      m_iBonusLv4GiftWinType;     // 第四關加送Gift的WinType
    public int                      m_iBonusLv4GiftID;          // 第四關加送Gift的ItemID
    public int                      m_iBonusLv4GiftWins;        // 第四關Gift加送的Wins
    // JP
    public List<int>                m_vecJPValue;               // JP累積的值
    
    #endregion

    public Pirate_GameData()
    {
        // 建立全遊戲開始到結束都會存在的物件
        if (m_Instance == null)
        {
            m_curJPBoardValues  = new List<int>();
            m_vecFirstReelFace = new List<int>();
            m_vecMainReelFace   = new List<int>();
            m_vecWinLines       = new List<Pirate_WinLine>();
            m_vecBonusCreditList = new List<int>();
            m_vecJPValue        = new List<int>();
        }
    }
    
    private static Pirate_GameData m_Instance = new Pirate_GameData();
    public static Pirate_GameData Instance
    {
        get
        {
            return m_Instance;
        }
    }

    public void clear()
    {
        
    }
}
