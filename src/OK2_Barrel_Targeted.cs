/*
 * Targeted barrel with a selectable fish icon button and a shoot effect that stays visible for a
 * set time and then fades out. Pressing the icon calls m_cbSellect. showShoot replays the scale
 * tween, fades the effect in if needed, records the time and enables polling. FixedUpdate then
 * starts a fade-out once DEF_TAGT_BULLET_SHOW_TIME has passed and hides the effect when its alpha
 * reaches 0.
 */
using UnityEngine;

public class OK2_Barrel_Targeted : OK2_Barrel_Nor {

    public delegate void cbFunc();

    public UIButton m_btnIcon;
    public TweenScale m_twScale;
    public GameObject m_goShine;
    public iG_UISpriteAnimation m_aniShootEfft;

    readonly string DEF_ICON_NAME_PREFIX_ENABLE  = "FishBtn_nor_";
    readonly string DEF_ICON_NAME_PREFIX_DISABLE = "FishBtn_disable_";

    int m_iTagtID = -3;

    bool m_isUsr = false;
    /// <summary>
    /// The setter switches the button's enabled state and the shine object together.
    /// </summary>
    public bool isUsr {
        get { return m_isUsr; }
        set {
            m_isUsr = value;
            m_btnIcon.isEnabled = isUsr;
            m_goShine.SetActive(isUsr);
        }
    }

    public int iconID {
        get { return m_iTagtID; }
        set { m_iTagtID = value; }
    }

    /// <summary>
    /// Builds the sprite name from the current icon id, so set iconID first; with the default id of
    /// -3 the name ends in -3.
    /// </summary>
    public bool iconEnable {
        set {
            m_btnIcon.normalSprite = ( (value) ? DEF_ICON_NAME_PREFIX_ENABLE : DEF_ICON_NAME_PREFIX_DISABLE )+m_iTagtID+"";
        }
    }

    long m_lShowTime;
    TweenAlpha m_twAlphaEfft;

    public cbFunc m_cbSellect;

    protected override void Awake() {
        base.Awake();

        if(m_btnIcon == null) {
            Debug.LogError("UIButton m_btnIcon is null");
        }

        if(m_twScale == null) {
            Debug.LogError("Barrel_Targeted: TweenScale m_twScale is null!");
        }

        if(m_aniShootEfft == null) {
            Debug.LogError("m_aniShootEfft is null");
        }

        if(m_goShine == null) {
            Debug.LogError("m_goShine is null");
        }

        m_twScale.enabled = false;

        m_aniShootEfft.sprite.alpha = 0;
        m_aniShootEfft.gameObject.SetActive(false);

        // onPress fires on both press and release; _onSellectTagt acts only on the press.
        UIEventListener.Get(m_btnIcon.gameObject).onPress = this._onSellectTagt;
    }

    // Use this for initialization
    protected override void Start () {
        base.Start();

        iconEnable = true;
    }

	/// <summary>
	/// Runs only while the component is enabled: showShoot turns it on and _chkShootEfft turns it
	/// off.
	/// </summary>
	void FixedUpdate () {
        _chkShootEfft();
    }

    public override void init(int FortID) {
        base.init(FortID);
    }

    public override void clear() {

        base.clear();

        // Stops polling, replays the scale tween and hides the effect at once.
        enabled = false;
        
         m_twScale.ResetToBeginning();
         m_twScale.enabled = true;

        m_aniShootEfft.sprite.alpha = 0;
        m_aniShootEfft.gameObject.SetActive(false);
    }

    public override void showShoot(OK2_Barrel_Nor.cbFunc callback, cbFunc1 cbFinish = null, int value = 0) {

        m_twScale.ResetToBeginning();
        m_twScale.enabled = true;
        
        if(!m_aniShootEfft.gameObject.activeInHierarchy) {
            m_aniShootEfft.gameObject.SetActive(true);
        }

        if(m_aniShootEfft.sprite.alpha != 1) {
            m_twAlphaEfft = TweenAlpha.Begin(m_aniShootEfft.gameObject, OK2_GameData.Instance.DEF_TAGT_BULLET_SHOW_TIME, 1);
        }

        m_lShowTime = System.DateTime.Now.Ticks;

        enabled = true;

        if(callback!=null)
            callback();
    }

    void _chkShootEfft() {

        long ticks = System.DateTime.Now.Ticks;

        // DateTime ticks are 100 ns, so multiplying by 1e-7 gives seconds; e.g. 15,000,000 ticks
        // is 1.5 s.
        if((ticks - m_lShowTime) * 0.0000001 >= OK2_GameData.Instance.DEF_TAGT_BULLET_SHOW_TIME) {

            // Starts the fade-out once the earlier tween has stopped; while a tween is running,
            // the effect is hidden and polling stops only when its alpha reaches 0.
            if(!m_twAlphaEfft.enabled) {
                m_twAlphaEfft = TweenAlpha.Begin(m_aniShootEfft.gameObject, OK2_GameData.Instance.DEF_TAGT_BULLET_FADE_OUT_TIME, 0);

            }
            else if(m_aniShootEfft.sprite.alpha==0) {
                enabled = false;
                m_aniShootEfft.gameObject.SetActive(false);
            }
        }
    }

    void _onSellectTagt(GameObject button, bool isPressed) {

        if(isPressed && m_cbSellect!=null) {
            m_cbSellect();
        }
    }
}
