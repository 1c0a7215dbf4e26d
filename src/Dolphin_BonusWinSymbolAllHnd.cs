using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The bonus symbol table: one odds label and one effect per chest symbol 1 to 5 (list index
/// symbol - 1). showEffect lights the opened symbol's effect, stopEffect turns them all off.
/// </summary>
public class Dolphin_BonusWinSymbolAllHnd : MonoBehaviour
{
	public List<UILabel> m_vecTxtOdds;
	public List<GameObject> m_vecEffect;

	public void setInitValue(List<int> odds)
	{
		for (int i = 0; i < m_vecTxtOdds.Count && i < odds.Count; ++i)
			m_vecTxtOdds[i].text = "x" + odds[i];
		stopEffect();
	}

	public void showEffect(int symbol)
	{
		if (symbol >= 1 && symbol <= m_vecEffect.Count)
			m_vecEffect[symbol - 1].SetActive(true);
	}

	public void stopEffect()
	{
		for (int i = 0; i < m_vecEffect.Count; ++i)
			m_vecEffect[i].SetActive(false);
	}
}
