/*
 * Moves the power line and keeps the power panel's clip offset level with it, so the clipped
 * animation follows the line. setPowerPos jumps both at once, while setPowerTo tweens the line and
 * enables Update. Update then copies the line's height into the clip offset each frame until it
 * reaches the target, and then disables itself.
 */
using UnityEngine;
using DG.Tweening;

public class S4R_PowerHnd : MonoBehaviour {
    
    public UIPanel m_pnlPowerAni;
    public Transform m_tfLineCntr;

    TweenPosition m_twPos;
    Vector2 m_v2Offset;
    /// <summary>
    /// Target position; init reapplies it, so right after Awake it restores zero and later it
    /// restores the last height set.
    /// </summary>
    Vector3 m_v3Pos;
	
    void Awake()
    {
        if(m_pnlPowerAni == null)
        {
            Debug.LogError("m_pnlPowerAni is null");
        }

        if(m_tfLineCntr == null)
        {
            Debug.LogError("m_tfLineCntr is null");
        }

        m_v2Offset = Vector2.zero;
        m_v3Pos = Vector3.zero;
        m_twPos = m_tfLineCntr.GetComponent<TweenPosition>();
        if(m_twPos == null)
        {
            m_twPos = m_tfLineCntr.gameObject.AddComponent<TweenPosition>();
        }
        m_twPos.enabled = false;
    }
    
    void Start()
    {
        enabled = false;
    }
    
    void Update()
    {
        _chkPowerOffset();
    }

    public void init()
    {
        m_pnlPowerAni.clipOffset = m_v2Offset;
        m_tfLineCntr.localPosition = m_v3Pos;
    }

    public void clear()
    {
        init();
        m_twPos.enabled = false;
    }

    public void setPowerPos(float Goal)
    {
        // A running tween is cancelled so it cannot pull the line away from the jump target.
        if(m_twPos.enabled)
        {
            m_twPos.enabled = false;
            enabled = false;
        }

        m_v2Offset.y = Goal;
        m_v3Pos.y = Goal;
        m_pnlPowerAni.clipOffset = m_v2Offset;
        m_tfLineCntr.localPosition = m_v3Pos;
    }

    public void setPowerTo(float Goal)
    {
        // Calls are ignored while a tween runs or when the target has not changed, so calling with
        // 50 twice tweens only once.
        if(m_v3Pos.y == Goal || m_twPos.enabled)
        {
            return;
        }

        m_v3Pos.y = Goal;
        m_twPos.from = m_tfLineCntr.localPosition;
        m_twPos.value = m_tfLineCntr.localPosition;
        m_twPos.ResetToBeginning();
        m_twPos.to = m_v3Pos;
        m_twPos.enabled = true;
        enabled = true;
    }

    void _chkPowerOffset()
    {
        // The comparison is exact, so the clip offset keeps following the line until the tween
        // lands it exactly on the target height.
        if(m_pnlPowerAni.clipOffset.y != m_v3Pos.y)
        {
            m_v2Offset.y = m_tfLineCntr.localPosition.y;
            m_pnlPowerAni.clipOffset = m_v2Offset;
        }
        else
        {
            enabled = false;
        }
    }
}
