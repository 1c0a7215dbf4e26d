using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lannelio;

/// <summary>
/// Controls a row of treasure symbol handlers. Awake checks the inspector references and gives each
/// handler its list position as m_index. init and clear reset every symbol, the count label to "3"
/// and the countdown. setSymbolReady and setScoresMap start coroutines that update the symbols one
/// by one in list order, waiting an interval between them, and then call the callback.
/// showScoreEfft replays a position tween that starts at a given point.
/// </summary>
public class S4R_TreasureMgr : MonoBehaviour
{
    private readonly float DEF_SYMBOL_SHOW_INTERVAL = 0.2f;

    public List<S4R_UISymbolHnd> m_vecSymbolHnd;
    public TweenPosition        m_twPosEfft;
    public UILabel              m_txtSelectCount;
    public S4R_CountDownHnd     m_CDHnd;

    private void Awake()
    {
        if (m_vecSymbolHnd.Count == 0)
            Debug.LogError("m_vecSymbolHnd 沒設定");
        if (null == m_twPosEfft)
            Debug.LogError("m_twPosEfft is null");
        if (null == m_txtSelectCount)
            Debug.LogError("m_txtSelectCount is null");
        if (null == m_CDHnd)
            Debug.LogError("m_CDHnd is null");
        m_twPosEfft.enabled = false;
        m_twPosEfft.gameObject.SetActive(false);
        for (int i = 0, len = m_vecSymbolHnd.Count; i < len; ++i)
            m_vecSymbolHnd[i].m_index = i;
    }
    private void Start()
    {
        // The behaviour is switched off after Start. The work is done by calls from outside and by
        // coroutines.
        enabled = false;
    }
    public void init()
    {
        for (int i = 0, len = m_vecSymbolHnd.Count; i < len; ++i)
            m_vecSymbolHnd[i].init();

        m_twPosEfft.gameObject.SetActive(false);
        m_txtSelectCount.text = "3";
        m_CDHnd.init();
    }
    public void clear()
    {
        for (int i = 0, len = m_vecSymbolHnd.Count; i < len; ++i)
            m_vecSymbolHnd[i].clear();

        m_twPosEfft.gameObject.SetActive(false);
        m_txtSelectCount.text = "3";
        m_CDHnd.clear();
    }

    public void setSymbolReady(int jpLevel, bool bRightNow, S4RCbFunc cb)
    {
        // With bRightNow every wait is 0. Otherwise 0.2 s passes between symbols, so 5 symbols
        // take about 1 s before the callback runs.
        float interval = bRightNow ? 0 : DEF_SYMBOL_SHOW_INTERVAL;
        StartCoroutine(_setSymbolReady(jpLevel, interval, cb));
    }
    public void setSymbolBtnStatus(S4R_UISymbolHnd.Status stu)
    {
        for (int i = 0, len = m_vecSymbolHnd.Count; i < len; ++i)
            m_vecSymbolHnd[i].setStatus(stu);
    }
    public void showScoreEfft(Vector3 fromPos, EventDelegate cb)
    {
        // The tween is disabled, given its from value and current value, and reset before it is
        // enabled. This makes it start at fromPos, not where the last run ended. SetOnFinished
        // sets cb as the tween's finish callback.
        m_twPosEfft.enabled = false;
        m_twPosEfft.from = fromPos;
        m_twPosEfft.value = fromPos;
        m_twPosEfft.ResetToBeginning();
        m_twPosEfft.SetOnFinished(cb);
        m_twPosEfft.enabled = true;
        m_twPosEfft.gameObject.SetActive(true);
    }
    public void setScoresMap(List<int> vecMap, bool bRightNow, S4RCbFunc cb)
    {
        float interval = bRightNow ? 0 : DEF_SYMBOL_SHOW_INTERVAL;
        StartCoroutine(_setSymbolMap(vecMap, interval, cb));
    }

    IEnumerator _setSymbolReady(int jpLevel, float waitTime, S4RCbFunc cb)
    {
        for (int i = 0, len = m_vecSymbolHnd.Count; i < len; ++i)
        {
            m_vecSymbolHnd[i].setReady(jpLevel);
            yield return new WaitForSeconds(waitTime);
        }
        if (null != cb)
            cb();
    }
    IEnumerator _setSymbolMap(List<int> vecMap, float waitTime, S4RCbFunc cb)
    {
        // vecMap is read by handler index, so it needs at least as many entries as m_vecSymbolHnd.
        for (int i = 0, len = m_vecSymbolHnd.Count; i < len; ++i)
        {
            // A wait time of 0 marks the results as click results. They go to OPENED with white
            // text, not SHOW_RESULT with the grey background.
            m_vecSymbolHnd[i].showResult(vecMap[i], waitTime == 0);
            yield return new WaitForSeconds(waitTime);
        }
        if (null != cb)
            cb();
    }
}
