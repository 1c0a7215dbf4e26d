using System.Collections.Generic;

namespace DraraLio
{
	/// <summary>
	/// The local server's bonus results. MGCmdSender refills its list from these when it runs out,
	/// and each read draws a fresh round.
	/// </summary>
	internal class Config
	{
		/// <summary>
		/// One balloon round: the entries of Local.DRAW_BONUS1_SYMBOLS in a random order, up to and
		/// with the empty balloon (-1) that ends the round, so each prize is won at most once.
		/// </summary>
		public static List<int> B1_SPIN_ACK_FAKE_DATA
		{
			get
			{
				List<int> left = new List<int>(Local.DRAW_BONUS1_SYMBOLS);
				List<int> ret = new List<int>();
				while (ret.Count == 0 || ret[ret.Count - 1] != -1)
				{
					int i = (int)(Rnd.Next() * left.Count);
					ret.Add(left[i]);
					left.RemoveAt(i);
				}
				return ret;
			}
		}

		/// <summary>
		/// One secret round: a symbol (an index of Local.LOCAL_BONUS2_ODDS) for each of its three
		/// draws.
		/// </summary>
		public static List<int> B2_SPIN_ACK_FAKE_DATA
		{
			get
			{
				List<int> ret = new List<int>();
				for (int i = 0; i < 3; ++i)
				{
					ret.Add((int)(Rnd.Next() * Local.LOCAL_BONUS2_ODDS.Length));
				}
				return ret;
			}
		}
	}
}
