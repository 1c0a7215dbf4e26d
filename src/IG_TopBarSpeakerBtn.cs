using UnityEngine;

public class IG_TopBarSpeakerBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only raises a flag; the top bar acts on it in its next Update.
	/// </summary>
	void OnClick()
	{
		IG_TopBar.m_bSpeakerClicked = true;
	}
}
