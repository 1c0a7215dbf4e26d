using UnityEngine;

/// <summary>
/// Click only raises a shared flag; IG_SlotBar decides when to act on it.
/// </summary>
public class IG_SlotBarTakeBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
		IG_SlotBar.m_bTakeBtnClicked = true;
	}
}
