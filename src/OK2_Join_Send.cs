/*
 * Builds outgoing commands for the game server. Each Send method creates a Command with a type
 * number, writes fields in the order the server reads them, and passes it to sendCommand, which
 * may log it and then forwards it through iG_cmdSender. init must run first: it sets the sender's
 * delivery functions and caches the GlobalResource and GameData singletons that the shoot and
 * blast requests read. Shoot and game-info requests start the shared shoot timeout, blast requests
 * start a timeout per bullet ID, and OK2_Join_Recv stops them when the replies arrive.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Bralefen.Common;
using OK2;
using lannelio;

public class OK2_Join_Send
{
	private static OK2_Join_Send m_Instance = new OK2_Join_Send();
	public static OK2_Join_Send Instance
    {
    	get{ return m_Instance; }
    }
    
    OK2_GlobalResource GlobalResource = null;
    OK2_GameData GameData = null;

	#region 		      Send系列
	
	public void init()
	{
		// Registers both the network client's send function and the local server's receive
		// function with iG_cmdSender; the command sender decides which of them delivers a command.
		iG_cmdSender.Instance.setSendFunc( OK2_Client.Instance.SendCommand, OK2_LocalSever.Instance.OnRecvClientCommand );
		GlobalResource = OK2_GlobalResource.Instance;
		GameData = OK2_GameData.Instance;
	}
	
	/// _______________________ 向 Server 拿 "房間" 全部資訊( 需先接收到 G2C_JOIN_LOBBY_COMPLETE ) _______________________ ///
	public void Send_Game_Info_Req()
	{
		
		// Type 1 has no body; its reply is handled by Recv_Game_Info_Ack under the same type
		// number.
		Command cmd = new Command( 1 );
		
		sendCommand( cmd, "Send_Game_Info_Req", false, DebugConsole.MessageType.OUTPUT );
		OK2_GlobalResource.Instance.ServerShootTimeOut.StartCD();
	}
	
	/// _______________________ 向 Server 明示要發射子彈 _______________________ ///
	public void Send_Shoot_Req( int Bet, int iLocationX, int iLocationY, int iFishSerialID, sbyte cBulletType, int iStartLocationX, int iStartLocationY, sbyte CrabUseNumber = 0 )
	{
		Command cmd = new Command( 20 );
		// 套用當前這個 Fort 的 ID 是誰 & 他的砲台威力為何
		OK2_FortCtrl myFort = GlobalResource.FortMgr.myFort;
		
		// Eleven fields follow, in a fixed order and width (Int8 or Int32). The reply comes back
		// as type 20 (Recv_ShootAck) or type 21 (Recv_ChargeFailed).
		cmd.WriteInt8( GameData.m_cPlayerID ); 								// 在 Server 端，不使用這沒實質作用
		cmd.WriteInt8( ( sbyte )myFort.GunID ); 							// 目前使用的是哪一門砲
		cmd.WriteInt32( Bet ); 												// 下注金額
		cmd.WriteInt8( GameData.m_cSetLastFishID );                         // m_cMainScriptOffset
		cmd.WriteInt32( iFishSerialID ); 									// iFishSerialID 這是為了被雷射而用
		cmd.WriteInt32( iLocationX );										// iLocationX
		cmd.WriteInt32( iLocationY );										// iLocationY
		cmd.WriteInt8( cBulletType ); 										// cBulletType
		cmd.WriteInt32( iStartLocationX );									// iStartLocationX
		cmd.WriteInt32( iStartLocationY );                                  // iStartLocationY 
		cmd.WriteInt8( CrabUseNumber ); // 螃蟹( 第幾顆 )
		
		// Console logging is turned on only for bullet types 3 and above, so ordinary shots are
		// sent without a log entry.
		sendCommand( cmd, "Send_Shoot_Req : X = " + iLocationX + ", Y = " + iLocationY + 
			", Bet = " + Bet + ", m_cSetLastFishID = " + GameData.m_cSetLastFishID + ", BulletType = " + cBulletType + ", CrabNum = " + CrabUseNumber,
			( cBulletType >= 3 ), DebugConsole.MessageType.OUTPUT );
		OK2_GlobalResource.Instance.ServerShootTimeOut.StartCD();
	}

	public void Send_Blast_Req( int iBulletID, sbyte cBulletType, iG06_BlastInfo BlastInfo )
	{
		// Validates the bullet ID (0 or more), the bullet type (0 to 10), and every hit-fish field
		// range. The loop stops at the first bad entry; for example, an m_iFishIndexID of 27 or an
		// m_cFishKind of 3 sets hasError.
		bool hasError = false;

		if ( iBulletID < 0 || cBulletType < 0 || cBulletType > 10 )
		{ hasError = true; }

		List< iG06_HitFishInfo > list = BlastInfo.m_vecHitFishInfo;
		for ( int i = 0, iMax = list.Count; i < iMax; i++ )
		{
			iG06_HitFishInfo hitFishInfo = list [ i ];
			if ( hitFishInfo.m_iMainScriptID < -1 || hitFishInfo.m_iGroupIndexID < 0 || hitFishInfo.m_iLineID < 0 
				 || hitFishInfo.m_iFishIndexID < 0 || hitFishInfo.m_iFishIndexID > 26 || hitFishInfo.m_cFishKind < 0 
				 || hitFishInfo.m_cFishKind > 2 || hitFishInfo.m_cFishSpecialID < 0 || hitFishInfo.m_cFishSpecialID > 10
				 || hitFishInfo.m_iFishNowHitIndexID < 0 || hitFishInfo.m_iFishAliveNum < 0 )
			{
				hasError = true;
				break;
			}
		}
		
		// On a range error, a critical dialog is shown whose confirm button returns to the home
		// screen, and the client leaves right away.
		if ( hasError )
		{
			uint code = GameErrorCode.LEAVEGAME_COMMAND_ERROR;
			string message = GameErrorCode.instance.GetMsg( code ) + "\n(" + code + ")";
			TopViewModel.Instance().ShowMessageUI( TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, message,
			                                      GlobalResource.MainGame.onBtnHomeClick );
			OK2.OK2_Client.Instance.Leave();
		}


		// Type 30 is answered by Recv_BlastAck under the same type number.
		Command cmd = new Command( 30 );
		
		cmd.WriteInt8( GameData.m_cPlayerID );
		cmd.WriteInt32( iBulletID );
		cmd.WriteInt8( cBulletType );
		cmd.WriteObject< iG06_BlastInfo > ( BlastInfo );
		
		sendCommand( cmd, "Send_Blast_Req : 子彈屬性 = " + cBulletType + ", 子彈ID = " + iBulletID, 
			( cBulletType >= 3 ), DebugConsole.MessageType.OUTPUT );
		// Keyed by bullet ID so several blasts can wait at once; Recv_BlastAck stops the matching
		// timer with StopCdFromPool.
		OK2_GlobalResource.Instance.ServerBlastTimeOut.StartCdFromPool( iBulletID );
	}
	
	#endregion
	
	public void Send_Cheat_Req( int iCheatItem )
	{
		// Type 100 is ignored by OK2_Join_Recv.OnCommand; the request is always logged as a
		// warning.
		Command cmd = new Command( 100 );
		cmd.WriteInt32( iCheatItem );
		
		sendCommand( cmd, "---◆ Send_CheatReq : " + iCheatItem + "---", true, DebugConsole.MessageType.WARNING );
	}

	// @bShow 為 true 的會顯示在 DebugConsole 裡面
	void sendCommand( Command cmd, string msg, bool bDebugConsole = false, DebugConsole.MessageType msgType = DebugConsole.MessageType.OUTPUT )
	{
		// The timestamped log line is built every time but written only when bDebugConsole is set;
		// the command is sent in either case.
		string msgNow = System.DateTime.Now + " ▲▲▲▲▲▲▲▲▲ " + msg;
		
		if( bDebugConsole ) { DebugConsole.Log( msgNow, msgType ); }
		
		iG_cmdSender.Instance.SendToServerCommand( cmd ); // OCEANKING2_Command
	}
}
