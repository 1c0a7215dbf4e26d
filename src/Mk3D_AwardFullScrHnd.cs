using UnityEngine;

/// <summary>
/// The full-screen prize word of a won battle: the word "AwardWord_" + prize grows in, stays for
/// DEF_SHOW_TIME, and the callback runs when it is gone.
/// </summary>
public class Mk3D_AwardFullScrHnd : MonoBehaviour
{
	public delegate void cbFunc();

	public GameObject			m_goAward;
	public UISprite				m_sptWord;
	public float				DEF_SHOW_TIME		= 2.5f;

	private readonly string		m_szWordName		= "AwardWord_";
	private readonly float		DEF_WORD_BIG_TIME	= 0.5f;
	private cbFunc				m_callback;

	void Awake()
	{
		if( m_goAward == null || m_sptWord == null )
			Debug.LogError( "請把全螢幕大獎的GameObject及字樣UISprite拖進來" );
	}

	void Start()
	{
		enabled = false;
		m_goAward.SetActive( false );
	}

	public void showAward( int prizeID, cbFunc callback = null )
	{
		m_callback				= callback;
		m_sptWord.spriteName	= m_szWordName + prizeID;
		m_goAward.SetActive( true );
		m_sptWord.transform.localScale = new Vector3( 0.1f, 0.1f, 1f );
		TweenScale.Begin( m_sptWord.gameObject, DEF_WORD_BIG_TIME, Vector3.one );
		Invoke( "_onShowOK", DEF_SHOW_TIME );
	}

	void _onShowOK()
	{
		m_goAward.SetActive( false );
		if( m_callback != null )
			m_callback();
	}
}
