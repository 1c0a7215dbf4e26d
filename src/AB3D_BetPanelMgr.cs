using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The bet panel: the fifteen bet spots, the bar under them, the countdown and the history of the
/// last rounds. ShowPanel fades it in and calls back when it is in; ClosePanel fades it out.
/// </summary>
public class AB3D_BetPanelMgr : MonoBehaviour
{
    public UIPanel m_panelBetPanel;                 // 整個押注panel
    public AB3D_BetBtnMgr m_betBtnMgr;              // 押注按鈕管理
    public AB3D_BetBarBtnMgr m_betBarMgr;           // 押注bar按鈕管理
    public AB3D_CountDownHnd m_cdHnd;               // 倒數計時控制
    public List<AB3D_HistoryItem> m_vecHistoryItem = new List<AB3D_HistoryItem>(); // 歷史紀錄, 最新的在前

    /// <summary>
    /// The results of the last rounds, newest first, as the join gave them and each betting
    /// round adds to.
    /// </summary>
    [HideInInspector]
    public List<iG08_HistoryItem> _historyList = new List<iG08_HistoryItem>();

    public delegate void cbFunc();
    cbFunc m_callback;

    TweenAlpha m_twAlphaPanel;
    readonly float DEF_SHOW_TIME = 0.5f;
    readonly float DEF_FADE_OUT_TIME = 0.5f;

    void Awake()
    {
        if (m_panelBetPanel == null) { Debug.LogError("請把整個押注面板的UIPanel拖進來"); }
        if (m_betBtnMgr == null) { Debug.LogError("請把15個押注按鈕總控制AB3D_BetBtnMgr拖進來"); }
        if (m_betBarMgr == null) { Debug.LogError("請把下方押注bar按鈕控制AB3D_BetBarBtnMgr拖進來"); }
        if (m_cdHnd == null) { Debug.LogError("請把倒數計時控制AB3D_CountDownHnd拖進來"); }

        m_twAlphaPanel = m_panelBetPanel.gameObject.GetComponent<TweenAlpha>();
        if (m_twAlphaPanel == null)
        {
            m_twAlphaPanel = m_panelBetPanel.gameObject.AddComponent<TweenAlpha>();
        }
        m_twAlphaPanel.enabled = false;
        m_twAlphaPanel.style = UITweener.Style.Once;
        m_twAlphaPanel.eventReceiver = gameObject;
        m_panelBetPanel.gameObject.SetActive(false);
    }

    public void ShowPanel(cbFunc callback)
    {
        m_callback = callback;
        _showHistory();
        m_panelBetPanel.gameObject.SetActive(true);
        m_panelBetPanel.alpha = 0f;
        m_twAlphaPanel.from = 0f;
        m_twAlphaPanel.to = 1f;
        m_twAlphaPanel.duration = DEF_SHOW_TIME;
        m_twAlphaPanel.ResetToBeginning();
        m_twAlphaPanel.callWhenFinished = "_onShowOK";
        m_twAlphaPanel.enabled = true;
    }

    public void ClosePanel()
    {
        m_callback = null;
        m_twAlphaPanel.from = 1f;
        m_twAlphaPanel.to = 0f;
        m_twAlphaPanel.duration = DEF_FADE_OUT_TIME;
        m_twAlphaPanel.ResetToBeginning();
        m_twAlphaPanel.callWhenFinished = "_onCloseOK";
        m_twAlphaPanel.enabled = true;
    }

    /// <summary>
    /// Puts the newest result in front and keeps as many as the panel shows.
    /// </summary>
    public void UpdateHistoryList(iG08_HistoryItem item)
    {
        _historyList.Insert(0, item);
        while (_historyList.Count > m_vecHistoryItem.Count)
        {
            _historyList.RemoveAt(_historyList.Count - 1);
        }
        _showHistory();
    }

    void _showHistory()
    {
        for (int i = 0; i < m_vecHistoryItem.Count; i++)
        {
            bool bHas = i < _historyList.Count;
            m_vecHistoryItem[i].gameObject.SetActive(bHas);
            if (bHas)
            {
                m_vecHistoryItem[i].SetHistoryData(_historyList[i]);
            }
        }
    }

    void _onShowOK()
    {
        if (m_callback != null)
        {
            cbFunc cb = m_callback;
            m_callback = null;
            cb();
        }
    }

    void _onCloseOK()
    {
        m_panelBetPanel.gameObject.SetActive(false);
    }
}
