using UnityEngine;

/// <summary>
/// The score a caught fish shows where it died, in cents; it drifts to the catching fort's side and
/// is taken back by OK2_winShowCtrl after its show time, or when the fish clears it.
/// </summary>
public class OK2_winScoreHnd : MonoBehaviour
{
	public UILabel m_txtScore;

	private OK2_winShowCtrl m_owner;
	private int m_iScore;

	public int Score
	{
		get { return m_iScore; }
	}

	public void show( OK2_winShowCtrl owner, Vector3 pos, int score, bool isMyFort )
	{
		m_owner = owner;
		m_iScore = score;
		transform.localPosition = pos;
		if( m_txtScore != null )
			m_txtScore.text = iG_RatioCtrl.Instance.CreditToCent( score ) + string.Empty;
		CancelInvoke( "clear" );
		Invoke( "clear", OK2_winShowCtrl.DEF_SCORE_SHOW_TIME );
	}

	public void clear()
	{
		CancelInvoke( "clear" );
		if( m_owner != null )
		{
			OK2_winShowCtrl owner = m_owner;
			m_owner = null;
			owner.toPool( this );
		}
	}
}
