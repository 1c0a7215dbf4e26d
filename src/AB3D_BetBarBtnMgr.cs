using UnityEngine;

/// <summary>
/// The bar under the bet panel: re-bet, clear and confirm, the total bet, and the message telling
/// whether the bet was sent. Re-bet and clear share one place: re-bet shows while nothing is bet,
/// clear once something is.
/// </summary>
public class AB3D_BetBarBtnMgr : MonoBehaviour
{
    public enum Status
    {
        UNABLE,             // 全部不可按
        REBET,              // 可重複押注
        UNREBET,            // 重複押注不可按
        CLEAR,              // 已押注: 可清除, 可確認
        CLEAR_CANT_CONFIRM, // 已押注: 可清除, 未達最小押注不可確認
        SPIN,               // 已送出押注
    }

    public UIButton m_btnReBet;
    public UIButton m_btnClear;
    public UIButton m_btnConfirm;
    public UILabel m_txtTotalBet;
    public GameObject m_objSendBetMsg;
    public UILabel m_txtMsg;

    readonly float DEF_SHOW_MSG_TIME = 0.2f;
    readonly string DEF_MSG_SUCCESS = "Bets sent Successfully";
    readonly string DEF_MSG_ERR = "Confirm Failure";

    public delegate void cbFunc();
    public cbFunc m_cbReBet;
    public cbFunc m_cbClear;
    public cbFunc m_cbConfirm;

    float m_fBetUnit = 1f;
    float m_fTotalBet;
    Status m_status = Status.UNABLE;

    public Status status { get { return m_status; } }

    void Awake()
    {
        if (m_btnReBet == null || m_btnClear == null || m_btnConfirm == null)
        {
            Debug.LogError("請把押注bar的 ReBet / Clear / Confirm 按鈕拖進來");
        }
        if (m_txtTotalBet == null)
        {
            Debug.LogError("請把總押注的UILabel拖進來");
        }

        UIEventListener.Get(m_btnReBet.gameObject).onClick = _onReBet;
        UIEventListener.Get(m_btnClear.gameObject).onClick = _onClear;
        UIEventListener.Get(m_btnConfirm.gameObject).onClick = _onConfirm;

        m_objSendBetMsg.SetActive(false);
        setStatus(Status.UNABLE);
    }

    /// <summary>
    /// The credit one press on a spot adds (0.5, 1 or 5 by the table's minimum bet).
    /// </summary>
    public float BetUnit
    {
        get { return m_fBetUnit; }
        set { m_fBetUnit = value; }
    }

    public float totalBet
    {
        get { return m_fTotalBet; }
        set
        {
            m_fTotalBet = value;
            m_txtTotalBet.text = value.ToString();
        }
    }

    public void setStatus(Status stu)
    {
        m_status = stu;
        bool bHadBet = (stu == Status.CLEAR || stu == Status.CLEAR_CANT_CONFIRM);
        m_btnReBet.gameObject.SetActive(!bHadBet);
        m_btnClear.gameObject.SetActive(bHadBet);
        m_btnReBet.isEnabled = (stu == Status.REBET);
        m_btnClear.isEnabled = bHadBet;
        m_btnConfirm.isEnabled = (stu == Status.CLEAR);
    }

    /// <summary>
    /// One message at a time: a call while it shows is dropped.
    /// </summary>
    public void showBetResultMsg(bool bSuccess, bool bAutoInvisible = false)
    {
        if (!m_objSendBetMsg.activeInHierarchy)
        {
            m_txtMsg.text = bSuccess ? DEF_MSG_SUCCESS : DEF_MSG_ERR;
            m_txtMsg.color = bSuccess ? Color.cyan : Color.red;
            m_objSendBetMsg.SetActive(true);
            TweenAlpha.Begin(m_objSendBetMsg, DEF_SHOW_MSG_TIME, 1f);
            if (bAutoInvisible)
            {
                Invoke("unShowBetResultMsg", 1f);
            }
        }
    }

    public void unShowBetResultMsg()
    {
        CancelInvoke("unShowBetResultMsg");
        m_objSendBetMsg.SetActive(false);
    }

    void _onReBet(GameObject go)
    {
        if (m_cbReBet != null)
        {
            m_cbReBet();
        }
    }

    void _onClear(GameObject go)
    {
        if (m_cbClear != null)
        {
            m_cbClear();
        }
    }

    void _onConfirm(GameObject go)
    {
        if (m_cbConfirm != null)
        {
            m_cbConfirm();
        }
    }
}
