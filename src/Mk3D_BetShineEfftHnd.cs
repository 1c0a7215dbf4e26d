/*
 * Drives a win highlight. doShine shows the object and loops a gold frame blink together with a
 * background glow. _show and _unshow name each other as the frame tween's finish message, so the
 * loop keeps going until init disables the tweens. showBrightBg instead sets a fixed bright or dim
 * background without blinking.
 */
using UnityEngine;

public class Mk3D_BetShineEfftHnd : MonoBehaviour {

    public UISprite                     m_sptBg;                        // 中獎背亮光效果的sprite
    public TweenAlpha                   m_twAlphaFrame;                 // 金框閃爍效果

    TweenAlpha                          m_twBg;
    GameObject                          m_go;
    readonly float                      DEF_SHINE_TIME = 0.5f;          // 閃爍速度

    void Awake()
    {
        if (m_sptBg == null)
        { Debug.LogError("請把顯示中獎效果背景的UISprite拖進來"); }
        if (m_twAlphaFrame == null)
        { Debug.LogError("請把顯示中獎效果金框的TweenAlpha拖進來"); }
        m_go = this.gameObject;

        m_twAlphaFrame.enabled       = false;
        m_twAlphaFrame.duration      = DEF_SHINE_TIME;
        m_twAlphaFrame.style         = UITweener.Style.Once;
        // Finish messages go to this object, where _show and _unshow are defined.
        m_twAlphaFrame.eventReceiver = m_go;

        m_twBg = m_sptBg.GetComponent<TweenAlpha>();
        if (m_twBg == null)
        { m_twBg = m_sptBg.gameObject.AddComponent<TweenAlpha>(); }
        m_twBg.enabled      = false;
        m_twBg.duration     = DEF_SHINE_TIME;
        m_twBg.style        = UITweener.Style.Once;
    }

    void Start()
    {
        enabled = false;
    }

    // 初始化
    public void init()
    {
        if(m_go != null)
        {
            m_go.SetActive(false);
        } 

        if(m_twAlphaFrame != null)
        { m_twAlphaFrame.enabled = false; }

        if (m_twBg != null)
        { m_twBg.enabled = false; }
    }

    // 清除
    public void clear()
    {
        init();
    }

    // 執行閃爍
    public void doShine()
    {
        m_go.SetActive(true);
        _show();
    }

    // 緩亮背景
    public void showBrightBg(bool bShow)
    {
        // clear hides the object and disables both tweens first, ending any running blink loop
        // before the fixed state is applied.
        clear();
        m_go.SetActive(bShow);
        if (m_twBg != null)
        { m_twBg.enabled = false; }
        m_sptBg.alpha = bShow ? 0.8f : 0.1f;
        // The frame is hidden when the background is bright and shown when it is dim.
        m_twAlphaFrame.gameObject.SetActive(!bShow);
    }

    // 顯示
    void _show()
    {
        m_twAlphaFrame.from  = 0.1f;
        m_twAlphaFrame.value = 0.1f;
        m_twAlphaFrame.ResetToBeginning();
        m_twAlphaFrame.to = 1.0f;
        // Each half-cycle lasts DEF_SHINE_TIME (0.5 s), so one blink from 0.1 up to 1 and back
        // takes about 1 s.
        m_twAlphaFrame.callWhenFinished = "_unshow";

        m_twAlphaFrame.gameObject.SetActive(true);
        m_twAlphaFrame.enabled = true;
        m_sptBg.alpha = 0.1f;
        // The background glow restarts from 0.1 on every half-cycle instead of from its current
        // value, keeping it in step with the frame.
        TweenAlpha.Begin(m_sptBg.gameObject, DEF_SHINE_TIME, 0.8f);
    }

    // 解除顯示
    public void _unshow()
    {
        m_twAlphaFrame.from = 1.0f;
        m_twAlphaFrame.value = 1.0f;
        m_twAlphaFrame.ResetToBeginning();
        m_twAlphaFrame.to = 0.1f;
        m_twAlphaFrame.callWhenFinished = "_show";

        m_twAlphaFrame.enabled = true;
        m_sptBg.alpha = 0.8f;
        TweenAlpha.Begin(m_sptBg.gameObject, DEF_SHINE_TIME, 0.1f);
    }
}
