/*
 * Shows one of three win banners over a background and black panel, then counts a number display
 * from zero up to the win amount. Each show method restarts its own pair of tweens, stores the
 * amount and sets the shown flag before onWordDownOK starts the count. clear hides everything and
 * resets that state.
 */
using lannelio;
using UnityEngine;

public class Africa_YouWinHnd : MonoBehaviour
{
    public GameObject m_GoYouWin;
    public GameObject m_GoBigWin;
    public GameObject m_GoMegaWin;
    public GameObject m_GoShowWinBG;
    public GameObject RL_BlackPanel;
    public IG_NumberAnimation m_numAniWin;
    /// <summary>
    /// Needs at least six entries: indices 0-1 serve showYouWin, 2-3 serve showBigWin and 4-5 serve
    /// showMegaWin.
    /// </summary>
    public TweenScale[] tweenscale;
    int m_iWin = 0;
    bool m_bShow = false;
    public float m_iRollingTime = 2.0f;

    public bool isShow
    {  get { return m_bShow; } 
    }

    void Awake()
    {
        m_numAniWin.SetRollingTime(m_iRollingTime);

        if (tweenscale.Length == 0)
        {
            Debug.Log("請先設定tweenscale");
        }
    }

    void Start()
    {
        this.enabled = false;
    }

    void Update()
    {
    }
    public void showYouWin(int winNum)
    {
        // Resetting before PlayForward makes the tween replay from its start on repeated wins.
        tweenscale[0].ResetToBeginning();
        tweenscale[1].ResetToBeginning();

        tweenscale[0].PlayForward();
        tweenscale[1].PlayForward();

        m_GoYouWin.SetActive(true);
        m_GoShowWinBG.SetActive(true);
        RL_BlackPanel.SetActive(true);
        m_iWin = winNum;
        m_bShow = true;

        // m_iWin must be set before this call, since onWordDownOK reads it as the counter target.
        onWordDownOK();
    }

    public void showBigWin(int winNum)
    {
        tweenscale[2].ResetToBeginning();
        tweenscale[3].ResetToBeginning();

        tweenscale[2].PlayForward();
        tweenscale[3].PlayForward();

        m_GoBigWin.SetActive(true);
        m_GoShowWinBG.SetActive(true);
        RL_BlackPanel.SetActive(true);
        m_iWin = winNum;
        m_bShow = true;

        onWordDownOK();
    }

    public void showMegaWin(int winNum)
    {
        tweenscale[4].ResetToBeginning();
        tweenscale[5].ResetToBeginning();

        tweenscale[4].PlayForward();
        tweenscale[5].PlayForward();

        m_GoMegaWin.SetActive(true);
        m_GoShowWinBG.SetActive(true);
        RL_BlackPanel.SetActive(true);
        m_iWin = winNum;
        m_bShow = true;

        onWordDownOK();
    }

    public void clear()
    {
        RL_BlackPanel.SetActive(false);
        m_GoShowWinBG.SetActive(false);
        m_GoYouWin.SetActive(false);
        m_GoBigWin.SetActive(false);
        m_GoMegaWin.SetActive(false);
        ((Component)m_numAniWin).gameObject.SetActive(false);
        m_iWin = 0;
        m_bShow = false;
    }
    public void onWordDownOK()
    {
        Debug.LogWarning("----- onWordDownOK -----");

        // Setting the display to zero first makes SetTargetNumber roll up from 0, so a win of 500
        // counts from 0 to 500 over the rolling time set in Awake.
        m_numAniWin.SetTargetNumberNow(0);
        m_numAniWin.SetTargetNumber(m_iWin);
        ((Component)m_numAniWin).gameObject.SetActive(true);

    }
}
