/*
 * Coordinates the betting panel. init and clear fan out to the history, bet button, bet bar and
 * countdown handlers, then hide the black screen and the panel at full alpha. fadeIn and fadeOut
 * tween the black screen and the panel. The panel tween reports completion by message to
 * _onFadeInOK or _onFadeOutOK on this object, and these run the stored callback. Only one callback
 * is held, so starting a fade before the previous one finishes replaces it. Completing fadeOut
 * also resets the panels and clears the bet button effects.
 */
using UnityEngine;

public class Mk3D_BetPanelMgr : MonoBehaviour
{
    public UIPanel                      m_panelBlackScr;                    // 漸入漸出黑畫面的panel
    public UIPanel                      m_panelBetPanel;                    // 整個押注panel
    public Mk3D_HistoryAllHnd           m_historyHnd;                       // 紀錄顯示管理
    public Mk3D_BetBtnMgr               m_betBtnMgr;                        // 押注按鈕管理
    public Mk3D_BetBarBtnMgr            m_betBarMgr;                        // 押注bar按鈕管理
    public Mk3D_CountDownHnd            m_cdHnd;                            // 倒數計時控制
    public UILabel                      m_txtRoomID;                        // 房號顯示
    public UILabel                      m_txtMachineID;                     // 機台號碼顯示
    public GameObject                   m_goResultTitle;                    // 結算標題

    TweenAlpha                          m_twAlphaPanel;                     // 整個押注panel的漸入漸出tween
    public delegate void cbFunc();
    /// <summary>
    /// Holds the callback of the most recent fadeIn or fadeOut; the finish handlers invoke it.
    /// </summary>
    public cbFunc                       m_callback;

    readonly float                      DEF_SHOW_TIME       = 1.0f;         // panel漸入時間
    readonly float                      DEF_FADE_OUT_TIME   = 0.5f;         // panel漸出時間

    void Awake()
    {
        if (m_panelBlackScr == null) 
        { Debug.LogError("請把押黑畫面用的UIPanel拖進來"); }

        if (m_panelBetPanel == null) 
        { Debug.LogError("請把整個押注面板的UIPanel拖進來"); }

        if (m_historyHnd == null)
        { Debug.LogError("請把歷史紀錄控制拖進來"); }

        if (m_betBtnMgr == null) 
        { Debug.LogError("請把15個押注按鈕總控制Mk3D_BetBtnMgr拖進來"); }

        if (m_betBarMgr == null) 
        { Debug.LogError("請把下方押注bar按鈕控制Mk3D_BetBarBtnMgr拖進來"); }

        if (m_cdHnd == null) 
        { Debug.LogError("請把倒數計時控制Mk3D_CountDownHnd拖進來"); }

        if (m_goResultTitle == null)
        { Debug.LogError("請把顯示結算Title的GameObject拖進來"); }

        m_twAlphaPanel = m_panelBetPanel.gameObject.GetComponent<TweenAlpha>();
        // Reuses an existing TweenAlpha on the panel object and adds one only if none is present.
        if (m_twAlphaPanel == null)
        { m_twAlphaPanel = m_panelBetPanel.gameObject.AddComponent<TweenAlpha>(); }
        m_twAlphaPanel.enabled  = false;
        m_twAlphaPanel.style    = UITweener.Style.Once;
        // The tween sends its callWhenFinished message to this object, which is how _onFadeInOK
        // and _onFadeOutOK get called.
        m_twAlphaPanel.eventReceiver = this.gameObject;
    }

    void Start()
    {
        enabled = false;
    }

    // 初始化
    public void init()
    {
        m_historyHnd.init();
        m_betBtnMgr.init();
        m_betBarMgr.init();
        m_cdHnd.init();
        _panelInit();
    }

    // 清除 (遊戲中結算不清，遊戲開始前才清)
    public void clear()
    {
        m_historyHnd.clear();
        m_betBtnMgr.clear();
        m_betBarMgr.clear();
        m_cdHnd.clear();
        _panelInit();
    }

    // panel初始化
    void _panelInit()
    {
        m_goResultTitle.SetActive(false);
        m_panelBlackScr.gameObject.SetActive(false);
        m_panelBetPanel.gameObject.SetActive(false);
        // Alpha is restored to 1 while the panels are hidden, so both are opaque when next
        // activated; fadeIn then runs the panel tween from 0.
        m_panelBlackScr.alpha   = 1.0f;
        m_panelBetPanel.alpha   = 1.0f;
        m_twAlphaPanel.enabled  = false;
    }

    public void fadeIn(cbFunc callback)
    {
        m_callback = callback;
        // The black screen is tweened back to 1 only if an earlier fade left it below full; after
        // _panelInit it is already 1 and appears opaque at once.
        if (m_panelBlackScr.alpha != 1.0f)
        {
            TweenAlpha.Begin(m_panelBlackScr.gameObject, DEF_SHOW_TIME, 1.0f);
        }

        m_twAlphaPanel.from = 0.0f;
        m_twAlphaPanel.value = 0.0f;
        // from and value are set before ResetToBeginning so the rewind starts exactly at alpha 0.
        m_twAlphaPanel.ResetToBeginning();
        m_twAlphaPanel.to = 1.0f;
        m_twAlphaPanel.duration = DEF_SHOW_TIME;
        m_twAlphaPanel.callWhenFinished = "_onFadeInOK";
        m_twAlphaPanel.enabled = true;

        m_panelBlackScr.gameObject.SetActive(true);
        m_panelBetPanel.gameObject.SetActive(true);

        // Clearing the countdown hides any leftover number and disables it, which lets startCD run
        // for the new round, since startCD refuses to start while enabled or counting.
        m_cdHnd.clear();
    }

    public void fadeOut(cbFunc callback)
    {
        m_callback = callback;
        m_panelBlackScr.alpha = 1.0f;
        TweenAlpha.Begin(m_panelBlackScr.gameObject, DEF_FADE_OUT_TIME, 0.0f);

        m_twAlphaPanel.from = 1.0f;
        m_twAlphaPanel.value = 1.0f;
        m_twAlphaPanel.ResetToBeginning();
        m_twAlphaPanel.to = 0.0f;
        m_twAlphaPanel.duration = DEF_FADE_OUT_TIME;
        m_twAlphaPanel.callWhenFinished = "_onFadeOutOK";
        m_twAlphaPanel.enabled = true;
    }

    void _onFadeInOK()
    {

        if (m_callback != null)
        {
            m_callback();
        }
    }

    void _onFadeOutOK()
    { 
        if(m_callback != null)
        {
            m_callback();
        }
        // The callback runs before _panelInit hides and resets the panels, so it still sees them
        // active.
        _panelInit();
        m_betBtnMgr.clearEfft();
    }
}
