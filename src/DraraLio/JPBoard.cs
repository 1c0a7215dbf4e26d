using UnityEngine;

namespace DraraLio
{
	/// <summary>
	/// One jackpot board above the reels: the value the jackpot would pay at the current bet, and
	/// the effect lit while that jackpot is being won.
	/// </summary>
	public class JPBoard : MonoBehaviour
	{
		[SerializeField] UILabel m_value;
		[SerializeField] GameObject m_effect;

		public void SetJPValue(int value)
		{
			m_value.text = value.ToString();
		}

		public string curLabelText
		{
			get { return m_value.text; }
		}

		public void ShowDefaultState()
		{
			m_effect.SetActive(false);
		}

		public void PlayEffect()
		{
			m_effect.SetActive(true);
		}
	}
}
