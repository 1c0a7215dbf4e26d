using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using lannelio;

/// <summary>
/// Process-wide singleton holding room, player, script, bullet and blast state shared by the
/// receive and send handlers.
/// </summary>
public class OK2_GameData
{
	private static OK2_GameData m_Instance = new OK2_GameData();
	public static OK2_GameData Instance
    {
    	get{ return m_Instance; }
    }
    public readonly int DEF_SCREEN_WIDTH = 1136;
	public readonly int DEF_SCREEN_HEIGHT = 640; 
    public readonly float DEF_TAGT_BULLET_SHOW_TIME = 0.5f;  		// 大型魚彈幕過來所需要的時間或等候時間
	public readonly float DEF_TAGT_BULLET_FADE_OUT_TIME = 0.5f;  	// 大型魚彈幕離開所需時間
	 
	public iG06_ThemeSettings m_sThemeSetting;    					// M( 全域 ) 本次活動的設定參數
	public int m_iRoomID;										    // R( 房間 ) 玩家進入的房間代號
	public int m_iPlayerMax;    									// R( 房間 ) 玩家進入房間的總數量 

	public int m_iMainScriptID = -1;                                // 紀錄在 Bullet( 玩家 == false ) 要碰撞的 MainScript( iMainScriptID 會對上 )
	
	public sbyte m_cPlayerID;										// P( 玩家 ) 自己在房間裡面的ID( 坐位 )
	public List< int > m_vecDieFishSerialID;						// S( 劇本 ) 目前劇本中已死亡的魚SID
	public List< iG06_PlayerInfo > m_vecPlayerInfo;    				// P( 玩家 ) 房間裡面玩家資訊
	public List< iG06_MainScriptInfo > m_vecMainScript;    			// S( 劇本 ) 目前的主劇本狀況
	public List< iG06_BulletInfo > m_vecBulletInfo;    				// B( 彈幕 ) [ Server->Clinet ]
	public List< iG06_BlastResultInfo > m_vecBlastResult;    		// B( 爆炸 ) [ Server->Clinet ]
	public int m_iCurBet;											// P( 玩家 ) [ Server->Clinet ] 技能押注點數
	public int m_iCurCredit;										// P( 玩家 ) [ Server->Clinet ] 目前持有點數 
	public iG06_BulletInfo m_sBulletInfo;                           // B( 彈幕 ) [ Server->Clinet ]    										
	public iG06_BlastResultInfo m_sBlastResult;    					// B( 爆炸 )
	
	public bool m_bJoinLobbyComplete = false;                       // 是否執行過 Recv_JoinLobbyComplete
	public int m_iWaitTagtBlastAck = -1;							// 若無則 -1，有則為等候 Recv Blast 的 ID
	
	public sbyte m_cSetLastFishID = 0;								// 套用登入時拿到的 BossName
	
	// For OK2_TipDisplay
	public OK2_fishHnd[] m_arrFishHnd = null;    					// 魚群資訊
	public ControlManager.sFishStatus[] m_arrFishInfo = null; 
    
	public OK2_GameData()
	{
		// The field initializer runs this constructor while m_Instance is still null, so only the
		// singleton gets these lists; any later instance leaves them null.
		if( m_Instance == null )
		{
			m_vecPlayerInfo = new List< iG06_PlayerInfo >();
			m_vecMainScript = new List< iG06_MainScriptInfo >();
			m_vecBulletInfo = new List< iG06_BulletInfo >();
			m_vecBlastResult = new List< iG06_BlastResultInfo >();
		}	
	}
	
	/// <summary>
	/// Resets only the join flag, pending blast wait and tip-display arrays; room, player and
	/// script lists keep their last values.
	/// </summary>
	public void clear()
	{
		m_bJoinLobbyComplete = false;
        m_iWaitTagtBlastAck = -1;
		// For OK2_TipDisplay
		m_arrFishHnd = null;
        m_arrFishInfo = null;
	}
	
	/// <summary>
	/// Screen space is centred on the origin, so x spans -568..568 and y -320..320; offset widens
	/// each edge, e.g. offset 50 allows x up to 618.
	/// </summary>
	public bool isInScene( Vector3 pos, int offset = 0 )
	{
		return pos.x <= ( DEF_SCREEN_WIDTH * 0.5    + offset ) &&
			   pos.x >= ( -DEF_SCREEN_WIDTH * 0.5   - offset ) &&
			   pos.y <= ( DEF_SCREEN_HEIGHT * 0.5   + offset ) &&
			   pos.y >= ( -DEF_SCREEN_HEIGHT * 0.5  - offset );
    }
	
	// for debug 用的
	[ NonSerialized ] StreamWriter m_sw = null;
	/// <summary>
	/// Writes to one file per hour, named like 2024_05_01_13.txt, in a Log folder beside the data
	/// path.
	/// </summary>
	public void outputLog( string sz )
	{
		try
		{
			string path = Application.dataPath + "\\..\\Log";
			string curTime = System.DateTime.Now.ToString ("yyyy_MM_dd_HH");
			string logFullFile = path + "\\" + curTime + ".txt";
			if( ! Directory.Exists( path ) )
				Directory.CreateDirectory( path );
			
			// A new hour means a new file, so the writer for the previous hour is closed before
			// the new one is created.
			if ( ! File.Exists( logFullFile ) )
			{
				if ( m_sw != null )
					m_sw.Close();
				
				m_sw = File.CreateText( logFullFile );
			}
			else
			{
				// The file for this hour already exists but no writer is open, which happens on
				// the first call after start-up, so it is appended to.
				if( m_sw == null )
					m_sw = File.AppendText( logFullFile );
			}
			// The writer is never flushed here, so lines may stay buffered until it is closed.
			m_sw.WriteLine( "\n\n" + sz );
		}
		catch( System.Exception e )
		{
			// Logging failures are reported and swallowed so debug output can never break the game
			// loop.
			Debug.LogError( e.ToString() );
		}
	}
}
