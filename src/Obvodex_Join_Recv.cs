/*
 * Decodes the game's server commands and publishes them through shared static state. Each received
 * Command is dispatched on its type to a handler that reads a leading sequence number, then its
 * fields in a fixed order. The handler stores them in Obvodex_GameData and raises the matching
 * delegate so the UI can react. The lobby-complete case also initialises Obvodex_Join_Send, so
 * outgoing routing is set up only once the lobby data has arrived.
 */
using Bralefen.Common;
using Bralefen.User;

public class Obvodex_Join_Recv
{
	public delegate void delegateDef();
	public Obvodex_Join_Recv.delegateDef dgJoinLobbyComplete;
	public Obvodex_Join_Recv.delegateDef dgBroadJp;
	public Obvodex_Join_Recv.delegateDef dgRollAck;
	public Obvodex_Join_Recv.delegateDef dgSettleAck;
	public Obvodex_Join_Recv.delegateDef dgFreeGameRollAck;
	public Obvodex_Join_Recv.delegateDef dgFreeGameResultAck;

    private static Obvodex_Join_Recv m_Instance = new Obvodex_Join_Recv();
	
	public static Obvodex_Join_Recv Instance
    {
        get
        {
            return m_Instance;
        }
    }

	/// <summary>
	/// During the static initialiser m_Instance is still null, so only the singleton registers
	/// OnCommand as iG_cmdSender's receive callback. Any later instance sees a non-null m_Instance
	/// and skips registration.
	/// </summary>
	public Obvodex_Join_Recv()
	{
		if(m_Instance == null)
		{
			iG_cmdSender.Instance.setRecvFunc(new iG_cmdSender.cbFunc(OnCommand));
		}
	}

	public void OnCommand(Command command)
	{
        uint type = command.type;
        // Types with no case here, including the cheat and alive codes, pass through without
        // effect.
        switch (type)
        {
            case Obvodex_Protocol.OBVODEX_G2U_JOIN_LOBBY_COMPLETE:
				{
					this.Recv_JoinLobbyComplete(command);
					// Sender initialisation follows the handler, so the lobby data is stored and
					// dgJoinLobbyComplete has run before outgoing commands are routed.
					Obvodex_Join_Send.Instance.init();
				}
				break;
			case Obvodex_Protocol.OBVODEX_G2U_BROADCAST_JP:
				{
					this.Recv_BroadcastJp(command);
				}
				break;
			case Obvodex_Protocol.OBVODEX_G2U_ROLL_ACK:
				{
					this.Recv_RollAck(command);
				}
				break;
			case Obvodex_Protocol.OBVODEX_G2U_CHARGE_FAILED:
				{
					this.Recv_ChargeAck(command);
				}
				break;
			case Obvodex_Protocol.OBVODEX_G2U_SETTLE_ACK:
				{
					this.Recv_SettleAck(command);
				}
				break;
			case Obvodex_Protocol.OBVODEX_G2U_FREEGAME_ROLL_ACK:
				{
					this.Recv_FreeGameRollAck(command);
				}
				break;
			case Obvodex_Protocol.OBVODEX_G2U_FREEGAME_RESULT_ACK:
				{
					this.Recv_FreeGameResultAck(command);
				}
				break;
        }
	}

	public void Recv_JoinLobbyComplete(Command data)
	{
		int cmd_seq;
		// Every handler reads the sequence number first. The remaining reads must follow the
		// server's field order exactly, because the Command is read one value after another.
		cmd_seq = data.ReadInt32();
		Obvodex_GameData.m_themeSetting = data.ReadObject<iG11_ThemeSetting>();
		Obvodex_GameData.m_gameSetting = data.ReadObject<iG11_GameSetting>();
		Obvodex_GameData.m_recoverData = data.ReadObject<iG11_RecoverData>();
		Obvodex_GameData.m_curJPBoardValue = data.ReadInt32();
		Obvodex_GameData.m_bJoinLobbyComplete = true;
		// This delegate, like the others, is invoked without a null check, so each must be
		// assigned before its command arrives.
		dgJoinLobbyComplete();
	}

	public void Recv_BroadcastJp(Command data)
	{
		int cmd_seq;
		cmd_seq = data.ReadInt32();
		// Only the broadcast value changes here. m_curJPBoardValue keeps whatever the lobby or the
		// last roll reply set, and both values are logged.
		Obvodex_GameData.m_JPBoardValue = data.ReadInt32();
		DebugConsole.Log("\nJPBoardValue = "+Obvodex_GameData.m_JPBoardValue+"\nJPcurBoardValue = "+Obvodex_GameData.m_curJPBoardValue);
		dgBroadJp();
	}

	public void Recv_RollAck(Command data)
	{
		int cmd_seq;
		cmd_seq = data.ReadInt32();
		Obvodex_GameData.m_winType = data.ReadInt32();
		Obvodex_GameData.m_totalWin = data.ReadInt32();
		Obvodex_GameData.m_freeWinTimes = data.ReadInt32();
		Obvodex_GameData.m_sMWinInfo = data.ReadObject<iG11_WinInfo>();
		// A roll reply also refreshes the current jackpot board value.
		Obvodex_GameData.m_curJPBoardValue = data.ReadInt32();
		Obvodex_GameData.m_winJPValue = data.ReadInt32();
		DebugConsole.Log(Obvodex_GameData.m_totalWin);
		DebugConsole.Log(Obvodex_GameData.m_winJPValue+"+"+Obvodex_GameData.m_curJPBoardValue);
		DebugConsole.Log(Obvodex_GameData.m_sMWinInfo.toString());
		dgRollAck();
	}

	public void Recv_ChargeAck(Command data)
	{
		int cmd_seq;
		cmd_seq  = data.ReadInt32();
		int num2  = data.ReadInt32();
		int num3  = data.ReadInt32();
		int num4  = data.ReadInt32();
		double sum = data.ReadDouble();
	}

	public void Recv_SettleAck(Command data)
	{
		int cmd_seq;
		cmd_seq = data.ReadInt32();
		Obvodex_GameData.m_iMainWin = data.ReadInt32();
		Obvodex_GameData.m_iFreeWin = data.ReadInt32();
		Obvodex_GameData.m_iDoubleWin = data.ReadInt32();
		Obvodex_GameData.m_iTotalWin = data.ReadInt32();
		DebugConsole.Log(Obvodex_GameData.m_iMainWin+","+Obvodex_GameData.m_iFreeWin+","+Obvodex_GameData.m_iDoubleWin+","+Obvodex_GameData.m_iTotalWin);
		dgSettleAck();
	}

	public void Recv_FreeGameRollAck(Command data)
	{
		int cmd_seq;
		cmd_seq = data.ReadInt32();
		// The free-game roll overwrites m_winType and m_sMWinInfo, the same fields the normal roll
		// reply fills. Readers therefore see whichever reply arrived last.
		Obvodex_GameData.m_winType = data.ReadInt32();
		Obvodex_GameData.m_bonusFreeTimes = data.ReadInt32();
		Obvodex_GameData.m_freeWinCredit = data.ReadInt32();
		Obvodex_GameData.m_totalFreeWinCredit = data.ReadInt32();
		Obvodex_GameData.m_sMWinInfo = data.ReadObject<iG11_WinInfo>();
		Obvodex_GameData.m_remainderFreeCounts = data.ReadInt32();
		DebugConsole.Log("m_winType  = "+Obvodex_GameData.m_winType+
			"\nm_bonusFreeTimes  = "+Obvodex_GameData.m_bonusFreeTimes+
		   	"\nm_freeWinCredit  = "+Obvodex_GameData.m_freeWinCredit+
		   	"\nm_totalFreeWinCredit  = "+Obvodex_GameData.m_totalFreeWinCredit+
		   	"\nm_remainderFreeCounts  = "+Obvodex_GameData.m_remainderFreeCounts);
		dgFreeGameRollAck();
	}

	public void Recv_FreeGameResultAck(Command data)
	{
		int cmd_seq;
		cmd_seq = data.ReadInt32();
		Obvodex_GameData.m_iFreeTotalWin = data.ReadInt32();
		Obvodex_GameData.m_iMainTotalWin = data.ReadInt32();
		DebugConsole.Log("m_iFreeTotalWin  = "+Obvodex_GameData.m_iFreeTotalWin+"m_iMainTotalWin  = "+Obvodex_GameData.m_iMainTotalWin);
		dgFreeGameResultAck();
	}
}
