/*
 * Fixed and adjustable tuning tables for the game: free-spin count, feature odds, per-symbol pay
 * rows gathered into one symbol-indexed table, bonus odds lists, fallback reel faces, and jackpot
 * bet tables that can be reassigned at runtime.
 */
using UnityEngine;
using Bralefen.Common;
using lannelio;

namespace DraraLio
{
	internal class Local
	{
		// const  *************
		public const int FREE_GAME_SPIN_TIMES = 10;
		
		public const int FEATURE1_ODDS = 9;
		public const int FEATURE2_ODDS = 3;

		// staitc *************
		public static readonly int[] LOCAL_SYMBOL1_ODDS = new int[]{ 100, 500, 10000 };
		/// <summary>
		/// Each symbol row has three entries. Rows 1 to 8 sit in LOCAL_MAIN_ODDS at the index equal
		/// to their number, after an empty slot 0, and are followed by four all-zero rows that
		/// never add to local payouts.
		/// </summary>
		public static readonly int[] LOCAL_SYMBOL2_ODDS = new int[]{ 60, 250, 750 };
		public static readonly int[] LOCAL_SYMBOL3_ODDS = new int[]{ 40, 200, 400 };
		public static readonly int[] LOCAL_SYMBOL4_ODDS = new int[]{ 25, 150, 250 };
		public static readonly int[] LOCAL_SYMBOL5_ODDS = new int[]{ 20, 100, 200 };
		public static readonly int[] LOCAL_SYMBOL6_ODDS = new int[]{ 15, 75, 150 };
		public static readonly int[] LOCAL_SYMBOL7_ODDS = new int[]{ 5, 50, 100 };
		public static readonly int[] LOCAL_SYMBOL8_ODDS = new int[]{ 5, 25, 50 };
		
		/// <summary>
		/// The three bonus lists have different lengths (7, 5 and 9 entries), so code indexing them
		/// must stay within each list's own length.
		/// </summary>
		public static readonly int[] LOCAL_BONUS1_ODDS = new int[]{ 40, 25, 16, 10, 5, 3, 2 };
		public static readonly int[] LOCAL_BONUS2_ODDS = new int[]{ 80, 40 ,20, 10, 5 };
		public static readonly int[] LOCAL_BONUS3_ODDS = new int[]{ 200, 150, 100, 75, 50, 30, 20, 15, 10 };
		
		//第0个留空
		public static readonly int[][] LOCAL_MAIN_ODDS = new int[][]{  new int[3],
			LOCAL_SYMBOL1_ODDS, LOCAL_SYMBOL2_ODDS, LOCAL_SYMBOL3_ODDS, LOCAL_SYMBOL4_ODDS,
			LOCAL_SYMBOL5_ODDS, LOCAL_SYMBOL6_ODDS, LOCAL_SYMBOL7_ODDS, LOCAL_SYMBOL8_ODDS,
			//jp不参与本地计算赔率
			new int[3], new int[3], new int[3], new int[3]//必须为0, 不参与赔率
		};
		
		/// <summary>
		/// Fifteen entries, one for each cell of the reel face; this matches the length that
		/// FindJPLineIndex requires.
		/// </summary>
		public static readonly int[] LOCAL_RECOVER_MAIN_REEL_FACE = new int[]{ 7 , 1, 2, 3, 
			4, 5, 6, 7, 
			8, 3, 1, 2,
			3, 4, 6 };
		
		public static readonly int[] LOCAL_RECOVER_FREE_REEL_FACE = new int[]{ 7 , 1, 2, 3, 
			4, 5, 6, 7, 
			8, 3, 1, 2,
			3, 4, 6 };
		//
		
		
		
		//dynamic *************
		public static  int[][] JP_BET_LEVEL = new int[][]{
			new int[]{ 90, 180, 180, 180, 180 }, //jp1
			new int[]{ 90, 180 }, 
			new int[]{ 90, 180 }
		};
		/// <summary>
		/// Parallel to JP_BET_LEVEL row by row, with matching row lengths, so one index selects
		/// both a level and its percent.
		/// </summary>
		public static  int[][] JP_BET_PERCENT = new int[][]{
			new int[]{ 5000, 10000, 10000, 10000, 10000 }, //jp1
			new int[]{ 5000, 10000 }, 
			new int[]{ 5000, 10000 }
		};
		/// <summary>
		/// Slot 0 holds -1, so indices 1 to 7 map to symbol codes 0 to 6.
		/// </summary>
		public static int[] DRAW_BONUS1_SYMBOLS = new int[]{ -1, 0/*A*/, 1/*K*/, 2/*BANKER*/, 3/*工1*/, 4/*工2*/,
			5/*米*/, 6/*冰棒*/
		};
		
		
	}//
}
