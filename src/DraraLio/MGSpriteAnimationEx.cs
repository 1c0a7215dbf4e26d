/*
 * Play registers _Update with Call; each update adds the time passed and, once more than one frame
 * period has gathered, steps one frame, writes its name to the sprite and runs the frame-change
 * callback. A play count of zero or less loops the frames forever, while a positive count stops on
 * the last frame after that many passes, unregisters the update and runs the finish callback.
 * Pause, or the object going inactive, ends the updates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DraraLio
{
    /// <summary>
    /// Sprite-frame animation placed on a UISprite in the scene: the frame names are set in the
    /// inspector or by ResetAnimationFrames, and a Call update steps them at framesPerSecond. Init
    /// must run before use; it picks up the UISprite on the same object.
    /// </summary>
    class MGSpriteAnimationEx : MonoBehaviour
    {
        [SerializeField]
        private string[] m_frameNames = new string[0];
        [SerializeField]
        private int m_fps = 18;

        private UISprite m_src;
        private Action m_finishCb;
        private Action m_frameChangeCb;

        private int m_index = 0;
        private int m_playCounts = 0;
        private bool m_active = false;
        private double m_delta = 0;

        public void Init()
        {
            m_src = GetComponent<UISprite>();
            m_index = 0;
            m_delta = 0;
        }

        private void _Update(ICallItem item)
        {
            // A paused animation or an inactive object unregisters itself here, so isPlaying reads
            // false until Play is called again.
            if (!gameObject.activeSelf || !m_active)
            {
                Call.instance.Remove(_Update);
                m_active = false;
                return;
            }

            // With fewer than two frames or a rate of zero or less nothing steps, yet the update
            // stays registered.
            if (m_frameNames.Length > 1 && m_fps > 0)
            {
                // passTime is in milliseconds; at 18 fps a frame lasts about 0.0556 s, so a 100 ms
                // update steps one frame and carries about 0.044 s forward.
                m_delta += item.passTime / 1000.0f;
                double delta = 1.0f / m_fps;

                if (delta < m_delta)
                {
                    // Only the excess is kept, and at most one frame is stepped per update even
                    // when several periods have passed.
                    m_delta = m_delta - delta;

                    if (++m_index >= m_frameNames.Length)
                    {
                        // A count of zero or less loops forever.
                        if (m_playCounts <= 0)
                        {
                            m_index = 0;
                        }
                        else
                        {
                            // Example: Play(2) on three frames: the first wrap leaves 1 and
                            // restarts at 0, the second wrap reaches 0 and stops on frame 2.
                            m_playCounts--;

                            if (m_playCounts > 0)
                            {
                                m_index = 0;
                            }
                            else
                            {
                                // On finish the index stays on the last frame.
                                m_index = m_frameNames.Length - 1;
                                m_active = false;
                                Call.instance.Remove(_Update);

                                // The state is cleared before the callback runs.
                                if (m_finishCb != null)
                                {
                                    m_finishCb();
                                }
                                return;
                            }
                        }
                    }

                    _Show();
                    if (m_frameChangeCb != null)
                    {
                        m_frameChangeCb();
                    }
                }
            }
        }

        public string curFrameName
        {
            // Needs at least one frame.
            get { return m_frameNames[m_index]; }
        }

        public string[] frameNames
        {
            get { return m_frameNames; }
        }

        public int frames
        {
            get { return m_frameNames.Length; }
        }

        public int framesPerSecond
        {
            get { return m_fps; }
            set { m_fps = value; }
        }

        public bool isPlaying
        {
            get { return m_active && gameObject.activeSelf; }
        }

        public void Show(bool beShow)
        {
            gameObject.SetActive(beShow);
        }

        /// <summary>
        /// The index is not reset, so playing resumes from the current frame; removing first keeps
        /// a repeated Play from registering the update twice.
        /// </summary>
        public void Play(int counts = 1, Action finishCb = null, Action frameChangeCb = null)
        {
            m_playCounts = counts;
            m_finishCb = finishCb;
            m_frameChangeCb = frameChangeCb;
            m_active = true;
            Call.instance.Remove(_Update);
            Call.instance.AddUpdate(_Update);
        }

        public void Pause()
        {
            m_active = false;
            Call.instance.Remove(_Update);
        }

        public void SetBeginIndex(int index = 0)
        {
            // An index past the end wraps, e.g. 7 on five frames gives 2, and _Show draws it at
            // once.
            if (m_frameNames.Length > 0 && index >= m_frameNames.Length)
                index %= m_frameNames.Length;
            m_index = index;
            _Show();
        }

        /// <summary>
        /// Replacing the frames starts them from the first; the shown sprite changes on the next
        /// step or SetBeginIndex.
        /// </summary>
        public void ResetAnimationFrames(string[] frames)
        {
            m_frameNames = frames;
            m_index = 0;
        }

        private void _Show()
        {
            // Before Init m_src is null and nothing is drawn.
            if (m_src != null && m_frameNames.Length > 0)
            {
                m_src.spriteName = m_frameNames[m_index];
            }
        }
    }
}
