/*
 * Passes init and clear to each history slot, and updShow fills the slots in order from a list of
 * prize records.
 */
using UnityEngine;
using System.Collections.Generic;

public class BRILALIN_HistoryAllHnd : MonoBehaviour {

        public List<BRILALIN_HistoryHnd> m_vecHistoryHnd;

	void Awake () {
            if(m_vecHistoryHnd.Count == 0)
                Debug.LogError("請將 BRILALIN_HistoryHnd 元件依序拖進來!");
        }
	
	void Start () {
            this.enabled = false;
        }

        public void init() {
            int count = m_vecHistoryHnd.Count;
            for(int i=0; i<count; i++) {
                m_vecHistoryHnd[i].init();
            }

        }

        public void clear() {
            int count = m_vecHistoryHnd.Count;
            for(int i=0; i<count; i++) {
                m_vecHistoryHnd[i].clear();
            }
        }

        public void updShow(List<iG23_HistoryItem> vecItem) {
            int index = 0;
            int i = 0;
            int count = m_vecHistoryHnd.Count;
            // A normal prize (type 0) fills one slot. Any other type takes two slots and hides the
            // second. With 4 slots and records normal, special, normal: slot 0 gets record 0,
            // slots 1 and 2 get record 1 with slot 2 hidden, and slot 3 gets record 2. The list
            // needs enough records to reach the last slot, or the lookup throws.
            while(i < count) {
                m_vecHistoryHnd[i].show(vecItem[index]);

                if(vecItem[index].m_cPrizeType == 0) {  //普通獎項
                    ++i;    //換控制下一個歷史記錄UI
                }else {     //特殊獎項
                    //遮住數字
                    if(i+1 < count)
                        m_vecHistoryHnd[i+1].gameObject.SetActive(false);

                    i+=2;
                }
                index++;    //換一項獎項資料內容
            }
        }
}
