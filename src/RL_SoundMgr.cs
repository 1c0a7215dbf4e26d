/*
 * Plays the game's clips through a lannelio.SoundManager, either at once, after a delay in a
 * coroutine, or after a shared wait time. Clips are assigned in the Inspector and passed to Play,
 * DelayPlay or WaitPlay by callers such as RL_MainGame. setWaitPlayTime and WaitPlay share
 * m_fWaitTime and m_lSetWaitTime: setWaitPlayTime records the longer pending wait, and WaitPlay
 * plays a clip after what remains of it and then resets both fields. The manager is fetched or
 * built in Start, and most methods use it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lannelio;

/// <summary>
/// Thin wrapper over lannelio.SoundManager. If none exists, it builds one under a new GameObject
/// with a music source and a sound source, and adds an AudioListener to a camera when there is
/// none.
/// </summary>
public class RL_SoundMgr : MonoBehaviour
{ 
    /// <summary>
    /// Music volume applied once in Start.
    /// </summary>
    public readonly float DEF_BGM_VOLUME = 0.3f;
    #region 音效
    public AudioClip BGM_RESULT;
    public AudioClip BGM_BET;
    public AudioClip VOICE_BET_START;
    public AudioClip SE_BET_FIRST_CHIP;
    public AudioClip SE_BET_ADD_CHIP;
    public AudioClip SE_BET_UNDO;
    public AudioClip SE_UNIT_LV1;
    public AudioClip SE_UNIT_LV2;
    public AudioClip SE_UNIT_LV3;
    public AudioClip SE_BTN;
    public AudioClip SE_BET_CLEAR;
    public AudioClip SE_TIME_CD;
    public AudioClip SE_TIME_OUT;
    public AudioClip VOICE_BET_END;
    public AudioClip SE_BALL_VIEW;
    public AudioClip SE_YOU_WIN;
    public AudioClip SE_TAKE;
    public AudioClip SE_CONFIRM;
    public AudioClip SE_RESULT;
    public AudioClip VOICE_YOU_WIN;
    public AudioClip SE_CANCEL;
    public AudioClip SE_BIG_WIN;
    public AudioClip SE_BET_DOUBLE;
    public AudioClip SE_CHIP_OUT;    
    public List<AudioClip> VOICE_BALL_RESULT;    
    public AudioClip SE_WHEEL_IN;
    public AudioClip SE_WHEEL_OUT;
    public AudioClip SE_BALL_START;
    public AudioClip SE_BALL_AROUND;
    public List<AudioClip> SE_BALL_HIT;
    #endregion

    private SoundManager m_SndMgr;
    /// <summary>
    /// Latest coroutine started by DelayPlay. Each new DelayPlay replaces it, so StopSound and
    /// OnDestroy can stop only the most recent one.
    /// </summary>
    private IEnumerator m_delay;

    /// <summary>
    /// DateTime.Now tick count (100 ns units) when the current wait was set; 0 means no wait is
    /// recorded.
    /// </summary>
    private long m_lSetWaitTime = 0;
    /// <summary>
    /// Length in seconds of that recorded wait.
    /// </summary>
    private float m_fWaitTime = 0;

    void Start()
    {
        this.m_SndMgr = lannelio.SoundManager.Instance();
        if (this.m_SndMgr == null) // Create audio
        {
            AudioListener audioL = FindObjectOfType(typeof(AudioListener)) as AudioListener;
            if (audioL == null)
            {
                Camera cams = FindObjectOfType(typeof(Camera)) as Camera;
                if (cams != null)
                    audioL = cams.gameObject.AddComponent<AudioListener>();
            }

            if (audioL != null)
            {
                GameObject objSoundMgr = new GameObject();
                GameObject objmA = new GameObject();
                objmA.transform.parent = objSoundMgr.transform;
                objmA.name = "musicAudioSource";
                objmA.AddComponent<AudioSource>();

                GameObject objsA = new GameObject();
                objsA.transform.parent = objSoundMgr.transform;
                objsA.name = "soundAudioSource";
                objsA.AddComponent<AudioSource>();

                objSoundMgr.name = "SoundManager";
                this.m_SndMgr = (SoundManager)objSoundMgr.AddComponent<SoundManager>();
            }
        }

		//修改BGM預設音量
		m_SndMgr.SetMusicVolume(DEF_BGM_VOLUME);

        // Disabled after setup; this only stops Unity's per-frame callbacks, and the public
        // methods stay callable.
        this.enabled = false;
    }

    void OnDestroy()
    {
        if (m_delay != null)
        {
            StopCoroutine(m_delay);
            m_delay = null;
        }
    }

    public void clear()
    {
        StopMusic();
        StopSound();
        // Also stops the sound on order channel 2.
        m_SndMgr.StopSoundbyOrder(2);
    }

    public void Play(AudioClip clip, bool isBGM = false, float volume = -1, int channel = -1, float volume_offset = 0, bool bLoop = false)
    {        
        if (clip != null && m_SndMgr != null)
        {
            // A channel other than -1 plays by order with volume_offset and bLoop, and volume is
            // ignored. Otherwise the clip goes to the sound or music source, and a volume of 0 or
            // more then sets that source's overall volume; the default -1 leaves it unchanged.
            if (channel != -1)
            {
                this.m_SndMgr.PlaySoundByOrder(channel, clip, volume_offset,bLoop);
            }
            else
            {
                if (!isBGM)
                {
                    this.m_SndMgr.PlaySound(clip);
                }
                else
                {
                    this.m_SndMgr.PlayMusic(clip);
                }                

                if (volume >= 0)
                {
                    this.setVolume(volume, isBGM);
                }
            }
        }
    }

    public void DelayPlay(AudioClip clip, float delayTime, bool isBGM = false, float volume = -1, int channel = -1, float volume_offset = 0, bool bLoop =false)
    {
        if (clip != null)
        {
            // Overwrites any earlier m_delay.
            m_delay = this._waitToPlay(clip, delayTime, isBGM, volume, channel, volume_offset, bLoop);
            StartCoroutine(m_delay);
        }        
    }

    private IEnumerator _waitToPlay(AudioClip clip, float delayTime, bool isBGM, float volume, int channel = -1, float volume_offset = 0 ,bool bLoop =false)
    {
        yield return new WaitForSeconds(delayTime);
        Play(clip, isBGM, volume, channel, volume_offset, bLoop);
        StopCoroutine(_waitToPlay(clip, delayTime, isBGM, volume, channel, volume_offset, bLoop));
    }

    public void setWaitPlayTime(float waitTime)
    {
        long tick = System.DateTime.Now.Ticks;
        // Keeps the longer of the pending wait and the new one; ticks are 100 ns, so multiplying
        // by 0.0000001 gives seconds. Example: a 3 s wait set 1 s ago has 2 s left, so a new 1.5 s
        // wait is ignored, but a new 2.5 s wait replaces it.
        if (this.m_lSetWaitTime == 0 || (this.m_fWaitTime - (tick - this.m_lSetWaitTime) * 0.0000001) < waitTime)
        {
            this.m_fWaitTime = waitTime;
            this.m_lSetWaitTime = tick;
        }
    }

    public float WaitPlay(AudioClip clip, float volume = -1)
    {
        long tick = System.DateTime.Now.Ticks;
        // Remaining seconds of the recorded wait, which is both the delay and the return value;
        // both fields are then cleared, so the next setWaitPlayTime starts fresh. Example: 3 s set
        // 1 s ago gives 2 s.
        float waitTime = (float)(this.m_fWaitTime - (tick - this.m_lSetWaitTime) * 0.0000001);
        this.DelayPlay(clip, waitTime, false, volume);
        this.m_fWaitTime = 0;
        this.m_lSetWaitTime = 0;
        return waitTime;
    }

    public void StopSoundByOrder(int order)
    {
        this.m_SndMgr.StopSoundbyOrder(order);
    }

    public void StopSound()
    {
        if (m_SndMgr != null)
        {
            this.m_SndMgr.StopSound(false);
        }

        if (m_delay != null)
        {
            StopCoroutine(m_delay);
        }
    }

    public void StopMusic()
    {
        if (m_SndMgr != null)
        {
            this.m_SndMgr.RemoveMusic();
        }
    }

    /// <summary>
    /// Changes the manager's overall music or sound volume, not a single clip's.
    /// </summary>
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
