/*
 * Shows a result picture named after the ball number and fades its background in and out with one
 * shared NGUI TweenAlpha. setResultView picks the picture and records the number, fadeIn returns
 * that number, and fadeOut sets it to -1.
 */
using UnityEngine;

public class RL_ResultViewHnd : MonoBehaviour
{
    public UISprite m_sptBg;
    public UISprite m_sptView;
    private TweenAlpha m_twAlpha;
    private int m_iNowBallNum;

    private readonly string DEF_NAME_PREFIX = "resultView_";
	private readonly float DEF_FADE_TIME = 0.2f;

    void Awake()
    {
        if (m_sptBg == null)
        {
            Debug.LogError("UISprite m_sptBg is null");
        }
        if (m_sptView == null)
        {
            Debug.LogError("UISprite m_sptView is null");
        }

        // Reuses a TweenAlpha already on the background or adds one, then sets it to play once
        // over DEF_FADE_TIME and keeps it idle until a fade starts.
        m_twAlpha = m_sptBg.GetComponent<TweenAlpha>();
        if (m_twAlpha == null)
        {
            m_twAlpha = m_sptBg.gameObject.AddComponent<TweenAlpha>();
        }
        m_twAlpha.enabled = false;
        m_twAlpha.duration = DEF_FADE_TIME;
        m_twAlpha.style = UITweener.Style.Once;
        m_twAlpha.eventReceiver = m_sptBg.gameObject;
        m_twAlpha.enabled = false;

        m_sptBg.alpha = 0;
    }

    void Start()
    {
        this.enabled = false;
    }

    public void init()
    {
        m_sptBg.alpha = 0;
    }

    public void clear()
    {
        if (m_twAlpha.enabled)
        {
            m_twAlpha.enabled = false;
            m_twAlpha.ResetToBeginning();
        }
        init();
    }

    public int fadeIn(EventDelegate callback = null)
    {
        // from and value are set before ResetToBeginning so the replay starts from the new value;
        // clearing onFinished stops callbacks from an earlier fade from firing again.
        m_twAlpha.from = 0f;
        m_twAlpha.value = 0f;
        m_twAlpha.ResetToBeginning();
        m_twAlpha.to = 1f;
        m_twAlpha.onFinished.Clear();
        if (callback != null)
        {
            m_twAlpha.onFinished.Add(callback);
        }
        m_twAlpha.enabled = true;

        return m_iNowBallNum;
    }

    public void fadeOut(EventDelegate callback = null)
    {
        m_twAlpha.from = 1f;
        m_twAlpha.value = 1f;
        m_twAlpha.ResetToBeginning();
        m_twAlpha.to = 0f;
        m_twAlpha.onFinished.Clear();
        if (callback != null)
        {
            m_twAlpha.onFinished.Add(callback);
        }
        m_twAlpha.enabled = true;

        m_iNowBallNum = -1;
    }

    public void setResultView(int ballNum)
    {
        m_iNowBallNum = ballNum;
        // For example, ball 17 selects the sprite "resultView_17".
        m_sptView.spriteName = DEF_NAME_PREFIX + ballNum;
    }
}
