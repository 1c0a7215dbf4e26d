/*
 * Wraps lannelio.SoundManager with the game's clips and adds helpers to play a clip now, after a
 * delay, or after a shared wait window. Start finds the SoundManager, or builds one with a music
 * and a sound AudioSource if it can find or add an AudioListener, then sets default volumes. Play
 * routes a clip to a numbered channel, the sound source or the music source. DelayPlay and
 * WaitPlay run Play from a coroutine, and only the latest coroutine is kept in m_delay for
 * StopSound and OnDestroy to stop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lannelio;

public class OK2_SoundMgr : MonoBehaviour {
    public List<AudioClip> BGM; 
    public AudioClip BGM_WAVE;  
    public AudioClip SE_SETTING_BTN;
    public AudioClip SE_BTN_OTHERS;
    public AudioClip SE_BET_BTN;
    public AudioClip SE_BET_MAX;
    public AudioClip SE_CHANGE_STG;
    public AudioClip SE_SHOOT;
    public AudioClip SE_TAGT_SHOOT;
    public AudioClip SE_CHANGE_GUN_ON;
    public AudioClip SE_CHANGE_GUN_OFF;
    public AudioClip SE_RESULT_1;
    public AudioClip SE_RESULT_2;
    public AudioClip SE_RESULT_3;
    public AudioClip SE_RESULT_4;
    public AudioClip SE_CD321;
    public AudioClip SE_CD0;

    public AudioClip SE_DRILL_TITLE;
    public AudioClip SE_DRILL_ADD_GUN;
    public AudioClip SE_DRILL_READY;
    public AudioClip SE_DRILL_SHOOT;
    public AudioClip SE_DRILL_HIT_FISH;
    public AudioClip SE_DRILL_GeTTON;
    public AudioClip SE_DRILL_HIT_WALL;
    public AudioClip SE_DRILL_FLY;
    public AudioClip SE_DRILL_GOING_EXPLO;
    public AudioClip SE_DRILL_EXPLO;

    public AudioClip SE_BOMB_TITLE;
    public AudioClip SE_BOMB_READY;
    public List<AudioClip> SE_BOMB_EXPLO;
    
    public AudioClip SE_ELEC_ADD_GUN;
    public AudioClip SE_ELEC_TITLE;
    public AudioClip SE_ELEC_SHOOT;
    
    public AudioClip SE_WIND_TITLE;
    public AudioClip SE_WIND_SWIRL;

    public AudioClip SE_CHAIN_TITLE;
    public AudioClip SE_CHAIN_SHOOT;
    public AudioClip SE_CHAIN_TAGT;
    public AudioClip SE_CHAIN_READY;

    public AudioClip SE_WHALE_CATCH;
    public AudioClip SE_KING_CATCH;

    public AudioClip SE_SCORE_ROLLING;
    public AudioClip SE_COIN_JUMP_1;
    public AudioClip SE_COIN_JUMP_2;
    public AudioClip SE_COIN_JUMP_3;
    public AudioClip SE_SCORE_ADD;

    public AudioClip SE_FIRE_TITLE;
    public AudioClip SE_FIRE_TITLE_WORD;
    public AudioClip SE_FIRE_ADD_GUN;
    public AudioClip SE_FIRE_SHOOT;
    public AudioClip SE_FIRE_ADD_ITEM_SHOW;
    public AudioClip SE_FIRE_ADD_ITEM_GET;

    public List<AudioClip> VOICE_WHALE_GETTON;
    public List<AudioClip> VOICE_BOMB_GETTON;
    public List<AudioClip> VOICE_ELEC_GETTON;

    public List<AudioClip> VOICE_DRILL_GETTON;

    public AudioClip VOICE_FIRE_READY;  
    public AudioClip VOICE_FIRE_GO;     

    lannelio.SoundManager m_SndMgr;
    /// <summary>
    /// Holds only the most recent delayed-play coroutine. Starting another overwrites it, so
    /// earlier ones can no longer be stopped through this field.
    /// </summary>
    IEnumerator m_delay;
    /// <summary>
    /// Ticks when the current wait window began; zero means no window is set.
    /// </summary>
    long m_lSetWaitTime;
    /// <summary>
    /// Length in seconds of the current wait window.
    /// </summary>
    float m_fWaitTime;

    /// <summary>
    /// Applied to music and sound respectively at the end of Start.
    /// </summary>
    public readonly float DEF_BGM_VOLUME = 1f;
    public readonly float DEF_SOUND_VOLUME = 0.5f;
	// Use this for initialization
	void Start () {

        m_SndMgr = lannelio.SoundManager.Instance();
        if (null == m_SndMgr)
        {
            // With no listener in the scene, one is added to the first camera found; if there is
            // no camera either, no SoundManager is built.
            AudioListener pListener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
            if (pListener == null)
            {
                Camera cam = FindObjectOfType(typeof(Camera)) as Camera;
                if (cam != null)
                {
                    pListener = cam.gameObject.AddComponent<AudioListener>();
                }
            }

            if (pListener != null)
            {
                // Builds a parent "SoundManager" object with one child AudioSource for music and
                // one for sounds, then adds the SoundManager component to the parent.
                GameObject go = new GameObject();
                GameObject BGMObj = new GameObject();
                GameObject SoundObj = new GameObject();
                BGMObj.transform.parent = go.transform;
                BGMObj.name = "musicAudioSource";
                BGMObj.AddComponent<AudioSource>();
                SoundObj.transform.parent = go.transform;
                SoundObj.name = "soundAudioSource";
                SoundObj.AddComponent<AudioSource>();
                go.name = "SoundManager";
                m_SndMgr = go.AddComponent<lannelio.SoundManager>();
            }
        }

        m_SndMgr.SetMusicVolume(DEF_BGM_VOLUME);
        m_SndMgr.SetSoundVolume(DEF_SOUND_VOLUME);

        this.enabled = false;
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
        // Also stops whatever is playing on numbered channel 2.
        m_SndMgr.StopSoundbyOrder(2);
    }
    public void Play(AudioClip clip, bool isBGM = false, float volume = -1f, int channel = -1 ,float volume_offset = 0, bool bLoop = false)
    {
        if (null != clip && null != m_SndMgr)
        {
            // A channel other than -1 takes priority: isBGM and volume are ignored, and
            // volume_offset and bLoop go to PlaySoundByOrder.
            if( channel != -1 )
            {
                m_SndMgr.PlaySoundByOrder(channel, clip, volume_offset, bLoop );
            }else
            {
                if (false == isBGM)
                {
                    m_SndMgr.PlaySound(clip);
                }
                else
                {
                    m_SndMgr.PlayMusic(clip);
                }
                // A negative volume, the default -1, leaves the volume as it is. Otherwise the
                // whole music or sound volume changes, not just this clip's.
                if (volume >= 0f)
                {
                    setVolume(volume, isBGM);
                }
            }
        }
    }

    public void DelayPlay(AudioClip clip, float delayTime, bool isBGM = false, float volume = -1f, int channel = -1, float volume_offset = 0, bool bLoop = false)
    {
        if (null != clip )
        {
            // Overwrites m_delay, so only this latest delayed play can be cancelled later.
            m_delay = _waitToPlay(clip, delayTime, isBGM, volume, channel, volume_offset, bLoop);
            StartCoroutine(m_delay);
        }
    }

    IEnumerator _waitToPlay(AudioClip clip, float delayTime, bool isBGM, float volume, int channel = -1 ,float volume_offset = 0, bool bLoop = false )
    {
        yield return new WaitForSeconds(delayTime);

        Play(clip, isBGM, volume, channel, volume_offset, bLoop);

        StopCoroutine(_waitToPlay(clip, delayTime, isBGM, volume, channel, volume_offset, bLoop));
    }

    public void setWaitPlayTime(float waitTime)
    {
        long dateTime = System.DateTime.Now.Ticks;
        // Keeps whichever wait ends later. Example: a 2 s window set at time t has 1.5 s left at
        // t+0.5; a 1 s call keeps it, while a 3 s call replaces it with a new 3 s window starting
        // now.
        if (m_lSetWaitTime == 0 || m_fWaitTime - (dateTime - m_lSetWaitTime) * 0.0000001 < waitTime)
        {
            m_fWaitTime = waitTime;
            m_lSetWaitTime = dateTime;
        }
    }

    public float WaitPlay(AudioClip clip, float volume = -1)
    {
        long dateTime = System.DateTime.Now.Ticks;
        // Remaining seconds of the window. It is negative once the window has run out, and when no
        // window was set, the start of 0 makes it a very large negative number.
        float waitTime = (float)(m_fWaitTime - (dateTime - m_lSetWaitTime) * 0.0000001);
        DelayPlay(clip, (float)waitTime, false, volume);
        // Resets the window so the next setWaitPlayTime starts a fresh one.
        m_fWaitTime = 0;
        m_lSetWaitTime = 0;
        return waitTime;
    }

    public void StopSoundByOrder(int order)
    {
        m_SndMgr.StopSoundbyOrder(order );
    }

    public void StopSound()
    {
        if (null != m_SndMgr)
        {
            m_SndMgr.StopSound(true);
        }
        if (null != m_delay)
        {
            StopCoroutine(m_delay);
        }
    }

    public void StopMusic()
    {
        if (null != m_SndMgr)
        {
            m_SndMgr.RemoveMusic();
        }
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
    
}
