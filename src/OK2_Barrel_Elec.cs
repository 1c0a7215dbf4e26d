/*
 * Electric barrel that plays a shoot effect and runs a small state machine from Update by watching
 * the effect's current frame. showShoot stores the callbacks and value, restarts the effect and
 * enters CHECK_BARREL_SHOOT. At frame 2 the barrel's own shoot animation starts, and at frame 6
 * the effect switches to looping frames 9 to 14, Update stops, and cbFinish receives the stored
 * value. setShootAniEnd later ends the loop, and chkCollision tests points against a box computed
 * in Awake.
 */
using UnityEngine;

public class OK2_Barrel_Elec : OK2_Barrel_Nor {

    enum chkStu {
        NONE = 0,
        CHECK_BARREL_SHOOT,
        CHECK_FISH_GOTTEN,
        ANI_LOOP,
    };

    public TweenScale m_twScaleRange;
    public iG_UISpriteAnimation m_aniShootEfft;

    /// <summary>
    /// Thresholds are compared with the shoot effect's CurrentFrame, and the loop range is applied
    /// once the fish-gotten frame is reached.
    /// </summary>
    readonly int DEF_BARREL_SHOOT_FRAME= 2;
    readonly int DEF_FISH_GOTTEN_FRAME = 6;
    readonly int DEF_LOOP_START_FRAME  = 9;
    readonly int DEF_LOOP_END_FRAME    = 14;

    readonly string DEF_Range_NAME_FREFIX = "bullet_elec_area_0";

    UISprite m_sptRange;
    [HideInInspector]
    public float m_fLX;
    [HideInInspector]
    public float m_fRX;
    [HideInInspector]
    public float m_fUY;
    [HideInInspector]
    public float m_fDY;

    chkStu m_sStu;

    void Awake() {
        base.Awake();

        if(m_twScaleRange == null) {
            Debug.LogError("TweenScale m_twScaleRange is null");
        }

        if(m_aniShootEfft == null) {
            Debug.LogError("iG_UISpriteAnimation m_aniShootEfft is null");
        }

        m_twScaleRange.enabled = false;

        Transform tf = m_twScaleRange.transform;
        UISprite spt = m_twScaleRange.GetComponent<UISprite>();
        float w = spt.width;
        float h = spt.height;
        float pX = tf.localPosition.x;
        float pY = tf.localPosition.y;
        // The box spans the sprite's width centred on x and rises by the full height above y; e.g.
        // width 100, height 200 at (10,0) gives x from -40 to 60 and y from 0 to 200. It uses the
        // unscaled size and the Awake-time position, so later scaling or moves do not change it.
        m_fLX = pX - (w * 0.5f);
        m_fRX = pX + (w * 0.5f);
        m_fUY = pY + (h);
        m_fDY = pY;

        // Starts the range at the tween's from scale; init plays the tween later.
        tf.localScale = m_twScaleRange.from;

        m_aniShootEfft.enabled = false;
        m_aniShootEfft.gameObject.SetActive(false);

        m_sptRange = m_twScaleRange.gameObject.GetComponent<UISprite>();
    }

    // Use this for initialization
    void Start () {
        base.Start();
    }

    // Update is called once per frame
    void Update() {

        // NONE and ANI_LOOP do nothing here, and the component is disabled in those states anyway.
        switch(m_sStu) {
            case chkStu.CHECK_BARREL_SHOOT  : _chkBarrelShoot(); break;
            case chkStu.CHECK_FISH_GOTTEN: _chkFishGotten(); break;
        }
        
    }

    public override void init(int FortID) {
        base.init(FortID);

        // The range sprite name ends with the fort id, e.g. fort 3 appends 3 to the prefix.
        m_sptRange.spriteName = DEF_Range_NAME_FREFIX + FortID;

        m_twScaleRange.ResetToBeginning();
        m_twScaleRange.enabled = true;
    }

    public override void clear() {

        enabled = false;

        if(m_aniShootEfft!=null && m_aniShootEfft.enabled) {
            m_aniShootEfft.enabled = false;

            m_aniShootEfft.ResetToBeginning(true);
        }
    }

    public override void showShoot(cbFunc callback, cbFunc1 cbFinish = null, int value = 0) {

        m_callback = callback;
        m_cbFinish = cbFinish;
        m_iValue = value;

        m_twScaleRange.transform.localScale = m_twScaleRange.from;

        m_aniShootEfft.PlayFromTo(0, 0, false, null);
        m_aniShootEfft.ResetToBeginning(true);
        m_aniShootEfft.gameObject.SetActive(true);
        m_aniShootEfft.enabled = true;
        m_sStu = chkStu.CHECK_BARREL_SHOOT;

        // Enabling the component lets Update poll the effect frame.
        enabled = true;
    }

    /// <summary>
    /// Stops polling, sets the effect's frame range to 0..0 without looping, and attaches the given
    /// callback as callWhenFinished.
    /// </summary>
    public void setShootAniEnd(iG_UISpriteAnimation.cbFunc callback) {
        enabled = false;
        
        m_aniShootEfft.loop = false;
        m_aniShootEfft.m_iStartIndex = 0;
        m_aniShootEfft.m_iEndIndex = 0;
        m_aniShootEfft.callWhenFinished = callback;

        m_aniShootEfft.enabled = true;
        m_sStu = chkStu.NONE;
    }

    public bool chkCollision(Vector3 v3Pos) {

        // All four bounds are inclusive, and z is ignored.
        if(v3Pos.x >= m_fLX && v3Pos.x <= m_fRX && v3Pos.y <= m_fUY && v3Pos.y >= m_fDY) {

            return true;
        }

        return false;
    }

    void _chkBarrelShoot() {

        // Plays the barrel's shoot animation at 6 fps; when it finishes, the base _onShootEnd
        // returns the barrel to the idle loop.
        if(m_aniShootEfft.CurrentFrame >= DEF_BARREL_SHOOT_FRAME) {
            m_sStu = chkStu.CHECK_FISH_GOTTEN;
            m_ani.namePrefix = m_szBarrelShootName;
            m_ani.m_FPS = 6;
            m_ani.ResetToBeginning(true);
            m_ani.PlayFromTo(0, 0, false, this._onShootEnd);
        }
    }

    void _chkFishGotten() {

        // Disabling here stops polling until the next showShoot, and the new loop range applies to
        // the effect that is still playing.
        if(m_aniShootEfft.CurrentFrame >= DEF_FISH_GOTTEN_FRAME) {
            m_sStu = chkStu.ANI_LOOP;
            enabled = false;
            m_aniShootEfft.m_iStartIndex = DEF_LOOP_START_FRAME;
            m_aniShootEfft.m_iEndIndex = DEF_LOOP_END_FRAME;
            m_aniShootEfft.loop = true;

            if(m_cbFinish != null)
                m_cbFinish(m_iValue);
        }
    }
}
