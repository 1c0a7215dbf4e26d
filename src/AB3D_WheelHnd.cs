/*
 * Drives a row of AB3D_ReelCtrl reels as one wheel. Start hands every reel the shared distance
 * lists and then disables this component. show and fadeOut toggle the wheel root and run its alpha
 * tweens. StartSpin fades the wheel in if it is hidden and starts every reel once the fade time
 * has passed. StopSpin runs a coroutine that stops the reels one by one, m_fPreReelDelay seconds
 * apart; only the last reel's end callback is hooked, so m_callback runs when that reel finishes.
 * init and clear put the reels back at rest, halt a pending stop coroutine and hide the wheel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AB3D_WheelHnd : MonoBehaviour
{
    public delegate void cbFunc();

    /// <summary>
    /// Used both as the tween duration and as the wait before spinning after a fade-in.
    /// </summary>
    private const float DEF_SHOW_REEL_TIME = 0.3f;

    public System.Collections.Generic.List<AB3D_ReelCtrl> m_vecReelCtrl;
    public GameObject m_goWheelAll;

    public System.Collections.Generic.List<TweenAlpha> m_vecTwAlpha;

    public System.Collections.Generic.List<float> m_vecStDis;    //start時每次移動的dis
    public float m_fLoopDis;                                    //loop中每次移動的dis
    public System.Collections.Generic.List<float> m_vecStopDis;//停住時最後要校正格子位置的一次區域格子區動
    public System.Collections.Generic.List<float> m_vecEndDis;  //震動

    public float m_fPreReelDelay = 1.0f;

    private IEnumerator m_delay;

    //---------------------------
    public cbFunc m_callback = null;
    public cbFunc m_cbFrameEfftOK = null;

    void Awake()
    {
        if(m_vecReelCtrl.Count == 0)
        {
            Debug.LogError("請把Mk3D_ReelCtrl依序拖進陣列中!");
        }

        if(m_goWheelAll == null)
        {
            Debug.LogError("請把包函整個轉輪的GameObject拖進來");
        }

        if(m_vecStDis.Count == 0)
        {
            Debug.LogError("請設定轉輪開始時每次更新的移動間隔距離");
        }

        if(m_fLoopDis == 0.0f)
        {
            Debug.LogError("請設定Loop時每次更新的移動間隔距離");
        }

        if(m_vecStopDis.Count == 0)
        {
            Debug.LogError("請設定要結束時每次更新的移動間隔距離(減速往下移一格)");
        }

        if (m_vecEndDis.Count == 0)
        {
            Debug.LogError("請設定結束時每次更新的移動間隔距離(上下震動)");
        }

        if (m_vecTwAlpha.Count == 0)
        {
            Debug.LogError("請把轉輪顯示相關的每個panel上的TweenAlpha拖進來");
        }
        else
        {
            // Every panel tween is set to a one-shot 0.3 s fade from 0 to 1 and disabled until
            // show or fadeOut enables it.
            int n = m_vecTwAlpha.Count;
            for (int i = 0; i < n; ++i)
            {
                TweenAlpha tweenalpha = m_vecTwAlpha[i];

                tweenalpha.enabled = false;
                tweenalpha.duration = DEF_SHOW_REEL_TIME;
                tweenalpha.from = 0.0f;
                tweenalpha.to = 1.0f;
                tweenalpha.style = UITweener.Style.Once;
            }
        }
    }

    void Start()
    {
        int n = m_vecReelCtrl.Count;
        for (int i = 0; i < n; ++i )
        {
            // Every reel receives references to the same lists rather than copies, so all reels
            // step by identical distances.
            m_vecReelCtrl[i].reelStartMovDis = m_vecStDis;
            m_vecReelCtrl[i].reelLoopMovDis = m_fLoopDis;
            m_vecReelCtrl[i].reelStopMovDis = m_vecStopDis;
            m_vecReelCtrl[i].reelEndMovDis = m_vecEndDis;
        }

        this.enabled = false;
    }

    //-------------------------------------------------------------------
    public void init()
    {
        int n = m_vecReelCtrl.Count;
        for(int i = 0; i < n; ++i)
        {
            m_vecReelCtrl[i].init();
        }

        n = m_vecTwAlpha.Count;
        for(int i = 0; i < n; ++i)
        {
            TweenAlpha m_twa = m_vecTwAlpha[i];
            m_twa.enabled = false;
        }

        // Only the stop coroutine is tracked; halting it leaves reels that already received
        // StopSpin to finish on their own.
        if (m_delay != null)
        {
            StopCoroutine(m_delay);
        }

        m_goWheelAll.SetActive(false);
    }

    public void clear()
    {
        int n = m_vecReelCtrl.Count;
        for (int i = 0; i < n; ++i)
        {
            m_vecReelCtrl[i].clear();
        }

        n = m_vecTwAlpha.Count;
        for (int i = 0; i < n; ++i)
        {
            TweenAlpha m_twa = m_vecTwAlpha[i];
            m_twa.enabled = false;
        }

        if(m_delay != null)
        {
            StopCoroutine(m_delay);
        }

        m_goWheelAll.SetActive(false);
    }


    //---------------------------
    public void show()
    {
        m_goWheelAll.SetActive(true);

        int n = m_vecTwAlpha.Count;
        for (int i = 0; i < n; ++i)
        {
            TweenAlpha m_twa = m_vecTwAlpha[i];
            m_twa.from = 0.0f;
            // Setting the value and rewinding makes the panels fully transparent at once instead
            // of fading from the tween's last value.
            m_twa.value = 0.0f;
            m_twa.ResetToBeginning();
            m_twa.to = 1.0f;
            m_twa.enabled = true;
        }
    }

    public void fadeOut()
    {
        if(!m_goWheelAll.activeInHierarchy)
        {
            return;
        }

        m_goWheelAll.SetActive(false);

        int n = m_vecTwAlpha.Count;
        for (int i = 0; i < n; ++i)
        { 
            TweenAlpha m_twa = m_vecTwAlpha[i];
            m_twa.from = 1.0f;
            m_twa.value = 1.0f;
            m_twa.ResetToBeginning();
            m_twa.to = 0.0f;
            m_twa.enabled = true;
        }
    }

    //----------------------------
    public void StartSpin()
    {
        bool bShowFirst = false;
        if(!m_goWheelAll.activeInHierarchy)
        {
            bShowFirst = true;
            show();
        }

        // When the wheel was hidden, the reels start after 0.3 s, once the fade-in has run;
        // otherwise they start at once.
        StartCoroutine(_spinReel((bShowFirst) ? DEF_SHOW_REEL_TIME :0.0f));
    }

    public void StopSpin(System.Collections.Generic.List<sbyte> vecEndIndex, cbFunc callback = null)
    {
        // Overwrites any callback from an earlier stop that has not yet fired.
        m_callback = callback;
        m_delay = _stopReel(vecEndIndex);
        
        StartCoroutine(m_delay);
    }

    //------------
    public IEnumerator StopSpin(float delaytime, System.Collections.Generic.List<sbyte> vecEndIndex, cbFunc callback = null)
    {
		// This overload does nothing unless the caller runs it with StartCoroutine. After
		// delaytime it behaves like the other StopSpin.
		DebugConsole.LogWarning("WheelHnd StopSpin: wait");
        yield return new WaitForSeconds(delaytime);
		DebugConsole.LogWarning("WheelHnd StopSpin: stop");
		
        m_callback = callback;
        m_delay = _stopReel(vecEndIndex);
        StartCoroutine(m_delay);
    }

    //--------------------------
    IEnumerator _spinReel(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        int n = m_vecReelCtrl.Count;
        for (int i = 0; i < n; ++i)
        {
            m_vecReelCtrl[i].StartSpin();
        }
    }

    IEnumerator _stopReel(System.Collections.Generic.List<sbyte> vecEndIndex)
    {
        int n = m_vecReelCtrl.Count;
        // Only the last reel gets the end hook, so the callback follows that reel, not the earlier
        // ones.
        m_vecReelCtrl[n - 1].m_cbSpinEnd = _onWheelSpinEnd;

        for (int i = 0; i < n; ++i)
        {
            // vecEndIndex needs at least one entry per reel. A reel that is not looping ignores
            // its StopSpin.
            m_vecReelCtrl[i].StopSpin(vecEndIndex[i]);
            // With three reels and a 1.0 s delay, stops are requested at 0, 1 and 2 s.
            yield return new WaitForSeconds(m_fPreReelDelay);
        }
    }

    void _onWheelSpinEnd()
    {
        // The hook is removed before the callback runs, so this reel cannot fire it again until
        // the next stop sets it.
        m_vecReelCtrl[m_vecReelCtrl.Count - 1].m_cbSpinEnd = null;
        if (m_callback != null)
        {
            m_callback();
        }
    }
}
