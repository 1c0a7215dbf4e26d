using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The ring of 24 lights (瑪莉燈): StartSpin runs a light round the ring, flipping the baccarat
/// cards at each step; StopSpin lets it run on until it reaches the end light, then flips to the
/// baccarat result, flashes the end light and lights it as the result. An award spin (baccarat id
/// -1) hops between prize lights and keeps the lights already won lit.
/// </summary>
public class Mk3D_MerryLightHnd : MonoBehaviour
{
	public delegate void cbFunc();

	public List<Mk3D_LightHnd>	m_vecLightHnd;					// 全部瑪莉燈, 依序
	public float				m_fRunSpeed			= 0.05f;	// 每跳一燈的秒數
	public int					DEF_MIN_STOP_STEPS	= 12;		// 收到停止後至少再跳幾燈

	Mk3D_GlobalResource			GlobalResource;
	bool						m_bRun;
	bool						m_bStopping;
	bool						m_isAwardSpin;
	int							m_iNow;
	int							m_iStopIndex;
	int							m_iStopSteps;
	int							m_iBaccaratID;
	int							m_iFlashTurn;
	float						m_fWaitFlashTime;
	float						m_fTime;
	List<int>					m_vecKeep			= new List<int>();	// 獎項燈: 跳燈時不熄
	cbFunc						m_cbFlashEnd;
	cbFunc						m_cbFinish;

	void Awake()
	{
		if( m_vecLightHnd == null || m_vecLightHnd.Count == 0 )
			Debug.LogError( "請把瑪莉燈照(Mk3D_LightHnd)順序拖進陣列中" );
		// Off until StartSpin; Start then runs on the first spin and only takes the registry.
		enabled = false;
	}

	void Start()
	{
		GlobalResource	= Mk3D_GlobalResource.Instance;
	}

	void Update()
	{
		if( !m_bRun )
			return;
		m_fTime += Time.deltaTime;
		while( m_bRun && m_fTime >= m_fRunSpeed )
		{
			m_fTime -= m_fRunSpeed;
			_step();
		}
	}

	public void init()
	{
		for( int i = 0; i < m_vecLightHnd.Count; ++i )
			m_vecLightHnd[i].init();
		_stopRun();
	}

	public void clear()
	{
		for( int i = 0; i < m_vecLightHnd.Count; ++i )
			m_vecLightHnd[i].clear();
		_stopRun();
	}

	/// <summary>顯示預結果: the lights of the last round (1 in vecHit) are lit as results.</summary>
	public void showPreResult( List<sbyte> vecHit )
	{
		for( int i = 0; i < vecHit.Count && i < m_vecLightHnd.Count; ++i )
		{
			if( vecHit[i] == 1 )
				m_vecLightHnd[i].showIsResult();
		}
	}

	/// <summary>顯示結果: only the given light is lit, the others go dark.</summary>
	public void showResult( int index )
	{
		for( int i = 0; i < m_vecLightHnd.Count; ++i )
		{
			if( i == index )
				m_vecLightHnd[i].showIsResult();
			else
				m_vecLightHnd[i].init( false );
		}
	}

	public void StartSpin( int startIndex, bool isAward = false )
	{
		m_isAwardSpin	= isAward;
		m_bStopping		= false;
		if( !isAward )
		{
			m_vecKeep.Clear();
			for( int i = 0; i < m_vecLightHnd.Count; ++i )
				m_vecLightHnd[i].init( false );
		}
		else if( !m_vecKeep.Contains( startIndex ) )
		{
			m_vecKeep.Add( startIndex );
		}
		m_iNow			= startIndex;
		m_fTime			= 0;
		m_bRun			= true;
		enabled			= true;
	}

	/// <summary>
	/// baccaratID -1 means an award hop: no cards, no flash; the end light is lit 0.5 s after the
	/// ring reaches it. cbLightFinish runs when the ring stops, cbFlashEnd after the flash.
	/// </summary>
	public void StopSpin( int endIndex, int baccaratID, cbFunc cbFlashEnd, cbFunc cbLightFinish = null, int flashTurn = 4, float waitFlashTime = 0.5f )
	{
		m_iStopIndex		= endIndex;
		m_iBaccaratID		= baccaratID;
		m_cbFlashEnd		= cbFlashEnd;
		m_cbFinish			= cbLightFinish;
		m_iFlashTurn		= flashTurn;
		m_fWaitFlashTime	= waitFlashTime;
		m_iStopSteps		= 0;
		m_bStopping			= true;
		if( !m_bRun )
			StartSpin( m_iNow, m_isAwardSpin );
	}

	void _step()
	{
		if( !m_vecKeep.Contains( m_iNow ) )
			m_vecLightHnd[m_iNow].setLightLv( 1 );
		m_iNow = ( m_iNow + 1 ) % m_vecLightHnd.Count;
		m_vecLightHnd[m_iNow].setLightLv( 0 );
		if( !m_isAwardSpin )
			GlobalResource.BaccaratHnd.runUpdate();

		if( m_bStopping && ++m_iStopSteps >= ( m_isAwardSpin ? 1 : DEF_MIN_STOP_STEPS ) && m_iNow == m_iStopIndex )
			_onFinish();
	}

	void _onFinish()
	{
		_stopRun();
		m_vecKeep.Add( m_iStopIndex );
		Monkey3D_SoundMgr snd = GlobalResource.SndMgr;
		if( m_iBaccaratID != -1 )
		{
			snd.Play( snd.NOR_SE_LIGHT_STOP );
			GlobalResource.BaccaratHnd.stopUpdate( m_iBaccaratID );
			if( m_cbFinish != null )
				m_cbFinish();
			StartCoroutine( _waitToFlash() );
		}
		else
		{
			snd.Play( snd.NOR_SE_WIN_STOP );
			StartCoroutine( _waitToEnd() );
		}
	}

	void _stopRun()
	{
		m_bRun		= false;
		m_bStopping	= false;
		enabled		= false;
	}

	IEnumerator _waitToFlash()
	{
		yield return new WaitForSeconds( m_fWaitFlashTime );
		m_vecLightHnd[m_iStopIndex].showHit( m_iFlashTurn, onFlashEnd );
	}

	IEnumerator _waitToEnd()
	{
		yield return new WaitForSeconds( 0.5f );
		onFlashEnd();
	}

	public void onFlashEnd()
	{
		m_vecLightHnd[m_iStopIndex].showIsResult();
		if( m_cbFlashEnd != null )
			m_cbFlashEnd();
	}
}
