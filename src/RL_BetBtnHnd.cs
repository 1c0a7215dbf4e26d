/*
 * Manages one betting bubble and the stack of chip sprites placed on it. showChip splits an amount
 * greedily into denominations and draws the chips as a pooled stack, each chip DEF_CHIP_HEIGHT
 * higher and one depth above the one below. Press and release on the bubble are forwarded through
 * callbacks that carry the button's ID. onRecoverChipAnim flies the stack, top chip first, to an
 * anchor. It then runs the caller's callback and clear, which returns every chip to the pool.
 * Start fetches the sound manager and the chip pool, so showChip, clear and recovery depend on
 * Start having run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 第三大區的ButtonHND的邏輯
/// </summary>
public class RL_BetBtnHnd : MonoBehaviour
{
    public static readonly int DEF_DEPTH_BASE = 500;
    // 先設短一點
    public static readonly float DEF_CHIP_MOVE_TIME = 1.2f;
    public static readonly float DEF_CHIP_MOVE_INTERVAL = 0.006f;
    public static readonly int DEF_CHIP_HEIGHT = 5;
   

    public int BtnID
    {
        get
        {
            return m_iBtnID;
        }
        set
        {
            m_iBtnID = value;
        }
    }
    public int Bet
    {
        get
        {
            return m_iBet;
        }
        set
        {
            m_iBet = value;
        }
    }
    
    /// <summary>
    /// 泡泡按鈕
    /// </summary>
    public GameObject m_goBtn;
    /// <summary>
    /// 存放下注籌碼的容器，會隨著玩家下注增加兩層，一層代表籌碼，一層則是籌碼數量
    /// </summary>
    [HideInInspector]
    public GameObject m_goChipBase;

    public delegate void cbFunc(int btnID);
    public delegate void cbUnFunc();
    public cbUnFunc m_cbUnPressed;
    public delegate void cbFuncChip();

    /// <summary>
    /// -1 until create assigns the bubble's ID, which m_cbBetButton receives on press.
    /// </summary>
    private int m_iBtnID = -1;// 代表泡泡的ID
    private int m_iBet = 0;// 被下注總金額

    private Vector3 m_v3Pos = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Height slot of the next chip to be added; it also offsets depth, and clear resets it to 0.
    /// </summary>
    private int m_iPosIndex = 0;
    private int m_iBaseDepth;
    
    // 存放下注籌碼的實體容器
    private System.Collections.Generic.List<UISprite> m_vecBetChip;

    /// <summary>
    /// 用來記取背景深度基礎值，最好傳進來
    /// </summary>
    public int BaseDepth
    {
        get { return m_iBaseDepth; }
    }
    public int betChipNum
    {
        get
        {
            return m_vecBetChip.Count;
        }
    }

    private RL_SoundMgr SndMgr;
    private RL_ChipPool ChipPool;
    public enum ChipType
    {
        bet_10000 = 10000,
        bet_5000 = 5000,
        bet_1000 = 1000,
        bet_500 = 500,
        bet_100 = 100,
        bet_50 = 50
    };
    #region MonoBehaviour

    void Awake()
    {
        // Created in Awake so the list exists before anything calls create or showChip.
        m_vecBetChip = new System.Collections.Generic.List<UISprite>();// 必須要比Start快
    }
    void Start()
    {
        SndMgr = RL_UIMgr.Instance.SndMgr;
        ChipPool = RL_UIMgr.Instance.ChipPool;

        this.enabled = false;
    }

    /// <summary>
    /// 初始化時所作的工作
    /// </summary>
    /// <param name="id"></param>
    /// <param name="goChipBase"></param>
    /// <param name="Go"></param>
    public void create(int id, GameObject goChipBase, GameObject Go = null)
    {
        m_iBtnID = id;
        m_goBtn = Go;
        m_goChipBase = goChipBase;
        if (m_goBtn == null)
        {
            UnityEngine.Debug.LogError("m_goBtn = null");
        }
        if (m_goChipBase == null)
        {
            UnityEngine.Debug.LogError("goChipBase = null");
        }
        // 下注區塊按鈕的y座標決定籌碼的圖層深度
        int num = DEF_DEPTH_BASE - (int)m_goBtn.transform.localPosition.y;
        m_iBaseDepth = m_goChipBase.GetComponent<UISprite>().depth + num;
        
        setBtnEnable(false);

        UIEventListener.Get(m_goBtn).onPress = onBetButton;
    }

    /// <summary>
    /// 是否能按下注泡泡
    /// </summary>
    public void setBtnEnable( bool isEnable )
    {
        m_goBtn.GetComponent<UIButton>().isEnabled = isEnable;        
    }

    /// <summary>
    /// 顯示此按鈕已下注的籌碼
    /// </summary>
    public void showChip(int bet)
    {
        // Clears first, so the stack is rebuilt from scratch and not appended to.
        clear();
        m_iBet = bet;

        // Greedy split from the largest chip down. For example, 16650 gives one chip of each of
        // the six types, while 120 gives one 100 chip and its leftover 20 draws nothing. m_iBet
        // still keeps the full amount.
        int re = bet / 10000;
        bet = bet % 10000;
        
        int re5 = bet / 5000;
        bet = bet % 5000;

        int re1 = bet / 1000;
        bet = bet % 1000;

        int re05 = bet / 500;
        bet = bet % 500;

        int re01 = bet / 100;
        bet = bet % 100;

        int re005 = bet / 50;

        _addChip(ChipType.bet_10000, re);
        _addChip(ChipType.bet_5000, re5);
        _addChip(ChipType.bet_1000, re1);
        _addChip(ChipType.bet_500, re05);
        _addChip(ChipType.bet_100, re01);
        _addChip(ChipType.bet_50, re005);
    }

    void _addChip( ChipType type, int num)
    {
        if (num == 0)
        {
            return;
        }

        // m_iPosIndex carries across calls, so each denomination stacks on the previous one: chip
        // n sits at y = 5n with depth m_iBaseDepth + n.
        for (int i = 0; i < num; i++)
        {
            m_v3Pos.x = 0f;
            m_v3Pos.y = m_iPosIndex * DEF_CHIP_HEIGHT;
            m_v3Pos.z = 0f;

            UISprite chipSprite = ChipPool.getPoolFromChip(m_goBtn.transform);
            chipSprite.transform.localPosition = m_v3Pos;
			chipSprite.spriteName = "bet_chip_" + (int)type;
            chipSprite.depth = m_iBaseDepth + m_iPosIndex;

            m_vecBetChip.Add(chipSprite);

            m_iPosIndex++;
        }
    }

    /// <summary>
    /// 點下按鈕時的函數
    /// </summary>
    public void onBetButton(GameObject button, bool isPressed)
    {
        // 原本送出函數
        if (isPressed && m_cbBetButton != null)
        {
            m_cbBetButton(m_iBtnID);
        }
        // 放開籌碼增加的壓注鈕
        else if (!isPressed && m_cbUnPressed != null)
        {
            m_cbUnPressed();
        }
    }
    public cbFunc m_cbBetButton;
    public cbFunc m_cbChipH;// 籌碼的讀取次數

    /// <summary>
    /// 完全重置
    /// </summary>
    public void clear()
    {
        m_iBet = 0;
        m_iPosIndex = 0;
        // Also drops m_cbChipH, so a per-chip callback has to be set again after each clear or
        // recovery.
        m_cbChipH = null;
        for (int index = 0; index < m_vecBetChip.Count; index ++)
        {
            ChipPool.setChipToPool(m_vecBetChip[index]);
        }

        m_vecBetChip.Clear();
    }

    /// <summary>
    /// 收取動畫
    /// 收完會將自己的群組結合逕行存，再將自己清空
    /// anchor: 籌碼移動的位置
    /// isTake: 是否收細分動畫
    /// </summary>
    public void onRecoverChipAnim(Transform anchor, bool isTake, cbFuncChip callback)
    {
        StartCoroutine(_outChip(anchor, isTake, callback));
    }

    /// <summary>
    /// 出幣籌碼
    /// </summary>
    IEnumerator _outChip(Transform anchor, bool isTake, cbFuncChip callback)
    {
        int len = m_vecBetChip.Count;
        if (len == 0)
        {
            _onOutChipOK(callback);
            yield break;
        }
        Transform chip;

        // Walks from the last-added (top) chip down, re-parenting each chip to the anchor and
        // tweening it to the anchor's origin over 1.2s. A new chip starts every 0.006s, so 10
        // chips start within about 0.054s.
        for ( int i = len - 1; i >= 0; i -- )
        {

            chip = m_vecBetChip[i].transform;
            chip.parent = anchor;

            var myTween = chip.DOLocalMove(Vector3.zero, isTake ? DEF_CHIP_MOVE_TIME : DEF_CHIP_MOVE_TIME);
            if (!isTake)
            {
                myTween.SetEase(Ease.OutSine);
            }
            else
            {
                myTween.SetEase(Ease.OutQuad);
                // In take mode each chip also grows to twice its size while it moves.
                chip.DOScale(new Vector3(2, 2, 1), DEF_CHIP_MOVE_TIME);
            }
            if (m_cbChipH != null)
            {
                m_cbChipH((DEF_CHIP_HEIGHT));
            }
            // 最後一顆往後移動時
            if (i == 0)
            {
                myTween.OnComplete(()=> {
                    _onOutChipOK(callback);
                });
            }
            yield return new WaitForSeconds(DEF_CHIP_MOVE_INTERVAL);
        }
        StopCoroutine("_outChip");

    }


    private void _onOutChipOK(cbFuncChip callback)
    {
        if (callback != null)
        {
            callback();
        }

        clear();
    }
    #endregion
}
