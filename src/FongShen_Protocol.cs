/*
 * Numeric codes for the commands the FongShen client and local server exchange, and the round
 * status values the packages carry. Each request read in FongShen_LocalSever.OnRecvClientCommand
 * is answered under the same number, so a code is unique only within one direction and must be
 * matched against the right set. The GAME_STU values fill m_iNextStatus in the acks and m_iStatus
 * in the recover data, and they pick the round that is played next.
 */
using Bralefen.Common;
using Bralefen.Serialization;
using System.Linq.Expressions;

public class FongShen_Protocol
{
    /// <summary>
    /// JoinLocalServer sends this without any request. It carries the error code, theme setting,
    /// game setting, recover data and JP value, in that order.
    /// </summary>
    public const int FONGSHEN_G2U_JOIN_LOBBY_COMPLETE  = 0;      	// 进入游戏完成
    public const int FONGSHEN_G2U_BORADCAST_JP = 1;                 // 接收jp值
    
    public const int FONGSHEN_G2U_SPIN_ACK              = 10;       // Spin返回
    /// <summary>
    /// Answers a SPIN_REQ under its own number, 11, in place of SPIN_ACK, and carries the error
    /// code, lines, total bet and balance.
    /// </summary>
    public const int FONGSHEN_G2U_CHARGE_FAILED         = 11;       // 扣款失败
    public const int FONGSHEN_G2U_SPIN_SETTLE_ACK       = 13;       //Spin结算返回
    public const int FONGSHEN_G2U_LISTENGAME_START_ACK  = 20;       // 押注听牌游戏指令Ack
    public const int FONGSHEN_G2U_LISTENGAME_SPIN_ACK   = 21;       // 押注听牌游戏指令Ack
    public const int FONGSHEN_G2U_LISTENGAME_SETTLE_ACK = 22;       // 押注听牌游戏指令Ack
    public const int FONGSHEN_G2U_ALLSAMEGAME_START_ACK = 30;       // 全相同游戏指令Ack
    public const int FONGSHEN_G2U_ALLSAMEGAME_SPIN_ACK  = 31;       // 全相同游戏指令Ack
    public const int FONGSHEN_G2U_ALLSAMEGAME_SETTLE_ACK= 32;       // 全相同游戏指令Ack
    public const int FONGSHEN_G2U_DBGAME_START_ACK      = 40;       // 双像素游戏Ack
    public const int FONGSHEN_G2U_DBGAME_SPIN_ACK       = 41;       // 双像素游戏Ack
    public const int FONGSHEN_G2U_DBGAME_SETTLE_ACK     = 42;       // 双像素指令Ack;
    public const int FONGSHEN_G2U_DBGAME_CHARGE_FAILED  = 43;       // 双象素体验结算扣款失败
    public const int FONGSHEN_G2U_DBGAME_LEAVE_ACK      = 44;       // 双像素离开指令Ack
    public const int FONGSHEN_G2U_CHEAT_REQ             = 100;      // 测试金钱和mode
    public const int FONGSHEN_G2U_ALIVE_ACK             = 101;      //better server 返回

    public const int FONGSHEN_U2G_SPIN_REQ              = 10;       // Spin请求
    public const int FONGSHEN_U2G_SPIN_SETTLE_REQ       = 13;       // Spin结算请求  
    public const int FONGSHEN_U2G_LISTENGAME_START_REQ  = 20;       // 押注听牌游戏指令Req
    public const int FONGSHEN_U2G_LISTENGAME_SPIN_REQ   = 21;       // 押注听牌游戏指令Req
    public const int FONGSHEN_U2G_LISTENGAME_SETTLE_REQ = 22;       // 押注听牌游戏指令Req
    public const int FONGSHEN_U2G_ALLSAMEGAME_START_REQ = 30;       // 全相同游戏指令Req 
    public const int FONGSHEN_U2G_ALLSAMEGAME_SPIN_REQ  = 31;       // 全相同游戏指令Req
    public const int FONGSHEN_U2G_ALLSAMEGAME_SETTLE_REQ= 32;       // 全相同游戏指令Req
    /// <summary>
    /// The local server reads codes 40 to 44 and the cheat code but sends no reply to any of them.
    /// </summary>
    public const int FONGSHEN_U2G_DBGAME_START_REQ      = 40;       // 双像素游戏指令Req
    public const int FONGSHEN_U2G_DBGAME_SPIN_REQ       = 41;       // 双像素游戏指令Req
    public const int FONGSHEN_U2G_DBGAME_SETTLE_REQ     = 42;       // 双像素指令Req
    public const int FONGSHEN_U2G_DBGAME_LEAVE_REQ      = 44;       // 双像素离开指令Req
    public const int FONGSHEN_U2G_CHEAT_REQ             = 100;      // 测试金钱和mode
    public const int FONGSHEN_U2G_ALIVE_ACK             = 101;      //better client 回复

    /// <summary>
    /// A listen round starts only from a main spin with three or more element symbols, and an
    /// all-same round only from a listen settle after symbols were earned.
    /// </summary>
    public const int GAME_STU_MAINGAME = 0;
    public const int GAME_STU_LISTENGAME = 1;
    public const int GAME_STU_ALLSAMEGAME = 2;

    /// <summary>
    /// Holds no state; the constants are read through the class name.
    /// </summary>
    public FongShen_Protocol()
    {        
    }
}
