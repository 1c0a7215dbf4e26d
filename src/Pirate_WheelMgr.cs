/*
 * Runs a slot wheel whose plates are flat lists laid out as five columns and three rows, so reel i
 * uses entries i, i+5 and i+10. StartSpin sets every reel spinning; registerStopPlates then
 * supplies the first plate (where the reels land) and the final plate (after the bomb show). After
 * RUN_TIME the reels either stop left to right, m_fPreReelDelay apart, or, when the bonus symbols
 * call for it, the remaining reels get a longer bonus spin. The rightmost reel's spin-end callback
 * decides whether to play the bomb show, and m_callback runs once the whole sequence is over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pirate_WheelMgr : MonoBehaviour {
    /// <summary>
    /// Current phase of the wheel; stopNow accepts only SPIN and STOP, so reels can't be forced to
    /// stop during PREDICTION, SHOW or END.
    /// </summary>
    public enum Status {
        NONE = 0,
        SPIN,
        PREDICTION,
        STOP,
        SHOW,
        END
    }

    private const float RUN_TIME = 1f;
    private const float BONUS_RUN_TIME = 2f;
    /// <summary>
    /// Plate entries equal to these values are treated as the bomb and bonus symbols.
    /// </summary>
    private const int SYMBOL_BOMB = 12;
    private const int SYMBOL_BONUS = 13;
    /// <summary>
    /// Reel whose face is replaced during the bomb show; findBombIndexInReel only recognises bombs
    /// in this column, at flat indices 2, 7 and 12.
    /// </summary>
    private const int BOMBSHOW_REEL = 2;

    public List<Pirate_ReelCrl> m_vecReelCtrl;
    public Pirate_BombCrl       BombCrl;
    public Pirate_PaylineCrl    PaylineCrl;
    public GameObject           m_goGrayMask;
    /// <summary>
    /// Inspector tuning values; Start assigns them to every reel, so they must be set before Start
    /// runs.
    /// </summary>
    public List<float>          m_vecStDis;
    public float                m_fLoopDis, m_fBonusLoopDis;
    public List<float>          m_vecStopDis;
    public List<float>          m_vecEndDis;
    public float                m_fPreReelDelay = 0.3f;
    public delegate void cbFunc();
    public cbFunc               m_callback;
    public cbFunc               m_cbFrameEfftOK;
    /// <summary>
    /// Plate where the reels first land and the plate after any bomb changes; positions that differ
    /// between the two trigger the bomb show.
    /// </summary>
    List<int>                   m_vecFirstEndIndex;
    List<int>                   m_vecFinalEndIndex;
    List<Pirate_WinLine>        m_aryWinResult;
    Status                      m_iStatus;
    int                         m_iNextStatus;
    
    private void Awake() {

        if (m_goGrayMask == null) {
            Debug.LogError("TextureBk is null");
        }

        if (m_vecReelCtrl.Count == 0) {
            Debug.LogError("請把Pirate_ReelCrl依序拖進陣列中!");
        }
        if (m_vecStDis.Count == 0) {
            Debug.LogError("請設定轉輪開始時每次更新的移動間隔距離");
        }

        if (m_fLoopDis == 0) {
            Debug.LogError("請設定Loop時每次更新的移動間隔距離");
        }

        if (m_fBonusLoopDis == 0) {
            Debug.LogError("請設定Bonus Loop時每次更新的移動間隔距離");
        }

        if (m_vecStopDis.Count == 0) {
            Debug.LogError("請設定要結束時每次更新的移動間隔距離(減速往下移一格)");
        }

        if (m_vecEndDis.Count == 0) {
            Debug.LogError("請設定結束時每次更新的移動間隔距離(上下震動)");
        }

        if (BombCrl == null) {
            Debug.LogError("請把BombCrl拖進來");
        }

        if (PaylineCrl == null) {
            Debug.LogError("請把PaylineCrl拖進來");
        }
        
        // Gives the payline controller a way to toggle the gray mask when it shows winning
        // symbols.
        PaylineCrl.m_cbShowWinSymbol = _setShowGrayMask;
        m_goGrayMask.SetActive(false);
    }

    private void Start() {
        for (int i = 0, len = m_vecReelCtrl.Count; i < len; i++) {
            m_vecReelCtrl[i].reelStartMovDis  	= m_vecStDis;
            m_vecReelCtrl[i].reelLoopMovDis   	= m_fLoopDis;
            m_vecReelCtrl[i].reelBonusLoopMovDis = m_fBonusLoopDis;
            m_vecReelCtrl[i].reelStopMovDis   	= m_vecStopDis;
            m_vecReelCtrl[i].reelEndMovDis    	= m_vecEndDis;
        }
    }

    /// <summary>
    /// Only the rightmost reel gets the spin-end callback, so the wheel counts as stopped when that
    /// reel finishes; this relies on that reel finishing last.
    /// </summary>
    public void init() {
        int len = m_vecReelCtrl.Count;
        m_vecReelCtrl[len - 1].m_cbSpinEnd = _onWheelSpinEnd;
        
        for (int i = 0; i < len; i++) {
            m_vecReelCtrl[i].init();
        }

        StopAllCoroutines();
        m_iStatus = Status.NONE;
    }

    /// <summary>
    /// With bReelClear false the reels keep their current faces while coroutines, win lines, bomb
    /// and payline effects and the mask are reset.
    /// </summary>
    public void clear(bool bReelClear = true) {
        StopAllCoroutines();

        if (bReelClear) {
            for (int i = 0, len = m_vecReelCtrl.Count; i < len; i++) {
                m_vecReelCtrl[i].clear();
            }
        }

        if (m_aryWinResult != null) {
            m_aryWinResult.Clear();
        }
        
        BombCrl.clear();
        PaylineCrl.clear();
        _setShowGrayMask(false);
        m_iStatus = Status.NONE;
    }

    public void setReelView(List<Pirate_ReelData> vecReelView) {
        for (int i = 0, len = m_vecReelCtrl.Count; i < len; i++) {
            m_vecReelCtrl[i].reelView = vecReelView[i].Reel;
        }
    }

    /// <summary>
    /// Example: reel 2 receives entries 2, 7 and 12. The list needs at least reel count + 10
    /// entries.
    /// </summary>
    public void setInitReelPlate(List<int> vecInitIndex) {
        for (int i = 0, len = m_vecReelCtrl.Count; i < len; i++) {
            int[] ary = new int[] {
                vecInitIndex[i],
                vecInitIndex[i + 5],
                vecInitIndex[i + 10],
            };
            m_vecReelCtrl[i].setInitPlate(ary);
        }
    }

    /// <summary>
    /// Same layout as setInitReelPlate but shows the faces through ShowFinalReelFace; _playShow
    /// uses it to show the final plate on all reels.
    /// </summary>
    public void setFinalReelPlate(List<int> vecInitIndex) {
        for (int i = 0, len = m_vecReelCtrl.Count; i < len; i++) {
            int[] ary = new int[] {
                vecInitIndex[i],
                vecInitIndex[i + 5],
                vecInitIndex[i + 10],
            };
            m_vecReelCtrl[i].ShowFinalReelFace(ary);
        }
    }

    private void _setShowGrayMask(bool isShow) {
        m_goGrayMask.SetActive(isShow);
    }

    public void StartSpin() {
        m_iStatus = Status.SPIN;
        for (int i = 0, len = m_vecReelCtrl.Count; i < len; i++) {
            m_vecReelCtrl[i].StartSpin();
        }
    }

    /// <summary>
    /// Stores both plates and the results, passes the final plate to the payline controller, flags
    /// reels for the bonus icon sound, then starts the stop check by name so it can be stopped by
    /// name. Call it after StartSpin; callback runs once the wheel, including any bomb show, is
    /// finished.
    /// </summary>
    public void registerStopPlates(List<int> vecEndIndex, List<int> vecMainIndex, List<Pirate_WinLine> vecResult, cbFunc callback = null) {
        Debug.LogError("設定停輪");
        m_callback   = callback;
        m_vecFirstEndIndex  = vecEndIndex;
        m_vecFinalEndIndex = vecMainIndex;
        m_aryWinResult = vecResult;
        PaylineCrl.registerStopPlates(vecMainIndex, m_aryWinResult);
        setBonusIconSoundOn();
        StartCoroutine("_stopReelChk");
    }

    public bool canStopNow() {
        bool bCanStop = false;
        for (int i = 0, len = m_vecReelCtrl.Count; i < len; i++) {
            if (m_vecReelCtrl[i].canStopNow) {
                bCanStop = true;
                break;
            }
        }
        return bCanStop;
    }

    /// <summary>
    /// Needs the plates from registerStopPlates. Refused outside SPIN and STOP or when no reel
    /// reports canStopNow; otherwise the pending stop coroutines are cancelled and every reel is
    /// stopped in the same frame.
    /// </summary>
    public bool stopNow(bool bIntoBonus) {

        if (m_iStatus != Status.SPIN && m_iStatus != Status.STOP) {
            return false;
        }

        bool bCanStop = false;
        for (int i = 0, len = m_vecReelCtrl.Count; i < len; i++) {
            if (m_vecReelCtrl[i].canStopNow) {
                bCanStop = true;
                break;
            }
        }

        if (!bCanStop) {
            Debug.LogWarning("有未在loop狀態下的軸，不可即停!");
            return false;
        }
        
        StopAllCoroutines();
        _stopNow(bIntoBonus);
        return true;
    }

    /// <summary>
    /// Waits RUN_TIME, then handles prediction itself. Example: bonus symbols on reels 3 and 1 sort
    /// to [1, 3], so bonusFrameStartIndex is 4; reels 0 to 3 stop m_fPreReelDelay apart, and reel 4
    /// gets a 0.8 s pause, the bonus spin and BONUS_RUN_TIME before it stops.
    /// </summary>
    private IEnumerator _stopReelChk() {
        yield return new WaitForSeconds(RUN_TIME);
        int len = m_vecReelCtrl.Count;

        if (checkBonusPrediction(m_vecFirstEndIndex)) {

            List<int> bonusReelIndex = checkBonusSymbolInReel(m_vecFirstEndIndex);
            bonusReelIndex.Sort();
            // Prediction is true only with two or more bonus symbols, so index 1 exists; two
            // symbols in one reel give the same reel index twice.
            int bonusFrameStartIndex = bonusReelIndex[1] + 1;

            for (int i = 0; i < len; i++) {
                if (i < bonusFrameStartIndex) {
                    // This branch does not assign m_cbSpinSlowOK, unlike _stopReel.
                    m_vecReelCtrl[i].StopSpin(m_vecFirstEndIndex[i],
                                              m_vecFirstEndIndex[i + 5],
                                              m_vecFirstEndIndex[i + 10],
                                              false, false);
                    yield return new WaitForSeconds(m_fPreReelDelay);
                    
                }
                else {
                    m_iStatus = Status.PREDICTION;
                    yield return new WaitForSeconds(0.8f);
                    m_vecReelCtrl[i].BonusShowSpin();
                    // Called for each predicted reel; the first call ends the wheel music.
                    Pirate_UIMgr.Instance.SndMgr.StopWheelBGM();
                    yield return new WaitForSeconds(BONUS_RUN_TIME);

                    m_vecReelCtrl[i].StopSpin(m_vecFirstEndIndex[i],
                                              m_vecFirstEndIndex[i + 5],
                                              m_vecFirstEndIndex[i + 10],
                                              false, false);
                    yield return new WaitForSeconds(m_fPreReelDelay);
                }
            }
        }
        else {
            // Without prediction the normal staggered stop in _stopReel takes over.
            StopCoroutine("_stopReelChk");
            StartCoroutine("_stopReel");
		}
		
    }
    
    /// <summary>
    /// Collects 1-based positions of bonus symbols. With exactly two, both must lie outside the
    /// rightmost column: positions 5, 10 and 15 are divisible by 5. Example: flat indices 1 and 7
    /// give positions 2 and 8, so it predicts; indices 1 and 4 give 2 and 5, so it does not. Three
    /// or more always predict; fewer than two never do.
    /// </summary>
    private bool checkBonusPrediction(List<int> vecFistEndIndex) {
        bool bPrediction = false;
        List<int> vecSymbolIndex = new List<int>();
        
        for (int i = 0, len = vecFistEndIndex.Count; i < len; i++) {
            if (vecFistEndIndex[i] == SYMBOL_BONUS) {
                vecSymbolIndex.Add(i + 1);
            }
        }

        if (vecSymbolIndex.Count == 2) {
            if ((vecSymbolIndex[0] % 5 != 0) && (vecSymbolIndex[1] % 5 != 0)) {
                bPrediction = true;
            }
        }
        else if (vecSymbolIndex.Count >= 3) {
            bPrediction = true;
        }
        return bPrediction;
    }

    /// <summary>
    /// Returns the column of each bonus symbol in plate order, unsorted and one entry per symbol,
    /// so a column can appear twice.
    /// </summary>
    private List<int> checkBonusSymbolInReel(List<int> vecFistEndIndex) {
        List<int> vecReelIndex = new List<int>();

        for (int i = 0, len = vecFistEndIndex.Count; i < len; i++) {
            if (vecFistEndIndex[i] == SYMBOL_BONUS) {

                int reelIndex = i % 5;
                vecReelIndex.Add(reelIndex);
            }
        }
        return vecReelIndex;
    }

    /// <summary>
    /// Marks reels for the bonus icon sound: with one symbol, its reel only if it is 0 to 2; with
    /// two, both reels when neither is reel 4, otherwise only the first listed reel if below 3;
    /// with three or more, every reel holding one.
    /// </summary>
    private void setBonusIconSoundOn() {
        List<int> vecSymbolIndex = checkBonusSymbolInReel(m_vecFirstEndIndex);

        int count = vecSymbolIndex.Count;

        if (count == 1) {
            int index = vecSymbolIndex[0];
            
            if (index < 3) {
                m_vecReelCtrl[index].m_bBonusIconSound = true;
            }
        }
        else if (count == 2) {

            if (vecSymbolIndex.IndexOf(4) == -1) {
                for (int i = 0; i < count; i++) {
                    m_vecReelCtrl[vecSymbolIndex[i]].m_bBonusIconSound = true;
                }
            }
            else {
                
                int index = vecSymbolIndex[0];

                if (index < 3) {
                    m_vecReelCtrl[index].m_bBonusIconSound = true;
                }
            }
        }
        else if (count >= 3) {

            for (int i = 0; i < count; i++) {
                m_vecReelCtrl[vecSymbolIndex[i]].m_bBonusIconSound = true;
            }
        }
    }

    /// <summary>
    /// Stops reels left to right, m_fPreReelDelay apart, each with _onWheelSlowOK for its stop
    /// sound; an exception from one reel is logged and the loop moves on to the next reel.
    /// </summary>
    private IEnumerator _stopReel() {
        int len = m_vecReelCtrl.Count;
        for (int i = 0; i < len; i++) {
            if (i != 0) {
                yield return new WaitForSeconds(m_fPreReelDelay);
            }
            try {
                m_vecReelCtrl[i].m_cbSpinSlowOK = _onWheelSlowOK;
                m_vecReelCtrl[i].StopSpin(m_vecFirstEndIndex[i],
                                      m_vecFirstEndIndex[i + 5],
                                      m_vecFirstEndIndex[i + 10],
                                      false, false);
            }
            catch (System.Exception ex) {
                DebugConsole.Log(ex.ToString());
            }
        }
    }

    /// <summary>
    /// Only the rightmost reel gets a slow-down callback, so the stop sound plays once and the
    /// wheel music stops with it; the others are set to null so earlier callbacks do not fire.
    /// </summary>
    private void _stopNow(bool bIntoBonus) {
        for (int i = 0, len = m_vecReelCtrl.Count; i < len; i++) {
            if (i == len - 1) {
                m_vecReelCtrl[i].m_cbSpinSlowOK = _onWhoolRightSlowOK;
            }
            else {
                m_vecReelCtrl[i].m_cbSpinSlowOK = null;
            }
            m_vecReelCtrl[i].StopSpin(m_vecFirstEndIndex[i],
                                      m_vecFirstEndIndex[i + 5],
                                      m_vecFirstEndIndex[i + 10],
                                      true, bIntoBonus);
        }
    }

    private void _onWheelSlowOK() {
        Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_SPIN_STOP);
    }
    private void _onWhoolRightSlowOK() {
        _onWheelSlowOK();
        Pirate_UIMgr.Instance.SndMgr.StopWheelBGM();
    }

    /// <summary>
    /// Called when the rightmost reel ends. If any position changes between the plates, the bomb
    /// show runs and invokes m_callback itself, leaving the status at SHOW; otherwise the status
    /// becomes END and m_callback runs now.
    /// </summary>
    private void _onWheelSpinEnd() {
        if (_checkHaveShow().Count != 0) {
            StopAllCoroutines();
            StartCoroutine(_playShow());
        }
        else {
            m_iStatus = Status.END;

            if (m_callback != null) {
                m_callback();
            }
        }
    }

    /// <summary>
    /// Returns 1-based positions where the first and final plates differ; the final plate must be
    /// at least as long as the first.
    /// </summary>
    private List<int> _checkHaveShow() {
		List<int> vecIndex = new List<int>();

        for (int i = 0, len = m_vecFirstEndIndex.Count; i < len; i++) {
            if (m_vecFirstEndIndex[i] != m_vecFinalEndIndex[i]) {
                vecIndex.Add(i + 1);
            }
        }

        return vecIndex;
    }

    /// <summary>
    /// Timeline of about 3.7 s: wait 0.5 s, main bomb animation at the first bomb's 1-based
    /// position (0 when there is none), wait 1 s, reel 2 shows the face for the bomb's row, fire
    /// lines to the changed positions, wait 1.2 s, bomb animations there, all reels switch to the
    /// final plate, wait 1 s, then m_callback.
    /// </summary>
    private IEnumerator _playShow() {
        m_iStatus = Status.SHOW;
        Pirate_UIMgr.Instance.SndMgr.StopWheelBGM();
        yield return new WaitForSeconds(0.5f);
        BombCrl.callMainBombAnimPlay(m_vecFirstEndIndex.IndexOf(SYMBOL_BOMB) + 1);
        yield return new WaitForSeconds(1f);
        m_vecReelCtrl[BOMBSHOW_REEL].ShowFinalReelFace(findBombIndexInReel(m_vecFirstEndIndex));
        BombCrl.callBombFireLinePlay(_checkHaveShow());
        yield return new WaitForSeconds(1.2f);
        BombCrl.callBombAnimPlay(_checkHaveShow());
        
        setFinalReelPlate(m_vecFinalEndIndex);
        yield return new WaitForSeconds(1f);
        if (m_callback != null) {
            m_callback();
        }
    }

    /// <summary>
    /// Maps the first bomb's flat index to its row in reel 2: indices 2, 7 and 12 give rows 0, 1
    /// and 2. Example: index 7 becomes position 8 and row 1. A bomb in any other column also
    /// returns 0; no bomb returns -1.
    /// </summary>
    private int findBombIndexInReel(List<int> vecEndIndex) {
        int index = vecEndIndex.IndexOf(SYMBOL_BOMB);

        if (index != -1) {
            int reelIndex = index + 1;

            int result = 0;

            if (reelIndex == 3) {
                result = 0;
            }
            else if (reelIndex == 8) {
                result = 1;
            }
            else if (reelIndex == 13) {
                result = 2;
            }
            return result;
        }
        else {
            return -1;
        }
    }
}
