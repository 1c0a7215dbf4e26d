/*
 * Controls one lamp of a marquee, built from a coloured background, a character sprite, a rotating
 * shine and an overlay sprite whose alpha sets how covered the lamp is. init restores the plain
 * state. showHit blinks the overlay a set number of times on a repeating invoke and then calls
 * back. showIsResult tints the background, raises both sprites to higher depths and, if asked,
 * pulses the lamp between scale 1 and 1.2. The pulse uses a TweenScale whose finish messages
 * alternate between _ScaleToBig and _ScaleToSmall, and it stops only when setLightLvAndInit
 * disables the tween.
 */
using UnityEngine;

public class Mk3D_LightHnd : MonoBehaviour {

    public enum LightBgColor
    {
        Red = 0,                                // UnityEngine.Color.red
        Green,                                  // UnityEngine.Color.green
        Yellow,                                 // UnityEngine.Color.yellow
    }

    public UISprite                     m_sptBg;                                // 底色的明暗度控制
    public UISprite                     m_sptPeople;                            // 上方人物的深度控制
    public GameObject                   m_goShine;                              // 人物底下旋轉的線條
    public UISprite                     m_sptAlphaLight;                        // 黑底的漸亮漸暗控制
    /// <summary>
    /// Read once in Awake through _setColor, so changing it later has no effect on m_color.
    /// </summary>
    public LightBgColor                 m_BgColor;                              // 瑪莉燈亮燈的顏色

    Color                               m_color;
    bool                                m_bFlashShow;                           // 閃爍效果用，true = 正在亮燈效果，false = 正在暗燈效果
    bool                                m_bScaleNow;                            // 放大
    int                                 m_iNowTimes;                            // 紀錄當下亮燈效果的執行次數
    int                                 m_iFlashTimes;                          // 亮燈效果要執行的次數

    public delegate                     void cbFunc();
    public cbFunc                       m_callback;                             // CallBack

    TweenScale                          m_twnScale;                             // 放大縮小效果
    /// <summary>
    /// Scratch vector reused to build each scale value; Vector3 is a struct, so assigning it to the
    /// tween copies it and later edits leave earlier from and to values intact.
    /// </summary>
    Vector3                             m_v3;
    
    void Awake()
    {
        if (m_sptBg == null)
        { Debug.LogError("請先把瑪莉燈的顏色背景拖進來!(ColorBg)"); }

        if (m_sptPeople == null)
        { Debug.LogError("請先把瑪莉燈的人物拖進來!(People)"); }

        if (m_goShine == null)
        { Debug.LogError("請先把瑪莉燈的光澤顯示拖進來!(Shine)"); }

        if (m_sptAlphaLight == null)
        { Debug.LogError("請先把瑪莉燈控制明暗的押黑燈拖進來!(AlphaLight)"); }

        m_color = new Color();
        _setColor();

        if (m_twnScale == null)
        {
            m_twnScale = this.gameObject.GetComponent<TweenScale>();
            if (m_twnScale == null)
            { m_twnScale = this.gameObject.AddComponent<TweenScale>(); }

            m_v3 = new Vector3();
            m_v3.x = 1.0f;      m_v3.y = 1.0f;      m_v3.z = 1.0f;
            m_twnScale.from = m_v3;
            m_v3.x = 1.2f;      m_v3.y = 1.2f;
            m_twnScale.to = m_v3;
            // Each half of the pulse takes 0.4 s, so one grow-and-shrink cycle lasts 0.8 s.
            m_twnScale.duration = 0.4f;
            m_twnScale.style = UITweener.Style.Once;
            m_twnScale.eventReceiver = this.gameObject;
            m_twnScale.enabled = false;
        }
}

    void Start()
    {
        // Disabling stops Update. init then applies the lit state, using the scale tween that
        // Awake has already created.
        enabled = false;
        init();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.F))
        {
            Debug.LogWarning("showHit");
            showHit(4, null);
        }
    }

    // 初始化
    public void init(bool bLight = true)
    {
        // bLight true sets the overlay alpha to 0, and false sets it to 1.
        setLightLvAndInit( bLight ? 0 : 1 );
    }
    // 清除
    public void clear()
    {
        init();
    }

    // 設定亮燈程度 (暗燈 < 亮燈)
    // level = 0 押黑
    // level = 1 透明
    public void setLightLv(float level)
    {
        // The value is written straight to the overlay sprite's alpha; in this class it is only
        // ever driven with 0 or 1.
        m_sptAlphaLight.alpha = level;
    }

    // 亮燈效果讓外部自行決定
    public void setLightLvAndInit(float level)
    {
        if (m_twnScale == null)
            return;

        if (m_goShine != null)
        { m_goShine.SetActive(true); }

        setLightLv(level);
        // Restores the white tint and depths 1 and 2, undoing the tint and depths 11 and 12 set by
        // showIsResult.
        m_sptBg.color       = (Color.white);                // 背景維持原色
        m_sptBg.depth       = 1;                            // 背景的深度
        m_sptPeople.depth   = 2;                            // 人物的深度

        if (m_twnScale != null)
        { m_twnScale.enabled = false; }

        m_bScaleNow = false;
        // Snaps the scale back to 1 after disabling the tween, so a stopped pulse does not leave
        // the lamp enlarged.
        m_v3.x = 1.0f;      m_v3.y = 1.0f;      m_v3.z = 1.0f;
        m_twnScale.value    = m_v3;
    }

    // 執行門口瑪莉燈亮燈效果
    public void showHit(int flashTurn, cbFunc callback)
    {
        m_callback      = callback;
        // Each turn is one on and one off, so flashTurn 4 means 8 calls to _doFlash.
        m_iFlashTimes   = flashTurn << 1;                           // 亮燈次數flashTurn 就是上亮下暗一次所以要乘2才是需要執行的閃爍次數
        m_bFlashShow    = false;                                    // 初始亮燈效果
        m_iNowTimes     = 0;                                        // 執行次數歸零
        // The first flash comes after 0.1 s and the rest every 0.15 s; 4 turns finish after about
        // 0.1 + 7 × 0.15 = 1.15 s, when the callback runs.
        InvokeRepeating("_doFlash", 0.1f, 0.15f);
    }

    // 亮結果效果
    public void showIsResult(bool bScale = true)
    {
        m_goShine.SetActive(false);
        setLightLv(0);
        m_sptBg.color       = (m_color);                    // 背景維成突顯的顏色
        m_sptBg.depth       = 11;                           // 背景的深度
        m_sptPeople.depth   = 12;                           // 人物的深度
        // The tint and depths are applied on every call, but the pulse starts only when requested
        // and not already running, so repeated calls do not restart it.
        if (bScale == false || m_bScaleNow == true)
        { return; }

        m_bScaleNow = true;
        _ScaleToBig();
    }

    // 放大
    void _ScaleToBig()
    {
        m_v3.x = 1.0f;     m_v3.y = 1.0f;       m_v3.z = 1.0f;
        m_twnScale.value    = m_v3;
        m_twnScale.from     = m_v3;
        m_twnScale.ResetToBeginning();
        m_v3.x = 1.2f;      m_v3.y = 1.2f;
        m_twnScale.to = m_v3;
        m_twnScale.callWhenFinished = "_ScaleToSmall";
        m_twnScale.enabled = true;
    }

    // 縮小
    void _ScaleToSmall()
    {
        // z stays at 1 at both ends of the pulse; only x and y change.
        m_v3.x = 1.2f;      m_v3.y = 1.2f;       m_v3.z = 1.0f;
        m_twnScale.value    = m_v3;
        m_twnScale.from = m_v3;
        m_twnScale.ResetToBeginning();
        m_v3.x = 1.0f;      m_v3.y = 1.0f;
        m_twnScale.to = m_v3;
        m_twnScale.callWhenFinished = "_ScaleToBig";
        m_twnScale.enabled = true;
    }

    // 決定要亮的顏色
    private void _setColor()
    {
        switch (m_BgColor)
        {
            case LightBgColor.Red:
                m_color = Color.red;
                break;

            case LightBgColor.Green:
                m_color = Color.green;
                break;

            case LightBgColor.Yellow:
                m_color = Color.yellow;
                break;
        }
    }

    // 亮燈效果
    private void _doFlash()
    {
        // m_bFlashShow starts false, so the first call sets alpha 1 and the next sets 0; because
        // the count is always even, the final call leaves alpha at 0.
        setLightLv(m_bFlashShow ? 0 : 1);

        m_bFlashShow = !m_bFlashShow;
        m_iNowTimes++;

        // 需求執行的次數
        if (m_iNowTimes >= m_iFlashTimes)
        {
            CancelInvoke("_doFlash");
            if (m_callback != null)
            { m_callback(); }
        }
    }
}
