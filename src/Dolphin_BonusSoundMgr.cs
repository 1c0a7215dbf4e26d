using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The bonus sounds: one AudioSource per DOLPHIN_BONUS_SOUND index, set in the inspector. Play
/// plays a sound once, PlayMusic loops it, PlayDelay plays it after a wait. Awake sets Instance.
/// </summary>
public class Dolphin_BonusSoundMgr : MonoBehaviour
{
	private static Dolphin_BonusSoundMgr m_Instance;
	public static Dolphin_BonusSoundMgr Instance { get { return m_Instance; } }

	public List<AudioSource> m_vecSound = new List<AudioSource>();

	void Awake()
	{
		m_Instance = this;
	}

	public AudioSource getSound(int index)
	{
		return m_vecSound[index];
	}

	public void Play(int index)
	{
		m_vecSound[index].loop = false;
		m_vecSound[index].Play();
	}

	public void PlayMusic(int index)
	{
		m_vecSound[index].loop = true;
		m_vecSound[index].Play();
	}

	public void PlayDelay(int index, float delay)
	{
		StartCoroutine(_playDelay(index, delay));
	}

	IEnumerator _playDelay(int index, float delay)
	{
		yield return new WaitForSeconds(delay);
		Play(index);
	}

	public void Stop(int index)
	{
		m_vecSound[index].Stop();
	}

	public void StopAll()
	{
		StopAllCoroutines();
		for (int i = 0; i < m_vecSound.Count; ++i)
			m_vecSound[i].Stop();
	}
}
