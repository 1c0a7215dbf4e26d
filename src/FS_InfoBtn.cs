using UnityEngine;

public class FS_InfoBtn : MonoBehaviour {
    public GameObject m_Info;

	// Use this for initialization
	void Awake () {
        UIEventListener.Get(gameObject).onClick = PicClick;
	}

    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Clicking the picture closes the info panel and plays its close sound.
    /// </summary>
    void PicClick(GameObject button)
    {
        FongShen_GlobalResource.Instance.SndMgr.Sound_Info_Disable();
        m_Info.SetActive(false);
    }
}
