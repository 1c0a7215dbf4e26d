/*
 * Collects the integer codes of the AmazonStar protocol: command codes, result codes and symbol
 * codes. The G2U and U2G command sets reuse the same numbers, so a request and its matching
 * acknowledgement share a value (spin is 10 and spin settle is 11 in both).
 */
using UnityEngine;

// AMAZON START
public class AmazonStar_Protocol 
{
	public const int AS_G2U_JOIN_LOBBY_COMPLETE								=	0;

    /// <summary>
    /// Codes are grouped by tens per feature: 10s for spin, 20s for double game, 30s for free game
    /// and 40s for Sun Temple. Within each group, the code one above the base is the settle step.
    /// </summary>
    public const int AS_G2U_SPIN_ACK										=	10;
    public const int AS_G2U_SPIN_SETTLE_ACK									=	11;

    public const int AS_G2U_DOUBLE_ACK                                      =	20;
    public const int AS_G2U_DOUBLE_SPIN_ACK                                 =	21;
    public const int AS_G2U_DOUBLE_SETTLE_ACK                               =	22;
    public const int AS_G2U_DOUBLE_LEAVE_ACK                                =	23;

    public const int AS_G2U_FREE_ACK										=	30;
    public const int AS_G2U_FREE_SETTLE_ACK									=	31;

    public const int AS_G2U_SUNTEMPLE_ACK                                   =	40;
    public const int AS_G2U_SUNTEMPLE_SETTLE_ACK                            =	41;

    /// <summary>
    /// These match the values above, so a number alone cannot tell a spin request from a spin
    /// acknowledgement.
    /// </summary>
    public const int AS_U2G_SPIN_REQ                                        =	10;
    public const int AS_U2G_SPIN_SETTLE_REQ                                 =	11;

    public const int AS_U2G_DOUBLE_REQ                                      =	20;
    public const int AS_U2G_DOUBLE_SPIN_REQ                                 =	21;
    public const int AS_U2G_DOUBLE_SETTLE_REQ                               =	22;
    public const int AS_U2G_DOUBLE_LEAVE_REQ                                =	23;

    public const int AS_U2G_FREE_REQ										=	30;
    public const int AS_U2G_FREE_SETTLE_REQ									=	31;

    public const int AS_U2G_SUN_TEMPLE_REQ                                  =	40;
    public const int AS_U2G_SUN_TEMPLE_SETTLE_REQ                           =	41;

    /// <summary>
    /// 90 and 100 sit outside the feature groups and have no matching code in the G2U set.
    /// </summary>
    public const int AS_U2G_PLAYER_LEAVE_ROOM								=	90;
    public const int AS_U2G_CHEAT_REQ                                       =	100;

    // SPIN
    public const int RESULT_SUCCESSFUL = 0;
    /// <summary>
    /// Failure results are negative and also grouped by tens: single digits for spin and state
    /// errors, the -10s for charging, -20s for double, -30 for free, -40 for Sun Temple, and -101
    /// for joining the lobby.
    /// </summary>
    public const int SPIN_FAILED_UNKNOWN = -1;
    public const int SPIN_FAILED_OVER_MAXBET = -2;
    public const int SPIN_FAILED_MINUS_BET = -3;
    public const int SPIN_FAILED_LESS_MINBET = -4;
    public const int RESULT_STATE_ERROR = -5;
    public const int CHARGE_FAILED_UNKNOWN = -10;
    public const int CHARGE_FAILED_INSUFFICIENT_CREDIT = -11;
    //Double
    public const int DOUBLE_FAILED_OVER_MAXDOUBLE = -20;
    public const int DOUBLE_FAILED_UNKNOW_DOUBLETYPE = -21;
    public const int DOUBLE_FAILED_DIFFERENT_DOUBLEBET_FROM_CLIENT = -22;
    //FREE
    public const int FREE_FAILED_UNKNOWN = -30;

    //SunTemple
    public const int SUNTEMPLE_FAILED_UNKNOWN = -40;

    //JoinLobby
    public const int JOIN_LOBBY_FAILED_UNFINISHED_BONUS_GAME_WITH_INCORRECT_THEMEID = -101;

    //Symbol	
    public const int SYMBOL_NONE = -1;              
    /// <summary>
    /// Symbol -1 means no symbol, and main symbols run from 0 to 7.
    /// </summary>
    public const int SYMBOL_MAIN_0 = 0;             
    public const int SYMBOL_MAIN_1 = 1;             
    public const int SYMBOL_MAIN_2 = 2;             
    public const int SYMBOL_MAIN_3 = 3;             
    public const int SYMBOL_MAIN_4 = 4;             
    public const int SYMBOL_MAIN_5 = 5;             
    public const int SYMBOL_MAIN_6 = 6;             
    public const int SYMBOL_MAIN_7 = 7;

    /// <summary>
    /// Special symbols reuse -1, 0 and 1, the same numbers as SYMBOL_NONE and the first main
    /// symbols, so which table applies depends on the list the value came from.
    /// </summary>
    public const int SPECIALSYMBOL_None = -1;       
    public const int SPECIALSYMBOL_BONUS = 0;       
    public const int SPECIALSYMBOL_FREE = 1;  
    
    /// <summary>
    /// Double game symbols start at 21 and Sun Temple symbols at 31, which keeps them apart from
    /// the main symbol range.
    /// </summary>
    public const int SYMBOL_DOUBLE_BG0 = 21;      
    public const int SYMBOL_DOUBLE_BG1 = 22;      
    public const int SYMBOL_DOUBLE_BG2 = 23;      
    public const int SYMBOL_DOUBLE_BG3 = 24;      
    public const int SYMBOL_DOUBLE_BG4 = 25;      
    
    public const int SYMBOL_SUNTEMPLE_0 = 31;     
    public const int SYMBOL_SUNTEMPLE_1 = 32;     
    public const int SYMBOL_SUNTEMPLE_2 = 33;     
    public const int SYMBOL_SUNTEMPLE_3 = 34;     
    public const int SYMBOL_SUNTEMPLE_4 = 35;     
    public const int SYMBOL_SUNTEMPLE_5 = 36;     
}
// AMAZON End
