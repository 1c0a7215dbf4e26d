/*
 * Plays the win announcement: a mask and a you-win or big-win panel scale up, the amount rolls up
 * on its label, and two seconds later m_bIsCompleted turns true. A zero amount skips the display
 * and only waits the two seconds. init hides everything, shrinks both panels to zero scale and
 * resets the flag, and clear repeats it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class RL_RewardMgr : MonoBehaviour
{
    public GameObject m_mask;
    public GameObject m_youWin;
    public GameObject m_bigWin;
    public UILabel m_txtYouWin;
    public UILabel m_txtBigWin;

    [HideInInspector]
    public bool m_bIsCompleted;

    public void init()
    {
        m_txtYouWin.text = "0";
        m_txtBigWin.text = "0";
        this.m_youWin.SetActive(false);
        this.m_bigWin.SetActive(false);
        this.m_mask.SetActive(false);

        this.m_youWin.transform.localScale = Vector3.zero;
        this.m_bigWin.transform.localScale = Vector3.zero;

        m_bIsCompleted = false;
    }

    void Awake()
    {
        if (m_mask == null)
        {
            Debug.LogError("m_mask = null");
        }
        if (m_youWin == null)
        {
            Debug.LogError("m_youWin = null");
        }
        if (m_bigWin == null)
        {
            Debug.LogError("m_bigWin = null");
        }
        if (m_txtYouWin == null)
        {
            Debug.LogError("m_txtYouWin = null");
        }
        if (m_txtBigWin == null)
        {
            Debug.LogError("m_txtBigWin = null");
        }
        init();
    }

    void Start()
    {
    }

    public void showYouWin(int money)
    {
        if (money == 0) {
            delay();
            return;
        }
        m_mask.SetActive(true);
        m_youWin.SetActive(true);

        // Grows from the zero scale set by init to full size in 0.6 s; the amount starts rolling
        // once the panel reaches full size.
        Tween tween = m_youWin.transform.DOScale(new Vector3(1f, 1f, 1f), 0.6f);
        tween.SetEase(Ease.InOutBack);

        tween.OnComplete(delegate {
            runMoney(m_txtYouWin, money, 1f);
        });
    }

    public void showBigWin(int money)
    {
        if (money == 0) {
            StartCoroutine("runDelay");
            return;
        }
        m_mask.SetActive(true);
        m_bigWin.SetActive(true);

        Tween tween = m_bigWin.transform.DOScale(new Vector3(1f, 1f, 1f), 0.6f);
        tween.SetEase(Ease.InOutBack);

        tween.OnComplete(delegate {
            runMoney(m_txtBigWin, money, 2f);
        });
    }

    /// <summary>
    /// When the label has an IG_NumberAnimation, the number rolls from 0 to money over time
    /// seconds, and the two-second wait starts when rolling ends. Without one, only the text is
    /// set, and nothing in this method starts the wait.
    /// </summary>
    private void runMoney(UILabel lab, int money, float time) {
        IG_NumberAnimation numAni = lab.transform.GetComponent<IG_NumberAnimation>();
        if (numAni != null)
        {
            numAni.SetTargetNumberNow(0);
            numAni.SetRollingTime(time);
            numAni.SetTargetNumber(money);
            numAni.SetFinishRollingCB(new FinishRollingCB(delay));
        }
        lab.text = money.ToString();
    }

    private void delay() {
        StartCoroutine("runDelay");
    }

    /// <summary>
    /// Waits two seconds, then reports completion through m_bIsCompleted.
    /// </summary>
    private IEnumerator runDelay() {
        yield return new WaitForSeconds(2f);
        this.m_bIsCompleted = true;
        StopCoroutine("runDelay");
    }

    public void clear() {
        init();
    }

}
