using UnityEngine;
using System;

/// <summary>
/// Dolphin's receive handlers. Aladdin_Join_Recv passes the charge-failed reply and the bonus
/// codes 40 and 41 here; the bonus acks raise their delegate for the bonus screen when one is set.
/// </summary>
public class Dolphin_Join_Recv
{
	static Dolphin_Join_Recv m_Instance = new Dolphin_Join_Recv();
	public delegate void delegateDef();
	public delegateDef dgBonusSpinAck = null;
	public delegateDef dgBonusSettleAck = null;

	public static Dolphin_Join_Recv Instance
	{
		get { return m_Instance; }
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

	public void Recv_BonusSpinAck(Bralefen.Common.Command data)
	{
		DebugConsole.Log("===== Recv_BonusSpinAck =====", DebugConsole.MessageType.INPUT);
		if (dgBonusSpinAck != null)
		{
			dgBonusSpinAck();
		}
	}

	public void Recv_BonusSettleAck(Bralefen.Common.Command data)
	{
		DebugConsole.Log("===== Recv_BonusSettleAck =====", DebugConsole.MessageType.INPUT);
		if (dgBonusSettleAck != null)
		{
			dgBonusSettleAck();
		}
	}
}
