using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The dolphin's lives in the bonus: one icon per life, the first `times` shown.
/// </summary>
public class Dolphin_BonusTimesAllHnd : MonoBehaviour
{
	public List<GameObject> m_vecLife;

	public void setInitShow(int times)
	{
		_show(times);
	}

	public void setTimesDecrease(int remaining)
	{
		_show(remaining);
	}

	void _show(int times)
	{
		for (int i = 0; i < m_vecLife.Count; ++i)
			m_vecLife[i].SetActive(i < times);
	}
}
