/*
 * Routes incoming server commands by their numeric type to handlers that read fields from the
 * Command in a fixed order, store them in the shared OK2_GameData singleton, and then fire the
 * matching public callback so other classes can react. The join-lobby reply (type 0) must be
 * handled first, because it is the only place that sets the GameData reference the other handlers
 * read. It also initializes OK2_Join_Send and requests the room info, which comes back as type 1.
 * The game-info, shoot and charge-failure replies stop the shoot timeout started by the sender,
 * and the blast reply stops the per-bullet blast timeout.
 */
using UnityEngine;
using Bralefen.Common;
using lannelio;

public class OK2_Join_Recv
{ 
	private static OK2_Join_Recv m_Instance = new OK2_Join_Recv();
	public static OK2_Join_Recv Instance
    {
    	get{ return m_Instance; }
    }

    // 其他的 class 可以 AddListener 來知道 Join 剛執行完畢
    public delegate void dgCallback();
    /// <summary>
    /// Each callback runs with no arguments after its handler has written the new data into
    /// OK2_GameData, so listeners read the values from there; a null delegate means nobody is
    /// listening.
    /// </summary>
    public dgCallback dgJoinLobbyComplete = null;
    public dgCallback dgRecvGameInfoAck = null;
    public dgCallback dgPlayerUpd = null;
    public dgCallback dgScriptUpd = null;
    public dgCallback dgBulletUpd = null;
    public dgCallback dgBlastUpd = null;
    public dgCallback dgShootAck = null;
    public dgCallback dgChargeFailed = null;
    public dgCallback dgBlastAck = null;
    
    string m_szBefMsg = string.Empty;
    
    /// <summary>
    /// Assigned only in Recv_JoinLobbyComplete; every other handler reads through it, so each one
    /// relies on a type 0 command having been handled earlier.
    /// </summary>
    OK2_GameData GameData = null;
    
    // Command 蒐到器
   	//		典例   ：     switch( command.type ) { case value: return recvThing(); }
    // @command ： 來自 Recv.CS 的 Command
    public void OnCommand( Command command )
    {
   		// Types 0 and 1 answer the join flow, 10 to 13 are room-wide updates, 20 and 21 answer
   		// this client's shoot request, and 30 answers a blast request. Type 100 (the cheat
   		// request's type) and any unknown type are ignored.
   		switch( command.type )
   		{
   			/// From G2C
   			case 0		: { Recv_JoinLobbyComplete( command ); break; }
   			case 1		: { Recv_Game_Info_Ack( command ); break; }
   			
   			/// From G2U
   			case 10		: { Recv_PlayerUpdate( command ); break; }
			case 11		: { Recv_ScriptUpdate( command ); break; }
   			case 12		: { Recv_BulletUpdate( command ); break; }			
   			case 13		: { Recv_BlastUpdate( command ); break; }	
   			case 20		: { Recv_ShootAck( command ); break; }
   			case 21		: { Recv_ChargeFailed( command ); break; }
   			case 30		: { Recv_BlastAck( command ); break; }
   			
   			case 100	: { break; }
   		}     	
    }
    
	#region        讀檔 ( 因為資料很固定，得參考 OK2_Recv_Def.cs，請勿隨意更改 key 跟 Command 段對應 )
	
	/*********************************************
	*				G2C_JOIN_LOBBY_COMPLETE		 *
	*********************************************/
    
    /// _______________________ 本次活動的設定參數 _______________________ ///
	public void Recv_JoinLobbyComplete( Command data )
	{
		GameData = OK2_GameData.Instance;
		
		// Every handler starts by reading an Int32 status and reads the rest only when it is 0.
		// The reads must stay in the order the server wrote the fields, or every later value is
		// misread.
		int iStatus = data.ReadInt32();
		if( iStatus == 0 )
		{
			// 本次活動的設定參數
			GameData.m_sThemeSetting = data.ReadObject< iG06_ThemeSettings >();

			// 通知 G2C JoinLobby 執行完畢
			if( dgJoinLobbyComplete != null )
				dgJoinLobbyComplete();
			trace( "█ Recv_JOIN_LOBBY_COMPLETE -- " + GameData.m_sThemeSetting.toString() );
			
			// init registers the send functions and caches singletons in the sender, so it has to
			// run before Send_Game_Info_Req; the reply to that request arrives here as type 1.
			OK2_Join_Send.Instance.init();    // 在這前面初始化 sender
			OK2_Join_Send.Instance.Send_Game_Info_Req();	// 接收成功就向 Server 拿 "房間" 全部資訊
		}
	}
	
	/*********************************************
	*				G2C_GAME_INFO_ACK			 *
	*********************************************/
    
    /// _______________________ 向 Server 拿 "房間" 全部資訊 ( 需先 Recv G2C_JOIN_LOBBY_COMPLETE ) _______________________ ///
  	public void Recv_Game_Info_Ack( Command data )
	{
		// Stopped before the status check, so a failure reply also ends the wait that
		// Send_Game_Info_Req started with StartCD.
		OK2_GlobalResource.Instance.ServerShootTimeOut.StopCD();
		
		int iStatus = data.ReadInt32();
		if( iStatus == 0 )
		{
			// first
			GameData.m_iRoomID = data.ReadInt32();
			GameData.m_iPlayerMax = data.ReadInt32();
			GameData.m_cPlayerID = data.ReadInt8();
			// Each ReadVector replaces the whole list instead of merging into it, so listeners
			// always see the server's full snapshot.
			GameData.m_vecMainScript = data.ReadVector< iG06_MainScriptInfo >();  
			GameData.m_vecPlayerInfo = data.ReadVector< iG06_PlayerInfo >();
			GameData.m_vecDieFishSerialID = data.ReadVector< int > ();

			// 通知 G2C 資料已經確認給
			if( dgRecvGameInfoAck != null ) { dgRecvGameInfoAck(); }
			
			
			// Show Msg
			string msgP = string.Empty;
			// The player list is joined without a trailing separator; for two players it gives "A,
			// B". The script list below keeps a trailing ", ".
			for( int i = 0, iMax = GameData.m_vecPlayerInfo.Count; i < iMax; i++ )
			{  msgP = msgP + GameData.m_vecPlayerInfo[ i ].toString() + ( i == iMax-1 ? string.Empty : ", " );  }
			string msg = string.Empty;
			GameData.m_vecMainScript.ForEach( (item) => { msg = msg + item.toString() + ", ";  } );
			trace( "█ Recv_GAME_INFO_ACK -- \n這次分到的房間號碼 = " + GameData.m_iRoomID + "\n目前房間玩家的總數量 = " + GameData.m_iPlayerMax + "\n自己在房間裡面的ID( 坐位 ) = " + GameData.m_cPlayerID + "\n目前的主劇本狀況 = " + msg + "\n房間裡面玩家資訊 = " + msgP + "\n目前劇本中已死亡的魚SID = " + iG_ArrayToString.toString( GameData.m_vecDieFishSerialID ) );
		}
		else
		{
			// Statuses 1 to 5 map to room or protocol error codes; any other non-zero status
			// leaves code at 0, and the message box still shows that 0.
			uint code = 0;
			switch ( iStatus ) 
			{			
			case 1:
				{
					code = GameErrorCode.ERRORID_THIS_ROOM_ID_IS_INVALID;
					break;
				}
			case 2:
				{
					code = GameErrorCode.ERRORID_THIS_ROOM_IS_FULL;
					break;
				}
			case 3:
				{
					code = GameErrorCode.ERRORID_PLAYER_ALREADY_IN_ROOM;
					break;
				}
			case 4:
				{
					code = GameErrorCode.ERRORID_ALL_ROOMS_ARE_FULL;
					break;
				}
			case 5:
				{
					code = GameErrorCode.INVALID_PROTOCOL_VERSION;
					break;
				}
			}
			
			string message = GameErrorCode.instance.GetMsg( code ) + "\n(" + code + ")";
			TopViewModel.Instance().ShowMessageUI( 
				TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm ,
				message, null );
			// The dialog has no confirm callback, so the return to the home screen happens right
			// away rather than after the player confirms.
			OK2_GlobalResource.Instance.MainGame.onBtnHomeClick();
		}
	}
	
	/*********************************************
	*		OCEANKING2_G2U_PLAYER_UPDATE	 *
	*********************************************/

	/// _______________________ 有玩家加入 or 離開 ( 需先執行 OK2_Join_Recv.Recv_Game_Info_Ack() ) _______________________ ///
	public void Recv_PlayerUpdate( Command data )
	{
		int iStatus = data.ReadInt32();
		if( iStatus == 0 )
		{
			// Sent on every join or leave; the whole player list is replaced.
			GameData.m_vecPlayerInfo = data.ReadVector< iG06_PlayerInfo >();
			
			// 通知 G2C 資料已經確認給
			if( dgPlayerUpd != null ) { dgPlayerUpd(); }
		}

		
	}

	/*********************************************
	*		OCEANKING2_G2U_SCRIPT_UPDATE		 *
	*********************************************/
	
	/// _______________________ 目前的主劇本狀況 _______________________ ///
	public void Recv_ScriptUpdate( Command data )
	{
		int iStatus = data.ReadInt32();
		if( iStatus == 0 )
		{
			// first
			GameData.m_vecMainScript = data.ReadVector< iG06_MainScriptInfo >();
			
			string msgMS = string.Empty;
			GameData.m_vecMainScript.ForEach( (item) => { msgMS = msgMS + item.toString() + ", ";  } );
			// isUpdate is true, so the script dump is recorded in m_szBefMsg but not written to
			// the DebugConsole.
			trace( "OCEANKING2_G2U_SCRIPT_UPDATE -- \n▃▅▇ 目前主劇本狀況 ▇▅▃ " + msgMS, true, true );
			// 通知 G2C 主劇本已經更新
			if( dgScriptUpd != null ) { dgScriptUpd(); }
		}
	}
	
	/*********************************************
	*				G2U_BULLET_UPDATE			 *
	*********************************************/
	
	/// _______________________ 目前由其他玩家發出的子彈資訊 _______________________ ///
	public void Recv_BulletUpdate( Command data )
	{
		int iStatus = data.ReadInt32();
		if( iStatus == 0 )
		{
			// first
			GameData.m_vecBulletInfo = data.ReadVector< iG06_BulletInfo >();
			
			// 通知 G2C 彈幕已經更新
			if( dgBulletUpd != null ) { dgBulletUpd(); }
		}
	}
	
	/*********************************************
	*				G2U_BLAST_UPDATE			 *
	*********************************************/
	
	/// _______________________ 爆炸結果資訊 _______________________ ///
	public void Recv_BlastUpdate( Command data )
	{
		int iStatus = data.ReadInt32();
		if( iStatus == 0 )
		{
			// first
			GameData.m_vecBlastResult = data.ReadVector< iG06_BlastResultInfo >();
			
			// 通知 G2C 爆炸結果已經更新
			if( dgBlastUpd != null ) { dgBlastUpd(); }
		}
	}

	/*********************************************
	*				G2C_SHOOT_ACK				 *
	*********************************************/

	/// _______________________ Room 裡面的子彈 ( 限自己射的 )_______________________ ///
	public void Recv_ShootAck( Command data )
	{
		// Ends the shoot timeout started by Send_Shoot_Req before the status is checked.
		OK2_GlobalResource.Instance.ServerShootTimeOut.StopCD();
		
		int iStatus = data.ReadInt32();
		if( iStatus == 0 )
		{
			// first
			GameData.m_iCurBet = data.ReadInt32();
			GameData.m_iCurCredit = data.ReadInt32();
			// This handler logs an error when no listener is attached, unlike the other callbacks.
			GameData.m_sBulletInfo = data.ReadObject< iG06_BulletInfo >();
			trace( "█ OCEANKING2_G2U_SHOOT_ACK -- 子彈屬性 = " + GameData.m_sBulletInfo.m_cBulletProperty + ", BulletID = " + GameData.m_sBulletInfo.m_iBulletID );
			
			// 通知 G2C 子彈資訊已經更新
			if( dgShootAck != null ) { dgShootAck(); }
			else { Debug.LogError( "dgShootAck is null!" ); }
		}
	}

	#endregion
	
	public void Recv_ChargeFailed( Command data )
	{
		OK2_GlobalResource.Instance.ServerShootTimeOut.StopCD();

		// Bet and credit are read here only to be traced; unlike Recv_ShootAck, they are not
		// stored in GameData.
		int result = data.ReadInt32();
		if( result == 0 )
		{
			int reason = data.ReadInt32();
			int curBet = data.ReadInt32();
			int curCredit = data.ReadInt32();
			
			trace( "█ 回應押注失敗: reason = " + reason + "\ncurBet = " + curBet + "\ncurCredit = " + curCredit );
			
			// Reasons 1 to 3 map to error codes shown on the player's fort. Reason 4 and unknown
			// reasons leave 0, which skips the message box but still fires dgChargeFailed.
			uint errorCode = 0;
			
			switch (reason)
			{
			case 1:
			{
				errorCode = GameErrorCode.ERRORID_COIN_NOT_ENOUGH;
				break;
			}
			case 2:
			{
				errorCode = GameErrorCode.BET_ERROR_DATA;
				break;
			}
			case 3:
			{
				errorCode = GameErrorCode.JOINGAME_MONEY_IS_ABOVE_MAXIMUM;
				break;
			}
			case 4: // CHARGE_FAILED_PROTOCOL_VERSION
			{
				break;
			}
			}
			
			if ( errorCode != 0 )
			{
				OK2_GlobalResource.Instance.FortMgr.myFort.showMsgBox( errorCode );
			}
			
			if( dgChargeFailed != null ) { dgChargeFailed(); }
		}
	}
	
	
	public void Recv_BlastAck( Command data )
	{
		int iStatus = data.ReadInt32();
		if( iStatus == 0 )
		{
			// first
			GameData.m_sBlastResult = data.ReadObject< iG06_BlastResultInfo >();
			
			// The blast timer is keyed by bullet ID, matching StartCdFromPool in Send_Blast_Req,
			// so only this bullet's timer stops. On a non-zero status the timer is left alone and
			// the game reports a server data error instead.
			OK2_GlobalResource.Instance.ServerBlastTimeOut.StopCdToPool( GameData.m_sBlastResult.m_iBulletID );
			
			trace( "█ OCEANKING2_G2U_BLAST_ACK -- 玩家狀態 = " + GameData.m_sBlastResult.m_iPlayerState + 
				", 子彈屬性 = " + GameData.m_sBlastResult.m_cBulletProperty + ", 子彈ID = " + GameData.m_sBlastResult.m_iBulletID );
			
			// 通知 G2C 爆掉結果已經更新
			if( dgBlastAck != null ) { dgBlastAck(); }
		}
		else
		{
			var mainGame = OK2_GlobalResource.Instance.MainGame;
			mainGame.OnServerTimeout( 0f, GameErrorCode.SERVER_RESPONSE_DATA_ERROR );
		}
	}
	
	// 呼叫外部類別來 Trace
	void trace( string msg, bool bShowTime = true, bool isUpdate = false, bool bShowSameMsg = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.INPUT )
    {
    	// With bShowTime the current local time is prefixed. With isUpdate set, the console entry
    	// is skipped, and only the unprefixed message is kept in m_szBefMsg.
    	string msgNow = (bShowTime ? ( System.DateTime.Now + " " ) : string.Empty) + msg;
		if( ! isUpdate ) { DebugConsole.Log( msgNow, msgType ); }
		m_szBefMsg = msg;
    }
}
