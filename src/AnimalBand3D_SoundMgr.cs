/*
 * Wraps the shared SoundManager for this game, using clips assigned in the inspector. Play sends a
 * clip to the sound or the music channel and can set that channel's volume. DelayPlay and WaitPlay
 * schedule a clip through a coroutine held in m_delay, which StopSound and OnDestroy stop.
 * setWaitPlayTime and WaitPlay share one deadline, so several callers can push back a single
 * delayed sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lannelio;

public class AnimalBand3D_SoundMgr : MonoBehaviour {


	/// <summary>
	/// Volume used by both PlayBGM overloads.
	/// </summary>
	public readonly float DEF_BGM_VOLUME = 0.5f;
	[HideInInspector]
	public AudioClip m_clipBgm;
	public List<AudioClip> BGM_NORMAL;
	public AudioClip _colorGameBGM;
	public AudioClip _animalGameBGM;
	public AudioClip _bonusGameBGM;
	public AudioClip _extraOddsGameBGM;
	public AudioClip _freeGameBGM;

	public AudioClip _ResultBGM_NoWin;
	public AudioClip _ResultBGM_YouWin;
	public AudioClip _ResultBGM_BigWin;
	public AudioClip _ResultBGM_MegaWin;

	public List<AudioClip> _animalStageRotateSound;
	public AudioClip _animalDisappear;
	public AudioClip _beforeRotate;
	public AudioClip _countDown;
	public AudioClip _countDownFinish;
	public AudioClip _lighting;
	public AudioClip _partyBallDrop;
	public AudioClip _oddsDrop;

	public AudioClip _resultOdds;
	public AudioClip _freeDrumDrop;
	public AudioClip _freeDrumKnock;
	public AudioClip _freeDrumDone;
	public AudioClip _freePointStop;
	public AudioClip _luckyWheelShow;
	public AudioClip _luckyWheelRotate;
	public AudioClip _luckyWheelWin;
	public AudioClip _luckyWheelExit;
	public AudioClip _luckyWheelLevelUp;

	public AudioClip _infoPage;
	public AudioClip _Rebet;
	public AudioClip _Clear;
	public AudioClip _Unit;
	public AudioClip _Confirm;
	public AudioClip _moneyAdd;
	public AudioClip _Bet1;
	public AudioClip _Bet2;
	public AudioClip _Bet3;
	public AudioClip _Bet4;
	public AudioClip _Bet5;
	public AudioClip _Bet6;
	public AudioClip _Bet7;
	public AudioClip _Bet8;
	public AudioClip _Bet9;

	public AudioClip _goodLuck;
	public AudioClip _gameStart;

	public AudioClip _wild;
	public AudioClip _spade;
	public AudioClip _heart;
	public AudioClip _joker;
	public AudioClip _green;
	public AudioClip _red;
	public AudioClip _yellow;
	public AudioClip _lion;
	public AudioClip _zebra;
	public AudioClip _penguin;
	public AudioClip _squirrel;

	public AudioClip _lionVoice;
	public AudioClip _zebraVoice;
	public AudioClip _penguinVoice;
	public AudioClip _squirrelVoice;

	public AudioClip _lionSolo;
	public AudioClip _zebraSolo;
	public AudioClip _penguinSolo;
	public AudioClip _squirrelSolo;

	public AudioClip _lionlucky;
	public AudioClip _zebralucky;
	public AudioClip _penguinlucky;
	public AudioClip _squirrellucky;

	public AudioClip _colorSpeaker;
	public AudioClip _thunderLighting;
	public AudioClip _partyBall;
	public AudioClip _drum;
	public AudioClip _luckyWheel;
	public AudioClip _nextStage;

	/// <summary>
	/// Tick count when the current wait was set, with 0 meaning none; m_fWaitTime is the wait in
	/// seconds counted from that moment.
	/// </summary>
	private long m_lSetWaitTime = 0;
	private float m_fWaitTime = 0;

	void Start() {
		// Disabling only stops per-frame callbacks; public methods and coroutines started here
		// still run.
		enabled = false;
	}

	void OnDestroy() {
		if (m_delay != null) {
			StopCoroutine(m_delay);
			m_delay = null;
		}
	}
	/// <summary>
	/// Does nothing for a null clip or when no SoundManager instance exists; a negative volume
	/// keeps the current channel volume.
	/// </summary>
	public void Play(AudioClip clip, bool isBGM = false, float volume = -1) {
		if (clip != null && SoundManager.Instance()) {
			if (!isBGM) {
				SoundManager.Instance().PlaySound(clip);
			} else {
				SoundManager.Instance().PlayMusic(clip);
			}
			if (volume >= 0) {
				setVolume(volume, isBGM);
			}
		}
	}

	IEnumerator m_delay;
	/// <summary>
	/// Only the most recent delayed coroutine is kept in m_delay, so StopSound cancels that one.
	/// </summary>
	public void DelayPlay(AudioClip clip, float delayTime, bool isBGM = false, float volume = -1) {
		if (clip != null) {
			m_delay = _waitToPlay(clip, delayTime, isBGM, volume);
			StartCoroutine(m_delay);
		}
	}

	private IEnumerator _waitToPlay(AudioClip clip, float delayTime, bool isBGM, float volume) {
		yield return new WaitForSeconds(delayTime);
		Play(clip, isBGM, volume);
		StopCoroutine(_waitToPlay(clip, delayTime, isBGM, volume));
	}

	public void setWaitPlayTime(float waitTime) {
		long cur = System.DateTime.Now.Ticks;
		// Keeps the later deadline: remaining time is m_fWaitTime minus elapsed seconds (ticks
		// times 1e-7). For example, with 2 s set 0.5 s ago the remaining time is 1.5, so a call
		// with 1.0 is ignored and a call with 3.0 replaces it.
		if (m_lSetWaitTime == 0 || (m_fWaitTime - (cur - m_lSetWaitTime) * 1e-07) < waitTime) {
			m_fWaitTime = waitTime;
			m_lSetWaitTime = cur;
		}
	}

	public float WaitPlay(AudioClip clip, float volume = -1) {
		long cur = System.DateTime.Now.Ticks;
		// A deadline already passed gives a negative delay, which is also returned. Both fields
		// are then reset so the next setWaitPlayTime starts fresh.
		float delayTime = (float)(m_fWaitTime - (cur - m_lSetWaitTime) * 1e-07);
		DelayPlay(clip, delayTime, false, volume);
		m_fWaitTime = 0;
		m_lSetWaitTime = 0;
		return delayTime;
	}

	public void StopSound() {
		if (SoundManager.Instance() != null)
			SoundManager.Instance().StopSound(false);
		if (m_delay != null)
			StopCoroutine(m_delay);
	}

	public void StopMusic() {
		if (SoundManager.Instance() != null)
			SoundManager.Instance().RemoveMusic();
	}

	/// <summary>
	/// Plays BGM_NORMAL[index] as music at the default volume; an index outside the list throws.
	/// </summary>
	public void PlayBGM(int index) {
		m_clipBgm = BGM_NORMAL[index];
		Play(m_clipBgm, true, DEF_BGM_VOLUME);
	}

	private int BGMIndex;
	/// <summary>
	/// Cycles through the list: with 3 clips it plays 0, 1, 2 and then wraps to 0. An empty list
	/// plays nothing.
	/// </summary>
	public void PlayBGM() {
		if (BGMIndex < BGM_NORMAL.Count) {
			m_clipBgm = BGM_NORMAL[BGMIndex];
			Play(m_clipBgm, true, DEF_BGM_VOLUME);
			BGMIndex++;
			if (BGMIndex >= BGM_NORMAL.Count) {
				BGMIndex = 0;
			}
		}
	}

	/// <summary>
	/// Sets the volume of the whole music or sound channel, not of a single clip.
	/// </summary>
	public void setVolume(float value, bool isBGM) {
		if (isBGM) {
			SoundManager.Instance().SetMusicVolume(value);
		} else {
			SoundManager.Instance().SetSoundVolume(value);
		}
	}

	private int _iRotateSoundIndex;
	/// <summary>
	/// Plays the next rotate clip on the music channel after 0.5 s, cycling through the list the
	/// same way PlayBGM does.
	/// </summary>
	public void PlayStageRotateSound() {
		if (_iRotateSoundIndex < _animalStageRotateSound.Count) {
			DelayPlay(_animalStageRotateSound[_iRotateSoundIndex], 0.5f, true, -1);
			_iRotateSoundIndex++;
			if (_iRotateSoundIndex >= _animalStageRotateSound.Count) {
				_iRotateSoundIndex = 0;
			}
		}
	}
}
