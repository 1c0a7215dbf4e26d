using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One history slot: the banker/tie/player mark, plus either a colour-and-figure icon or a
/// special-prize sprite.
/// </summary>
public class BRILALIN_HistoryHnd : MonoBehaviour {

        [System.Serializable]
        public class NormalInfo {
            public GameObject m_go;
            public UISprite m_sptBg;
            public UISprite m_sptPeople;
        }

        public UISprite m_sptBaccarat;

        public NormalInfo m_norInfo;

        public UISprite m_sptSpecial;
        public GameObject m_goSpl;

        /// <summary>
        /// The lists are filled in the constructor because readonly fields can be set only there.
        /// The Baccarat order, banker, tie, player, matches BRILALIN_BaccaratHnd.
        /// </summary>
        readonly List<string> m_vecBaccaratName;
        readonly List<string> m_vecNorBgName;
        readonly List<string> m_vecNorPlName;
        readonly string m_szSplName ;

        GameObject m_go;

    /// <summary>
    /// Initializes a new instance of the <see cref="BRILALIN_HistoryHnd"/> class.
    /// </summary>
    public BRILALIN_HistoryHnd() {
        m_vecBaccaratName = new List<string>() {
            "Baccarat_B",
            "Baccarat_T",
            "Baccarat_P"
        };
        m_vecNorBgName = new List<string>() {
            string.Empty,   "BgRed",
            "BgGreen",      "BgYellow"
        };
        m_vecNorPlName = new List<string>() {
            string.Empty,   "Monkey",
            "Boy",          "Monk", 
            "Bull"
        };

        // Special sprites are this prefix plus a two-digit prize type, for example type 7 gives
        // "historyS_07" and type 12 gives "historyS_12".
        m_szSplName = "historyS_";
    }

    /// <summary>
    /// Awakes this instance.
    /// </summary>
    void Awake () {
        if (m_sptBaccarat == null || 
            m_norInfo == null     || 
            m_sptSpecial == null  ||
            m_goSpl == null) {
            Debug.LogError ("請將相對應的UI元件拉進來!");
        }
        m_go = this.gameObject;
    }
	
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start() {
        this.enabled = false;
    }

        public void init() {
            m_sptBaccarat.spriteName = m_vecBaccaratName[0];
            m_norInfo.m_sptBg.spriteName = m_vecNorBgName[1];
            m_norInfo.m_sptPeople.spriteName = m_vecNorPlName[1];
            // The default sprites are set even though the slot is then hidden, so showing it later
            // never starts from an empty name.
            m_sptSpecial.spriteName = m_szSplName+"01";

            if(m_go != null) {
                m_go.SetActive(false);
            }
        }

        public void clear() {
            init();
        }

        public void show(iG23_HistoryItem info) {
            // Turning the slot on is needed because BRILALIN_HistoryAllHnd may have hidden it while
            // filling the slot before.
            if(m_go.activeInHierarchy == false)
                m_go.SetActive(true);

            sbyte prizeType = info.m_cPrizeType;
            if(prizeType == 0) { //顯示一般獎項
                // Color must be 0 to 3 and people 0 to 4; any other value goes out of range, and 0
                // gives an empty sprite name.
                m_norInfo.m_sptBg.spriteName = m_vecNorBgName[(int)info.m_cSymbolColor];
                m_norInfo.m_sptPeople.spriteName = m_vecNorPlName[(int)info.m_cSymbolPeople];

                m_norInfo.m_go.SetActive(true);
                m_goSpl.SetActive(false);
            }else {         //顯示特殊獎項
                string szTag = prizeType< 10 ? "0"+prizeType : string.Empty+prizeType;
                m_sptSpecial.spriteName = m_szSplName+ szTag;

                m_norInfo.m_go.SetActive(false);
                m_goSpl.SetActive(true);
            }

            // m_cBaccaratPrize must be 0, 1 or 2.
            m_sptBaccarat.spriteName = m_vecBaccaratName[(int)info.m_cBaccaratPrize];
        }
}
