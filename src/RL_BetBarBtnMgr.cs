/*
 * Drives the betting bar: it turns a bar-wide Status into an enable/visible state for eight
 * UIButtons, and it keeps the chip-unit, total-bet and win labels in step. Awake builds the unit
 * list and the win-number animator, then routes each button's press to a handler that invokes a
 * public callback; nextBetUnit is the only thing the bar handles on its own. init must run after
 * Awake, because it reads the unit list that Awake builds. The bet-result message fades in and, if
 * asked, fades out again through two chained coroutines. The auto-hide coroutine is tracked in
 * m_delay so that clear can cancel it.
 */
using UnityEngine;

// 負責下注按鈕列按鈕的
public class RL_BetBarBtnMgr : MonoBehaviour
{
    #region 私用常數集合

    /// <summary>
    /// Used both as the fade duration and as the wait before auto-hiding, so a self-hiding message
    /// stays for 0.2s, then takes another 0.2s to fade out and deactivate.
    /// </summary>
    private readonly float DEF_SHOW_MSG_TIME = 0.2f;
    private readonly string DEF_MSG_SUCCESS = "Bets sent Successfully";// 下注成功的訊息
    private readonly string DEF_MSG_ERR = "Confirm Failure";// 下注失敗的訊息
    private readonly float DEF_MSG_SHOW_ALPHA = 0.75f;// 透明度

    #endregion

    #region 此類公開操作函式集合

    /// <summary>
    /// 初始化
    /// </summary>
    public void init()
    {
        // Disables every button except Rebet and Clear, which are disabled but keep their current
        // visibility (see setStatus defaults).
        setStatus(Status.UNABLE);

        m_objSendBetMsg.SetActive(false);

        // Only refreshes the label and chip icon to the first unit (50); m_iBetUnitIndex is not
        // touched here, so the displayed unit and the index agree only while the index is still 0.
        BetUnit = m_vecBetUnit[0];
    }

    /// <summary>
    /// 執行Clear時只會變成UNABLE狀態
    /// 不需歸0BetUnit
    /// </summary>
    public void clear()
    {
        setStatus(Status.UNABLE);

        m_objSendBetMsg.SetActive(false);

        // Goes through the property, so the total-bet label is reset to "0" as well; the chosen
        // bet unit is left as it is.
        totalBet = 0;

        // Cancels a pending auto-hide so it cannot fade out a message shown after this clear.
        if (m_delay != null)
        {
            StopCoroutine(m_delay);
            m_delay = null;
        }
    }

    /// <summary>
    /// 下注成功/失敗的訊息
    /// bAutoInvisible是否自動關閉訊息
    /// </summary>
    /// <param name="bSuccess"></param>
    public void showBetResultMsg(bool bSuccess, bool bAutoInvisible = false)
    {
        // A call while the message is already active is ignored, so the first result shown wins
        // until the message is hidden.
        if (m_objSendBetMsg.activeInHierarchy == false)
        {
            m_txtMsg.text = bSuccess ? DEF_MSG_SUCCESS : DEF_MSG_ERR;
            m_txtMsg.color = bSuccess ? Color.cyan : Color.red;
            m_objSendBetMsg.SetActive(true);

            TweenAlpha.Begin(m_objSendBetMsg, DEF_SHOW_MSG_TIME, DEF_MSG_SHOW_ALPHA);

            if (bAutoInvisible)
            {
                // The enumerator is stored so clear can stop it; only the latest auto-hide is
                // remembered.
                m_delay = _waitToUnshowMsg();
                StartCoroutine(m_delay);
            }
        }
    }
    /// <summary>
    /// Waits one fade length after the fade-in starts, then starts the fade-out.
    /// </summary>
    private System.Collections.IEnumerator _waitToUnshowMsg()
    {
        yield return new WaitForSeconds(DEF_SHOW_MSG_TIME);

        unShowBetResultMsg();
    }

    /// <summary>
    /// 關閉下注訊息
    /// </summary>
    public void unShowBetResultMsg()
    {
        TweenAlpha.Begin(m_objSendBetMsg, DEF_SHOW_MSG_TIME, 0f);
        // Deactivation is deferred until the fade-out has had DEF_SHOW_MSG_TIME to finish, so the
        // message does not vanish abruptly.
        StartCoroutine(_waitMsgUnshow());
    }
    private System.Collections.IEnumerator _waitMsgUnshow()
    {
        yield return new WaitForSeconds(DEF_SHOW_MSG_TIME);

        m_objSendBetMsg.SetActive(false);

        StopCoroutine( _waitMsgUnshow() );
    }

    #endregion

    #region 各種UIButton

    // 快捷按鈕

    public UIButton m_btnTrack;// 追蹤按鈕
    public UIButton m_btnHistory;// 歷史紀錄

    // 下注按鈕
    public UIButton m_btnUnitBtn;// 下注的金額單元數字鈕
    public UIButton m_btnClear;// 清除鈕
    public UIButton m_btnRebet;// 重複下注鈕
    public UIButton m_btnUndo;// 上一步
    public UIButton m_btnDouble;// 下注數字x2鈕
    public UIButton m_btnConfirm;// 確認鈕

    public UILabel m_txtTotalBet;// 總投注Label
    public UILabel m_txtWin;// 贏得的金額Label
    public UILabel m_txtBetUnit;

    public GameObject m_objBetUnitIcon;
    public GameObject m_objSendBetMsg;
    public UILabel m_txtMsg;

    /// <summary>
    /// Holds the running auto-hide coroutine from showBetResultMsg, or null when none is pending.
    /// </summary>
    private System.Collections.IEnumerator m_delay = null;

    // 委派
    public delegate void cbFunc();
    /// <summary>
    /// Each callback is invoked by the matching handler on press-down, and only when it is
    /// non-null; the bar itself does not change any bet.
    /// </summary>
    public cbFunc m_cbReBet;
    public cbFunc m_cbClear;
    public cbFunc m_cbUndo;
    public cbFunc m_cbDouble;
    public cbFunc m_cbConfirm;
    public cbFunc m_cbTrack;
    public cbFunc m_cbHistory;
    public cbFunc m_cbUnPressed;

    /// <summary>
    /// Chip denominations in ascending order; its index also chooses the unit sound tier in
    /// nextBetUnit.
    /// </summary>
    private System.Collections.Generic.List<int> m_vecBetUnit;
    private int m_iBetUnitIndex;

    // 紀錄Label的數字
    private int m_iTotalBet;
    private IG_NumberAnimation m_naWin;
    public IG_NumberAnimation naWin
    {
        get { return m_naWin;}
    }

    private void Awake()
    {
        #region Debug檢查

        // These checks only log; Awake carries on with setup afterwards.
        if (m_btnTrack == null)
        {
            Debug.LogError("UIButton m_btnTrack 沒拖進來");
        }
        if (m_btnHistory == null)
        {
            Debug.LogError("UIButton m_btnHistory 沒拖進來");
        }
        if (m_btnUnitBtn == null)
        {
            Debug.LogError("UIButton m_btnUnitBtn 沒拖進來");
        }
        if (m_btnClear == null)
        {
            Debug.LogError("UIButton m_btnClear 沒拖進來");
        }
        if (m_btnRebet == null)
        {
            Debug.LogError("UIButton m_btnRebet 沒拖進來");
        }
        if (m_btnUndo == null)
        {
            Debug.LogError("UIButton m_btnUndo 沒拖進來");
        }
        if (m_btnDouble == null)
        {
            Debug.LogError("UIButton m_btnDouble 沒拖進來");
        }
        if (m_btnConfirm == null)
        {
            Debug.LogError("UIButton m_btnConfirm 沒拖進來");
        }
        if (m_txtBetUnit == null)
        {
            Debug.LogError("請將UNIT按鈕的UILabel拖進來");
        }
        if (m_txtTotalBet == null)
        {
            Debug.LogError("請將total play的UILabel拖進來");
        }
        if (m_txtWin == null)
        {
            Debug.LogError("請將win的UILabel拖進來");
        }
        if (m_objSendBetMsg == null)
        {
            Debug.LogError("請將1400 TipsWords/SendBetMsg拖進來");
        }
        if (m_txtMsg == null)
        {
            Debug.LogError("請將1400 TipsWords/SendBetMsg/Label拖進來");
        }

        #endregion

        // Built here rather than at declaration, so BetUnit, init and nextBetUnit depend on Awake
        // having run.
        m_vecBetUnit = new System.Collections.Generic.List<int>() { 50, 100, 500, 1000, 5000, 10000 };

        totalBet = 0;

        #region 設置數字動畫物件

        // *********
        // 確認Label有沒有 IG_NumberAnimation Script, 沒有就掛一個
        // *********
        m_naWin = m_txtWin.gameObject.GetComponent<IG_NumberAnimation>();
        // Reuses an IG_NumberAnimation already on the win label or adds one, so naWin is non-null
        // after Awake.
        if (m_naWin == null)
        {
            m_naWin = m_txtWin.gameObject.AddComponent<IG_NumberAnimation>();
        }

        #endregion

        #region 設置按鈕實際功能
        // Assigning onPress replaces any earlier handler on these objects rather than adding to
        // it.
        UIEventListener.Get(m_btnTrack.gameObject).onPress = _onTopTrack;
        UIEventListener.Get(m_btnHistory.gameObject).onPress = _onTopHistory;

        UIEventListener.Get(m_btnUnitBtn.gameObject).onPress = _onUnit;
        UIEventListener.Get(m_btnRebet.gameObject).onPress = _onReBet;
        UIEventListener.Get(m_btnClear.gameObject).onPress = _onClear;
        UIEventListener.Get(m_btnUndo.gameObject).onPress = _onUndo;
        UIEventListener.Get(m_btnDouble.gameObject).onPress = _onDouble;
        UIEventListener.Get(m_btnConfirm.gameObject).onPress = _onConfirm;
        #endregion

    }

    private void Start()
    {
        // The bar does no per-frame work; after Awake it is driven through its public methods and
        // the press handlers.
        this.enabled = false;
    }

    /// <summary>
    /// 下注按鈕狀態列舉
    /// </summary>
    private enum BtnStu
    {
        /// <summary>
        /// No case in _setBtnStu handles this value, so a button given it keeps both its current
        /// enabled state and its visibility.
        /// </summary>
        ENABLE_IGNORE__VISIBLE_IGNORE = -3,
        ENABLE_IGNORE__VISIBLE_TRUE = -2,
        ENABLE_FALSE__VISIBLE_IGNORE = -1,
        ENABLE_FALSE__VISIBLE_TRUE = 0, // 不可Enable
        ENABLE_TRUE__VISIBLE_TRUE = 1,
        ENABLE_FALSE__VISIBLE_FALSE = 2
    };
    /// <summary>
    /// Rebet and Clear alternate. The REBET and UNREBET variants show Rebet and hide Clear, while
    /// the HADBET variants hide Rebet and show Clear enabled.
    /// </summary>
    public enum Status
    {
        UNABLE = 0, 
        REBET, REBET_CAN_UNDO, 
        UNREBET, UNREBET_CAN_UNDO, 
        HADBET, HADBET_CANT_CONFIRM,
        CONFIRM, SPIN,
    }
    /// <summary>
    /// Every button starts disabled. Track, History, Unit, Undo, Double and Confirm are forced
    /// visible, while Rebet and Clear keep their visibility. Each case then overrides only what it
    /// needs. For example, HADBET_CANT_CONFIRM enables everything except Rebet (hidden) and Confirm
    /// (shown but disabled).
    /// </summary>
    public void setStatus(Status stu)
    {
        BtnStu a = BtnStu.ENABLE_FALSE__VISIBLE_TRUE,
            b = BtnStu.ENABLE_FALSE__VISIBLE_TRUE,
            c = BtnStu.ENABLE_FALSE__VISIBLE_TRUE,
            d = BtnStu.ENABLE_FALSE__VISIBLE_IGNORE,
            e = BtnStu.ENABLE_FALSE__VISIBLE_IGNORE,
            g = BtnStu.ENABLE_FALSE__VISIBLE_TRUE,
            h = BtnStu.ENABLE_FALSE__VISIBLE_TRUE,
            i = BtnStu.ENABLE_FALSE__VISIBLE_TRUE;

        switch (stu)
        {
            case Status.REBET: // 可以一般下注 + 可以Rebet
                a = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; b = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; c = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; d = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; e = BtnStu.ENABLE_FALSE__VISIBLE_FALSE;
                break;
            case Status.REBET_CAN_UNDO: // 可以一般下注 + 可以Rebet + 可以上一步
                a = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; b = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; c = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; d = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; e = BtnStu.ENABLE_FALSE__VISIBLE_FALSE; g = BtnStu.ENABLE_TRUE__VISIBLE_TRUE;
                break;
            case Status.UNREBET: // 可以一般下注 + Rebet呈現disable狀態
                a = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; b = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; c = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; d = BtnStu.ENABLE_FALSE__VISIBLE_TRUE; e = BtnStu.ENABLE_FALSE__VISIBLE_FALSE;
                break;
            case Status.UNREBET_CAN_UNDO: // 可以一般下注 + Rebet呈現disable狀態 + 可以上一步
                a = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; b = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; c = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; d = BtnStu.ENABLE_FALSE__VISIBLE_TRUE; e = BtnStu.ENABLE_FALSE__VISIBLE_FALSE; g = BtnStu.ENABLE_TRUE__VISIBLE_TRUE;
                break;
            case Status.HADBET: // 已經下注過了 //可以下注 + 漲籌碼 + 可以Clear + 可以Undo + 可以加倍 + 可以確認
                a = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; b = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; c = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; d = BtnStu.ENABLE_FALSE__VISIBLE_FALSE; e = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; g = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; h = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; i = BtnStu.ENABLE_TRUE__VISIBLE_TRUE;
                break;
            case Status.HADBET_CANT_CONFIRM: // 已經下注過了，但是不可以按確認 //可以下注 + 漲籌碼 + 可以Clear + 可以Undo + 可以加倍 + 不可以確認
                a = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; b = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; c = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; d = BtnStu.ENABLE_FALSE__VISIBLE_FALSE; e = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; g = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; h = BtnStu.ENABLE_TRUE__VISIBLE_TRUE; i = BtnStu.ENABLE_FALSE__VISIBLE_TRUE;
                break;
            default: // UNABLE, CONFIRM, SPIN
                break;
        }

        // The letters map to buttons only through this order; there is no variable f.
        _setBtnStu(m_btnTrack, a);
        _setBtnStu(m_btnHistory, b);
        _setBtnStu(m_btnUnitBtn, c);
        _setBtnStu(m_btnRebet, d);
        _setBtnStu(m_btnClear, e);
        _setBtnStu(m_btnUndo, g);
        _setBtnStu(m_btnDouble, h);
        _setBtnStu(m_btnConfirm, i);

        // The unit label is tinted to match the unit button, white only when it is enabled.
        m_txtBetUnit.color = (c == BtnStu.ENABLE_TRUE__VISIBLE_TRUE ? Color.white : Color.gray);
    }

    /// <summary>
    /// 取得Button當下下注的籌碼單位
    /// 也設置Button的文字
    /// </summary>
    public int BetUnit
    {
        // The returned unit comes from m_iBetUnitIndex; the setter below changes only the label
        // and icon, so a unit change that must stick goes through nextBetUnit.
        get
        {
            return m_vecBetUnit[m_iBetUnitIndex];
        }
        set
        {
            m_txtBetUnit.text = "x" + value.ToString();

            var sprite = m_objBetUnitIcon.GetComponent<UISprite>();
            if ( sprite != null )
            {
                // Builds the icon name from the amount, e.g. 500 gives "bet_chip_500".
                sprite.spriteName = "bet_chip_" + value;
            }
        }
    }

    /// <summary>
    /// 目前所有玩家的下注總金額
    /// </summary>
    public int totalBet
    {
        get
        {
            return m_iTotalBet;
        }
        set
        {
            m_iTotalBet = value;
            m_txtTotalBet.text = string.Format("{0}", value);
        }
    }

    /// <summary>
    /// 下個下注籌碼要改變為什麼籌碼
    /// </summary>
    public void nextBetUnit()
    {
        // Advances and wraps around the list: from index 5 (10000), 6 % 6 gives 0, back to 50.
        m_iBetUnitIndex++;
        int betUnitSize = m_vecBetUnit.Count;
        m_iBetUnitIndex = m_iBetUnitIndex % betUnitSize;

        int betUnit = m_vecBetUnit[m_iBetUnitIndex];
        BetUnit = betUnit;

        var soundMgr = RL_UIMgr.Instance.SndMgr;
        // Indices 0–1 (50, 100) play LV1, indices 2–3 (500, 1000) play LV2, and indices 4–5 play
        // LV3.
        var se = m_iBetUnitIndex < 2 ? soundMgr.SE_UNIT_LV1 : m_iBetUnitIndex < 4 ? soundMgr.SE_UNIT_LV2 : soundMgr.SE_UNIT_LV3;
        soundMgr.Play(se);
    }


    /// <summary>
    /// 設置按鈕狀態
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="btnStu"></param>
    private void _setBtnStu(UIButton btn, BtnStu btnStu)
    {
        switch (btnStu)
        {
            case BtnStu.ENABLE_IGNORE__VISIBLE_TRUE: // ENABLE 不要理會, VISIBLE = TRUE
                btn.gameObject.SetActive(true);
                break;
            case BtnStu.ENABLE_FALSE__VISIBLE_IGNORE: // ENABLE FALSE, VISIBLE 不要理會
                // Only the enabled flag is changed; the GameObject keeps whatever active state it
                // had.
                btn.isEnabled = false;
                break;
            case BtnStu.ENABLE_FALSE__VISIBLE_TRUE: // ENABLE FALSE, VISIBLE = TRUE
                btn.isEnabled = false;
                btn.gameObject.SetActive(true);
                break;
            case BtnStu.ENABLE_TRUE__VISIBLE_TRUE: // ENABLE = TRUE, VISIBLE = TRUE
                btn.isEnabled = true;
                btn.gameObject.SetActive(true);
                break;
            case BtnStu.ENABLE_FALSE__VISIBLE_FALSE: // ENABLE FALSE, VISIBLE = FALSE
                btn.isEnabled = false;
                btn.gameObject.SetActive(false);
                break;
        }

        // The unit button is recognised by its GameObject name, and its chip icon is greyed to
        // mirror the button's enabled flag.
        if (btn.name == "Button_unit")
        {
            if (btn.isEnabled == true)
            {
                m_objBetUnitIcon.GetComponent<UISprite>().color = Color.white;
            }
            else
            {
                m_objBetUnitIcon.GetComponent<UISprite>().color = Color.gray;
            }
        }

    }

    /// <summary>
    /// 上面頭上Botton功能 1：下方的追蹤表開啟與關閉
    /// </summary>
    /// <param name="button"></param>
    /// <param name="isPressed"></param>
    public void _onTopTrack(GameObject button, bool isPressed)
    {
        if (isPressed && m_cbTrack != null)
        {
            m_cbTrack();
        }
    }

    /// <summary>
    /// 上面頭上Botton功能 2：歷史開獎資料顯示與關閉
    /// </summary>
    /// <param name="button"></param>
    /// <param name="isPressed"></param>
    public void _onTopHistory(GameObject button, bool isPressed)
    {
        if (isPressed && m_cbHistory != null)
        {
            m_cbHistory();
        }
    }            

    /// <summary>
    /// 下注按鈕列 1：代表下注單位按鈕，每按一次會切換到下一個單位
    /// </summary>
    /// <param name="button"></param>
    /// <param name="isPressed"></param>
    public void _onUnit(GameObject button, bool isPressed)
    {
        // Only the press-down edge switches the unit; the release event is ignored.
        if (isPressed)
        {
            nextBetUnit();
        }
    }
    /// <summary>
    /// 下注按鈕列 2：指與剛剛下注相同（發送一樣投注內容，且各區塊投注比例也一致）
    /// </summary>
    /// <param name="button"></param>
    /// <param name="isPressed"></param>
    public void _onReBet(GameObject button, bool isPressed)
    {
        if (isPressed && m_cbReBet != null)
        {
            m_cbReBet();
        }
    }
    /// <summary>
    /// 下注按鈕列 3：從頭開始（重選籌碼單位與球號分佈）
    /// </summary>
    /// <param name="button"></param>
    /// <param name="isPressed"></param>
    public void _onClear(GameObject button, bool isPressed)
    {
        if (isPressed && m_cbClear != null)
        {
            m_cbClear();
        }
    }
    /// <summary>
    /// 下注按鈕列 4：充銷下一個，如果不點下一個會把自己充銷到之前
    /// </summary>
    /// <param name="button"></param>
    /// <param name="isPressed"></param>
    public void _onUndo(GameObject button, bool isPressed)
    {
        if (isPressed && m_cbUndo != null)
        {
            m_cbUndo();
        }
    }
    /// <summary>
    /// 下注按鈕列 5：表示加倍按鈕，加倍指的是所有被選取區塊都讓客戶的分配籌碼數量乘兩
    /// </summary>
    /// <param name="button"></param>
    /// <param name="isPressed"></param>
    public void _onDouble(GameObject button, bool isPressed)
    {
        if (isPressed && m_cbDouble != null)
        {
            m_cbDouble();
        }
    }

    /// <summary>
    /// 下注按鈕列 6：確認，表示送出訊息給phpserver確認是否翰合當前剩餘金額，及是否成功送出下注訊息給serrver
    /// </summary>
    /// <param name="button"></param>
    /// <param name="isPressed"></param>
    public void _onConfirm(GameObject button, bool isPressed)
    {
        if (isPressed && m_cbConfirm != null)
        {


            m_cbConfirm();
        }
    }

    #endregion
}
