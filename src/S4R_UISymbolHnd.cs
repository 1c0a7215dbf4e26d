using UnityEngine;
using lannelio;

/// <summary>
/// One treasure symbol. Its Status decides which of the background sprite, score label and button
/// are visible. The normal flow is: setReady gives CAN_CLICK, a lock gives LOCK_Btn, and
/// showClickOpen rolls the score and plays the click scale tween. When the tween ends,
/// _onSymbolScaleOK hides the button and plays the effect animation, and when the effect ends the
/// symbol turns OPENED. showResult sets a score at once and moves the symbol to OPENED or
/// SHOW_RESULT. Button presses go to m_cbOnBtnPressed along with this handler.
/// </summary>
public class S4R_UISymbolHnd : MonoBehaviour
{
    public enum Status
    {
        NONE,
        CAN_CLICK,
        LOCK_Btn,
        OPENED,
        SHOW_RESULT,
    };
    public delegate void cbFunc(S4R_UISymbolHnd btnHnd);

    private readonly string DEF_SYMBOL_PREFIX = "JpSymbol_";
    /// <summary>
    /// This stays -1 until S4R_TreasureMgr.Awake sets it to the handler's position in its list.
    /// </summary>
    [HideInInspector]public  int   m_index = -1;

    public UISprite             m_sptBg;
    public UILabel              m_txtScore;
    public UIButton             m_btn;
    public iG_UISpriteAnimation m_aniEfft;
    Status                      m_sStu;
    [HideInInspector]public Transform m_tf;
    IG_NumberAnimation          m_numAni;
    TweenScale                  m_twScaleClick;

    public cbFunc               m_cbOnBtnPressed;

    private void Awake()
    {
        if (null == m_sptBg) Debug.LogError("m_sptBg is null");
        if (null == m_txtScore) Debug.LogError("m_txtScore is null");
        if (null == m_btn) Debug.LogError("m_btn is null");
        if (null == m_aniEfft) Debug.LogError("m_aniEfft is null");
        m_numAni = m_txtScore.GetComponent<IG_NumberAnimation>();
        if (null == m_numAni) Debug.LogError("m_numAni is null");
        m_twScaleClick = m_btn.GetComponent<TweenScale>();
        if (null == m_twScaleClick) Debug.LogError("m_twScaleClick is null");

        m_aniEfft.enabled = false;
        m_aniEfft.callWhenFinished = _onEfftOK;
        m_twScaleClick.enabled = false;
        m_twScaleClick.AddOnFinished(_onSymbolScaleOK);

        m_numAni.SetRollingTime(1.0);
        m_tf = transform;

        UIEventListener.Get(m_btn.gameObject).onPress = onBtnPress;

        // Calling init here forces LOCK_Btn. m_sStu starts as NONE, so the forced change goes
        // through.
        init();
    }
    private void Start()
    {
        enabled = false;
    }
    public void init()
    {
        if (null != m_numAni)
        {
            m_numAni.SetTargetNumberNow(0);
            setStatus(Status.LOCK_Btn, true);
        }
    }
    public void clear()
    {
        init();
    }
    public void setStatus(Status stu, bool foceSet = false)
    {
        // Setting the current status again does nothing, even when foceSet is true.
        if (m_sStu == stu)
            return;
        // Without foceSet some changes are refused: CAN_CLICK after OPENED, LOCK_Btn from anything
        // but CAN_CLICK, OPENED after SHOW_RESULT, and SHOW_RESULT after OPENED. For example,
        // showResult(score, false) on a symbol the player already opened keeps its white OPENED
        // look.
        if (false == foceSet)
        {
            switch (stu)
            {
                case Status.CAN_CLICK:
                    if (m_sStu == Status.OPENED)
                        return;
                    break;
                case Status.LOCK_Btn:
                    if (m_sStu != Status.CAN_CLICK)
                        return;
                    break;
                case Status.OPENED:
                    if (m_sStu == Status.SHOW_RESULT)
                        return;
                    break;
                case Status.SHOW_RESULT:
                    if (m_sStu == Status.OPENED)
                        return;
                    break;
            }
        }
        bool bShowTextBg = false;
        bool bShowScoreTxt = false;
        bool bTxtWhite = true;
        bool bShowBtn = true;
        bool bBtnEnable = true;

        // Only OPENED and SHOW_RESULT show the score. SHOW_RESULT adds the background and grey
        // text. Both of them hide the button.
        switch (stu)
        {
            case Status.CAN_CLICK:
                break;
            case Status.LOCK_Btn:
                bBtnEnable = false;
                break;
            case Status.OPENED:
                bShowScoreTxt = true;
                bShowBtn = false;
                bBtnEnable = false;
                break;
            case Status.SHOW_RESULT:
                bShowTextBg = true;
                bShowScoreTxt = true;
                bTxtWhite = false;
                bShowBtn = false;
                bBtnEnable = false;
                break;
        }

        if (m_sptBg.gameObject.activeInHierarchy != bShowTextBg)
            m_sptBg.gameObject.SetActive(bShowTextBg);
        if (m_txtScore.gameObject.activeInHierarchy != bShowScoreTxt)
            m_txtScore.gameObject.SetActive(bShowScoreTxt);
        if (bShowScoreTxt)
            m_txtScore.color = bTxtWhite ? Color.white : Color.gray;

        if (m_btn.gameObject.activeInHierarchy != bShowBtn)
            m_btn.gameObject.SetActive(bShowBtn);
        if (bShowBtn)
            m_btn.isEnabled = bBtnEnable;

        // Every status change stops and hides the effect animation and resets the click tween,
        // which cuts off an opening that is still playing.
        if (m_aniEfft.gameObject.activeInHierarchy)
        {
            m_aniEfft.enabled = false;
            m_aniEfft.ResetToBeginning(false);
            m_aniEfft.gameObject.SetActive(false);
        }
        if (m_twScaleClick.enabled)
        {
            m_twScaleClick.enabled = false;
            m_twScaleClick.ResetToBeginning();
        }

        m_sStu = stu;
    }

    /// <summary>
    /// 玩家可以選寶藏
    /// </summary>
    public void setReady(int jpLevel)
    {
        // For example, jpLevel 2 sets both the button and the background to the sprite
        // "JpSymbol_2".
        m_btn.normalSprite = DEF_SYMBOL_PREFIX + jpLevel;
        m_sptBg.spriteName = DEF_SYMBOL_PREFIX + jpLevel;
        setStatus(Status.CAN_CLICK, true);
    }
    /// <summary>
    /// 玩家選定以後，Show 出分數和效果
    /// </summary>
    public void showClickOpen(int score, FinishRollingCB cb)
    {
        // This only acts on a locked symbol, so the caller has to move it from CAN_CLICK to
        // LOCK_Btn first. The status stays LOCK_Btn until the effect animation finishes.
        if (m_sStu != Status.LOCK_Btn)
            return;
        // The label is set to 0 before the target is given, so the count rolls up from zero to the
        // cent value of score.
        m_numAni.SetTargetNumberNow(0);
        m_numAni.SetFinishRollingCB(cb);
        m_numAni.SetTargetNumber(iG_RatioCtrl.Instance.CreditToCent(score));
        m_twScaleClick.ResetToBeginning();
        m_twScaleClick.enabled = true;
    }
    void _onSymbolScaleOK()
    {
        m_btn.gameObject.SetActive(false);
        m_aniEfft.gameObject.SetActive(true);
        m_aniEfft.ResetToBeginning(false);
        m_aniEfft.enabled = true;
    }
    void _onEfftOK()
    {
        // This change is not forced, so a symbol already moved to SHOW_RESULT stays there.
        setStatus(Status.OPENED);
    }

    /// <summary>
    /// 顯示結果
    /// </summary>
    public void showResult(int score, bool isClickResult)
    {
        // A score of 0 leaves the symbol exactly as it is.
        if (score == 0)
            return;
        m_numAni.SetTargetNumberNow(iG_RatioCtrl.Instance.CreditToCent(score));
        if (isClickResult)
            setStatus(Status.OPENED, false);
        else
            setStatus(Status.SHOW_RESULT, false);
    }

    public void onBtnPress(GameObject button, bool isPressed)
    {
        Debug.LogWarning("_onBtnPress " + button.name + ", isPressed = " + isPressed);
        // Only the press down calls the callback. The release is logged but does nothing else.
        if (isPressed && null != m_cbOnBtnPressed)
            m_cbOnBtnPressed(this);
    }
}
