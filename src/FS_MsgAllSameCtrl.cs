using UnityEngine;

public class FS_MsgAllSameCtrl : MonoBehaviour {

    public GameObject goData;
    public TweenRotation twRotation;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    // 全螢幕相同符號，隱藏此符號
    public void HideAllSame()
    {
        twRotation.enabled = false;
        goData.SetActive(false);
    }

    // 進入須知中全螢幕相同符號，特效展現用
    public void ShowEntryAllSameTitle()
    {
        // The object is activated before the rotation restarts, so every show plays from the
        // beginning.
        goData.SetActive(true);
        twRotation.enabled = true;
        twRotation.ResetToBeginning();
        twRotation.PlayForward();
    }

}
