using UnityEngine;

/// <summary>
/// Passes an NGUI click on its object to dgOnEvent, with the clicked object.
/// </summary>
public class Dolphin_UIButtonDelegate : MonoBehaviour
{
	public delegate void dgEvent(GameObject target);
	public dgEvent dgOnEvent;

	void OnClick()
	{
		if (dgOnEvent != null)
			dgOnEvent(gameObject);
	}
}
