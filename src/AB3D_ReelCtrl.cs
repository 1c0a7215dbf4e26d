/*
 * Animates one vertical slot reel of a few UISprite cells by moving the reel's transform down in
 * small steps. Each time the reel passes a grid cell it shifts an index into a random 100-symbol
 * strip and renames the sprites. Update ticks a Status state machine at most every 0.03 s of
 * wall-clock time: START walks the start distance list, LOOP moves by the loop distance until a
 * stop is armed, STOPPING walks the stop list and then the end list, and END disables the
 * component and fires m_cbSpinEnd. The owner must set the distance lists through the write-only
 * properties before StartSpin. StopSpin writes the requested symbol into the rows with differing
 * random neighbours around it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AB3D_ReelCtrl : MonoBehaviour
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
    public System.Collections.Generic.List<UISprite> m_vecSptReel;
    public System.Collections.Generic.List<string> m_vecSpriteName; //順序需要由"薄到厚"!!!

    private System.Collections.Generic.List<float> m_vecSt;
    private float m_fLoop;
    private System.Collections.Generic.List<float> m_vecStop;
    private System.Collections.Generic.List<float> m_vecEnd;
    /// <summary>
    /// Minimum wall-clock seconds between two animation steps.
    /// </summary>
    private float m_fTime = 0.03f;

    /// <summary>
    /// Strip of symbol indexes 0 to 3 built once in Awake; the visible rows are read from it
    /// starting at m_iReelIndex and wrap around its end.
    /// </summary>
    private System.Collections.Generic.List<int> m_vecView;
    private float m_fX;
    private float m_fGridHight;
    private Vector3 m_v3;
    private Transform m_transform;
    private long m_lBefTime;
    private int m_iReelIndex;       //目前SpriteName中第一格是應該要顯示什麼Sprite的中index
    private bool m_bDoStop;
    private bool m_bSlowDown;
    /// <summary>
    /// Both neighbour symbols start at -1 after StopSpin, and the reel leaves LOOP only once both
    /// are above 0. A neighbour drawn as 0 is therefore drawn again at the next cell crossing.
    /// </summary>
    private int m_iChgPreSymbol;
    /// <summary>
    /// The requested stop symbol. After the stop it is carried into the next spin, and 0 is read as
    /// "no stored result".
    /// </summary>
    private int m_iEndIndex;
    private int m_iChgNextSymbol;
    private int m_iDisIndex;

    //--------------------------------------------------------------------------------
    public cbFunc m_cbSpinEnd = null;
    [HideInInspector]
    public Status m_sStu = Status.NONE;

    public System.Collections.Generic.List<float> reelStartMovDis
    {
        set
        {
            m_vecSt = value;
        }
    }

    public float reelLoopMovDis
    {
        set
        {
            m_fLoop = value;
        }
    }

    public System.Collections.Generic.List<float> reelStopMovDis
    {
        set
        {
            m_vecStop = value;
        }
    }

    public System.Collections.Generic.List<float> reelEndMovDis
    {
        set
        {
            m_vecEnd = value;
        }
    }

    void Awake()
    {
        // Needs at least three cells, since _setReelName reads vecSym[3] when choosing the second
        // neighbour.
        if (m_vecSptReel.Count == 0)
        {
            Debug.LogError("請把三個輪子(單格)拖進來!");
        }

        m_transform = this.transform;
        m_fX = m_transform.localPosition.x;

        UIGrid grid = this.transform.GetComponent<UIGrid>();
        if (grid != null)
        {
            m_fGridHight = grid.cellHeight;
        }
        else
        {
            Debug.LogError("reel上面沒有抓到UIGrid!");
        }

        m_v3 = new Vector3();

        //init m_vecView
        m_vecView = new System.Collections.Generic.List<int>();
        int maxWheel = 100;
        // Each entry differs from the one before it, and the last entry also differs from the
        // first, so wrapping past the end never shows two equal symbols in a row. For example,
        // with entry 98 = 2 and entry 0 = 1, entry 99 is redrawn until it is 0 or 3.
        for (int i = 0; i < maxWheel; ++i)
        {
            int n;
            do
            {
                n = UnityEngine.Random.Range(0, 4);
            } while ((i != 0 && n == m_vecView[i - 1])  //排除與前一個號碼相同者
                   || (i == (maxWheel) -1 && n == m_vecView[0])); //排除轉輪第一個號碼與最後號碼相同者

            m_vecView.Add(n);
        }

        m_iEndIndex = 0;

        _setReelName();
    }

    void Start()
    {
        // Kept disabled so Update does nothing until StartSpin enables it.
        enabled = false;
    }

    void Update()
    {
        long now = System.DateTime.Now.Ticks;
        // DateTime ticks are 100 ns, so multiplying by 1e-7 gives seconds. Frames arriving within
        // 0.03 s of the last accepted step are skipped, which caps the steps at about 33 per
        // second whatever the frame rate.
        Double deltaTime = (now - m_lBefTime) * 0.0000001;
        if(deltaTime < m_fTime)
        {
            return;
        }

        m_lBefTime = now;

        switch (m_sStu)
        {
            case Status.START:
                _onStart();
                break;
            case Status.LOOP:
                _onLoop();
                break;
            case Status.STOPPING:
                _onStopping();
                break;
            case Status.END:
                _onEnd();
                break;
        }
    }

    //----------------------------------------------------------------------------------------
    public void init()
    {
        // Parks the reel one grid cell up with x unchanged. It does not move m_iReelIndex, so the
        // symbols shown stay as they were.
        m_v3.x = m_fX;
        m_v3.y = m_fGridHight;
        m_v3.z = 0.0f;
        m_transform.localPosition = m_v3;
       
        m_bDoStop = false;

        m_iDisIndex = 0;

        m_sStu = Status.NONE;
    }

    public void clear()
    {
        init();
    }

    void _onStart()
    {
        _moveReel(m_vecSt[m_iDisIndex]);
        m_iDisIndex++;
        if(m_iDisIndex >= m_vecSt.Count)
        {
            m_iDisIndex = 0;
            m_sStu = Status.LOOP;
        }
    }

    void _onLoop()
    {
        // The exact float comparison holds because _moveReel snaps y to m_fGridHight when it
        // places the second neighbour. Both neighbour symbols must already be above 0.
        if(m_bDoStop && m_transform.localPosition.y == m_fGridHight && m_iChgPreSymbol > 0 && m_iChgNextSymbol > 0)
        {
            m_bDoStop = false;
            m_bSlowDown = true;
            m_sStu = Status.STOPPING;
        }
        else
        {
            _moveReel(m_fLoop);
        }
       
    }

    void _onStopping()
    {
        // Moves by the stop list while slowing down, then by the end list.
        _moveReel((m_bSlowDown) ? m_vecStop[m_iDisIndex]: m_vecEnd[m_iDisIndex]);
        m_iDisIndex++;

        int n = m_vecStop.Count;
        if (m_bSlowDown && m_iDisIndex >= n)
        {
            // The last stop distance is repeated until y reaches 0, where _moveReel clamps it.
            // Only then does the reel switch to the end list from its start.
            if (m_transform.localPosition.y > 0)
            {
                //最後一格了，確定移動位置
                m_iDisIndex = n - 1;
            }
            else
            {
                m_bSlowDown = false;
                m_iDisIndex = 0;
            }
        }

        if (!m_bSlowDown && m_iDisIndex >= m_vecEnd.Count)
        {
            m_iDisIndex = 0;
            m_sStu = Status.END;
        }
    }

    void _onEnd()
    {
        // Status goes back to NONE before the callback runs, so the callback can start a new spin.
        enabled = false;
        m_sStu = Status.NONE;
        if (m_cbSpinEnd != null)
        {
            m_cbSpinEnd();
        }
    }

    //-------------------------------------------------------------------------------------------
    public void StartSpin()
    {
        // Calls made while the reel is already moving are ignored. The start time is reset so the
        // first step waits a full m_fTime.
        if (m_sStu == Status.NONE)
        {
            m_sStu = Status.START;
            m_bDoStop = false;
            m_iDisIndex = 0;
            enabled = true;
            m_lBefTime = System.DateTime.Now.Ticks;
        }
    }

    public void StopSpin(int stopIndex)
    {
        // The request is accepted only while looping and only once per spin. The -1 values force
        // _setReelName to choose new neighbours at the next two cell crossings.
        if(m_sStu == Status.LOOP && !m_bDoStop)
        {
            m_iEndIndex = stopIndex;

            m_bDoStop = true;

            //need change two symbol
            m_iChgPreSymbol = -1;
            m_iChgNextSymbol = -1;
        }
    }

    void _moveReel(float dis)
    {
         float y = m_transform.localPosition.y;
        // Wrapping is skipped in STOPPING so the final slow-down moves the current rows into place
        // without loading new symbols.
        if (y <= 0 && m_sStu != Status.STOPPING)
        {
            y += m_fGridHight;
            m_iReelIndex++;
            if (m_iReelIndex >= m_vecView.Count)
            {
                m_iReelIndex = 0;
            }

            _setReelName();
        } 

        m_v3.y = y - dis;
        if(m_bDoStop)
        {
            if(m_iChgPreSymbol < 1)  //前兩個symbol還沒有決定
            {
                // If the next step would reach 0, the reel is lifted a cell early so the first
                // neighbour is chosen while still above the baseline.
                if (m_v3.y - dis <= 0)
                {
                    //換前一個
                    m_v3.y += m_fGridHight;
                    m_iReelIndex++;
                    if (m_iReelIndex >= m_vecView.Count)
                    {
                        m_iReelIndex = 0;
                    }
                    _setReelName();
                }
            }
            else //前兩個symbol已經換了，這次先停在midle
            {
                if (m_v3.y - dis <= 0)
                {
                    //換緊接的那個
                    m_v3.y = m_fGridHight;
                    m_iReelIndex++;
                    if (m_iReelIndex >= m_vecView.Count)
                    {
                        m_iReelIndex = 0;
                    }
                    _setReelName();
                }
            }
        }

        int n = m_vecStop.Count;
        // On the last stop step the reel is clamped to exactly 0, so it rests on a cell boundary.
        if (m_bSlowDown && m_iDisIndex == n - 1 && m_v3.y < 0.0f)
        {
            m_v3.y = 0.0f;
        }

        m_transform.localPosition = m_v3;
    }

     void _setReelName()
    {
        Int32 m_iChange1;
        Int32 m_iChange2;

        // Holds one more entry than there are sprites; the extra entry is the symbol below the
        // visible rows. Only the first m_vecSptReel.Count entries are applied to sprites.
        System.Collections.Generic.List<int> vecSym = new System.Collections.Generic.List<int>();

        //只需換複製兩次symbol的下一個!!
        Int32 brilaLinNum = m_vecSptReel.Count;
        Int32 mViewNum = m_vecView.Count;
        for (int i = 0; i <= brilaLinNum; ++i)
        {
            vecSym.Add(m_vecView[(m_iReelIndex + i) % mViewNum]);
        }

        //決定下兩個symbol是否是中獎絕股
        if (m_bDoStop)
        {
            // First crossing after a stop request: a symbol different from the stop symbol and
            // from row 0 goes into row 1.
            if (m_iChgPreSymbol < 1)         //下兩個symbol都沒有獎勵
            {
                //換第一個
                do
                {
                    m_iChange1 = UnityEngine.Random.Range(0, 4);
                } while (m_iChange1 == m_iEndIndex || m_iChange1 == vecSym[0]);

                m_iChgPreSymbol = m_iChange1;
                vecSym[1] = m_iChgPreSymbol;
            }
            else                            //已經過換完第一個狀態，現在換第二個
            {
                //換第二個
                do
                {
                    m_iChange2 = UnityEngine.Random.Range(0, 4);
                } while (m_iChange2 == m_iEndIndex || m_iChange2 == vecSym[3]);
                // Second crossing: rows become first neighbour, stop symbol, second neighbour. For
                // example, StopSpin(2) with neighbours 1 and 3 shows rows 1, 2, 3.
                m_iChgNextSymbol = m_iChange2;

                vecSym[0] = m_iChgPreSymbol;
                vecSym[1] = m_iEndIndex;
                vecSym[2] = m_iChgNextSymbol;
            }
        }
        else //剛轉幾k已經換過symbol
        {
            // On the first wrap of the next spin, the previous result and its lower neighbour are
            // shown at the top so the reel scrolls on from where it stopped. The next wrap brings
            // the neighbour in alone and then returns to the strip.
            if (m_iEndIndex != 0)
            {
                vecSym[0] = m_iEndIndex;
                vecSym[1] = m_iChgNextSymbol;

                //儲存結果
                m_iEndIndex = 0;
                m_iChgPreSymbol = -1;

            }
            else
            {
                if (m_iChgNextSymbol > 0)
                {
                    vecSym[0] = m_iChgNextSymbol;
                    m_iChgNextSymbol = -1;
                }
            }
        }
        

        //設定Sprite
        for(int i = 0; i < brilaLinNum; ++i)
        {
            // Symbol values 0 to 3 index the sprite name list, so it needs at least four names.
            m_vecSptReel[i].spriteName = m_vecSpriteName[vecSym[i]];
        }
    }


}
