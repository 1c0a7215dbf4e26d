using UnityEngine;

namespace DraraLio
{
	/// <summary>
	/// Frame that pops in over one reel cell while the bonus symbols are listened for: Play1 pops
	/// it on a hit, Play2 pulses it while the last reel runs, Play3 pops it again on success.
	/// </summary>
	public class ListenFrame : MonoBehaviour
	{
		private GoAdaptor m_src;
		private TweenLine m_tw = new TweenLine(true);

		private GoAdaptor src
		{
			get
			{
				if (m_src == null)
					m_src = new GoAdaptor(gameObject);
				return m_src;
			}
		}

		public void Show(bool beShow)
		{
			// Hiding also stops the tween.
			if (false == beShow)
				Stop();
			gameObject.SetActive(beShow);
		}

		/// <summary>
		/// Alpha from 0.3 to 1 over 100 ms, scale from 1.9 to 1 over 140 ms.
		/// </summary>
		public void Play1()
		{
			_Pop(1.9, 140);
		}

		/// <summary>
		/// Pulses between scale 1 and 1.15 every 600 ms until stopped.
		/// </summary>
		public void Play2()
		{
			m_tw.Reset();
			m_tw.PushTween(0, src, "alpha", 0.3, 1.0, 0, 120);
			m_tw.PushTween(0, src, "scale", 1.0, 1.15, 0, 300);
			m_tw.PushTween(0, src, "scale", 1.15, 1.0, 300, 600);
			m_tw.PushEnd();
			m_tw.Start(null, 0);
		}

		/// <summary>
		/// Ends the pulse with a larger pop, from scale 2.5.
		/// </summary>
		public void Play3()
		{
			_Pop(2.5, 160);
		}

		public void Stop()
		{
			m_tw.Stop();
		}

		private void _Pop(double fromScale, int time)
		{
			m_tw.Reset();
			m_tw.PushTween(0, src, "alpha", 0.3, 1.0, 0, 100);
			m_tw.PushTween(0, src, "scale", fromScale, 1.0, 0, time, null, new double[][] { new double[] { 0.8, 0.1 } });
			m_tw.PushEnd();
			m_tw.Start(null, 1);
		}
	}
}
