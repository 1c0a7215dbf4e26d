using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives one reel column of three rows, one step per FixedUpdate (it idles in NONE): START steps
/// through the start distances, LOOP scrolls the reel strip (faster in the bonus build-up), and a
/// stop feeds the result in from the top (bottom, middle, top), slows down with the stop distances,
/// lands, plays the end distances as a bounce and reports m_cbSpinEnd. m_vecSptReel holds the
/// sprites top first: the one above the window, then the top, middle and bottom rows.
/// </summary>
public class Pirate_ReelCrl : MonoBehaviour
{
    public enum Status
    {
        NONE,
        START,
        LOOP,
        STOPPING,
        END
    }

    public delegate void cbFunc();

    public List<UISprite> m_vecSptReel;
    /// <summary>Sprite name of each symbol id.</summary>
    public List<string> m_vecSpriteName;

    public cbFunc m_cbSpinEnd = null;
    /// <summary>Called once when the reel lands on its result, before the bounce.</summary>
    public cbFunc m_cbSpinSlowOK = null;
    /// <summary>Set by the wheel when this reel's result holds a bonus symbol worth a sound.</summary>
    [HideInInspector]
    public bool m_bBonusIconSound = false;
    [HideInInspector]
    public Status m_sStu = Status.NONE;

    List<float> m_vecSt;
    float m_fLoop;
    float m_fBonusLoop;
    List<float> m_vecStop;
    List<float> m_vecEnd;
    List<sbyte> m_vecView;

    Transform m_transform;
    Vector3 m_v3Base;
    float m_fGridHeight;
    float m_fOffset;            // how far the strip sits above its resting row; it moves down to 0 and wraps
    int m_iReelIndex;           // strip index of the symbol in the sprite above the window
    int[] m_aryShow;            // symbol id shown in each sprite
    int m_iDisIndex;
    bool m_bDoStop;
    bool m_bSlowDown;
    bool m_bBonusLoop;
    List<int> m_vecFeed = new List<int>();      // result symbols still to come in from the top

    public List<float> reelStartMovDis { set { m_vecSt = value; } }
    public float reelLoopMovDis { set { m_fLoop = value; } }
    public float reelBonusLoopMovDis { set { m_fBonusLoop = value; } }
    public List<float> reelStopMovDis { set { m_vecStop = value; } }
    public List<float> reelEndMovDis { set { m_vecEnd = value; } }

    /// <summary>The reel strip the spinning symbols are taken from.</summary>
    public List<sbyte> reelView { set { m_vecView = value; } }

    /// <summary>A stop can be asked for only while the reel loops.</summary>
    public bool canStopNow { get { return m_sStu == Status.LOOP && !m_bDoStop; } }

    void Awake()
    {
        if (m_vecSptReel.Count < 4)
        {
            Debug.LogError("請把四個symbol(上方一格與三格)依序拖進來!");
        }
        m_transform = transform;
        m_v3Base = m_transform.localPosition;
        UIGrid grid = GetComponent<UIGrid>();
        if (grid != null)
        {
            m_fGridHeight = grid.cellHeight;
        }
        else
        {
            Debug.LogError("reel上面沒有抓到UIGrid!");
        }
        m_aryShow = new int[m_vecSptReel.Count];
    }

    void FixedUpdate()
    {
        switch (m_sStu)
        {
            case Status.START:
                _moveReel(m_vecSt[m_iDisIndex]);
                m_iDisIndex++;
                if (m_iDisIndex >= m_vecSt.Count)
                {
                    m_iDisIndex = 0;
                    m_sStu = Status.LOOP;
                }
                break;
            case Status.LOOP:
                _moveReel(m_bBonusLoop ? m_fBonusLoop : m_fLoop);
                // The last result symbol has come in: slow down onto the resting row.
                if (m_bDoStop && m_vecFeed.Count == 0)
                {
                    m_bDoStop = false;
                    m_bSlowDown = true;
                    m_iDisIndex = 0;
                    m_sStu = Status.STOPPING;
                }
                break;
            case Status.STOPPING:
                _onStopping();
                break;
            case Status.END:
                _onEnd();
                break;
        }
    }

    //--------------------------------------------------------------------------------
    public void init()
    {
        m_sStu = Status.NONE;
        m_bDoStop = false;
        m_bSlowDown = false;
        m_bBonusLoop = false;
        m_bBonusIconSound = false;
        m_vecFeed.Clear();
        m_iDisIndex = 0;
        m_fOffset = 0;
        _setPos();
        for (int i = 0; i < m_vecSptReel.Count; ++i)
        {
            m_vecSptReel[i].enabled = true;
        }
    }

    public void clear()
    {
        init();
    }

    /// <summary>Shows a plate (top, middle, bottom) with the reel at rest.</summary>
    public void setInitPlate(int[] ary)
    {
        init();
        _showPlate(ary);
        // The strip goes on from a place that holds the plate's top symbol, when the strip has it.
        if (m_vecView != null && m_vecView.Count > 0)
        {
            int idx = m_vecView.IndexOf((sbyte)ary[0]);
            m_iReelIndex = (idx < 0 ? 0 : idx) - 1;
        }
        m_aryShow[0] = _symbolAt(m_iReelIndex);
        _setSprite(0);
    }

    /// <summary>Shows the final plate (top, middle, bottom) at once.</summary>
    public void ShowFinalReelFace(int[] ary)
    {
        _showPlate(ary);
    }

    /// <summary>The bomb in this row has blown: its symbol leaves the row; -1 is no bomb.</summary>
    public void ShowFinalReelFace(int row)
    {
        if (row >= 0 && row + 1 < m_vecSptReel.Count)
        {
            m_vecSptReel[row + 1].enabled = false;
        }
    }

    public void StartSpin()
    {
        if (m_sStu != Status.NONE)
        {
            return;
        }
        for (int i = 0; i < m_vecSptReel.Count; ++i)
        {
            m_vecSptReel[i].enabled = true;
        }
        m_bDoStop = false;
        m_bSlowDown = false;
        m_bBonusLoop = false;
        m_vecFeed.Clear();
        m_iDisIndex = 0;
        m_sStu = Status.START;
    }

    /// <summary>
    /// The near-miss build-up: the reel spins at the bonus loop speed with the special reel sound
    /// until its stop.
    /// </summary>
    public void BonusShowSpin()
    {
        if (m_sStu == Status.START || m_sStu == Status.LOOP)
        {
            m_bBonusLoop = true;
            Pirate_UIMgr.Instance.SndMgr.PlaySpecialReelSE();
        }
    }

    /// <summary>
    /// Stops on top, middle and bottom. A normal stop is taken once, while spinning, and lets the
    /// result scroll in; a stop right now (the stop button) lands at once from any moving state.
    /// </summary>
    public void StopSpin(int top, int mid, int bottom, bool bRightNow, bool bIntoBonus)
    {
        if (m_bBonusLoop)
        {
            m_bBonusLoop = false;
            Pirate_UIMgr.Instance.SndMgr.StopSpecialReelSE();
        }

        if (bRightNow)
        {
            if (m_sStu == Status.NONE || m_sStu == Status.END || (m_sStu == Status.STOPPING && !m_bSlowDown))
            {
                return;
            }
            // Only a stop into the bonus keeps the bonus symbol's sound.
            if (!bIntoBonus)
            {
                m_bBonusIconSound = false;
            }
            m_vecFeed.Clear();
            m_bDoStop = false;
            _showPlate(new int[] { top, mid, bottom });
            m_fOffset = 0;
            _setPos();
            _onLanded();
            return;
        }

        if ((m_sStu == Status.START || m_sStu == Status.LOOP) && !m_bDoStop)
        {
            m_vecFeed.Clear();
            m_vecFeed.Add(bottom);
            m_vecFeed.Add(mid);
            m_vecFeed.Add(top);
            // One more strip symbol comes in above the window.
            m_vecFeed.Add(-1);
            m_bDoStop = true;
        }
    }

    //--------------------------------------------------------------------------------
    void _onStopping()
    {
        if (m_bSlowDown)
        {
            // The last stop distance repeats until the reel reaches its resting row.
            float dis = m_vecStop[System.Math.Min(m_iDisIndex, m_vecStop.Count - 1)];
            m_iDisIndex++;
            m_fOffset -= dis;
            if (m_fOffset <= 0)
            {
                m_fOffset = 0;
                _setPos();
                _onLanded();
                return;
            }
            _setPos();
        }
        else
        {
            // The bounce: end distances around the resting row.
            m_fOffset -= m_vecEnd[m_iDisIndex];
            m_iDisIndex++;
            if (m_iDisIndex >= m_vecEnd.Count)
            {
                m_fOffset = 0;
                m_sStu = Status.END;
            }
            _setPos();
        }
    }

    void _onLanded()
    {
        m_bSlowDown = false;
        m_iDisIndex = 0;
        m_sStu = (m_vecEnd != null && m_vecEnd.Count > 0) ? Status.STOPPING : Status.END;
        if (m_bBonusIconSound)
        {
            m_bBonusIconSound = false;
            Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_SPECIAL_SYMBOL_STOP);
        }
        if (m_cbSpinSlowOK != null)
        {
            m_cbSpinSlowOK();
        }
    }

    void _onEnd()
    {
        m_sStu = Status.NONE;
        m_fOffset = 0;
        _setPos();
        if (m_cbSpinEnd != null)
        {
            m_cbSpinEnd();
        }
    }

    /// <summary>
    /// Moves the strip down; each time it passes a whole row, every symbol moves one sprite down
    /// and a new one comes in above the window: a result symbol while a stop is fed, else the
    /// strip's next symbol.
    /// </summary>
    void _moveReel(float dis)
    {
        m_fOffset -= dis;
        while (m_fGridHeight > 0 && m_fOffset < 0)
        {
            m_fOffset += m_fGridHeight;
            for (int i = m_aryShow.Length - 1; i > 0; --i)
            {
                m_aryShow[i] = m_aryShow[i - 1];
            }
            m_iReelIndex--;
            int next = _symbolAt(m_iReelIndex);
            if (m_bDoStop && m_vecFeed.Count > 0)
            {
                if (m_vecFeed[0] >= 0)
                {
                    next = m_vecFeed[0];
                }
                m_vecFeed.RemoveAt(0);
                // The result is in place once the last feed comes in: it slides onto the rows.
                if (m_vecFeed.Count == 0)
                {
                    m_fOffset = System.Math.Max(0, System.Math.Min(m_fOffset, m_fGridHeight * 0.5f));
                }
            }
            m_aryShow[0] = next;
            for (int i = 0; i < m_aryShow.Length; ++i)
            {
                _setSprite(i);
            }
            if (m_bDoStop && m_vecFeed.Count == 0)
            {
                break;
            }
        }
        _setPos();
    }

    int _symbolAt(int index)
    {
        if (m_vecView == null || m_vecView.Count == 0)
        {
            return Random.Range(0, m_vecSpriteName.Count);
        }
        int n = m_vecView.Count;
        return m_vecView[((index % n) + n) % n];
    }

    void _showPlate(int[] ary)
    {
        for (int i = 0; i < ary.Length && i + 1 < m_vecSptReel.Count; ++i)
        {
            m_aryShow[i + 1] = ary[i];
            m_vecSptReel[i + 1].enabled = true;
            _setSprite(i + 1);
        }
    }

    void _setSprite(int i)
    {
        int symbol = m_aryShow[i];
        if (symbol >= 0 && symbol < m_vecSpriteName.Count)
        {
            m_vecSptReel[i].spriteName = m_vecSpriteName[symbol];
        }
    }

    void _setPos()
    {
        if (m_transform == null)
        {
            return;
        }
        m_transform.localPosition = new Vector3(m_v3Base.x, m_v3Base.y + m_fOffset, m_v3Base.z);
    }
}
