/*
 * Shows a countdown on an NGUI label, one number per second. Each number fades in, and the font
 * and sound change as the count nears zero; a callback runs when it ends. startCD stores the time
 * and callback and enables the component. FixedUpdate then calls _showCD each time at least one
 * second of wall-clock time has passed. _showCD disables the component and runs the callback once
 * the counter drops below zero. init must run before Start for Start to leave the component
 * disabled, and clear resets the state and disables the component.
 */
using UnityEngine;
using System;

public class AB3D_CountDownHnd : MonoBehaviour
{
    public UILabel m_txtNum;
    public UIFont m_fontRed;
    public UIFont m_fontBlue;
    [HideInInspector]
    public bool m_bCDing;

    private int m_iCDTime;
    private long m_lBefTime;
    public delegate void cbFunc();
    public cbFunc m_callback;

    AB3D_GlobalResource GlobalResource;

    readonly float DEF_SHOW_TIMER_TIME = 0.5f;
    readonly float DEF_UNSHOW_TIMER_TIME = 0.5f;
    readonly float DEF_SHOW_NUM_TIME = 0.4f;

    void Awake()
    {
        if (null == m_txtNum)
        {
            Debug.LogError("UILabel m_txtNum");
        }

        if (null == m_fontRed)
        {
            Debug.LogError("UIFont m_fontRed");
        }

        if (null == m_fontBlue)
        {
            Debug.LogError("UIFont m_fontBlue");
        }
    }

    void Start()
    {
        if (m_iCDTime < 0)
        {
            this.enabled = false;
        }

        GlobalResource = AB3D_GlobalResource.Instance;
    }

    void FixedUpdate()
    {
        long now = DateTime.Now.Ticks;
        // Ticks are 100 ns units, so multiplying by 10^-7 gives seconds. Because startCD sets
        // m_lBefTime to zero, the first step fires on the next fixed update.
        if ((now - m_lBefTime) * Math.Pow(10, -7) >= 1)
        {
            m_lBefTime = now;

            _showCD();
        }
    }

    public void init()
    {
        m_iCDTime = -1;
        m_lBefTime = 0;
        m_txtNum.alpha = 0;
    }

    public void clear()
    {
        init();
        this.enabled = false;
    }

    public void startCD(int cdTime, cbFunc callback)
    {
        // The call is ignored while a countdown runs or the component is already enabled, so a
        // second call cannot replace the time or the callback.
        if (false == this.enabled && !m_bCDing)
        {
            m_bCDing = true;
            m_iCDTime = cdTime;
            m_callback = callback;
            m_lBefTime = 0;
            this.enabled = true;
        }
    }

    public void stopCD()
    {
        if (this.enabled || m_bCDing)
        {
            // This only shortens the count. The next step shows 0 with the finish sound, and the
            // step after that runs the callback. A counter already at 0 or -1 is left alone.
            if (m_iCDTime > 0)
            {
                m_iCDTime = 0;
            }
        }
    }

    void _showCD()
    {
        // This branch is reached one step after 0 is shown. So startCD(3) shows 3, 2, 1 and 0, and
        // runs the callback on the fifth step, about four seconds after the first.
        if (m_iCDTime < 0)
        {
            m_bCDing = false;
            this.enabled = false;

            if (null != m_callback)
            {
                m_callback();
            }

            m_txtNum.alpha = 0;

            return;
        }
        else if (6 <= m_iCDTime)
        {
            if (m_txtNum.bitmapFont != m_fontBlue)
            {
                m_txtNum.bitmapFont = m_fontBlue;
            }
        }
        else if (6 > m_iCDTime && 0 <= m_iCDTime)
        {
            if (m_txtNum.bitmapFont != m_fontRed)
            {
                m_txtNum.bitmapFont = m_fontRed;
            }

            if (m_iCDTime <= 5 && m_iCDTime > 0)
            {
                GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._countDown, false);
            }

            if (m_iCDTime == 0)
            {
                GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._countDownFinish, false);
            }
        }

        m_txtNum.text = "" + m_iCDTime;
        m_txtNum.alpha = 0;
        TweenAlpha.Begin(m_txtNum.gameObject, DEF_SHOW_NUM_TIME, 1);
        --m_iCDTime;
    }
}
