/*
 * Builds a developer cheat menu for the FongShen slot game. At startup it fills an IG_CheatPanel
 * with buttons. Each button is labelled with a slot-type name and keyed by that type's integer
 * code written as a decimal string. On a click the panel passes the key back to onCheatBtn, which
 * parses it and sends a cheat request for that code through FongShen_Join_Send.
 */
using UnityEngine;
using lannelio;

public class FongShen_CheatKeyHnd : MonoBehaviour {

    #region Slot Type
    /// <summary>
    /// Integer codes sent in a cheat request. The panel offers only the codes registered in _init,
    /// and each button's key is the code written out in decimal, so 15 becomes "15".
    /// </summary>
    public const int SLOTTYPE_MAINGAME = 0;
    public const int SLOTTYPE_MG_5L_A = 1;
    public const int SLOTTYPE_MG_5L_B = 2;
    public const int SLOTTYPE_MG_5L_C = 3;
    public const int SLOTTYPE_MG_5L_D = 4;
    public const int SLOTTYPE_MG_5L_E = 5;
    public const int SLOTTYPE_MG_5L_F = 6;
    public const int SLOTTYPE_MG_5L_G = 7;
    public const int SLOTTYPE_MG_5L_H = 8;
    public const int SLOTTYPE_LG_RANDOM = 9;
    public const int SLOTTYPE_LG_EARTH_NA = 10;
    public const int SLOTTYPE_LG_FIRE_NA = 11;
    public const int SLOTTYPE_LG_WATER_NA = 12;
    public const int SLOTTYPE_LG_WOOD_NA = 13;
    public const int SLOTTYPE_LG_GOLD_NA = 14;
    public const int SLOTTYPE_LG_AGAIN = 15;
    public const int SLOTTYPE_AG_BY_EARTH_NA = 16;
    public const int SLOTTYPE_AG_BY_FIRE_NA = 17;
    public const int SLOTTYPE_AG_BY_WATER_NA = 18;
    public const int SLOTTYPE_AG_BY_WOOD_NA = 19;
    public const int SLOTTYPE_AG_BY_GOLD_NA = 20;
    public const int SLOTTYPE_AG_BY_EARTH_HIT = 21;
    public const int SLOTTYPE_AG_BY_FIRE_HIT = 22;
    public const int SLOTTYPE_AG_BY_WATER_HIT = 23;
    public const int SLOTTYPE_AG_BY_WOOD_HIT = 24;
    public const int SLOTTYPE_AG_BY_GOLD_HIT = 25;
    public const int SLOTTYPE_AG_NO_WIN = 26;
    public const int SLOTTYPE_AG_MAX_WIN = 27;
    #endregion

    /// <summary>
    /// Assigned in the Inspector. Awake only logs a warning when it is missing, and _init, the
    /// release branch of Awake and the click callback all go through it.
    /// </summary>
    public IG_CheatPanel m_cheatPanel;

	void Awake () {
        if (m_cheatPanel == null)
        {
            Debug.LogWarning("請把IG_CheatPanel拉進來喔!");
        }

        // Release builds hide the cheat panel's game object and skip the startup log.
        if (VersionEx.IS_RELEASE_VERSION == true)
        {
            m_cheatPanel.gameObject.SetActive(false);
            return;
        }

        Debug.Log("FongShen_CheatKeyHnd ");
	}
	
	// Use this for initialization
	void Start () {
        _init();
        // The component has no per-frame work, so it switches itself off after registering the
        // buttons. Clicks still reach onCheatBtn because they come through the panel callback, not
        // Update.
        enabled = false;
	}

    // Update is called once per frame
    void Update()
    {
        
    }

    private void _init()
    {
        // The callback has to be set so that every button click is routed to onCheatBtn. In
        // AddItem the first argument is the label shown on the button, and the second is the key
        // handed back on click.
        m_cheatPanel.SetCheatItemBtnClickedCB(onCheatBtn);
        m_cheatPanel.AddItem("MainGame", FongShen_CheatKeyHnd.SLOTTYPE_MAINGAME.ToString());
        m_cheatPanel.AddItem("MG_5L_H", FongShen_CheatKeyHnd.SLOTTYPE_MG_5L_H.ToString());
        m_cheatPanel.AddItem("LG_RANDOM", FongShen_CheatKeyHnd.SLOTTYPE_LG_RANDOM.ToString());
        m_cheatPanel.AddItem("LG_EARTH_NA", FongShen_CheatKeyHnd.SLOTTYPE_LG_EARTH_NA.ToString());
        m_cheatPanel.AddItem("LG_WATER_NA", FongShen_CheatKeyHnd.SLOTTYPE_LG_WATER_NA.ToString());
        m_cheatPanel.AddItem("LG_GOLD_NA", FongShen_CheatKeyHnd.SLOTTYPE_LG_GOLD_NA.ToString());
        m_cheatPanel.AddItem("LG_AGAIN", FongShen_CheatKeyHnd.SLOTTYPE_LG_AGAIN.ToString());
        m_cheatPanel.AddItem("AG_BY_FIRE_NA", FongShen_CheatKeyHnd.SLOTTYPE_AG_BY_FIRE_NA.ToString());
        m_cheatPanel.AddItem("AG_BY_WOOD_NA", FongShen_CheatKeyHnd.SLOTTYPE_AG_BY_WOOD_NA.ToString());
        m_cheatPanel.AddItem("AG_BY_EARTH_HIT", FongShen_CheatKeyHnd.SLOTTYPE_AG_BY_EARTH_HIT.ToString());
        m_cheatPanel.AddItem("AG_BY_FIRE_HIT", FongShen_CheatKeyHnd.SLOTTYPE_AG_BY_FIRE_HIT.ToString());
        m_cheatPanel.AddItem("AG_BY_WATER_HIT", FongShen_CheatKeyHnd.SLOTTYPE_AG_BY_WATER_HIT.ToString());
        m_cheatPanel.AddItem("AG_BY_WOOD_HIT", FongShen_CheatKeyHnd.SLOTTYPE_AG_BY_WOOD_HIT.ToString());
        m_cheatPanel.AddItem("AG_BY_GOLD_HIT", FongShen_CheatKeyHnd.SLOTTYPE_AG_BY_GOLD_HIT.ToString());
        m_cheatPanel.AddItem("AG_NO_WIN", FongShen_CheatKeyHnd.SLOTTYPE_AG_NO_WIN.ToString());
        m_cheatPanel.AddItem("AG_MAX_WIN", FongShen_CheatKeyHnd.SLOTTYPE_AG_MAX_WIN.ToString());
    }

    public void onCheatBtn(string szCbKey)
    {
        // Turns the key back into a slot-type code, so "27" from the AG_MAX_WIN button gives 27. A
        // key that is not a whole number makes int.Parse throw FormatException before anything is
        // sent.
        FongShen_Join_Send.Instance.Send_CheatReq( int.Parse(szCbKey));
    }
}
