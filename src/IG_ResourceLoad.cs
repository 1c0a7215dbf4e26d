/*
 * Registers the button-click sound with the sound manager under a public key; the static flag, set
 * before the sound is added, makes every later call do nothing.
 */
using UnityEngine;

using System.Collections.Generic;

public class IG_ResourceLoad
{
    public static readonly string SOUND_SYSTEM_DEF_BTN_CLICKED = "SystemDefBtnClicked";
    
    private static bool m_bResourceLoaded = false;

    public static void LoadSound()
    {
        // Load the sound resource
        if (m_bResourceLoaded == false)
        {
            m_bResourceLoaded = true;
            Dictionary<string, string> dicLoadSound = new Dictionary<string, string>();
            dicLoadSound.Add(SOUND_SYSTEM_DEF_BTN_CLICKED, "SystemDefBtnClicked");
            foreach (var dicSound in dicLoadSound)
            {
                lannelio.SoundManager.Instance().AddSoundToDic(dicSound.Key, dicSound.Value);
            }
        }
    }
}
