/*
 * Toggles an info panel. Start hides it. Each ShowInfoEntry call either slides the panel in with a
 * position tween and the enable sound, or hides it with the disable sound.
 */
using UnityEngine;

public class FS_InfoCtrl : MonoBehaviour {

    public GameObject m_Info;
    public TweenPosition m_twPosition_Script;

    // Use this for initialization
	void Start () {
        HideInfo();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    // 隱藏某個圖
    public void HideInfo()
    {
        m_Info.SetActive(false);
    }

    // 秀出說明圖，進入須知專用
    public void ShowInfoEntry()
    {
        if (m_Info.active == false)
        {
            FongShen_GlobalResource.Instance.SndMgr.Sound_Info_Enable();
            // The tween is rewound before playing, so each opening replays the full slide.
            m_twPosition_Script.ResetToBeginning();
            m_twPosition_Script.PlayForward();
            m_Info.SetActive(true);
        }
        else
        {
            FongShen_GlobalResource.Instance.SndMgr.Sound_Info_Disable();
            HideInfo();
        }
    }

}
