/*
 * Builds and sends request packets for the normal spin, listen and all-same sequences. It uses
 * m_iPre to remember the last request type and drop requests that arrive twice or out of order.
 * init must run first, to install the send functions and clear that memory. Game requests go
 * through the command sender, while the cheat request goes straight to the client.
 */
using System;
using UnityEngine;
using Bralefen.User;
using Bralefen.Common;
using NS_FongShen;

public class FongShen_Join_Send {

	private static FongShen_Join_Send m_Instance = new FongShen_Join_Send ();
	public static FongShen_Join_Send Instance
	{
		get{ return m_Instance; }
	}

	/// <summary>
	/// Holds the last request type id sent, or -1 after init; only init resets it, so a reply from
	/// the server does not reopen a request.
	/// </summary>
	private int m_iPre = -1;	// 避免連續發送requestd到server

	public bool m_bSendCheat;

	public FongShen_Join_Send () {
	}

	public void init() {
		iG_cmdSender.Instance.setSendFunc (NS_FongShen.FongShenClient.Instance.SendCommand, 
			FongShen_LocalSever.Instance.OnRecvClientCommand); 
		m_iPre = -1;
	}

	#region Spin 遊戲

	// 一般遊玩 (選線 Request)
	public void Send_SpinReq (int totalbet, int lines = 9)
	{
		// A second spin is dropped until some other request changes m_iPre; settle is accepted
		// only directly after a spin.
		if (m_iPre == 10) {
			DebugConsole.Log ("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}

		m_iPre = 10;

		Command command = new Command ((byte)10);
		// The per-line bet uses integer division: 90 over 9 lines sends 10, while 100 sends 11 and
		// drops the remainder; m_iTotalBet keeps the full total.
		command.WriteInt32 (totalbet / lines);
		command.WriteInt32 (lines);
		sendCommand (command, "Send_SpinReq");

		DebugConsole.Log ("◆ Send SpinReq, totalBet = " + totalbet);

		FongShen_GameData.m_iTotalBet = totalbet;
		m_bSendCheat = false;
	}

	// 選線結束後結尾封包(持續 log activitiy)
	public void Send_SettleReq ()
	{
		if (m_iPre != 10) {
			DebugConsole.Log ("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}
		m_iPre = 13;

		Command command = new Command ((byte)13);
		sendCommand (command, "Send_SettleReq");
	}

	#endregion

	#region 免費 Game
	// 免費遊戲開始
	public void Send_ListenGameStartReq ()
	{
		//必免一直點 , 可能引響免費遊戲次數
		if (m_iPre == 20) {
			DebugConsole.Log ("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}

		m_iPre = 20;

		Command command = new Command ((byte)20);
		sendCommand (command, "Send_ListenGameStartReq");
	}

	// 免費遊戲Spin
	public void Send_ListenGameSpinReq (bool bRecoverFlag)
	{
		// Without the recover flag, a listen spin is accepted only directly after a listen start,
		// so a second spin in a row is dropped; the flag skips this check.
		if (!bRecoverFlag && m_iPre != 20) {
			DebugConsole.Log ("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}

		m_iPre = 21;

		Command command = new Command ((byte)21);
		sendCommand (command, "Send_ListenGameSpinReq");
	}

	// 免費遊戲結束
	public void Send_ListenGameSettleReq ()
	{
		if (m_iPre != 21) {
			DebugConsole.Log ("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}

		m_iPre = 22;

		Command command = new Command ((byte)22);
		sendCommand (command, "Send_ListenGameSettleReq");
	}
	#endregion

	#region 全同 Game
	// 全同遊戲開始
	public void Send_AllSameGameStartReq (bool bRecoverFlag)
	{
		if (!bRecoverFlag && m_iPre == 30) {
			DebugConsole.Log ("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}

		m_iPre = 30;

		Command command = new Command ((byte)30);
		sendCommand (command, "Send_AllSameGameStartReq");
	}

	// 全同遊戲Spin
	public void Send_AllSameGameSpinReq (bool bRecoverFlag)
	{
		// A spin may follow a start or a settle, which lets rounds chain as start, spin, settle,
		// spin; the recover flag bypasses the check.
		if (m_iPre == 30 || m_iPre == 32 || bRecoverFlag) {
			// let continue
		} else {
			DebugConsole.Log ("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}

		m_iPre = 31;

		Command command = new Command ((byte)31);
		sendCommand (command, "Send_AllSameGameSpinReq");
	}

	// 全同遊戲結束
	public void Send_AllSameGameSettleReq ()
	{
		if (m_iPre != 31) {
			DebugConsole.Log ("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}

		m_iPre = 32;

		Command command = new Command ((byte)32);
		sendCommand (command, "Send_AllSameGameSettleReq");
	}
	#endregion

	public void Send_CheatReq (int cheatItem)
	{
		// Does not touch m_iPre, so cheat requests neither block nor unblock the game requests.
		m_bSendCheat = true;

		Command command = new Command ((byte)100);
		command.WriteInt32 (cheatItem);
		FongShenClient.Instance.SendCommand (command);

		DebugConsole.Log ("---◆ Send_CheatReq : " + cheatItem + "---", DebugConsole.MessageType.WARNING);
	}

	private void sendCommand (Command cmd, string msg) {
		iG_cmdSender.Instance.SendToServerCommand (cmd);
		DebugConsole.Log (DateTime.Now + " " + msg, DebugConsole.MessageType.OUTPUT);
	}


}
