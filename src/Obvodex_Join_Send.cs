/*
 * Builds the client's outgoing game commands. init runs when the lobby-complete reply arrives and
 * gives iG_cmdSender both ObvodexClient's SendCommand and the local server's handler. Roll, settle
 * and free-game requests then go through iG_cmdSender, while cheat and alive commands go straight
 * to ObvodexClient.
 */
using Bralefen.Common;

public class Obvodex_Join_Send
{
	/// <summary>
	/// True from a cheat request until the next roll or free-game roll request clears it.
	/// </summary>
	public bool m_bSendCheat = false;
	private static Obvodex_Join_Send m_Instance = new Obvodex_Join_Send();

	public static Obvodex_Join_Send Instance
    {
        get
        {
            return m_Instance;
        }
	}
	
	public void init()
	{
		iG_cmdSender.Instance.setSendFunc(new iG_cmdSender.cbFunc(Obvodex.ObvodexClient.Instance.SendCommand), Obvodex_LocalSever.Instance.OnRecvClientCommand);
	}
	
	/// <summary>
	/// Writes the total bet, then the line count, which is 15 unless given. The bet is recorded in
	/// m_iTotalBet, which Obvodex_WinPrize later divides by.
	/// </summary>
	public void Send_RollReq(int totalbet,int selectLines = 15)
	{
		Command command = new Command(Obvodex_Protocol.OBVODEX_U2G_ROLL_REQ);
		command.WriteInt32(totalbet);
		command.WriteInt32(selectLines);
		iG_cmdSender.Instance.SendToServerCommand(command);
		Obvodex_GameData.m_iTotalBet = totalbet;
		m_bSendCheat = false;
	}
	
	public void Send_SettleReq()
	{ 
		Command  command = new Command(Obvodex_Protocol.OBVODEX_U2G_SETTLE_REQ);
		iG_cmdSender.Instance.SendToServerCommand(command);
	}

	public	void Send_FreeGameRollReq()
	{
		Command command = new Command(Obvodex_Protocol.OBVODEX_U2G_FREEGAME_ROLL_REQ);
		iG_cmdSender.Instance.SendToServerCommand(command);
		m_bSendCheat = false;
	}

	public	void Send_FreeGameResultReq()
	{
		Command command = new Command(Obvodex_Protocol.OBVODEX_U2G_FREEGAME_RESULT_REQ);
		iG_cmdSender.Instance.SendToServerCommand(command);
	}

	public void Send_CheatReq(int cheatItem)
	{
		m_bSendCheat = true;
		Command command = new Command(Obvodex_Protocol.OBVODEX_U2G_CHEAT_REQ);
		command.WriteInt32(cheatItem);
		Obvodex.ObvodexClient.Instance.SendCommand(command);
	}

	public void Send_AliveAck()
	{
		Command command = new Command(Obvodex_Protocol.OBVODEX_U2G_ALIVE_ACK);
		Obvodex.ObvodexClient.Instance.SendCommand(command);
	}

}
