using UnityEngine;

/// <summary>
/// One bet spot of the AnimalBand table: the twelve animal-and-colour spots (index 0 to 11, colour
/// by colour with the animals reversed, see AB3D_ResultControl.SetWinBright) and the three poker
/// spots (12 heart, 13 spade, 14 joker). It shows the spot's bet and odds and reports a press to
/// whoever listens on m_cbOnBtnPressed while the spot is open for bets.
/// </summary>
public class AB3D_BetBtnHnd : MonoBehaviour
{
    public enum Status
    {
        CAN_CLICK,          // 可押注
        LOCK_BRIGHT,        // 鎖住, 亮著
        LOCK_CHANGE_ODDS,   // 鎖住, 亮著並顯示改過的賠率
        LOCK_RESULT,        // 鎖住, 暗著 (結算時未中獎)
    }

    public UIButton m_btn;                  // 押注按鈕
    public UISprite m_sptBet;               // 押注底圖: 有押注 / 沒押注
    public UILabel m_txtBet;                // 押注金額
    public UILabel m_txtOdds;               // 賠率
    public GameObject m_goBright;           // 亮燈 (中獎 / 可押注)

    [HideInInspector]
    public int m_iBetIndex;

    public delegate void cbFunc(AB3D_BetBtnHnd btnHnd);
    public cbFunc m_cbOnBtnPressed;

    readonly string DEF_SPT_BET = "bet_on";
    readonly string DEF_SPT_NO_BET = "bet_off";

    float m_fBet;
    int m_iOdds;
    Status m_status = Status.LOCK_BRIGHT;

    public Status status { get { return m_status; } }

    /// <summary>
    /// The bet on the spot in credits; 0 shows an empty label.
    /// </summary>
    public float Bet
    {
        get { return m_fBet; }
        set
        {
            m_fBet = value;
            if (m_txtBet != null)
            {
                m_txtBet.text = value > 0 ? value.ToString() : string.Empty;
            }
        }
    }

    public int Odds
    {
        get { return m_iOdds; }
        set
        {
            m_iOdds = value;
            if (m_txtOdds != null)
            {
                m_txtOdds.text = "x" + value;
            }
        }
    }

    public void SetBetChangeSprite(bool bHadBet)
    {
        if (m_sptBet != null)
        {
            m_sptBet.spriteName = bHadBet ? DEF_SPT_BET : DEF_SPT_NO_BET;
        }
    }

    /// <summary>
    /// Only CAN_CLICK takes presses; the locked states differ in whether the spot is lit.
    /// </summary>
    public void setStatus(Status stu)
    {
        m_status = stu;
        if (m_btn != null)
        {
            m_btn.isEnabled = (stu == Status.CAN_CLICK);
        }
        if (m_goBright != null)
        {
            m_goBright.SetActive(stu != Status.LOCK_RESULT);
        }
    }

    void OnClick()
    {
        if (m_status == Status.CAN_CLICK && m_cbOnBtnPressed != null)
        {
            m_cbOnBtnPressed(this);
        }
    }
}
