/*
 * Forwards NGUI clicks on m_btn to a callback that can be assigned, passing this handler itself so
 * one shared handler can tell buttons apart by reading m_iBtnID, m_szNameSuffix or m_txtOdds.
 */
using UnityEngine;

public class OK2_TargetedBtnHnd : MonoBehaviour
{
	public delegate void cbFunc (OK2_TargetedBtnHnd btnHnd);

	public	UIButton			m_btn;
	public	UILabel				m_txtOdds;
	public	int					m_iBtnID;
	public	string				m_szNameSuffix;

	public	cbFunc				m_cbOnBtnClick;

	void Awake ()
	{
		if ( m_btn == null )
		{
			Debug.LogError ("m_btn");
		}

		if ( m_txtOdds == null )
		{
			Debug.LogError ("m_txtOdds");
		}

		UIEventListener.Get (m_btn.gameObject).onClick = onBtnClick;
	}

	void Start ()
	{
		
	}

	void OnDisable ()
	{

	}

	public void init ()
	{

	}

	public void clear ()
	{

	}

	public void onBtnClick (GameObject button)
	{
		if ( m_cbOnBtnClick != null )
		{
			m_cbOnBtnClick (this);
		}
	}
}
