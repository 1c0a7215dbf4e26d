/*
 * Runs the ring through a BRILALIN_RunLightMgr that is ticked from Update, and Update is enabled
 * only from StartSpin until the manager's finish callback. Callers pass positions in the
 * 24-position order, and getRealLightIndex turns them into list indices that skip the two special
 * lamps. StopSpin primes a rotating card id, so each slowdown step shows the next card and the
 * last step shows the result. After the stop, a coroutine waits, flashes the stop lamp, then shows
 * it as the result and runs m_cbFlashEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives the whole ring through BRILALIN_RunLightMgr and syncs the card display with each lamp step.
/// </summary>
public class BRILALIN_MerryLightHnd : MonoBehaviour
{
	#region Delegate functions
	public delegate void cbFunc();
	#endregion

	#region Variable
	/// <summary>
	/// 全部瑪莉燈
	/// </summary>
	public List<BRILALIN_LightHnd> m_vecLightHnd;
	
	public List<float> m_vecfStartSpeed;
	public List<float> m_vecfEndSpeed;
	public List<float> m_vecfAwardStSpeed;
	public List<float> m_vecfAwardEdSpeed;
	public float m_fRunSpeed;
	
	/// <summary>
	/// 全域資料
	/// </summary>
	BRILALIN_GlobalResource GlobalResource;
	
	/// <summary>
	/// 全域bacc資料
	/// </summary>
	BRILALIN_BaccaratHnd m_BaccaratHnd;
	BRILALIN_RunLightMgr m_runLightMgr;
	
	bool m_isAwardSpin;

	/// <summary>
	/// 記錄最後要停在第幾顆燈上
	/// </summary>
	int m_iStopIndex;

	/// <summary>
	/// 紀錄最後的結果
	/// </summary>
	int m_iBaccaratID;
	
	/// <summary>
	/// 最後要跳幾次
	/// </summary>
	int m_iFlashTurn;
	
	/// <summary>
	/// 停在最後一顆燈時要等多久再開始跳燈
	/// </summary>
	float m_fWaitFlashTime;

	#region flag
	/// <summary>
	/// 全部都停好時要執行
	/// </summary>
	public cbFunc m_cbFinish;

	public cbFunc m_cbFlashEnd;
	#endregion

	#region Constant
	/// <summary>
	/// 南天門
	/// </summary>
	public readonly int DEF_DOOR_INDEX = 3;

	/// <summary>
	/// 水濂洞
	/// </summary>
	public readonly int DEF_CAVE_INDEX = 16;
	#endregion
	#endregion
	
	#region MonoBehaviour functions
	void Awake()
	{
		if( m_vecLightHnd.Count == 0 )
		{
			Debug.LogError( "請把瑪莉燈照(BRILALIN_LightHnd)順序拖進陣列中" );
		}

		if( m_runLightMgr == null )
		{
			// The tail is 10 lamps long. Start and loop steps both refresh the cards through
			// onRunning, and each slowdown step goes to onStopping.
			m_runLightMgr = new BRILALIN_RunLightMgr( m_vecLightHnd , 10 , 1 );
			m_runLightMgr.m_fRunSpeed = m_fRunSpeed;
			m_runLightMgr.m_cbPreStart = onRunning;
			m_runLightMgr.m_cbPreLoop = onRunning;
			m_runLightMgr.m_cbPreStop = onStopping;
			m_runLightMgr.m_cbFinish = onFinish;
		}
	}
	
	void Start ()
	{
		GlobalResource = BRILALIN_GlobalResource.Instance;
		
		//取得bacc全執行定義
		m_BaccaratHnd = GlobalResource.BaccaratHnd;
		
		enabled = false;
	}

	void Update()
	{
		m_runLightMgr.update();
	}
	#endregion
	
	#region Public Methods
	public void init()
	{
		int i,iLen = m_vecLightHnd.Count;
		for( i=0 ; i<iLen ; i++ )
		{
			m_vecLightHnd[i].init();
		}
		m_runLightMgr.clear();
	}

	public void clear()
	{
		int i,iLen = m_vecLightHnd.Count;
		for( i=0 ; i<iLen ; i++ )
		{
			m_vecLightHnd[i].clear();
		}
		enabled = false;
		m_runLightMgr.clear();
	}

	/// <summary>
	/// 顯示預結果
	/// </summary>
	/// <param name="vecHit"></param>
	public void showPreResult( List<sbyte> vecHit )
	{
		// vecHit is in 24-position order; only entries equal to 1 are shown, and other lamps are
		// left unchanged.
		int i,iLen = vecHit.Count;
		for( i=0 ; i<iLen ; i++ )
		{
			if( vecHit[i] == 1 )
			{
				m_vecLightHnd[getRealLightIndex( i )].showIsResult();
			}
		}
	}
	
	/// <summary>
	/// 顯示結果
	/// </summary>
	/// <param name="index"></param>
	public void showResult( int index )
	{
		int iRealIndex = getRealLightIndex( index );
		int i,iLen = m_vecLightHnd.Count;
		for( i=0 ; i<iLen ; i++ )
		{
			if( i == iRealIndex )
			{
				m_vecLightHnd[iRealIndex].showIsResult();
			}
			else
			{
				m_vecLightHnd[i].init( false );
			}
		}
	}
	
	/// <summary>
	/// 快速跑燈,可抽獎,也由startIndex自訂首跑燈位置
	/// </summary>
	public void StartSpin( int startIndex , bool isAward=false , bool isDoorStart=false )
	{
		// Door starts already pass a list index. Only a non-award, non-door start clears the
		// stopped-lamp record and dims every lamp.
		if( !isDoorStart )
			startIndex = getRealLightIndex( startIndex );

		m_isAwardSpin = isAward;
		int i=0,iLen = m_vecLightHnd.Count;
		if( !isAward )
		{
			if( !isDoorStart )
			{
				m_runLightMgr.clear();

				for( i=0 ; i<iLen ; i++ )
					m_vecLightHnd[i].init( false );
			}

			m_runLightMgr.m_vecfStartSpeed = m_vecfStartSpeed;
			m_runLightMgr.m_vecfEndSpeed = m_vecfEndSpeed;
		}
		else
		{
			m_runLightMgr.m_vecfStartSpeed = m_vecfAwardStSpeed;
			m_runLightMgr.m_vecfEndSpeed = m_vecfAwardEdSpeed;
		}

		// Award and door spins keep lamps recorded as stopped lit while running.
		m_runLightMgr.StartSpin( startIndex , isAward || isDoorStart );
		enabled = true;
	}
	
	/// <summary>
	/// 慢慢停下燈,可抽獎
	/// </summary>
	/// <param name="endIndex">最後一顆燈亮起的位置</param>
	/// <param name="baccaratID">最後出來的結果</param>
	/// <param name="flashTurn">顯示結果時結果燈閃跳的次數(itween一閃一滅才算1次)</param>
	/// <param name="waitFlashTime">最後一顆燈亮起後,要等幾秒才開始進行上述閃跳</param>
	/// <param name="cbFlashEnd">閃跳結束時的cb</param>
	/// <param name="cbLightFinish">跑到最後一顆燈時的cb</param>
	public void StopSpin( int endIndex , int baccaratID , cbFunc cbFlashEnd , cbFunc cbLightFinish=null , int flashTurn=4 , float waitFlashTime=0.5f , bool isDoorStop=false )
	{
		if( !isDoorStop )
		{
			endIndex = getRealLightIndex( endIndex );
		}
		m_iStopIndex = endIndex;
		m_iBaccaratID = baccaratID;
		m_cbFlashEnd = cbFlashEnd;
		m_cbFinish = cbLightFinish;
		m_runLightMgr.StopSpin( endIndex );
		// An id of -1 skips the card updates, the flash and m_cbFinish; onFinish then only plays a
		// stop sound and calls onFlashEnd after 0.5 s.
		if( baccaratID == -1 )
			return;
		
		m_iFlashTurn = flashTurn;
		m_fWaitFlashTime = waitFlashTime;
		// onStopping shows the id and then adds 1 mod 3 once per slowdown step, so the start is
		// shifted back by Count-1 mod 3 to end on baccaratID. Example: 10 end speeds and id 2 give
		// a start of 2 and the shown sequence 2,0,1,2,0,1,2,0,1,2.
		m_iBaccaratID = ( baccaratID - ( ( ( m_isAwardSpin ? m_vecfAwardEdSpeed : m_vecfEndSpeed ).Count % 3 ) - 1 ) ) % 3;
		// C# % keeps the sign: id 0 with 11 end speeds gives -1, which is corrected to 2.
		if( m_iBaccaratID < 0 )
			m_iBaccaratID += 3;
	}
	#endregion
	
	#region Callback Functions
	public void onRunning()
	{
		//顯示牌卡
		if( !m_isAwardSpin )
			m_BaccaratHnd.runUpdate();
	}
	public void onStopping()
	{
		if( m_iBaccaratID != -1 )
		{
			//播放停止音效
			GlobalResource.SndMgr.Play( GlobalResource.SndMgr.NOR_SE_LIGHT_STOPING,false,-1f,-1,0f,false );

			//顯示牌卡
			m_BaccaratHnd.stopUpdate( m_iBaccaratID );
			m_iBaccaratID = ( m_iBaccaratID + 1 ) % 3;
		}
	}
	public void onFinish()
	{
		enabled = false;
		if( m_iBaccaratID != -1 )
		{
			AudioClip ac = GlobalResource.SndMgr.NOR_SE_LIGHT_STOP;
			GlobalResource.SndMgr.Play( ac,false,-1f,-1,0f,false );
			GlobalResource.SndMgr.setWaitPlayTime( ac.length );
			// The flash begins m_fWaitFlashTime seconds later, while m_cbFinish below runs at
			// once.
			StartCoroutine( _waitToFlash() );

			//執行enum差速度時的cb
			if( m_cbFinish != null )
			{
				m_cbFinish();
			}
		}
		else
		{
			//停下來的音效
			GlobalResource.SndMgr.Play( GlobalResource.SndMgr.NOR_SE_WIN_STOP,false,-1f,-1,0f,false );
			StartCoroutine( _waitToEnd() );
		}
	}
	/// <summary>
	/// Reached from the lamp's flash callback or, when there is no result, from _waitToEnd; it
	/// starts the result tint and pulse on the stop lamp.
	/// </summary>
	public void onFlashEnd()
	{
		//執行結果燈亮
		m_vecLightHnd[m_iStopIndex].showIsResult();

		if( m_cbFlashEnd != null )
		{
			m_cbFlashEnd();
		}
	}
	#endregion
	
	#region Private Methods
	/// <summary>
	/// 由24顆燈的順序轉成實際顯示的index
	/// </summary>
	/// <param name="indexOf24"></param>
	/// <returns></returns>
	public int getRealLightIndex( int indexOf24 )
	{
		int index = indexOf24;
		// Lamp indices 3 and 16 are never returned, so those two lamps are reached only through
		// door starts and stops. Examples: 2→2, 3→4, 14→15, 15→17, 23→25.
		if( indexOf24 >= DEF_CAVE_INDEX-1 )		//進了水濂洞
			index += 2;
		else if( indexOf24 >= DEF_DOOR_INDEX )	//進了南天門
			index += 1;
		return index;
	}
	IEnumerator _waitToFlash()
	{
		yield return new WaitForSeconds( m_fWaitFlashTime );
		// Uses the m_iFlashTurn and m_iStopIndex stored by the last StopSpin.
		m_vecLightHnd[m_iStopIndex].showHit( m_iFlashTurn , onFlashEnd );
	}

	IEnumerator _waitToEnd()
	{
		yield return new WaitForSeconds( 0.5f );
		onFlashEnd();
	}
	#endregion
}
