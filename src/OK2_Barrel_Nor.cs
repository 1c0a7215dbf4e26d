/*
 * Base barrel that plays a shoot sprite animation and then returns to an idle loop. Awake checks
 * inspector fields and caches the sprite and an optional sprite animation. showShoot switches the
 * animation to the shoot prefix at 12 fps and registers _onShootEnd, which goes back to the idle
 * prefix looping at 6 fps. Subclasses override init, clear and showShoot and share the callback
 * fields.
 */
using UnityEngine;

public class OK2_Barrel_Nor : MonoBehaviour{

    public enum BarrelType {
        NORMAL = 0,
        SPEED_UP,
        TARGETED,
        ELEC,
        DRILL,
        FIRE
    };

    public delegate void cbFunc();

    public delegate void cbFunc1(int value);

    public string m_szBarrelName;
    public string m_szBarrelShootName;
    public float m_iShootInterval;
    public OceanKing2.GameDefine.BarrelID m_btType;

    protected UISprite m_spt;
    protected iG_UISpriteAnimation m_ani;

    protected int m_iFortID;

    protected cbFunc m_callback;
    protected cbFunc1 m_cbFinish;
    protected int m_iValue;

    protected virtual void Awake() {

        // These checks only log, and a null name does not equal string.Empty.
        if (m_szBarrelName == string.Empty)
        {
            Debug.LogError("m_szBarrelName");
        }

        if (m_szBarrelShootName == string.Empty)
        {
            Debug.LogError("m_szBarrelShootName");
        }

        if (m_iShootInterval == 0)
        {
            Debug.LogError("m_iShootInterval can't set '0'");
        }

        m_spt = this.gameObject.GetComponent<UISprite>();
        if ( m_spt == null)
        {
            Debug.LogError("m_spt got null!");
        }

        // Can be null; init and showShoot test for that before using it.
        m_ani = this.gameObject.GetComponent<iG_UISpriteAnimation>();
    }

    // Use this for initialization
    protected virtual void Start () {
        enabled = false;
    }

    public virtual void init(int FortID) {
        if (m_ani != null)
        {
            m_ani.m_FPS = 6;
        }
        m_iFortID = FortID;
    }

    public virtual void clear() {

    }

    public virtual void showShoot(cbFunc callback = null, cbFunc1 cbFinish = null, int value = 0) {
        if (m_ani == null)
        {
            if (callback != null)
            {
                callback();
            }
        }
        else
        {
            m_ani.namePrefix = m_szBarrelShootName;
            m_ani.m_FPS = 12;
            m_ani.ResetToBeginning(true);
            m_ani.PlayFromTo(0, 0, false, this._onShootEnd);

            // The callback runs right after the animation starts, not when it ends.
            if (callback != null)
            {
                callback();
            }
        }

        
    }

    protected virtual void _onShootSt() {

    }

    /// <summary>
    /// Resumes the idle animation, looping at 6 fps.
    /// </summary>
    protected virtual void _onShootEnd() {
        m_ani.namePrefix = m_szBarrelName;
        m_ani.loop = true;
        m_ani.m_FPS = 6;
        m_ani.ResetToBeginning(true);
        m_ani.enabled = true;
    }
}
