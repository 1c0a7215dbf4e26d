/*
 * Shows the you-win, big-win and mega-win banners. Each show method plays its sound, turns on the
 * mask, moves its banner to the world origin over 0.8 s, then counts its label up from 0 over 1, 2
 * or 3 s. When counting finishes, or at once for a zero amount, runDelay waits 2 s and sets
 * m_bIsCompleted. init and clear hide everything and reset that flag, which is the only completion
 * signal this class gives.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Pirate_WinMgr : MonoBehaviour {

    public GameObject m_mask;
    public GameObject m_youWin;
    public GameObject m_bigWin;
    public GameObject m_megaWin;
    
    public UILabel    m_txtYouWin;
    public UILabel    m_txtBigWin;
    public UILabel    m_txtMegaWin;

    public bool m_bIsCompleted;

    public void init() {
        m_txtYouWin.text = "0";
        m_txtBigWin.text = "0";
        m_txtMegaWin.text = "0";
        m_youWin.SetActive(false);
        m_bigWin.SetActive(false);
        m_megaWin.SetActive(false);
        m_mask.SetActive(false);
        
        // Banners are parked at local x 1000 while hidden, and each show method tweens them back
        // to the world origin.
        m_youWin.transform.localPosition = new Vector3(1000, 0, 0);
        m_bigWin.transform.localPosition = new Vector3(1000, 0, 0);
        m_megaWin.transform.localPosition = new Vector3(1000, 0, 0);
        
        m_bIsCompleted = false;
    }

    private void Awake () {
        if (m_mask == null) {
            Debug.LogError("m_mask = null");
        }

        if (m_youWin == null) {
            Debug.LogError("m_youWin = null");
        }

        if (m_bigWin == null) {
            Debug.LogError("m_bigWin = null");
        }

        if (m_megaWin == null) {
            Debug.LogError("m_megaWin = null");
        }

        if (m_txtYouWin == null) {
            Debug.LogError("m_txtYouWin = null");
        }

        if (m_txtBigWin == null) {
            Debug.LogError("m_txtBigWin = null");
        }

        if (m_txtMegaWin == null) {
            Debug.LogError("m_txtMegaWin = null");
        }

        // init runs here so the banners start hidden; Pirate_UIMgr calls it again from its own
        // Start.
        init();
    }
	
	void Start () {
	}
    
    public void showYouWin(int money, bool isBonusWin = false) {
        // A zero amount shows nothing but still runs the 2 s delay, so m_bIsCompleted is set
        // either way.
        if (money == 0) {
            delay();
            return;
        }

        // isBonusWin only picks the sound; the banner is the same.
        Pirate_UIMgr.Instance.SndMgr.Play(isBonusWin ? Pirate_UIMgr.Instance.SndMgr.SE_BONUS_RESULT : Pirate_UIMgr.Instance.SndMgr.SE_YOU_WIN, true);
        
        m_mask.SetActive(true);
        m_youWin.SetActive(true);
        var tween = m_youWin.transform.DOMove(Vector3.zero, 0.8f).SetEase(Ease.InOutBack);
        tween.OnComplete(() => {
            runMoney(m_txtYouWin, money, 1f);
        });
    }

    public void showBigWin(int money) {
        if (money == 0) {
            StartCoroutine("runDelay");
            return;
        }

        Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BIG_WIN, true);
        m_mask.SetActive(true);
        m_bigWin.SetActive(true);
        var tween = m_bigWin.transform.DOMove(Vector3.zero, 0.8f).SetEase(Ease.InOutBack);
        tween.OnComplete(() => {
            runMoney(m_txtBigWin, money, 2f);
        });
    }

    public void showMegaWin(int money) {
        if (money == 0) {
            StartCoroutine("runDelay");
            return;
        }

        Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_MEGA_WIN, true);
        m_mask.SetActive(true);
        m_megaWin.SetActive(true);
        var tween = m_megaWin.transform.DOMove(Vector3.zero, 0.8f).SetEase(Ease.InOutBack);
        tween.OnComplete(() => {
            runMoney(m_txtMegaWin, money, 3f);
        });
    }

    /// <summary>
    /// The count-up, and with it the call to delay that sets m_bIsCompleted, happens only when the
    /// label carries IG_NumberAnimation; without it the label just shows the final amount.
    /// </summary>
    private void runMoney(UILabel lab, int money, float time) {
        lab.gameObject.SetActive(true);
        IG_NumberAnimation mNumberAnimation =
            lab.transform.GetComponent<IG_NumberAnimation>();
        if (mNumberAnimation != null) {
            mNumberAnimation.SetTargetNumberNow(0);
            mNumberAnimation.SetRollingTime(time);
            mNumberAnimation.SetTargetNumber(money);
            mNumberAnimation.SetFinishRollingCB(delay);
        }

        lab.text = money.ToString();
    }

    private void delay() {
        StartCoroutine("runDelay");
    }

    /// <summary>
    /// Started by name, so showBigWin and showMegaWin can start it directly the same way delay
    /// does.
    /// </summary>
    private IEnumerator runDelay() {
        yield return new WaitForSeconds(2);
        m_bIsCompleted = true;
        StopCoroutine("runDelay");
    }

    /// <summary>
    /// Same as init, so it also clears m_bIsCompleted for the next win.
    /// </summary>
    public void clear() {
        init();
    }
}
