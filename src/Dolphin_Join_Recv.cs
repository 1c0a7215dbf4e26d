using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Routes Dolphin's server commands to handlers that fill Dolphin_GameData and then raise the
/// delegate the screen set (when one is set). Aladdin_Join_Recv also passes its charge-failed reply
/// and the bonus codes 40 and 41 here.
/// </summary>
public class Dolphin_Join_Recv
{
	static Dolphin_Join_Recv m_Instance = new Dolphin_Join_Recv();
	public delegate void delegateDef();
	public delegateDef dgJoinLobbyComplete = null;
	public delegateDef dgSpinAck = null;
	public delegateDef dgSpinSettleAck = null;
	public delegateDef dgFeverSpinAck = null;
	public delegateDef dgFeverSettleAck = null;
	public delegateDef dgBonusSpinAck = null;
	public delegateDef dgBonusSettleAck = null;

	public static Dolphin_Join_Recv Instance
	{
		get { return m_Instance; }
	}

	public void OnCommand(Bralefen.Common.Command command)
	{
		switch (command.type)
		{
		case (byte)Dolphin_Protocol.DOLPHIN_G2U_JOIN_LOBBY_COMPLETE:
			Recv_JoinLobbyComplete(command);
			// Send state is reset only after the join data has been stored.
			Dolphin_Join_Send.Instance.init();
			break;
		case (byte)Dolphin_Protocol.DOLPHIN_G2U_SPIN_ACK:			Recv_SpinAck(command);			break;
		case (byte)Dolphin_Protocol.DOLPHIN_G2U_CHARGE_FAILED:		Recv_ChargeFailed(command);		break;
		case (byte)Dolphin_Protocol.DOLPHIN_G2U_SPIN_SETTLE_ACK:	Recv_SpinSettleAck(command);	break;
		case (byte)Dolphin_Protocol.DOLPHIN_G2U_FEVER_SPIN_ACK:		Recv_FeverSpinAck(command);		break;
		case (byte)Dolphin_Protocol.DOLPHIN_G2U_FEVER_SETTLE_ACK:	Recv_FeverSettleAck(command);	break;
		case (byte)Dolphin_Protocol.DOLPHIN_G2U_BONUS_SPIN_ACK:		Recv_BonusSpinAck(command);		break;
		case (byte)Dolphin_Protocol.DOLPHIN_G2U_BONUS_SETTLE_ACK:	Recv_BonusSettleAck(command);	break;
		}
	}

	static void _raise(delegateDef dg)
	{
		if (dg != null)
			dg();
	}

	/// <summary>
	/// Reads result, theme, game setting and recover data, in the server's write order; the face
	/// is copied from the recover data.
	/// </summary>
	public void Recv_JoinLobbyComplete(Bralefen.Common.Command data)
	{
		DebugConsole.Log("===== Recv_JoinLobbyComplete =====", DebugConsole.MessageType.INPUT);
		int rslt = data.ReadInt32();
		Dolphin_GameData.m_ThemeSetting = data.ReadObject<iG01_ThemeSetting>();
		Dolphin_GameData.m_gameSetting = data.ReadObject<iG01_GameSetting>();
		Dolphin_GameData.m_recoverData = data.ReadObject<iG01_RecoverData>();
		Dolphin_GameData.m_mainReelFace = new List<int>(Dolphin_GameData.m_recoverData.m_mainReelFace);
		Dolphin_GameData.m_feverSymbol = Dolphin_GameData.m_recoverData.m_feverSymbol;
		Dolphin_GameData.m_bJoinLobbyComplete = true;
		_raise(dgJoinLobbyComplete);
	}

	/// <summary>
	/// Result, next status, fever symbol, total win, face and win lines.
	/// </summary>
	public void Recv_SpinAck(Bralefen.Common.Command data)
	{
		DebugConsole.Log("===== Recv_SpinAck =====", DebugConsole.MessageType.INPUT);
		int result = data.ReadInt32();
		Dolphin_GameData.m_nextStatus = data.ReadInt32();
		Dolphin_GameData.m_feverSymbol = data.ReadInt32();
		Dolphin_GameData.m_totalWin = data.ReadInt32();
		Dolphin_GameData.m_mainReelFace = data.ReadVector<int>();
		Dolphin_GameData.m_winLines = data.ReadVector<iG01_WinLine>();
		_raise(dgSpinAck);
	}

	public void Recv_SpinSettleAck(Bralefen.Common.Command data)
	{
		DebugConsole.Log("===== Recv_SpinSettleAck =====", DebugConsole.MessageType.INPUT);
		int result = data.ReadInt32();
		Dolphin_GameData.m_nextStatus = data.ReadInt32();
		_raise(dgSpinSettleAck);
	}

	/// <summary>
	/// Result, next status, fever total win and the fever face.
	/// </summary>
	public void Recv_FeverSpinAck(Bralefen.Common.Command data)
	{
		DebugConsole.Log("===== Recv_FeverSpinAck =====", DebugConsole.MessageType.INPUT);
		int result = data.ReadInt32();
		Dolphin_GameData.m_nextStatus = data.ReadInt32();
		Dolphin_GameData.m_totalWin = data.ReadInt32();
		Dolphin_GameData.m_mainReelFace = data.ReadVector<int>();
		_raise(dgFeverSpinAck);
	}

	public void Recv_FeverSettleAck(Bralefen.Common.Command data)
	{
		DebugConsole.Log("===== Recv_FeverSettleAck =====", DebugConsole.MessageType.INPUT);
		int result = data.ReadInt32();
		Dolphin_GameData.m_nextStatus = data.ReadInt32();
		_raise(dgFeverSettleAck);
	}

	/// <summary>
	/// The spin was refused for want of money: error, lines, bet and balance, read for the log.
	/// </summary>
	public void Recv_ChargeFailed(Bralefen.Common.Command data)
	{
		DebugConsole.Log("===== Recv_ChargeFailed =====", DebugConsole.MessageType.INPUT);
		int error = data.ReadInt32();
		int lines = data.ReadInt32();
		int bet = data.ReadInt32();
		int moneyBalance = data.ReadInt32();
		DebugConsole.Log(DateTime.Now + " ===== Recv_ChargeFailed OK ===== error = " + error + ", lines = " + lines + ", bet = " + bet + ", money = " + moneyBalance, DebugConsole.MessageType.WARNING);
	}

	/// <summary>
	/// A chest opened: result, next status, symbol in the chest (0 shark, 6 star = next stage), its
	/// odds, the bonus total win, the lives left and the stage level.
	/// </summary>
	public void Recv_BonusSpinAck(Bralefen.Common.Command data)
	{
		DebugConsole.Log("===== Recv_BonusSpinAck =====", DebugConsole.MessageType.INPUT);
		int result = data.ReadInt32();
		Dolphin_GameData.m_nextStatus = data.ReadInt32();
		Dolphin_GameData.m_bonusSymbol = data.ReadInt32();
		Dolphin_GameData.m_bonusOdds = data.ReadInt32();
		Dolphin_GameData.m_totalWin = data.ReadInt32();
		Dolphin_GameData.m_remainingBonusGameTimes = data.ReadInt32();
		Dolphin_GameData.m_level = data.ReadInt32();
		_raise(dgBonusSpinAck);
	}

	public void Recv_BonusSettleAck(Bralefen.Common.Command data)
	{
		DebugConsole.Log("===== Recv_BonusSettleAck =====", DebugConsole.MessageType.INPUT);
		int result = data.ReadInt32();
		Dolphin_GameData.m_nextStatus = data.ReadInt32();
		_raise(dgBonusSettleAck);
	}
}
