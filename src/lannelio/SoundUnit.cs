/*
 * One sound owned by SoundPlayer: it holds the clip, its AudioSource, the group key, whether it
 * counts as music and a per-sound volume. Its output volume is recomputed from these,
 * SoundPlayer's global settings and a fade scale whenever it plays, fades or the globals change.
 * Initialize must be called before Play; a unit without a source ignores Play and Pause.
 */
using UnityEngine;
using System.Collections;

namespace lannelio
{
    public class SoundUnit : MonoBehaviour
    {
        private bool m_beAutoDestroy;
        private AudioSource m_audiSource;
        private AudioClip m_clip;

        private int m_key;
        private bool m_beMusic;
        private float m_volumn;
        private bool m_bePause;

        /// <summary>
        /// Multiplier lowered from 1 toward 0 by the fade coroutine; Play and Stop reset it to 1.
        /// </summary>
        private float m_volumnScale; // 用於淡出效果

        public SoundUnit()
        {
            m_key = -1;
            m_clip = null;
            m_audiSource = null;
            m_bePause = false;
            m_volumn = 1.0f;

            m_volumnScale = 1.0f;

            m_beAutoDestroy = true;
        }

        public void Initialize(bool beAutoDestroy, int key, AudioClip clip, AudioSource src, bool isMusic, float volumn)
        {
            // Only the first Initialize takes effect; later calls leave the unit unchanged.
            if (null != m_audiSource)
            {
                return;
            }

            m_key = key;
            m_clip = clip;
            m_audiSource = src;
            m_beMusic = isMusic;
            m_volumn = volumn;
            m_bePause = false;
            m_beAutoDestroy = beAutoDestroy;
        }

        public int key
        {
            get { return m_key; }
        }

        public AudioClip audioClip
        {
            get { return m_clip; }
        }

        public bool isPlaying
        {
            get
            {
                if (null == m_audiSource)
                {
                    return false;
                }

                // A paused unit counts as playing so SoundPlayer.Update does not destroy it.
                if (m_bePause)
                {
                    return true;
                }

                return m_audiSource.isPlaying;
            }
        }

        public bool isAutoDestroy
        {
            get { return m_beAutoDestroy; }
        }

        public void UpdateUnitVolumn()
        {
            float globalVolumn = m_beMusic ? SoundPlayer.globalMusicVolumn : SoundPlayer.globalSoundVolumn;
            bool globalMute = m_beMusic ? SoundPlayer.globalMusicMute : SoundPlayer.globalSoundMute;
            // beWindowFocus overrides both category mute settings.
            if (SoundPlayer.beWindowFocus)
            {
                globalMute = true;
            }

            if (globalMute)
            {
                m_audiSource.volume = 0.0f;
            }
            else
            {
                // Example: unit volume 0.8, global music 0.9 and fade scale 0.5 give 0.36.
                m_audiSource.volume = m_volumn * globalVolumn * m_volumnScale;
            }
        }

        public void Play(bool beLoop)
        {
            if (null == m_audiSource || null == m_clip)
            {
                return;
            }

            // Resets the fade, then clamps m_volumn to 0..1 (1.3 becomes 1) before the volume is
            // applied.
            m_volumnScale = 1.0f;

            // clamp
            if (m_volumn > 1.0f)
            {
                m_volumn = 1.0f;
            }
            else if (m_volumn < 0.0f)
            {
                m_volumn = 0.0f;
            }

            m_audiSource.clip = m_clip;
            m_audiSource.loop = beLoop;

            UpdateUnitVolumn();

            m_audiSource.Play();
            m_bePause = false;
        }

        public void Pause()
        {
            if (null == m_audiSource)
            {
                return;
            }

            if (m_audiSource.isPlaying)
            {
                m_audiSource.Pause();
                m_bePause = true;
            }
        }

        public void Stop()
        {
            m_volumnScale = 1.0f;
            m_bePause = false;

            m_audiSource.Stop();
        }

        public void Fadeout(float durationSeconds)
        {
            // Non-positive durations return without fading.
            if (durationSeconds <= 0.0f)
            {
                return;
            }

            StartCoroutine(FadeOutCoroutine(durationSeconds, true));
        }

        IEnumerator FadeOutCoroutine(float duration, bool autoDestroy)
        {
            // The first step waits one frame.
            yield return null;

            float timeElapsed = 0.0f;
            float initScale = 1.0f;
            while (true)
            {
                timeElapsed += Time.deltaTime;
                // Lerp clamps t to 1, so the scale reaches 0 once the elapsed time reaches the
                // duration. Example: duration 2 s, after 0.5 s t is 0.25 and the scale 0.75.
                // Time.deltaTime is scaled time, so a time scale of 0 holds the fade.
                float t = timeElapsed / duration;

                float newScale = Mathf.Lerp(initScale, 0.0f, t);
                m_volumnScale = newScale;
                UpdateUnitVolumn();

                if (newScale <= 0.0f)
                {
                    break;
                }

                yield return null;
            }

            // The unit stays in SoundPlayer's list; its Update removes it only if it was created
            // for auto-destroy.
            Stop();
            if (autoDestroy)
            {
                Stop();
            }
        }
    }
}
