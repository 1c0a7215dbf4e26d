/*
 * Plays the giant animation that awards extra free spins: the giant appears and strikes, a magic
 * effect plays while the free-game count label updates, and then the giant disappears. Each step
 * is chained through the sprite animations' callWhenFinished callbacks and short coroutines, from
 * Play through _StarGiantStrike, _GiantStrike, Magic and _GiantSDisApear to _init. _init runs the
 * callback passed to Play only once the disappear step has set m_bEnd, then hides all three
 * animations and disables the component.
 */
using UnityEngine;
using System.Collections;

public class Aladdin_FreeAgainAni : MonoBehaviour {

    public iG_UISpriteAnimation m_SpriteAniGiant;
    public iG_UISpriteAnimation m_SpriteAniMagic;
    public iG_UISpriteAnimation m_SpriteAniGiantStrike;
    public UILabel FreeGameCount;

    private iG_UISpriteAnimation.cbFunc m_callback;
    private Aladdin_SoundMgr SoundMgr;
    private bool m_bEnd = false;
    private TweenScale m_TwFreeCount;

    // Use this for initialization
    void Start () 
    {
        SoundMgr = Aladdin_GlobalResource.Instance.SoundMgr;
        // Play and UpdateFreeCount rely on Start having already fetched SoundMgr and this tween.
        m_TwFreeCount = FreeGameCount.GetComponent<TweenScale>();
    }

    public void Play(iG_UISpriteAnimation.cbFunc cb)
    {
        m_callback = cb;

        SoundMgr.Play(SoundMgr.VOICE_GIANT_HAHA, false);

        m_SpriteAniGiant.gameObject.SetActive(true);
        m_SpriteAniGiant.enabled = true;
        m_SpriteAniGiant.m_iEndIndex = 10;
        m_SpriteAniGiant.callWhenFinished = _StarGiantStrike;
    }

    private void _StarGiantStrike()
    {
        StartCoroutine(_GiantStrike());
    }

    //放手動畫
    private IEnumerator _GiantStrike()
    {
        // 放手音效
        SoundMgr.Play(SoundMgr.VOICE_GIANT_HAND, false);

        m_SpriteAniGiantStrike.gameObject.SetActive(true);
        m_SpriteAniGiant.gameObject.SetActive(false);
        m_SpriteAniGiantStrike.enabled = true;
        m_SpriteAniGiantStrike.ResetToBeginning();

        // 放手階段，等待播放到一般動作
        yield return new WaitForSeconds(0.4f);

        Magic();
    }

    //巨人消失動畫
    private void _GiantSDisApear()
    {
        SoundMgr.Play(SoundMgr.VOICE_GIANT_DISAPPEAR, false);

        // This step plays frames 11 to 20 of the same giant animation that Play limited to end at
        // 10; _init resets the start index to 0, so the next Play begins at frame 0 again.
        m_SpriteAniGiant.m_iStartIndex = 11;
        m_SpriteAniGiant.m_iEndIndex = 20;
        m_SpriteAniGiant.ResetToBeginning();

        m_SpriteAniGiant.gameObject.SetActive(true);
        m_SpriteAniGiantStrike.gameObject.SetActive(false);
        m_SpriteAniGiant.enabled = true;

        m_bEnd = true;
        m_SpriteAniGiant.callWhenFinished = _init;
    }

    //出現魔法粒子及數字更改動畫
    private void Magic()
    {
        SoundMgr.Play(SoundMgr.VOICE_GIANT_ADDFREECOUNT, false);

        m_SpriteAniMagic.ResetToBeginning();
        m_SpriteAniMagic.gameObject.SetActive(true);
        m_SpriteAniMagic.enabled = true;

        StartCoroutine(UpdateFreeCount());

        m_SpriteAniMagic.callWhenFinished = _GiantSDisApear;
    }

    private IEnumerator UpdateFreeCount()
    {
        // The label is refreshed one second into the magic effect from the game data's remaining
        // free times, and the label's scale tween is enabled for the new number.
        yield return new WaitForSeconds(1f);

        FreeGameCount.text = Aladdin_GameData.m_iRemainingFreeTimes.ToString();
        m_TwFreeCount.enabled = true;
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
