/*
 * Builds and sends the client's game requests and keeps them in order through m_iPre, the type of
 * the last request sent. A spin cannot repeat back to back, a settle needs a spin just before it,
 * and the free-game requests follow the same pattern. A blocked call only logs a warning. init
 * runs when the lobby join completes; it gives iG_cmdSender the client's SendCommand and the local
 * server's receiver, and sets m_iPre to -1.
 */
using UnityEngine;
using System;
using Bralefen.Common;
public class Aladdin_Join_Send : MonoBehaviour {
	public bool m_bSendCheat = false;
	static Aladdin_Join_Send m_Instance = new Aladdin_Join_Send();
	public static Aladdin_Join_Send Instance
	{
		get
		{
			return m_Instance;
		}
	}
	/// <summary>
	/// -1 matches no request type, so after init any request except the two settles is allowed.
	/// </summary>
	private int m_iPre = -1;
    public void init()
    {
		iG_cmdSender.Instance.setSendFunc(Aladdin.Aladdin_Client.Instance.SendCommand, Aladdin_LocalSever.Instance.OnRecvClientCommand);
		m_iPre = -1;
	}
	
	//Bralefen.Common.Command回傳封包Variable則使用command.writeXXX()	
	
	public void Send_SpinReq(int totalbet, int lines = 20)
	{
		if(m_iPre == (byte)Aladdin_Protocol.ALADDIN_U2G_SPIN_REQ)
		{
			DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}
		m_iPre = (byte)Aladdin_Protocol.ALADDIN_U2G_SPIN_REQ;
        var command = new Bralefen.Common.Command((byte)Aladdin_Protocol.ALADDIN_U2G_SPIN_REQ);
        
		// Integer division: a total bet of 100 over 20 lines sends 5 per line, and 105 also sends
		// 5. Lines of 0 throws DivideByZeroException.
		command.WriteInt32(totalbet/lines);		// each line bet
		command.WriteInt32(lines);					// 目前遊戲固定20線
		sendCommand(command, "Send_SpinReq");

        Debug.Log("◆ Send SpinReq, totalBet = " + totalbet);
        // The total bet, not the per-line amount, is kept for the rest of the game.
        Aladdin_GameData.m_iTotalBet = totalbet;
		m_bSendCheat = false;
	}
	
	public void Send_SettleReq()
	{
		if(m_iPre != (byte)Aladdin_Protocol.ALADDIN_U2G_SPIN_REQ)
		{
			DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}
		m_iPre = (byte)Aladdin_Protocol.ALADDIN_U2G_SETTLE_REQ;
		sendCommand(new Bralefen.Common.Command((byte)Aladdin_Protocol.ALADDIN_U2G_SETTLE_REQ), "Send_SettleReq");
	}
	
	public void Send_FreeGameStartReq()
	{
        // Only blocks a second start in a row; it does not check what came before.
        if (m_iPre == (byte)Aladdin_Protocol.ALADDIN_U2G_FREEGAME_START_REQ)
        {
			DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}
		m_iPre = (byte)Aladdin_Protocol.ALADDIN_U2G_FREEGAME_START_REQ;
		sendCommand(new Bralefen.Common.Command((byte)Aladdin_Protocol.ALADDIN_U2G_FREEGAME_START_REQ), "Send_FeverSpinReq");
		m_bSendCheat = false;
	}
	
	public void Send_FreeGameSpinReq()
	{
        if (m_iPre == (byte)Aladdin_Protocol.ALADDIN_U2G_FREEGAME_SPIN_REQ)
        {
			DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}
		m_iPre = (byte)Aladdin_Protocol.ALADDIN_U2G_FREEGAME_SPIN_REQ;
		sendCommand(new Bralefen.Common.Command((byte)Aladdin_Protocol.ALADDIN_U2G_FREEGAME_SPIN_REQ), "Send_FeverSpinReq");
		m_bSendCheat = false;

	}
	
	public void Send_FreeGameSettleReq()
	{
        // A free-game settle is allowed only straight after a free-game spin.
        if (m_iPre != (byte)Aladdin_Protocol.ALADDIN_U2G_FREEGAME_SPIN_REQ)
        {
			DebugConsole.Log("Send return!! m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}
		m_iPre = (byte)Aladdin_Protocol.ALADDIN_U2G_FREEGAME_SETTLE_REQ;
		sendCommand(new Bralefen.Common.Command((byte)Aladdin_Protocol.ALADDIN_U2G_FREEGAME_SETTLE_REQ), "Send_FeverSettleReq");

	}

	public void Send_CheatReq(int cheatItem)
	{
		// Cheat and alive requests go straight to Aladdin_Client, bypass iG_cmdSender and leave
		// m_iPre unchanged.
		m_bSendCheat = true;
        var command = new Bralefen.Common.Command((byte)Aladdin_Protocol.ALADDIN_U2G_CHEAT_REQ);
        
		command.WriteInt32(cheatItem);
		Aladdin.Aladdin_Client.Instance.SendCommand(command);
		DebugConsole.Log("---◆ Send_CheatReq : " + cheatItem + "---", DebugConsole.MessageType.WARNING);
	}
    public void Send_AliveAck()
    {
        Aladdin.Aladdin_Client.Instance.SendCommand(new Bralefen.Common.Command((byte)101));
    }

    private void sendCommand(Bralefen.Common.Command cmd, string msg)
    {
        iG_cmdSender.Instance.SendToServerCommand(cmd);
        DebugConsole.Log(DateTime.Now + " " + msg, DebugConsole.MessageType.OUTPUT);
    }
}
