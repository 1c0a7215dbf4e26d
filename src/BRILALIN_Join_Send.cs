/*
 * Builds client-to-server commands: the protocol type byte first, then the fields in the order the
 * server reads them. Each command goes through sendCommand, which logs it with a timestamp and
 * hands it to iG_cmdSender. init, called by Recv_JoinLobbyComplete before the room request,
 * registers the functions that iG_cmdSender sends through. The bet and ack messages carry
 * GameData's current round number.
 */
using UnityEngine;
using Bralefen.Common;

public class BRILALIN_Join_Send
{
	/// <summary>
	/// Log labels for cheat keys, indexed by key value; 22 entries, used only for the log text.
	/// </summary>
	private readonly string[] ARR_SZ_CHEAT_KEY = {
		"一般獎",
		"七十二變",
		"封神",
		"二連",
		"三連",
		"四連",
		"仙女散花",
		"縱橫四海",
		"四大天王",
        "牛魔王全中",
        "悟淨全中",
        "八戒全中",
        "悟空全中",
        "紅色全中",
        "綠色全中",
        "黃色全中",
		"四海歸一",
		"連線彩金",
		"打輸二郎神",
		"打輸海龍王",
		"打輸鐵扇公主",
		"打輸蜘蛛精"
	};

	#region ----- [ simpleton ] -----
	private static BRILALIN_Join_Send m_Instance = new BRILALIN_Join_Send();
	public static BRILALIN_Join_Send Instance{
		get{
			return m_Instance;
		}
	}
	#endregion

	public void init()
	{
		iG_cmdSender.Instance.setSendFunc( BRILALIN.BRILALIN_Client.Instance.SendCommand, BRILALIN_LocalSever.Instance.OnRecvClientCommand );
	}

	public void Send_Join_Room( )
	{
		Command sendCmd = new Command( (byte)BRILALIN_Protocol.BRILALIN_U2G_JOIN_ROOM_REQ );
		// The join request carries lannelio.Version.COUNTER as an int; int.Parse throws
		// FormatException if that text is not numeric.
		sendCmd.WriteInt32( int.Parse(lannelio.Version.COUNTER) );
		sendCommand( sendCmd, "Send_Join_Room" );
	}

	public void Send_Bet( iG23_BetInfo betInfo, int iTotalBet, sbyte cBetState )
	{
		Command sendCmd		= new Command( (byte)BRILALIN_Protocol.BRILALIN_U2G_BET_REQ );
		// Layout: round, bet info, total, then state, where 0 is logged as a normal bet and any
		// other value as the final bet.
		sendCmd.WriteUint32( BRILALIN_GameData.Instance.m_uiRoundNo );
		sendCmd.WriteObject( betInfo );
		sendCmd.WriteInt32( iTotalBet );
		sendCmd.WriteInt8( cBetState );
		sendCommand( sendCmd, "--- Send_Bet 傳送押注數 ---"
			+"\n押注情形 = "+ betInfo.toString()
			+"\n總押注 = " + iTotalBet
			+"\n時機 = " + ( cBetState == 0 ? "一般押注" : "最終押注" ) );
	}

	public void Send_Drawing_Ack( )
	{
		Command sendCmd = new Command((byte)BRILALIN_Protocol.BRILALIN_U2G_GAME_DRAWING_ACK );
		// The ack echoes GameData's round number, whatever round the drawing itself carried.
		sendCmd.WriteUint32( BRILALIN_GameData.Instance.m_uiRoundNo );
		sendCommand( sendCmd, "--- BRILALIN_U2G_GAME_DRAWING_ACK 傳送跑燈(&戰鬥)流程顯示完畢 ---" );
	}

	public void Send_Resulting_Ack( )
	{
		Command sendCmd	= new Command((byte)BRILALIN_Protocol.BRILALIN_U2G_GAME_RESULTING_ACK );
		sendCmd.WriteUint32( BRILALIN_GameData.Instance.m_uiRoundNo );
		sendCommand( sendCmd, "--- BRILALIN_U2G_GAME_RESULTING_ACK 傳送結算流程顯示完畢 ---" );
	}

	//若是離開遊戲或是不使用作弊封包則送-1
	public void Send_Cheat( sbyte cheatKey )
	{
		Command sendCmd = new Command((byte)BRILALIN_Protocol.BRILALIN_U2G_CHEAT_REQ );
		sendCmd.WriteInt8( cheatKey );
		// -1 means no cheat; any other value indexes ARR_SZ_CHEAT_KEY for the log label, so the
		// labelled keys run from 0 to 21.
		string szSendCheatKey = (cheatKey == -1)? "無cheatkey":ARR_SZ_CHEAT_KEY[cheatKey];
		sendCommand( sendCmd, "--- BRILALIN_U2G_CHEAT_REQ --- ♥ "+szSendCheatKey+" ♥", DebugConsole.MessageType.WARNING );
	}
	
	//傳送LOG訊息
	public void Send_Client_Log( string sz )
	{
		Command sendCmd = new Command((byte)BRILALIN_Protocol.BRILALIN_U2G_CLIENT_LOG );
		// Sets the process-wide Serializer.stringEncoding to GB2312 only when none is set, leaving
		// an existing choice alone; the log text itself is written as WIDE_UTF8.
		if( Bralefen.Serialization.Serializer.stringEncoding == Bralefen.Serialization.SerializationStringEncoding.NONE )
			Bralefen.Serialization.Serializer.stringEncoding = Bralefen.Serialization.SerializationStringEncoding.GB2312;
		sendCmd.WriteString( sz, Bralefen.Serialization.StringType.WIDE_UTF8 );
		sendCommand( sendCmd, "--- BRILALIN_U2G_CLIENT_LOG --- "+sz, DebugConsole.MessageType.WARNING );
	}

	private void sendCommand( Command cmd, string msg, DebugConsole.MessageType msgType=DebugConsole.MessageType.OUTPUT )
	{
		// Logging comes before sending, so a command appears in the console even if the send
		// fails.
		DebugConsole.Log( System.DateTime.Now+" "+msg, msgType);
		iG_cmdSender.Instance.SendToServerCommand( cmd );
	}
}
