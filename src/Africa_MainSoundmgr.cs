/*
 * Holds the game's audio clips and plays them through the shared SoundManager, sending effects to
 * its sound channel and background music to its music channel. PlayWheelBGM switches between two
 * reel tracks on each call, and changeReel records which one comes next.
 */
using lannelio;
using UnityEngine;

public class Africa_MainSoundmgr : MonoBehaviour
{
    public AudioClip SPIN_START;
    public AudioClip SPIN_STOP;
    public AudioClip REEL_MAIN_A;
    public AudioClip REEL_MAIN_B;
    public AudioClip DECREASE_BTN;
    public AudioClip INCREASE_BTN;
    public AudioClip MAIN_LION;
    public AudioClip MAIN_ELEPHANT;
    public AudioClip MAIN_RHINOCEROS;
    public AudioClip MAIN_ZEBRA;
    public AudioClip MAIN_OSTRICH;
    public AudioClip LINE_WIN;
    public AudioClip BIG_WIN;
    public AudioClip MEGA_WIN;
    public AudioClip BONUS_ANI;
    public AudioClip WILD_ANI;
    public AudioClip BONUS_SYMBOL;
    public AudioClip BONUS_FRAME;
    public AudioClip REEL_STOP;
    public AudioClip INFO_PAYTABLE;
    public AudioSource BONUS_FREE_BG;

    /// <summary>
    /// False means the next PlayWheelBGM call plays REEL_MAIN_A; each call flips it.
    /// </summary>
    private bool changeReel = false;

    void Start()
    {
        this.enabled = false;
    }

    public void Play(AudioClip clip, bool isBGM = false, float volume = 0.5f)
    {
        // A null clip plays nothing and leaves both volumes unchanged.
        if (clip != null)
        {
            if (!isBGM)
            {
                SoundManager.Instance().SetSoundVolume(volume);
                SoundManager.Instance().PlaySound(clip);
            }
            else
            {
                SoundManager.Instance().SetMusicVolume(volume);
                SoundManager.Instance().PlayMusic(clip);
            }
        }
    }
    public void StopSound()
    {
        // Checks that a SoundManager instance exists, unlike Play and the order-based methods,
        // which call it directly.
        if (SoundManager.Instance() != null)
        {
            SoundManager.Instance().StopSound(false);
        }
    }
    public void StopMusic()
    {
        if (SoundManager.Instance() != null)
        {
            SoundManager.Instance().RemoveMusic();
        }
    }

    /// <summary>
    /// Passes straight through to SoundManager; StopSoundbyOrder takes the same nID.
    /// </summary>
    public void PlaySoundByOrder(int nID, AudioClip audioClip, float volume_offset, bool bLoop)
    {
        SoundManager.Instance().PlaySoundByOrder(nID, audioClip, volume_offset, bLoop);
    }
    public void StopSoundbyOrder(int nID)
    {
        SoundManager.Instance().StopSoundbyOrder(nID);
    }

    public void PlayWheelBGM()
    {
        // For example, the first call plays A and sets the flag, the second plays B and clears it,
        // and the third plays A again.
        if (!changeReel)
        {
            SoundManager.Instance().PlayMusic(REEL_MAIN_A);
            SoundManager.Instance().SetMusicVolume(0.3f);
            changeReel = true;
        }
        else
        {
            SoundManager.Instance().PlayMusic(REEL_MAIN_B);
            SoundManager.Instance().SetMusicVolume(0.3f);
            changeReel = false;
        }
    }
}
