using UnityEngine;

/// <summary>
/// The betting countdown: shows the seconds left once a second of game time, from the start value
/// down to 0; when 0 shows the count ends and the callback runs. stopCD cuts the count short: 0
/// shows on the next frame and the callback (the final bet) still runs.
/// </summary>
public class RL_Countdown : MonoBehaviour
{
    public UILabel m_txtNum;                    // 倒數計時

    [HideInInspector]
    public bool m_bCDing = false;               // 是否正在倒數

    public delegate void cbFunc();
    public cbFunc m_callback;

    private int m_iCDTime = -1;                 // 倒數時間
    private float m_fPassTime;                  // 上次顯示後經過的時間

    private readonly float DEF_SHOW_NUM_TIME = 0.4f;    // 倒數數字漸入時間
    private readonly int DEF_WARN_TIME = 5;             // 最後幾秒播倒數音效

    void Awake()
    {
        if (m_txtNum == null)
        {
            Debug.LogError("UILabel m_txtNum = null");
        }
    }

    void Start()
    {
        if (m_iCDTime < 0)
        {
            enabled = false;
        }
    }

    void Update()
    {
        m_fPassTime += Time.deltaTime;
        if (m_fPassTime >= 1f)
        {
            m_fPassTime = 0f;
            _showCD();
        }
    }

    // 初始化
    public void init()
    {
        m_iCDTime = -1;
        m_fPassTime = 0f;
        m_txtNum.alpha = 0f;
    }

    public void clear()
    {
        init();
        m_bCDing = false;
        m_callback = null;
        enabled = false;
    }

    /// <summary>
    /// A start while a count runs is ignored. The first number shows on the next frame.
    /// </summary>
    public void startCD(int cdTime, cbFunc callback)
    {
        if (enabled || m_bCDing)
            return;

        m_bCDing = true;
        m_iCDTime = cdTime;
        m_callback = callback;
        m_fPassTime = 1f;
        enabled = true;
    }

    // 直接結束倒數: 下一個畫格顯示 0 並執行 callback
    public void stopCD()
    {
        if (enabled && m_bCDing)
        {
            m_iCDTime = 0;
            m_fPassTime = 1f;
        }
    }

    void _showCD()
    {
        RL_SoundMgr SndMgr = RL_UIMgr.Instance.SndMgr;
        if (m_iCDTime <= DEF_WARN_TIME && m_iCDTime > 0)
        {
            SndMgr.Play(SndMgr.SE_TIME_CD);
        }
        else if (m_iCDTime <= 0)
        {
            SndMgr.Play(SndMgr.SE_TIME_OUT);
        }

        m_txtNum.text = m_iCDTime.ToString();
        m_txtNum.alpha = 0f;
        TweenAlpha.Begin(m_txtNum.gameObject, DEF_SHOW_NUM_TIME, 1f);

        if (m_iCDTime <= 0)
        {
            // m_bCDing is down before the callback, so the callback sees the count as over.
            m_bCDing = false;
            enabled = false;
            if (m_callback != null)
            {
                m_callback();
            }
            return;
        }
        m_iCDTime--;
    }
}
