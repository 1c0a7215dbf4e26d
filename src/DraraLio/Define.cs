namespace DraraLio
{
	public class Define
	{
		/// <summary>
		/// Each pay line lists five cell indexes, one per reel. The 15 cells are numbered by row,
		/// five to a row, so reel c holds cells c, c+5 and c+10. LINE_1 = 5,6,7,8,9 is the middle
		/// row.
		/// </summary>
		public static readonly int[] LINE_1 = new int[] { 5, 6, 7, 8, 9 };
		public static readonly int[] LINE_2 = new int[] { 0, 1, 2, 3, 4 };
		public static readonly int[] LINE_3 = new int[] { 10, 11, 12, 13, 14 };
		public static readonly int[] LINE_4 = new int[] { 0, 6, 12, 8, 4 };
		public static readonly int[] LINE_5 = new int[] { 10, 6, 2, 8, 14 };
		public static readonly int[] LINE_6 = new int[] { 0, 1, 7, 13, 14 };
		public static readonly int[] LINE_7 = new int[] { 10, 11, 7, 3, 4 };
		public static readonly int[] LINE_8 = new int[] { 5, 11, 7, 3, 9 };
		public static readonly int[] LINE_9 = new int[] { 5, 1, 7, 13, 9 };
		/// <summary>
		/// LINE_10 to LINE_18 are LINE_1 to LINE_9 in reverse reel order, which reads the same
		/// lines from right to left.
		/// </summary>
		public static readonly int[] LINE_10 = new int[] { 9, 8, 7, 6, 5 };
		public static readonly int[] LINE_11 = new int[] { 4, 3, 2, 1, 0 };
		public static readonly int[] LINE_12 = new int[] { 14, 13, 12, 11, 10 };
		public static readonly int[] LINE_13 = new int[] { 4, 8, 12, 6, 0 };
		public static readonly int[] LINE_14 = new int[] { 14, 8, 2, 6, 10 };
		public static readonly int[] LINE_15 = new int[] { 14, 13, 7, 1, 0 };
		public static readonly int[] LINE_16 = new int[] { 4, 3, 7, 11, 10 };
		public static readonly int[] LINE_17 = new int[] { 9, 3, 7, 11, 5 };
		public static readonly int[] LINE_18 = new int[] { 9, 13, 7, 1, 5 };

		/// <summary>
		/// The order here sets the line number. Index 0 is LINE_1.
		/// </summary>
		public static readonly int[][] LINE_DEF = new int[][]{
			LINE_1, LINE_2, LINE_3, LINE_4, LINE_5, LINE_6, LINE_7, LINE_8, LINE_9,
			LINE_10, LINE_11, LINE_12, LINE_13, LINE_14, LINE_15, LINE_16, LINE_17, LINE_18
		};

		/// <summary>
		/// Feature pairs over the 15 cells: 0 marks the feature symbol, 1 the symbol that must sit
		/// beside it on the next reel, 2 any symbol. One pattern per row, on the first two reels.
		/// </summary>
		public static readonly int[][] FEATURE_PATTERN = new int[][]{
			new int[] { 0, 1, 2, 2, 2,  2, 2, 2, 2, 2,  2, 2, 2, 2, 2 },
			new int[] { 2, 2, 2, 2, 2,  0, 1, 2, 2, 2,  2, 2, 2, 2, 2 },
			new int[] { 2, 2, 2, 2, 2,  2, 2, 2, 2, 2,  0, 1, 2, 2, 2 },
		};
	}
}
