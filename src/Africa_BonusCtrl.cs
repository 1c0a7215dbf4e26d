using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The bonus game: the player picks places on the bonus stage, each pick draws an animal (its odds
/// times the level times the line bet), the next stage (one level up) or nothing. The bottom bar
/// shows the fixed bet and rolls the accumulated win; once the picks are used up the win is
/// settled and the main game is called back.
/// </summary>
public class Africa_BonusCtrl : MonoBehaviour
{
    public GameObject m_goBonus;

    public Africa_BonusBotBar m_BonusBotBar;

    /// <summary>The places to pick; a pick shows the drawn item's sprite ("bonus_item_" + item).</summary>
    public List<UISprite> m_vecSptPick;

    public UILabel m_lblRemainingTimes;

    public UILabel m_lblLevel;

    public delegate void cbFunc();

    private cbFunc m_cbFinish;
    private bool m_bCanPick = false;

    void Start()
    {
        for (int i = 0; i < m_vecSptPick.Count; i++)
        {
            int iIndex = i;
            UIEventListener.Get(m_vecSptPick[i].gameObject).onClick = go => onPick(iIndex);
        }
    }

    public void startBonus(cbFunc cbFinish)
    {
        m_cbFinish = cbFinish;
        m_bCanPick = false;

        Africa_Join_Recv.Instance.dgBonusStartAck = onRecvBonusStartAck;
        Africa_Join_Recv.Instance.dgBonusStartSettleAck = onRecvBonusStartSettleAck;
        Africa_Join_Recv.Instance.dgBonusSpinAck = onRecvBonusSpinAck;
        Africa_Join_Recv.Instance.dgBonusSettleAck = onRecvBonusSettleAck;

        for (int i = 0; i < m_vecSptPick.Count; i++)
        {
            m_vecSptPick[i].spriteName = "bonus_item_back";
        }
        m_goBonus.SetActive(true);
        m_BonusBotBar.init();
        Africa_Join_Send.Instance.Send_BonusStartReq();
    }

    /// <summary>A place already opened, or a pick before the last reply has come, is ignored.</summary>
    public void onPick(int iIndex)
    {
        if (!m_bCanPick || m_vecSptPick[iIndex].spriteName != "bonus_item_back")
        {
            return;
        }
        m_bCanPick = false;
        m_vecSptPick[iIndex].spriteName = "bonus_item_open";
        Africa_Join_Send.Instance.Send_BonusSpinReq(iIndex);
    }

    private void _showState()
    {
        m_lblRemainingTimes.text = Africa_GameData.m_iRemainingBonusTimes.ToString();
        m_lblLevel.text = Africa_GameData.m_iCurBonusLevel.ToString();
    }

    public void onRecvBonusStartAck()
    {
        _showState();
    }

    public void onRecvBonusStartSettleAck()
    {
        m_bCanPick = Africa_GameData.m_iNextStatus == Africa_Protocol.GAME_STU_BONUSGAME;
    }

    public void onRecvBonusSpinAck()
    {
        for (int i = 0; i < m_vecSptPick.Count; i++)
        {
            if (m_vecSptPick[i].spriteName == "bonus_item_open")
            {
                m_vecSptPick[i].spriteName = "bonus_item_" + Africa_GameData.m_iBonusItem;
            }
        }
        _showState();
        m_BonusBotBar.m_numaniWin.SetTargetNumber(Africa_GameData.m_iAccumulateBonusWin);
        if (Africa_GameData.m_iNextStatus == Africa_Protocol.GAME_STU_BONUSGAME)
        {
            m_bCanPick = true;
        }
        else
        {
            Africa_Join_Send.Instance.Send_BonusSettleReq();
        }
    }

    public void onRecvBonusSettleAck()
    {
        m_goBonus.SetActive(false);
        if (m_cbFinish != null)
        {
            m_cbFinish();
        }
    }
}
