/*
 * Drives the roulette history panel: up to 20 past result numbers shown as coloured labels, plus
 * six hot and six cold numbers with their percentages. Results are pushed newest-first with
 * addNewBall and drawn by updateHistory, or a whole list is handed to updateData_History. Hot and
 * cold figures arrive as flat number/rate lists. The panel slides in and out horizontally with
 * DOTween, and init both resets every label and slides the panel away, so clear reuses it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class RL_HistoryMgr : MonoBehaviour {

	private const int TYPE_BALL_HOT = 0;
	private const int TYPE_BALL_COLD = 1;
	private const int MAX_BALL_NUM = 6;
	private const int MAX_HISTORY_NUM = 20;

	[System.Serializable]
	public struct History {
		public UILabel m_txtRad;
		public UILabel m_txtGreen;
		public UILabel m_txtYellow;
	}

    /// <summary>
    /// Each of the four hot/cold label arrays needs MAX_BALL_NUM (6) filled entries, because init
    /// and updateData write to every slot.
    /// </summary>
    public UILabel[] m_aryTxtHotNum = new UILabel[MAX_BALL_NUM];
    public UILabel[] m_aryTxtHotRate = new UILabel[MAX_BALL_NUM];
    public UILabel[] m_aryTxtColdNum = new UILabel[MAX_BALL_NUM];
    public UILabel[] m_aryTxtColdRate = new UILabel[MAX_BALL_NUM];
    /// <summary>
    /// Slot 0 shows the newest result; every slot holds three labels, and at most one of them is
    /// shown at a time.
    /// </summary>
    public History[] m_aryHistory = new History[MAX_HISTORY_NUM];

    public GameObject m_goHisory;
    public UIScrollBar m_scrollBar;
    public UILabel m_txtRoundNum;

    /// <summary>
    /// Local X positions the panel slides to when it is shown and when it is hidden.
    /// </summary>
    private readonly int DEF_SHOW_X = 195;
    private readonly int DEF_HIDE_X = 1000;

    /// <summary>
    /// Newest-first list of result numbers, capped at MAX_HISTORY_NUM by addNewBall.
    /// </summary>
    public List<uint> m_listHistory = new List<uint>();

    void Awake() {
		if (m_txtRoundNum == null) {
			Debug.LogError("局號文字Label= null");
		}
        for (int i = 0; i < MAX_BALL_NUM; i++) {
            if (m_aryTxtHotNum[i] == null) {
                Debug.LogError("HOT 第 " + (i + 1) + "個數字物件 = null");
            }
            if (m_aryTxtHotRate[i] == null) {
                Debug.LogError("HOT 第 " + (i + 1) + "個數字百分比物件 = null");
            }
            if (m_aryTxtColdNum[i] == null) {
                Debug.LogError("COLD 第 " + (i + 1) + "個數字物件 = null");
            }
            if (m_aryTxtColdRate[i] == null) {
                Debug.LogError("COLD 第 " + (i + 1) + "個數字百分比物件 = null");
            }
        }
        for (int i = 0; i < MAX_HISTORY_NUM; i++) {
            if (m_aryHistory[i].m_txtRad == null) {
                Debug.LogError("HISTORY 第 " + (i + 1) + "紅色文字 = null");
            }
            if (m_aryHistory[i].m_txtYellow == null) {
                Debug.LogError("HISTORY 第 " + (i + 1) + "黃色文字 = null");
            }
            if (m_aryHistory[i].m_txtGreen == null) {
                Debug.LogError("HISTORY 第 " + (i + 1) + "綠色文字 = null");
            }
        }
        if (m_goHisory == null)
        {
            Debug.LogError("m_goHisory = null");
        }
        if (m_scrollBar == null) {
            Debug.LogError("歷史記錄的scrollBar沒拖進來");
        }
    }

    /// <summary>
    /// After the first reset the component is disabled; this class has no per-frame callbacks, and
    /// its public methods still run when called directly.
    /// </summary>
    void Start() {
        init();
        this.enabled = false;
    }

    public void init() {
        hide();
        initHotAndCold(TYPE_BALL_HOT);
        initHotAndCold(TYPE_BALL_COLD);
        initHistory();
    }

    public void clear() {
        init();
    }

    private void initHotAndCold(int type) {
        for (int i = 0; i < MAX_BALL_NUM; i++) {
            if (type == TYPE_BALL_HOT) {
                m_aryTxtHotNum[i].text = "0";
                m_aryTxtHotRate[i].text = "0.0%";
            } else if (type == TYPE_BALL_COLD) {
                m_aryTxtColdNum[i].text = "0";
                m_aryTxtColdRate[i].text = "0.0%";
            }
        }
    }

    /// <summary>
    /// Zeroes and hides all three labels of every slot, so slots past the end of the current data
    /// stay blank.
    /// </summary>
    private void initHistory() {
        for (int i = 0; i < MAX_HISTORY_NUM; i++) {
            m_aryHistory[i].m_txtRad.text = "0";
            m_aryHistory[i].m_txtGreen.text = "0";
            m_aryHistory[i].m_txtYellow.text = "0";
            m_aryHistory[i].m_txtRad.gameObject.SetActive(false);
            m_aryHistory[i].m_txtGreen.gameObject.SetActive(false);
            m_aryHistory[i].m_txtYellow.gameObject.SetActive(false);
        }
    }

	public void setRouenNum(int setRouenNum) {
		m_txtRoundNum.text = setRouenNum.ToString();
	}

    /// <summary>
    /// Only the list changes here; the labels change once updateHistory runs. With 20 entries
    /// already stored, inserting makes 21, and index 20, the oldest, is dropped.
    /// </summary>
    public void addNewBall(uint ballID) {
        m_listHistory.Insert(0, ballID);
        if (m_listHistory.Count > MAX_HISTORY_NUM)
            m_listHistory.RemoveAt(MAX_HISTORY_NUM);
    }

    public void updateHistory() {
        updateData_History(m_listHistory);
    }
    /// <summary>
    /// The passed list becomes m_listHistory itself, so later addNewBall calls also modify the
    /// caller's list.
    /// </summary>
    public void updateData_History(List<uint> data) {
        m_listHistory = data;
        initHistory();

        // Red numbers come from the Result object held by the UI manager; they decide which label
        // each entry uses below.
        List<int> redNums = RL_UIMgr.Instance.Result.DEF_ARY_RED_NUM;

        for (int i = 0, max = data.Count; i < max; i++) {
            // Only the first 20 entries fit the slots; if there are more, the overflow is logged
            // and the remaining entries are skipped.
            if (i >= MAX_HISTORY_NUM) {
                Debug.LogError("歷史資料超過20筆");
                return;
            }
            int num = (int)data[i];
            // Zero goes to the green label, a number in the red list to the red label, and every
            // other number to the yellow label; for example 0 is green, 14 red and 15 yellow.
            if (num == 0) {
                m_aryHistory[i].m_txtGreen.gameObject.SetActive(true);
                m_aryHistory[i].m_txtGreen.text = num.ToString();
            }
            else if (redNums.Contains(num)) {
                m_aryHistory[i].m_txtRad.gameObject.SetActive(true);
                m_aryHistory[i].m_txtRad.text = num.ToString();
            } else
            {
                m_aryHistory[i].m_txtYellow.gameObject.SetActive(true);
                m_aryHistory[i].m_txtYellow.text = num.ToString();
            }
        }
    }

	public void updateData_Hot_Ball(List<uint> data) {
        updateData(TYPE_BALL_HOT, data);
    }

    public void updateData_Cold_Ball(List<uint> data)
    {
        updateData(TYPE_BALL_COLD, data);
    }

    /// <summary>
    /// data is a flat list of six number/rate pairs: even indices are ball numbers, odd indices are
    /// rates in hundredths of a percent, so 1250 shows as "12.5%". With fewer than 12 entries the
    /// missing slots show 0 and 0.0%; a wrong count is only logged.
    /// </summary>
    private void updateData(int type, List<uint> data) {
        if (data.Count != 12) {
            Debug.LogError("資料筆數不對, type = " + (type == TYPE_BALL_HOT ? "HOT" : "COLD"));
        }
        int[] numData = new int[MAX_BALL_NUM];
        float[] rateData = new float[MAX_BALL_NUM];
        int numIndex = 0;
        int rateIndex = 0;
        for (int i = 0; i < data.Count; i++) {
            if (i % 2 == 0) {
                numData[numIndex] = (int)data[i];
                numIndex += 1;
            }
            else {
                rateData[rateIndex] = (int)data[i];
                rateIndex += 1;
            }
        }

        if (type == TYPE_BALL_HOT) {
            for (int i = 0; i < MAX_BALL_NUM; i++) {
                m_aryTxtHotNum[i].text = numData[i].ToString();
                m_aryTxtHotRate[i].text = (rateData[i] * 0.01f).ToString("F1") + "%";
            }
        } else if (type == TYPE_BALL_COLD) {
            for (int i = 0; i < MAX_BALL_NUM; i++) {
                m_aryTxtColdNum[i].text = numData[i].ToString();
                m_aryTxtColdRate[i].text = (rateData[i] * 0.01f).ToString("F1") + "%";
            }
        }
        else {
            Debug.LogError("未知的type :" + type);
        }
    }

    /// <summary>
    /// Killing tweens first stops a running hide tween, whose completion would otherwise deactivate
    /// the panel after it has been shown again. The object is activated before the slide so it is
    /// visible while it moves in.
    /// </summary>
    public void show() {
        m_goHisory.transform.DOKill();
        RL_UIMgr.Instance.BetBarBtnMgr.m_btnHistory.normalSprite = "topBar_history_do";
        m_goHisory.SetActive(true);

        //每次重新打開視窗時歷史紀錄值重設為0 
        m_scrollBar.value = 0;
        
        // Slides to DEF_SHOW_X over 0.75 s, slowing down as it arrives.
        Tween tween = m_goHisory.transform.DOLocalMoveX(DEF_SHOW_X, 0.75f);
        tween.SetEase(Ease.OutQuad);
        tween.OnComplete(_onShowOK);
    }

    private void _onShowOK() {

    }

    /// <summary>
    /// Returns at once when the panel is not active in the hierarchy, which leaves the tween and
    /// the button sprite untouched.
    /// </summary>
    public void hide() {
        if (!m_goHisory.activeInHierarchy)
            return;
        m_goHisory.transform.DOKill();
        RL_UIMgr.Instance.BetBarBtnMgr.m_btnHistory.normalSprite = "topBar_history_no";

        Tween tween = m_goHisory.transform.DOLocalMoveX(DEF_HIDE_X, 0.75f);
        tween.SetEase(Ease.OutQuad);
        tween.OnComplete(_onHideOK);
    }

    /// <summary>
    /// The panel is deactivated only after the slide-out ends, so it stays visible while it moves
    /// away.
    /// </summary>
    private void _onHideOK() {
        m_goHisory.SetActive(false);
    }

}
