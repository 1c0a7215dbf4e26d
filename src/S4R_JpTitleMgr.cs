/*
 * Drives the jackpot title intro and the final win overlay with NGUI tweens. showTitle stores a
 * callback and scales the title in; when that ends, a coroutine waits one second and fades in the
 * background and the Take panel, and the finished fade calls the stored callback. fadeOutBk then
 * reverses the fade and calls clear when it ends. showYouWin reuses the container to show the
 * award word and a rolling win amount, and Take presses are forwarded through m_cbTakePressed.
 */
using UnityEngine;
using System.Collections;

public class S4R_JpTitleMgr : MonoBehaviour {

    public delegate void cbFunc();

    /// <summary>
    /// showYouWin appends the jackpot type to this prefix, so type 2 gives the sprite
    /// JpAwardWord_02.
    /// </summary>
    readonly string DEF_JP_AWARD_WORD_PREFIX = "JpAwardWord_0";

    public GameObject m_goCntr;
    public TweenScale m_twScaleTitle;
    public GameObject m_goBKunder;
    public TweenAlpha m_twAlphaBk;
    public TweenScale m_twScaleYouWin;
    public UISprite m_sptAwardWord;
    public IG_NumberAnimation m_numAniWin;
    public TweenAlpha m_twAPnlTake;
    public UIButton m_btnTake;

    EventDelegate m_evntDlgtBkShow;
    EventDelegate m_evntDlgtBkHide;
    /// <summary>
    /// Callback stored by showTitle and called once the background has faded in.
    /// </summary>
    cbFunc m_cb;
    public cbFunc m_cbTakePressed;

    void Awake()
    {
        if (m_goCntr == null)
        {
            Debug.LogError("m_goCntr is null");
        }

        if (m_twScaleTitle == null)
        {
            Debug.LogError("m_twScaleTitle is null");
        }

        if (m_twAlphaBk == null)
        {
            Debug.LogError("m_twAlphaBk is null");
        }

        if (m_twScaleYouWin == null)
        {
            Debug.LogError("m_twScaleYouWin is null");
        }

        if (m_sptAwardWord == null)
        {
            Debug.LogError("m_sptAwardWord is null");
        }

        if (m_numAniWin == null)
        {
            Debug.LogError("m_numAniWin is null");
        }

        if (m_twAPnlTake == null)
        {
            Debug.LogError("m_twAPnlTake is null");
        }

        if (m_btnTake == null)
        {
            Debug.LogError("m_btnTake is null");
        }

        // The end of the title scale always leads to _waitToShowBk; the show and hide delegates
        // are built once so fadeOutBk can remove the show delegate by reference.
        m_twScaleTitle.SetOnFinished(new EventDelegate(_onTitleScaleOK));
        m_twScaleTitle.enabled = false;

        m_evntDlgtBkShow = new EventDelegate(_onBkShowOK);
        m_evntDlgtBkHide = new EventDelegate(_onBkHideOK);
        // the TwAlphaBk will enable while fading in and fading out and disable on both ok, but in case ok
        // is not really as what we think it should be.
        m_twAlphaBk.enabled = false;

        m_twScaleYouWin.enabled = false;
        m_twScaleYouWin.ResetToBeginning();
        m_numAniWin.SetTargetNumberNow(0);

        m_twAlphaBk.enabled = false;
        m_twAPnlTake.value = 0;
        m_btnTake.isEnabled = false;

        // Press events go through _onTakePress instead of a click handler.
        UIEventListener.Get(m_btnTake.gameObject).onPress = _onTakePress;
    }

    // Use this for initialization
    void Start()
    {
        enabled = false;
    }

    public void init()
    {
    }

    public void clear()
    {
        m_twScaleTitle.enabled = false;
        m_twAlphaBk.enabled = false;
        m_goCntr.SetActive(false);
        StopCoroutine("_waitToShowBk");

        m_twScaleYouWin.enabled = false;
        m_twScaleYouWin.ResetToBeginning();
        m_numAniWin.SetTargetNumberNow(0);
        m_twAPnlTake.value = 1;
        m_btnTake.isEnabled = false;
    }

    public void showTitle(cbFunc callback)
    {
        m_cb = callback;

        m_twScaleTitle.ResetToBeginning();
        // The alpha tween is reset to run from 0 to 1 so the background fades in; fadeOutBk flips
        // it to run from 1 to 0.
        m_twAlphaBk.from = 0f;
        m_twAlphaBk.value = 0f;
        m_twAlphaBk.to = 1f;
        m_twAlphaBk.ResetToBeginning();
        m_goBKunder.SetActive(true);
        m_goCntr.SetActive(true);
        m_twScaleTitle.enabled = true;
    }

    void _onTitleScaleOK()
    {
        StartCoroutine(_waitToShowBk());
    }

    IEnumerator _waitToShowBk()
    {
        // The title stays on screen for one second after scaling in before the fade starts.
        yield return new WaitForSeconds(1f);
        m_twAlphaBk.SetOnFinished(m_evntDlgtBkShow);
        m_twAlphaBk.enabled = true;

        m_twAPnlTake.from = 0f;
        m_twAPnlTake.value = 0f;
        m_twAPnlTake.ResetToBeginning();
        m_twAPnlTake.to = 1f;
        m_twAPnlTake.enabled = true;
        // Take stays disabled while its panel fades in; the controller enables it only after the
        // win animation.
        m_btnTake.isEnabled = false;
    }

    void _onBkShowOK()
    {
        // Resets the title for the next showTitle before handing control back.
        m_twScaleTitle.enabled = false;
        m_twScaleTitle.ResetToBeginning();
        m_goBKunder.SetActive(false);

        if (m_cb != null) { m_cb(); }
    }

    public void fadeOutBk()
    {
        m_twAlphaBk.enabled = false;

        m_twAlphaBk.from = 1f;
        m_twAlphaBk.value = 1f;
        m_twAlphaBk.to = 0f;
        m_twAlphaBk.ResetToBeginning();
        // Removing the show delegate keeps the fade-out from calling m_cb and starting the round a
        // second time.
        m_twAlphaBk.RemoveOnFinished(m_evntDlgtBkShow);
        m_twAlphaBk.SetOnFinished(m_evntDlgtBkHide);
        m_twAlphaBk.enabled = true;
    }

    void _onBkHideOK()
    {
        // The end of the fade-out clears the whole overlay, which hides m_goCntr until showYouWin
        // turns it back on.
        clear();
    }

    public void showYouWin(int winCredit, int winJpType, FinishRollingCB cb)
    {
        // The fade-out's clear normally leaves the container hidden, so it is switched back on
        // here.
        if (!m_goCntr.activeInHierarchy) { m_goCntr.SetActive(true); }

        m_sptAwardWord.spriteName = DEF_JP_AWARD_WORD_PREFIX + winJpType;
        m_twScaleTitle.ResetToBeginning();
        // Sets the background to 80% opacity directly, without running its tween.
        m_twAlphaBk.value = 0.8f;
        m_twScaleYouWin.ResetToBeginning();
        m_twScaleYouWin.enabled = true;

        // The win credit is converted with CreditToCent before rolling, and cb fires when the
        // number stops.
        m_numAniWin.SetTargetNumber(iG_RatioCtrl.Instance.CreditToCent(winCredit, -1));
        m_numAniWin.SetFinishRollingCB(cb);
    }

    private void _onTakePress(GameObject btn, bool isPressed)
    {
        // Only the press-down event forwards the call, so one tap fires the callback once.
        if (isPressed && m_cbTakePressed != null) { m_cbTakePressed(); }
    }
}
