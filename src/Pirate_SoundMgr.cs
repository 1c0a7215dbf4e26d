/*
 * Wraps a SoundManager for the game's effects and music. Start takes the existing instance or
 * builds one with its own music and sound audio sources, then sets default volumes. Play routes a
 * clip to a numbered channel, the sound category or the music category, and DelayPlay schedules it
 * through a coroutine. setWaitPlayTime and WaitPlay share a timestamp and duration so a sound can
 * wait out the longest pending delay. The reel spin music and special reel effect each keep the
 * channel number returned when they start, so they can be stopped later.
 */
using UnityEngine;
using System.Collections;
using lannelio;
using System.Collections.Generic;

public class Pirate_SoundMgr : MonoBehaviour
{
    public AudioClip SE_SPECIAL_SYMBOL_STOP;
    public AudioClip SE_SPECIAL_SYMBOL_REELS;
    public AudioClip SE_YOU_WIN;
    public AudioClip SE_BIG_WIN;
    public AudioClip SE_MEGA_WIN;
    public AudioClip SE_SPIN_STOP;
    public AudioClip SE_AUTO_START;
    public AudioClip SE_AUTO_END;
    public AudioClip SE_BTN_BET;
    public AudioClip SE_INFO_PAGE;

    public AudioClip SE_BTN_SPIN;
    public List<AudioClip> BGM_REEL_SPIN;
    public AudioClip SE_WIN_LINE;

    public List<AudioClip> SE_WIN_SYMBOL;
    public AudioClip SE_BOMB;
    public AudioClip SE_CHANGE_WILD;

    public AudioClip BGM_BONUS_1_3;
    public AudioClip BGM_BONUS_4;
    public AudioClip SE_BONUS_START;
    public AudioClip SE_BTN_SEL;
	public AudioClip SE_BTN_CLICK;

    public List<AudioClip> SE_SCEN_WIN;
    public List<AudioClip> SE_SCEN_LOSE;
    public AudioClip SE_FORT_SHOOT;
    public AudioClip SE_SCEN4_FINAL_WIN;
    public AudioClip SE_SCEN4_FINAL_LOSE;

    public AudioClip SE_BONUS_RESULT;
    public AudioClip SE_BONUS_KEY_SHOW;
    public AudioClip SE_BONUS_KEY_DROP;
    public AudioClip SE_BONUS_KEY_SHINE;
    public AudioClip SE_BONUS_KEY_OPEN;
    public AudioClip SE_BONUS_SHOW_TREASURE;

    /// <summary>
    /// Index of the next BGM_REEL_SPIN clip, cycling through the list.
    /// </summary>
    private int m_iWheelIndex;
    /// <summary>
    /// Channel numbers returned by PlaySoundByOrder for the looping reel music and special reel
    /// effect; -1 until first played.
    /// </summary>
    private int m_iWheelBGMOder = -1;
    private int m_iSpReelSeOder = -1;

    public readonly float DEF_BGM_VOLUME = 0.5f;
    public readonly float DEF_SOUND_VOLUME = 0.5f;

    private SoundManager m_SndMgr;
    /// <summary>
    /// Only the most recently started delayed play is held here, so StopSound and OnDestroy stop
    /// that one only.
    /// </summary>
    private IEnumerator m_delay;

    /// <summary>
    /// Tick timestamp and length in seconds of the pending wait; a timestamp of 0 means no wait is
    /// set.
    /// </summary>
    private long m_lSetWaitTime = 0;
    private float m_fWaitTime = 0f;

    private void Start()
    {
        m_SndMgr = SoundManager.Instance();
        if (m_SndMgr == null)
        {
            // Building a manager needs an AudioListener; if none exists, one is added to the first
            // Camera found.
            AudioListener listener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
            if (null == listener)
            {
                Camera camera = Object.FindObjectOfType(typeof(Camera)) as Camera;
                if (null != camera)
                {
                    listener = camera.gameObject.AddComponent<AudioListener>();
                }
            }
            if (null != listener)
            {
                // Builds the manager object with two child AudioSources, one named for music and
                // one for sounds, both created before the SoundManager component is attached.
                GameObject obj = new GameObject();
                GameObject objAudSrc1 = new GameObject();
                objAudSrc1.transform.parent = obj.transform;
                objAudSrc1.name = "musicAudioSource";
                objAudSrc1.AddComponent<AudioSource>();

                GameObject objAudSrc2 = new GameObject();
                objAudSrc2.transform.parent = obj.transform;
                objAudSrc2.name = "soundAudioSource";
                objAudSrc2.AddComponent<AudioSource>();

                obj.name = "SoundManager";

                m_SndMgr = obj.AddComponent<SoundManager>();
            }
        }
        m_SndMgr.SetMusicVolume(DEF_BGM_VOLUME);
        m_SndMgr.SetSoundVolume(DEF_SOUND_VOLUME);

        enabled = false;
    }

    void OnDestroy()
    {
        if (null != m_delay)
        {
            StopCoroutine(m_delay);
            m_delay = null;
        }
    }

    public void clear()
    {
        StopMusic();
        StopSound();
        m_SndMgr.StopSoundbyOrder(2);
    }

    public void Play(AudioClip clip, bool isBGM = false, float volume = -1, int channel = -1, float volume_offset = 0, bool bLoop = false)
    {
        if (clip != null && m_SndMgr != null)
        {

            // A channel other than -1 plays there with its own offset and loop flag; volume and
            // isBGM are ignored on this path.
            if (channel != -1)
            {
                m_SndMgr.PlaySoundByOrder(channel, clip, volume_offset, bLoop);
            }
            else
            {
                if (!isBGM)
                {
                    m_SndMgr.PlaySound(clip);
                }
                else
                {
                    m_SndMgr.PlayMusic(clip);
                }
                // setVolume changes the manager's whole music or sound volume, not this clip
                // alone.
                if (volume >= 0)
                {
                    setVolume(volume, isBGM);
                }
            }
        }
    }

    /// <summary>
    /// A null clip schedules nothing; each call replaces m_delay, while earlier delayed plays keep
    /// running.
    /// </summary>
    public void DelayPlay(AudioClip clip, float delayTime, bool isBGM = false, float volume = -1, int channel = -1, float volume_offset = 0, bool bLoop = false)
    {
        if (clip != null)
        {
            m_delay = _waitToPlay(clip, delayTime, isBGM, volume, channel, volume_offset, bLoop);
            StartCoroutine(m_delay);
        }
    }

    private IEnumerator _waitToPlay(AudioClip clip, float delayTime, bool isBGM, float volume, int channel = -1, float volume_offset = 0, bool bLoop = false)
    {
        yield return new WaitForSeconds(delayTime);
        Play(clip, isBGM, volume, channel, volume_offset, bLoop);
        StopCoroutine(_waitToPlay(clip, delayTime, isBGM, volume, channel, volume_offset, bLoop));
    }


    public void setWaitPlayTime(float waitTime)
    {
        long lCurTime = System.DateTime.Now.Ticks;

        // Keeps whichever wait ends later; ticks are 100-nanosecond units, so times 1e-7 gives
        // elapsed seconds. Example: 3 seconds set 1 second ago leaves 2, so a new 1.5 is ignored
        // while a new 2.5 replaces it and restarts the clock.
        if (m_lSetWaitTime == 0 || (m_fWaitTime - (lCurTime - m_lSetWaitTime) * 1e-7) < waitTime)
        {
            m_fWaitTime = waitTime;
            m_lSetWaitTime = lCurTime;
        }
    }

    public float WaitPlay(AudioClip clip, float volume = -1)
    {
        long lCurTime = System.DateTime.Now.Ticks;
        // Remaining seconds of the pending wait; if none was set the timestamp is 0, the elapsed
        // time is huge and the delay comes out negative, as it also does once the wait has run
        // out.
        float waitTime = (float)(m_fWaitTime - (lCurTime - m_lSetWaitTime) * 1e-7);
        DelayPlay(clip, waitTime, false, volume);

        // One call uses up the wait, so the next setWaitPlayTime starts fresh.
        m_fWaitTime = 0.0f;
        m_lSetWaitTime = 0;

        return waitTime;
    }


    public void setVolume(float value, bool isBGM)
    {
        if (isBGM)
        {
            m_SndMgr.SetMusicVolume(value);
        }
        else
        {
            m_SndMgr.SetSoundVolume(value);
        }
    }

    public void StopSoundByOrder(int order)
    {
        m_SndMgr.StopSoundbyOrder(order);
    }

    public void StopSound()
    {
        if (m_SndMgr != null)
        {
            m_SndMgr.StopSound(true);
        }

        // Stops only the last scheduled delayed play, then the two tracked looping channels.
        if (null != m_delay)
        {
            StopCoroutine(m_delay);
        }

        StopWheelBGM();
        StopSpecialReelSE();
    }

    public void StopMusic()
    {
        if (m_SndMgr != null)
        {
            m_SndMgr.RemoveMusic();
        }
    }

    public void PlayWheelBGM()
    {
        //播放時就關掉前面的聲音
        m_SndMgr.StopSoundbyOrder(m_iWheelBGMOder);

        // Loops the next clip and stores its channel so the next call or StopWheelBGM can stop it;
        // with three clips the order is 0, 1, 2, 0.
        m_iWheelBGMOder = m_SndMgr.PlaySoundByOrder(BGM_REEL_SPIN[m_iWheelIndex], 0, true);

        m_iWheelIndex++;
        if (m_iWheelIndex >= BGM_REEL_SPIN.Count)
        {
            m_iWheelIndex = 0;
        }
    }

    public void StopWheelBGM()
    {
        // Stops only a channel recorded by PlayWheelBGM; the stored number is kept afterwards.
        if (m_iWheelBGMOder != -1)
        {
            m_SndMgr.StopSoundbyOrder(m_iWheelBGMOder);
        }
    }

    public void PlaySpecialReelSE()
    {
        // The returned channel is recorded so StopSpecialReelSE can end the loop.
        m_iSpReelSeOder = m_SndMgr.PlaySoundByOrder(SE_SPECIAL_SYMBOL_REELS, 0, true);
    }

    public void StopSpecialReelSE()
    {
        if (m_iSpReelSeOder != -1)
        {
            m_SndMgr.StopSoundbyOrder(m_iSpReelSeOder);
        }
    }
}
