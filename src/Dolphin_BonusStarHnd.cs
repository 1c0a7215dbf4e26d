using UnityEngine;
using System.Collections;

/// <summary>
/// The star that clears a stage: showStarJomp shows it over the chest with the stage's odds for
/// m_fJumpTime seconds, then calls back; it stays shown until init.
/// </summary>
public class Dolphin_BonusStarHnd : MonoBehaviour
{
	public GameObject m_goStar;
	public UILabel m_txtOdds;
	public float m_fJumpTime = 1.0f;

	public void init()
	{
		StopAllCoroutines();
		m_txtOdds.text = string.Empty;
		m_goStar.SetActive(false);
	}

	public void showStarJomp(Transform chest, Transform symbol, int odds, Dolphin_BonusChestHnd.dgCallback callback)
	{
		m_goStar.transform.position = symbol.position;
		m_goStar.SetActive(true);
		m_txtOdds.text = "x" + odds;
		StartCoroutine(_jump(callback));
	}

	IEnumerator _jump(Dolphin_BonusChestHnd.dgCallback callback)
	{
		yield return new WaitForSeconds(m_fJumpTime);
		if (callback != null)
			callback();
	}
}
