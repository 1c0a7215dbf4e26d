using UnityEngine;
using System.Collections;

/// <summary>
/// The "x2" marks of the winning lines whose run holds a wild (Obvodex_LineNumberShow.wildx2): they
/// blink every half second while m_bContinue is set, and hide when it is cleared.
/// </summary>
public class Obvodex_WildX2 : MonoBehaviour
{
	public bool m_bContinue;
	/// <summary>One mark per pay line.</summary>
	public GameObject[] X2 = new GameObject[15];

	public IEnumerator ContinueShow()
	{
		while (m_bContinue) {
			_show(true);
			yield return new WaitForSeconds(0.5f);
			_show(false);
			yield return new WaitForSeconds(0.5f);
		}
		_show(false);
	}

	void _show(bool bShow)
	{
		for (int i = 0; i < X2.Length; ++i) {
			if (X2[i] == null) continue;
			X2[i].SetActive(bShow && Obvodex_LineNumberShow.wildx2[i] == 1 && Obvodex_GameData.m_sMWinInfo.m_sLineInfo[i].m_iLWinIs != 0);
		}
	}
}
