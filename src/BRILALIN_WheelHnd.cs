using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The two enemy reels shown while the lights run: StartSpin rolls both reels, StopSpin stops
/// them one after the other on the server's enemy slots, PlayFrameEffect lights the frame when
/// both show the same enemy (a battle).
/// </summary>
public class BRILALIN_WheelHnd : MonoBehaviour
{
	public delegate void cbFunc();

	public GameObject			m_goWheel;					// 整個轉輪
	public List<UISprite>		m_vecSptReel;				// 兩個轉輪的敵人圖
	public GameObject			m_goFrameEfft;				// 亮框特效
	public string				m_szEnemyName		= "Enemy_";
	public float				DEF_STOP_INTERVAL	= 0.5f;	// 兩個轉輪停下的間隔
	public float				DEF_FRAME_EFFT_TIME	= 1.0f;	// 亮框特效時間

	bool						m_bSpin;
	int							m_iFrame;
	List<sbyte>					m_vecEnemySlot;
	cbFunc						m_cbStop;
	cbFunc						m_cbFrame;

	void Awake()
	{
		if( m_goWheel == null || m_vecSptReel == null || m_vecSptReel.Count == 0 || m_goFrameEfft == null )
			Debug.LogError( "請把轉輪, 轉輪的敵人圖(依序)及亮框特效拖進來" );
		// Off until it spins; disabling in Start would undo a spin started before the first frame.
		enabled = false;
	}

	/// <summary>While spinning, the reels step through the four enemies every frame.</summary>
	void Update()
	{
		if( !m_bSpin )
			return;
		++m_iFrame;
		for( int i = 0; i < m_vecSptReel.Count; ++i )
			m_vecSptReel[i].spriteName = m_szEnemyName + ( ( m_iFrame + i ) % 4 + 1 );
	}

	public void init()
	{
		clear();
	}

	public void clear()
	{
		CancelInvoke();
		m_bSpin = false;
		enabled = false;
		m_goFrameEfft.SetActive( false );
		m_goWheel.SetActive( false );
	}

	public void StartSpin()
	{
		clear();
		m_goWheel.SetActive( true );
		m_bSpin = true;
		enabled = true;
	}

	public void StopSpin( List<sbyte> vecEnemySlot, cbFunc callback )
	{
		m_vecEnemySlot	= vecEnemySlot;
		m_cbStop		= callback;
		Invoke( "_onReelsStop", DEF_STOP_INTERVAL * m_vecSptReel.Count );
	}

	public void PlayFrameEffect( cbFunc callback )
	{
		m_cbFrame = callback;
		m_goFrameEfft.SetActive( true );
		Invoke( "_onFrameEfftOK", DEF_FRAME_EFFT_TIME );
	}

	public void fadeOut()
	{
		clear();
	}

	void _onReelsStop()
	{
		m_bSpin = false;
		enabled = false;
		for( int i = 0; i < m_vecSptReel.Count; ++i )
			m_vecSptReel[i].spriteName = m_szEnemyName + m_vecEnemySlot[i];
		if( m_cbStop != null )
			m_cbStop();
	}

	void _onFrameEfftOK()
	{
		m_goFrameEfft.SetActive( false );
		if( m_cbFrame != null )
			m_cbFrame();
	}
}
