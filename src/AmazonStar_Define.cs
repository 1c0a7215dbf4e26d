using UnityEngine;

/// <summary>
/// AmazonStar's fixed tables. BounsGame_SymbolAnime holds the bonus stages' symbol clips: entry 0
/// is the closed statue, and entry (symbol - 30) the clip that opens on a sun-temple symbol 31..36
/// (AmazonStar_Protocol.SYMBOL_SUNTEMPLE_0 .. 5); all of them are in bonus atlas 0.
/// </summary>
public class AmazonStar_Define
{
	public static readonly AmazonStar_AnimeInfo[] BounsGame_SymbolAnime = new AmazonStar_AnimeInfo[] {
		new AmazonStar_AnimeInfo("Statue_Close", 0, "Statue_", 0, 0, 0),
		new AmazonStar_AnimeInfo("Symbol_31", 0, "Bouns_31_", 0, 9, 0),
		new AmazonStar_AnimeInfo("Symbol_32", 0, "Bouns_32_", 0, 9, 0),
		new AmazonStar_AnimeInfo("Symbol_33", 0, "Bouns_33_", 0, 9, 0),
		new AmazonStar_AnimeInfo("Symbol_34", 0, "Bouns_34_", 0, 9, 0),
		new AmazonStar_AnimeInfo("Symbol_35", 0, "Bouns_35_", 0, 9, 0),
		new AmazonStar_AnimeInfo("Symbol_36", 0, "Bouns_36_", 0, 9, 0),
	};
}
