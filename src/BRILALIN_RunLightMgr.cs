/*
 * A plain state machine that its owner ticks once per frame through update(). StartSpin moves NONE
 * to START, which takes one step per entry of m_vecfStartSpeed (seconds per step) while the tail
 * grows. LOOP then steps every m_fRunSpeed until StopSpin has been called and the head reaches the
 * slowdown point. STOPPING takes one step per entry of m_vecfEndSpeed while the tail shrinks, and
 * END records the end lamp and returns to NONE. Each step paints a comet whose head is fully lit
 * and whose tail fades behind it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BRILALIN_RunLightMgr
{
	#region MCFunction
	public delegate void cbFunc();
	#endregion

	#region Enum
	public enum Status
	{
		NONE	= 0,
		START	,
		LOOP	,
		STOPPING,
		END		,
	}
	#endregion

	#region Variable
	/// <summary>
	/// 目前狀態
	/// </summary>
	public Status m_sStu;

	/// <summary>
	/// 開始時的速度陣列
	/// </summary>
	public List<float> m_vecfStartSpeed;
	public float m_fRunSpeed;
	public List<float> m_vecfEndSpeed;

	#region 私有
	/// <summary>
	/// 燈串
	/// </summary>
	List<BRILALIN_LightHnd> m_vecLight;
	
	/// <summary>
	/// 尾巴串
	/// </summary>
	List<float> m_vecTail;
	
	/// <summary>
	/// 目前有幾個尾巴
	/// </summary>
	int m_iCurrTailLen;

	/// <summary>
	/// 目前走到第幾顆燈亮
	/// </summary>
	int m_iLightIndex;
	
	/// <summary>
	/// 最後在哪一顆燈停住
	/// </summary>
	int m_iEndIndex;
	
	/// <summary>
	/// 最後在哪一顆燈開始降速
	/// </summary>
	int m_iEndStartIndex;
	
	/// <summary>
	/// 記錄開始停了嗎
	/// </summary>
	bool m_bDoStop;
	
	/// <summary>
	/// 記錄是否為大獎
	/// </summary>
	bool m_bIsAward;
	
	/// <summary>
	/// 紀錄時間
	/// </summary>
	long m_lBefTime;
	
	/// <summary>
	/// 紀錄開始速度/降速到哪個位置了
	/// </summary>
	int m_iSpeedIndex;
	
	/// <summary>
	/// 記錄亮過的燈
	/// </summary>
	List<int> m_vecRes;
	#endregion

	#region flag
	/// <summary>
	/// 紀錄開始時要執行的cb(用來初始化)
	/// </summary>
	public cbFunc m_cbStart;
	
	/// <summary>
	/// 紀錄點亮時要執行的cb
	/// </summary>
	public cbFunc m_cbLoop;
	
	/// <summary>
	/// 紀錄開始降速時要執行的cb
	/// </summary>
	public cbFunc m_cbStop;
	
	/// <summary>
	/// 紀錄最後一顆燈走完時要執行的cb
	/// </summary>
	public cbFunc m_cbFinish;

	#region 在_onMove動作前要執行的函式
	/// <summary>
	/// (由Start轉換為Loop時呼叫前)
	/// </summary>
	public cbFunc m_cbPreStart;
	
	/// <summary>
	/// (Loop狀態時呼叫前)
	/// </summary>
	public cbFunc m_cbPreLoop;
	
	/// <summary>
	/// (由Loop轉換為STOP並KEEP時呼叫前)
	/// </summary>
	public cbFunc m_cbPreStop;
	
	/// <summary>
	/// 每次呼叫_onMove時會先呼叫(所有狀態皆呼叫)
	/// </summary>
	public cbFunc m_cbPreMove;
	#endregion
	#endregion
	#endregion

	#region 建構子
	public BRILALIN_RunLightMgr( List<BRILALIN_LightHnd> vecLight , int tailLen=10 , int minRound=1 )
	{
		m_vecLight = vecLight;

		//尾巴長度
		m_vecTail = new List<float>();
		int i;
		for( i=0 ; i<tailLen ; i++ )
		{
			// Slots hold overlay alpha values, and their count caps the tail length.
			m_vecTail.Add( 1f );
		}
		m_vecRes = new List<int>();
	}
	#endregion

	#region Function
	/// <summary>
	/// 主刷新函式
	/// </summary>
	public void update()
	{
		switch( m_sStu )
		{
		case Status.START:
			_onStart();
			break;
		case Status.LOOP:
			_onLoop();
			break;
		case Status.STOPPING:
			_onStopping();
			break;
		case Status.END:
			_onEnd();
			break;
		}
	}
	
	/// <summary>
	/// Forgets the lamps recorded as stopped, which award spins keep lit.
	/// </summary>
	public void clear()
	{
		m_vecRes.Clear();
	}
	
	/// <summary>
	/// 開始跑燈時
	/// </summary>
	void _onStart()
	{
		//起始速度的燈串
		if( m_iSpeedIndex < m_vecfStartSpeed.Count )
		{//前階速度跑
			long now = System.DateTime.Now.Ticks;
			if( _chkMoveTime( m_vecfStartSpeed[m_iSpeedIndex] ) )
			{
				_setTail();
				_showLight();
				
				int iSideLen = m_vecTail.Count;
				
				m_iCurrTailLen = ( m_iCurrTailLen + 1 < iSideLen ) ? m_iCurrTailLen + 1 : iSideLen;
				m_iSpeedIndex ++;//下一顆燈

				if( m_cbPreStart != null )		m_cbPreStart();
				if( m_cbPreMove != null )		m_cbPreMove();
			}
		}
		else		//進入跑燈階段
		{
			// This switch takes an update of its own without moving a lamp; m_iSpeedIndex is reset
			// for the slowdown.
			m_sStu = Status.LOOP;
			m_iSpeedIndex = 0;
			if( m_cbLoop != null )		m_cbLoop();
		}
	}
	
	/// <summary>
	/// 在跑燈時
	/// </summary>
	void _onLoop()
	{
		//假設沒停止或是未跑到應顯示的第一顆燈,下一個速度為fLoopSpeed(一般跑)
		if( !m_bDoStop || m_iLightIndex != m_iEndStartIndex )
		{
			long now = System.DateTime.Now.Ticks;
			if( _chkMoveTime( m_fRunSpeed ) )
			{
				_setTail();
				_showLight();
				
				int iSideLen = m_vecTail.Count;
				
				m_iCurrTailLen = ( m_iCurrTailLen + 1 < iSideLen ) ? m_iCurrTailLen + 1 : iSideLen;
				
				if( m_cbPreLoop != null )		m_cbPreLoop();
				if( m_cbPreMove != null )		m_cbPreMove();
			}
		}
		else	//進入停止階段
		{
			int iSideLen = m_vecTail.Count;
			
			//無滴須到停
			m_iCurrTailLen = (int)( m_vecfEndSpeed.Count * 0.6f );			//尾巴降到60%
			// Example: 10 end speeds give a tail of 6, clamped to between 1 and the buffer length.
			if( m_iCurrTailLen > iSideLen )		m_iCurrTailLen = iSideLen;
			if( m_iCurrTailLen < 1 )		m_iCurrTailLen = 1;
			
			m_sStu = Status.STOPPING;
			if( m_cbStop != null )		m_cbStop();
		}
	}
	
	/// <summary>
	/// 在停止時
	/// </summary>
	void _onStopping()
	{
		if( m_iSpeedIndex < m_vecfEndSpeed.Count )
		{//降速跑
			long now = System.DateTime.Now.Ticks;
			if( _chkMoveTime( m_vecfEndSpeed[m_iSpeedIndex] ) )
			{
				_setTail();
				_showLight();
				
				//至少剩一隻尾巴
				if( m_iCurrTailLen > 1 )
					m_iCurrTailLen --;

				m_iSpeedIndex ++;//下一顆燈
				
				if( m_cbPreStop != null )		m_cbPreStop();
				if( m_cbPreMove != null )		m_cbPreMove();
			}
		}
		else	//結束
		{
			// END is handled on the next update, so m_cbFinish fires two updates after the last
			// slowdown step.
			m_sStu = Status.END;
			m_iSpeedIndex = 0;
		}
	}
	
	/// <summary>
	/// 在結束時
	/// </summary>
	void _onEnd()
	{
		m_sStu = Status.NONE;
		m_vecRes.Add( m_iEndIndex );
		if( m_cbFinish != null )
			m_cbFinish();
	}
	
	/// <summary>
	/// 開始跑快速跑最後帶速度跑到startIndex位置
	/// </summary>
	/// <param name="startIndex">最後一顆燈的位置</param>
	/// <param name="isAward">是否是大獎</param>
	public void StartSpin( int startIndex , bool isAward )
	{
		// Ignored while a spin is running or for an index past the list.
		if( startIndex < m_vecLight.Count && m_sStu == Status.NONE )
		{
			m_iLightIndex = startIndex;
			m_bIsAward = isAward;
			m_vecLight[startIndex].setLightLv( 0f );
			m_lBefTime = System.DateTime.Now.Ticks;
			m_iSpeedIndex = 0;
			m_iCurrTailLen = 1;
			m_bDoStop = false;
			m_sStu = Status.START;
			if( m_cbStart != null )		m_cbStart();
		}
	}
	
	/// <summary>
	/// 開始慢慢停止最後帶速度停在endIndex位置
	/// </summary>
	/// <param name="endIndex">最後一顆燈的位置</param>
	public void StopSpin( int endIndex )
	{
		if( m_sStu == Status.NONE )
			return;

		int iLen = m_vecLight.Count;
		if( endIndex < iLen )
		{//使用的index沒越界才做
			m_iEndIndex = endIndex;
			// The slowdown lights Count lamps ending at endIndex. Example: 26 lamps, endIndex 5
			// and 10 end speeds give -4, wrapped to 22; lamps 22 to 25 and then 0 to 5 are lit in
			// turn.
			m_iEndStartIndex = endIndex - m_vecfEndSpeed.Count + 1;
			if( m_iEndStartIndex < 0 )
				m_iEndStartIndex += iLen;
			m_bDoStop = true;
		}
		else
		{
			// No stop is set here, so the spin keeps looping until a valid StopSpin arrives.
			Debug.LogError( "stopIndex Err!" );
		}
	}
	#endregion

	#region Private Method
	bool _chkMoveTime( float time )
	{
		long now = System.DateTime.Now.Ticks;
		// Ticks are 100 ns units, so 0.0000001 converts them to seconds; at most one step is taken
		// per call, however late it is.
		if( ( now - m_lBefTime ) * 0.0000001 >= time )
		{
			m_lBefTime = now;
			return true;
		}
		return false;
	}
	
	void _setTail()
	{
		float f = 0;
		int i = 0;
		//設定透明度(頭最亮,尾巴暗)
		for( i=m_iCurrTailLen-1 ; i>=0 ; i-- )
		{
			// The head slot gets 0 and each older slot 0.1 more; with a tail of 6 the slots read
			// 0.5,0.4,0.3,0.2,0.1,0 from tail end to head.
			m_vecTail[i] = f;
			f += 0.1f;
		}
	}
	
	void _showLight()
	{
		int i;
		int iLen = m_vecLight.Count;
		//計算最後一顆尾巴的index
		int iLightLen = m_vecLight.Count;
		// index is the lamp at the tail end, wrapped into range.
		int index = m_iLightIndex - m_iCurrTailLen + 1;
		index = ( index < 0 ) ? index + iLightLen : index;
		
		//迴圈跑每一顆燈
		float lv = 1;
		for( i=0 ; i<iLen ; i++ )
		{
			// In award mode, lamps already recorded as stopped stay fully lit.
			if( m_vecRes.Contains( i ) && m_bIsAward )
			{
				lv = 0f;
				m_vecLight[i].setLightLv( lv );
			}
			else
			{
				lv = 1;
				if( m_iLightIndex > index && i <= m_iLightIndex && i >= index )
				{
					lv = m_vecTail[i-index];
				}
				if( m_iLightIndex < index )
				{
					// Wrapped tail example: 26 lamps, head 2 and tail 6 give index 23; lamps 23 to
					// 25 take slots 0 to 2 and lamps 0 to 2 take slots 3 to 5, so lamp 2 gets 0.
					if( ( i <= m_iLightIndex && i < index ) || ( i > m_iLightIndex && i >= index ) )	//0~m_iLightIndex,index~length
					{
						if( i <= m_iLightIndex && i < index )	//0~m_iLightIndex
						{
							lv = m_vecTail[i+iLightLen-index];
						}
						if( i > m_iLightIndex && i >= index )	//index ~ length
						{
							lv = m_vecTail[i-index];
						}
					}
				}
				// With a tail of 1 the head equals index and neither range branch applies, so the
				// head is lit here.
				if( m_iLightIndex == index && i == m_iLightIndex )
				{
					lv = 0;
				}
				// setLightLvAndInit also restores tint, scale and shine on every lamp.
				if( m_iCurrTailLen == 1 )	//1代表只亮現在這一顆,可以強制設定暗燈會亮的圖片mode回到一開始
					m_vecLight[i].setLightLvAndInit( lv );
				else
					m_vecLight[i].setLightLv( lv );
			}
		}
		// m_iLightIndex then names the next lamp to light, which is what _onLoop compares with
		// m_iEndStartIndex.
		m_iLightIndex ++;
		if( m_iLightIndex >= iLightLen )
		{
			m_iLightIndex -= iLightLen;
		}
	}
	#endregion
}
