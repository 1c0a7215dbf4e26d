using UnityEngine;

/// <summary>
/// The bonus number of a won battle against the god: showRandomNum rolls random figures on the
/// label until showBonus stops it on the bonus value.
/// </summary>
public class BRILALIN_BonusNumHnd : MonoBehaviour
{
	public GameObject			m_goBonus;
	public UILabel				m_txtNum;

	int							m_iBonus;
	System.Random				m_random;

	void Awake()
	{
		if( m_goBonus == null || m_txtNum == null )
			Debug.LogError( "請把彩金的GameObject及UILabel拖進來" );
		// Off until used; disabling in Start would undo a show started before its first frame.
		enabled = false;
	}

	void Update()
	{
		m_txtNum.text = m_random.Next( 1, 100000 ).ToString();
	}

	public void init()
	{
		fadeOut();
	}

	public void clear()
	{
		fadeOut();
	}

	public void showRandomNum( int iBonus, int iRandomSeed )
	{
		m_iBonus	= iBonus;
		m_random	= new System.Random( iRandomSeed );
		m_goBonus.SetActive( true );
		enabled		= true;
	}

	public void showBonus()
	{
		enabled			= false;
		m_txtNum.text	= m_iBonus.ToString();
	}

	public void fadeOut()
	{
		enabled = false;
		m_goBonus.SetActive( false );
	}
}
