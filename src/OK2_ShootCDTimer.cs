/*
 * Counts down whole seconds from wall-clock ticks, checked each fixed step while the component is
 * enabled. The label appears once the count drops below 10; at 3 to 0 it rescales and plays a
 * sound. One second after 0, the callback runs and the timer stops. Enabling and disabling the
 * component starts and halts the checks.
 */
using UnityEngine;

public class OK2_ShootCDTimer : MonoBehaviour
{
    public UILabel     m_txtCD;
    public TweenScale   m_twScale;

    private string      DEF_PREFIX          = "l ";
    private long        m_lBefTime;
    private int         m_iCDTime;          // CD 倒數秒數
    private long        m_lPauseTimeOffset; // 暫停時，時間的差額
    private bool        m_isCDing           = false;
    private cbFunc      m_cb;
    public  bool        isCDing
    {
        get { return m_isCDing; }
    }


    void Awake()
    {
        if (m_txtCD == null)
        {
            Debug.LogError("m_txtCD is null");
        }
        if (m_twScale == null)
        {
            Debug.LogError("m_twScale is null");
        }

        m_twScale.enabled       = false;
        m_txtCD.gameObject.SetActive (false);
        m_isCDing      = false;
    }
    
    void Start()
    {
        enabled                 = false;
    }

    void FixedUpdate()
    {
        _chkCD();
    }

    public void clear()
    {
        enabled = false;

        if (m_txtCD.gameObject.activeInHierarchy)
        {
            m_txtCD.gameObject.SetActive(false);
        }

        m_isCDing               = false;
    }

    // cdTime : cd 秒數
    // cb : 當時間到，要做的動作
    public void StartCD(int cdTime = 20, cbFunc cb = null)
    {
        if (m_isCDing)
            return;

        m_isCDing = true;
        m_cb        = cb;
        m_lBefTime  = System.DateTime.Now.Ticks;
        m_iCDTime   = cdTime;
        enabled     = true;
    }

    // 暫停 CD
    public void PauseCD()
    {
        if (!m_isCDing)
            return;
        enabled     = false;

        long curTime    = System.DateTime.Now.Ticks;
        // Ticks are 100 ns each. If 300,000 ticks had passed, the offset is 700,000, and
        // ContinueCD backdates m_lBefTime by that amount.
        m_lPauseTimeOffset  = 1000000L - (curTime - m_lBefTime);
    }

    // 繼續 CD
    public void ContinueCD()
    {
        if (!m_isCDing)
            return;

        m_lBefTime      = System.DateTime.Now.Ticks - m_lPauseTimeOffset;
        enabled         = true;
    }

    // 停止 CD
    public void StopCD()
    {
        clear();
    }

    void _chkCD()
    {
        long curTime = System.DateTime.Now.Ticks;
        // Multiplying ticks by 1e-07 gives seconds. m_lBefTime then resets to now, so each step
        // waits a full second from the step that fired.
        if ((curTime - m_lBefTime) * 1e-07 >= 1)
        {
            m_lBefTime      = curTime;
            --m_iCDTime;
            if (m_iCDTime < 10)
            {
                m_txtCD.text    = DEF_PREFIX + m_iCDTime;

                if (!m_txtCD.gameObject.activeInHierarchy)
                {
                    m_txtCD.gameObject.SetActive(true);
                }

                // The label shows -1 briefly; StopCD then hides it right after the callback.
                if (m_iCDTime < 0)
                {
                    // 時間到時作的事
                    if (m_cb != null)
                    {
                        m_cb();
                    }
                    StopCD();
                }
                else if (m_iCDTime <= 3)
                {
                    m_twScale.ResetToBeginning();
                    m_twScale.enabled = true;
                    if (m_iCDTime > 0)
                    {
                        OK2_GlobalResource.Instance.SndMgr.Play(OK2_GlobalResource.Instance.SndMgr.SE_CD321, false, -1, -1, 0, false);
                    }
                    else
                    {
                        OK2_GlobalResource.Instance.SndMgr.Play(OK2_GlobalResource.Instance.SndMgr.SE_CD0, false, -1, -1, 0, false);
                    }
                }
            }
        }
    }

    public delegate void cbFunc();
}
