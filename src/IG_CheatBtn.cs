/*
 * Clicking raises the toggle flag polled by both cheat panel classes.
 */
using UnityEngine;

public class IG_CheatBtn : MonoBehaviour {
 
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnClick() 
	{
		IG_CheatPanel.m_bCheatBtnClicked = true;
		IG_CheatPanel_Scroll.m_bCheatBtnClicked = true;
	}
}
