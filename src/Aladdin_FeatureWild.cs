/*
 * Plays the giant wild feature on the reels. A giant appears, and then for each marked cell a
 * strike animation is followed by a magic bolt over that cell, whose reel symbol is swapped
 * shortly after. The steps are chained through the callWhenFinished callbacks of the three sprite
 * animations and short coroutines: Play starts the giant, its callback runs _StarGiantStrike, the
 * strike coroutine calls Magic, and the bolt's callback either repeats the strike or runs
 * _GiantSDisApear. The disappear animation's callback is _init, which runs the caller's callback,
 * hides everything and disables the component.
 */
using UnityEngine;
using System.Xml.Xsl;
using System.Collections;
using System.Collections.Generic;

public class Aladdin_FeatureWild : MonoBehaviour
{
    public iG_UISpriteAnimation m_SpriteAniGiant;
    public iG_UISpriteAnimation m_SpriteAniMagic;
    public iG_UISpriteAnimation m_SpriteAniGiantStrike;

    private Aladdin_GlobalResource GlobalResource;
    private Aladdin_SoundMgr SoundMgr;

    /// <summary>
    /// Bolts still to fire; Play adds one for each cell marked 1 and Magic removes one per bolt.
    /// </summary>
    private int m_iCount;
    private iG_UISpriteAnimation.cbFunc m_callback;
    /// <summary>
    /// Bolt positions for the 15 cells, ordered three rows per reel, so index i is reel i / 3, row
    /// i % 3, the same mapping _ChangeSymbol uses; for example index 7 is (0, 0), reel 2 row 1.
    /// </summary>
    private List<Vector3> m_MagicPosition = new List<Vector3>()
    {
        new Vector3(-350, -150),new Vector3(-350, 0),new Vector3(-350, 150),
        new Vector3(-175, -150),new Vector3(-175, 0),new Vector3(-175, 150),
        new Vector3(0   , -150),new Vector3(0   , 0),new Vector3(0   , 150),
        new Vector3(175 , -150),new Vector3(175 , 0),new Vector3(175 , 150),
        new Vector3(350 , -150),new Vector3(350 , 0),new Vector3(350 , 150)
    };

    private int[] m_iArrMagicPos = new int[15];

    /// <summary>
    /// Set only when the disappear animation starts, so _init runs the caller's callback at the end
    /// of the feature but not when Start calls it.
    /// </summary>
    private bool m_bEnd = false;

    void Start()
    {
        GlobalResource = Aladdin_GlobalResource.Instance;
        SoundMgr = GlobalResource.SoundMgr;
        _init();
    }

    public void Play(int[] iArrMagicPos, iG_UISpriteAnimation.cbFunc cb)
    {
        m_callback = cb;

        SoundMgr.Play(SoundMgr.VOICE_GIANT_HAHA, false);

        m_SpriteAniGiant.gameObject.SetActive(true);
        m_SpriteAniGiant.enabled = true;
        m_SpriteAniGiant.m_iEndIndex = 10;
        m_SpriteAniGiant.callWhenFinished = _StarGiantStrike;

        // The caller's array itself is kept, so Magic zeroing fired cells also changes the array
        // passed in.
        m_iArrMagicPos = iArrMagicPos;

        for (int i = 0; i < m_iArrMagicPos.Length; ++i )
        {
            if (m_iArrMagicPos[i] == 1)
                m_iCount++;
        }
    }

    private void _StarGiantStrike()
    {
        StartCoroutine(_GiantStrike());
    }

    //放手動畫
    private IEnumerator _GiantStrike()
    {
        m_SpriteAniGiantStrike.gameObject.SetActive(true);
        m_SpriteAniGiant.gameObject.SetActive(false);
        m_SpriteAniGiantStrike.enabled = true;
        m_SpriteAniGiantStrike.ResetToBeginning();

        // 放手階段，等待播放到一般動作
        yield return new WaitForSeconds(0.4f);

        // 放手時的音效
        SoundMgr.Play(SoundMgr.VOICE_GIANT_HAND, false);
        SoundMgr.Play(SoundMgr.VOICE_GIANT_BOOM, false);

        Magic();
    }

    //巨人消失動畫
    private void _GiantSDisApear()
    {
        SoundMgr.Play(SoundMgr.VOICE_GIANT_DISAPPEAR, false);

        m_SpriteAniGiant.m_iStartIndex = 11;
        m_SpriteAniGiant.m_iEndIndex = 20;
        m_SpriteAniGiant.ResetToBeginning();

        m_SpriteAniGiant.gameObject.SetActive(true);
        m_SpriteAniGiantStrike.gameObject.SetActive(false);
        m_SpriteAniGiant.enabled = true;

        m_bEnd = true;
        m_SpriteAniGiant.callWhenFinished = _init;
    }

    //出現魔法球
    private void Magic()
    {
        // Handles only the first cell still marked 1, clears it and breaks; with two marked cells
        // m_iCount goes from 2 to 1 and the strike repeats for the second cell, then from 1 to 0
        // and the giant disappears.
        m_iCount--;

        for (int i = 0; i < m_iArrMagicPos.Length; ++i )
        {
            if (m_iArrMagicPos[i] == 1)
            {
                m_SpriteAniMagic.transform.localPosition = m_MagicPosition[i];
                m_SpriteAniMagic.ResetToBeginning();
                m_SpriteAniMagic.gameObject.SetActive(true);
                m_SpriteAniMagic.enabled = true;

                // 改變盤面資訊
                StartCoroutine (_ChangeSymbol(i));
                m_iArrMagicPos[i] = 0;
                
                // 檢查最後一顆魔法彈
                if (m_iCount > 0)
                {
                    m_SpriteAniMagic.callWhenFinished = _StarGiantStrike;
                } 
                else 
                {
                    m_SpriteAniMagic.callWhenFinished = _GiantSDisApear;
                }
                break;
            }
        }
    }

    // 盤面修改
    private IEnumerator _ChangeSymbol(int i)
    {
        yield return new WaitForSeconds(0.4f);
        // Runs 0.4 seconds after the bolt starts, writing into the reel and row that match the
        // bolt's position index.
        GlobalResource.SpinReelCtrl.WheelScroll[i / 3].WheelSymbolCtrl[i % 3].spriteName = "Symbol_10";
    }

    private void _init()
    {
        if (m_callback != null && m_bEnd == true)
            m_callback.Invoke();

        SoundMgr.StopSound();

        m_SpriteAniGiant.m_iStartIndex = 0;
        m_SpriteAniGiant.gameObject.SetActive(false);
        m_SpriteAniGiant.enabled = false;
        m_SpriteAniGiant.ResetToBeginning();

        m_SpriteAniMagic.gameObject.SetActive(false);
        m_SpriteAniMagic.enabled = false;
        m_SpriteAniMagic.ResetToBeginning();

        m_SpriteAniGiantStrike.gameObject.SetActive(false);
        m_SpriteAniGiantStrike.enabled = false;
        m_SpriteAniGiantStrike.ResetToBeginning();

        m_bEnd = false;

        this.enabled = false;
    }
}
