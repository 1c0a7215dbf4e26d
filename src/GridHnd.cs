/*
 * Animates one reel column. FixedUpdate dispatches on m_sStus, and each tick the column slides
 * down by m_fLoopDis. Each time it has travelled one cell height it snaps back, the symbol IDs
 * shift one slot toward index 0, and the next m_vecReelFace entry enters the last shifted slot.
 * startRoll enters LOOP; once m_bReelIsDoStop is set, the reel aligns, goes to STOPPING and rolls
 * the preloaded result IDs into slots 0 to 2. It then plays the m_vecEndDis offsets in SHAKE and
 * ends in END with m_bReelIsStop set. isStopClick jumps straight to SHAKE, and a separate chain of
 * five sprite animations plays the wild effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridHnd : MonoBehaviour
{
    /// <summary>
    /// One sprite per slot: sprite i shows m_vecGridSymbolID[i], named by the prefix rule used in
    /// _setReelName.
    /// </summary>
    public List<UISprite> m_vecSptReel;

    /// <summary>
    /// During LOOP only the first four slots are shifted. Indices 4 to 6 hold the result written by
    /// WheelMgr.setResultReelFace until STOPPING shifts the whole list.
    /// </summary>
    public List<int> m_vecGridSymbolID;

    /// <summary>
    /// The three final IDs, which isStopClick copies straight into slots 0 to 2.
    /// </summary>
    public List<int> m_vecResultSymbolID;
    /// <summary>
    /// Counts wraps during STOPPING; the third one arms the final shift in _moveReel.
    /// </summary>
    private int m_iChangTimes = 0;
    public GameObject m_BonusFrame; 
    public List<GameObject> m_WildAni;
    public int m_iWildAtlasNum = 0;
    /// <summary>
    /// Strip cycled by m_iNowIndex, which wraps to 0 past the end and is not reset by init.
    /// </summary>
    public List<sbyte> m_vecReelFace;
    private int m_iNowIndex;

    public float m_fLoopDis;

    /// <summary>
    /// Offsets played in SHAKE, one per FixedUpdate.
    /// </summary>
    public List<float> m_vecEndDis;
    private int m_iDisIndex;

    private Vector3 m_v3;

    private Transform m_transform;

    private float m_fXPos;

    private float m_fReelYOrig;

    private float m_fGridHeight;

    /// <summary>
    /// Prefix for IDs below 10, so 7 becomes "symbol_007"; the next prefix turns 12 into
    /// "symbol_012".
    /// </summary>
    private string m_sReelNameBef10 = "symbol_00";

    private string m_sReelNameAft10 = "symbol_0";

    public bool m_bReelIsStop;

    public bool m_bReelIsLoop;

    public bool m_bReelIsDoStop;

    public bool m_bReelDoingStopNow;
    public bool m_bFinalLocation;
    public bool m_bChangToResult;
    public bool m_bCanStopNextReel;
    public bool m_bShowBigFrame;
    public bool m_bBefShowFrame;
    public bool m_bIsWildFinished = false;
    public bool m_bStillShowWild = false;
    public bool m_bReelStopAudio = false;
    public bool m_bBounsAudioPlay=false;
    public bool m_bIsStopClicked = false;

    public Status m_sStus;

    /// <summary>
    /// Checks the inspector setup and logs an error for each missing piece without stopping. It
    /// then captures the resting x and y and the UIGrid cell height that _moveReel uses as the wrap
    /// distance.
    /// </summary>
    private void Awake()
    {
        if (this.m_fLoopDis == 0f)
        {
            Debug.LogError("請先設定正在轉動時的間隔距離");
        }

        if (this.m_vecEndDis.Count == 0)
        {
            Debug.LogError("請先設定停止時震動的間隔距離");
        }

        if (this.m_vecSptReel.Count == 0)
        {
            Debug.LogError("請先將真轉輪盤的輪子拖曳進來");
        }        

        if (this.m_vecResultSymbolID.Count == 0)
        {
            Debug.LogError("請先設定結果ID列表 = 3");
        }

        if (this.m_BonusFrame == null)
        { 
            Debug.LogError("請先將Bonus快來了的大外框拖曳進來");
        }

        if (this.m_WildAni == null)
        { 
            Debug.LogError("請先將Wild動畫拖曳進來");
        }

        this.m_transform = base.gameObject.transform;

        this.m_fXPos = this.m_transform.localPosition.x;

        this.m_fReelYOrig = this.m_transform.localPosition.y;

        UIGrid component = base.transform.GetComponent<UIGrid>();

        if (component != null)
        {
            this.m_fGridHeight = component.cellHeight;
        }
        else
        {
            Debug.LogError("Reel上面沒有抓到UIGrid!!");
        }

        this.m_v3 = default(Vector3);

        this.m_iWildAtlasNum = 0;

        this.m_bReelIsStop = true;

        this.m_bReelIsDoStop = false;

        this.m_bChangToResult = false;

        this.m_bReelIsLoop = false;

        this.m_bReelDoingStopNow = false;

        this.m_bFinalLocation = false;

        this.m_iNowIndex = 0;

        this.m_bCanStopNextReel = false;

        this.m_bIsWildFinished = false;

        this.m_bShowBigFrame = false;

        this.m_bBefShowFrame = false;

        this.m_bStillShowWild = false;
        
        this.m_bReelStopAudio = false;

        this.m_bBounsAudioPlay = false;

        this.m_bIsStopClicked = false;

    }

	// Use this for initialization
	void Start  () {
	
	}
	
	// Update is called once per frame
	void Update  () {
	
	}

    /// <summary>
    /// Runs on the fixed timestep, so reel speed is in units per physics tick. Only LOOP, STOPPING
    /// and SHAKE move the reel; the other states do nothing per tick.
    /// </summary>
    private void FixedUpdate()
    {
        Status sStus = this.m_sStus;

        if (sStus != Status.DELAYFRAME)
        {
            if (sStus != Status.LOOP)
            {
                if (sStus != Status.STOPPING)
                {
                    if (sStus != Status.SHAKE)
                    {
                        if (sStus == Status.END)
                        {
                            this._onEnd();
                        }
                    }
                    else
                    {
                        this._onShake();
                    }
                }
                else
                {
                    this._onStopping();
                }
            }
            else
            {
                this._onLoop();
            }
        }
        else
        {
            this._onDelayFrame();
        }

    }

    /// <summary>
    /// Returns the reel to its resting position and clears the per-spin flags and the wrap count.
    /// It leaves m_iNowIndex, m_iWildAtlasNum, m_sStus and the symbol IDs unchanged.
    /// </summary>
    public void init()
    {
        this.m_v3.x = this.m_fXPos;

        this.m_v3.y = this.m_fReelYOrig;

        this.m_v3.z = 0f;

        this.m_transform.localPosition = this.m_v3;

        this.m_iDisIndex = 0;

        this.m_bReelIsStop = true;

        this.m_bReelIsDoStop = false;

        this.m_bChangToResult = false;

        this.m_bReelIsLoop = false;

        this.m_bReelDoingStopNow = false;

        this.m_bFinalLocation = false;

        this.m_bCanStopNextReel = false;

        this.m_bIsWildFinished = false;

        this.m_bShowBigFrame = false;

        this.m_bBefShowFrame = false;

        this.m_iChangTimes = 0;

        this.m_bStillShowWild = false;

        this.m_bReelStopAudio = false;

        this.m_bBounsAudioPlay = false;

        this.m_bIsStopClicked = false;
    }

    private void _onLoop()
    {
        // Stopping needs the exact resting y. _moveReel snaps to it once m_bReelIsDoStop is set,
        // so this equality holds on the tick after that snap.
        if (!this.m_bReelIsDoStop || this.m_transform.localPosition.y != this.m_fReelYOrig)
        {
            this._moveReel(this.m_fLoopDis);

            this.m_bReelIsLoop = true;
        }
        else
        {
            this.m_bReelIsDoStop = false;

            this.m_bReelIsLoop = false;

            // Marks the STOPPING phase, so each later wrap shifts the whole ID list and counts
            // toward m_iChangTimes.
            this.m_bReelDoingStopNow = true;

            this.m_sStus = Status.STOPPING;
        }

    }

    private void _onStopping()
    {
        if (!this.m_bFinalLocation)
        {
            this._moveReel(this.m_fLoopDis);
        }

        // _setReelNameStopping sets m_bFinalLocation inside the move above, so the reel lands on
        // the resting y in the same tick as the last shift.
        if (this.m_bFinalLocation)
        {
            float y = this.m_fReelYOrig;

            this.m_v3.y = y;

            this.m_transform.localPosition = this.m_v3;

            this.m_iDisIndex = 0;

            // Raised on landing; only init clears it.
            this.m_bReelStopAudio = true;

            this.m_sStus = Status.SHAKE;

            this.m_bFinalLocation = false;

            this.m_bReelDoingStopNow = false;
        }
    }

    private void _onDelayFrame()
    {
    }

    private void _onShake()
    {
        // Each tick applies the next offset, and the index runs one past the list. With 3 offsets,
        // the reel moves on ticks 1 to 3, idles on tick 4 and finishes there.
        if (this.m_iDisIndex < this.m_vecEndDis.Count)
        {
            this._moveReel(this.m_vecEndDis[this.m_iDisIndex]);
        }

        this.m_iDisIndex++;

        if (this.m_iDisIndex > this.m_vecEndDis.Count)
        {
            this.m_iDisIndex = 0;

            this.m_bReelIsStop = true;

            this.m_sStus = Status.END;

            if (this.m_BonusFrame.activeSelf)
            { 
                this.m_BonusFrame.SetActive(false);
            }

            // Raised only on a natural stop in which any of slots 0 to 2 holds ID 13, and never
            // after isStopClick.
            if (!m_bIsStopClicked)
            {
                if (this.m_vecGridSymbolID[0] == 13 ||
                    this.m_vecGridSymbolID[1] == 13 ||
                    this.m_vecGridSymbolID[2] == 13)
                {
                    this.m_bBounsAudioPlay = true;
                }
            }

            // When a frame is shown, the next-reel permission is given here after the shake, not
            // at the third wrap in _setReelName.
            if (this.m_bShowBigFrame || this.m_bBefShowFrame)
            {
                this.m_bCanStopNextReel = true;
            }

        }
    }

    private void _onEnd()
    {
    }

    /// <summary>
    /// Example with resting y 0, cell height 100 and dis 30: y goes -30, -60, -90, -120. On the
    /// next call, -120 is at or below -100, so the reel snaps to 0, shifts the IDs once and moves
    /// to -30.
    /// </summary>
    private void _moveReel(float dis)
    {
        float num = this.m_transform.localPosition.y;

        if (num <= -this.m_fGridHeight + this.m_fReelYOrig)
        {
            num = this.m_fReelYOrig;

            this.m_iNowIndex++;

            if (this.m_iNowIndex >= this.m_vecReelFace.Count)
            {
                this.m_iNowIndex = 0;
            }

            this._setReelName();

            if (this.m_bReelDoingStopNow)
            {
                this.m_iChangTimes++;
            }
        }

        this.m_v3.y = num - dis;

        // Once a stop is requested, the reel lands on exactly the resting y when the next step
        // would pass a cell, which lets _onLoop switch to STOPPING.
        if (this.m_bReelIsDoStop && this.m_v3.y - dis <= -this.m_fGridHeight + this.m_fReelYOrig)
        {
            this.m_v3.y = this.m_fReelYOrig;

            this.m_iNowIndex++;

            if (this.m_iNowIndex >= this.m_vecReelFace.Count)
            {
                this.m_iNowIndex = 0;
            }

            this._setReelName();
        }

        // After three counted wraps, the last shift goes through _setReelNameStopping, which sets
        // m_bFinalLocation. Together with the three earlier shifts, this moves the IDs written at
        // 4, 5 and 6 into slots 0, 1 and 2.
        if (this.m_bReelDoingStopNow && this.m_iChangTimes == 3 && this.m_v3.y - dis <= -this.m_fGridHeight + this.m_fReelYOrig)
        {
            this.m_v3.y = this.m_fReelYOrig;

            this.m_iNowIndex++;

            if (this.m_iNowIndex >= this.m_vecReelFace.Count)
            {
                this.m_iNowIndex = 0;
            }

            this._setReelNameStopping();
        }

        this.m_transform.localPosition = this.m_v3;
    }

    /// <summary>
    /// Shifts the IDs one slot toward index 0, loads the strip entry at m_iNowIndex into the last
    /// shifted slot, and repaints. Outside STOPPING only slots 0 to 3 move, so the result held in 4
    /// to 6 is kept.
    /// </summary>
    private void _setReelName()
    {
        int num;

        int count;

        if (!this.m_bReelDoingStopNow)
        {
            count = 4;
        }
        else
        {
            count = this.m_vecGridSymbolID.Count;
        }
        
        for (num = 0; num < count; num++)
        {
            if (num == count - 1)
            {
                this.m_vecGridSymbolID[num] = (int)this.m_vecReelFace[this.m_iNowIndex];
            }
            else
            {
                this.m_vecGridSymbolID[num] = this.m_vecGridSymbolID[num + 1];
            }
        }

        for (int i = 0; i < count; i++)
        {
            if (this.m_vecGridSymbolID[i] < 10)
            {
                this.m_vecSptReel[i].spriteName = this.m_sReelNameBef10 + this.m_vecGridSymbolID[i];
            }
            else
            {
                this.m_vecSptReel[i].spriteName = this.m_sReelNameAft10 + this.m_vecGridSymbolID[i];
            }
        }
        
        // m_iChangTimes is incremented after this call returns, so a value of 2 here means the
        // third wrap of STOPPING.
        if (!this.m_bShowBigFrame && !this.m_bBefShowFrame && this.m_iChangTimes == 2)
        {
            this.m_bCanStopNextReel = true;
        }
    }

    /// <summary>
    /// Does the same full-list shift as the stopping branch of _setReelName but skips the next-reel
    /// check. It signals _onStopping to land the reel.
    /// </summary>
    private void _setReelNameStopping()
    {
        int num;
        int count = this.m_vecGridSymbolID.Count;

        for (num = 0; num < count; num++)
        {
            if (num == count - 1)
            {
                this.m_vecGridSymbolID[num] = (int)this.m_vecReelFace[this.m_iNowIndex];
            }
            else
            {
                this.m_vecGridSymbolID[num] = this.m_vecGridSymbolID[num + 1];
            }
        }

        for (int i = 0; i < count; i++)
        {
            if (this.m_vecGridSymbolID[i] < 10)
            {
                this.m_vecSptReel[i].spriteName = this.m_sReelNameBef10 + this.m_vecGridSymbolID[i];
            }
            else 
            {
                this.m_vecSptReel[i].spriteName = this.m_sReelNameAft10 + this.m_vecGridSymbolID[i];
            }
        }

        this.m_bFinalLocation = true;
    }

    /// <summary>
    /// Begins a spin from the resting position; the reel moves on the next FixedUpdate.
    /// </summary>
    public void startRoll()
    {
        this.init();

        this.m_sStus = Status.LOOP;

        this.m_bReelIsLoop = true;

        this.m_bReelIsStop = false;
    }

    /// <summary>
    /// Expects WheelMgr.setFirstSptReelFace to have filled slots 0 to 2. It puts the current strip
    /// entry in slot 3 and then paints the four sprites.
    /// </summary>
    public void SetBeginFace()
    {
        this.m_vecGridSymbolID[3] = (int)this.m_vecReelFace[this.m_iNowIndex];

        for (int i = 0; i < 4; i++ )
        {
            if (this.m_vecGridSymbolID[i] < 10)
            {
                this.m_vecSptReel[i].spriteName = this.m_sReelNameBef10 + this.m_vecGridSymbolID[i];         
            }
            else
            {
                this.m_vecSptReel[i].spriteName = this.m_sReelNameAft10 + this.m_vecGridSymbolID[i];
            }
        }
    }

    public void isStopClick()
    {
        // Ignored when the reel is already shaking or stopped. Otherwise it skips the remaining
        // travel, shows the three result IDs directly and plays the shake, which then sees
        // m_bIsStopClicked and raises no audio flag.
        if (this.m_sStus != Status.SHAKE && !this.m_bReelIsStop)
        {
            this.m_sStus = Status.SHAKE;

            this.m_bReelIsLoop = false;

            this.m_bReelIsDoStop = false;

            this.m_bFinalLocation = false;

            this.m_bReelDoingStopNow = false;

            this.m_bShowBigFrame = false;

            this.m_bIsStopClicked = true;

            this.m_iChangTimes = 0;

            float Yorig = this.m_fReelYOrig;

            m_v3.y = Yorig;

            this.m_transform.localPosition = this.m_v3;

            this.m_vecGridSymbolID[0] = this.m_vecResultSymbolID[0];

            this.m_vecGridSymbolID[1] = this.m_vecResultSymbolID[1];

            this.m_vecGridSymbolID[2] = this.m_vecResultSymbolID[2];


            for (int i = 0; i < 3; i++)
            {
                if (this.m_vecGridSymbolID[i] < 10)
                {
                    this.m_vecSptReel[i].spriteName = this.m_sReelNameBef10 + this.m_vecGridSymbolID[i];
                }
                else
                {
                    this.m_vecSptReel[i].spriteName = this.m_sReelNameAft10 + this.m_vecGridSymbolID[i];
                }
            }
        }
    }

    /// <summary>
    /// Coroutine: the frame shows at once and the stop request follows 1.4 seconds later, so the
    /// reel keeps looping during that delay.
    /// </summary>
    public System.Collections.IEnumerator showBigFarme()
    {
        this.m_BonusFrame.SetActive(true);

        yield return new WaitForSeconds(1.4f);

        this.m_bReelIsDoStop = true;

    }

    /// <summary>
    /// Starts stage one of a five-stage chain. Each stage's finish callback is wildFinished, which
    /// uses m_iWildAtlasNum to start the next object in m_WildAni and hide the previous one.
    /// </summary>
    public void showWild()
    {
        iG_UISpriteAnimation anim = this.m_WildAni[0].GetComponent<iG_UISpriteAnimation>();
        anim.m_iStartIndex = 0;
        anim.m_iEndIndex = 9;
        anim.namePrefix = "wild symbol_";
        anim.m_Loop = false;
        anim.ResetToBeginning(false);
        anim.callWhenFinished = wildFinished;
        ++m_iWildAtlasNum;
        anim.enabled = true;
        this.m_WildAni[0].SetActive(true);
        this.m_bStillShowWild = true;
    }

    /// <summary>
    /// Re-runs the last stage object, m_WildAni[4], without advancing m_iWildAtlasNum.
    /// </summary>
    public void stillShowWild()
    {
        m_WildAni[4].GetComponent<iG_UISpriteAnimation>().PlayFromTo(0, 8, false, null);
        m_WildAni[4].GetComponent<iG_UISpriteAnimation>().enabled = true;
    }

    public void wildFinished()
    {
        // m_iWildAtlasNum counts the stages started so far. Values 1 to 4 start the next stage; 5
        // means the last stage has finished, so the chain is marked done, the counter is reset and
        // the callbacks are detached.
        switch (m_iWildAtlasNum)
        {
            case 1:
                {
                    iG_UISpriteAnimation anim = this.m_WildAni[1].GetComponent<iG_UISpriteAnimation>();
                    anim.m_iStartIndex = 0;
                    anim.m_iEndIndex = 9;
                    anim.namePrefix = "wild symbol2_";
                    anim.m_Loop = false;
                    anim.ResetToBeginning(false);
                    anim.callWhenFinished = wildFinished;
                    ++m_iWildAtlasNum;
                    anim.enabled = true;
                    this.m_WildAni[1].SetActive(true);
                    this.m_WildAni[0].SetActive(false);
                }
                break;
            case 2:
                {
                    iG_UISpriteAnimation anim = this.m_WildAni[2].GetComponent<iG_UISpriteAnimation>();
                    anim.m_iStartIndex = 0;
                    anim.m_iEndIndex = 9;
                    anim.namePrefix = "wild symbol3_";
                    anim.m_Loop = false;
                    anim.ResetToBeginning(false);
                    anim.callWhenFinished = wildFinished;
                    ++m_iWildAtlasNum;
                    anim.enabled = true;
                    this.m_WildAni[2].SetActive(true);
                    this.m_WildAni[1].SetActive(false);
                }
                break;
            case 3:
                {
                    iG_UISpriteAnimation anim = this.m_WildAni[3].GetComponent<iG_UISpriteAnimation>();
                    anim.m_iStartIndex = 0;
                    anim.m_iEndIndex = 6;
                    anim.namePrefix = "wild symbol4_";
                    anim.m_Loop = false;
                    anim.ResetToBeginning(false);
                    anim.callWhenFinished = wildFinished;
                    ++m_iWildAtlasNum;
                    anim.enabled = true;
                    this.m_WildAni[3].SetActive(true);
                    this.m_WildAni[2].SetActive(false);
                }
                break;
            case 4:
                {
                    iG_UISpriteAnimation anim = this.m_WildAni[4].GetComponent<iG_UISpriteAnimation>();
                    anim.m_iStartIndex = 0;
                    anim.m_iEndIndex = 8;
                    anim.namePrefix = "wild symbol5_";
                    anim.m_Loop = false;
                    anim.ResetToBeginning(false);
                    anim.callWhenFinished = wildFinished;
                    ++m_iWildAtlasNum;
                    anim.enabled = true;
                    this.m_WildAni[4].SetActive(true);
                    this.m_WildAni[3].SetActive(false);
                }
                break;
            case 5:
                {
                    m_bIsWildFinished = true;
                    m_iWildAtlasNum = 0;
                    m_WildAni[0].GetComponent<iG_UISpriteAnimation>().callWhenFinished -= this.wildFinished;
                    m_WildAni[1].GetComponent<iG_UISpriteAnimation>().callWhenFinished -= this.wildFinished;
                    m_WildAni[2].GetComponent<iG_UISpriteAnimation>().callWhenFinished -= this.wildFinished;
                    m_WildAni[3].GetComponent<iG_UISpriteAnimation>().callWhenFinished -= this.wildFinished;
                    m_WildAni[4].GetComponent<iG_UISpriteAnimation>().callWhenFinished -= this.wildFinished;
                }
                break;
        }
    }

    public enum Status
    {

        NONE,

        WAIT,

        LOOP,

        STOPPING,

        DELAYFRAME,

        SHAKE,

        END

    };
}
