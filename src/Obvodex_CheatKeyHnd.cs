using UnityEngine;
using lannelio;

public class Obvodex_CheatKeyHnd : MonoBehaviour {

	/// <summary>
	/// The ids are offsets from CHEAT_NONE, so each value equals the offset minus one. For example,
	/// CHEAT_NONE + 11 is 10.
	/// </summary>
	public const int CHEAT_MIN_SLOT = -2;

	public const int CHEAT_NONE = -1;
	public const int CHEAT_MAINGAME_NORMAL_WIN = 0;

	/// <summary> game1 free.  [2]</summary>
	public const int CHEAT_FREEGAME = CHEAT_NONE + 3;

	public const int CHEAT_WILD_2 = CHEAT_NONE + 4;

	/// <summary> main 10倍. value [4]</summary>
	public const int CHEAT_MAINGAMEx10 = CHEAT_NONE + 5;

	/// <summary> main 20倍. value [5]</summary>
	public const int CHEAT_MAINGAMEx20 = CHEAT_NONE + 6;


	/// <summary> test JP. value [7]</summary>
	public const int CHEAT_JP = CHEAT_NONE + 8;

	/*********	Gamble	********/
	/// <summary> Wild 4條線 x1 [167]</summary>
	public const int CHEAT_X167  = CHEAT_NONE + 11;
	/// <summary> Wild 4條線 x2 [334]</summary>
	public const int CHEAT_X334  = CHEAT_NONE + 12;
	/// <summary> Wild 4條線 x3 [500]</summary>
	public const int CHEAT_X500  = CHEAT_NONE + 13;
	/// <summary> Wild 5條線 x1 [667]</summary>
	public const int CHEAT_X667  = CHEAT_NONE + 14;
	/// <summary> Wild 5條線 x2 [1334]</summary>
	public const int CHEAT_X1334 = CHEAT_NONE + 15;
	/// <summary> Wild 5條線 x3 [2001]</summary>
	public const int CHEAT_X2001 = CHEAT_NONE + 16;
	/*********	Gamble	********/

	/// <summary> freeGame</summary>
	public const int CHEAT_MIN_FREE = CHEAT_NONE + 82;
	public const int CHEAT_FREEGAME_NONE = CHEAT_NONE + 83;
	public const int CHEAT_FREEGAME_IN_FREEGAME = CHEAT_NONE + 84;



	
	//	載入CheatPanel
	public IG_CheatPanel m_cheatPanel;

	/// <summary>
	/// The warning does not stop execution, so a missing panel still throws a null reference on the
	/// release path below.
	/// </summary>
	void Awake () 
	{
		if (m_cheatPanel == null)
			Debug.LogWarning ("請把IG_CheatPanel拉進來喔!");

		if(VersionEx.IS_RELEASE_VERSION)
		{
			m_cheatPanel.gameObject.SetActive(false);
			return;
		}
	}

	/// <summary>
	/// Disabled after setup, since this component only needs to register its panel items once.
	/// </summary>
	void Start ()
	{
		_init ();

		enabled = false;
	}


	/// <summary>
	/// 初始化Cheat相關工具.
	/// </summary>
	void _init()
	{
		// The callback is registered before any items are added. Every key is an integer string,
		// so int.Parse in onCheatBtn succeeds.
		m_cheatPanel.SetCheatItemBtnClickedCB(onCheatBtn);

		m_cheatPanel.AddItem("NoCheatkey", (CHEAT_NONE).ToString());
		//	普通賠彩.
		m_cheatPanel.AddItem("MainGameSlot", (CHEAT_MAINGAME_NORMAL_WIN).ToString());

		m_cheatPanel.AddItem("FreeGame", (CHEAT_FREEGAME).ToString());
		m_cheatPanel.AddItem("2UpWild", (CHEAT_WILD_2).ToString());
		m_cheatPanel.AddItem("10x", (CHEAT_MAINGAMEx10).ToString());
		m_cheatPanel.AddItem("20x", (CHEAT_MAINGAMEx20).ToString());
		m_cheatPanel.AddItem("JP", (CHEAT_JP).ToString());


		m_cheatPanel.AddItem("Wild_4Line_x1", (CHEAT_X167).ToString());
		m_cheatPanel.AddItem("Wild_4Line_x2", (CHEAT_X334).ToString());
		m_cheatPanel.AddItem("Wild_4Line_x3", (CHEAT_X500).ToString());
		m_cheatPanel.AddItem("Wild_5Line_x1", (CHEAT_X667).ToString());
		m_cheatPanel.AddItem("Wild_5Line_x2", (CHEAT_X1334).ToString());
		m_cheatPanel.AddItem("Wild_5Line_x3", (CHEAT_X2001).ToString());


		m_cheatPanel.AddItem("freeGame", (CHEAT_MIN_FREE).ToString());
		m_cheatPanel.AddItem("freeGameNoCheatkey", (CHEAT_FREEGAME_NONE).ToString());
		m_cheatPanel.AddItem("freeGame_freeGame", (CHEAT_FREEGAME_IN_FREEGAME).ToString());
	}
	
	/// <summary>
	/// Ons the cheat btn.
	/// </summary>
	/// <param name="szCbKey">Cb key.</param>
	public void onCheatBtn(string szCbKey)
	{
		// int.Parse throws on any key that is not numeric.
		Obvodex_Join_Send.Instance.Send_CheatReq(int.Parse(szCbKey));
	}
}
