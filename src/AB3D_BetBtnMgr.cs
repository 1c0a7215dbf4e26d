using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The fifteen bet spots of the bet panel: 0 to 11 the animal-and-colour spots, 12 to 14 the poker
/// spots. m_vecBetValue holds this round's bet per spot in credits, m_vecReBetValue the last
/// accepted bet (main then poker, as the bet ack gives them) that a re-bet puts back.
/// </summary>
public class AB3D_BetBtnMgr : MonoBehaviour
{
    public List<AB3D_BetBtnHnd> m_vecBetBtn = new List<AB3D_BetBtnHnd>();

    [HideInInspector]
    public List<float> m_vecBetValue = new List<float>();
    [HideInInspector]
    public List<float> m_vecReBetValue = new List<float>();

    void Awake()
    {
        if (m_vecBetBtn.Count != 15)
        {
            Debug.LogError("請把15個押注按鈕AB3D_BetBtnHnd拖進來");
        }

        for (int i = 0; i < m_vecBetBtn.Count; i++)
        {
            m_vecBetBtn[i].m_iBetIndex = i;
        }
        clear();
    }

    /// <summary>
    /// Zeroes every spot and locks the panel; the re-bet values stay for the next round.
    /// </summary>
    public void clear()
    {
        m_vecBetValue = new List<float>();
        for (int i = 0; i < m_vecBetBtn.Count; i++)
        {
            m_vecBetValue.Add(0);
            m_vecBetBtn[i].Bet = 0;
            m_vecBetBtn[i].SetBetChangeSprite(false);
        }
        setAllStatus(AB3D_BetBtnHnd.Status.LOCK_BRIGHT);
    }

    public void setAllStatus(AB3D_BetBtnHnd.Status stu)
    {
        for (int i = 0; i < m_vecBetBtn.Count; i++)
        {
            m_vecBetBtn[i].setStatus(stu);
        }
    }

    /// <summary>
    /// Shows the bets the server holds: the lists are in tenths of a credit, main spots first.
    /// </summary>
    public void setBetValue(List<int> vecMainBet, List<int> vecPokerBet)
    {
        for (int i = 0; i < m_vecBetBtn.Count; i++)
        {
            int iBet = i < vecMainBet.Count ? vecMainBet[i] : vecPokerBet[i - vecMainBet.Count];
            float fBet = iBet / 10f;
            m_vecBetValue[i] = fBet;
            m_vecBetBtn[i].Bet = fBet;
            m_vecBetBtn[i].SetBetChangeSprite(fBet > 0);
        }
    }

    /// <summary>
    /// Betting is over for this round: the spots stay lit and take no more presses.
    /// </summary>
    public void showStopBetting()
    {
        setAllStatus(AB3D_BetBtnHnd.Status.LOCK_BRIGHT);
    }
}
