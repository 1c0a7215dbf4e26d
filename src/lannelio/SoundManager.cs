using UnityEngine;
using System.Collections.Generic;

namespace lannelio
{
    /// <summary>
    /// The app's sound manager, one per process: it survives level loads, so the option volumes,
    /// the mute flags and the click sounds added by IG_ResourceLoad stay for the whole run.
    /// Music plays looped on the child "musicAudioSource"; plain sounds play on "soundAudioSource"
    /// and, while that one is busy, on further "soundAudioSource" children; numbered channels
    /// ("orders") each own one "orderAudioSource_N" child, and a new clip on a channel replaces the
    /// old one. Channels 0 to 99 are chosen by the games; PlaySoundByOrder without a number hands
    /// out a fresh number from 100 up. Volumes and mute flags are kept in SoundPlayer's globals, so
    /// the sounds that games play through SoundPlayer follow the same settings. Mute sets
    /// AudioSource.mute and leaves the volume as it is.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public const int AUTO_ORDER_START = 100;
        private const int MAX_SOUND_SOURCE = 16;

        // AmazonStar's big-win clips, set in the inspector.
        public AudioClip _winRank_YouWin;
        public AudioClip _winRank_BigWin;
        public AudioClip _winRank_MegaWin;

        static private SoundManager s_instance = null;

        private AudioSource m_musicAudioSource = null;
        private List<AudioSource> m_soundAudioSourceList = new List<AudioSource>();
        private int m_iNextSoundAudioSource = 0;

        private Dictionary<int, AudioSource> m_dicOrderAudioSource = new Dictionary<int, AudioSource>();
        private Dictionary<int, float> m_dicOrderVolumeOffset = new Dictionary<int, float>();
        private int m_iNextAutoOrder = AUTO_ORDER_START;

        private Dictionary<string, AudioClip> m_dicSound = new Dictionary<string, AudioClip>();

        /// <summary>
        /// Null until a SoundManager has woken; the games build one when this is null.
        /// </summary>
        static public SoundManager Instance()
        {
            return s_instance;
        }

        void Awake()
        {
            // A second manager (a scene that holds its own copy) gives way to the first one.
            if (null != s_instance && this != s_instance)
            {
                Destroy(this);
                return;
            }

            s_instance = this;
            DontDestroyOnLoad(gameObject);

            m_musicAudioSource = _GetChildAudioSource("musicAudioSource");
            m_musicAudioSource.loop = true;
            m_soundAudioSourceList.Add(_GetChildAudioSource("soundAudioSource"));

            // SoundPlayer clones its default source for every sound, so it gets an object of its
            // own that holds nothing but that source.
            GameObject playerObj = new GameObject("soundPlayerAudioSource");
            playerObj.transform.parent = transform;
            SoundPlayer.Initialize(playerObj);

            _UpdateMusicVolume();
            _UpdateSoundVolume();
        }

        void Update()
        {
            // SoundPlayer reclaims its finished sounds only when its owner calls this.
            SoundPlayer.Update();
        }

        void OnDestroy()
        {
            if (this == s_instance)
            {
                s_instance = null;
            }
        }

        private AudioSource _GetChildAudioSource(string name)
        {
            Transform child = transform.Find(name);
            GameObject obj;
            if (null != child)
            {
                obj = child.gameObject;
            }
            else
            {
                obj = new GameObject(name);
                obj.transform.parent = transform;
            }

            AudioSource src = obj.GetComponent<AudioSource>();
            if (null == src)
            {
                src = obj.AddComponent<AudioSource>();
            }
            src.playOnAwake = false;
            return src;
        }

        #region Music

        /// <summary>
        /// Loops the clip on the music source; the clip already playing there goes on unbroken.
        /// </summary>
        public void PlayMusic(AudioClip clip)
        {
            if (null == clip)
            {
                return;
            }

            if (m_musicAudioSource.clip == clip && m_musicAudioSource.isPlaying)
            {
                return;
            }

            m_musicAudioSource.Stop();
            m_musicAudioSource.clip = clip;
            m_musicAudioSource.loop = true;
            _UpdateMusicVolume();
            m_musicAudioSource.Play();
        }

        /// <summary>
        /// Stops the music and clears its clip.
        /// </summary>
        public void RemoveMusic()
        {
            m_musicAudioSource.Stop();
            m_musicAudioSource.clip = null;
        }

        public void SetMusicVolume(float volume)
        {
            SoundPlayer.globalMusicVolumn = Mathf.Clamp01(volume);
            _UpdateMusicVolume();
        }

        public float GetMusicVolume()
        {
            return SoundPlayer.globalMusicVolumn;
        }

        public void SetMusicMute(bool beMute)
        {
            SoundPlayer.globalMusicMute = beMute;
            _UpdateMusicVolume();
        }

        public bool GetMusicIsMute()
        {
            return SoundPlayer.globalMusicMute;
        }

        private void _UpdateMusicVolume()
        {
            m_musicAudioSource.volume = SoundPlayer.globalMusicVolumn;
            m_musicAudioSource.mute = SoundPlayer.globalMusicMute;
        }

        #endregion

        #region Sound

        /// <summary>
        /// Plays the clip once. Sounds overlap: a busy source is left alone and the next free one
        /// (or a new one, up to 16) takes the clip; with all 16 busy the oldest turn is cut.
        /// </summary>
        public void PlaySound(AudioClip clip)
        {
            if (null == clip)
            {
                return;
            }

            AudioSource src = null;
            for (int i = 0; i < m_soundAudioSourceList.Count; i++)
            {
                if (!m_soundAudioSourceList[i].isPlaying)
                {
                    src = m_soundAudioSourceList[i];
                    break;
                }
            }

            if (null == src)
            {
                if (m_soundAudioSourceList.Count < MAX_SOUND_SOURCE)
                {
                    GameObject obj = new GameObject("soundAudioSource");
                    obj.transform.parent = transform;
                    src = obj.AddComponent<AudioSource>();
                    src.playOnAwake = false;
                    m_soundAudioSourceList.Add(src);
                }
                else
                {
                    src = m_soundAudioSourceList[m_iNextSoundAudioSource];
                    m_iNextSoundAudioSource = (m_iNextSoundAudioSource + 1) % m_soundAudioSourceList.Count;
                }
            }

            src.Stop();
            src.clip = clip;
            src.loop = false;
            src.volume = SoundPlayer.globalSoundVolumn;
            src.mute = SoundPlayer.globalSoundMute;
            src.Play();
        }

        /// <summary>
        /// The clip as music or as a sound; a volume of 0 or more then sets the whole music or
        /// sound volume, as the games' own Play does.
        /// </summary>
        public void Play(AudioClip clip, bool isBGM = false, float volume = -1f)
        {
            if (null == clip)
            {
                return;
            }

            if (isBGM)
            {
                PlayMusic(clip);
            }
            else
            {
                PlaySound(clip);
            }

            if (volume >= 0.0f)
            {
                if (isBGM)
                {
                    SetMusicVolume(volume);
                }
                else
                {
                    SetSoundVolume(volume);
                }
            }
        }

        /// <summary>
        /// Stops the plain sounds; with bStopOrderSound every numbered channel stops too. Music
        /// goes on (RemoveMusic stops it).
        /// </summary>
        public void StopSound(bool bStopOrderSound = true)
        {
            for (int i = 0; i < m_soundAudioSourceList.Count; i++)
            {
                m_soundAudioSourceList[i].Stop();
            }

            if (bStopOrderSound)
            {
                foreach (AudioSource src in m_dicOrderAudioSource.Values)
                {
                    src.Stop();
                }
            }
        }

        /// <summary>
        /// Sets the sound volume, which also moves every channel (each keeps its offset).
        /// </summary>
        public void SetSoundVolume(float volume)
        {
            SoundPlayer.globalSoundVolumn = Mathf.Clamp01(volume);
            _UpdateSoundVolume();
        }

        public float GetSoundVolume()
        {
            return SoundPlayer.globalSoundVolumn;
        }

        public void SetSoundMute(bool beMute)
        {
            SoundPlayer.globalSoundMute = beMute;
            _UpdateSoundVolume();
        }

        public bool GetSoundIsMute()
        {
            return SoundPlayer.globalSoundMute;
        }

        private void _UpdateSoundVolume()
        {
            for (int i = 0; i < m_soundAudioSourceList.Count; i++)
            {
                m_soundAudioSourceList[i].volume = SoundPlayer.globalSoundVolumn;
                m_soundAudioSourceList[i].mute = SoundPlayer.globalSoundMute;
            }

            foreach (KeyValuePair<int, AudioSource> pair in m_dicOrderAudioSource)
            {
                _UpdateOrderVolume(pair.Key, pair.Value);
            }
        }

        #endregion

        #region Order

        /// <summary>
        /// Plays the clip on channel nID, replacing what the channel held. Its volume is the sound
        /// volume plus volume_offset, kept within 0 to 1: at sound volume 0.5 an offset of -0.2
        /// gives 0.3.
        /// </summary>
        public void PlaySoundByOrder(int nID, AudioClip clip, float volume_offset = 0.0f, bool bLoop = false)
        {
            if (null == clip)
            {
                return;
            }

            AudioSource src;
            if (!m_dicOrderAudioSource.TryGetValue(nID, out src))
            {
                GameObject obj = new GameObject("orderAudioSource_" + nID);
                obj.transform.parent = transform;
                src = obj.AddComponent<AudioSource>();
                src.playOnAwake = false;
                m_dicOrderAudioSource.Add(nID, src);
            }

            _PlayOrder(nID, src, clip, volume_offset, bLoop);
        }

        /// <summary>
        /// Plays the clip on a new channel and returns its number (100 or more) for
        /// StopSoundbyOrder; a null clip plays nothing and returns -1. A channel of this kind that
        /// has stopped is reused under the new number, so an old number never stops a newer sound.
        /// </summary>
        public int PlaySoundByOrder(AudioClip clip, float volume_offset = 0.0f, bool bLoop = false)
        {
            if (null == clip)
            {
                return -1;
            }

            int nID = m_iNextAutoOrder;
            m_iNextAutoOrder++;

            int freeID = -1;
            foreach (KeyValuePair<int, AudioSource> pair in m_dicOrderAudioSource)
            {
                if (pair.Key >= AUTO_ORDER_START && !pair.Value.isPlaying)
                {
                    freeID = pair.Key;
                    break;
                }
            }

            AudioSource src;
            if (-1 != freeID)
            {
                src = m_dicOrderAudioSource[freeID];
                m_dicOrderAudioSource.Remove(freeID);
                m_dicOrderVolumeOffset.Remove(freeID);
                src.gameObject.name = "orderAudioSource_" + nID;
            }
            else
            {
                GameObject obj = new GameObject("orderAudioSource_" + nID);
                obj.transform.parent = transform;
                src = obj.AddComponent<AudioSource>();
                src.playOnAwake = false;
            }
            m_dicOrderAudioSource.Add(nID, src);

            _PlayOrder(nID, src, clip, volume_offset, bLoop);
            return nID;
        }

        /// <summary>
        /// Stops channel nID; a number with no channel (such as -1) is ignored.
        /// </summary>
        public void StopSoundbyOrder(int nID)
        {
            AudioSource src;
            if (m_dicOrderAudioSource.TryGetValue(nID, out src))
            {
                src.Stop();
            }
        }

        private void _PlayOrder(int nID, AudioSource src, AudioClip clip, float volume_offset, bool bLoop)
        {
            m_dicOrderVolumeOffset[nID] = volume_offset;

            src.Stop();
            src.clip = clip;
            src.loop = bLoop;
            _UpdateOrderVolume(nID, src);
            src.Play();
        }

        private void _UpdateOrderVolume(int nID, AudioSource src)
        {
            float offset = 0.0f;
            m_dicOrderVolumeOffset.TryGetValue(nID, out offset);
            src.volume = Mathf.Clamp01(SoundPlayer.globalSoundVolumn + offset);
            src.mute = SoundPlayer.globalSoundMute;
        }

        #endregion

        #region Dictionary

        /// <summary>
        /// Loads the AudioClip at the Resources path and keeps it under the key, replacing an
        /// earlier one.
        /// </summary>
        public void AddSoundToDic(string key, string resourcePath)
        {
            AudioClip clip = Resources.Load(resourcePath, typeof(AudioClip)) as AudioClip;
            if (null == clip)
            {
                Debug.LogWarning("SoundManager::AddSoundToDic - no AudioClip at Resources/" + resourcePath);
            }
            m_dicSound[key] = clip;
        }

        /// <summary>
        /// The clip kept under the key, or null.
        /// </summary>
        public AudioClip GetSoundFromDic(string key)
        {
            AudioClip clip;
            if (m_dicSound.TryGetValue(key, out clip))
            {
                return clip;
            }

            return null;
        }

        #endregion
    }
}
