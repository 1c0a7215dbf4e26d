/*
 * Carries one slot game's messages between the client and a server, whether remote or the
 * in-process one defined below. Africa_Join_Recv is a singleton whose OnCommand, registered with
 * iG_cmdSender, dispatches each incoming command by type to a Recv_ method. That method reads the
 * fields in wire order into Africa_GameData or S4R_GameData and then fires the matching delegate.
 * Africa_Join_Send builds requests; its init runs once the join completes and registers both the
 * client sender and the local server's receiver, and its m_iPre value enforces spin, then settle.
 * Africa_LocalSever answers those requests itself and keeps balance, face and bonus state across
 * calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;

using AfricanWildlife;

/// <summary>
/// Holds the callbacks the game's screens assign. Each Recv_ method invokes its delegate without a
/// null check, so a handler must be set before that message can arrive.
/// </summary>
public class Africa_Join_Recv
{
	public delegate void delegateDef();

	/// <summary>
	/// Jackpot-round state target. It is filled only by the constructor call that builds the static
	/// instance, so any other instance keeps null here.
	/// </summary>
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

	/// <summary>
	/// Hands the spin reply from OnCommand to Recv_SpinAckThread, which reads it on a worker
	/// thread.
	/// </summary>
	private Bralefen.Common.Command SpinAckCom = null;

	/// <summary>
	/// Built during static initialisation. The constructor runs before this field is assigned, so
	/// it still sees m_Instance as null and performs the one-time registration.
	/// </summary>
	private static Africa_Join_Recv m_Instance = new Africa_Join_Recv();
	public static Africa_Join_Recv Instance
	{
		get { return m_Instance; }
	}

	public Africa_Join_Recv()
	{
		// Only true for that static instance; any later new Africa_Join_Recv() skips registering
		// OnCommand and leaves JpGameData null.
		if (m_Instance == null)
		{
			iG_cmdSender.Instance.setRecvFunc(OnCommand);

			JpGameData = S4R_GameData.Instance;
		}
	}
	
	//Recv Function
	public void OnCommand(Bralefen.Common.Command command)
	{
		// Cases call through Africa_Join_Recv.Instance rather than this, so the static instance's
		// state and delegates are used. Command types without a case are ignored.
		Thread mThread;
		switch(command.type)					
		{
			case Africa_Protocol.AFRICA_G2U_JOIN_LOBBY_COMPLETE:
				Africa_Join_Recv.Instance.Recv_JoinLobbyComplete(command);
				// Join completion also arms the sender: init registers the send paths and resets
				// the spin guard to -1, which lets the first spin through.
				Africa_Join_Send.Instance.init();
				break;
			case Africa_Protocol.AFRICA_G2U_SPIN_ACK:
				// Only the spin reply is parsed off the delivering thread, so dgSpinAck runs on
				// the new thread rather than on the one that called OnCommand.
				SpinAckCom = command;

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
	/// Reads the join reply in the order JoinLocalServer writes it: result, theme, game setting,
	/// recovery data, jackpot board values, reel strips. The result is read to advance the stream
	/// but is not tested.
	/// </summary>
	public void Recv_JoinLobbyComplete(Bralefen.Common.Command data)
	{
		int iResult = data.ReadInt32();
		
		Africa_GameData.m_themeSetting = data.ReadObject<iG17_ThemeSetting>();
		Africa_GameData.m_gameSetting = data.ReadObject<iG17_GameSetting>();
		Africa_GameData.m_recoverData = data.ReadObject<iG17_RecoverData>();
		Africa_GameData.m_curJPBoardValues = data.ReadVector<Int32>();
		
		Africa_GameData.m_ReelInfo = data.ReadObject<iG17_ReelInfo>();

		// Copies the recovered face element by element into a new list, so the two
		// m_vecMainReelFace fields are distinct lists with equal contents.
		Africa_GameData.m_vecMainReelFace = new List<int>();
		Africa_GameData.m_recoverData.m_vecMainReelFace.ForEach(i=>{Africa_GameData.m_vecMainReelFace.Add(i);});
			
		// The flag is set before the callback, so the handler already sees the join as complete.
		Africa_GameData.m_bJoinLobbyComplete = true;
		dgJoinLobbyComplete();
		
		DebugConsole.Log(DateTime.Now + "  " + "\n===== Recv_JoinLobbyComplete OK =====");
	}
	
	/// <summary>
	/// Reads SpinAckCom in the layout OnRecvSpinReq writes: result, next status, total win, first
	/// face, main face after wild expansion, winning lines. The result is not tested; for a refused
	/// spin the local reply fills these fields with the current status, a zero win and the old face
	/// twice.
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

	/// <summary>
	/// Same layout as Recv_SpinAckThread, read from the passed command on the caller's thread.
	/// </summary>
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
	
	/// <summary>
	/// With the local server, the status read here is GAME_STU_BONUSGAME when the settled spin
	/// showed three or more bonus symbols.
	/// </summary>
	public void Recv_SpinSettleAck(Bralefen.Common.Command data)
	{
		int iLastResult = data.ReadInt32();
		Africa_GameData.m_iNextStatus = data.ReadInt32();
		dgSpinSettleAck();
	}
	
	/// <summary>
	/// Reads result, next status, remaining picks and level. The local reply carries all four even
	/// when it refuses, so reading without a result check keeps the stream aligned.
	/// </summary>
	public void Recv_BonusStartAck(Bralefen.Common.Command data)
	{
		int nLastResult = data.ReadInt32();
		Africa_GameData.m_iNextStatus = data.ReadInt32();
		Africa_GameData.m_iRemainingBonusTimes = data.ReadInt32();
		Africa_GameData.m_iCurBonusLevel = data.ReadInt32();
		
		// The start reply is answered with the start-settle request before dgBonusStartAck is
		// notified.
		Africa_Join_Send.Instance.Send_BonusStartSettleReq();
		
		dgBonusStartAck();
	}
	
	public void Recv_BonusStartSettleAck(Bralefen.Common.Command data)
	{
		int nLastResult = data.ReadInt32();
		Africa_GameData.m_iNextStatus = data.ReadInt32();
		dgBonusStartSettleAck();
	}
	
	/// <summary>
	/// Seven ints, matching OnRecvBonusSpinReq: result, next status, remaining picks, this pick's
	/// win, accumulated bonus win, drawn item (a BONUS_SYMBOL_ value), level.
	/// </summary>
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
	
	/// <summary>
	/// The status returns to GAME_STU_MAINGAME only after the last pick; the local server credits
	/// the bonus win on this settle only in that case.
	/// </summary>
	public void Recv_BonusSettleAck(Bralefen.Common.Command data)
	{
		int nLastResult = data.ReadInt32();
		Africa_GameData.m_iNextStatus = data.ReadInt32();
		dgBonusSettleAck();
	}
	
	public void Recv_JPStartAck(Bralefen.Common.Command data)
	{
		int nLastResult = data.ReadInt32();
		// The rest is read only on success. A refusal carries just the result, as OnRecvJPStartReq
		// sends it, and leaves S4R_GameData and dgJPStartAck untouched.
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
	
	public void Recv_JPSpinAck(Bralefen.Common.Command data)
	{
		int nLastResult = data.ReadInt32();
		// Same success gate as Recv_JPStartAck. On success it reads status, remaining times, this
		// and accumulated scores, level, score map, final win type and amount, then the jackpot
		// values.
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
	
	public void Recv_JPSettleAck(Bralefen.Common.Command data)
	{
		// Unlike start and spin, the settle reads the status without testing the result and always
		// fires dgJPSettleAck; OnRecvJPSettleReq writes both ints even when refusing.
		int nLastResult = data.ReadInt32();
		JpGameData.m_iNextStatus = data.ReadInt32();
		dgJPSettleAck();
	}
	
	public void Recv_CheatAck(Bralefen.Common.Command data)
	{
		// The result is read and not tested; the next int becomes Africa_GameData.m_iCheatItem.
		int iResult = data.ReadInt32();
		Africa_GameData.m_iCheatItem = data.ReadInt32();
		dgCheatAck();
	}
	
	public void Recv_BroadcastJPAck(Bralefen.Common.Command data)
	{
		// The broadcast has no result code, only the jackpot value list.
		JpGameData.m_vecJPValues = data.ReadVector<Int32>();  // System.Collections.Generic.List<int>
		dgBroadcastJPAck();
	}
}


/// <summary>
/// Builds request commands. Most go through iG_cmdSender.SendToServerCommand, while Send_CheatReq
/// and Send_AliveAck call Africa_Client.SendCommand directly.
/// </summary>
public class Africa_Join_Send
{
	private static Africa_Join_Send m_Instance = new Africa_Join_Send();
	public static Africa_Join_Send Instance
	{
		get { return m_Instance; }
	}
	
	/// <summary>
	/// Raised by Send_CheatReq and cleared by each spin, bonus pick and jackpot pick request, so it
	/// marks a cheat request sent since the last of those.
	/// </summary>
	public bool m_bSendCheat = false;
	
	/// <summary>
	/// Type of the last guarded request: -1 after init, AFRICA_U2G_SPIN_REQ after a spin,
	/// AFRICA_U2G_SPIN_SETTLE_REQ after a settle. Bonus and jackpot requests leave it unchanged.
	/// </summary>
	private int m_iPre = -1; 
	
	public void init()
	{
		// Registers Africa_Client.SendCommand and the local server's OnRecvClientCommand as the
		// two send paths; iG_cmdSender decides which one SendToServerCommand uses.
		iG_cmdSender.Instance.setSendFunc(AfricanWildlife.Africa_Client.Instance.SendCommand, Africa_LocalSever.Instance.OnRecvClientCommand);
		
		m_iPre = -1;
	}
	
	public void Send_SpinReq(int linebet, int lines=50)
	{
		// Blocks a second spin until the first is settled. Example: spin (m_iPre 10); a second
		// spin is refused with a warning; settle (m_iPre 13); the next spin is then allowed.
		if (m_iPre == Africa_Protocol.AFRICA_U2G_SPIN_REQ)
		{
			DebugConsole.Log("Send return!  m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}
		m_iPre = Africa_Protocol.AFRICA_U2G_SPIN_REQ;
		
		// The body is line bet, then line count, the order OnRecvSpinReq reads them.
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_SPIN_REQ);
		cmd.WriteInt32(linebet);
		cmd.WriteInt32(lines);
		
		iG_cmdSender.Instance.SendToServerCommand(cmd);
		
		// Recorded after sending, whatever the reply; for example, a line bet of 5 on 50 lines
		// gives 250.
		Africa_GameData.m_iTotalBet = linebet  * lines;
		m_bSendCheat = false;
	}
	
	public void Send_SpinSettleReq()
	{
		// Settling is allowed only directly after a spin request, so a repeated settle is refused.
		if (m_iPre != Africa_Protocol.AFRICA_U2G_SPIN_REQ)
		{
			DebugConsole.Log("Send return!  m_iPre = " + m_iPre, DebugConsole.MessageType.WARNING);
			return;
		}
		m_iPre = Africa_Protocol.AFRICA_U2G_SPIN_SETTLE_REQ;
		
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_SPIN_SETTLE_REQ);
		iG_cmdSender.Instance.SendToServerCommand(cmd);
	}
	
	public void Send_BonusStartReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_BONUSGAME_START_REQ);
		iG_cmdSender.Instance.SendToServerCommand(cmd);
	}
	
	/// <summary>
	/// Sent by Recv_BonusStartAck as soon as the start reply arrives.
	/// </summary>
	public void Send_BonusStartSettleReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_BONUSGAME_START_SETTLE_REQ);
		iG_cmdSender.Instance.SendToServerCommand(cmd);
	}
	
	public void Send_BonusSpinReq(int m_iSelectLocation)
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_BONUSGAME_SPIN_REQ);
		// The location is the only body field.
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
	
	public void Send_CheatReq(int cheatItem)
	{
		// The flag is raised before sending, and the command goes straight to Africa_Client, not
		// through iG_cmdSender.
		m_bSendCheat = true;
		
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_CHEAT_REQ);
		cmd.WriteInt32(cheatItem);
		AfricanWildlife.Africa_Client.Instance.SendCommand(cmd);
	}

	public void Send_AliveAck()
	{
		// AFRICA_U2G_ALIVE_ACK shares code 101 with AFRICA_G2U_ALIVE_REQ.
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_U2G_ALIVE_ACK);
		AfricanWildlife.Africa_Client.Instance.SendCommand(cmd);
	}
}


/// <summary>
/// A fake server that answers requests locally. Each reply is passed back through
/// iG_cmdSender.SendToClientCommand. It keeps the local balance (reported through Africa_Client),
/// draws the reels from the strips it sends at join, pays the fifty lines from the odds it sends,
/// and runs the bonus game; every reply is written in the order Africa_Join_Recv reads it.
/// </summary>
public class Africa_LocalSever
{
	/// <summary>
	/// Set only for the static instance, for the same reason as in Africa_Join_Recv; every reply is
	/// routed back through it.
	/// </summary>
	iG_cmdSender m_cmdSender;

	private static Africa_LocalSever m_Instance = new Africa_LocalSever();
	public static Africa_LocalSever Instance
	{
		get { return m_Instance; }
	}

	public Africa_LocalSever()
	{
		if (m_Instance == null)
		{
			m_cmdSender = iG_cmdSender.Instance;
		}
	}

	// Symbols: 0..9 pay on the fifty lines, WILD (11) stands for them and lands stacked on the
	// middle reels, BONUS (13) anywhere starts the bonus game from three on.
	public const int NUM_REEL = 5;
	public const int NUM_LINE = 50;
	/// <summary>
	/// Starting balance, restored on every JoinLocalServer call.
	/// </summary>
	public const int DEF_LOCAL_MONEY = 10000;
	/// <summary>
	/// Bonus symbols needed anywhere on the 15-cell main face; their count also becomes the number
	/// of picks.
	/// </summary>
	const int BONUS_MIN_COUNT = 3;
	/// <summary>
	/// Cap for m_iBonusLevel; it is also the length of BONUS_LEVEL_ODDS, which is indexed by level
	/// minus one.
	/// </summary>
	const int BONUS_MAX_LEVEL = 10;

	/// <summary>
	/// Read as ODDS[symbol, NUM_REEL - count], so five of a kind is column 0 and two of a kind is
	/// column 3, and rows with a zero there pay nothing for two. Example: four of symbol 1 at line
	/// bet 2 pays 200 × 2 = 400.
	/// </summary>
	static readonly int[,] ODDS = {     // 5, 4, 3, 2 of a kind, for symbols 0..9 (1..5 the animals)
		{50,10,5,0}, {1000,200,50,5}, {500,150,40,3}, {300,100,30,2}, {200,75,20,0},
		{150,50,15,0}, {100,30,10,0}, {100,30,10,0}, {75,20,5,0}, {75,20,5,0},
	};
	/// <summary>
	/// One strip per reel. Wilds (11) sit only on reels 1 to 3, the same reels OnRecvSpinReq
	/// expands. Every value fits the sbyte used at join.
	/// </summary>
	static readonly int[][] REELS = {
		new int[] {6,1,9,7,13,2,8,0,6,3,9,5,7,4,8,13,0,6,2,9,7,1,8,0,5,6,3,9,4,7},
		new int[] {7,0,11,8,2,6,13,9,1,7,4,0,8,11,6,3,9,5,7,13,0,8,2,6,9,1,4,7,3,8},
		new int[] {8,6,0,11,9,3,7,13,1,6,8,4,9,0,11,7,2,6,5,13,8,9,1,7,0,3,6,8,11,4},
		new int[] {9,1,7,11,6,0,8,4,13,9,2,7,6,11,0,5,8,3,9,13,6,7,1,8,0,11,2,9,4,6},
		new int[] {0,8,6,2,9,13,7,1,8,4,6,0,9,3,7,13,5,8,6,1,9,7,0,2,8,4,6,9,3,7},
	};
	// The row (0 top, 1 middle, 2 bottom) of each reel on each of the fifty lines.
	static readonly string[] LINES = {
		"11111","00000","22222","01210","21012","00100","22122","12221","10001","11011",
		"11211","10101","12121","01110","21112","01010","21212","10201","00022","22200",
		"01221","21001","00011","22211","10012","12210","02020","20202","01012","21210",
		"10121","12101","00210","22010","02110","20112","10100","12122","00120","22102",
		"01100","21122","11000","11222","01000","21222","00010","22212","10000","12222",
	};
	// Bonus item odds, times the line bet: lion, elephant, rhinoceros, zebra, ostrich.
	static readonly int[] BONUS_SYMBOL_ODDS = { 50, 30, 20, 10, 5 };
	// Level multipliers of the bonus, level 1..10.
	static readonly int[] BONUS_LEVEL_ODDS = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

	/// <summary>
	/// Lowered by each accepted bet and raised only by the spin and bonus settle handlers.
	/// </summary>
	int m_iMoney;
	/// <summary>
	/// Status echoed in every reply. A spin with enough bonus symbols sets it to
	/// GAME_STU_BONUSGAME, and the last pick sets it back to main.
	/// </summary>
	int m_iNextStatus = Africa_Protocol.GAME_STU_MAINGAME;
	/// <summary>
	/// Line bet of the last accepted spin, reused to scale bonus pick wins.
	/// </summary>
	int m_iLineBet;
	/// <summary>
	/// Spin win held until OnRecvSpinSettleReq credits it; a refused spin zeroes it.
	/// </summary>
	int m_iPendingWin;
	/// <summary>
	/// Last main face, written into both face slots of a refused spin's reply.
	/// </summary>
	List<int> m_vecFace = new List<int>();
	/// <summary>
	/// Picks left, current level (1..BONUS_MAX_LEVEL) and accumulated win of the running bonus
	/// game. The spin that triggers the game resets all three.
	/// </summary>
	int m_iRemainingBonusTimes;
	int m_iBonusLevel;
	int m_iBonusWin;

	/// <summary>
	/// Starts the local game: keeps a DEF_LOCAL_MONEY balance (reported through Africa_Client) and
	/// answers the join with the theme, the odds, the reels and a first face, in the order
	/// Recv_JoinLobbyComplete reads them.
	/// </summary>
	public void JoinLocalServer()
	{
		// Each join resets balance, status and pending win; the bonus fields keep their values.
		m_iMoney = DEF_LOCAL_MONEY;
		m_iNextStatus = Africa_Protocol.GAME_STU_MAINGAME;
		m_iPendingWin = 0;
		AfricanWildlife.Africa_Client.Instance.OnMoneyChanged(m_iMoney);

		iG17_ThemeSetting theme = new iG17_ThemeSetting();
		theme.m_iRatio = 1;
		theme.m_iMinLineBet = 1;
		theme.m_iMaxLineBet = 20;
		// 20 × 50 = 1000.
		theme.m_iMaxBet = theme.m_iMaxLineBet * NUM_LINE;
		theme.m_iMaxGate = 10000000;
		theme.m_iMinGate = 0;
		theme.m_vecLineBetRange = new List<short> { 1, 2, 5, 10, 20 };

		iG17_GameSetting setting = new iG17_GameSetting();
		// One iG17_GameOdds per ODDS row, with columns 0..3 mapped to five down to two of a kind.
		for (int s = 0; s < ODDS.GetLength(0); s++)
		{
			setting.m_vecMainSymbolOdds.Add(new iG17_GameOdds { m_iOdds5Symbol = ODDS[s, 0], m_iOdds4Symbol = ODDS[s, 1], m_iOdds3Symbol = ODDS[s, 2], m_iOdds2Symbol = ODDS[s, 3] });
		}
		setting.m_vecBonusSymbolOdds.AddRange(BONUS_SYMBOL_ODDS);
		setting.m_vecBonusLevelOdds.AddRange(BONUS_LEVEL_ODDS);

		iG17_ReelInfo reelInfo = new iG17_ReelInfo();
		foreach (int[] strip in REELS)
		{
			iG17_ReelData data = new iG17_ReelData();
			foreach (int s in strip) data.Reel.Add((sbyte)s);
			reelInfo.m_vecMainGameReel.Add(data);
		}

		// Drawn here so the client has a starting face; it also becomes m_vecFace, which a refused
		// first spin echoes.
		m_vecFace = _drawFace();
		iG17_RecoverData recover = new iG17_RecoverData();
		recover.m_iStatus = Africa_Protocol.GAME_STU_MAINGAME;
		// Copied so the recovery data does not share its list with m_vecFace.
		recover.m_vecMainReelFace = new List<int>(m_vecFace);

		// The write order must match Recv_JoinLobbyComplete; the jackpot board goes out as an
		// empty list.
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_JOIN_LOBBY_COMPLETE);
		cmd.WriteInt32(Africa_Protocol.RESULT_SUCCESSFUL);
		cmd.WriteObject(theme);
		cmd.WriteObject(setting);
		cmd.WriteObject(recover);
		cmd.WriteVector<int>(new List<int>());
		cmd.WriteObject(reelInfo);
		m_cmdSender.SendToClientCommand(cmd);
	}

	public void OnRecvClientCommand(Bralefen.Common.Command cmd)
	{
		// Each request type with a case is answered through m_cmdSender with the handler's
		// command; unlisted types, such as AFRICA_U2G_ALIVE_ACK, are dropped without a reply.
		switch (cmd.type)
		{
			case Africa_Protocol.AFRICA_U2G_SPIN_REQ:
				m_cmdSender.SendToClientCommand(OnRecvSpinReq(cmd));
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
				m_cmdSender.SendToClientCommand(OnRecvBonusSpinReq(cmd));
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

	/// <summary>One random stop per reel; the face is row-major, five per row.</summary>
	List<int> _drawFace()
	{
		// Cells are indexed row * NUM_REEL + reel: row 0 fills 0..4, row 1 fills 5..9, row 2 fills
		// 10..14. Unity's int Random.Range excludes its upper bound, so stop is always a valid
		// strip index.
		int[] face = new int[NUM_REEL * 3];
		for (int r = 0; r < NUM_REEL; r++)
		{
			int stop = UnityEngine.Random.Range(0, REELS[r].Length);
			for (int row = 0; row < 3; row++)
			{
				// Rows take consecutive strip entries and wrap; on a 30-entry strip, a stop of 29
				// gives entries 29, 0, 1.
				face[row * NUM_REEL + r] = REELS[r][(stop + row) % REELS[r].Length];
			}
		}
		return new List<int>(face);
	}

	/// <summary>
	/// Takes the bet (line bet times lines), draws the first face, grows a wild on a middle reel
	/// over its whole column for the main face, and pays each line its longest run from the left
	/// (wilds stand in) times the line bet. Three bonus symbols or more lead to the bonus game.
	/// </summary>
	private Bralefen.Common.Command OnRecvSpinReq(Bralefen.Common.Command req)
	{
		int iLineBet = req.ReadInt32();
		int iLines = req.ReadInt32();
		int iResult = Africa_Protocol.RESULT_SUCCESSFUL;
		// Checks run in order, so only the first failing rule is reported. Example: with a balance
		// of 600, a line bet of 20 passes the range checks, but 20 × 50 = 1000 exceeds 600, giving
		// CHARGE_FAILED_INSUFFICIENT_CREDIT.
		if (iLines != NUM_LINE) iResult = Africa_Protocol.SPIN_FAILED_INVALID_BET_LINE_COUNTS;
		else if (iLineBet <= 0) iResult = Africa_Protocol.SPIN_FAILED_MINUS_BET;
		else if (iLineBet > 20) iResult = Africa_Protocol.SPIN_FAILED_OVER_MAXBET;
		else if (iLineBet * iLines > m_iMoney) iResult = Africa_Protocol.CHARGE_FAILED_INSUFFICIENT_CREDIT;

		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_SPIN_ACK);
		cmd.WriteInt32(iResult);
		// A refused spin takes no money and keeps the status, but still writes every field so the
		// client's fixed-layout read stays aligned.
		if (iResult != Africa_Protocol.RESULT_SUCCESSFUL)
		{
			m_iPendingWin = 0;
			cmd.WriteInt32(m_iNextStatus);
			cmd.WriteInt32(0);
			cmd.WriteVector<int>(m_vecFace);
			cmd.WriteVector<int>(m_vecFace);
			cmd.WriteVector<iG17_WinLine>(new List<iG17_WinLine>());
			return cmd;
		}
		m_iLineBet = iLineBet;
		// The bet is taken now; winnings return only with the settle request.
		m_iMoney -= iLineBet * iLines;
		AfricanWildlife.Africa_Client.Instance.OnMoneyChanged(m_iMoney);

		List<int> first = _drawFace();
		List<int> main = new List<int>(first);
		// Covers reels 1..3 only; cells r, r+5 and r+10 are that reel's top, middle and bottom.
		// One wild anywhere in the column turns all three cells of main into wilds, while first
		// keeps the drawn face.
		for (int r = 1; r < NUM_REEL - 1; r++)
		{
			if (first[r] == Africa_Protocol.MAIN_SYMBOL_WILD || first[r + 5] == Africa_Protocol.MAIN_SYMBOL_WILD || first[r + 10] == Africa_Protocol.MAIN_SYMBOL_WILD)
			{
				main[r] = main[r + 5] = main[r + 10] = Africa_Protocol.MAIN_SYMBOL_WILD;
			}
		}
		m_vecFace = main;

		List<iG17_WinLine> lines = new List<iG17_WinLine>();
		int iTotalWin = 0;
		for (int l = 0; l < NUM_LINE; l++)
		{
			int iSymbol = -1;
			int iCount = 0;
			for (int r = 0; r < NUM_REEL; r++)
			{
				// The LINES digit gives the row; for example, "01210" reads cells 0, 6, 12, 8, 4.
				int s = main[(LINES[l][r] - '0') * NUM_REEL + r];
				// Wilds extend the run without fixing its symbol, so leading wilds join whatever
				// symbol follows them.
				if (s == Africa_Protocol.MAIN_SYMBOL_WILD) { iCount++; continue; }
				// The first non-wild fixes the symbol; a bonus symbol or any other symbol ends the
				// run.
				if (s == Africa_Protocol.MAIN_SYMBOL_BONUS || (iSymbol >= 0 && s != iSymbol)) break;
				iSymbol = s;
				iCount++;
			}
			if (iSymbol < 0) iSymbol = Africa_Protocol.MAIN_SYMBOL_LION;     // a line of wilds pays as lions
			// A count below 2, or a zero table entry, means this line wins nothing.
			int iOdds = iCount >= 2 ? ODDS[iSymbol, NUM_REEL - iCount] : 0;
			if (iOdds <= 0) continue;
			iG17_WinLine win = new iG17_WinLine { m_iLineIndex = l, m_iLineWinValue = iOdds * iLineBet };
			// The mask marks the first iCount reels, the run's cells from the left.
			for (int r = 0; r < NUM_REEL; r++) win.m_vecSymbolWin.Add((byte)(r < iCount ? 1 : 0));
			lines.Add(win);
			iTotalWin += win.m_iLineWinValue;
		}
		// Counted on main, so a bonus symbol on a reel turned wild no longer counts.
		int iBonus = main.FindAll(s => s == Africa_Protocol.MAIN_SYMBOL_BONUS).Count;
		m_iNextStatus = Africa_Protocol.GAME_STU_MAINGAME;
		// Example: four bonus symbols give four picks, starting at level 1.
		if (iBonus >= BONUS_MIN_COUNT)
		{
			m_iNextStatus = Africa_Protocol.GAME_STU_BONUSGAME;
			m_iRemainingBonusTimes = iBonus;
			m_iBonusLevel = 1;
			m_iBonusWin = 0;
		}
		m_iPendingWin = iTotalWin;

		cmd.WriteInt32(m_iNextStatus);
		cmd.WriteInt32(iTotalWin);
		cmd.WriteVector<int>(first);
		cmd.WriteVector<int>(main);
		cmd.WriteVector<iG17_WinLine>(lines);
		return cmd;
	}

	/// <summary>Pays the spin's win.</summary>
	private Bralefen.Common.Command OnRecvSpinSettleReq()
	{
		// Clearing the pending win means a repeated settle adds nothing.
		m_iMoney += m_iPendingWin;
		m_iPendingWin = 0;
		AfricanWildlife.Africa_Client.Instance.OnMoneyChanged(m_iMoney);

		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_SPIN_SETTLE_ACK);
		cmd.WriteInt32(Africa_Protocol.RESULT_SUCCESSFUL);
		cmd.WriteInt32(m_iNextStatus);

		return cmd;
	}

	/// <summary>Result, next status, remaining picks, level (Recv_BonusStartAck).</summary>
	private Bralefen.Common.Command OnRecvBonusStartReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_BONUSGAME_START_ACK);
		// Refuses unless a triggering spin set the bonus status, but always writes all four
		// fields.
		cmd.WriteInt32(m_iNextStatus == Africa_Protocol.GAME_STU_BONUSGAME ? Africa_Protocol.RESULT_SUCCESSFUL : Africa_Protocol.SPIN_FAILED_UNKNOWN);
		cmd.WriteInt32(m_iNextStatus);
		cmd.WriteInt32(m_iRemainingBonusTimes);
		cmd.WriteInt32(m_iBonusLevel);
		return cmd;
	}

	private Bralefen.Common.Command OnRecvBonusStartSettleReq()
	{
		// Changes no state and only echoes the status.
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_BONUSGAME_START_SETTLE_ACK);
		cmd.WriteInt32(Africa_Protocol.RESULT_SUCCESSFUL);
		cmd.WriteInt32(m_iNextStatus);
		return cmd;
	}

	/// <summary>
	/// One pick: an animal pays its odds times the level times the line bet, the next-stage item
	/// raises the level (up to BONUS_MAX_LEVEL), the space pays nothing. Each pick uses one of the
	/// remaining times; after the last the game goes back to the main game. The reply is result,
	/// next status, remaining times, this win, accumulated win, item, level (Recv_BonusSpinAck).
	/// </summary>
	private Bralefen.Common.Command OnRecvBonusSpinReq(Bralefen.Common.Command req)
	{
		req.ReadInt32();     // the picked place decides nothing: the item is drawn
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_BONUSGAME_SPIN_ACK);
		// A pick outside the bonus game, or with no picks left, is refused in the same seven-field
		// layout with no state change.
		if (m_iNextStatus != Africa_Protocol.GAME_STU_BONUSGAME || m_iRemainingBonusTimes <= 0)
		{
			cmd.WriteInt32(Africa_Protocol.SPIN_FAILED_UNKNOWN);
			cmd.WriteInt32(m_iNextStatus);
			cmd.WriteInt32(0);
			cmd.WriteInt32(0);
			cmd.WriteInt32(m_iBonusWin);
			cmd.WriteInt32(Africa_Protocol.BONUS_SYMBOL_SPACE);
			cmd.WriteInt32(m_iBonusLevel);
			return cmd;
		}
		// Uniform over 0..6, because the upper bound is excluded: five animals, next stage and
		// space.
		int iItem = UnityEngine.Random.Range(Africa_Protocol.BONUS_SYMBOL_LION, Africa_Protocol.BONUS_SYMBOL_SPACE + 1);
		int iThisWin = 0;
		if (iItem <= Africa_Protocol.BONUS_SYMBOL_OSTRICH)
		{
			// Bonus items index BONUS_SYMBOL_ODDS directly from 0. Example: zebra (3) at level 2
			// with line bet 5 gives 10 × 2 × 5 = 100.
			iThisWin = BONUS_SYMBOL_ODDS[iItem] * BONUS_LEVEL_ODDS[m_iBonusLevel - 1] * m_iLineBet;
		}
		else if (iItem == Africa_Protocol.BONUS_SYMBOL_NEXTSTAGE && m_iBonusLevel < BONUS_MAX_LEVEL)
		{
			// At BONUS_MAX_LEVEL, a next-stage draw acts like a space.
			m_iBonusLevel++;
		}
		m_iBonusWin += iThisWin;
		m_iRemainingBonusTimes--;
		// The last pick returns the status to the main game, which lets OnRecvBonusSettleReq pay.
		if (m_iRemainingBonusTimes == 0)
		{
			m_iNextStatus = Africa_Protocol.GAME_STU_MAINGAME;
		}
		cmd.WriteInt32(Africa_Protocol.RESULT_SUCCESSFUL);
		cmd.WriteInt32(m_iNextStatus);
		cmd.WriteInt32(m_iRemainingBonusTimes);
		cmd.WriteInt32(iThisWin);
		cmd.WriteInt32(m_iBonusWin);
		cmd.WriteInt32(iItem);
		cmd.WriteInt32(m_iBonusLevel);
		return cmd;
	}

	/// <summary>Pays the bonus game's whole win once its picks are used up.</summary>
	private Bralefen.Common.Command OnRecvBonusSettleReq()
	{
		// Before the picks are used up, the settle succeeds but pays nothing, and the accumulated
		// win waits for a later settle.
		if (m_iNextStatus == Africa_Protocol.GAME_STU_MAINGAME)
		{
			m_iMoney += m_iBonusWin;
			m_iBonusWin = 0;
			AfricanWildlife.Africa_Client.Instance.OnMoneyChanged(m_iMoney);
		}
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_BONUSGAME_SETTLE_ACK);
		cmd.WriteInt32(Africa_Protocol.RESULT_SUCCESSFUL);
		cmd.WriteInt32(m_iNextStatus);
		return cmd;
	}

	/// <summary>
	/// This game has no jackpot round of its own (the local game never enters GAME_STU_JPGAME):
	/// the jackpot requests are refused, and Recv_JPStartAck and Recv_JPSpinAck skip a refusal.
	/// </summary>
	private Bralefen.Common.Command OnRecvJPStartReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_JPGAME_START_ACK);
		cmd.WriteInt32(Africa_Protocol.SPIN_FAILED_UNKNOWN);
		return cmd;
	}

	private Bralefen.Common.Command OnRecvJPSpinReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_JPGAME_SPIN_ACK);
		cmd.WriteInt32(Africa_Protocol.SPIN_FAILED_UNKNOWN);
		return cmd;
	}

	private Bralefen.Common.Command OnRecvJPSettleReq()
	{
		Bralefen.Common.Command cmd = new Bralefen.Common.Command((byte)Africa_Protocol.AFRICA_G2U_JPGAME_SETTLE_ACK);
		cmd.WriteInt32(Africa_Protocol.SPIN_FAILED_UNKNOWN);
		cmd.WriteInt32(m_iNextStatus);
		return cmd;
	}

	private void OnRecvCheatReq(Bralefen.Common.Command cmd)
	{
	}
}
