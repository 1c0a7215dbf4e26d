/*
 * Shared numeric codes for the game's messages and data: message ids for each direction, state and
 * result enums, and the numbering of prizes, people, colours, enemies, baccarat results and bet
 * slots that the iG23_* data classes and BRILALIN_TimeOutChk refer to. Message ids are only unique
 * within one direction, so a value such as 1 or 10 means different things depending on whether it
 * is sent or received.
 */
using UnityEngine;

public class BRILALIN_Protocol
{
	#region 協議
	//與大廳溝通用
	//大廳 -> 遊戲
	public const int BRILALIN_G2U_JOIN_LOBBY_COMPLETE = 0;  //開啟遊戲完成

	//遊戲 -> 大廳
	public const int BRILALIN_G2U_JOIN_ROOM_ACK = 1;		//成功加入遊戲訊息

	//遊戲 -> 玩家
	public const int BRILALIN_G2U_BET_ACK = 10;				//押注結果
	public const int BRILALIN_G2U_UPDATE_BET_STATE = 20;	//玩家基本資料

	//遊戲 -> 玩家
	public const int BRILALIN_G2U_GAME_BETTING = 2;			//遊戲開始押注
	public const int BRILALIN_G2U_GAME_STOP_BETTING = 3;	//遊戲停止押注
	public const int BRILALIN_G2U_GAME_DRAWING = 4;			//開獎
	public const int BRILALIN_G2U_GAME_RESULTING = 5;		//派獎

	//玩家 -> 遊戲
	public const int BRILALIN_U2G_JOIN_ROOM_REQ = 1;		//遊戲請求
	/// <summary>
	/// Player-to-game ids share the number of the game-to-player message of the same step: bet
	/// request 10 matches BET_ACK 10, and the drawing and resulting acks 4 and 5 match GAME_DRAWING
	/// 4 and GAME_RESULTING 5.
	/// </summary>
	public const int BRILALIN_U2G_BET_REQ = 10;				//下注請求
	public const int BRILALIN_U2G_GAME_DRAWING_ACK = 4;		//開獎完成
	public const int BRILALIN_U2G_GAME_RESULTING_ACK = 5;	//派獎完成
	public const int BRILALIN_U2G_CHEAT_REQ = 30;			//加籌碼
	public const int BRILALIN_U2G_CLIENT_LOG = 40;			//Client Debug

	public enum EM_GAME_STATE		//遊戲狀態
	{
		/// <summary>
		/// Values run 0 to 5 in declaration order, so inserting a member shifts every later value.
		/// </summary>
		GAME_STATE_PREPARE = 0,		//準備階段
		GAME_STATE_WAIT,			//等待開始下一局
		GAME_STATE_BETTING,			//押注階段
		GAME_STATE_PLAY,			//遊戲演出
		GAME_STATE_SETTLE,			//遊戲派獎階段
		GAME_STATE_EXIT,			//遊戲即將關閉
	}

	// 進入遊戲狀態碼
	public enum EM_PLAYER_JOINROOM_ERROR
	{
		PLAYER_JOINROOM_SUCCESS = 0,			// 00.成功
		PLAYER_JOINROOM_ERR_ROOMID,				// 01.遊戲ID錯誤
		PLAYER_JOINROOM_ROOM_IS_FULL,			// 02.指定遊戲房間已滿
		PLAYER_JOINROOM_ALREADY_IN_ROOM,		// 03.玩家已存在於此房間中
		PLAYER_JOINROOM_ALL_ROOM_IS_FULL,		// 04.目前遊戲已滿
		PLAYER_JOINROOM_CLIENT_VERSION_INVALID,	// 05.Client端版本錯誤		
	}

	public enum EM_BET_RESULT_TYPE
	{
		/// <summary>
		/// Values follow declaration order, 0 to 7, with 0 the only success.
		/// </summary>
		BET_RESULT_SUCCESS=0,		//成功
		BET_RESULT_NOMONEY,			//玩家身上沒有錢
		BET_RESULT_TOTAL_BET_LIMIT,	//T   //檯面金額超過限制
		BET_RESULT_SINGLE_BET_LIMIT,//S
		BET_RESULT_GATE_LIMIT,		//G
		BET_RESULT_NO_BET,			//N  		//沒下任何注
		BET_RESULT_ERROR_TIMING,	//ET 		//不是下注時間
		BET_RESULT_NO_RECIEVE_BET,	//RB		//收到查詢但沒下注
	};
	#endregion

	//百家樂專用
	public const int SYMBOL_BACCARAT_NONE = -1;
	/// <summary>
	/// Baccarat results go banker 0, draw 1, player 2, with -1 for none; the bet ids below order
	/// the same outcomes draw 12, banker 13, player 14, so one cannot be turned into the other by
	/// adding an offset.
	/// </summary>
	public const int SYMBOL_BACCARAT_BANKER = 0;
	public const int SYMBOL_BACCARAT_DRAW = 1;
	public const int SYMBOL_BACCARAT_PLAYER = 2;

	//主遊戲專用
	//主遊戲獎項
	public const int MAIN_PRIZE_ERROR = -1;
	/// <summary>
	/// Main-prize types run 0 to 17, with -1 as the error value; iG23_PrizeInfo.PrizeType names 0
	/// as no win.
	/// </summary>
	public const int MAIN_PRIZE_NORMAL = 0;
	public const int MAIN_PRIZE_HIGH_ODDS = 1;
	public const int MAIN_PRIZE_SAME_PEOPLE = 2;
	public const int MAIN_PRIZE_LAST_1 = 3;
	public const int MAIN_PRIZE_LAST_2 = 4;
	public const int MAIN_PRIZE_LAST_3 = 5;
	public const int MAIN_PRIZE_RANDOM = 6;
	public const int MAIN_PRIZE_FOUR_SIDE = 7;
	public const int MAIN_PRIZE_FOUR_PEOPLE = 8;
	public const int MAIN_PRIZE_ALL_BULL = 9;
	public const int MAIN_PRIZE_ALL_MONK = 10;
	public const int MAIN_PRIZE_ALL_PIG = 11;
	public const int MAIN_PRIZE_ALL_MONKEY = 12;
	public const int MAIN_PRIZE_ALL_RED = 13;
	public const int MAIN_PRIZE_ALL_GREEN = 14;
	public const int MAIN_PRIZE_ALL_YELLOW = 15;
	public const int MAIN_PRIZE_ALL_LIGHT = 16;
	public const int MAIN_PRIZE_BONUS = 17;
	//主遊戲人物
	public const int PEOPLE_NONE = 0;
	/// <summary>
	/// People and colours start at 1 and keep 0 for none or error, so a zeroed sbyte field in the
	/// data classes reads as no symbol.
	/// </summary>
	public const int PEOPLE_MONKEY = 1;
	public const int PEOPLE_PIG = 2;
	public const int PEOPLE_MONK = 3;
	public const int PEOPLE_BULL = 4;
	//主遊戲顏色
	public const int COLOR_ERROR = 0;
	public const int COLOR_RED = 1;
	public const int COLOR_GREEN = 2;
	public const int COLOR_YELLOW = 3;
	//出戰敵人
	public const int ENEMY_NONE = 0;
	public const int ENEMY_GOD = 1;
	public const int ENEMY_DRAGON = 2;
	public const int ENEMY_PRINCESS = 3;
	public const int ENEMY_SPIDER = 4;

	//燈號編號
	public const int BET_ID_MAIN_MONKEY_RED = 0;
	/// <summary>
	/// Main bet ids follow (people - 1) * 3 + (colour - 1) with the PEOPLE_* and COLOR_* values
	/// above; for example pig 2 and green 2 give 1 * 3 + 1 = 4. All 15 ids, 0 to 14, index the
	/// slots of iG23_BetInfo.
	/// </summary>
	public const int BET_ID_MAIN_MONKEY_GREEN = 1;
	public const int BET_ID_MAIN_MONKEY_YELLOW = 2;
	public const int BET_ID_MAIN_PIG_RED = 3;
	public const int BET_ID_MAIN_PIG_GREEN = 4;
	public const int BET_ID_MAIN_PIG_YELLOW = 5;
	public const int BET_ID_MAIN_MONK_RED = 6;
	public const int BET_ID_MAIN_MONK_GREEN = 7;
	public const int BET_ID_MAIN_MONK_YELLOW = 8;
	public const int BET_ID_MAIN_BULL_RED = 9;
	public const int BET_ID_MAIN_BULL_GREEN = 10;
	public const int BET_ID_MAIN_BULL_YELLOW = 11;
	public const int BET_ID_BACCARAT_DRAW = 12;
	public const int BET_ID_BACCARAT_BANKER = 13;
	public const int BET_ID_BACCARAT_PLAYER = 14;
}
