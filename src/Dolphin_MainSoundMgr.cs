using UnityEngine;

/// <summary>
/// The main game's clips, set in the inspector, played through the shared lannelio SoundManager
/// (nothing plays when the scene has none).
/// </summary>
public class Dolphin_MainSoundMgr : MonoBehaviour
{
	public AudioClip MAIN_BGM;
	public AudioClip WHEEL_BGM;
	public AudioClip WHEEL_START;
	public AudioClip FEVER_APPEAR;
	public AudioClip FEVER_GET;
	public AudioClip YOU_WIN;
	public AudioClip RESULT_BIG;
	public AudioClip RESULT_MEDIUM;
	public AudioClip RESULT_SMALL;
	public AudioClip BONUS_GET;
	public AudioClip LINE;
	public AudioClip BET_SE;

	private lannelio.SoundManager m_SndMgr;

	void Start()
	{
		m_SndMgr = lannelio.SoundManager.Instance();
	}

	lannelio.SoundManager _mgr()
	{
		if (m_SndMgr == null)
			m_SndMgr = lannelio.SoundManager.Instance();
		return m_SndMgr;
	}

	/// <summary>
	/// isBGM sends the clip to the music channel, else to the sound channel; a volume of 0 or more
	/// is set after the clip starts. A null clip plays nothing.
	/// </summary>
	public void Play(AudioClip clip, bool isBGM = false, float volume = -1f)
	{
		if (clip == null || _mgr() == null)
			return;
		m_SndMgr.Play(clip, isBGM, volume);
	}

	/// <summary>The music that runs while the reels spin.</summary>
	public void PlayWheelBGM()
	{
		Play(WHEEL_BGM, true, 0.3f);
	}

	public void StopSound()
	{
		if (_mgr() != null)
			m_SndMgr.StopSound();
	}

	public void StopMusic()
	{
		if (_mgr() != null)
			m_SndMgr.RemoveMusic();
	}
}
