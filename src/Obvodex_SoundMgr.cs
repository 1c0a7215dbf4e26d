using UnityEngine;
using lannelio;

/// <summary>
/// Obvodex's sound clips, played through the shared lannelio SoundManager as Aladdin_SoundMgr does:
/// if the scene has none, it builds one with a music and a sound AudioSource.
/// </summary>
public class Obvodex_SoundMgr : MonoBehaviour
{
	private lannelio.SoundManager m_SndMgr;

	public readonly float DEF_BGM_VOLUME = 0.3f;

	public AudioClip BGM_MAINGAMEB_BG;
	public AudioClip BGM_WHEEL_START;
	public AudioClip BGM_YOUWIN;
	public AudioClip BGM_BIGWIN;
	public AudioClip BGM_JACKPOT;
	public AudioClip BGM_FREEGAME_AWARD;
	public AudioClip BGM_FREEGAME_BG;
	public AudioClip BGM_FREEGAME_SETTLE;
	public AudioClip VOICE_AUTOON;
	public AudioClip VOICE_AUTOOFF;
	public AudioClip VOICE_BET;
	public AudioClip VOICE_CHANGE_JP;
	public AudioClip VOICE_CLICK_INFO;
	public AudioClip VOICE_WHEEL_STOP;
	public AudioClip VOICE_SHOW_LINE;
	public AudioClip VOICE_SHOW_HITBOX;
	public AudioClip VOICE_SYMBOLWIN_WILD;
	public AudioClip VOICE_SYMBOLWIN_X2;
	public AudioClip VOICE_SYMBOLWIN_X3;
	public AudioClip VOICE_SYMBOLWIN_X4;
	public AudioClip VOICE_FREEGAME;
	public AudioClip VOICE_FREEGAME_SPIN;
	public AudioClip VOICE_FREEGAME_BELL;
	public AudioClip VOICE_FREEGAME_LINEAWARD;
	public AudioClip VOICE_FREEGAME_COUNTUP;
	public AudioClip VOICE_FREEGAME_COUNTUPFINE;
	public AudioClip VOICE_DINASOUR_READY;
	public AudioClip VOICE_DINASOUR_RUN;
	public AudioClip VOICE_DINASOUR_HIT;
	public AudioClip VOICE_DINASOUR_ROAR;
	public AudioClip VOICE_DINASOUR_TAIL;

	void Start()
	{
		m_SndMgr = lannelio.SoundManager.Instance();

		// A scene without an AudioListener gets one on its first camera, so a manager can still be
		// built.
		if (m_SndMgr == null) {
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
				m_SndMgr = sndMgrObj.AddComponent<lannelio.SoundManager>();
			}
		}

		if (m_SndMgr != null) {
			m_SndMgr.SetMusicVolume(DEF_BGM_VOLUME);
		}
		this.enabled = false;
	}

	/// <summary>
	/// A channel other than -1 sends the clip to that ordered slot with volume_offset and loop;
	/// otherwise it plays as music (isBGM) or as a sound, at volume when one is given.
	/// </summary>
	public void Play(AudioClip clip, bool isBGM = false, float volume = -1, int channel = -1, float volume_offset = 0, bool bLoop = false)
	{
		if (clip == null || m_SndMgr == null) return;

		if (channel != -1) {
			m_SndMgr.PlaySoundByOrder(channel, clip, volume_offset, bLoop);
		} else {
			if (isBGM) {
				m_SndMgr.PlayMusic(clip);
			} else {
				m_SndMgr.PlaySound(clip);
			}
			if (volume >= 0.0f) {
				// The volume is set after the clip starts; set before, it does not take.
				if (isBGM) {
					m_SndMgr.SetMusicVolume(volume);
				} else {
					m_SndMgr.SetSoundVolume(volume);
				}
			}
		}
	}

	public void StopSoundByOrder(int order)
	{
		if (m_SndMgr != null)
			m_SndMgr.StopSoundbyOrder(order);
	}

	public void StopSound()
	{
		if (m_SndMgr != null)
			m_SndMgr.StopSound(false);
	}

	public void StopMusic()
	{
		if (m_SndMgr != null)
			m_SndMgr.RemoveMusic();
	}
}
