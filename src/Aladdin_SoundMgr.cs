/*
 * Plays the game's clips through a lannelio.SoundManager, routing them to the music channel, the
 * sound channel or numbered order channels. Besides immediate Play, it offers delayed playback
 * through one tracked coroutine. It also keeps a shared wait time that setWaitPlayTime extends and
 * WaitPlay consumes, so a clip can start when the longest pending wait ends.
 */
using UnityEngine;
using System;
using System.Collections;
using lannelio;

/// <summary>
/// Wraps the shared lannelio SoundManager. If no manager exists, it builds one that has a music
/// and a sound AudioSource.
/// </summary>
public class Aladdin_SoundMgr : MonoBehaviour
{	
	private lannelio.SoundManager m_SndMgr;
	/// <summary>
	/// Only the most recent DelayPlay coroutine is kept. Starting another replaces this reference,
	/// so StopSound and OnDestroy stop only the latest one.
	/// </summary>
	private IEnumerator m_delay;
	/// <summary>
	/// DateTime.Now tick count (100 ns units) at which m_fWaitTime was set; 0 means no wait is
	/// pending.
	/// </summary>
	private long m_lSetWaitTime = 0;
	/// <summary>
	/// Wait length in seconds, measured from m_lSetWaitTime.
	/// </summary>
	private float m_fWaitTime = 0;

	
	public readonly float DEF_BGM_VOLUME = 0.3f ;

	/// <summary>
	/// 聲音部分.
	/// </summary>

	public AudioClip VOICE_BET;
	public AudioClip VOICE_CLICK_INFO;
	public AudioClip VOICE_WHEEL_STOP;
	public AudioClip VOICE_SHOW_LINE;
	public AudioClip VOICE_WHEEL_HANDUP;
	public AudioClip VOICE_FREESYMBOL1;
	public AudioClip VOICE_FREESYMBOL2;
	public AudioClip VOICE_FREESYMBOL3;
	public AudioClip VOICE_FREESYMBOL4;
	public AudioClip VOICE_FREESYMBOL5;
	public AudioClip VOICE_WINA;
	public AudioClip VOICE_WINB;
	public AudioClip VOICE_WINC;
	public AudioClip BGM_YOUWIN;
	public AudioClip BGM_BIGWIN;
	public AudioClip BGM_MAINGAME_BG;
	public AudioClip BGM_FREEGAME_BG;
	public AudioClip VOICE_FREEGAME_SHOW_BG;
	public AudioClip VOICE_FREEGAME_SHOW;
	public AudioClip VOICE_FREEGAME_GIANT_BG;
	public AudioClip VOICE_FREEGAME_GIANT_START;
	public AudioClip VOICE_FREEGAME_GIANT_SYMBOL_EFFECT;
	public AudioClip VOICE_FREEGAME_SYMBOL_EXTEND;
	public AudioClip VOICE_FEATURE_RUN_BG;
	public AudioClip VOICE_FEATURE_BG;
	public AudioClip VOICE_FEATURE_WOW;
	public AudioClip VOICE_FEATURE_MONEY;
	public AudioClip VOICE_FEATURE_BAG;
	public AudioClip VOICE_GIANT_HAHA;
	public AudioClip VOICE_GIANT_BG;
	public AudioClip VOICE_GIANT_DISAPPEAR;
	public AudioClip VOICE_GIANT_BOOM;
	public AudioClip VOICE_GIANT_HAND;
	public AudioClip VOICE_GIANT_ADDFREECOUNT;


	void Start() {//遵循 ScienceEgyptians_SoundMgr 使用方式 設計
		m_SndMgr = lannelio.SoundManager.Instance();

		if (m_SndMgr == null) {	// add 針對 producer sample scene 沒有放置 AudioListener 所做的解法
			// A manager is built only if an AudioListener is found or can be added to a camera.
			AudioListener audioListener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
			if (audioListener == null) {
				Camera cameraObj = FindObjectOfType(typeof(Camera)) as Camera;
				if (cameraObj != null) {
					audioListener = cameraObj.gameObject.AddComponent<AudioListener>();
				}
			}			

			if (audioListener != null) {
				GameObject sndMgrObj = new GameObject();
				GameObject gBGM = new GameObject();
				gBGM.transform.parent = sndMgrObj.transform;
				gBGM.name = "musicAudioSource";
				gBGM.AddComponent<AudioSource>();
				GameObject gSnd = new GameObject();
				gSnd.transform.parent = sndMgrObj.transform;
				gSnd.name = "soundAudioSource";
				gSnd.AddComponent<AudioSource>();
				sndMgrObj.name = "SoundManager";
				// The child AudioSources exist before the SoundManager component is added.
				m_SndMgr = sndMgrObj.AddComponent<lannelio.SoundManager>();
			}
		}
		
		m_SndMgr.SetMusicVolume(DEF_BGM_VOLUME);
		
		// Disabled once setup is done; the component has no Update and is driven only by direct
		// calls.
		this.enabled = false;
	}
	
	void OnDestroy() {
		if(m_delay != null){
			StopCoroutine(m_delay);
			m_delay = null;
		}
	}
	
	
	public void clear(){
		StopMusic();
		StopSound();
		m_SndMgr.StopSoundbyOrder(2); // symbol animation
	}

	public void Play(AudioClip clip, bool isBGM=false, float volume=-1, int channel=-1, float volume_offset=0, bool bLoop=false)
	{
		if(clip == null || m_SndMgr == null)	return ;
		
		// A channel other than -1 routes to the order-based player with volume_offset and bLoop;
		// isBGM and volume are then ignored.
		if(channel != -1)
		{
			m_SndMgr.PlaySoundByOrder(channel,clip,volume_offset, bLoop );
		}
		else
		{
			if (isBGM == false)
			{
				m_SndMgr.PlaySound(clip);				
			}
			else
			{
				m_SndMgr.PlayMusic(clip);
			}

			if ( volume >= 0.0f ) {
				setVolume(volume, isBGM);	// 必須放在播放後才能設置
			}
		}
	}

	/// <summary>
	/// Plays after delayTime seconds through a coroutine on this component. Only a null clip is
	/// rejected here; the manager check happens later in Play.
	/// </summary>
	public void DelayPlay(AudioClip clip, float delayTime, bool isBGM=false, float volume=-1, int channel=-1, float volume_offset=0, bool bLoop=false){
		if(clip == null)	return ;
		
		m_delay = _waitToPlay(clip,delayTime,isBGM, volume, channel, volume_offset, bLoop);
		StartCoroutine(m_delay);
	}	
	
	IEnumerator _waitToPlay(AudioClip clip, float delayTime, bool isBGM, float volume, int channel = -1, float volume_offset=0, bool bLoop=false)
	{
		yield return new WaitForSeconds(delayTime);
		
		Play(clip,isBGM,volume,channel,volume_offset,bLoop);
		StopCoroutine(_waitToPlay(clip,delayTime,isBGM, volume, channel, volume_offset, bLoop));
	}	
	
	/// <summary>
	/// Keeps whichever wait ends later, where remaining = m_fWaitTime minus the seconds elapsed
	/// (ticks × 1e-7). For example, set 2.0 s, then ask for 1.0 s half a second later: 1.5 s
	/// remain, which is not below 1.0, so the old wait is kept. Asking for 2.0 s instead would
	/// replace it.
	/// </summary>
	public void setWaitPlayTime(float waitTime){
		long delta = DateTime.Now.Ticks;
		if(m_lSetWaitTime == 0 || (m_fWaitTime - (delta - m_lSetWaitTime) * 0.0000001) < waitTime) {		/* change waitTime Rule */
			m_fWaitTime = waitTime;
			m_lSetWaitTime = delta;
		}		
	}
	
	public float WaitPlay(AudioClip clip, float volume=-1){
		long delta = DateTime.Now.Ticks;
		// The delay is whatever remains of the stored wait at this moment.
		float waitTime = (float)(m_fWaitTime - (delta - m_lSetWaitTime) * 0.0000001);
		DelayPlay(clip,waitTime,false, volume);
		
		// The stored wait is cleared, so the next setWaitPlayTime starts fresh.
		m_fWaitTime = 0;
		m_lSetWaitTime = 0;
		return waitTime;
	}

	/// <summary>
	/// Stops the sound by order.
	/// </summary>
	/// <param name="order">Order.</param>
	public void StopSoundByOrder(int order)
	{
		m_SndMgr.StopSoundbyOrder(order);
	}
	
	public void StopSound() {
		if(m_SndMgr != null)
			m_SndMgr.StopSound(false);

		if( m_delay != null ) {				/* When press Stop, delay would not be stop so it still play sound */
			StopCoroutine(m_delay);
		}
	}
	
	public void StopMusic() {
		if(m_SndMgr != null)
			m_SndMgr.RemoveMusic();
	}

	/// <summary>
	/// Music and sound volumes are set separately on the shared manager.
	/// </summary>
	public void setVolume(float value, bool isBGM) {
		if(isBGM) {
			m_SndMgr.SetMusicVolume(value);
		} else {
			m_SndMgr.SetSoundVolume(value);
		}
	}
}
