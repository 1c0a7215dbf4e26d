/*
 * Plays a frame-by-frame animation on a UISprite by swapping its spriteName through a name-sorted
 * list of its atlas's sprite names, optionally limited to names starting with a prefix. Play or
 * Resume registers _Update with Call.instance. Each call adds the elapsed milliseconds and
 * advances at most one frame once a full 1/fps interval has built up. A play count decides whether
 * the sequence loops forever or stops after a number of passes and then runs the finish callback.
 * Pause, a false m_active, or the GameObject going inactive makes _Update unregister itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeasonsGreetings
{
    class SGUISpriteAnimation{
		System.Action	        	m_finishCb;
		GoAdaptor	        		m_src;
        UISprite                    m_sprite;
		List<string>	            m_spriteNames=new List<string>();
		/// <summary>
		/// Seconds built up since the last frame change; what is left after a step carries into the
		/// next interval.
		/// </summary>
		float				        m_delta;
        int                         m_index;
        /// <summary>
        /// Passes still to play, set by Play; zero or less means loop forever.
        /// </summary>
        int                         m_playCounts;
        
        int                         m_fps=30;
        string                      m_prefix=string.Empty;

        bool                        m_snap=true;
        bool                        m_active=true;
        /// <summary>
        /// The UISprite must sit on src itself. The frame list is built once here from its atlas,
        /// and a null prefix takes every sprite in the atlas.
        /// </summary>
        public SGUISpriteAnimation(GameObject src,int fps=30,string preFix=null)
        {
            m_src = new GoAdaptor(src);
            m_sprite = m_src.gameObject.GetComponent<UISprite>();
            m_fps=fps;
            m_prefix=preFix;
		    RebuildSpriteList ();
        }

        public GoAdaptor goAdaptor{
            get{
                return m_src;
            }
        }

        public void Show(bool beShow)
        {
            m_src.gameObject.SetActive(beShow);
        }
        void    _Update(ICallItem item)
        {
            // A hidden GameObject ends playback and clears m_active, so isPlaying reports false
            // and Play or Resume is needed to restart.
            if(!m_src.gameObject.activeSelf)
            {
                Call.instance.Remove(_Update);
                m_active=false;
                return;
            }
            if (!m_active)
            {
                Call.instance.Remove(_Update);
                return;
            }

			// Needs at least two frames and a positive fps, so the 1/fps division below never runs
			// with zero.
			if (m_spriteNames.Count>1 && Application.isPlaying && m_fps > 0)
			{
				// passTime is in milliseconds. Example at 15 fps: rate is about 0.0667 s. With 16
				// ms per call, m_delta reaches 0.080 on the fifth call, the frame advances and
				// about 0.013 s carries over. Only one frame is stepped per call, even if m_delta
				// spans several intervals.
				m_delta += (float)item.passTime / 1000;
				float rate = 1f / m_fps;

				if (rate < m_delta)
				{
					m_delta = (rate > 0f) ? m_delta - rate : 0f;
					if (++m_index >= m_spriteNames.Count)
					{
                        // Wrapped past the last frame. Unlimited playback restarts at 0, while
                        // counted playback uses up one pass.
                        if (m_playCounts<=0)
                        {
                            m_index=0;
                        }
                        else
                        {
                            --m_playCounts;
                            if(m_playCounts>0)
                            {
                                m_index = 0;
                            }
                            else
                            {
                                // Last pass done: the sprite stays on the final frame, and the
                                // next _Update call sees m_active false and unregisters.
                                m_active=false;
                                if(m_finishCb!=null)
                                {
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

        public int frames{
			get { return m_spriteNames.Count; }
		}

        public int framesPerSecond{
			get { return m_fps; }
			set { m_fps = value; }
		}

		public string namePrefix{
			get { return m_prefix; }
			set{
				// Rebuilds only on a real change and leaves m_index as it is; Play rewinds it if
				// it now falls past the end of the new list.
				if (m_prefix != value)
				{
					m_prefix = value;
					RebuildSpriteList();
				}
			}
		}

		public bool isPlaying{
			get { return m_active; }
		}
        /// <summary>
        /// The list is sorted by name, so frame order follows sprite naming, not atlas order;
        /// without a sprite or atlas it stays empty.
        /// </summary>
        void RebuildSpriteList ()
		{
			m_spriteNames.Clear();

			bool filter = !string.IsNullOrEmpty(m_prefix);

			if (m_sprite != null && m_sprite.atlas != null)
			{
				
				List<UISpriteData> sprites = m_sprite.atlas.spriteList;
				
				for (int i = 0, imax = sprites.Count; i < imax; ++i)
				{
					UISpriteData sprite = sprites[i];

					if (!filter)
					{
						m_spriteNames.Add(sprite.name);
					}
					else if (string.IsNullOrEmpty(m_prefix) || sprite.name.StartsWith(m_prefix))
					{
						m_spriteNames.Add(sprite.name);
					}
				}
				m_spriteNames.Sort();
			}
		}

        /// <summary>
        /// counts 1 plays to the end once, then calls finishCb; counts 0 or less loops until paused
        /// or hidden. m_index is kept unless it is past the end, so a start frame set with
        /// SetBeginIndex is honoured.
        /// </summary>
        public void Play(int counts=1,System.Action finishCb=null)
        {
            m_playCounts = counts;
            m_finishCb=finishCb;
            m_active = true;
            if (m_index >= m_spriteNames.Count) m_index = 0;
            Call.instance.Remove(_Update);
            Call.instance.AddUpdate(_Update);
        }

        public void Resume()
        {
            m_active=true;
            Call.instance.Remove(_Update);
            Call.instance.AddUpdate(_Update);
        }

        public void Pause()
        {
            m_active=false;
            Call.instance.Remove(_Update);
        }

        /// <summary>
        /// Indexes at or past the end wrap by modulo, e.g. 10 with 8 frames gives 2. Shows that
        /// frame at once but does not register _Update, so Play or Resume must follow for it to
        /// animate.
        /// </summary>
        public void SetBeginIndex(int index=0)
        {
            if(m_spriteNames.Count>0 && index>=m_spriteNames.Count)
            {
                index%=m_spriteNames.Count;
            }
            m_active = true;
            m_index=index;
            if (m_sprite != null && m_spriteNames.Count>0)
            {
                m_sprite.spriteName =m_spriteNames[m_index];
                if (m_snap) m_sprite.MakePixelPerfect();
            }
        }

        public void SetRandomBeginIndex()
        {
            int index = UnityEngine.Random.Range(0, m_spriteNames.Count - 1);
            SetBeginIndex(index);
        }

        /// <summary>
        /// Replaces the frames with the caller's list and rewinds to the first; the shown sprite
        /// changes only at the next frame step.
        /// </summary>
        public void ResetAnimationFrames(List<string> frames)
        {
            m_spriteNames.Clear();
            m_spriteNames.AddRange(frames);
            m_index = 0;
        }
    }
}
