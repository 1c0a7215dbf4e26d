using UnityEngine;

/// <summary>
/// Tester panel that sends the server a request for a forced outcome; the key values must match
/// what the server expects.
/// </summary>
public class Pirate_CheatKeyHnd : MonoBehaviour
{	
	public const int CHEATKEY_NOWIN = 0;			//never win
	public const int CHEATKEY_FEATURE = 1;			//feature level 1
	public const int CHEATKEY_BONUSX3 = 2;			//Bonus level 3
	public const int CHEATKEY_BONUSX4 = 3;			//Bonus level 4
	public const int CHEATKEY_BONUSX5 = 4;			//Bonus level 5
	public const int CHEATKEY_GETGIFT1 = 5;			//Bonus level 4 get gift type 1
	public const int CHEATKEY_GETGIFT2 = 6;			//Bonus level 4 get gift type 2
	public const int CHEATKEY_GETGIFT3 = 7;			//Bonus level 4 get gift type 3
	public const int CHEATKEY_GETGIFT4 = 8;			//Bonus level 4 get gift type 4
	public const int CHEATKEY_GETGIFT5 = 9;			//Bonus level 4 get gift type 5
	public const int CHEATKEY_GETGIFT6 = 10;			//Bonus level 4 get gift type 6
	public const int CHEATKEY_BONUSANDWILD = 11;	//Wild & Bonus in same slot ball
	public const int CHEATKEY_ODDS10UP = 12;		//get odd > 10 (同gametype)
	public const int CHEATKEY_ODDS20UP = 13;		//get odd > 20 (同gametype)
	public const int CHEATKEY_ODDS30UP = 14;		//get odd > 30 (同gametype)
	
	public IG_CheatPanel m_cheatPanel;
	
	void Awake()
	{
		if(m_cheatPanel == null)
			Debug.LogWarning("請把IG_CheatPanel拉進來喔!");
		// In release builds the panel is hidden, but the items and click callback are still set up
		// in Start.
		if(lannelio.VersionEx.IS_RELEASE_VERSION)
			m_cheatPanel.gameObject.SetActive(false);
	}
	// Use this for initialization
	void Start ()
	{
		_init();
		
		// Needs no per-frame work; disabling it leaves the button callback active.
		enabled = false;
	}
	void _init()
	{
		m_cheatPanel.SetCheatItemBtnClickedCB(onCheatBtn);
		// Each item passes its key constant as a string, which onCheatBtn parses back into an int.
		m_cheatPanel.AddItem("NoWin", CHEATKEY_NOWIN.ToString());
		m_cheatPanel.AddItem("Feature", CHEATKEY_FEATURE.ToString());
		m_cheatPanel.AddItem("Bonus x3", CHEATKEY_BONUSX3.ToString());
		m_cheatPanel.AddItem("BonusGift1", CHEATKEY_GETGIFT1.ToString());
		m_cheatPanel.AddItem("BonusGift2", CHEATKEY_GETGIFT2.ToString());
		m_cheatPanel.AddItem("BonusGift5", CHEATKEY_GETGIFT5.ToString());
		m_cheatPanel.AddItem("Bonus&Wild", CHEATKEY_BONUSANDWILD.ToString());
		m_cheatPanel.AddItem("Odds10Up", CHEATKEY_ODDS10UP.ToString());
		m_cheatPanel.AddItem("Odds20Up", CHEATKEY_ODDS20UP.ToString());
		m_cheatPanel.AddItem("Odds30Up", CHEATKEY_ODDS30UP.ToString());
	}
	public void onCheatBtn(string szCbKey)
	{
		// Int32.Parse throws on text that is not a number, so the panel must only pass the keys
		// added in _init.
		Pirate_JoinSend.Instance.Send_CheatReq( System.Int32.Parse( szCbKey ) );
	}
}
