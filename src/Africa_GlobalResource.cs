/*
 * Exposes the slot game's scene components through a static Instance set in Awake, so other code
 * can reach them. Awake logs an error for each of five inspector fields left empty, Start disables
 * the component and takes the button manager from its own singleton, and clear resets the result,
 * win and info displays.
 */
using UnityEngine;

public class Africa_GlobalResource : MonoBehaviour
{
    private static Africa_GlobalResource m_Instance = null;

    public IG_TopBar TopBar = null;

    public IG_SlotBar SlotBar = null;

    public iG_ShowInfoHnd InfoHnd = null;

    public Africa_YouWinHnd YouWinHnd = null;

    public WheelMgr m_WheelMgr = null;

    public Africa_BonusCtrl m_BonusCtrl = null;

    public Africa_SlotBtnMgr m_SlotBtnMgr = null;

    public Africa_ShowResultMgr m_ShowResultMgr = null;

    public Africa_MainSoundmgr m_MainSndMgr = null;

    public static Africa_GlobalResource Instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Awake()
    {
        // A later instance's Awake replaces this reference.
        m_Instance = this;

        if (m_ShowResultMgr == null)
        {
            Debug.LogError("請先把控制報獎顯示的Africa_ShowResultMgr拉進來");
        }
        if (m_WheelMgr == null)
        {
            Debug.LogError("請先把控制轉輪元件的WheelMgr拉進來");
        }
        if (YouWinHnd == null)
        {
            Debug.LogError("請先把控制YouWin顯示的Africa_YouWinHnd拉進來");
        }
        if (InfoHnd == null)
        {
            Debug.LogError("請先把控制info頁顯示的iG_ShowInfoHnd拉進來");
        }
        if (m_BonusCtrl == null)
        {
            Debug.LogError("請把控制BonusGame的Africa_BonusCtrl拖進來");
        }
    }

    void Start()
    {
        this.enabled = false;
        // Overwrites any inspector value with whatever that singleton holds when this Start runs.
        m_SlotBtnMgr = Africa_SlotBtnMgr.Instance;
    }

    public void clear()
    {
        // There are no null checks here, so an empty field that Awake only logged throws at this
        // point.
        m_ShowResultMgr.clear();
        YouWinHnd.clear();
        InfoHnd.clear();
    }

}
