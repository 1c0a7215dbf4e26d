/*
 * Logout button: it makes the next lobby entry show the loading overlay, asks ClientNetwork to
 * return to login and plays the default click sound when the sound manager has one.
 */
using UnityEngine;

public class LogoutBtn : MonoBehaviour
{
	// Use this for initialization
    void Start()
    {
    }
	
	// Update is called once per frame
    void Update()
    {
    }

    void OnClick()
    {
        // LobbyMachineIconScrollView reads this flag in Awake to decide whether to show its
        // loading overlay.
        LobbyMachineIconScrollView.isLogintoLobby = true;
        ClientNetwork.Instance.OnReturnLogin();

        if (lannelio.SoundManager.Instance() != null) 
        {
            AudioClip clickSound = lannelio.SoundManager.Instance().GetSoundFromDic(IG_ResourceLoad.SOUND_SYSTEM_DEF_BTN_CLICKED);
            if (clickSound != null) {
                lannelio.SoundManager.Instance().PlaySoundByOrder(clickSound, 0f, false);
            }
        }
    }
}
