/*
 * Shows one past round in a history slot: the baccarat winner sprite plus either a normal
 * colour-and-character pair or a numbered special prize image, chosen by the prize type. The
 * sprite name tables are built in the constructor and indexed directly by the item's fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mk3D_HistoryHnd : MonoBehaviour {

    // 一般牌面情報
    [System.Serializable]
    public class NormalInfo
    {
        public GameObject                   m_go;                               // 控制顯示的GameObject
        public UISprite                     m_sptBg;                            // 背景sprite
        public UISprite                     m_sptPeople;                        // 人物sprite
    }

    public UISprite                         m_sptBaccarat;                      // 百家樂贏的一方的sprite
    public NormalInfo                       m_norInfo;                          // 一般牌面情報
    public UISprite                         m_sptSpecial;                       // 特殊牌面sprite
    public GameObject                       m_goSpl;                            // 特殊牌面sprite的GameObject

    readonly List<string>                   m_vecBaccaratName;
    readonly List<string>                   m_vecNorBgName;
    readonly List<string>                   m_vecNorPlName;
    readonly string                         m_szSplName;

    GameObject                              m_go;

    /// <summary>
    /// The tables are filled here because readonly fields can only be assigned in a constructor or
    /// an initializer.
    /// </summary>
    public Mk3D_HistoryHnd()
    {
        m_vecBaccaratName = new List<string>()
        {
            "Baccarat_B",                   // 0 庄贏
            "Baccarat_T",                   // 1 和
            "Baccarat_P",                   // 2 閒贏
        };

        // Valid colour codes are 1 to 3; the entry at index 0 only keeps the codes aligned with
        // the list positions.
        m_vecNorBgName = new List<string>()
        {
            System.String.Empty,
            "BgRed",                        // 1 紅色
            "BgGreen",                      // 2 綠色
            "BgYellow",                     // 3 黃色
        };

        // Character codes 1 to 4 index this list directly.
        m_vecNorPlName = new List<string>()
        {
            System.String.Empty,
            "Monkey",                       // 1 猴子
            "Boy",                          // 2 男俠
            "Monk",                         // 3 和尚
            "Bull",                         // 4 公牛
        };

        // 特殊牌面圖檔名稱
        m_szSplName = "historyS_";
    }

    void Awake()
    {
        if(m_sptBaccarat == null || m_norInfo == null || m_sptSpecial == null || m_goSpl == null)
        { Debug.LogError("請將相對應的UI元件拉進來!"); }

        m_go = this.gameObject;
    }

    void Start()
    {
        enabled = false;
    }

    public void init()
    {
        m_sptBaccarat.spriteName = m_vecBaccaratName[0];
        m_norInfo.m_sptBg.spriteName = m_vecNorBgName[1];
        m_norInfo.m_sptPeople.spriteName = m_vecNorPlName[1];
        // Special sprites are named with the prefix plus a two-digit number, so the default is the
        // prefix followed by 01.
        m_sptSpecial.spriteName = (m_szSplName + "01");
        if (m_go != null)
        {
            m_go.SetActive(false);
        }
    }

    public void clear()
    {
        init();
    }

    // 顯示情報
    public void show(iG04_HistoryItem info)
    {
        // Activating on first show undoes the hiding done by init.
        if (m_go.activeInHierarchy == false)
        {
            m_go.SetActive(true);
        }

        int iPrizeType = info.m_cPrizeType;
        if (iPrizeType == 0)
        {
            m_norInfo.m_sptBg.spriteName    = m_vecNorBgName[info.m_cSymbolColor];
            m_norInfo.m_sptPeople.spriteName= m_vecNorPlName[info.m_cSymbolPeople];
            m_norInfo.m_go.SetActive(true);
            m_goSpl.SetActive(false);
        }
        else
        {
            // Pads the number to two digits: prize type 5 gives 05 and 12 gives 12, matching the
            // 01 default set in init.
            string temp = iPrizeType < 10 ? ("0" + iPrizeType) : (string.Empty + iPrizeType);
            m_sptSpecial.spriteName = m_szSplName + temp;
            m_norInfo.m_go.SetActive(false);
            m_goSpl.SetActive(true);
        }
        // m_cBaccaratPrize selects 0 for banker, 1 for tie and 2 for player.
        m_sptBaccarat.spriteName = m_vecBaccaratName[info.m_cBaccaratPrize];
    }
}
