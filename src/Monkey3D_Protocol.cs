/// <summary>
/// Message codes and values of the Monkey3D table (iG04). Codes are compared per direction, so
/// the same number can mean different messages going to and from the server.
/// </summary>
public class Monkey3D_Protocol
{
	//大廳 -> 遊戲
	public const int MONKEY_G2U_JOIN_LOBBY_COMPLETE = 0;	//開啟遊戲完成
	//遊戲 -> 玩家 (the numbers Monkey3D_MainGame.OnCommand switches on)
	public const int MONKEY_G2U_JOIN_ROOM_ACK = 1;			//成功加入遊戲訊息
	public const int MONKEY_G2U_GAME_BETTING = 2;			//遊戲開始押注
	public const int MONKEY_G2U_GAME_STOP_BETTING = 3;		//遊戲停止押注
	public const int MONKEY_G2U_GAME_DRAWING = 4;			//開獎
	public const int MONKEY_G2U_GAME_RESULTING = 5;			//派獎
	public const int MONKEY_G2U_BET_ACK = 10;				//押注結果

	//玩家 -> 遊戲
	public const int MONKEY_U2G_JOIN_ROOM_REQ = 1;			//遊戲請求
	public const int MONKEY_U2G_GAME_DRAWING_ACK = 4;		//開獎完成
	public const int MONKEY_U2G_GAME_RESULTING_ACK = 5;		//派獎完成
	public const int MONKEY_U2G_BET_REQ = 10;				//下注請求
	public const int MONKEY_U2G_CLIENT_LOG = 40;			//Client Debug

	/// <summary>
	/// The stages of Monkey3D_MainGame.stu: 0 joining, 1 wait, 2 betting, 3 play, 4 result.
	/// </summary>
	public enum EM_GAME_STATE
	{
		GAME_STATE_JOIN = 0,
		GAME_STATE_WAIT,
		GAME_STATE_BETTING,
		GAME_STATE_PLAY,
		GAME_STATE_RESULT,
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

	/// <summary>
	/// Bet results 0 to 7; the client takes 0 as success, 5 as bet again and 7 as a bet the game
	/// did not take.
	/// </summary>
	public enum EM_BET_RESULT_TYPE
	{
		BET_RESULT_SUCCESS = 0,		//成功
		BET_RESULT_NOMONEY,			//玩家身上沒有錢
		BET_RESULT_TOTAL_BET_LIMIT,	//檯面金額超過限制
		BET_RESULT_SINGLE_BET_LIMIT,
		BET_RESULT_GATE_LIMIT,
		BET_RESULT_NO_BET,			//沒下任何注
		BET_RESULT_ERROR_TIMING,	//不是下注時間
		BET_RESULT_NO_RECIEVE_BET,	//收到查詢但沒下注
	}

	//百家樂
	public const int SYMBOL_BACCARAT_BANKER = 0;
	public const int SYMBOL_BACCARAT_DRAW = 1;
	public const int SYMBOL_BACCARAT_PLAYER = 2;

	//主遊戲獎項 (0 is a plain light; the others come from a won battle)
	public const int MAIN_PRIZE_NORMAL = 0;
	public const int MAIN_PRIZE_LAST_2 = 4;
	public const int MAIN_PRIZE_LAST_3 = 5;
	public const int MAIN_PRIZE_RANDOM = 6;
	public const int MAIN_PRIZE_BONUS = 17;

	//主遊戲人物 1 猴子 2 男俠 3 和尚 4 公牛, 顏色 1 紅 2 綠 3 黃 (see Monkey3D_LocalSever.GetPeople/GetColor)

	//出戰敵人
	public const int ENEMY_GOD = 1;
	public const int ENEMY_DRAGON = 2;
	public const int ENEMY_PRINCESS = 3;
	public const int ENEMY_SPIDER = 4;

	public const int LIGHT_COUNT = 24;		// 瑪莉燈數

	/// <summary>
	/// Bet ids 0 to 11 are people x colour (id = (people - 1) * 3 + colour - 1); 12 to 14 are the
	/// baccarat draw, banker and player.
	/// </summary>
	public const int BET_ID_BACCARAT_DRAW = 12;
	public const int BET_ID_BACCARAT_BANKER = 13;
	public const int BET_ID_BACCARAT_PLAYER = 14;
	public const int BET_ID_COUNT = 15;
}
