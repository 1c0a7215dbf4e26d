using UnityEngine;
using System.Collections;

/// <summary>
/// Darkens the reel cells that did not win: Show walks the winning lines half a second each (in
/// step with Obvodex_LineShow), lighting only the cells of that line; ContinueShow(true) then
/// keeps every winning cell lit and the rest dark, and ContinueShow(false) lights all cells.
/// </summary>
public class Obvodex_SetSymbolDark : MonoBehaviour
{
	public static readonly Color DARK = new Color(0.5f, 0.5f, 0.5f, 1f);

	/// <summary>The cell of each pay line on each reel, as Obvodex_WinPrize and Obvodex_LineNumberShow
	/// hold it.</summary>
	static readonly int[,] Box = new int[15, 5] {{5, 6, 7, 8, 9}, {0, 1, 2, 3, 4},
		{10, 11, 12, 13, 14}, {0, 6, 12, 8, 4}, {10, 6, 2, 8, 14}, {5, 1, 2, 3, 9},
		{5, 11, 12, 13, 9}, {0, 1, 7, 13, 14}, {10, 11, 7, 3, 4}, {5, 11, 7, 3, 9},
		{5, 1, 7, 13, 9}, {0, 6, 7, 8, 4}, {10, 6, 7, 8, 14}, {0, 6, 2, 8, 4},
		{10, 6, 12, 8, 14}};

	public IEnumerator Show()
	{
		iG11_WinInfo info = Obvodex_GameData.m_sMWinInfo;
		for (int i = 0; i < 15; ++i) {
			if (info.m_sLineInfo[i].m_iLWinIs == 0) continue;
			bool[] lit = new bool[15];
			for (int r = 0; r < 5; ++r) {
				if (info.m_sLineInfo[i].m_cLSymWinIs[r] != 0) {
					lit[Box[i, r]] = true;
				}
			}
			_setDark(lit);
			yield return new WaitForSeconds(0.5f);
		}
	}

	public void ContinueShow(bool bContinue)
	{
		bool[] lit = new bool[15];
		for (int i = 0; i < 15; ++i) {
			lit[i] = !bContinue || Obvodex_GameData.m_sMWinInfo.m_cSymWinIs[i] != 0;
		}
		_setDark(lit);
	}

	void _setDark(bool[] lit)
	{
		Obvodex_WheelScrollMgr reels = Obvodex_GlobalResource.Instance.SpinReelCtrl;
		for (int i = 0; i < 15; ++i) {
			reels.getSymbolSprite(i).color = lit[i] ? Color.white : DARK;
		}
	}
}
