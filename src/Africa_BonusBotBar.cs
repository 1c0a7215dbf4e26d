/*
 * Fills a bar from the shared total bet when init is called: it shows the bet value and the total
 * bet, locks both bet buttons and zeroes the win counter.
 */
using UnityEngine;

public class Africa_BonusBotBar : MonoBehaviour
{
    public UILabel m_txtBet;
    public UIButton m_btnBetI;
    public UIButton m_btnBetD;
    public UILabel m_txtTotalBet;

    public IG_NumberAnimation m_numaniWin;
    public float m_iRollingTime = 2.0f;

    void Awake()
    {

    }

    void Start()
    {
        this.enabled = false;
    }

    public void init()
    {

        // Integer division, so a total of 120 shows 2.
        m_txtBet.text = (Africa_GameData.m_iTotalBet / 50).ToString();

        m_btnBetI.isEnabled = false;
        m_btnBetD.isEnabled = false;

        m_txtTotalBet.text = Africa_GameData.m_iTotalBet.ToString();

        m_numaniWin.SetTargetNumberNow(0);
        m_numaniWin.SetRollingTime(m_iRollingTime);
    }


}
