using UnityEngine;

/// <summary>
/// 特寫大魚: the dragon king drawn in front of the fish. It is placed where its line starts, shown
/// once the line's appear time is reached, and on its death it shakes for a while and then hands its
/// head to the callback.
/// </summary>
public class OK2_dragonHnd : MonoBehaviour
{
	public GameObject m_goDragon;

	private const float DEF_SHAKE_TIME = 2f;

	private bool m_bDieShowing;
	private OK2_AllFishMgr.cbFuncHead m_cbShakeOK;
	private OK2_winHeadHnd m_winHead;

	public bool isDieShowing
	{
		get { return m_bDieShowing; }
	}

	void Start()
	{
		enabled = false;
	}

	public void init()
	{
		clear();
	}

	public void clear()
	{
		CancelInvoke( "_onShakeOK" );
		m_bDieShowing = false;
		if( m_goDragon != null )
			m_goDragon.SetActive( false );
	}

	public void setRotation( Vector3 v3St, Vector3 v3Next )
	{
		Vector3 r = Vector3.zero;
		r.z = 270f - Mathf.Atan2( v3Next.y - v3St.y, -( v3Next.x - v3St.x ) ) * Mathf.Rad2Deg;
		transform.localEulerAngles = r;
	}

	public void setPosition( Vector3 pos )
	{
		pos.z = 0f;
		transform.localPosition = pos;
	}

	public void setShowByTime( float fAppear, float fNow )
	{
		if( m_goDragon != null && !m_bDieShowing )
			m_goDragon.SetActive( fNow >= fAppear );
	}

	public void showShakeDie( OK2_AllFishMgr.cbFuncHead cb, OK2_winHeadHnd winHead )
	{
		m_bDieShowing = true;
		m_cbShakeOK = cb;
		m_winHead = winHead;
		Invoke( "_onShakeOK", DEF_SHAKE_TIME );
	}

	void _onShakeOK()
	{
		m_bDieShowing = false;
		if( m_goDragon != null )
			m_goDragon.SetActive( false );
		if( m_cbShakeOK != null )
			m_cbShakeOK( m_winHead );
	}
}
