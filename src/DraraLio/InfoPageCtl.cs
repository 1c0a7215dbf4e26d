using UnityEngine;

namespace DraraLio
{
	/// <summary>
	/// The info page (pay table and jackpot values): it slides in from 150 units left while fading
	/// in. It needs a GameObject named "InfoPage" in the scene.
	/// </summary>
	public class InfoPageCtl
	{
		private GoAdaptor m_src;
		private float m_originalX;
		private TweenLine m_tw = new TweenLine(true);

		public InfoPageCtl()
		{
			m_src = new GoAdaptor(GameObject.Find("InfoPage"));
			// Every show starts from the same place, even after an interrupted slide.
			m_originalX = m_src.x;
			PlayHide();
		}

		public bool isActive
		{
			get { return m_src.gameObject.activeSelf; }
		}

		public void PlayShow(System.Action finishCb)
		{
			m_src.gameObject.SetActive(true);
			m_tw.Reset();
			m_src.x = m_originalX;
			m_tw.PushTween(0, m_src, "x", m_originalX - 150.0f, m_originalX, 0, 200, null, new double[][] { new double[] { 0.75, 0.29 }, new double[] { 0.9, 0.08 } });
			m_tw.PushTween(0, m_src, "alpha", 0.3, 1.0, 0, 200);
			m_tw.PushEnd();
			m_tw.Start(finishCb, 1);
			SoundPlayer.Play(Sound.instance.SD_05Select_01);
		}

		/// <summary>
		/// Hiding stops the slide, so a pending show callback never runs.
		/// </summary>
		public void PlayHide()
		{
			m_tw.Stop();
			m_src.gameObject.SetActive(false);
		}
	}
}
