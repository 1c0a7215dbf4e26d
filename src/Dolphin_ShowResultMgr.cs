using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows the win lines on the reels: showLineResult lights each line's winning cells in turn
/// (the rest dark), calls the per-line callback with the line's position in the list and then the
/// finish callback; showLoopResult then keeps cycling the lines until clear. The result grid holds
/// the symbols shown over the face (the bonus chests).
/// </summary>
public class Dolphin_ShowResultMgr : MonoBehaviour {

	public iG_ShowResultGridHnd m_showResultGridHnd;
	public DolphinSpinReelGroupCtrl m_ReelCtrl;
	public float m_fShowLineTime = 1.0f;

	public delegate void cbFunc();
	public delegate void cbPerLine(int index);

	private IEnumerator m_coroutine;

	public void clear()
	{
		if (m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}
		m_showResultGridHnd.clear();
	}

	public void showLineResult(List<int> vecMainFace, List<iG01_WinLine> vecWinLine, cbFunc cbShowLine = null, cbPerLine cbShowPerLine = null)
	{
		clear();
		m_coroutine = onShowLines(vecWinLine, false, cbShowLine, cbShowPerLine);
		StartCoroutine(m_coroutine);
	}

	/// <summary>
	/// One pass calls the callback; the lines keep cycling after it until clear.
	/// </summary>
	public void showLoopResult(List<int> vecMainFace, List<iG01_WinLine> vecWinLine, cbFunc callback = null)
	{
		clear();
		m_coroutine = onShowLines(vecWinLine, true, callback, null);
		StartCoroutine(m_coroutine);
	}

	IEnumerator onShowLines(List<iG01_WinLine> vecWinLine, bool bLoop, cbFunc cbDone, cbPerLine cbLine)
	{
		do
		{
			for (int i = 0; i < vecWinLine.Count; ++i)
			{
				iG01_WinLine line = vecWinLine[i];
				for (int c = 0; c < DolphinSpinReelGroupCtrl.CELL_NUM; ++c)
					m_ReelCtrl.setReelDarkSymbol(c, true);
				for (int r = 0; r < 5; ++r)
				{
					if (line.m_isSymbolWin[r] == 1)
						m_ReelCtrl.setReelDarkSymbol(Dolphin_LocalSever.LINE_CELLS[line.m_lineIndex, r], false);
				}
				if (cbLine != null)
					cbLine(i);
				yield return new WaitForSeconds(m_fShowLineTime);
			}
			if (cbDone != null)
			{
				cbDone();
				cbDone = null;
			}
		} while (bLoop && vecWinLine.Count > 0);
		m_coroutine = null;
	}
}
