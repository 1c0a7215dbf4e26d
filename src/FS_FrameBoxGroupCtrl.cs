/*
 * Forwards show and hide requests for two per-box effects, the hit box and the full-trigger
 * highlight, to the FS_SingleBoxEffect entries in aryBoxGroup by index. Awake caches the array
 * length, so the array must be filled by then and not resized afterwards.
 */
using UnityEngine;

public class FS_FrameBoxGroupCtrl : MonoBehaviour {

    public FS_SingleBoxEffect [] aryBoxGroup;
    int m_MaxLength;

    void Awake()
    {
        m_MaxLength = aryBoxGroup.Length;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    // 隱藏所有全螢幕(框框、全擊中)
    public void HideAllEffect()
    {
        // Both hide loops go through the same range-checked setters below.
        HideAllHitBoxEffect();
        HideAllFullTriggerEffect();
    }

    // 隱藏所有框特效
    public void HideAllHitBoxEffect()
    {
        for (int i = 0; i < m_MaxLength; i++)
        {
            setHitBoxActive(i, false);
        }
    }

    // 隱藏全螢幕全擊中
    public void HideAllFullTriggerEffect()
    {
        for (int i = 0; i < m_MaxLength; i++)
        {
            setHitFullTriggerActive(i, false);
        }
    }

    // 全螢幕框特效
    public void setHitBoxActive(int nID, bool bFlag)
    {
        // IDs outside the cached range are ignored without error, so callers may pass any index.
        if (nID < 0 || nID >= m_MaxLength)
        {
            return;
        }

        aryBoxGroup[nID].setSingleHitBoxActive(bFlag);
    }

    // 全屏幕全擊中框特效
    public void setHitFullTriggerActive(int nID, bool bFlag)
    {
        if (nID < 0 || nID >= m_MaxLength)
        {
            return;
        }

        aryBoxGroup[nID].setSingleHitFullTriggerActive(bFlag);
    }


}
