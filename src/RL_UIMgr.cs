/*
 * Holds the scene's UI components, assigned in the Inspector, and exposes them through a static
 * Instance that other scripts read. Awake stores the instance and logs each missing reference.
 * Start initialises the sub-managers and puts the top bar at its normal depth. clear resets those
 * managers and the info panel and kills all DOTween tweens, and setTopBarPanelDepth switches the
 * top bar panel between two depth values depending on whether the roulette wheel is shown.
 */
using UnityEngine;
using DG.Tweening;

public class RL_UIMgr : MonoBehaviour
{
    private static RL_UIMgr _instance;
    /// <summary>
    /// Set in Awake, so it can be read from any Start.
    /// </summary>
    public static RL_UIMgr Instance { get { return _instance; } }

    public RL_RouletteCtrl RouletteCtrl;
    public RL_HistoryMgr HistoryMgr;
    public RL_BetBarBtnMgr BetBarBtnMgr;
    public RL_BetBtnMgr BetBtnMgr;
    public RL_RewardMgr RewardMgr;
    public RL_Result Result;
    public RL_ChipPool ChipPool;
    public RL_TimeOutChk TimeOutChk;
    public RL_SoundMgr SndMgr;

    public UIPanel TopBarCntrPanel;
    public IG_TopBar TopBar;
    public iG_ShowInfoHnd InfoHnd;
    public RL_OddsHnd OddsHnd;

    public RL_Countdown m_cdHnd;               // 倒數時間
    public GameObject m_goWaitNewGame;         // 提示文字
    public GameObject m_goPlaceBets;           // 提示文字
    public GameObject m_goNoMoreBet;           // 提示文字
    public GameObject m_goTrack;               // History 物件
    public GameObject m_goHistory;             // PanelTrackBtn 物件

    private readonly int DEF_TOPBAR_NORMAL_DEPTH = 3000;            // 頂部列原始最上層 depth(數字越大越下層, 在全域 panel 的 depth 之後)
    private readonly int DEF_TOPBAR_ROULETTE_SHOW_DEPTH = 1000;     // 頂部列最上層 depth

    private void Awake()
    {
        _instance = this;

        if (RouletteCtrl == null) Debug.LogError("RouletteCtrl = null");
        if (HistoryMgr == null) Debug.LogError("HistoryMgr = null");
        if (BetBarBtnMgr == null) Debug.LogError("BetBarBtnMgr = null");
        if (BetBtnMgr == null) Debug.LogError("BetBtnMgr = null");
        if (RewardMgr == null) Debug.LogError("RewardMgr = null");
        if (Result == null) Debug.LogError("Result = null");
        if (ChipPool == null) Debug.LogError("ChipPool is null");
        if (TimeOutChk == null) Debug.LogError("TimeOutChk = null");
        if (SndMgr == null) Debug.LogError("SndMgr is null");
        if (TopBarCntrPanel == null) Debug.LogError("TopBarCntrPanel is null");
        if (TopBar == null) Debug.LogError("TopBar = null");
        if (InfoHnd == null) Debug.LogError("InfoHnd = null");
        if (OddsHnd == null) Debug.LogError("OddsHnd is null");
        if (m_cdHnd == null) Debug.LogError("m_cdHnd(倒數時間) = null");
        if (m_goWaitNewGame == null) Debug.LogError("m_goWaitNewGame(提示文字) = null");
        if (m_goPlaceBets == null) Debug.LogError("m_goPlaceBets(提示文字) = null");
        if (m_goNoMoreBet == null) Debug.LogError("m_goNoMoreBet(提示文字) = null");
        if (m_goTrack == null) Debug.LogError("History 物件 = null");
        if (m_goHistory == null) Debug.LogError("PanelTrackBtn 物件 = null");
    }

    void Start()
    {
        init();
    }

    /// <summary>
    /// Called once from Start; each sub-manager gets its init in this order, and the top bar starts
    /// at depth 3000.
    /// </summary>
    private void init()
    {
        RouletteCtrl.init();
        HistoryMgr.init();
        BetBarBtnMgr.init();
        BetBtnMgr.init();
        RewardMgr.init();
        Result.init();
        ChipPool.init();
        m_cdHnd.init();
        this.setTopBarPanelDepth(false);
    }

    /// <summary>
    /// Resets the same managers as init plus the info panel, leaving TimeOutChk, SndMgr, TopBar and
    /// OddsHnd alone. DOTween.KillAll(false) kills every running tween without completing it.
    /// </summary>
    public void clear()
    {
        RouletteCtrl.clear(true);
        HistoryMgr.clear();
        BetBarBtnMgr.clear();
        BetBtnMgr.clear();
        RewardMgr.clear();
        Result.clear();
        ChipPool.clear();
        InfoHnd.clear();
        m_cdHnd.clear();
        DOTween.KillAll(false);
    }

    /// <summary>
    /// 設定頂部列是否需要在輪盤之上或之下(轉盤出現則置底, 介面需求頂部列會從輪盤底下跑出來)
    /// </summary>
    /// <param name="isShowRoulette"></param>
    public void setTopBarPanelDepth(bool isShowRoulette)
    {
        // true gives depth 1000 and false gives 3000; this depth orders the top bar panel against
        // the other UI panels.
        TopBarCntrPanel.depth = isShowRoulette ? DEF_TOPBAR_ROULETTE_SHOW_DEPTH : DEF_TOPBAR_NORMAL_DEPTH;
    }
}
