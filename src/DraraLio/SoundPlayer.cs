/*
 * Static pass-through to the SoundManager singleton. Play sends a non-null clip to the effect or
 * music channel depending on isBGM and ignores a null clip. The stop methods end sound effects or
 * remove the current music.
 */
using UnityEngine;
using lannelio;

namespace DraraLio
{
    class SoundPlayer
    {
        public static bool m_beInitSoundPlayer = false;

        public static void Play(AudioClip clip, bool isBGM = false) {
            if(clip != null)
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
        public static void StopSound() {
            SoundManager.Instance().StopSound(false);
        }
        public static void StopMusic() {
            SoundManager.Instance().RemoveMusic();
        }

    }
}
