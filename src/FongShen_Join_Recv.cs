/*
 * Decodes incoming game packets by type id and stores each decoded payload in the shared game
 * data. It copies the packet's next-status value, then fires the matching callback delegate so
 * other code can react. The single instance registers OnCommand with the command sender when it is
 * built, and the client class also forwards commands to it. Each handler reads a leading int and
 * then one packet object, so the read order must match what the server writes. Handlers that fire
 * a delegate throw if it is unassigned, so listeners must subscribe before that packet type can
 * arrive.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Bralefen.User;
using Bralefen.Common;
using NS_FongShen;

public class FongShen_Join_Recv
{
	/// <summary>
	/// Built by the static initializer; while its constructor runs, this field is still null, so
	/// the registration in the constructor happens for this instance.
	/// </summary>
	private static FongShen_Join_Recv m_Instance = new FongShen_Join_Recv ();
	public static FongShen_Join_Recv Instance
	{
		get { return m_Instance; }
	}

	public delegate void delegateDef ();
	public delegateDef dgJoinLobbyComplete;
	public delegateDef dgSpinAck;
	public delegateDef dgSpinSettleAck;

	public delegateDef dgListenStartAck;
	public delegateDef dgListenSpinAck;
	public delegateDef dgListenSettleAck;

	public delegateDef dgAllSameStartAck;
	public delegateDef dgAllSameSpinAck;
	public delegateDef dgAllSameSettleAck;

	public FongShen_Join_Recv() {
		// True only during static initialization, so any later instance created with new does not
		// register a second receiver.
		if (m_Instance == null) {
			// 非免費遊戲時封包經由此處傳回
			iG_cmdSender.Instance.setRecvFunc (OnCommand);
		}
	}

	//--------------------------------------------------------------------------------------------------------------
	public void OnCommand (Command command)
	{
		// Type ids route to handlers: 0 is join, 10, 11 and 13 are spin, charge failure and spin
		// settle, 20 to 22 are the listen sequence, and 30 to 32 are the all-same sequence; other
		// ids are ignored.
		int recvType = (int)command.type;
		switch (recvType) {
		case 0: // IG05_Recv_JoinLobbyComplete
			Instance.Recv_JoinLobbyComplete (command);

			// 回到 TopBar 發送封包層， 設定 CallBack func2
			FongShen_Join_Send.Instance.init ();
			break;
		case 10:
			Instance.Recv_SpinAck (command);
			break;
		case 11:
			Instance.Recv_ChargeFailed (command);
			break;
		case 13:
			Instance.Recv_SpinSettleAck (command);
			break;
		case 20:
			Instance.Recv_ListenStartAck (command);
			break;
		case 21:
			Instance.Recv_ListenSpinAck (command);
			break;
		case 22:
			Instance.Recv_ListenSettleAck (command);
			break;
		case 30:
			Instance.Recv_AllSameStartAck (command);
			break;
		case 31:
			Instance.Recv_AllSameSpinAck (command);
			break;
		case 32:
			Instance.Recv_AllSameSettleAck (command);
			break;
		default:
			break;
		}
	}
		
	public void Recv_JoinLobbyComplete (Command data ) {
		DebugConsole.Log ("===== Recv_JoinLobbyComplete ===== FongShen", DebugConsole.MessageType.INPUT);

		// The leading int must be consumed so that the objects after it are read from the right
		// position.
		int error = data.ReadInt32 ();

		FongShen_GameData.m_ThemeSetting = data.ReadObject<iG05_ThemeSetting> ();
		FongShen_GameData.m_GameSetting = data.ReadObject<iG05_GameSetting> ();
		FongShen_GameData.m_RecoverData = data.ReadObject<iG05_RecoverData> ();
		FongShen_GameData.m_curJPBoardValue = data.ReadInt32 ();
		// A new list is filled from the recovery data's face list, so later edits to
		// m_mainReelFace leave the recovery data's list untouched.
		FongShen_GameData.m_mainReelFace = new List<int> ();
		FongShen_GameData.m_RecoverData.m_vecMainReelFace.ForEach (i => { FongShen_GameData.m_mainReelFace.Add(i); });

		// The callback runs before m_bJoinLobbyComplete turns true, so code inside it still sees
		// the flag as false.
		dgJoinLobbyComplete (); // ( CallBack func1 )

		FongShen_GameData.m_bJoinLobbyComplete = true;

		DebugConsole.Log (DateTime.Now + " \n===== Recv_JoinLobbyComplete OK =====");
		DebugConsole.Log ("\nThemeSetting = " + FongShen_GameData.m_ThemeSetting.toString () +
		                  "\nm_recoverData = " + FongShen_GameData.m_RecoverData.toString (), DebugConsole.MessageType.INPUT);
	}

	// 兵線選擇
	public void Recv_SpinAck (Command data)
	{
		DebugConsole.Log ("===== Recv_SpinAck =====", DebugConsole.MessageType.INPUT);

		// Same layout as the join packet: a leading int, then the packet object.
		int error = data.ReadInt32 ();

		FongShen_GameData.mPKG_SpinAck = data.ReadObject<iG05_PKG_SpinAck> ();

		// These three loops only build strings for the log below, and each entry is followed by ",
		// ", so faces 1, 2, 3 print as "1, 2, 3, ".
		string vecMainReelFace = string.Empty;
		int count = FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace.Count;
		for (int i = 0; i < count; i++) {
			vecMainReelFace += FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace [i] + ", ";
		}

		string vecWinLines = string.Empty;
		count = FongShen_GameData.mPKG_SpinAck.m_vecWinLines.Count;
		for (int i = 0; i < count; i++) {
			vecWinLines += FongShen_GameData.mPKG_SpinAck.m_vecWinLines [i].toString () + ", ";
		}

		string listenNum = string.Empty;
		count = FongShen_GameData.mPKG_SpinAck.m_iListenNum.Count;
		for (int i = 0; i < count; i++) {
			listenNum += FongShen_GameData.mPKG_SpinAck.m_iListenNum [i] + ", ";
		}
			
		DebugConsole.Log (" *** FongShen_GameData.mPKG_SpinAck Start *** " + DateTime.Now, DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" m_iNextStatus     = " + FongShen_GameData.mPKG_SpinAck.m_iNextStatus, DebugConsole.MessageType.INPUT);

		DebugConsole.Log (" m_iThisWin        = " + FongShen_GameData.mPKG_SpinAck.m_iThisWin, DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" m_vecMainReelFace = " + vecMainReelFace, DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" m_vecWinLines     = " + vecWinLines, DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" m_iListenNum      = " + listenNum, DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" m_iTotalWin       = " + FongShen_GameData.mPKG_SpinAck.m_iTotalWin, DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" *** FongShen_GameData.mPKG_SpinAck End   *** ", DebugConsole.MessageType.INPUT);

		// Next status and total win are copied before the callback, so the listener can read them
		// from the shared fields.
		FongShen_GameData.m_NextStatus = FongShen_GameData.mPKG_SpinAck.m_iNextStatus;
		FongShen_GameData.m_ThisPlayTotalWin = FongShen_GameData.mPKG_SpinAck.m_iTotalWin;

		dgSpinAck ();
	}

	public void Recv_ChargeFailed (Command data)
	{
		DebugConsole.Log ("===== Recv_ChargeFailed =====", DebugConsole.MessageType.INPUT);

		// Four ints are read in this order; none of them is stored, and no callback fires for this
		// packet type.
		int error = data.ReadInt32 ();
		int playes = data.ReadInt32 ();
		int bet = data.ReadInt32 ();
		int moneyBalance = data.ReadInt32 ();

		DebugConsole.Log (DateTime.Now + " ===== Recv_ChargeFailed OK =====");
	}

	// 兵線選擇 , 結尾
	public void Recv_SpinSettleAck (Command data)
	{
		DebugConsole.Log ("===== Recv_SpinSettleAck =====", DebugConsole.MessageType.INPUT);

		int error = data.ReadInt32 ();

		FongShen_GameData.mPKG_SpinSettleAck = data.ReadObject<iG05_PKG_SpinSettleAck> ();

		DebugConsole.Log (" *** FongShen_GameData.mPKG_SpinSettleAck Start *** " + DateTime.Now, DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" m_iNextStatus = " + FongShen_GameData.mPKG_SpinSettleAck.m_iNextStatus, DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" *** FongShen_GameData.mPKG_SpinSettleAck End   *** ", DebugConsole.MessageType.INPUT);

		// Only the next status is taken from the settle packet; m_ThisPlayTotalWin keeps the value
		// set by the spin packet.
		FongShen_GameData.m_NextStatus = FongShen_GameData.mPKG_SpinSettleAck.m_iNextStatus;

		dgSpinSettleAck ();
	}

	// 免費遊戲
	public void Recv_ListenStartAck (Command data)
	{
		DebugConsole.Log ("===== Recv_ListenStartAck =====", DebugConsole.MessageType.INPUT);

		int error = data.ReadInt32 ();

		FongShen_GameData.mPKG_ListenStartAck = data.ReadObject<iG05_PKG_ListenStartAck> ();

		DebugConsole.Log (" *** FongShen_GameData.mPKG_ListenStartAck Start *** " + DateTime.Now, DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" mPKG_ListenStartAck = " + FongShen_GameData.mPKG_ListenStartAck.toString (), DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" *** FongShen_GameData.mPKG_ListenStartAck End   *** ", DebugConsole.MessageType.INPUT);

		// The same dump goes to both the debug console and the Unity log.
		Debug.Log (" *** FongShen_GameData.mPKG_ListenStartAck Start *** " + DateTime.Now);
		Debug.Log (" mPKG_ListenStartAck = " + FongShen_GameData.mPKG_ListenStartAck.toString ());
		Debug.Log (" *** FongShen_GameData.mPKG_ListenStartAck End   *** ");

		FongShen_GameData.m_NextStatus = FongShen_GameData.mPKG_ListenStartAck.m_iNextStatus;

		dgListenStartAck ();
	}


	// 免費遊戲 , Spin
	public void Recv_ListenSpinAck (Command data)
	{
		DebugConsole.Log ("===== Recv_ListenSpinAck =====", DebugConsole.MessageType.INPUT);

		int error = data.ReadInt32 ();

		FongShen_GameData.mPKG_ListenSpinAck = data.ReadObject<iG05_PKG_ListenSpinAck> ();

		DebugConsole.Log (" *** FongShen_GameData.mPKG_ListenSpinAck Start *** " + DateTime.Now, DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" mPKG_ListenSpinAck = " + FongShen_GameData.mPKG_ListenSpinAck.toString (), DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" *** FongShen_GameData.mPKG_ListenSpinAck End   *** ", DebugConsole.MessageType.INPUT);

		Debug.Log (" *** FongShen_GameData.mPKG_ListenSpinAck Start *** " + DateTime.Now);
		Debug.Log (" mPKG_ListenSpinAck = " + FongShen_GameData.mPKG_ListenSpinAck.toString ());
		Debug.Log (" *** FongShen_GameData.mPKG_ListenSpinAck End   *** ");

		// Each new listen spin packet replaces the stored one, so only the latest is kept.
		FongShen_GameData.m_NextStatus = FongShen_GameData.mPKG_ListenSpinAck.m_iNextStatus;

		dgListenSpinAck ();
	}


	// 免費遊戲 , 結尾
	public void Recv_ListenSettleAck (Command data)
	{
		DebugConsole.Log ("===== Recv_ListenSettleAck =====", DebugConsole.MessageType.INPUT);

		int error = data.ReadInt32 ();

		// The listen and all-same settle handlers log only to the debug console, unlike their
		// start and spin counterparts.
		FongShen_GameData.mPKG_ListenSettleAck = data.ReadObject<iG05_PKG_ListenSettleAck> ();

		DebugConsole.Log (" *** FongShen_GameData.mPKG_ListenSettleAck Start *** " + DateTime.Now, DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" mPKG_ListenSettleAck = " + FongShen_GameData.mPKG_ListenSettleAck.toString (), DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" *** FongShen_GameData.mPKG_ListenSettleAck End   *** ", DebugConsole.MessageType.INPUT);

		FongShen_GameData.m_NextStatus = FongShen_GameData.mPKG_ListenSettleAck.m_iNextStatus;

		dgListenSettleAck ();
	}

	// 全同



	public void Recv_AllSameStartAck (Command data)
	{
		DebugConsole.Log ("===== Recv_AllSameStartAck =====", DebugConsole.MessageType.INPUT);

		int error = data.ReadInt32 ();

		FongShen_GameData.mPKG_AllSameStartAck = data.ReadObject<iG05_PKG_AllSameStartAck> ();

		DebugConsole.Log (" *** FongShen_GameData.mPKG_AllSameStartAck Start *** " + DateTime.Now, DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" mPKG_AllSameStartAck = " + FongShen_GameData.mPKG_AllSameStartAck.toString (), DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" *** FongShen_GameData.mPKG_AllSameStartAck End   *** ", DebugConsole.MessageType.INPUT);

		Debug.Log (" *** FongShen_GameData.mPKG_AllSameStartAck Start *** " + DateTime.Now);
		Debug.Log (" mPKG_AllSameStartAck = " + FongShen_GameData.mPKG_AllSameStartAck.toString ());
		Debug.Log (" *** FongShen_GameData.mPKG_AllSameStartAck End   *** ");

		// As in the other handlers, the status is copied before the callback so the listener sees
		// the current value.
		FongShen_GameData.m_NextStatus = FongShen_GameData.mPKG_AllSameStartAck.m_iNextStatus;

		dgAllSameStartAck ();
	}




	public void Recv_AllSameSpinAck (Command data)
	{
		DebugConsole.Log ("===== Recv_AllSameSpinAck =====", DebugConsole.MessageType.INPUT);

		int error = data.ReadInt32 ();

		FongShen_GameData.mPKG_AllSameSpinAck = data.ReadObject<iG05_PKG_AllSameSpinAck> ();

		DebugConsole.Log (" *** FongShen_GameData.mPKG_AllSameSpinAck Start *** " + DateTime.Now, DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" mPKG_AllSameSpinAck = " + FongShen_GameData.mPKG_AllSameSpinAck.toString (), DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" *** FongShen_GameData.mPKG_AllSameSpinAck End   *** ", DebugConsole.MessageType.INPUT);

		Debug.Log (" *** FongShen_GameData.mPKG_AllSameSpinAck Start *** " + DateTime.Now);
		Debug.Log (" mPKG_AllSameSpinAck = " + FongShen_GameData.mPKG_AllSameSpinAck.toString ());
		Debug.Log (" *** FongShen_GameData.mPKG_AllSameSpinAck End   *** ");

		// Each new all-same spin packet replaces the stored one.
		FongShen_GameData.m_NextStatus = FongShen_GameData.mPKG_AllSameSpinAck.m_iNextStatus;

		dgAllSameSpinAck ();
	}



	public void Recv_AllSameSettleAck (Command data)
	{
		DebugConsole.Log ("===== Recv_AllSameSettleAck =====", DebugConsole.MessageType.INPUT);

		int error = data.ReadInt32 ();

		FongShen_GameData.mPKG_AllSameSettleAck = data.ReadObject<iG05_PKG_AllSameSettleAck> ();

		DebugConsole.Log (" *** FongShen_GameData.mPKG_AllSameSettleAck Start *** " + DateTime.Now, DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" mPKG_AllSameSettleAck = " + FongShen_GameData.mPKG_AllSameSettleAck.toString (), DebugConsole.MessageType.INPUT);
		DebugConsole.Log (" *** FongShen_GameData.mPKG_AllSameSettleAck End   *** ", DebugConsole.MessageType.INPUT);

		// Settling sets the next status and then notifies the listener, in the same order as the
		// other handlers.
		FongShen_GameData.m_NextStatus = FongShen_GameData.mPKG_AllSameSettleAck.m_iNextStatus;

		dgAllSameSettleAck ();
	}
}
