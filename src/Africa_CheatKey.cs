/*
 * Builds a debug cheat panel for the Africa game. On Awake the panel is hidden in release builds.
 * On Start a subset of cheat keys is added as buttons, each keyed by the decimal string of a
 * constant below. A button click parses that string back to the number and sends it as a cheat
 * request through Africa_Join_Send.
 */
using UnityEngine;
using System;

using lannelio;

public class Africa_CheatKey : MonoBehaviour
{
    public  IG_CheatPanel                           m_cheatPanel;

    // CheatKey Item Enum
    public const int CHEATKEY_NOWIN = 0;
    /// <summary>
    /// Values run consecutively from 0, and each one is turned into its decimal string for the
    /// panel and parsed back in onCheatBtn, so the number itself is what gets sent.
    /// </summary>
    public const int CHEATKEY_FEATURE = 1;
    public const int CHEATKEY_BONUSX3 = 2;
    public const int CHEATKEY_BONUSX4 = 3;
    public const int CHEATKEY_BONUSX5 = 4;
    public const int CHEATKEY_BONUSANDWILD = 5;
    public const int CHEATKEY_BONUSSTAGE1 = 6;
    public const int CHEATKEY_BONUSSTAGE2 = 7;
    public const int CHEATKEY_BONUSSTAGE3 = 8;
    public const int CHEATKEY_BONUSSTAGE4 = 9;
    public const int CHEATKEY_BONUSSTAGE5 = 10;
    public const int CHEATKEY_BONUSSTAGE6 = 11;
    public const int CHEATKEY_BONUSSTAGE7 = 12;
    public const int CHEATKEY_BONUSSTAGE8 = 13;
    public const int CHEATKEY_BONUSSTAGE9 = 14;
    public const int CHEATKEY_BONUSSTAGE10 = 15;
    public const int CHEATKEY_ODDS10UP = 16;
    public const int CHEATKEY_ODDS20UP = 17;
    public const int CHEATKEY_ODDS30UP = 18;

    void
    Awake()
    {
        if (m_cheatPanel == null)
        {
            Debug.LogWarning("請把IG_CheatPanel拉進來喔!");
        }
        if (VersionEx.IS_RELEASE_VERSION)
        {
            m_cheatPanel.gameObject.SetActive(false);
            return;
        }
    }

    void
    Start()
    {
        _init();
        // Setup only needs to run once, and disabling the component afterwards stops Unity from
        // calling its per-frame methods.
        enabled = false;
    }

    void _init()
    {
        // Clicks on any item added below reach onCheatBtn with that item's key string.
        m_cheatPanel.SetCheatItemBtnClickedCB(new CheatItemBtnClickedCB(onCheatBtn));

        m_cheatPanel.AddItem("NOWIN",          CHEATKEY_NOWIN.ToString());
        m_cheatPanel.AddItem("BONUSX3",        CHEATKEY_BONUSX3.ToString());
        m_cheatPanel.AddItem("BONUSX4",        CHEATKEY_BONUSX4.ToString());
        m_cheatPanel.AddItem("BONUSX5",        CHEATKEY_BONUSX5.ToString());
        m_cheatPanel.AddItem("BONUSANDWILD",   CHEATKEY_BONUSANDWILD.ToString());

        // Only some stage constants get a button; FEATURE (1) and stages 2, 4, 7 and 9 have no
        // panel entry.
        m_cheatPanel.AddItem("BONUSSTAGE1",    CHEATKEY_BONUSSTAGE1.ToString());
        m_cheatPanel.AddItem("BONUSSTAGE3",    CHEATKEY_BONUSSTAGE3.ToString());
        m_cheatPanel.AddItem("BONUSSTAGE5",    CHEATKEY_BONUSSTAGE5.ToString());
        m_cheatPanel.AddItem("BONUSSTAGE6",    CHEATKEY_BONUSSTAGE6.ToString());
        m_cheatPanel.AddItem("BONUSSTAGE8",    CHEATKEY_BONUSSTAGE8.ToString());
        m_cheatPanel.AddItem("BONUSSTAGE10",   CHEATKEY_BONUSSTAGE10.ToString());

        m_cheatPanel.AddItem("ODDS10UP",       CHEATKEY_ODDS10UP.ToString());
        m_cheatPanel.AddItem("ODDS20UP",       CHEATKEY_ODDS20UP.ToString());
        m_cheatPanel.AddItem("ODDS30UP",       CHEATKEY_ODDS30UP.ToString());
    }

    public void onCheatBtn(string szCbKey)
    {
        // For example, the ODDS10UP button carries "16", which parses to 16 and is sent unchanged.
        Africa_Join_Send.Instance.Send_CheatReq(int.Parse(szCbKey));
    }
}
