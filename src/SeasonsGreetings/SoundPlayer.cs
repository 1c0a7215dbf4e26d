/*
 * Forwards to the SoundManager singleton: Play sends a clip to sound effects or, with isBGM set,
 * to music, and ignores a null clip, while the stop methods stop effects or remove the music.
 */
using lannelio;
using UnityEngine;

namespace SeasonsGreetings
{
	internal class SoundPlayer
	{
		public SoundPlayer()
		{
		}

		public static bool m_beInitSoundPlayer = false;

		//播放音效
		public static void Play(AudioClip clip, bool isBGM = false)
		{
			if (clip != null)
			{
				if (!isBGM)
				{
					SoundManager.Instance().PlaySound(clip);
				}
				else
				{
					SoundManager.Instance().PlayMusic(clip);
				}
			}
		}
		public static void StopSound()
		{

			SoundManager.Instance().StopSound(false);
		}
		public static void StopMusic()
		{
			SoundManager.Instance().RemoveMusic();
		}

	}
}
