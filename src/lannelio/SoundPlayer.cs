/*
 * Static audio manager that plays each sound on its own cloned GameObject carrying a SoundUnit,
 * tagged with an integer key so callers can pause, stop or fade groups of sounds. Initialize must
 * run first: it adds the template AudioSource that Play clones when no source is given. Every
 * PlaySound and PlayMusic overload funnels into Play, which records the new unit in m_unitList.
 * Update, which callers must invoke each frame since this class is not a MonoBehaviour, destroys
 * finished units created for auto-destroy, and the global volume and mute properties push each
 * change to every listed unit at once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace lannelio
{
    public class SoundPlayer
    {
        /// <summary>
        /// Key given to sounds from overloads that take none, so all of them fall into one group
        /// for Pause, Stop(int) and Fadeout(int).
        /// </summary>
        public const int DEFAULT_KEY = 65531;
        static private AudioSource m_defaultAudioSource = null;
	    
        /// <summary>
        /// Every unit still alive; units not created for auto-destroy are never removed from it.
        /// </summary>
        static private List<SoundUnit> m_unitList = new List<SoundUnit>();
        static private float m_globalSoundVolumn = 0.9f;
        static private float m_globalMusicVolumn = 0.9f;
        static private bool m_beGlobalSoundMute = false;
        static private bool m_beGlobalMusicMute = false;
        static private bool m_beWindowFocus = false;

        /// <summary>
        /// Throws on a null object; once a template exists, later calls do nothing, so it stays on
        /// the first object passed.
        /// </summary>
        static public void Initialize(GameObject obj)
        {
            if (null == obj)
            {
                throw new System.Exception("[EXCEPTION] SoundPlayer::Initailzie input obj is null!");
            }

            if (null != m_defaultAudioSource)
            {
                return;
            }

            m_defaultAudioSource = obj.AddComponent<AudioSource>();
            m_defaultAudioSource.volume = 1.0f;
        }

        static public void Update()
        {
            // Backward loop so RemoveAt does not skip the next entry; a paused unit reports
            // isPlaying true and survives.
            for (int i = m_unitList.Count - 1; i >= 0; i--)
            {
                if (!m_unitList[i].isPlaying && m_unitList[i].isAutoDestroy)
                {
                    SoundUnit unit = m_unitList[i];
                    m_unitList.RemoveAt(i);
                    GameObject.Destroy(unit.gameObject); // Attention
                }
            }
        }

        static public void PlaySound(int key, AudioSource src)
        {
            if (null == src)
            {
                return;
            }

            // Sounds started from a caller's AudioSource take its clip, volume and loop setting
            // and are not auto-destroyed.
            Play(key, src.clip, src.volume, src.loop, false, src, false);
        }

        static public void PlaySound(AudioClip clip)
        {
            Play(DEFAULT_KEY, clip);
        }

        static public void PlaySound(AudioSource src)
        {
            if (null == src)
            {
                return;
            }

            SoundPlayer.PlaySound(SoundPlayer.DEFAULT_KEY, src);
        }

        static public void PlaySound(int key, AudioClip clip)
        {
            Play(key, clip);
        }

        static public void PlaySound(int key, AudioClip clip, float volumn)
        {
            Play(key, clip, volumn);
        }

        static public void PlaySound(int key, AudioClip clip, float volumn, bool beLoop)
        {
            Play(key, clip, volumn, beLoop);
        }

        static public void PlayMusic(AudioClip clip)
        {
            Play(SoundPlayer.DEFAULT_KEY, clip, 1.0f, false, true);
        }

        static public void PlayMusic(AudioSource src)
        {
            if (null == src)
            {
                return;
            }

            SoundPlayer.PlayMusic(SoundPlayer.DEFAULT_KEY, src);
        }

        static public void PlayMusic(int key, AudioSource src)
        {
            if (null == src)
            {
                return;
            }

            Play(key, src.clip, src.volume, src.loop, true, src, false);
        }

        static public void PlayMusic(int key, AudioClip clip)
        {
            Play(key, clip, 1.0f, false, true);
        }

        static public void PlayMusic(int key, AudioClip clip, float volumn)
        {
            Play(key, clip, volumn, false, true);
        }

        static public void PlayMusic(int key, AudioClip clip, float volumn, bool beLoop)
        {
            Play(key, clip, volumn, beLoop, true);
        }

        static public void PlayMusic(int key, AudioClip clip, float volumn, bool beLoop, AudioSource audioSource)
        {
            Play(key, clip, volumn, beLoop, true, audioSource, false);
        }

        /// <summary>
        /// A null clip is ignored. Without a caller source, or with auto-destroy, a clone of the
        /// template or caller's object is made and gets a new SoundUnit; the unit's own volume is
        /// clamped later in SoundUnit.Play.
        /// </summary>
        static private void Play(int key, AudioClip clip, float volumn = 1.0f, bool beLoop = false, bool isMusic = false, AudioSource audioSource = null, bool beAutoDestroy = true)
        {
            if (null == clip)
            {
                return;
            }

            // 同clip只允許只有一個sound unit存在
            if (null != audioSource)
            {
                // 如果需要自動刪除(beAutoDestroy)則建立新的Clone,
                // 不需判斷原本存在的數量.
                if (!beAutoDestroy)
                {
                    // With a caller source and no auto-destroy, the first unit already holding
                    // this clip is restarted with the source's loop flag instead of being cloned,
                    // so such clips keep at most one unit.
                    for (int i = 0; i < m_unitList.Count; i++)
                    {
                        if (m_unitList[i].audioClip == clip)
                        {
                            m_unitList[i].Stop();
                            m_unitList[i].Play(audioSource.loop);
                            return;
                        }
                    }
                }
            }

            AudioSource src = (null == audioSource) ? m_defaultAudioSource : audioSource;
            // The unit plays on the clone's AudioSource, leaving the original object untouched.
            GameObject obj = UnityEngine.Object.Instantiate(src.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
            
            if (null == obj)
            {
                throw new System.Exception(string.Format("[EXCEPTION] SoundPlayer::Play - Object.instantitate failed! key({0}), clip({1})", key, clip.ToString()));
            }

            // 同一音效，最多重疊10個
            if (!beLoop)
            {
                // Counts every unit already holding this clip, looping ones included. Example:
                // with 10 present the count is 10 and an 11th is added; with 11 present the
                // request is refused and the fresh clone destroyed. Looping requests skip the
                // check.
                int count = 0;
                for (int i = 0; i < m_unitList.Count; i++)
                {
                    if (m_unitList[i].audioClip == clip)
                    {
                        count++;
                    }
                }

                if (count > 10)
                {
                    GameObject.Destroy(obj);
                    return;
                }
            }

            SoundUnit unit = obj.AddComponent<SoundUnit>();
            // obj.audio is the AudioSource copied onto the clone from its source object.
            unit.Initialize(beAutoDestroy, key, clip, obj.audio, isMusic, volumn);
            m_unitList.Add(unit);
            unit.Play(beLoop);
        }

        /// <summary>
        /// Each matching unit pauses only if its source is playing at that moment.
        /// </summary>
        static public void Pause(int key)
        {
            for (int i = 0; i < m_unitList.Count; i++)
            {
                if (m_unitList[i].key == key)
                {
                    m_unitList[i].Pause();
                }
            }
        }

        /// <summary>
        /// Stopped units stay listed; auto-destroy ones go at the next Update because they no
        /// longer play.
        /// </summary>
        static public void Stop(AudioClip clip)
        {
            if (null == clip)
            {
                return;
            }

            for (int i = 0; i < m_unitList.Count; i++)
            {
                if (m_unitList[i].audioClip == clip)
                {
                    m_unitList[i].Stop();
                }
            }
        }

        /// <summary>
        /// Matches by the source's clip rather than the source object, so units started from other
        /// sources with the same clip stop too.
        /// </summary>
        static public void Stop(AudioSource src)
        {
            if (null == src)
            {
                return;
            }

            for (int i = 0; i < m_unitList.Count; i++)
            {
                if (m_unitList[i].audioClip == src.clip)
                {
                    m_unitList[i].Stop();
                }
            }
        }

        static public void Stop(int key)
        {
            for (int i = 0; i < m_unitList.Count; i++)
            {
                if (m_unitList[i].key == key)
                {
                    m_unitList[i].Stop();
                }
            }
        }

        static public void StopAll()
        {
            for (int i = 0; i < m_unitList.Count; i++)
            {
                m_unitList[i].Stop();
            }
        }

        /// <summary>
        /// Each matching unit fades on its own coroutine and stops when its scale reaches zero.
        /// </summary>
        static public void Fadeout(int key, float durationSeconds)
        {
            for (int i = 0; i < m_unitList.Count; i++)
            {
                if (m_unitList[i].key == key)
                {
                    m_unitList[i].Fadeout(durationSeconds);
                }
            }
        }

        static public void Fadeout(AudioClip clip, float durationSeconds)
        {
            if (null == clip)
            {
                return;
            }

            for (int i = 0; i < m_unitList.Count; i++)
            {
                if (m_unitList[i].audioClip == clip)
                {
                    m_unitList[i].Fadeout(durationSeconds);
                }
            }
        }

        static public void Fadeout(AudioSource src, float durationSeconds)
        {
            if (null == src)
            {
                return;
            }

            for (int i = 0; i < m_unitList.Count; i++)
            {
                if (m_unitList[i].audioClip == src.clip)
                {
                    m_unitList[i].Fadeout(durationSeconds);
                }
            }
        }

        /// <summary>
        /// Only the first unit holding the clip is consulted, and its AudioSource state is read
        /// directly, so a paused unit reports false here although SoundUnit.isPlaying reports true.
        /// </summary>
        static public bool isPlaying(AudioClip clip)
        {
            if (null == clip)
            {
                return false;
            }

            for (int i = 0; i < m_unitList.Count; i++)
            {
                if (m_unitList[i].audioClip == clip)
                {
                    return m_unitList[i].audio.isPlaying;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the clone's source for the first unit holding the clip, not the caller's
        /// original.
        /// </summary>
        static public AudioSource GetAudioSource(AudioClip clip)
        {
            if (null == clip)
            {
                return null;
            }

            for (int i = 0; i < m_unitList.Count; i++)
            {
                if (m_unitList[i].audioClip == clip)
                {
                    return m_unitList[i].audio;
                }
            }

            return null;
        }

        static private void _UpdateAllVolumn()
        {
            for (int i = 0; i < m_unitList.Count; i++)
            {
                m_unitList[i].UpdateUnitVolumn();
            }
        }

        /// <summary>
        /// Each global setter re-applies volume to every unit at once, so changes reach sounds
        /// already playing.
        /// </summary>
        static public float globalSoundVolumn
        {
            get { return m_globalSoundVolumn; }
            set
            {
                m_globalSoundVolumn = value;
                _UpdateAllVolumn();
            }
        }

        static public float globalMusicVolumn
        {
            get { return m_globalMusicVolumn; }
            set
            {
                m_globalMusicVolumn = value;
                _UpdateAllVolumn();
            }
        }

        static public bool globalSoundMute
        {
            get { return m_beGlobalSoundMute; }
            set
            {
                m_beGlobalSoundMute = value;
                _UpdateAllVolumn();
            }
        }

        static public bool globalMusicMute
        {
            get { return m_beGlobalMusicMute; }
            set
            {
                m_beGlobalMusicMute = value;
                _UpdateAllVolumn();
            }
        }

        /// <summary>
        /// While true, UpdateUnitVolumn forces every unit to volume 0 regardless of the volume and
        /// mute settings.
        /// </summary>
        static public bool beWindowFocus
        {
            get { return m_beWindowFocus; }
            set
            {
                m_beWindowFocus = value;
                _UpdateAllVolumn();
            }
        }
    }
}
