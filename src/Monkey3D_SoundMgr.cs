/*
 * Holds the game's inspector-assigned audio clips and forwards playback to the shared SoundManager
 * singleton. Play sends a clip to the sound or music channel and can set a volume. DelayPlay runs
 * a coroutine that plays after a delay, and only the latest one is kept in m_delay, where
 * StopSound and OnDestroy can stop it. setWaitPlayTime and WaitPlay share m_fWaitTime and
 * m_lSetWaitTime: the first keeps the longest pending wait measured from now, and the second
 * schedules a clip for when that wait ends and clears it. Start disables the component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lannelio;

public class Monkey3D_SoundMgr : MonoBehaviour 
{
	public List<AudioClip>	BGM_NORMAL;
	public AudioClip		BGM_SPIDER;
	public AudioClip		BGM_PRINCESS;
	public AudioClip		BGM_DRAGON;
	public AudioClip		BGM_GOD;
	
	//--
	public List<AudioClip>	NOR_SE_BET;
	public AudioClip		NOR_SE_CONFIRM;
	public AudioClip		NOR_SE_CLEAR;
	public AudioClip		NOR_SE_ERR;
	public AudioClip		NOR_SE_BTN;
	public AudioClip		NOR_SE_TAKE;
	public AudioClip		NOR_SE_LIGHT_START;
	public AudioClip		NOR_SE_LIGHT_RUN;
	public AudioClip		NOR_SE_LIGHT_STOPING;
	public AudioClip		NOR_SE_LIGHT_STOP;
	public AudioClip		NOR_SE_CD321;
	public AudioClip		NOR_SE_REEL;
	public AudioClip		NOR_SE_INTO_BATTLE;
	public AudioClip		NOR_SE_TIMEOUT;
	public AudioClip		NOR_SE_CHG_RATE;
	public AudioClip		NOR_SE_REBET;
	public AudioClip		NOR_SE_WIN_RUN;
	public AudioClip		NOR_SE_WIN_STOP;
	public AudioClip		NOR_SE_WIN_END;
	public AudioClip		NOR_SE_WIN_HIT;
	public AudioClip		NOR_SE_SYMBOL_MONKEY;
	public AudioClip		NOR_SE_SYMBOL_MONK;
	public AudioClip		NOR_SE_SYMBOL_BOY;
	public AudioClip		NOR_SE_SYMBOL_BULL;
	public AudioClip		NOR_SE_RUSULT_FRAME;
	public AudioClip		NOR_SE_AWARD_BIG;
	public AudioClip		NOR_SE_VS;
	public AudioClip		NOR_SE_BONUS_SHOW;
	public AudioClip		NOR_SE_BONUS_STOP;

	//--
	public AudioClip		FT_SE_HIT;
	public AudioClip		FT_SE_NORMAL;
	public AudioClip		FT_SE_LOSE;
	public AudioClip		FT_SE_MONKEY_WIN;
	public AudioClip		FT_SE_STICK;
	public AudioClip		FT_SE_FIRE;
	public AudioClip		FT_SE_ICE;
	public AudioClip		FT_SE_WIND;
	public AudioClip		FT_SE_POISON;

	//--
	public AudioClip		FT_SE_BIG_WIN;
	
	//--
	public AudioClip		NOR_VOICE_PLEASE_BET;
	public AudioClip		NOR_VOICE_STOP_BET;
	public AudioClip		NOR_VOICE_BAKER;
	public AudioClip		NOR_VOICE_TIE;
	public AudioClip		NOR_VOICE_PLEAYER;

	public AudioClip		NOR_VOICE_MONKEY_R;
	public AudioClip		NOR_VOICE_MONKEY_G;
	public AudioClip		NOR_VOICE_MONKEY_Y;

	public AudioClip		NOR_VOICE_BOY_R;
	public AudioClip		NOR_VOICE_BOY_G;
	public AudioClip		NOR_VOICE_BOY_Y;

	public AudioClip		NOR_VOICE_MONK_R;
	public AudioClip		NOR_VOICE_MONK_G;
	public AudioClip		NOR_VOICE_MONK_Y;

	public AudioClip		NOR_VOICE_BULL_R;
	public AudioClip		NOR_VOICE_BULL_G;
	public AudioClip		NOR_VOICE_BULL_Y;

	public AudioClip		NOR_VOICE_HIGH_ODDS;
	public AudioClip		NOR_VOICE_LAST_1;
	public AudioClip		NOR_VOICE_LAST_2;
	public AudioClip		NOR_VOICE_LAST_3;
	public AudioClip		NOR_VOICE_RANDOM;
	public AudioClip		NOR_VOICE_SAME_PEOPLE;
	public AudioClip		NOR_VOICE_FOUR_SIDE;
	public AudioClip		NOR_VOICE_FOUR_PEOPLE;
	public AudioClip		NOR_VOICE_ALL_MONKEY;
	public AudioClip		NOR_VOICE_ALL_BOY;
	public AudioClip		NOR_VOICE_ALL_MONK;
	public AudioClip		NOR_VOICE_ALL_BULL;
	public AudioClip		NOR_VOICE_ALL_RED;
	public AudioClip		NOR_VOICE_ALL_YELLOW;
	public AudioClip		NOR_VOICE_ALL_GREEN;
	public AudioClip		NOR_VOICE_ALL_LIGHT;
	public AudioClip		NOR_VOICE_BONUS;

	//--
	public List<AudioClip>	FT_VOICE_MONKEY;
	public AudioClip		FT_VOICE_SPIDER;
	public AudioClip		FT_VOICE_PRINCESS;
	public AudioClip		FT_VOICE_DRAGON;
	public AudioClip		FT_VOICE_GOD;
	
	//--
	[HideInInspector]	public AudioClip	m_clipBgm;
	
	/// <summary>
	/// Holds only the coroutine from the most recent DelayPlay call.
	/// </summary>
	private IEnumerator				m_delay;
	
	//--------------------------------------------------------------------------------
	public readonly float			DEF_BGM_VOLUME		= 0.5f;
	
	/// <summary>
	/// Tick count (100 ns units) at which m_fWaitTime was recorded; 0 means no wait is pending.
	/// </summary>
	private long					m_lSetWaitTime		= 0;
	private float					m_fWaitTime			= 0;

	//--------------------------------------------------------------------------------
	void Start()
	{
		enabled			= false;
	}
	
	void OnDestroy()
	{
		if( m_delay != null )
		{
			StopCoroutine( m_delay );
			m_delay		= null;
		}
	}

	//--------------------------------------------------------------------------------
	//	sound interface
	//--------------------------------------------------------------------------------
	public void Play( AudioClip clip, bool isBGM = false, float volume = -1 )
	{
		// A null clip or a missing SoundManager makes the call do nothing.
		if( clip != null && SoundManager.Instance() != null )
		{
			if( isBGM == false )
				SoundManager.Instance().PlaySound( clip );
			else
				SoundManager.Instance().PlayMusic( clip );
			
			// The default volume of -1 leaves the current volume unchanged.
			if( volume >= 0 )
			{
				setVolume( volume, isBGM );
			}
		}
	}
	
	public void DelayPlay( AudioClip clip, float delayTime, bool isBGM = false, float volume = -1 )
	{
		if( clip != null )
		{
			m_delay			= _waitToPlay( clip, delayTime, isBGM, volume );
			StartCoroutine( m_delay );
		}
	}

	private IEnumerator _waitToPlay( AudioClip clip, float delayTime, bool isBGM, float volume )
	{
		yield return new WaitForSeconds( delayTime );
		Play( clip );
		StopCoroutine( _waitToPlay( clip, delayTime, isBGM, volume ) );
	}

	public void setWaitPlayTime( float waitTime )
	{
		long nowTime		= System.DateTime.Now.Ticks;
		// Multiplying the tick difference by 0.0000001 converts it to seconds, so the left side is
		// the wait still remaining. For example, after setting 2.0 and 0.5 s passing, 1.5 s
		// remains: a request for 1.0 is ignored and a request for 3.0 replaces it.
		if( m_lSetWaitTime == 0 || ( m_fWaitTime - ( nowTime - m_lSetWaitTime ) * 0.0000001 ) < waitTime )
		{
			m_fWaitTime		= waitTime;
			m_lSetWaitTime	= nowTime;
		}
	}
	
	public float WaitPlay( AudioClip clip, float volume = -1 )
	{
		long nowTime		= System.DateTime.Now.Ticks;
		// The remaining wait can be negative if it has already run out; the caller gets the same
		// value back as the delay it was given.
		float waitTime		= (float)( m_fWaitTime - ( nowTime - m_lSetWaitTime ) * 0.0000001 );
		DelayPlay( clip, waitTime, false, volume );
		// Clearing both fields lets the next setWaitPlayTime start fresh.
		m_fWaitTime			= 0.0f;
		m_lSetWaitTime		= 0;
		
		return waitTime;
	}
	
	public void StopSound()
	{
		if( SoundManager.Instance() != null ) SoundManager.Instance().StopSound(false);
		// Stopping sound also cancels the pending delayed play, if any.
		if( m_delay != null ) StopCoroutine( m_delay );
	}
	
	public void StopMusic()
	{
		if( SoundManager.Instance() != null ) SoundManager.Instance().RemoveMusic();
	}

	public void PlayBGM( int index )
	{
		// index must be within BGM_NORMAL; the chosen clip is kept in m_clipBgm.
		m_clipBgm	= BGM_NORMAL[ index ];
		Play( m_clipBgm, true, DEF_BGM_VOLUME );
	}

	public void setVolume( float value, bool isBGM )
	{
		// This has no SoundManager null check of its own; Play calls it only after making that
		// check.
		if( isBGM )
			SoundManager.Instance().SetMusicVolume( value );
		else
			SoundManager.Instance().SetSoundVolume( value );
	}
}
