/*
 * Fills a row of history slots from a list of past rounds. A normal round takes one slot, while a
 * special prize takes two, with the second slot hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mk3D_HistoryAllHnd : MonoBehaviour {

    public List<Mk3D_HistoryHnd>        m_vecHistoryHnd;                    // 上局紀錄顯示的元件控制陣列

    void Awake()
    {
        if (m_vecHistoryHnd.Count == 0)
        { Debug.LogError("請將 Mk3D_HistoryHnd 元件依序拖進來!"); }
    }

    void Start()
    {
        enabled = false;
    }

    public void init()
    {
        for (int i = 0, imax = m_vecHistoryHnd.Count; i < imax; ++i)
        {
            m_vecHistoryHnd[i].init();
        }
    }

    public void clear()
    {
        for (int i = 0, imax = m_vecHistoryHnd.Count; i < imax; ++i)
        {
            m_vecHistoryHnd[i].clear();
        }
    }

    public void updShow(List<iG04_HistoryItem> vecItem)
    {
        // i walks the rounds and j walks the slots, so vecItem must hold enough entries to fill
        // every slot. For example, with 5 slots and prizes 0, 3, 0, round 0 fills slot 0, round 1
        // fills slot 1 and hides slot 2, round 2 fills slot 3, and round 3 fills slot 4.
        for (int i = 0, j = 0, jmax = m_vecHistoryHnd.Count; j < jmax; ++i)
        {
            m_vecHistoryHnd[j].show(vecItem[i]);

            if (vecItem[i].m_cPrizeType == 0)
            {
                j++;
            }
            else
            {
                if(j + 1 < jmax)
                {
                    m_vecHistoryHnd[j + 1].gameObject.SetActive(false);
                }
                j+=2;
            }
        }
    }
}
