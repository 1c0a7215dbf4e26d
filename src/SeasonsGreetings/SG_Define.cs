/*
 * Holds the game's compile-time settings and shared tables. Config keeps build, logging and
 * reel-timing switches. Define maps the 15-cell reel grid to paylines and special patterns, and
 * numbers the symbols, prizes, bonus items, server result codes, recovery stages and cheat
 * requests. The two sprite-name arrays line up entry by entry with an id group, so renumbering a
 * group means reordering its array too.
 */
using UnityEngine;

namespace SeasonsGreetings
{
	class Config
	{
		public const string VERSION					= "version 1.4";		//造出新 Release 就要調一下版號

		/// <summary>
		/// Both switches are const bool, so any branch on them is decided when the code is built,
		/// and changing one needs a rebuild.
		/// </summary>
		public const bool BE_LOCAL_MODE				= false;      // local test
		public const bool BE_LOCAL_CUSTOM_MONEY 	= true;

		public const bool BE_OPEN_GAME_LOG			= false;      //是否開啟 Log 功能
		public const string GAME_LOG_PATH			= "D:/SG_GameLog.txt";      //Log 路徑

		public const int MAIN_REEL_AUTO_STOP_TIME	= 550; //千分之秒，開始停輪輪子要等待的時間

		public const int MAIN_EACH_REEL_STOP_DURATION	= 110;

		//=== animation ===
		public const int SYMBOL_SPRITE_ANIMA_FPS	= 15;		//1 秒中，移動幾次
		public const int FEVER_FRAME_FPS			= 25;		//1 秒中，移動幾次
	}


	/// <summary>
	/// Reel cells are numbered reel by reel, three per reel, so cell = reel * 3 + row and the grid
	/// runs 0 to 14; for example, cell 10 is reel 3, row 1.
	/// </summary>
	public class Define
	{
		/// <summary>
		/// LINE_1 to LINE_9 each take one cell from every reel, left to right; for example, LINE_4
		/// {0,4,8,10,12} reads rows 0,1,2,1,0, which makes a V across the five reels.
		/// </summary>
		public static readonly int[]	LINE_1	= new int[] {1, 4, 7, 10,13};
		public static readonly int[]	LINE_2	= new int[] {0, 3, 6, 9, 12}; 
		public static readonly int[]	LINE_3	= new int[] {2, 5, 8, 11,14};
		public static readonly int[]	LINE_4	= new int[] {0, 4, 8, 10,12}; 
		public static readonly int[]	LINE_5	= new int[] {2, 4, 6, 10,14};
		public static readonly int[]	LINE_6	= new int[] {0, 3, 7, 11,14}; 
		public static readonly int[]	LINE_7	= new int[] {2, 5, 7, 9, 12};
		public static readonly int[]	LINE_8	= new int[] {1, 5, 7, 9, 13}; 
		public static readonly int[]	LINE_9	= new int[] {1, 3, 7, 11,13};
		/// <summary>
		/// LINE_10 to LINE_18 are LINE_1 to LINE_9 reversed cell for cell, so they walk the same
		/// shapes from the last reel back to the first.
		/// </summary>
		public static readonly int[]	LINE_10 = new int[] {13,10, 7, 4, 1}; 
		public static readonly int[]	LINE_11 = new int[] {12, 9, 6, 3, 0};
		public static readonly int[]	LINE_12 = new int[] {14,11, 8, 5, 2}; 
		public static readonly int[]	LINE_13 = new int[] {12,10, 8, 4, 0};
		public static readonly int[]	LINE_14 = new int[] {14,10, 6, 4, 2}; 
		public static readonly int[]	LINE_15 = new int[] {14,11, 7, 3, 0};
		public static readonly int[]	LINE_16 = new int[] {12, 9, 7, 5, 2}; 
		public static readonly int[]	LINE_17 = new int[] {13, 9, 7, 5, 1};
		public static readonly int[]	LINE_18 = new int[] {13,11, 7, 3, 1}; 

		/// <summary>
		/// Entries 0 to 8 are the forward lines and entries 9 to 17 are their reverses, so index n
		/// holds LINE_(n+1).
		/// </summary>
		public static readonly int[][]	LINE_DEF = new int[][]{
			LINE_1, LINE_2, LINE_3, LINE_4, LINE_5, LINE_6, LINE_7, LINE_8, LINE_9,
			LINE_10, LINE_11, LINE_12, LINE_13, LINE_14, LINE_15, LINE_16, LINE_17, LINE_18
		};

		/// <summary>
		/// Each fever pattern is the same X over three adjacent reels: {0,2,4,6,8} takes rows 0 and
		/// 2 of reel 0, row 1 of reel 1, and rows 0 and 2 of reel 2; adding 3 to every cell shifts
		/// it one reel right, which gives patterns 2 and 3.
		/// </summary>
		public static readonly int[]	FEVER_PATTERN_1 = new int[] {0, 2, 4, 6, 8}; 
		public static readonly int[]	FEVER_PATTERN_2 = new int[] {3, 5, 7, 9, 11};
		public static readonly int[]	FEVER_PATTERN_3 = new int[] {6, 8, 10,12,14}; 
		public static readonly int[][]	FEVER_PATTERN = new int[][]{ FEVER_PATTERN_1, FEVER_PATTERN_2, FEVER_PATTERN_3 };

		/// <summary>
		/// Row 1 of reels 1, 2 and 3, the three middle cells of the grid.
		/// </summary>
		public static readonly int[]	FREE_PATTERN = new int[]{4, 7, 10};

		// ================
		//		symbol
		// ================

		public const int SYMBOL_LION						= 1;
		public const int SYMBOL_XMAS_TREE				= 2;
		public const int SYMBOL_BULL					= 3;
		public const int SYMBOL_CHICKEN					= 4;
		public const int SYMBOL_MASK					= 5;
		public const int SYMBOL_LOVE					= 6;
		public const int SYMBOL_LAMP					= 7;
		public const int SYMBOL_BONUS					= 8;
		public const int SYMBOL_JP						= 9;
		public const int SYMBOL_WILD					= 10;

		/// <summary>
		/// Indexed by symbol id, so its 11 entries cover ids 0 to 10; entry 0 comes before the
		/// first id, and entry 9, SYMBOL_JP, holds no sprite name.
		/// </summary>
		public static readonly string[]	TRANS_SYMBOL_ID_TO_SPRITE_NAME = new string[]
		{
			string.Empty,
			"nomal_symbol_06",
			"nomal_symbol_07",
			"nomal_symbol_05",
			"nomal_symbol_04",
			"nomal_symbol_03",
			"nomal_symbol_01",
			"nomal_symbol_02",
			"nomal_symbol_Bonus",
			string.Empty,
			"nomal_symbol_Wild"
		};

			// ================
			//		prize
			// ================

		public const int PRIZE_NOWIN							= 0;
		public const int PRIZE_WIN							= 1;
		public const int PRIZE_FREE_GAME						= 2;
		public const int PRIZE_FEVER_GAME					= 3;
		public const int PRIZE_BONUS_XMAS					= 4;
		public const int PRIZE_BONUS_LION					= 5;
		public const int PRIZE_BONUS_KITCHEN					= 6;
		/// <summary>
		/// PRIZE_ALL_SAME and the three PRIZE_BONUS_* values are the prize types YouWin.Play
		/// branches on.
		/// </summary>
		public const int PRIZE_ALL_SAME						= 7;
		public const int PRIZE_JP1							= 8;
		public const int PRIZE_JP2							= 9;
		public const int PRIZE_JP3							= 10;

			// ================
			//		bonus symbol
			// ================

			//bonus1
			public const int BONUS1_RING							= 1;
			public const int BONUS1_PIPE						= 2;
			public const int BONUS1_SLIVER_BRICK				= 3;
			public const int BONUS1_HAT						= 4;
			public const int BONUS1_MEDAL						= 5;
			public const int BONUS1_GLOVE						= 6;
			public const int BONUS1_SOCKS						= 7;
			public const int BONUS1_EXIT						= 8;

			//bonus2 
			public const int BONUS2_ITEM_NONE					= 0;
			public const int BONUS2_TREASURE_BOX				= 1;
			public const int BONUS2_INGOT					= 2;
			public const int BONUS2_JADE						= 3;
			public const int BONUS2_COIN						= 4;
			public const int BONUS2_RED_ENVELOP				= 5;
			public const int BONUS2_TRANS_MOVE				= 6;
			public const int BONUS2_GIVE_MONEY				= 7;
			public const int BONUS2_ODDS_X2					= 8;
			public const int BONUS2_QUESTION					= 9;
			public const int BONUS2_SUPRIZE					= 10;
			public const int BONUS2_YELLOW_DISK				= 11;

			//bonus3
			public const int BONUS3_UNKNOWN					= 0;
			public const int BONUS3_CHIKEN					= 1;
			public const int BONUS3_STEAK						= 2;
			public const int BONUS3_PIZZA						= 3;
			public const int BONUS3_CAKE						= 4;
			public const int BONUS3_BREAD						= 5;
			public const int BONUS3_BAD_CHIKEN				= 6;

			/// <summary>
			/// Indexed by BONUS3 id: entry 0 pairs with BONUS3_UNKNOWN and entries 1 to 6 follow
			/// BONUS3_CHIKEN to BONUS3_BAD_CHIKEN, so adding an id means adding a name at the
			/// matching position.
			/// </summary>
			public static readonly string[]	BONUS3_ID_TO_SPRITE_NAME = new string[]
			{
				"Bonus3_Pot",
				"Bonus3_Chicken",
				"Bonus3_Steak",
				"Bonus3_Pizza",
				"Bonus3_Cake",
				"Bonus3_Bread",
				"Bonus3_BadChicken"
			};

		// ================
		//		cmd code
		// ================

		public const int CODE_SUCCESS					= 0;
		/// <summary>
		/// CODE_SUCCESS is 0; each value from 1 to 5 names a charge or money-limit failure.
		/// </summary>
		public const int CODE_BASE_SERVER_CHARGE_FAILED	= 1;
		public const int CODE_MONEY_NOT_ENOUGH_BET		= 2;
		public const int CODE_MONEY_OVER_MAX_GATE		= 3;
		public const int CODE_MONEY_UNDER_MIN_GATE		= 4;
		public const int CODE_MONEY_OVER_DOUBLE_MAX_GATE= 5;
	
		// ================
		//		recover 
		// ================
		public const int RECOVER_FINISH					= -1;
		/// <summary>
		/// Stage values are one below the matching PRIZE_* value (PRIZE_FEVER_GAME is 3,
		/// RECOVER_FEVER_GAME is 2), so the two groups cannot be used in place of each other;
		/// RECOVER_FINISH at -1 sits below every stage.
		/// </summary>
		public const int RECOVER_MAIN_GAME				= 0;
		public const int RECOVER_FREE_GAME				= 1;
		public const int RECOVER_FEVER_GAME				= 2;
		public const int RECOVER_BONUS_XMAS				= 3;
		public const int RECOVER_BONUS_LION				= 4;
		public const int RECOVER_BONUS_KITCHEN			= 5;

			//bonus1
			public const int RECOVER_BONUS1_ODDS_REQ			= 1;
			/// <summary>
			/// Sub-steps of a bonus1 recovery, numbered from 1; their values overlap the stage
			/// constants above, so the two sets cannot be told apart by value alone.
			/// </summary>
			public const int RECOVER_BONUS1_SPIN_TIMES_REQ		= 2;
			public const int RECOVER_BONUS1_SPIN_REQ			= 3;

		// ================
		//		cheat
		// ================
		public const int CHEAT_NO_WIN					= -1;
		public const int CHEAT_MAIN_SLOT_WIN			= 0;
		public const int CHEAT_FREE_SLOT_WIN			= 1;
		public const int CHEAT_MAIN_HIT_FREE			= 2;
		public const int CHEAT_FREE_HIT_FREE			= 3;
		public const int CHEAT_JP1						= 4;
		public const int CHEAT_JP2						= 5;
		public const int CHEAT_JP3						= 6;
		/// <summary>
		/// The seven fever cheats run lamp to lion, 7 to 13, and each equals 14 minus the symbol
		/// id: lamp is 14 - 7 = 7, and lion is 14 - 1 = 13.
		/// </summary>
		public const int CHEAT_FEVER_LAMP				= 7;
		public const int CHEAT_FEVER_LOVE				= 8;
		public const int CHEAT_FEVER_MASK				= 9;
		public const int CHEAT_FEVER_CHICKEN			= 10;
		public const int CHEAT_FEVER_BULL				= 11;
		public const int CHEAT_FEVER_XMAS				= 12;
		public const int CHEAT_FEVER_LION				= 13;
		public const int CHEAT_BONUS_XMAS				= 14;
		public const int CHEAT_BONUS_LION				= 15;
		public const int CHEAT_BONUS_KITCHEN			= 16;

		public const int CHEAT_FORCEPASS_DOUBLE_GAME	= 100;
		public const int CHEAT_DEMO_MODE				= 1010;

		public const int SPIN_TIMES_MAX					= 999;

		public const int CMD_SENDER_DELAY_TIME			= 0;
		public const int SLOT_LINES						= 9;			// 固定 9 線
		public const int REEL_SLOT_WIDTH				= 170;
		public const int REEL_SLOT_HEIGHT				= 142;

		//debug
		public const int BONUS2_LAYER_DARK_DEPTH		= 20;

		//bonus
		public const float BONUS1_ITEM_HITED_ALPHA		= 0.3f;

		//debug
		public const int SHOW_HIDE_LOG_WINDOW			= 65535;
		/// <summary>
		/// Each debug key's string is the same as its constant's name.
		/// </summary>
		public const string ON_OFF_AUTO_BONUS			= "ON_OFF_AUTO_BONUS";		
		public const string DEBUG_TEST_DEPOSITE_MONEY	= "DEBUG_TEST_DEPOSITE_MONEY";		
	}
}
