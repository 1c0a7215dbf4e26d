using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The dragon's prize: one ball per extra prize light is shot at the ring, one after the other;
/// cbEfft runs when the balls have landed (so the lights can be lit), cbBall when the show ends.
/// </summary>
public class Mk3D_AwardShootMgr : MonoBehaviour
{
	public delegate void cbFunc();

	public List<GameObject>		m_vecGoBall;				// 射出的球
	public float				DEF_SHOOT_TIME		= 0.6f;	// 每顆球的時間
	public float				DEF_END_DELAY		= 1.0f;

	cbFunc						m_cbBallMoveOK;
	cbFunc						m_cbLightEfftOK;
	int							m_iBallCount;

	void Awake()
	{
		if( m_vecGoBall == null || m_vecGoBall.Count == 0 )
			Debug.LogError( "請把射出的球依序拖進來" );
	}

	void Start()
	{
		enabled = false;
		_hideBalls();
	}

	public void showHitBallAward( List<iG04_PrizeItem> vecItem, cbFunc cbBall = null, cbFunc cbEfft = null )
	{
		m_cbBallMoveOK		= cbBall;
		m_cbLightEfftOK		= cbEfft;
		m_iBallCount		= System.Math.Min( vecItem.Count, m_vecGoBall.Count );
		for( int i = 0; i < m_iBallCount; ++i )
			m_vecGoBall[i].SetActive( true );
		Invoke( "_onShootBallOK", DEF_SHOOT_TIME * System.Math.Max( 1, m_iBallCount ) );
	}

	void _onShootBallOK()
	{
		_hideBalls();
		if( m_cbLightEfftOK != null )
			m_cbLightEfftOK();
		Invoke( "_onShowOK", DEF_END_DELAY );
	}

	void _onShowOK()
	{
		if( m_cbBallMoveOK != null )
			m_cbBallMoveOK();
	}

	void _hideBalls()
	{
		for( int i = 0; i < m_vecGoBall.Count; ++i )
			m_vecGoBall[i].SetActive( false );
	}
}
