/*
 * Lists debug cheat codes on an IG_CheatPanel and sends the chosen one as a cheat request through
 * Aladdin_Join_Send. Each constant is added as a panel item whose key is its number as text, and
 * onCheatBtn parses that key back into the code it sends.
 */
using UnityEngine;
/// <summary>
/// IG_CheatKey使用範例
/// </summary>
public class Aladdin_CheatKey : MonoBehaviour 
{
	/// <summary>
	/// Cheat codes; each value is the key the panel hands back to onCheatBtn, so changing a value
	/// changes what the request carries.
	/// </summary>
	public const int FreeGame_NoWin = 0;
	public const int FreeGame_10 = 1;
	public const int FreeGame_J = 2;
	public const int FreeGame_Q = 3;
	public const int FreeGame_K = 4;
	public const int FreeGame_A = 5;
	public const int FreeGame_Knife = 6;
	public const int FreeGame_Carpet = 7;	
	public const int FreeGame_Robber = 8;
	public const int FreeGame_Aladdin = 9;
	public const int Feature = 10;
	public const int FreeToFree = 11;
	public const int Odds10Up = 12;
	public const int Odds20Up = 13;
	public const int Odds30Up = 14;
	public const int HitWild = 15;
	public IG_CheatPanel m_cheatPanel; /// IG_CheatPanel Prefab (請自行附加上去)	
	
	/// <summary>
	/// 初始化(由unity來呼叫)
	/// </summary>
	void Awake()
	{
		// chk		
		if(m_cheatPanel == null)
		{
			Debug.LogWarning("請把IG_CheatPanel拉進來喔!");
		}
		// 釋出版本禁掉cheatpanel
		if(lannelio.VersionEx.IS_RELEASE_VERSION)
		{
			// Release builds hide the panel and leave Awake early.
			m_cheatPanel.gameObject.SetActive(false);
			return;
		}
	}
	
	/// <summary>
	/// 初始流程(由unity來呼叫)
	/// </summary>
	void Start()
	{
		// The items are added once here; the component is then disabled because it needs no
		// per-frame work, and the panel reaches onCheatBtn through the callback set in _init.
		this._init();
		this.enabled = false;
	}
	
	/// <summary>
	/// 初始化流程
	/// </summary>
	void _init()
	{
		// subscribe button events
		m_cheatPanel.SetCheatItemBtnClickedCB(new CheatItemBtnClickedCB(this.onCheatBtn));
		// add items
		m_cheatPanel.AddItem("FreeGame_NoWin",(FreeGame_NoWin).ToString());
		m_cheatPanel.AddItem("FreeGame_10",(FreeGame_10).ToString());
		m_cheatPanel.AddItem("FreeGame_J",(FreeGame_J).ToString());
		m_cheatPanel.AddItem("FreeGame_Q",(FreeGame_Q).ToString());
		m_cheatPanel.AddItem("FreeGame_K",(FreeGame_K).ToString());
		m_cheatPanel.AddItem("FreeGame_A",(FreeGame_A).ToString());
		m_cheatPanel.AddItem("FreeGame_Knife",(FreeGame_Knife).ToString());
		m_cheatPanel.AddItem("FreeGame_Carpet",(FreeGame_Carpet).ToString());
		m_cheatPanel.AddItem("FreeGame_Robber",(FreeGame_Robber).ToString());
		m_cheatPanel.AddItem("FreeGame_Aladdin",(FreeGame_Aladdin).ToString());
		m_cheatPanel.AddItem("Feature",(Feature).ToString());
		m_cheatPanel.AddItem("FreeToFree",(FreeToFree).ToString());
		m_cheatPanel.AddItem("Odds10Up",(Odds10Up).ToString());
		m_cheatPanel.AddItem("Odds20Up",(Odds20Up).ToString());
		m_cheatPanel.AddItem("Odds30Up",(Odds30Up).ToString());
		m_cheatPanel.AddItem("HitWild",(HitWild).ToString());
	}
	
	/// <summary>
	/// 按下作弊按鈕時會觸發
	/// </summary>
	public void onCheatBtn(string szCbKey)
	{
		// Keys come from int ToString in _init, so int.Parse gives back the same code, e.g. "12"
		// becomes Odds10Up.
		Aladdin_Join_Send.Instance.Send_CheatReq(int.Parse(szCbKey));
	}
}
