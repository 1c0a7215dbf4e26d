using System;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;

using AfricanWildlife;

/// <summary>
/// Receives server replies, stores them in Africa_GameData or S4R_GameData, then raises the
/// matching delegate. Every delegate is called without a null check, so the screens must assign
/// each one before its reply can arrive.
/// </summary>
public class Africa_Join_Recv
{
	public delegate void delegateDef();

	private S4R_GameData JpGameData = null;
	public delegateDef dgJoinLobbyComplete = null;
	public delegateDef dgSpinAck = null;
	public delegateDef dgSpinSettleAck = null;
	public delegateDef dgBonusStartAck = null;
	public delegateDef dgBonusStartSettleAck = null;
	public delegateDef dgBonusSpinAck = null;
	public delegateDef dgBonusSettleAck = null;
	public delegateDef dgJPStartAck = null;
	public delegateDef dgJPSpinAck = null;
	public delegateDef dgJPSettleAck = null;
	
	public delegateDef dgCheatAck = null;
	public delegateDef dgBroadcastJPAck = null;

	private Bralefen.Common.Command SpinAckCom = null;

	private static Africa_Join_Recv m_Instance = new Africa_Join_Recv();
	public static Africa_Join_Recv Instance
	{
		get { return m_Instance; }
	}

	/// <summary>
	/// This runs while the static field m_Instance is still being initialised, so m_Instance is
	/// null here only for that first instance. Only that instance registers OnCommand and sets
	/// JpGameData; any later instance does neither.
	/// </summary>
	public Africa_Join_Recv()
	{
		if (m_Instance == null)
		{
			iG_cmdSender.Instance.setRecvFunc(OnCommand);

			JpGameData = S4R_GameData.Instance;
		}
	}
	
	//Recv Function
	public void OnCommand(Bralefen.Common.Command command)
	{
		Thread mThread;
		switch(command.type)					
		{
			case Africa_Protocol.AFRICA_G2U_JOIN_LOBBY_COMPLETE:
				Africa_Join_Recv.Instance.Recv_JoinLobbyComplete(command);
				// Africa_Join_Send.init is called only after the join reply has been read. That
				// call installs the send functions and clears the duplicate-spin guard, so
				// requests made before joining go through whatever sender was set up earlier.
				Africa_Join_Send.Instance.init();
				break;
			case Africa_Protocol.AFRICA_G2U_SPIN_ACK:
				// The spin reply is kept in a field so the worker thread can read it. A second
				// spin reply that arrives before the thread has finished reading would replace the
				// command it is reading.
				SpinAckCom = command;

				// The spin reply is parsed on a new thread, so dgSpinAck also runs on that thread
				// rather than on Unity's main thread. A handler that uses Unity objects must pass
				// the work back to the main thread.
				mThread = new Thread(new ThreadStart(Recv_SpinAckThread));
				mThread.Start();

				break;
			case Africa_Protocol.AFRICA_G2U_SPIN_SETTLE_ACK:
				Africa_Join_Recv.Instance.Recv_SpinSettleAck(command);
				break;
			case Africa_Protocol.AFRICA_G2U_BONUSGAME_START_ACK:
				Africa_Join_Recv.Instance.Recv_BonusStartAck(command);
				break;
			case Africa_Protocol.AFRICA_G2U_BONUSGAME_START_SETTLE_ACK:
				Africa_Join_Recv.Instance.Recv_BonusStartSettleAck(command);
				break;
			case Africa_Protocol.AFRICA_G2U_BONUSGAME_SPIN_ACK:
				Africa_Join_Recv.Instance.Recv_BonusSpinAck(command);
				break;
			case Africa_Protocol.AFRICA_G2U_BONUSGAME_SETTLE_ACK:
				Africa_Join_Recv.Instance.Recv_BonusSettleAck(command);
				break;
			case Africa_Protocol.AFRICA_G2U_JPGAME_START_ACK:
				Africa_Join_Recv.Instance.Recv_JPStartAck(command);
				break;
			case Africa_Protocol.AFRICA_G2U_JPGAME_SPIN_ACK:
				Africa_Join_Recv.Instance.Recv_JPSpinAck(command);
				break;
			case Africa_Protocol.AFRICA_G2U_JPGAME_SETTLE_ACK:
				Africa_Join_Recv.Instance.Recv_JPSettleAck(command);
				break;
			case Africa_Protocol.AFRICA_G2U_CHEAT_ACK:
				Africa_Join_Recv.Instance.Recv_CheatAck(command);
				break;
			case Africa_Protocol.AFRICA_G2U_BROADCAST_JP_ACK:
				Africa_Join_Recv.Instance.Recv_BroadcastJPAck(command);
				break;
		}
	}
	
	/// <summary>
	/// Read order is fixed by the wire layout and matches iG17_JoinLobbyComplete: result, theme
	/// setting, game setting, recover data, JP board values, reel info. The result code is read but
	/// not checked, so a failed join still fills the data and sets the flag.
	/// </summary>
	public void Recv_JoinLobbyComplete(Bralefen.Common.Command data)
	{
		int iResult = data.ReadInt32();
		
		Africa_GameData.m_themeSetting = data.ReadObject<iG17_ThemeSetting>();
		Africa_GameData.m_gameSetting = data.ReadObject<iG17_GameSetting>();
		Africa_GameData.m_recoverData = data.ReadObject<iG17_RecoverData>();
		Africa_GameData.m_curJPBoardValues = data.ReadVector<Int32>();
		
		Africa_GameData.m_ReelInfo = data.ReadObject<iG17_ReelInfo>();

		// The reel face is copied into a new list so later changes to it do not alter
		// m_recoverData.m_vecMainReelFace.
		Africa_GameData.m_vecMainReelFace = new List<int>();
		Africa_GameData.m_recoverData.m_vecMainReelFace.ForEach(i=>{Africa_GameData.m_vecMainReelFace.Add(i);});
			
		Africa_GameData.m_bJoinLobbyComplete = true;
		dgJoinLobbyComplete();
		
		DebugConsole.Log(DateTime.Now + "  " + "\n===== Recv_JoinLobbyComplete OK =====");
	}
	
	/// <summary>
	/// Same field order as Recv_SpinAck: result, next status, total win, first reel face, main reel
	/// face, win lines. A change in one method must also be made in the other.
	/// </summary>
	public void Recv_SpinAckThread()
	{
		int iLastResult = SpinAckCom.ReadInt32();
		Africa_GameData.m_iNextStatus = SpinAckCom.ReadInt32();
		Africa_GameData.m_iTotalWin = SpinAckCom.ReadInt32();
		Africa_GameData.m_vecFirstReelFace = SpinAckCom.ReadVector<Int32>();
        Africa_GameData.m_vecMainReelFace = SpinAckCom.ReadVector<Int32>();
        Africa_GameData.m_vecWinLines = SpinAckCom.ReadVector<iG17_WinLine>();
		dgSpinAck();
	}

	public void Recv_SpinAck(Bralefen.Common.Command data)
	{
		int iLastResult = data.ReadInt32();
		Africa_GameData.m_iNextStatus = data.ReadInt32();
		Africa_GameData.m_iTotalWin = data.ReadInt32();
		Africa_GameData.m_vecFirstReelFace = data.ReadVector<Int32>();
        Africa_GameData.m_vecMainReelFace = data.ReadVector<Int32>();
        Africa_GameData.m_vecWinLines = data.ReadVector<iG17_WinLine>();
		dgSpinAck();
	}
	
	public void Recv_SpinSettleAck(Bralefen.Common.Command data)
	{
		int iLastResult = data.ReadInt32();
		Africa_GameData.m_iNextStatus = data.ReadInt32();
		dgSpinSettleAck();
	}
	
	public void Recv_BonusStartAck(Bralefen.Common.Command data)
	{
		// The start-settle request is sent before dgBonusStartAck runs, so a handler cannot hold
		// it back. Its reply may arrive while the handler is still running.
		int nLastResult = data.ReadInt32();
		Africa_GameData.m_iNextStatus = data.ReadInt32();
		Africa_GameData.m_iRemainingBonusTimes = data.ReadInt32();
		Africa_GameData.m_iCurBonusLevel = data.ReadInt32();
		
		Africa_Join_Send.Instance.Send_BonusStartSettleReq();
		
		dgBonusStartAck();
	}
	
	public void Recv_BonusStartSettleAck(Bralefen.Common.Command data)
	{
		int nLastResult = data.ReadInt32();
		Africa_GameData.m_iNextStatus = data.ReadInt32();
		dgBonusStartSettleAck();
	}
	
	public void Recv_BonusSpinAck(Bralefen.Common.Command data)
	{
		int nLastResult = data.ReadInt32();
		Africa_GameData.m_iNextStatus = data.ReadInt32();
		Africa_GameData.m_iRemainingBonusTimes = data.ReadInt32();
		Africa_GameData.m_iThisWin = data.ReadInt32();
		Africa_GameData.m_iAccumulateBonusWin = data.ReadInt32();
		Africa_GameData.m_iBonusItem = data.ReadInt32();
		Africa_GameData.m_iCurBonusLevel = data.ReadInt32();
		dgBonusSpinAck();
	}
	
	public void Recv_BonusSettleAck(Bralefen.Common.Command data)
	{
		int nLastResult = data.ReadInt32();
		Africa_GameData.m_iNextStatus = data.ReadInt32();
		dgBonusSettleAck();
	}
	
	/// <summary>
	/// A jackpot reply is read only when its result is RESULT_SUCCESSFUL. On any other result
	/// nothing is stored and dgJPStartAck is not raised, so the screen gets no callback.
	/// </summary>
	public void Recv_JPStartAck(Bralefen.Common.Command data)
	{
		int nLastResult = data.ReadInt32();
		if (nLastResult == Africa_Protocol.RESULT_SUCCESSFUL)
		{
			JpGameData.m_iNextStatus = data.ReadInt32();
			JpGameData.m_iCurLvRemainingJPTimes = data.ReadInt32();
			JpGameData.m_iJPTargetScores = data.ReadInt32();
			
			JpGameData.m_vecJPValueList = data.ReadVector<Int32>();
			
			JpGameData.m_iCurJPLevel = data.ReadInt32();
			dgJPStartAck();
		}
	}
	
	/// <summary>
	/// As in Recv_JPStartAck, a result other than RESULT_SUCCESSFUL skips the data and the
	/// callback. The field order after the result must match the server exactly.
	/// </summary>
	public void Recv_JPSpinAck(Bralefen.Common.Command data)
	{
		int nLastResult = data.ReadInt32();
		if (nLastResult == Africa_Protocol.RESULT_SUCCESSFUL)
		{
			JpGameData.m_iNextStatus = data.ReadInt32();
			JpGameData.m_iCurLvRemainingJPTimes = data.ReadInt32();
			JpGameData.m_iThisJPScores = data.ReadInt32();
			JpGameData.m_iCurLvAccumulateJPScores = data.ReadInt32();
			
			JpGameData.m_iCurJPLevel = data.ReadInt32();
			
			JpGameData.m_vecCurLvJPScoresMap = data.ReadVector<Int32>();
			
			JpGameData.m_iFinalWinJPType = data.ReadInt32();
			JpGameData.m_iFinalJPWin = data.ReadInt32();
			
			JpGameData.m_vecJPValues = data.ReadVector<Int32>();
			
			dgJPSpinAck();
		}
	}
	
	/// <summary>
	/// Unlike the jackpot start and spin replies, the settle reply stores the next status and
	/// raises its callback whatever the result is.
	/// </summary>
	public void Recv_JPSettleAck(Bralefen.Common.Command data)
	{
		int nLastResult = data.ReadInt32();
		JpGameData.m_iNextStatus = data.ReadInt32();
		dgJPSettleAck();
	}
	
	public void Recv_CheatAck(Bralefen.Common.Command data)
	{
		int iResult = data.ReadInt32();
		Africa_GameData.m_iCheatItem = data.ReadInt32();
		dgCheatAck();
	}
	
	/// <summary>
	/// This broadcast carries no result code, only the list of jackpot values.
	/// </summary>
	public void Recv_BroadcastJPAck(Bralefen.Common.Command data)
	{
		JpGameData.m_vecJPValues = data.ReadVector<Int32>();  // System.Collections.Generic.List<int>
		dgBroadcastJPAck();
	}
}


/// <summary>
/// Builds and sends the player's requests. m_iPre keeps a main spin and its settle in step: a
/// second spin is refused until a settle has gone out, and a settle is refused unless a spin came
/// just before it.
/// </summary>
public class Africa_Join_Send
{
	private static Africa_Join_Send m_Instance = new Africa_Join_Send();
	public static Africa_Join_Send Instance
	{
		get { return m_Instance; }
	}
	
	public bool m_bSendCheat = false;
	
	private int m_iPre = -1; 
	
	/// <summary>
	/// The first function passed to setSendFunc is the real client, and the second is the local
	/// fake server. iG_cmdSender decides which one is used. Setting m_iPre to -1 allows the next
	/// spin.
	/// </summary>
	public void init()
	{
		iG_cmdSender.Instance.setSendFunc(AfricanWildlife.Africa_Client.Instance.SendCommand, Africa_LocalSever.Instance.OnRecvClientCommand);
		
		m_iPre = -1;
	}
	
	/// <summary>
	/// lines defaults to 50. The total bet is set only after the request has been sent. For
	/// example, a linebet of 2 with 50 lines gives m_iTotalBet = 100. A refused duplicate spin
	/// leaves the total bet as it was.
	/// </summary>
	public void Send_SpinReq(int linebet, int lines=50)
	{
		if (m_iPre == Africa_Protocol.AFRICA_U2G_SPIN_REQ)
		{
			DebugConsole.Log("Send return!  m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}
		m_iPre = Africa_Protocol.AFRICA_U2G_SPIN_REQ;
		
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_SPIN_REQ);
		cmd.WriteInt32(linebet);
		cmd.WriteInt32(lines);
		
		iG_cmdSender.Instance.SendToServerCommand(cmd);
		
		Africa_GameData.m_iTotalBet = linebet  * lines;
		m_bSendCheat = false;
	}
	
	/// <summary>
	/// After a settle, m_iPre no longer equals the spin code, so the next Send_SpinReq is allowed.
	/// </summary>
	public void Send_SpinSettleReq()
	{
		if (m_iPre != Africa_Protocol.AFRICA_U2G_SPIN_REQ)
		{
			DebugConsole.Log("Send return!  m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}
		m_iPre = Africa_Protocol.AFRICA_U2G_SPIN_SETTLE_REQ;
		
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_SPIN_SETTLE_REQ);
		iG_cmdSender.Instance.SendToServerCommand(cmd);
	}
	
	/// <summary>
	/// The bonus and jackpot requests do not use the m_iPre guard, so pressing twice sends the
	/// request twice.
	/// </summary>
	public void Send_BonusStartReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_BONUSGAME_START_REQ);
		iG_cmdSender.Instance.SendToServerCommand(cmd);
	}
	
	public void Send_BonusStartSettleReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_BONUSGAME_START_SETTLE_REQ);
		iG_cmdSender.Instance.SendToServerCommand(cmd);
	}
	
	public void Send_BonusSpinReq(int m_iSelectLocation)
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_BONUSGAME_SPIN_REQ);
		cmd.WriteInt32(m_iSelectLocation);
		iG_cmdSender.Instance.SendToServerCommand(cmd);
		
		m_bSendCheat = false;
	}
	
	public void Send_BonusSettleReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_BONUSGAME_SETTLE_REQ);
		iG_cmdSender.Instance.SendToServerCommand(cmd);
	}
	
	public void Send_JPStartReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_JPGAME_START_REQ);
		iG_cmdSender.Instance.SendToServerCommand(cmd);
	}
	
	public void Send_JPSpinReq(int m_iSelectLocation)
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_JPGAME_SPIN_REQ);
		cmd.WriteInt32(m_iSelectLocation);
		iG_cmdSender.Instance.SendToServerCommand(cmd);
		
		m_bSendCheat = false;
	}
	
	public void Send_JPSettleReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_JPGAME_SETTLE_REQ);
		iG_cmdSender.Instance.SendToServerCommand(cmd);
	}
	
	/// <summary>
	/// The cheat request goes straight to Africa_Client and not through iG_cmdSender, so the local
	/// fake server never sees it. m_bSendCheat stays true until the next main, bonus or jackpot
	/// spin request clears it.
	/// </summary>
	public void Send_CheatReq(int cheatItem)
	{
		m_bSendCheat = true;
		
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_CHEAT_REQ);
		cmd.WriteInt32(cheatItem);
		AfricanWildlife.Africa_Client.Instance.SendCommand(cmd);
	}

	public void Send_AliveAck()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_ALIVE_ACK);
		AfricanWildlife.Africa_Client.Instance.SendCommand(cmd);
	}
}


/// <summary>
/// A fake server that answers requests locally. Each reply is passed back through
/// iG_cmdSender.SendToClientCommand.
/// </summary>
public class Africa_LocalSever
{
	iG_cmdSender m_cmdSender;

	private static Africa_LocalSever m_Instance = new Africa_LocalSever();
	public static Africa_LocalSever Instance
	{
		get { return m_Instance; }
	}

	/// <summary>
	/// Like Africa_Join_Recv, m_cmdSender is set only for the static instance, because m_Instance
	/// is still null only while that instance is being built.
	/// </summary>
	public Africa_LocalSever()
	{
		if (m_Instance == null)
		{
			m_cmdSender = iG_cmdSender.Instance;
		}
	}

	public void OnRecvClientCommand(Bralefen.Common.Command cmd)
	{
		switch (cmd.type)
		{
			case Africa_Protocol.AFRICA_U2G_SPIN_REQ:
				m_cmdSender.SendToClientCommand(OnRecvSpinReq());
				break;
			case Africa_Protocol.AFRICA_U2G_SPIN_SETTLE_REQ:
				m_cmdSender.SendToClientCommand(OnRecvSpinSettleReq());
				break;
			case Africa_Protocol.AFRICA_U2G_BONUSGAME_START_REQ:
				m_cmdSender.SendToClientCommand(OnRecvBonusStartReq());
				break;
			case Africa_Protocol.AFRICA_U2G_BONUSGAME_START_SETTLE_REQ:
				m_cmdSender.SendToClientCommand(OnRecvBonusStartSettleReq());
				break;
			case Africa_Protocol.AFRICA_U2G_BONUSGAME_SPIN_REQ:
				m_cmdSender.SendToClientCommand(OnRecvBonusSpinReq());
				break;
			case Africa_Protocol.AFRICA_U2G_BONUSGAME_SETTLE_REQ:
				m_cmdSender.SendToClientCommand(OnRecvBonusSettleReq());
				break;
			case Africa_Protocol.AFRICA_U2G_JPGAME_START_REQ:
				m_cmdSender.SendToClientCommand(OnRecvJPStartReq());
				break;
			case Africa_Protocol.AFRICA_U2G_JPGAME_SPIN_REQ:
				m_cmdSender.SendToClientCommand(OnRecvJPSpinReq());
				break;
			case Africa_Protocol.AFRICA_U2G_JPGAME_SETTLE_REQ:
				m_cmdSender.SendToClientCommand(OnRecvJPSettleReq());
				break;
			case Africa_Protocol.AFRICA_U2G_CHEAT_REQ:
				OnRecvCheatReq(cmd);
				break;
		}
	}

	/// <summary>
	/// Returns a fixed main-game spin: success, main-game status, a total win of 0, a fixed
	/// 15-value reel face and one winning line.
	/// </summary>
	private Bralefen.Common.Command OnRecvSpinReq()
	{
		#region simulate_data
		iG17_WinLine lineWin = new iG17_WinLine
			{
				m_iLineIndex = 0,
				m_iLineWinValue = 10,
				m_vecSymbolWin = new List<byte>{1, 1, 1, 0, 0}
			};

		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_SPIN_ACK);
		cmd.WriteInt32(Africa_Protocol.RESULT_SUCCESSFUL);
		cmd.WriteInt32(Africa_Protocol.GAME_STU_MAINGAME);
		cmd.WriteInt32(0);
		cmd.WriteVector<int>(new List<int>{1, 9, 3, 
										   2, 9, 4,
										   3, 9, 6,
										   5, 4, 7,
										   8, 6, 0}); 
		cmd.WriteVector<iG17_WinLine>(new List<iG17_WinLine>{lineWin}); 

		return cmd;
		#endregion
	}

	private Bralefen.Common.Command OnRecvSpinSettleReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_SPIN_SETTLE_ACK);
		cmd.WriteInt32(Africa_Protocol.RESULT_SUCCESSFUL);
		cmd.WriteInt32(Africa_Protocol.GAME_STU_MAINGAME);

		return cmd;
	}

	/// <summary>
	/// The bonus and jackpot replies carry only a type and no body. A receiver that reads fields
	/// from them reads past the end of the data.
	/// </summary>
	private Bralefen.Common.Command OnRecvBonusStartReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_BONUSGAME_START_ACK);
		return cmd;
	}

	private Bralefen.Common.Command OnRecvBonusStartSettleReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_BONUSGAME_START_SETTLE_ACK);
		return cmd;
	}

	private Bralefen.Common.Command OnRecvBonusSpinReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_BONUSGAME_SPIN_ACK);
		return cmd;
	}

	private Bralefen.Common.Command OnRecvBonusSettleReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_BONUSGAME_SETTLE_ACK);
		return cmd;
	}

	private Bralefen.Common.Command OnRecvJPStartReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_JPGAME_START_ACK);
		return cmd;
	}

	private Bralefen.Common.Command OnRecvJPSpinReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_JPGAME_SPIN_ACK);
		return cmd;
	}

	private Bralefen.Common.Command OnRecvJPSettleReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_JPGAME_SETTLE_ACK);
		return cmd;
	}

	private void OnRecvCheatReq(Bralefen.Common.Command cmd)
	{
	}
}
