/*
 * Fills a debug panel with one cheat choice per constant and passes the picked choice to
 * AmazonStar_Join_Send.Instance.Send_Cheat. Start adds each item, keyed by the constant's number
 * as text, and then disables this component. A click calls onCheatBtn, which turns that text back
 * into a number. In a release build, Awake hides the panel.
 */
using UnityEngine;

public class AmazonStar_CheatKeyHnd : MonoBehaviour {

	/// <summary>
	/// Sent as signed bytes, so each code must stay within -128 to 127; the panel shows the
	/// constant's name as the label.
	/// </summary>
	public const int CHEAT_NONE				= -1;
	public const int CHEAT_NORMAL			= 3;
	public const int CHEAT_ALL_KIND_FROG	= 4;
	public const int CHEAT_ALL_KIND_MONKEY	= 5;
	public const int CHEAT_ALL_KIND_ALLIGATOR = 6;
	public const int CHEAT_ALL_KIND_LEOPARD	= 7;
	public const int CHEAT_ALL_KIND_PYTHON	= 8;
	public const int CHEAT_ALL_KIND_EAGLE	= 9;
	public const int CHEAT_FREEGAME			= 10;
	public const int CHEAT_BONUS_NORMAL		= 11;
	public const int CHEAT_BONUS_ALL_PASS	= 12;
	public const int CHEAT_SCATER			= 13;

	public	IG_CheatPanel m_cheatPanel = null;

	void Awake()
	{
		if ( m_cheatPanel == null )
			Debug.LogWarning("請把IG_CheatPanel拉進來喔!");

		if( lannelio.VersionEx.IS_RELEASE_VERSION)
		    m_cheatPanel.gameObject.SetActive(false);

	}

	// Use this for initialization
	void Start () 
	{
		_init();
		// Disabling stops only Update calls; the panel callback still reaches onCheatBtn.
		this.enabled = false;
	}
	
	void _init()
	{
		m_cheatPanel.SetCheatItemBtnClickedCB( this.onCheatBtn );
		m_cheatPanel.AddItem( "CHEAT_NONE", CHEAT_NONE.ToString() );
        m_cheatPanel.AddItem("CHEAT_NORMAL", CHEAT_NORMAL.ToString());
        m_cheatPanel.AddItem("CHEAT_ALL_KIND_FROG", CHEAT_ALL_KIND_FROG.ToString());
        m_cheatPanel.AddItem("CHEAT_ALL_KIND_MONKEY", CHEAT_ALL_KIND_MONKEY.ToString());
        m_cheatPanel.AddItem("CHEAT_ALL_KIND_ALLIGATOR", CHEAT_ALL_KIND_ALLIGATOR.ToString());
        m_cheatPanel.AddItem("CHEAT_ALL_KIND_LEOPARD", CHEAT_ALL_KIND_LEOPARD.ToString());
        m_cheatPanel.AddItem("CHEAT_ALL_KIND_PYTHON", CHEAT_ALL_KIND_PYTHON.ToString());
        m_cheatPanel.AddItem("CHEAT_ALL_KIND_EAGLE", CHEAT_ALL_KIND_EAGLE.ToString());
        m_cheatPanel.AddItem("CHEAT_FREEGAME", CHEAT_FREEGAME.ToString());
		m_cheatPanel.AddItem( "CHEAT_BONUS_NORMAL", CHEAT_BONUS_NORMAL.ToString() );
		m_cheatPanel.AddItem( "CHEAT_BONUS_ALL_PASS", CHEAT_BONUS_ALL_PASS.ToString() );
		m_cheatPanel.AddItem( "CHEAT_SCATER", CHEAT_SCATER.ToString() );
	}

	// Update is called once per frame
	void Update () {
    }

	public void onCheatBtn( string szCbKey )
	{
        // The key is the text given to AddItem: "10" for CHEAT_FREEGAME becomes (sbyte)10, and
        // "-1" becomes -1.
        AmazonStar_Join_Send.Instance.Send_Cheat((sbyte)int.Parse(szCbKey));
	}
}
