/*
 * Frame animations driven by per-tick callbacks from Call.instance. SpriteAnimation changes the
 * spriteName of a UISprite by stepping through a sorted list of atlas sprite names.
 * TextureAnimation and TextureAnimationEx change the mainTexture of a UITexture by stepping
 * through a texture array. Play, Resume and Pause add or remove the private _Update callback,
 * removing any earlier registration before adding. Each _Update adds the elapsed time to an
 * accumulator, advances one frame once more than 1/fps seconds have built up, and counts finished
 * passes down to a finish callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DraraLio
{
	/// <summary>
	/// Animates the UISprite on a GameObject through m_spriteNames. The list comes either from the
	/// sprite's atlas, filtered by a name prefix, or from ResetAnimationFrames.
	/// </summary>
	class SpriteAnimation
	{
		private UISprite m_sprite = null;
		private List<string> m_spriteNames = new List<string>();
		/// <summary>
		/// Wraps the GameObject; its activeSelf decides whether _Update keeps running.
		/// </summary>
		private GoAdaptor m_src = null;

		private Action m_finishCb;
		private bool m_snap = false;


		/// <summary>
		/// Seconds built up since the last frame change, already scaled by m_speedUp.
		/// </summary>
		private float m_delta = 0;

		private int m_fps = 30;
		private string m_prefix = string.Empty;
		private int m_index = 0;
		/// <summary>
		/// Passes left to play; zero or less means loop until paused or hidden.
		/// </summary>
		private int m_playCounts = 0;
        /// <summary>
        /// Starts true, but frames only advance after Play or Resume registers _Update.
        /// </summary>
        private bool m_active = true;
		private float m_speedUp = 1f;

		public SpriteAnimation(GameObject src, int fps = 30, string preFix = null)
		{
			m_src = new GoAdaptor(src);
			m_sprite = m_src.gameObject.GetComponent<UISprite>();
			m_fps = fps;
			// A null or empty prefix makes RebuildSpriteList take every sprite in the atlas.
			m_prefix = preFix;

			RebuildSpriteList();
		}
		public int curFrameIndex
		{
			get
			{
				return m_index;
			}
		}

		public string curFrameName
		{
			get
			{
				// Throws when the frame list is empty.
				return m_spriteNames[m_index];
			}
		}

		public GoAdaptor goAdaptor
        {
            get
            {
				return m_src;
            }
        }

		public void Show(bool beShow)
        {
			m_src.gameObject.SetActive(beShow);
        }
		public float speedUP
        {
            get
            {
				return m_speedUp;
            }
            set
            {
                m_speedUp = value;
            }
        }

		/// <summary>
		/// The first two checks unregister the callback on the tick after the object is
		/// deactivated, or after Pause or a finished run cleared m_active. Deactivation also clears
		/// m_active, so reactivating the object does not restart the animation until Resume or Play
		/// is called.
		/// </summary>
		private void _Update(ICallItem item)
		{
			if (!m_src.gameObject.activeSelf)
            {
				Call.instance.Remove(_Update);
				m_active = false;
				return;
			}
			if (!m_active)
			{
				Call.instance.Remove(_Update);
				return;
			}

			// A single frame has nothing to step through, and with an fps of zero or less the
			// frame step 1/fps would be infinite or negative, so these cases just idle.
			if (m_spriteNames.Count > 1 && Application.isPlaying && m_fps > 0)
			{
				// passTime is divided by 1000 to get seconds. Example: at 30 fps the step is about
				// 0.0333 s. With speedUp 2, a 20 ms tick adds 0.04 s, which passes the step,
				// advances one frame and leaves about 0.0067 s.
				m_delta += item.passTime * m_speedUp / 1000f;
				float delta = 1f / m_fps;

				// The test is strictly greater than, and at most one frame advances per tick. A
				// long stall leaves its surplus in m_delta, which is spent one frame per later
				// tick.
				if (delta < m_delta)
				{
					m_delta = (delta > 0.0f ? m_delta - delta : 0f);

					// Example with 4 frames and Play(2): the index runs 0 to 3, then wraps to 0
					// with one pass left. On the next wrap the count reaches 0, so the animation
					// stops on frame 3 and calls the finish callback.
					if (++m_index >= m_spriteNames.Count)
					{
						if (m_playCounts <= 0)
						{
							m_index = 0;
						}
						else
						{
							m_playCounts--;

							if (m_playCounts > 0)
							{
								m_index = 0;
							}
							else
							{
								// On finish the sprite stays on the last frame shown, and
								// m_index is clamped back to that frame.
								m_index = m_spriteNames.Count - 1;
								m_active = false;

								if (m_finishCb != null)
								{
									// m_active is already false when the callback runs, so a Play
									// call inside it sets the flag again and re-registers _Update.
									// The return skips the sprite write for this tick.
									m_finishCb();
								}

								return;
							}

						}
					}

						if(m_active)
						{
							m_sprite.spriteName = m_spriteNames[m_index];

							if (m_snap) m_sprite.MakePixelPerfect();
						}

				}
			}
		}

		public int frames
		{
			get
			{
				return m_spriteNames.Count;
			}
		}
		
		public int framesPerSecond
		{
			get
			{
				return m_fps;
			}
			set
			{
				m_fps = value;
			}
		}

		public string namePrefix
		{
			get
			{
				return m_prefix;
			}
			set
			{
				if (m_prefix != value)
				{
					m_prefix = value;
					// Only a changed prefix triggers the atlas rescan; m_index is left as it was.
					RebuildSpriteList();
				}
			}
		}

        public bool isPlaying
        {
            get
            {
                return m_active;
            }
        }

		/// <summary>
		/// Rebuilds m_spriteNames from the atlas, keeping names that start with a non-empty prefix
		/// or all names otherwise. The list stays empty when there is no sprite or atlas. Sorting
		/// uses the default string comparer, so frame numbers need zero padding: run_10 sorts
		/// before run_2, but run_02 sorts before run_10.
		/// </summary>
		private void RebuildSpriteList()
		{
			m_spriteNames.Clear();
			var valid = !string.IsNullOrEmpty(m_prefix);

			if (m_sprite != null && m_sprite.atlas != null)
			{
				List<UISpriteData> sprites = m_sprite.atlas.spriteList;

				for (int i = 0, imax = sprites.Count; i < imax; ++i)
				{
					UISpriteData sp = sprites[i];

					if (valid)
					{
						if (string.IsNullOrEmpty(m_prefix) || sp.name.StartsWith(m_prefix))
						{
							m_spriteNames.Add(sp.name);
						}
					}
					else
					{
						m_spriteNames.Add(sp.name);
					}
				}
				m_spriteNames.Sort();
			}
		}

		/// <summary>
		/// counts is the number of full passes before stopping; 0 or less loops. The index is not
		/// reset, so playback continues from the current frame.
		/// </summary>
		public void Play(int counts = 1, Action finishCb = null)
		{
			m_playCounts = counts;
			m_finishCb = finishCb;
			m_active = true;
			Call.instance.Remove(_Update);
			Call.instance.AddUpdate(_Update);
		}

		public void Resume()
		{
			m_active = true;
			Call.instance.Remove(_Update);
			Call.instance.AddUpdate(_Update);
		}
		public void Pause()
		{
			m_active = false;
			Call.instance.Remove(_Update);
		}
		/// <summary>
		/// An index past the end wraps by modulo, so 9 with 4 frames gives 1. The frame is shown at
		/// once without waiting for _Update.
		/// </summary>
		public void SetBeginIndex(int index = 0)
		{
			if (m_spriteNames.Count > 0 && index >= m_spriteNames.Count)
				index %= m_spriteNames.Count;

			m_index = index;

			if(m_sprite != null && m_spriteNames.Count > 0)
            {
				m_sprite.spriteName = m_spriteNames[m_index];
				if (m_snap)  m_sprite.MakePixelPerfect();
			}
		}

		public void SetRandomBeginIndex()
		{
			// The integer overload of Random.Range excludes its upper bound, so this picks from 0
			// to Count - 2. With one frame it returns 0.
			int randomIndex = UnityEngine.Random.Range(0, m_spriteNames.Count - 1);
			SetBeginIndex(randomIndex);
		}

		/// <summary>
		/// Replaces the atlas-based list. These names are not sorted or checked against the atlas,
		/// and the sprite does not change until the next frame change or SetBeginIndex.
		/// </summary>
		public void ResetAnimationFrames(string[] frames)
        {
			m_spriteNames.Clear();
			m_spriteNames.AddRange(frames);
			m_index = 0;
		}

		public void ResetAnimationFrames(List<string> frames)
		{
			m_spriteNames.Clear();
			m_spriteNames.AddRange(frames);
			m_index = 0;
		}
	}
    /// <summary>
    /// Uses the same timing as SpriteAnimation over a fixed Texture array on a UITexture.
    /// Visibility comes from the m_beShow flag rather than the GameObject, and there is no speed
    /// factor.
    /// </summary>
    class TextureAnimation
    {
        private UITexture m_src;
        private Texture[] m_textures;
        private Action m_finishCb;
        private int m_index = 0;
        private int m_playCounts = 0;
        /// <summary>
        /// Starts false, so until Show(true) is called, _Update unregisters itself on its first
        /// tick.
        /// </summary>
        private bool m_beShow = false;
        private double m_delta = 0;
        private int m_fps = 30;
        private bool m_active = true;

        public TextureAnimation(UITexture src, Texture[] textures, int fps = 30)
        {
            m_src = src;
            m_textures = textures;
            m_fps = fps;

            // Shows the first texture at once; an empty array throws here.
            m_src.mainTexture = textures[0];
        }

        public void Show(bool beShow)
        {
            m_beShow = beShow;
        }

        private void _Update(ICallItem item)
        {
            if (!m_beShow)
            {
                Call.instance.Remove(_Update);
                m_active = false;
                return;
            }

            if (!m_active)
            {
                Call.instance.Remove(_Update);
                return;
            }
            
            if (m_textures.Length > 1 && Application.isPlaying && m_fps > 0)
            {
                m_delta += item.passTime / 1000.0f;
                float delta = 1.0f / m_fps;
                
                if (delta < m_delta)
                {
                    m_delta = (delta > 0.0f ? m_delta - delta : 0.0f);

                    if (++m_index >= m_textures.Length )
                    {
                        if(m_playCounts <= 0)
                        {
                            // With counts of zero or less, this class holds on the last texture
                            // after one pass instead of looping, and _Update keeps being called.
                            m_index = m_textures.Length - 1;
                        }
                        else
                        {
                            m_playCounts--;

                            if (m_playCounts > 0)
                            {
                                m_index = 0;
                            }
                            else
                            {
                                // m_index is left at Length here rather than clamped to the last
                                // frame. The return skips _Show, so the last texture shown stays
                                // on screen.
                                m_active = false;

                                if(m_finishCb != null)
                                {
                                    m_finishCb();
                                }

                                return;
                            }
                            
                        }
                    }

					if(m_active)
					{
						_Show();
					}

                }
            }
        }
        
        public int frames
        {
            get
            {
                return m_textures.Length;
            }
        }

        public int framesPerSecond
        {
            get
            {
                return m_fps;
            }
            set
            {
                m_fps = value;
            }
        }

        public Texture[] textures
        {
            get
            {
                return m_textures;
            }
            set
            {
                m_textures = value;
                // The new array is not shown until the next frame change or SetBeginIndex.
                m_index = 0;
            }
        }


        public bool isPlaying
        {
            get
            {
                return m_active;
            }
        }

        public void Play(int counts = 1, Action finishCb = null)
        {
            m_playCounts = counts;
            m_finishCb = finishCb;
            m_active = true;
            Call.instance.Remove(_Update);
            Call.instance.AddUpdate(_Update);
        }

        public void Resume()
        {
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
            if (m_textures.Length > 0 && index >= m_textures.Length)
                index %= m_textures.Length;
            // Sets m_active but does not register _Update, so frames only advance after Play or
            // Resume.
            m_active = true;
            m_index = index;

            _Show();
        }

        private void _Show()
        {
            m_src.mainTexture = m_textures[m_index];
        }

        public void SetRandomBeginIndex()
        {
            int randomIndex = UnityEngine.Random.Range(0, m_textures.Length - 1);
            SetBeginIndex(randomIndex);
        }
    }

    /// <summary>
    /// MonoBehaviour version whose textures and fps are set in the Inspector. It watches its own
    /// GameObject's activeSelf, can call a per-frame callback, and switches the preload objects on
    /// and off in OnEnable and OnDisable.
    /// </summary>
    class TextureAnimationEx : MonoBehaviour
    {
        [SerializeField]
        private Texture[] m_textures;
        [SerializeField]
        private int m_fps = 18;
        [SerializeField]
        private bool m_beSortTextureIds = true;

        private UITexture m_src;
        private Action m_finishCb;

        private int m_index = 0;
        private int m_playCounts = 0;
        private bool m_active = true;

        private double m_delta = 0;
        /// <summary>
        /// Called after each frame change that _Update shows; it is not called on the wrap that
        /// ends playback or from SetBeginIndex.
        /// </summary>
        private Action m_frameChangeCb;

        private List<GameObject> m_preLoads = new List<GameObject>();
        /// <summary>
        /// Makes OnEnable run _PreLoadAllTextures only once in the component's lifetime.
        /// </summary>
        private bool m_beTextureDirty = true;

        private void Start()
        {
            throw new Exception("error");
        }
        private void _Update(ICallItem item)
        {
            if (!gameObject.activeSelf)
            {
                Call.instance.Remove(_Update);
                m_active = false;
                return;
            }

            if (!m_active)
            {
                Call.instance.Remove(_Update);
                return;
            }

            if (m_textures.Length > 1 && Application.isPlaying && m_fps > 0)
            {
                m_delta += item.passTime / 1000.0f;
                double delta = 1.0f / m_fps;

                if (delta < m_delta)
                {
                    m_delta = (delta > 0.0f ? m_delta - delta : 0);

                    if (++m_index >= m_textures.Length)
                    {
                        // With counts of zero or less this loops back to the first texture, as
                        // SpriteAnimation does.
                        if (m_playCounts <= 0)
                        {
                            m_index = 0;
                        }
                        else
                        {
                            m_playCounts--;

                            if (m_playCounts > 0)
                            {
                                m_index = 0;
                            }
                            else
                            {
                                m_index = m_textures.Length - 1;
                                m_active = false;

                                if (m_finishCb != null)
                                {
                                    m_finishCb();
                                }

                                return;
                            }

                        }
                    }

                    if (m_active)
                    {
                        _Show();

                        if(m_frameChangeCb != null)
                        {
                            m_frameChangeCb();
                        }
                    }

                }
            }
        }

        public int curFrameIndex
        {
            get
            {
                return m_index;
            }
        }

        public string curFrameName
        {
            get
            {
                return m_textures[m_index].name;
            }
        }

        public int frames
        {
            get
            {
                return m_textures.Length;
            }
        }

        public int framesPerSecond
        {
            get
            {
                return m_fps;
            }
            set
            {
                m_fps = value;
            }
        }

        public Texture[] textures
        {
            get
            {
                return m_textures;
            }
            set
            {
                m_textures = value;
                m_index = 0;
            }
        }


        public bool isPlaying
        {
            get
            {
                // Also false while the GameObject is inactive, even before _Update has noticed and
                // cleared m_active.
                return m_active && gameObject.activeSelf;
            }
        }

        public void Show(bool beShow)
        {
            m_src.gameObject.SetActive(beShow);
        }

        public void Play(int counts = 1, Action finishCb = null , Action frameChangeCb = null)
        {
            m_playCounts = counts;
            m_finishCb = finishCb;
            m_active = true;
            Call.instance.Remove(_Update);
            Call.instance.AddUpdate(_Update);
            // A null argument clears any callback left from an earlier Play.
            m_frameChangeCb = frameChangeCb;
        }

        public void Resume()
        {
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
            if (m_textures.Length > 0 && index >= m_textures.Length)
                index %= m_textures.Length;

            m_index = index;

            _Show();
        }

        private void _Show()
        {
            m_src.mainTexture = m_textures[m_index];
        }

        /// <summary>
        /// Does nothing while m_src is unset. Otherwise the preload step runs at most once, and its
        /// objects are reactivated on every enable.
        /// </summary>
        public void OnEnable()
        {
            if (m_src == null || m_src.gameObject == null)
                return;

            if (m_beTextureDirty)
            {
                m_beTextureDirty = false;
                _PreLoadAllTextures();
            }

            foreach (var item in m_preLoads)
            {
                item.SetActive(true);
            }
        }
        public void OnDisable()
        {
            foreach (var item in m_preLoads)
            {
                // Skips destroyed objects, which Unity's overloaded equality treats as null.
                if (item != null)
                {
                    item.SetActive(false);
                }
            }
        }

        private void _PreLoadAllTextures()
        {
        }

        public void SetRandomBeginIndex()
        {
            int randomIndex = UnityEngine.Random.Range(0, m_textures.Length - 1);
            SetBeginIndex(randomIndex);
        }
    }
}
