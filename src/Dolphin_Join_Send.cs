/*
 * Builds Dolphin's client requests and hands them to iG_cmdSender, which init points at
 * DolphinClient and at the offline Dolphin_LocalSever. Recv calls init on each join-lobby reply,
 * so the request guard starts clear after every join.
 */
using UnityEngine;
using System;
using Bralefen.Common;

/// <summary>
/// Sends Dolphin's requests. m_iPre holds the last request type, which blocks a repeated spin and
/// a settle that does not follow its spin.
/// </summary>
public class Dolphin_Join_Send {
	static Dolphin_Join_Send m_Instance = new Dolphin_Join_Send();
	public static Dolphin_Join_Send Instance
	{
		get { return m_Instance; }
	}
	/// <summary>
	/// Holds a client-to-game code, or -1 before any request. Only the spin and settle senders read
	/// it; the fever and bonus senders overwrite it, so a spin after either is allowed.
	/// </summary>
	private int m_iPre = -1;

	public void init()
	{
		iG_cmdSender.Instance.setSendFunc(Dolphin.DolphinClient.Instance.SendCommand, Dolphin_LocalSever.Instance.OnRecvClientCommand);
		m_iPre = -1;
	}

	public void Send_SpinReq(int totalbet, int lines)
	{
		if (m_iPre == Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ)
		{
			DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}
		// m_iPre is set before sending, so a second spin before a settle is dropped even if no ack
		// ever arrives.
		m_iPre = Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ;
		Command command = new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ);
		// Integer division gives the line bet: a total of 45 on 9 lines sends 5, while m_iTotalBet
		// keeps the full 45.
		command.WriteInt32(totalbet / lines);	// each line bet
		command.WriteInt32(lines);
		Dolphin_GameData.m_iTotalBet = totalbet;
		sendCommand(command, "Send_SpinReq");
	}

	public void Send_SettleReq()
	{
		if (m_iPre != Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ)
		{
			DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}
		m_iPre = Dolphin_Protocol.DOLPHIN_U2G_SETTLE_REQ;
		// After a settle m_iPre is SETTLE_REQ, so a second settle is dropped and the next spin is
		// let through.
		sendCommand(new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_SETTLE_REQ), "Send_SettleReq");
	}

	public void Send_FeverSpinReq()
	{
		m_iPre = Dolphin_Protocol.DOLPHIN_U2G_FEVER_SPIN_REQ;
		sendCommand(new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_FEVER_SPIN_REQ), "Send_FeverSpinReq");
	}

	public void Send_FeverSettleReq()
	{
		m_iPre = Dolphin_Protocol.DOLPHIN_U2G_FEVER_SETTLE_REQ;
		sendCommand(new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_FEVER_SETTLE_REQ), "Send_FeverSettleReq");
	}

	public void Send_BonusSpinReq()
	{
		m_iPre = Dolphin_Protocol.DOLPHIN_U2G_BONUS_SPIN_REQ;
		sendCommand(new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_BONUS_SPIN_REQ), "Send_BonusSpinReq");
	}

	public void Send_BonusSettleReq()
	{
		m_iPre = Dolphin_Protocol.DOLPHIN_U2G_BONUS_SETTLE_REQ;
		sendCommand(new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_BONUS_SETTLE_REQ), "Send_BonusSettleReq");
	}

	/// <summary>
	/// Goes straight to the client and leaves m_iPre alone.
	/// </summary>
	public void Send_CheatReq(int cheatItem)
	{
		Command command = new Command((byte)Dolphin_Protocol.DOLPHIN_U2G_CHEAT_REQ);
		command.WriteInt32(cheatItem);
		Dolphin.DolphinClient.Instance.SendCommand(command);
	}

	private void sendCommand(Command cmd, string msg)
	{
		iG_cmdSender.Instance.SendToServerCommand(cmd);
		DebugConsole.Log(DateTime.Now + " " + msg, DebugConsole.MessageType.OUTPUT);
	}
}
