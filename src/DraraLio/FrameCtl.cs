using UnityEngine;

namespace DraraLio
{
	/// <summary>
	/// Animated frame around one reel cell of a winning line. It is hidden as soon as Start runs.
	/// </summary>
	public class FrameCtl : MonoBehaviour
	{
		private SpriteAnimation m_animation;

		void Start()
		{
			m_animation = new SpriteAnimation(gameObject, 18);
			Show(false);
		}

		public void Show(bool beShow)
		{
			if (false == beShow)
				m_animation.Pause();

			gameObject.SetActive(beShow);
		}

		public void Play()
		{
			// A frame already playing is not restarted, so two lines over one cell keep one animation.
			if (m_animation.isPlaying)
				return;

			m_animation.SetBeginIndex(0);
			m_animation.Play(0, null);
		}
	}
}
