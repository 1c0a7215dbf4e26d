using UnityEngine;
using Bralefen.Common;

/// <summary>
/// Singleton that builds the client-to-server packets of Monkey3D and sends them through
/// iG_cmdSender; every send also writes a timestamped line to the debug console.
/// </summary>
public class Monkey3D_Join_Send
{
	private static Monkey3D_Join_Send m_Instance = new Monkey3D_Join_Send();
	public static Monkey3D_Join_Send Instance
	{
		get { return m_Instance; }
	}

	/// <summary>
	/// Gives iG_cmdSender the network client and the local server as targets; runs before the
	/// first request.
	/// </summary>
	public void init()
	{
		iG_cmdSender.Instance.setSendFunc( Monkey3D.Monkey3D_Client.Instance.SendCommand, Monkey3D_LocalSever.Instance.OnRecvClientCommand );
	}

	public void Send_Join_Room()
	{
		Command sendCmd = new Command( Monkey3D_Protocol.MONKEY_U2G_JOIN_ROOM_REQ );
		sendCmd.WriteInt32( int.Parse( lannelio.Version.COUNTER ) );
		sendCommand( sendCmd, "Send_Join_Room" );
	}

	/// <summary>
	/// Round number, bet list, total and bet state (0 a normal bet, 1 the final one), in the order
	/// the server reads them.
	/// </summary>
	public void Send_Bet( iG04_BetInfo betInfo, int iTotalBet, sbyte cBetState )
	{
		Command sendCmd = new Command( Monkey3D_Protocol.MONKEY_U2G_BET_REQ );
		sendCmd.WriteUint32( Monkey3D_GameData.Instance.m_uiRoundNo );
		sendCmd.WriteObject( betInfo );
		sendCmd.WriteInt32( iTotalBet );
		sendCmd.WriteInt8( cBetState );
		sendCommand( sendCmd, "--- Send_Bet 傳送押注數 ---"
			+ "\n押注情形 = " + betInfo.toString()
			+ "\n總押注 = " + iTotalBet
			+ "\n時機 = " + ( cBetState == 0 ? "一般押注" : "最終押注" ) );
	}

	public void Send_Drawing_Ack()
	{
		Command sendCmd = new Command( Monkey3D_Protocol.MONKEY_U2G_GAME_DRAWING_ACK );
		sendCmd.WriteUint32( Monkey3D_GameData.Instance.m_uiRoundNo );
		sendCommand( sendCmd, "--- MONKEY_U2G_GAME_DRAWING_ACK 跑燈(&戰鬥)流程顯示完畢 ---" );
	}

	public void Send_Resulting_Ack()
	{
		Command sendCmd = new Command( Monkey3D_Protocol.MONKEY_U2G_GAME_RESULTING_ACK );
		sendCmd.WriteUint32( Monkey3D_GameData.Instance.m_uiRoundNo );
		sendCommand( sendCmd, "--- MONKEY_U2G_GAME_RESULTING_ACK 結算流程顯示完畢 ---" );
	}

	//傳送LOG訊息
	public void Send_Client_Log( string sz )
	{
		Command sendCmd = new Command( Monkey3D_Protocol.MONKEY_U2G_CLIENT_LOG );
		sendCmd.WriteString( sz, Bralefen.Serialization.StringType.WIDE_UTF8 );
		sendCommand( sendCmd, "--- MONKEY_U2G_CLIENT_LOG --- " + sz, DebugConsole.MessageType.WARNING );
	}

	private void sendCommand( Command cmd, string msg, DebugConsole.MessageType msgType = DebugConsole.MessageType.OUTPUT )
	{
		DebugConsole.Log( System.DateTime.Now + " " + msg, msgType );
		iG_cmdSender.Instance.SendToServerCommand( cmd );
	}
}
