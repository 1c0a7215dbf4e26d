using UnityEngine;
using System.Collections;

/// <summary>
/// The shark that comes out of a chest: showSharkTurn shows it over the chest for m_fTurnTime
/// seconds, then hides it and calls back. init hides it.
/// </summary>
public class Dolphin_BonusSharkHnd : MonoBehaviour
{
	public GameObject m_goShark;
	public float m_fTurnTime = 1.5f;

	public void init()
	{
		StopAllCoroutines();
		m_goShark.SetActive(false);
	}

	public void showSharkTurn(Transform chest, Transform symbol, Dolphin_BonusChestHnd.dgCallback callback)
	{
		m_goShark.transform.position = symbol.position;
		m_goShark.SetActive(true);
		Dolphin_BonusSoundMgr.Instance.Play((int)DOLPHIN_BONUS_SOUND.bonus_shark);
		StartCoroutine(_turn(callback));
	}

	IEnumerator _turn(Dolphin_BonusChestHnd.dgCallback callback)
	{
		yield return new WaitForSeconds(m_fTurnTime);
		m_goShark.SetActive(false);
		if (callback != null)
			callback();
	}
}
