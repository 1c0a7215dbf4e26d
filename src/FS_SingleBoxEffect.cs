/*
 * Turns two effect objects of one box on or off. Start hides both, and each setter calls SetActive
 * on its own object, which must be assigned.
 */
using UnityEngine;
using System.Timers;
using DG.Tweening;
public class FS_SingleBoxEffect : MonoBehaviour {

	public GameObject 	m_GOBJ_HitBox;
	public GameObject	m_GOBJ_HitFullTrigger;

	// Use this for initialization
	void Start () {
	
		setSingleHitBoxActive(false);

		setSingleHitFullTriggerActive(false);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setSingleHitBoxActive(bool bFlag)
	{
		m_GOBJ_HitBox.SetActive( bFlag );
	}

	public void setSingleHitFullTriggerActive(bool bFlag)
	{
		m_GOBJ_HitFullTrigger.SetActive( bFlag );
	}

}
