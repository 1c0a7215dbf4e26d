/*
 * Fills a debug cheat panel with a fixed list of numbered cheat codes and passes whichever one is
 * clicked to the send layer. Awake hides the panel in release builds. Start registers onCheatBtn
 * as the panel's click callback, then adds one item per constant, keyed by the constant's decimal
 * text. A click hands that key back, and onCheatBtn parses it and sends it as a signed byte.
 */
using UnityEngine;
using lannelio;

using System;					// [debug]string to int
using System.Collections;		// IEnumerator
using System.Collections.Generic;		// List

// 作弊器
public class AnimalBand3D_CheatKeyHnd : MonoBehaviour {
	
//===========================================
// 常數
//===========================================
	public const int CHEAT_NONE = -1;
	/// <summary>
	/// Codes are sent as sbyte, so each value must stay within -128..127. CHEAT_NONE's -1 keeps its
	/// value through the cast.
	/// </summary>
	public const int CHEAT_NORMAL = 1;
	public const int CHEAT_COLOR = 2;
	public const int CHEAT_ANIMAL = 3;
	public const int CHEAT_FREE_RUN = 4;
	public const int CHEAT_EXTRA_ODDS = 5;
	public const int CHEAT_BONUS = 6;
	public const int CHEAT_BONUS_LEVEL5 = 7;
	public const int CHEAT_FREE_RUN_12 = 8;
	public const int CHEAT_POKER_ALLWIN = 9;

//===========================================
// 宣告
//===========================================
	public IG_CheatPanel m_cheatPanel;	// 作弊面板

	// Use this for initialization
	private void Awake () {
		if (null == m_cheatPanel) {
			Debug.LogWarning("請把IG_CheatPanel拉進來喔!");
		}

		// 判斷是否release
		if ( true == VersionEx.IS_RELEASE_VERSION ) {
			m_cheatPanel.gameObject.SetActive(false);
			return;
		}
	}
	
	// Use this for initialization
	private void Start () {
		_init();

		// Disabling the component only stops the empty Update; the panel callback registered in
		// _init still fires.
		this.enabled = false;
	}
	
	// Update is called once per frame
	private void Update () {
		
	}

//-------------------------------------------
// _init
//
	private void _init() {
		m_cheatPanel.SetCheatItemBtnClickedCB(onCheatBtn);
		
		// 加入作弊項目
		m_cheatPanel.AddItem("CHEAT_NONE", CHEAT_NONE.ToString());
		m_cheatPanel.AddItem("CHEAT_NORMAL", CHEAT_NORMAL.ToString());
		m_cheatPanel.AddItem("CHEAT_COLOR", CHEAT_COLOR.ToString());
		m_cheatPanel.AddItem("CHEAT_ANIMAL", CHEAT_ANIMAL.ToString());
		m_cheatPanel.AddItem("CHEAT_FREE_RUN", CHEAT_FREE_RUN.ToString());
		m_cheatPanel.AddItem("CHEAT_EXTRA_ODDS", CHEAT_EXTRA_ODDS.ToString());	// [bonus_only]
		m_cheatPanel.AddItem("CHEAT_BONUS", CHEAT_BONUS.ToString());
		m_cheatPanel.AddItem("CHEAT_BONUS_LEVEL5", CHEAT_BONUS_LEVEL5.ToString());
		m_cheatPanel.AddItem("CHEAT_FREE_RUN_12", CHEAT_FREE_RUN_12.ToString());
		m_cheatPanel.AddItem("CHEAT_POKER_ALLWIN", CHEAT_POKER_ALLWIN.ToString()); // [bonus_poker]
	}

//-------------------------------------------
// onCheatBtn
//
	// 作弊面板按鈕按下回應
	public void onCheatBtn(string szCbKey) {
		// The key is the decimal text written by _init, so "-1" parses to -1 and casts to
		// (sbyte)-1. int.Parse throws on any key that is not decimal text.
		AnimalBand3D_Join_Send.Instance.Send_Cheat((sbyte)int.Parse(szCbKey));
	}
}
