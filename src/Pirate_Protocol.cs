/// <summary>
/// Codes shared by both ends: game states, failure results, bonus gift items and gift win types,
/// and command ids. Each request id equals its reply id (10, 13, 30 to 32, 50 to 52, 100), so only
/// the direction tells them apart: Pirate_JoinRecv handles the G2U codes and Pirate_LocalServer the
/// U2G codes. RESULT_SUCCESSFUL is 0 and leads every reply except the JP broadcast, while failure
/// codes are negative. GAME_STATE skips 3, so JP_GAME is 4. The local server draws gift win types 0
/// to 5; types 0 and 1 raise the bonus total to three and four times.
/// </summary>
public class Pirate_Protocol
{
    // 遊戲狀態
    public enum GAME_STATE
    {
        MAIN_GAME = 0,
        FREE_GAME,
        BONUS_GAME,
        JP_GAME = 4,
    }

    // 進入大廳失敗原因
    public enum JOIN_LOBBY_FAILED
    {
        UNFINISHED_BONUS_GAME_WITH_INCORRECT_THEMEID = -101,    // BonusGame未完成時, ThemeID驗證錯誤
        UNFINISHED_FREE_GAME_WITH_INCORRECT_THEMEID = -102,     // FreeGame未完成時, ThemeID驗證錯誤
        UNFINISHED_JP_GAME_WITH_INCORRECT_THEMEID = -103,       // JpGame未完成時, ThemeID驗證錯誤          
    }

    // 轉輪失敗原因
    public enum SPIN_FAILED
    {
        UNKNOWN = -1,               // 不明原因
        OVER_MAXBET = -2,           // 超過最大押注額度
        MINUS_BET = -3,             // 押注低於最小額度 , 錯誤的押注 和 低於押注
        INVALID_BET_LINE_COUNTS = -4,   // 無效的押注線數
    }

    // Big Bonus中的道具
    public enum BONUS_GIFT_ITEM
    {
        NONE = -1,
        DIAMOND = 0,            // 鑽石
        RUBY = 1,               // 紅寶石
        GOLD = 2,               // 金磚        
    };

    // Big Bonus中加送Gift的WinType
    public enum BONUS_GIFT_WIN_TYPE
    {
        NONE = -1,
        ALLWINX3 = 0,
        ALLWINX4 = 1,
        WINODDS1 = 2,
        WINODDS2 = 3,
        WINODDS3 = 4,
        WINODDS4 = 5,
    };

    // 伺服器
    public const int PIRATE_G2U_JOIN_LOBBY_COMPLETE         = 0;

     // 基本遊戲
    public const int PIRATE_G2U_SPIN_ACK                    = 10;
    public const int PIRATE_G2U_SPIN_SETTLE_ACK             = 13;

    // Bonus遊戲
    public const int PIRATE_G2U_BONUSGAME_START_ACK         = 30;
    public const int PIRATE_G2U_BONUSGAME_SPIN_ACK          = 31;
    public const int PIRATE_G2U_BONUSGAME_SETTLE_ACK        = 32;

    // JP遊戲
    public const int PIRATE_G2U_JPGAME_START_ACK            = 50;
    public const int PIRATE_G2U_JPGAME_SPIN_ACK             = 51;
    public const int PIRATE_G2U_JPGAME_SETTLE_ACK           = 52;

    // 作弊模式
    public const int PIRATE_G2U_CHEAT_ACK                   = 100;

    // JP值廣播
    public const int PIRATE_G2U_BROADCAST_JP_ACK            = 102;

    // 客戶端
    // 基本遊戲
    public const int PIRATE_U2G_SPIN_REQ                     = 10;
    public const int PIRATE_U2G_SPIN_SETTLE_REQ              = 13;

    // Bonus遊戲
    public const int PIRATE_U2G_BONUSGAME_START_REQ          = 30;
    public const int PIRATE_U2G_BONUSGAME_SPIN_REQ           = 31;
    public const int PIRATE_U2G_BONUSGAME_SETTLE_REQ         = 32;

    // JP遊戲
    public const int PIRATE_U2G_JPGAME_START_REQ             = 50;
    public const int PIRATE_U2G_JPGAME_SPIN_REQ              = 51;
    public const int PIRATE_U2G_JPGAME_SETTLE_REQ            = 52;

    // 作弊模式
    public const int PIRATE_U2G_CHEAT_REQ                    = 100;

    public const int RESULT_SUCCESSFUL                      = 0;
}
