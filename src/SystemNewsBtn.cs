/*
 * On click, opens the agreement page, rewinds its scroll view to the start and plays the standard
 * button-click sound if the sound manager and clip are available.
 */
using UnityEngine;
using lannelio;

public class SystemNewsBtn : MonoBehaviour {

    public GameObject m_agreementPage;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

    void OnClick()
    {
        if (m_agreementPage != null)
        {
            m_agreementPage.SetActive(true);
            // The scroll view is found by its exact child name; Find returns null when no child
            // has that name.
            Transform GmaeObj = m_agreementPage.transform.Find("Scroll View");
            UIScrollView scr = GmaeObj.gameObject.GetComponent<UIScrollView>();
            scr.ResetPosition();
            if (SoundManager.Instance() != null)
            {
                AudioClip sound = SoundManager.Instance().GetSoundFromDic(IG_ResourceLoad.SOUND_SYSTEM_DEF_BTN_CLICKED);
                if (sound != null)
                {
                    SoundManager.Instance().PlaySoundByOrder(sound, 0, false);
                }
            }
        }
    }
}
