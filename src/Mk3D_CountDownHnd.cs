/*
 * Counts down once per second using wall-clock ticks and shows each number with a fade-in. The
 * font switches from blue to red below 10, a tick sound plays at 3, 2 and 1, and a timeout sound
 * plays at 0. One second after 0 it disables itself and invokes the callback. startCD arms it,
 * stopCD jumps to 0, clear resets and stops it, and m_bCDing tells other code whether a count is
 * running.
 */
using UnityEngine;
using System;

public class Mk3D_CountDownHnd : MonoBehaviour {

    public UILabel                          m_txtNum;                               // 倒數計時
    public UIFont                           m_fontRed;                              // 紅色字
    public UIFont                           m_fontBlue;                             // 藍色字

    [HideInInspector]
    public bool                             m_bCDing        = false;                // 是否正在倒數

    public delegate                         void cbFunc();
    public cbFunc                           m_callback;

    int                                     m_iCDTime;                              // 倒數時間
    long                                    m_lBefTime;                             // 前一個計時時間

    readonly float                          DEF_SHOW_TIMER_TIME     = 0.5f;         // 倒數計時漸入時間
    readonly float                          DEF_UNSHOW_TIMER_TIME   = 0.5f;         // 倒數計時漸出時間
    readonly float                          DEF_SHOW_NUM_TIME       = 0.4f;         // 倒數數字漸入時間

    void Awake()
    { 
        if (m_txtNum == null)
        { Debug.LogError("UILabel m_txtNum"); }
        if (m_fontRed == null)
        { Debug.LogError("UIFont m_fontRed");}
        if (m_fontBlue == null)
        { Debug.LogError("UIFont m_fontBlue");}
    }

    void Start()
    {
        if(m_iCDTime < 0)
        {
            enabled = false;
        }
    }

    void Update()
    {
        long lCurTime = DateTime.Now.Ticks;
        // Ticks are 100 ns units, so multiplying by 1e-7 gives seconds; a difference of 1.0 or
        // more triggers the next step.
        double dif = (lCurTime - m_lBefTime) * 0.0000001;
        if (dif >= 1.0)
        {
            m_lBefTime = lCurTime;
            _showCD();
        }
    }

    // 初始化
    public void init()
    {
        m_iCDTime = -1;
        // With m_lBefTime at 0, the first Update sees a huge difference and shows the starting
        // number immediately.
        m_lBefTime = 0;
        m_txtNum.alpha = 0.0f;
    }

    public void clear()
    {
        init();
        m_bCDing = false;
        enabled = false;
    }

    // 開始倒數
    public void startCD(int cdTime, cbFunc callback)
    {
        // A start request while a count is running is ignored, including its callback.
        if (enabled || m_bCDing)
            return;

        m_bCDing    = true;
        m_iCDTime   = cdTime;
        m_callback  = callback;
        m_lBefTime  = 0;
        enabled     = true;
    }

    // 直接結束倒數
    public void stopCD()
    {
        if (enabled || m_bCDing)
        {
            // Only a positive count is set to 0, so the next tick shows 0 with its sound and
            // completion follows a second later.
            if (m_iCDTime > 0)
            {
                m_iCDTime = 0;
            }
        }
    }

    // 顯示倒數效果
    void _showCD()
    {
        // This is reached on the tick after 0 was shown, because m_iCDTime is decremented after
        // each display. For example, startCD(3) shows 3, 2, 1, 0 and calls back on the fifth tick,
        // about 4 s after the start.
        if (m_iCDTime < 0)
        {
            m_bCDing = false;
            enabled = false;
            if(m_callback != null)
            {
                m_callback();
            }
            m_txtNum.alpha = 0.0f;
            return;
        }

        if (m_iCDTime >= 10)
        {
            if (m_txtNum.bitmapFont != m_fontBlue)
            { m_txtNum.bitmapFont = m_fontBlue; }
        }
        else if (m_iCDTime < 10 && m_iCDTime >= 0)
        {
            if (m_txtNum.bitmapFont != m_fontRed)
            { m_txtNum.bitmapFont = m_fontRed; }

            if (m_iCDTime <= 3 && m_iCDTime > 0)
            { Mk3D_GlobalResource.Instance.SndMgr.Play(Mk3D_GlobalResource.Instance.SndMgr.NOR_SE_CD321, false, -1.0f);    }

            if (m_iCDTime == 0)
            {Mk3D_GlobalResource.Instance.SndMgr.Play(Mk3D_GlobalResource.Instance.SndMgr.NOR_SE_TIMEOUT, false, -1.0f);   }
        }

        m_txtNum.text         = m_iCDTime + (System.String.Empty);
        m_txtNum.alpha        = 0.0f;
        TweenAlpha.Begin(m_txtNum.gameObject, DEF_SHOW_NUM_TIME, 1.0f);
        m_iCDTime--;
    }
}
