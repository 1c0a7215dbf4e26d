/*
 * Moves a pooled bullet sprite in a straight line, bouncing it off the edges of a 1136 by 640 area
 * centred on the origin, and shows a hit effect chosen by fort id. setDXY turns a start and target
 * point into a velocity of DEF_SPEED units per second and sets the rotation. FixedUpdate then
 * advances the cached position m_v3 and writes it to the transform. showGetEffect hides the
 * sprite, hands the bullet to the pool with a delay and plays the matching effect; OnEnable resets
 * the effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class OK2_BulletHnd : MonoBehaviour {

    protected List<iG_UISpriteAnimation> m_aniEfft;
    protected List<TweenScale> m_twScalEfft;

    public float DEF_SHOW_GET_TIME = 0.5f;
    public float DEF_SPEED = 1000f;
    protected float m_fVx;
    protected float m_fVy;

    protected bool m_bLife = false;
    protected Vector3 m_v3;
    protected Vector3 m_v3R;
    protected int m_iBulletID;

    public OceanKing2.GameDefine.BulletTypeID DEF_BULLET_TYPE;
    public UISprite m_sptBullet;
    public List<GameObject> m_goEfft;

    protected float m_fHalfW;
    protected float m_fHalfH;
    protected Rect m_Rect;

    /// <summary>
    /// Half sizes swap when the bullet is turned sideways and y is negated; e.g. half sizes 10 and
    /// 4 at z=90 and position (100,50) give x=96 and y=-60.
    /// </summary>
    public virtual Rect rect {
        get {
            float w = m_fHalfW;
            float h = m_fHalfH;
            float z = transform.localEulerAngles.z;

            if((z >= 45 && z < 135) || (z >= -135 && z < -45) || (z >= -315 && z < -225) || (z >= 225 && z < 315)) {
                w = m_fHalfH;
                h = m_fHalfW;

                m_Rect.width = w * 2;
                m_Rect.height = h * 2;
            }

            
            m_Rect.x = m_tf.localPosition.x - w;
            m_Rect.y = - m_tf.localPosition.y - h;

            return m_Rect;
        }
    }

    public int BulletID {
        get { return m_iBulletID; }
        set { m_iBulletID = value; }
    }

    public Vector3 position {
        get { return m_tf.localPosition; }
    }

    public bool isLife {
        get { return m_bLife; }
        set { m_bLife = value; }
    }

    public int BulletVx {
        get { return (int)m_fVx; }
    }
    public int BulletVy {
        get { return (int)m_fVy; }
    }

    protected Transform m_tf;

    protected virtual void Awake() {
        if(m_sptBullet == null) {
            Debug.LogError("請先把 m_sptBullet 子彈Sprite拖進來");
        }

        // These checks only log; the loop below still reads every entry.
        if(m_goEfft.Count == 0 || m_goEfft[0] == null) {
            Debug.LogError("請至少拖一個子彈打到的效果到 List<GameObject> m_goEfft 陣列中。。。");
        }

        // Half sizes come from the atlas sprite's size, not from the widget's current dimensions.
        m_fHalfW = m_sptBullet.GetAtlasSprite().width * 0.5f;
        m_fHalfH = m_sptBullet.GetAtlasSprite().height * 0.5f;


        // These lists run parallel to m_goEfft, with a null entry wherever a component is missing.
        m_aniEfft = new List<iG_UISpriteAnimation>();
        m_twScalEfft = new List<TweenScale>();
        for(int i=0, count=m_goEfft.Count; i<count; i++) {
            m_aniEfft.Add(m_goEfft[i].GetComponent<iG_UISpriteAnimation>());
            m_twScalEfft.Add(m_goEfft[i].GetComponent<TweenScale>());
        }

        m_tf = transform;
        m_Rect = new Rect(m_tf.localPosition.x - m_fHalfW, m_tf.localPosition.y - m_fHalfH, m_fHalfW * 2, m_fHalfH * 2);
    }

    protected virtual void Start() {
        if(m_sptBullet == null) {
            m_sptBullet = m_tf.GetComponent<UISprite>();
        }
    }

    protected virtual void FixedUpdate() {
        _move();
    }

    protected virtual void OnEnable() {
        m_bLife = true;
        // Re-enabling a pooled bullet restores the sprite hidden by showGetEffect and turns off
        // every hit effect.
        m_sptBullet.alpha = 1;

        for(int i = 0, count = m_goEfft.Count; i < count; i++) {
            m_goEfft[i].SetActive(false);
            if(m_aniEfft[i] != null) {
                m_aniEfft[i].enabled = false;
            }

            if(m_twScalEfft[i] != null) {
                m_twScalEfft[i].enabled = false;
            }
        }
    }

    protected virtual void OnDisable() {
        m_bLife = false;
        // Moves the transform back to the cached position when the bullet is deactivated.
        m_tf.localPosition = m_v3;
    }

    public virtual void init() {

    }

    public virtual void clear(float DespawnDelay = 0) {
        m_fVx = 0;
        m_fVy = 0;

        // Zeroing the velocity first makes _move stop the bullet while the pool waits DespawnDelay
        // seconds.
        OK2_PoolMgr.Instance.ClearBullet(m_tf, DespawnDelay);
    }

    public virtual void setDXY(Vector3 v3St, Vector3 v3To, Vector3 v3R) {
        setDXY(v3St, v3To.x, v3To.y, v3R);
    }

    /// <summary>
    /// The velocity is the direction scaled to length DEF_SPEED; e.g. a delta of (300,400) has
    /// length 500, so per=2 and the velocity is (600,800) at speed 1000. Movement starts from the
    /// transform's current position, and v3St only sets the direction.
    /// </summary>
    public virtual void setDXY(Vector3 v3St, float toX, float toY, Vector3 v3R) {

        m_v3 = m_tf.localPosition;

        float deltaX = toX - v3St.x;
        float deltaY = toY - v3St.y;

        float per = (DEF_SPEED / Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY));

        m_fVx = deltaX * per;
        m_fVy = deltaY * per;

        m_v3R = v3R;

        m_tf.localEulerAngles = m_v3R;
        m_bLife = true;
    }

    /// <summary>
    /// setDXY reloads m_v3 from the transform, so call this after it for the override to hold.
    /// </summary>
    public virtual void setBullAppearPoint(Vector3 v3) {
        m_v3 = v3;
    }

    public virtual void showGetEffect(int FortID) {

        clear(DEF_SHOW_GET_TIME);
        m_sptBullet.alpha = 0;

        // FortID picks the effect, and an id past the end of the list falls back to entry 0; e.g.
        // with two effects, fort 3 uses effect 0.
        if(m_aniEfft.Count > FortID) {
            if(m_aniEfft[FortID] != null) {
                m_aniEfft[FortID].ResetToBeginning(true);
                m_aniEfft[FortID].enabled = true;
            }
        }
        else {
            m_aniEfft[0].ResetToBeginning(true);
            m_aniEfft[0].enabled = true;
        }

        if(m_twScalEfft.Count > FortID) {
            if(m_twScalEfft[FortID] != null) {
                m_twScalEfft[FortID].ResetToBeginning();
                m_twScalEfft[FortID].enabled = true;
            }
        }
        else if(m_twScalEfft[0] != null) {
            m_twScalEfft[0].ResetToBeginning();
            m_twScalEfft[0].enabled = true;
        }


        if(m_goEfft.Count > FortID) {
            m_goEfft[FortID].SetActive(true);
        }
        else {
            m_goEfft[0].SetActive(true);
        }
        
    }

    protected virtual void _move() {

        if(m_bLife) {
            if((m_fVx!=0) || (m_fVy!=0)) {
                m_v3.x += m_fVx * Time.deltaTime;
                m_v3.y += m_fVy * Time.deltaTime;

                float w = m_fHalfW;
                float h = m_fHalfH;
                float z = m_tf.localEulerAngles.z;

                // Uses the same sideways test as rect, so the bounds check uses the rotated
                // extent.
                if((z >= 45 && z < 135) || (z >= -135 && z < -45) || (z >= -315 && z < -225) || (z >= 225 && z < 315)) {
                    w = m_fHalfH;
                    h = m_fHalfW;
                }

                // Each edge reflects the bullet only while it moves outward, and the position is
                // clamped inside; e.g. half width 10 at x=-565 moving left becomes x=-558 with vx
                // flipped. Side bounces negate the angle, and top or bottom bounces map z to 180 -
                // z.
                if(m_v3.x - w < -568 && m_fVx < 0) {
                    m_v3.x = w - 568;
                    m_fVx *= -1;
                    m_v3R.z = -m_v3R.z;
                }
                
                if(m_v3.x + w > 568 && m_fVx > 0) {
                    m_v3.x = 568 - w;
                    m_fVx *= -1;
                    m_v3R.z = -m_v3R.z;
                }
                
                if(m_v3.y - h < -320 && m_fVy < 0) {
                    m_v3.y = h - 320;
                    m_fVy *= -1;
                    m_v3R.z = 180 - m_v3R.z;
                }
                
                if(m_v3.y + h > 320 && m_fVy > 0) {
                    m_v3.y = 320 - h;
                    m_fVy *= -1;
                    m_v3R.z = 180 - m_v3R.z;
                }
                m_tf.localPosition = m_v3;
                // Writes the rotation only when it has changed.
                if(m_tf.localEulerAngles != m_v3R) {

                    m_tf.localEulerAngles = m_v3R;
                }


            }
        }
    }
}
