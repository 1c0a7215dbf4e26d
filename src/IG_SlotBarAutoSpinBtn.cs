using UnityEngine;

public class IG_SlotBarAutoSpinBtn : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// NGUI click; SlotBar picks it up in its next Update.
    /// </summary>
    void OnClick()
    {
        IG_SlotBar.m_bAutoSpinBtnClicked = true;
    }
}
