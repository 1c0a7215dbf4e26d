using System;
using System.Collections;
using UnityEngine;

namespace DraraLio
{
	/// <summary>
	/// The "you win" board: Play rolls the win up from 0 and then calls back. Play only starts from
	/// READY (Ready() returns there), so one board runs per spin.
	/// </summary>
	public class YouWin : MonoBehaviour
	{
		const int STATE_READY = 0;
		const int STATE_PLAYING = 1;
		const int STATE_END = 2;

		/// <summary>
		/// A win of this many total bets or more is a big win, with its own sound.
		/// </summary>
		const float BIG_WIN_RATIO = 10f;

		[SerializeField] GameObject m_you;
		[SerializeField] GameObject m_win;
		[SerializeField] UILabel m_winNumber;

		private int m_state;
		private TweenLine m_tw = new TweenLine(true);
		private double m_winCountdown;

		public double winCountdown
		{
			get { return m_winCountdown; }
			set
			{
				m_winCountdown = value;
				m_winNumber.text = ((int)m_winCountdown).ToString();
			}
		}

		public void Ready()
		{
			m_tw.Stop();
			m_state = STATE_READY;
			m_you.SetActive(false);
			m_win.SetActive(false);
			m_winNumber.gameObject.SetActive(false);
		}

		/// <summary>
		/// ratio is the win in total bets. With no win the board shows only when forced (after a
		/// bonus), and showFinish runs at once otherwise.
		/// </summary>
		public void Play(float ratio, int win, Action showFinish, bool beForceShow)
		{
			if (m_state != STATE_READY)
				return;

			m_state = STATE_PLAYING;
			if (win <= 0 && !beForceShow)
			{
				m_state = STATE_END;
				if (showFinish != null)
					showFinish();
				return;
			}
			psJob.AddJob(_Play(ratio, win, showFinish), true);
		}

		private IEnumerator _Play(float ratio, int win, Action showFinish)
		{
			m_you.SetActive(true);
			m_win.SetActive(true);
			m_winNumber.gameObject.SetActive(true);
			SoundPlayer.Play(ratio >= BIG_WIN_RATIO ? Sound.instance.SD_12WINb_01 : Sound.instance.SD_10WINs_01);

			winCountdown = 0;
			m_tw.Reset();
			m_tw.PushTween(0, this, "winCountdown", 0, win, 0, Utility.GetCountDownTime(0, win));
			m_tw.PushEnd();
			m_tw.Start(null, 1);
			yield return Utility.PlayCountdownSound(m_tw, Sound.instance.SD_01Coin_01, Sound.instance.SD_04GetF_01, 100, () => m_winCountdown);
			winCountdown = win;

			m_state = STATE_END;
			if (showFinish != null)
				showFinish();
		}
	}
}
