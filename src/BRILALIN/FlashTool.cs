/***********************************************
 * 這個Script原先是用來做閃電效果
 * 也可以當做淡入淡出 (Fade-In,Fade-Out)
************************************************/
using BRILALIN;
using UnityEngine;

namespace BRILALIN
{
	/// <summary>
	/// Drives a UISprite's alpha from m_Curve after Play, repeating the curve until Stop or the
	/// optional stop time ends playback.
	/// </summary>
	public class FlashTool : ControlToolBase {

		private UISprite m_UISprite;
		private float 	 m_CountTime;
		private bool	 m_bPlay;

		public AnimationCurve m_Curve;
		private bool		 m_bLoop = true;
		/// <summary>
		/// -1 means no time limit; SetStopTime replaces it with a duration in seconds, counted from
		/// Play.
		/// </summary>
		private float		 m_StopTime = -1.0f;
		private float 		 m_StopCountTime;
		private bool		 m_bStopRequested;
		// Use this for initialization
		public override void Play()
		{
			m_CountTime = 0;
			m_StopCountTime = 0;
			m_bStopRequested = false;
			m_bPlay = true;
		}

		public override bool IsPlay()
		{
			return (m_bPlay);
		}

		public override void Stop()
		{
			// A stop request makes the next Update end playback and clear alpha.
			m_bStopRequested = true;
		}

		public void SetStopTime(float fTime)
		{
			m_bLoop = true;
			m_StopTime = fTime;
		}
		void Start () {
			m_UISprite = this.GetComponent<UISprite>();
		}
		
		// Update is called once per frame
		void Update () {
			if (m_bPlay == false)
				return;
			
			if (m_UISprite != null)
			{
				m_CountTime += Time.deltaTime;

				float fTempAlphaValue = m_Curve.Evaluate (m_CountTime);

				if (fTempAlphaValue > 0)
				{
					m_UISprite.alpha = fTempAlphaValue;

				}
				else
				{
					m_UISprite.alpha = 0;
					m_CountTime = 0;

					// m_bLoop is only ever set to true, so a curve that falls to zero or below
					// starts over from time 0 instead of ending playback.
					m_bPlay = m_bLoop;
				}
			}
			// The stop timer only advances on frames where playback runs. For example, after
			// SetStopTime(2) the flash ends on the first frame more than 2 s after Play, even in
			// the middle of a curve.
			if (m_bStopRequested || m_StopTime != -1)
			{
				m_StopCountTime += Time.deltaTime;
				if (m_bStopRequested || m_StopCountTime > m_StopTime)
				{
					m_bStopRequested = false;
					m_CountTime = 0;
					m_StopCountTime = 0;
					if (m_UISprite != null)
					{
						m_UISprite.alpha = 0;
					}
					m_bPlay = false;
				}
			}
		}
	}
}
