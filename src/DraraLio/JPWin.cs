using System.Collections;
using UnityEngine;

namespace DraraLio
{
	/// <summary>
	/// The jackpot win screen of one jackpot: Play shows its title and rolls the win up, Take rolls
	/// it back down as it goes to the balance and hides the screen.
	/// </summary>
	public class JPWin : MonoBehaviour
	{
		[SerializeField] GameObject m_title;
		[SerializeField] UILabel m_winNumber;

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

		public void HideAll()
		{
			m_tw.Stop();
			m_title.SetActive(false);
			m_winNumber.gameObject.SetActive(false);
		}

		public IEnumerator Play(int win)
		{
			gameObject.SetActive(true);
			m_title.SetActive(true);
			m_winNumber.gameObject.SetActive(true);
			SoundPlayer.Play(Sound.instance.SD_14WINj_01, true);
			yield return _Roll(0, win);
		}

		public IEnumerator Take(int win)
		{
			yield return _Roll(win, 0);
			SoundPlayer.StopMusic();
			HideAll();
		}

		private IEnumerator _Roll(int from, int to)
		{
			winCountdown = from;
			m_tw.Reset();
			m_tw.PushTween(0, this, "winCountdown", from, to, 0, Utility.GetCountDownTime(from, to));
			m_tw.PushEnd();
			m_tw.Start(null, 1);
			yield return Utility.PlayCountdownSound(m_tw, Sound.instance.SD_01Coin_01, Sound.instance.SD_04GetF_01, 100, () => m_winCountdown);
		}
	}
}
