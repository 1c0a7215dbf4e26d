/*
 * Writes bet-limit figures into labels: one min and one max label for each entry of the label
 * arrays, plus a single overall minimum and maximum.
 */
using UnityEngine;
using System.Collections.Generic;

public class RL_OddsHnd : MonoBehaviour
{
    public UILabel[] m_arrMinBetTxt;
    public UILabel[] m_arrMaxBetTxt;
    public UILabel m_txtMinBet;
    public UILabel m_txtMaxBet;

    void Awake()
    {
        if (m_arrMinBetTxt.Length == 0)
        {
            Debug.LogError("請把顯示MinBet的UILabel拖進來");
        }
        if (m_arrMaxBetTxt.Length == 0)
        {
            Debug.LogError("請把顯示MaxBet的UILabel拖進來");
        }
        if (m_txtMinBet == null)
        {
            Debug.LogError("m_txtMinBet is null");
        }
        if (m_txtMaxBet == null)
        {
            Debug.LogError("m_txtMaxBet is null");
        }
    }

    void Start()
    {
        this.enabled = false;
    }

    /// <summary>
    /// The loop length follows m_arrMinBetTxt, so m_arrMaxBetTxt and both lists need at least that
    /// many entries; any extra list items are ignored.
    /// </summary>
    public void setOddsValue(List<int> vecMinBet, List<int> vecMaxBet, int minBet, int maxBet)
    {
        for (int i = 0, max= m_arrMinBetTxt.Length; i < max; i++)
        {
            m_arrMinBetTxt[i].text = vecMinBet[i] + string.Empty;
            m_arrMaxBetTxt[i].text = vecMaxBet[i] + string.Empty;
        }
        m_txtMinBet.text = minBet + string.Empty;
        m_txtMaxBet.text = maxBet + string.Empty;
    }

}
