/*
 * Holds the game's shared state as static fields. It stores the settings and recovery data from
 * the join packet, the latest decoded packet of each kind, the next status and win totals, and
 * per-slot counters. Receive handlers write these fields and other code reads them, so each value
 * stays until the next packet of its kind overwrites it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FongShen_GameData {

	public static iG05_ThemeSetting m_ThemeSetting = null;
	public static iG05_GameSetting m_GameSetting = null;
	public static iG05_RecoverData m_RecoverData = null;
	public static int m_curJPBoardValue = 0;					// 全域的JP金額
	public static int m_iTotalBet = 0;							// (Spin下注時要扣戳的金額)
	public static List<int> m_mainReelFace = null;				// SpinAck 取得全盤符號

	#region 封包
	public static iG05_PKG_SpinAck mPKG_SpinAck = null;
	public static iG05_PKG_SpinSettleAck mPKG_SpinSettleAck = null;

	//免費遊戲
	public static iG05_PKG_ListenStartAck mPKG_ListenStartAck = null;
	public static iG05_PKG_ListenSpinAck mPKG_ListenSpinAck = null;
	public static iG05_PKG_ListenSettleAck mPKG_ListenSettleAck = null;

	//全同遊戲
	public static iG05_PKG_AllSameStartAck mPKG_AllSameStartAck = null;
	public static iG05_PKG_AllSameSpinAck mPKG_AllSameSpinAck = null;
	public static iG05_PKG_AllSameSettleAck mPKG_AllSameSettleAck = null;
	#endregion
	#region ComData
	public static int m_NextStatus;
	public static int m_ThisPlayTotalWin = 0;
	public static int m_EntryListenGameFlag  = 0;
	public static int m_EntryAllSameGameFlag = 0;
	public static int m_TempWinScore = 0;

	#endregion

	/// <summary>
	/// Zeroes the five counters, then adds one to slot i/3 for each face entry equal to 9, so each
	/// three consecutive entries share a slot; for example, index 7 adds to slot 2.
	/// </summary>
	public static void setInitListenGameTimes(List<int> vecMainFace) {
		for (int i = 0; i < m_Game_InitListenTimes.Length; i++) {
			m_Game_InitListenTimes [i] = 0;
		}
		for (int i = 0; i < vecMainFace.Count; i++) {
			if (vecMainFace[i] == 9) {
				m_Game_InitListenTimes [(int)(i/3)]++;
			}
		}
		for (int i = 0; i < m_Game_InitListenTimes.Length; i++) {
			Debug.Log ("m_Game_InitListenTimes --> " + m_Game_InitListenTimes [i]);
		}
	}

	public static bool m_bJoinLobbyComplete = false;
	public static int[] m_Game_InitListenTimes = new int [5]{ 0, 0, 0, 0, 0 };	// 原始盤面有幾輪scatter的數量
	public static int[] m_Game_AllSamePlayTimes = new int [8]{ 0, 0, 0, 0, 0, 0,0,0 };
	public static void InitAllSameTimes() {
		for (int i = 0; i < m_Game_AllSamePlayTimes.Length; i++) {
			m_Game_AllSamePlayTimes[i] =0;
		}
	}

	/// <summary>
	/// The fields are static, so creating any instance resets the status to -1 and the win total
	/// and entry flags to 0 for all readers.
	/// </summary>
	public FongShen_GameData () {
		m_NextStatus = -1;
		m_ThisPlayTotalWin = 0;
		m_EntryListenGameFlag = 0;
		m_EntryAllSameGameFlag = 0;
	}
}
