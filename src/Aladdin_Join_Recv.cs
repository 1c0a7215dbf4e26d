/*
 * Reads each server packet for this game, stores its fields in Aladdin_GameData, then notifies the
 * game through a per-packet delegate. OnCommand picks the reader by command type. Some types go to
 * Dolphin_Join_Recv instead, and unlisted types are ignored. Each reader pulls values in a fixed
 * order, so a value that is read and not kept, such as the leading result, still has to be read to
 * move past it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Aladdin_Join_Recv : MonoBehaviour {
	static Aladdin_Join_Recv m_Instance = new Aladdin_Join_Recv();
	public delegate void delegateDef();
	/// <summary>
	/// Each delegate is invoked with no null check, so a handler must be set before its packet can
	/// arrive.
	/// </summary>
	public delegateDef dgJoinLobbyComplete = null;
	public delegateDef dgSpinAck = null;
	public delegateDef dgSpinSettleAck = null;
	public delegateDef dgFreeGameStartAck = null;
	public delegateDef dgFreeGameSpinAck = null;
	public delegateDef dgFreeSpinSettleAck = null;
    public delegateDef dgFreeGameResultAck = null;
	
	public static Aladdin_Join_Recv Instance
	{
		get
		{
			return m_Instance;
		}
	}	
	
	/// <summary>
	/// While the static field initializer runs this constructor, m_Instance is still null. Only
	/// that first instance registers OnCommand with iG_cmdSender, and any later instance skips it.
	/// </summary>
	public Aladdin_Join_Recv()
	{
		if(m_Instance == null)
		{
			iG_cmdSender.Instance.setRecvFunc(this.OnCommand);
		}
	}
	
	public void OnCommand(Bralefen.Common.Command command)
	{
        switch (command.type)
        {
            // The join lobby reply also resets the sender through init, but only after
            // Recv_JoinLobbyComplete and its delegate have returned.
            case (byte)Aladdin_Protocol.ALADDIN_G2U_JOIN_LOBBY_COMPLETE:
                Instance.Recv_JoinLobbyComplete(command);
				Aladdin_Join_Send.Instance.init();
				break;
            case (byte)Aladdin_Protocol.ALADDIN_G2U_SPIN_ACK:
                Instance.Recv_SpinAck(command);
				break;
            case (byte)Aladdin_Protocol.ALADDIN_G2U_CHARGE_FAILED:
                Dolphin_Join_Recv.Instance.Recv_ChargeFailed(command);
				break;
            case (byte)Aladdin_Protocol.ALADDIN_G2U_SPIN_SETTLE_ACK:
                Instance.Recv_SpinSettleAck(command);
				break;
            case (byte)Aladdin_Protocol.ALADDIN_G2U_FREEGAME_START_ACK:
                Instance.Recv_FreeGameStartAck(command);
				break;
            case (byte)Aladdin_Protocol.ALADDIN_G2U_FREEGAME_SPIN_ACK:
                Instance.Recv_FreeGameSpinAck(command);
				break;
            case (byte)Aladdin_Protocol.ALADDIN_G2U_FREEGAME_SETTLE_ACK:
                Instance.Recv_FreeGameSettleAck(command);
				break;
            case 40:	// bonus spin ack
                Dolphin_Join_Recv.Instance.Recv_BonusSpinAck(command);
				break;
            case 41:	// bonus settle ack
                Dolphin_Join_Recv.Instance.Recv_BonusSettleAck(command);
				break;

            // Types not listed here, including the cheat ack value, fall through and are ignored.
            default:
                break;
        }
    }
	
	public void Recv_JoinLobbyComplete(Bralefen.Common.Command data)
	{
        DebugConsole.Log("===== Recv_JoinLobbyComplete =====", DebugConsole.MessageType.INPUT);
        // The read order matches the field order of iG12_JoinLobbyComplete: result, theme, game
        // setting, recover data, JP board value, reel info.
        int rslt = data.ReadInt32();
        Aladdin_GameData.m_themeSetting = data.ReadObject<iG12_ThemeSetting>();
        Aladdin_GameData.m_gameSetting = data.ReadObject<iG12_GameSetting>();
        Aladdin_GameData.m_recoverData = data.ReadObject<iG12_RecoverData>();
        Aladdin_GameData.m_curJPBoardValue = data.ReadInt32();
        Aladdin_GameData.m_reelInfo = data.ReadObject<iG12_ReelInfo>();
        // Logs the first five main-game reel lengths. With fewer than five reels this throws
        // ArgumentOutOfRangeException.
        for (int i = 0; i < 5; i++)
        {
            Debug.Log(Aladdin_GameData.m_reelInfo.m_vecMainGameReel[i].m_reelData.Count);
        }

        // Copies the recovered reel face into a new list, so adding to or editing m_mainReelFace
        // does not change m_recoverData.m_mainReelFace.
        Aladdin_GameData.m_mainReelFace = new List<int>();
        Aladdin_GameData.m_recoverData.m_mainReelFace.ForEach(delegate(int i)
        {
            Aladdin_GameData.m_mainReelFace.Add(i);
        });

        // Set before the delegate fires, so its handler already sees the lobby as complete.
        Aladdin_GameData.m_bJoinLobbyComplete = true;
        
        dgJoinLobbyComplete();
    }
	
	public void Recv_SpinAck(Bralefen.Common.Command data)
	{
		DebugConsole.Log("===== Recv_SpinAck =====", DebugConsole.MessageType.INPUT);
        // The result is read and dropped. The spin face, the win lines and the earlier face follow
        // the scalar fields, in that order.
        int result = data.ReadInt32();
        Aladdin_GameData.m_nextStatus = data.ReadInt32();
        Aladdin_GameData.m_FreeSymbol = data.ReadInt32();
        Aladdin_GameData.m_totalWin = data.ReadInt32();
        Aladdin_GameData.m_cIsFeature = data.ReadInt8();
        Aladdin_GameData.m_iScatterWin = data.ReadInt32();

        Aladdin_GameData.m_mainReelFace = data.ReadVector<int>();
        Aladdin_GameData.m_winLines = data.ReadVector<iG12_WinLine>();
        Aladdin_GameData.m_BeforemainReelFace = data.ReadVector<int>();

        DebugConsole.Log("===== Recv_SpinAck OK =====");

        dgSpinAck();
	}

	public void Recv_SpinSettleAck(Bralefen.Common.Command data)
	{
		DebugConsole.Log("===== Recv_SpinSettleAck =====", DebugConsole.MessageType.INPUT);
        // Only the next status is kept from a settle ack.
        int result = data.ReadInt32();
        Aladdin_GameData.m_nextStatus = data.ReadInt32();
		DebugConsole.Log(DateTime.Now + " ===== Recv_SpinSettleAck OK =====");
		dgSpinSettleAck();
	}

	public void Recv_FreeGameStartAck(Bralefen.Common.Command data)
	{
		DebugConsole.Log("===== Recv_FreeGameStartAck =====", DebugConsole.MessageType.INPUT);
        int result = data.ReadInt32();
        Aladdin_GameData.m_nextStatus = data.ReadInt32();
        // Writes m_iFreeSymbol, while the free spin ack writes m_FreeSymbol.
        Aladdin_GameData.m_iRemainingFreeTimes = data.ReadInt32();
        Aladdin_GameData.m_iFreeSymbol = data.ReadInt32();

		DebugConsole.Log("===== Recv_FreeGameStartAck OK =====");
		dgFreeGameStartAck();
	}

	public void Recv_FreeGameSpinAck(Bralefen.Common.Command data)
	{
		DebugConsole.Log("===== Recv_FreeGameSpinAck =====", DebugConsole.MessageType.INPUT);
        int result = data.ReadInt32();
        Aladdin_GameData.m_nextStatus = data.ReadInt32();
        Aladdin_GameData.m_iRemainingFreeTimes = data.ReadInt32();
        Aladdin_GameData.m_FreeSymbol = data.ReadInt32();
        Aladdin_GameData.m_iRoundWin = data.ReadInt32();
        Aladdin_GameData.m_iFreeMysteryWin = data.ReadInt32();
        Aladdin_GameData.m_iTotalWin = data.ReadInt32();
        Aladdin_GameData.m_iScatterWin = data.ReadInt32();
        // Free spins carry two reel faces and two win-line lists, stored in the m_vec fields
        // rather than the ones the main spin uses.
        Aladdin_GameData.m_cFreeWinFree = data.ReadInt8();

        Aladdin_GameData.m_vecMainReelFace = data.ReadVector<int>();
        Aladdin_GameData.m_vecMainReelFace2 = data.ReadVector<int>();
        Aladdin_GameData.m_vecWinLines = data.ReadVector<iG12_WinLine>();
        Aladdin_GameData.m_vecWinLines2 = data.ReadVector<iG12_WinLine>();

		DebugConsole.Log("===== Recv_SpinAck OK =====");
		dgFreeGameSpinAck();
	}

	public void Recv_FreeGameSettleAck(Bralefen.Common.Command data)
	{
		DebugConsole.Log("===== Recv_FreeGameSettleAck =====", DebugConsole.MessageType.INPUT);
        int result = data.ReadInt32();
        Aladdin_GameData.m_nextStatus = data.ReadInt32();
		DebugConsole.Log(DateTime.Now + " ===== Recv_FreeGameSettleAck OK =====");
		// The free-game settle ack fires dgFreeSpinSettleAck, not dgFreeGameResultAck.
		dgFreeSpinSettleAck();
	}
}
