/*
 * Keeps a pool of AudioSource components on the scene's AudioListener object and hands out integer
 * IDs for the sounds played on them. Four parallel lists share one index per slot: the source, a
 * countdown of remaining seconds where -1 marks an idle slot, the slot's ID, and a pause flag.
 * Start or init must fill the pool before any PlaySound call, since Create reads mListener.
 * PlaySound takes an idle slot or grows the pool, Update counts playing slots down each frame, and
 * Stop frees a slot and shrinks the pool back toward the preset size.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SoundControl : MonoBehaviour
{
	private AudioListener mListener;
	/// <summary>
	/// Size the pool is filled to at start, and the size Stop and StopAllSound shrink it back to.
	/// </summary>
	[Tooltip("預先建立AudioSource數量")]
	public int m_PresetAudioSource = 8;
	/// <summary>
	/// Parallel to the three lists below; Create and Remove change all four together, so index i
	/// names the same slot in each.
	/// </summary>
	public List<AudioSource> m_MusicAudioSource 		= new List<AudioSource>();
	private List<float>      m_AudioCountTimeList	    = new List<float>() ;
	private List<int>        m_IDList				    = new List<int>() ;
	private List<bool>       m_PauseList			    = new List<bool>() ;

	/// <summary>
	/// Base volume that PlaySound adds each call's offset to.
	/// </summary>
	private float		m_fSoundVolume		= 0.5f;
	private int nIDCount = 0;
	
	void Start ()
	{
		if(mListener == null)
			mListener = FindObjectOfType( typeof(AudioListener) ) as AudioListener;

		// The pool is filled only if a listener was found; whenever the count differs from the
		// preset, m_PresetAudioSource new slots are appended.
		if (mListener!=null && m_MusicAudioSource.Count!=m_PresetAudioSource)
		{
			for(int i=0;i<m_PresetAudioSource;i++)
			{
				Create();
			}
		}
	}

	public void init(AudioListener audioListener)
	{
		mListener = audioListener;

		if (m_MusicAudioSource.Count!=m_PresetAudioSource)
		{
			for (int i = 0; i<m_PresetAudioSource; i++)
			{
				Create();
			}
		}
	}

	/// <summary>
	/// Attaches a new AudioSource to the listener's GameObject, appends an idle slot (countdown -1)
	/// to every list and returns its index. The ID counter wraps to 0 once it passes 1000.
	/// </summary>
	int Create()
	{
		m_MusicAudioSource.Add(mListener.gameObject.AddComponent<AudioSource>());
		m_AudioCountTimeList.Add(-1);
		m_PauseList.Add(false);
		m_IDList.Add(nIDCount);
		nIDCount ++;
		if (nIDCount > 1000) nIDCount = 0;
		return m_AudioCountTimeList.Count-1;
	}

	/// <summary>
	/// Out-of-range indexes are ignored; after removal every later slot shifts down one index.
	/// </summary>
	void Remove(int index)
	{
		if (index >= 0 && index < m_MusicAudioSource.Count)
		{
			DestroyImmediate(m_MusicAudioSource[index]);
			m_MusicAudioSource.RemoveAt(index);
			m_AudioCountTimeList.RemoveAt(index);
			m_IDList.RemoveAt(index);
			m_PauseList.RemoveAt(index);
		}
	}
    /// <summary>
    /// Scans all slots and keeps the last one whose ID matches. That slot is marked idle and its ID
    /// set to -1; it is removed only while the pool is larger than the preset, so preset slots are
    /// reused.
    /// </summary>
    public bool Stop(int nID)
    {
        int index = -1;
        for (int i = 0; i < m_IDList.Count; i++)
        {   
            if (m_IDList[i] == nID)
                index = i;
        }
        if (index >= 0 && index < m_MusicAudioSource.Count)
        {
            m_MusicAudioSource[index].Stop();
            m_AudioCountTimeList[index] = -1;
            m_IDList[index] = -1;

            if (m_MusicAudioSource.Count > m_PresetAudioSource)
                Remove(index);
            return false;
        }
        return false;
    }
    public void StopAllSound()
    {
        // Walks backward so that Remove, which drops the current entry while the pool exceeds the
        // preset, does not shift slots still to be visited.
        for (int i = m_MusicAudioSource.Count - 1; i >= 0; i--)
		{
            m_MusicAudioSource[i].Stop();
            m_AudioCountTimeList[i] = -1;
            m_IDList[i] = -1;
            if (m_MusicAudioSource.Count > m_PresetAudioSource)
                Remove(i);
		}
    }
    /// <summary>
    /// The first slot whose countdown is -1 is idle; -1 is returned when every slot is busy.
    /// </summary>
    int GetIdle()
	{
        for (int i = 0; i < m_AudioCountTimeList.Count; i++)
		{
            if (m_AudioCountTimeList[i] == -1)
                return i  ;
		}
		return -1;
	}

    public int PlaySound(AudioClip clip, float volume_offset, bool bLoop)
	{
		if (clip == null)
			return -1;
		int index = -1;
		// Create always returns a valid index, so a full pool grows by one slot and the body runs
		// once.
		do
		{
			index = GetIdle();
			if (index == -1)
			{
                index = Create ();
			}
			if (index != -1)
            {
               
                m_MusicAudioSource[index].clip      = clip ;
				// Example: base 0.5 with offset 0.7 gives 1.2, clamped to 1; offset -0.45 gives
				// 0.05, raised to 0.1.
				float volume = m_fSoundVolume + volume_offset;
				if (volume >= 1f)
				{
					volume = 1f;
                }
                else if (volume <= 0.1f)
                {
                    volume = 0.1f;
                }
				
                m_MusicAudioSource[index].volume = volume;
               
                m_MusicAudioSource[index].loop = bLoop;
                m_MusicAudioSource[index].Play();
                // The countdown starts at the clip length in seconds; Update stops the slot when
                // it reaches zero.
                m_AudioCountTimeList[index] = clip.length;
                m_PauseList[index]          = false;
				// The returned ID is what Stop and SetPause look slots up by.
				m_IDList[index]				= nIDCount ;
				nIDCount ++;
                return m_IDList[index];
            }
        
		} while (index == -1);

        
        return -1;
	}
    /// <summary>
    /// Treats nID as a slot index and also stores it as that slot's ID, so later lookups by ID find
    /// this slot; indexes past the pool or above the preset return -1.
    /// </summary>
    public int PlaySound(int nID,AudioClip clip, float volume_offset, bool bLoop)
    {
		
		if (nID >= m_MusicAudioSource.Count)
		{
			return -1;
		}
		if (nID > m_PresetAudioSource)
		{
			return -1;
		}
		if (m_MusicAudioSource[nID] == null)
		{
			return -1;
		}
		int index = nID;
        m_MusicAudioSource[index].clip      = clip ;
		float volume = m_fSoundVolume + volume_offset;
		if (volume >= 1f)
		{
			volume = 1f;
        }
        else if (volume <= 0.1f)
        {
            volume = 0.1f;
        }
		
        m_MusicAudioSource[index].volume = volume;
        
        m_MusicAudioSource[index].loop = bLoop;
        m_MusicAudioSource[index].Play();
        m_AudioCountTimeList[index] = clip.length;
        m_PauseList[index]          = false;
		m_IDList[index]				= nID ;
		nIDCount ++;
        return m_IDList[index];
	}

	public void SetPause(bool bKind,int nID = -1)
	{
		// nID -1 applies the pause or resume to every slot.
		if (nID == -1)
		{
			if (bKind)
			{
				for (int i = 0; i < m_MusicAudioSource.Count;i++ )
				{
					m_PauseList[i] = true;
					m_MusicAudioSource[i].Pause();		
				}
			}
			else
			{
				for (int i = 0; i < m_MusicAudioSource.Count;i++ )
				{
					m_PauseList[i] = false;
					// Resuming all restarts only slots still counting down, so idle slots stay
					// silent.
					if (m_AudioCountTimeList[i] != -1)
						m_MusicAudioSource[i].Play();		
				}
			}
		}
		else
		{
			int index = -1;
			// As in Stop, the last slot with a matching ID wins.
			for (int i = 0; i < m_IDList.Count; i++)
			{   
				if (m_IDList[i] == nID)
					index = i;
			}
			if (index == -1)
			{
                DebugConsole.LogWarning("SetPause error nID:" + nID);
				return;
			}
			if (bKind)
			{
				m_MusicAudioSource[index].Pause();		
				m_PauseList[index] = true;
			}
			else
			{
				m_MusicAudioSource[index].Play();		
				m_PauseList[index] = false;
			}
		}
		
	}
    /// <summary>
    /// Writes the new base volume straight to every source, so per-sound offsets and the 0.1 to 1
    /// clamp are dropped until the slot's next PlaySound.
    /// </summary>
    public void SetSoundVolume(float volume)
	{
		m_fSoundVolume = volume ;	

		for (int i = 0; i < m_MusicAudioSource.Count; i++)
		{
			m_MusicAudioSource[i].volume = m_fSoundVolume;
		}
	} 
	public void SetSoundMute(bool isMute)
	{
		for (int i = 0; i < m_MusicAudioSource.Count; i++)
		{
			m_MusicAudioSource[i].mute = isMute;
		}
    }
  

	/// <summary>
	/// Idle and paused slots are skipped, so pausing freezes a slot's countdown.
	/// </summary>
	void Update()
	{
        float fDTime = RealTime.deltaTime;
        for (int i = 0; i < m_AudioCountTimeList.Count; i++)
		{
            if (m_AudioCountTimeList[i] == -1 || m_PauseList[i])
			{
				continue;
			}
            m_AudioCountTimeList[i] -= fDTime;
			// Looping slots keep counting below zero but are never stopped here.
			if(m_MusicAudioSource[i].loop)
			{
				continue;
			}
            if (m_AudioCountTimeList[i] <= 0)
			{
				Stop(m_IDList[i]);
            }
                
		}
	}
}
