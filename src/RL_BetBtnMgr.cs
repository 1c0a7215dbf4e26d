/*
 * Tracks the amount placed on each of 157 bet spots and drives the chip animations on them. init
 * finds each spot's child object, attaches an RL_BetBtnHnd to it and zeroes m_aryBetValue. Every
 * other method reads m_aryBetValue as the current amount per spot. Bets and undos both go through
 * callBetBtnShowChip, and a stack of snapshots supplies the amounts an undo replays.
 * callRecoverChipAnim sweeps away chips not tied to the winning number, callWinChipAnim shows the
 * payout through RL_UIMgr's chip pool, and callCleanWinChip takes everything away. Each of the
 * three hands its callback to whichever animation should end last. Sound comes from SndMgr, which
 * is set in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 管理所有押注按鈕
/// </summary>
public class RL_BetBtnMgr : MonoBehaviour {
    //==========[const]==========
    /// <summary>
    /// 押注按鈕總數量
    /// </summary>
    const int MAX_BET_BTN_NUM = 157;//1~156 + 0都數字

    /// <summary>
    /// Anchor
    /// </summary>
    public GameObject m_betBtnAnchor;

    /// <summary>
    /// 出籌碼筒
    /// </summary>
    public Transform DEF_TF_OUT_SIT;

    /// <summary>
    /// 贏錢收籌碼筒
    /// </summary>
    public Transform DEF_TF_WIN_SIT;

    /// <summary>
    /// 撤押回籌碼筒
    /// </summary>
    public Transform DEF_TF_TAKE_SIT;

    /// <summary>
    /// 籌碼 Clip
    /// </summary>
    public GameObject m_objChipBase;

    public UIButton m_btnTrack_L;
    public UIButton m_btnTrack_M;
    public UIButton m_btnTrack_R;

    /// <summary>
    /// Receives the spot indices of the pressed track button; m_cbUnPressed is called on release
    /// instead.
    /// </summary>
    public delegate void cbFunc(int[] betBtnIndex);
    public cbFunc m_cbTrack;

    public delegate void cbUnFunc();
    public cbUnFunc m_cbUnPressed;

    //magic number
    private readonly int DEF_SHOW_Y = -115;
    /// <summary>
    /// DEF_SHOW_Y and DEF_HIDE_Y are the local Y targets that showTrack and hideTrack tween the
    /// shared track group to.
    /// </summary>
    private readonly int DEF_HIDE_Y = -500;

    /// <summary>
    /// One handler per spot index 0 to 156, attached by init; the arrays hold nothing usable until
    /// init has run.
    /// </summary>
    [HideInInspector]
    public RL_BetBtnHnd[] m_aryBetBtn = new RL_BetBtnHnd[MAX_BET_BTN_NUM];
    /// <summary>
    /// Current amount on each spot; callBetBtnShowChip overwrites it rather than adding to it, and
    /// zero means the spot is empty.
    /// </summary>
    [HideInInspector]
    public int[] m_aryBetValue = new int[MAX_BET_BTN_NUM];
    /// <summary>
    /// Zeroed by init; nothing else in this class writes it, and clear leaves it as it is.
    /// </summary>
    [HideInInspector]
    public int[] m_aryReBetValue = new int[MAX_BET_BTN_NUM];//續押的狀態

    /// <summary>
    /// 紀錄押注過程, 供撤押使用
    /// </summary>
    public Stack<UnDoHistory> m_stackUnDo = new Stack<UnDoHistory>();
    /// <summary>
    /// 撤銷紀錄
    /// </summary>
    public struct UnDoHistory {
        /// <summary>
        /// Parallel arrays: m_aryAddBet[i] is the full amount to restore on spot m_aryBtnID[i], not
        /// a difference.
        /// </summary>
        public int[] m_aryBtnID;
        public int[] m_aryAddBet;
    }

    /// <summary>
    /// 軌道L內包含的BetBtnIndex
    /// </summary>
    private int[] m_aryTrack_L = new int[] { 110,110,127,127,43,51,57,58,71 };
    /// <summary>
    /// 軌道M內包含的BetBtnIndex
    /// </summary>
    private int[] m_aryTrack_M = new int[] { 1,45,53,56,70 };
    /// <summary>
    /// 軌道R內包含的BetBtnIndex
    /// </summary>
    private int[] m_aryTrack_R = new int[] { 44,79,52,88,66,72 };
    //==========[func]==========
    private void Awake() {
        //check element
        if (DEF_TF_OUT_SIT == null) {
            Debug.LogError("DEF_TF_OUT_SIT = null");
        }
        if (m_objChipBase == null) {
            Debug.LogError("m_objChipBase = null");
        }
        if (m_btnTrack_L == null) {
            Debug.LogError("m_btnTrack_L = null");
        }
        if (m_btnTrack_M == null) {
            Debug.LogError("m_btnTrack_M = null");
        }
        if (m_btnTrack_R == null) {
            Debug.LogError("m_btnTrack_R = null");
        }
        //event listener
        UIEventListener.Get(m_btnTrack_L.gameObject).onPress = this._onTrack_L;
        UIEventListener.Get(m_btnTrack_M.gameObject).onPress = this._onTrack_M;
        UIEventListener.Get(m_btnTrack_R.gameObject).onPress = this._onTrack_R;
        //init
        if (m_betBtnAnchor == null) {
            Debug.LogError("m_betBtnAnchor = null");
        }
    }

    /// <summary>
    /// 取得音效物件
    /// </summary>
    private RL_SoundMgr SndMgr;
    /// <summary>
    /// SndMgr is fetched here, so the sound-playing methods (callBetBtnShowChip,
    /// callRecoverChipAnim, callCleanWinChip) must not run before Start.
    /// </summary>
    private void Start() {
        SndMgr = RL_UIMgr.Instance.SndMgr;
        enabled = true;
    }

    /// <summary>
    /// 初始化押注按鈕
    /// </summary>
    public void init() {
        //hide track
        hideTrack();
        //create BetBtn
        Transform anchor = m_betBtnAnchor.transform;
        // Each index needs a child named Button_0 through Button_156 under the anchor; if
        // FindChild returns null, reading .gameObject throws.
        for (int i = 0; i < MAX_BET_BTN_NUM; i++) {
            GameObject btn = anchor.FindChild("Button_" + i).gameObject;
            m_aryBetBtn[i] = btn.AddComponent<RL_BetBtnHnd>();
            m_aryBetBtn[i].create(i, m_objChipBase, btn);
            m_aryBetValue[i] = 0;
            m_aryReBetValue[i] = 0;
        }
    }

    /// <summary>
    /// 軌道L event
    /// </summary>
    public void _onTrack_L(GameObject button, bool isPressed) {
        // onPress calls this with true on press and false on release, so the track's spot indices
        // go to m_cbTrack while it is held and m_cbUnPressed runs when it is let go; either
        // callback may be unset.
        if (isPressed && m_cbTrack != null) {
            m_cbTrack(m_aryTrack_L);
        } else if (!isPressed && m_cbUnPressed != null) {
            m_cbUnPressed();
        }
    }
    /// <summary>
    /// 軌道M event
    /// </summary>
    public void _onTrack_M(GameObject button, bool isPressed) {
        if (isPressed && m_cbTrack != null) {
            m_cbTrack(m_aryTrack_M);
        } else if (!isPressed && m_cbUnPressed != null) {
            m_cbUnPressed();
        }
    }
    /// <summary>
    /// 軌道R event
    /// </summary>
    public void _onTrack_R(GameObject button, bool isPressed) {
        if (isPressed && m_cbTrack != null) {
            m_cbTrack(m_aryTrack_R);
        } else if (!isPressed && m_cbUnPressed != null) {
            m_cbUnPressed();
        }
    }

    /// <summary>
    /// 控制所有按鈕是否能按
    /// </summary>
    public void setAllBtnEnable(bool isEnable) {
        // Toggles every spot and all three track buttons together, so m_aryBetBtn must already be
        // filled by init.
        for (int i = 0; i < MAX_BET_BTN_NUM; i++) {
            m_aryBetBtn[i].setBtnEnable(isEnable);
        }
        m_btnTrack_L.isEnabled = isEnable;
        m_btnTrack_M.isEnabled = isEnable;
        m_btnTrack_R.isEnabled = isEnable;
    }

    /// <summary>
    /// 在按鈕顯示籌碼(籌碼移動部份由 BetBtnHand 處理)
    /// </summary>
    public void callBetBtnShowChip(int btnID, int bet) {
        // An ID of 157 or more returns with no sound and no change.
        if (btnID >= m_aryBetBtn.Length)
        {
            return;
        }

        //play sound
        bool isFirstChip = m_aryBetValue[btnID] == 0;
        AudioClip btnSnd = isFirstChip ? SndMgr.SE_BET_FIRST_CHIP : SndMgr.SE_BET_ADD_CHIP;
        SndMgr.Play(btnSnd, false, -1, (isFirstChip ? 3 : 4));

        m_aryBetBtn[btnID].showChip(bet);
        // Stores the new total, which later undo snapshots and payout sums read.
        m_aryBetValue[btnID] = bet;
    }

    /// <summary>
    /// 增加撤銷紀錄
    /// </summary>
    /// <param name="btnID"></param>
    public void setUnDoHistory(int[] btnID) {
        // Snapshots what the listed spots hold at call time, so calling it before a bet is applied
        // lets callUnDoHistory put them back. Example: spot 5 holds 100, setUnDoHistory([5])
        // pushes 100, a bet raises it to 200, and undo shows 100 again. The btnID array reference
        // itself is stored.
        UnDoHistory history = new UnDoHistory();
        history.m_aryBtnID = btnID;

        int len = btnID.Length;
        history.m_aryAddBet = new int[len];
        for (int i = 0; i < len; i++) {
            history.m_aryAddBet[i] = m_aryBetValue[btnID[i]];
        }
        m_stackUnDo.Push(history);
    }
    /// <summary>
    /// 增加撤銷紀錄
    /// </summary>
    public void setUnDoHistoryNow()
    {
        // Records all 157 spots, so one undo restores every spot to its amount at this moment.
        int[] btnID = new int[MAX_BET_BTN_NUM];
        int[] betNow = new int[MAX_BET_BTN_NUM];
        for (int i = 0; i < MAX_BET_BTN_NUM; i++)
        {
            btnID[i] = i;
            betNow[i] = m_aryBetValue[i];
        }
        UnDoHistory history = new UnDoHistory();
        history.m_aryBtnID = btnID;
        history.m_aryAddBet = betNow;
        m_stackUnDo.Push(history);
    }
    /// <summary>
    /// 執行撤押
    /// </summary>
    public int callUnDoHistory() {
        // Returns 0 both when nothing is stacked and when the last entry has just been undone;
        // otherwise it returns how many entries remain.
        if (m_stackUnDo.Count <= 0) {
            return 0;
        }
        UnDoHistory history = m_stackUnDo.Pop();
        int len = history.m_aryBtnID.Length;
        for (int i = 0; i < len; i++) {
            int btnID = history.m_aryBtnID[i];
            int bet = history.m_aryAddBet[i];
            // Replaying through callBetBtnShowChip makes the handler redraw its chips and plays a
            // chip sound for every listed spot.
            callBetBtnShowChip(btnID, bet);
        }
        return m_stackUnDo.Count;
    }

    /// <summary>
    /// 取得Stack深度
    /// </summary>
    public int getUnDoHistoryLengh() {
        return m_stackUnDo.Count;
    }
    /// <summary>
    /// 清除 undo 撤消歷史
    /// </summary>
    public void clearUnDoHistory() {
        if (m_stackUnDo.Count > 0) {
            m_stackUnDo.Clear();
        }
    }

    /// <summary>
    /// 顯示 track Grp
    /// </summary>
    public void showTrack() {
        // Any running move on the shared group is killed first, so a pending hide tween cannot
        // finish later and deactivate it; the group is then activated before it slides up.
        GameObject goTrack = RL_UIMgr.Instance.m_goTrack;
        DOTween.Kill(goTrack.transform);
        RL_UIMgr.Instance.BetBarBtnMgr.m_btnTrack.normalSprite = "topBar_track_do";
        goTrack.SetActive(true);
        Tween myTween = goTrack.transform.DOLocalMoveY(DEF_SHOW_Y, .5f);
        myTween.SetEase(Ease.OutQuad);
        myTween.OnComplete(this._onShowOK);
    }
    private void _onShowOK() {
    }

    /// <summary>
    /// 隱藏 track Grp
    /// </summary>
    public void hideTrack() {
        // Returns when the group is already inactive, which also covers the call from init on a
        // hidden group.
        if (!RL_UIMgr.Instance.m_goTrack.activeInHierarchy)
        {
            return;
        }

        GameObject goTrack = RL_UIMgr.Instance.m_goTrack;
        DOTween.Kill(goTrack.transform);
        RL_UIMgr.Instance.BetBarBtnMgr.m_btnTrack.normalSprite = "topBar_track_no";
        Tween myTween = goTrack.transform.DOLocalMoveY(DEF_HIDE_Y, .5f);
        myTween.SetEase(Ease.OutQuad);
        myTween.OnComplete(this._onHideOK);
    }
    /// <summary>
    /// The group is deactivated only once the slide to DEF_HIDE_Y completes; showTrack kills this
    /// tween, so a quick show is not undone by it.
    /// </summary>
    private void _onHideOK() {
        RL_UIMgr.Instance.m_goTrack.SetActive(false);
    }

    /// <summary>
    /// 清除所有押注
    /// </summary>
    public void clear() {
        // Needs init to have run; the undo stack is emptied too, since its snapshots no longer
        // match an empty table.
        for (int i = 0; i < MAX_BET_BTN_NUM; i++) {
            m_aryBetBtn[i].clear();
            m_aryBetValue[i] = 0;
        }
        if (m_stackUnDo.Count > 0)
        {
            m_stackUnDo.Clear();
        }
    }


    /// <summary>
    /// 取得籌碼數量
    /// </summary>
    /// <param name="cent"></param>
    private int getChipNum(int cent) {
        // Counts chips by greedy breakdown into 10000, 5000, 1000, 500, 100 and 50 units, the same
        // split RL_ChipPool.onShowWinChip uses. Example: 1650 gives 0 + 0 + 1 + 1 + 1 + 1 = 4
        // chips; any remainder under 50 adds none.
        int num = 0;
        num += cent / 10000; cent %= 10000;
        num += cent / 5000; cent %= 5000;
        num += cent / 1000; cent %= 1000;
        num += cent / 500; cent %= 500;
        num += cent / 100; cent %= 100;
        num += cent / 50;
        return num;
    }

    /// <summary>
    /// call 收回籌碼動畫(會保留中獎號碼)
    /// </summary>
    public void callRecoverChipAnim(int resultBallID, RL_BetBtnHnd.cbFuncChip callback) {
        // Spots related to the winning number keep their chips; every other spot with a positive
        // amount is swept to DEF_TF_OUT_SIT.
        int[] dontRecoverBtnID = getDontRecoverdBtnID(resultBallID);
        //cal
        List<RL_BetBtnHnd> vecNeedRecoverBtnController = new List<RL_BetBtnHnd>();
        int maxIndex = 0;
        int chipNumMax = 0;

        int len = dontRecoverBtnID.Length;
        for (int i = 0; i < MAX_BET_BTN_NUM; i++) {
            //check
            bool isNeedRecover = true;
            for (int ii = 0; ii < len; ii++) {
                int btnID = dontRecoverBtnID[ii];
                if (i == btnID) {
                    isNeedRecover = false;
                    break;
                }
            }
            if (isNeedRecover) {
                int bet = m_aryBetValue[i];
                if (bet > 0) {
                    //非中獎號碼要收, 需要收的號碼放到 list 中
                    vecNeedRecoverBtnController.Add(m_aryBetBtn[i]);
                    //找最多的籌碼數量, 等動畫全完搬掉後, 才執行callback
                    int chipNum = getChipNum(bet);
                    // The spot with the most chips has the longest animation, so only it receives
                    // callback. maxIndex starts at 0, so if every amount breaks down to zero
                    // chips, the first swept spot still gets it.
                    if (chipNum > chipNumMax) {
                        chipNumMax = chipNum;
                        maxIndex = vecNeedRecoverBtnController.Count - 1;
                    }
                }
            }
        }

        int num = vecNeedRecoverBtnController.Count;
        // With nothing to sweep, callback runs at once, so the caller's sequence still goes on.
        if (num > 0) {
            //play sound
            SndMgr.Play(SndMgr.SE_CHIP_OUT, false, -1, -1);
            for (int i = 0; i < num; i++) {
                RL_BetBtnHnd.cbFuncChip recoverCallback = (i == maxIndex) ? callback : null;
                vecNeedRecoverBtnController[i].onRecoverChipAnim(DEF_TF_OUT_SIT, false, recoverCallback);
            }
        } else if (callback != null) {
            callback();
        }
    }
    /// <summary>
    /// 取得不需要收的號碼(就是中獎號碼相關的按鈕)
    /// </summary>
    /// <param name="resultBallID"></param>
    private int[] getDontRecoverdBtnID(int resultBallID) {
        // Scans all 157 spots and keeps each one whose related list from Result.getRelativeBtnID
        // contains resultBallID; the break keeps a spot from being added twice.
        List<int> vReturn = new List<int>();
        for (int i = 0; i < MAX_BET_BTN_NUM; i++) {
            int[] relatives = RL_UIMgr.Instance.Result.getRelativeBtnID(i);
            int len = relatives.Length;
            for (int ii = 0; ii < len; ii++) {
                int id = relatives[ii];
                if (id == resultBallID) {
                    vReturn.Add(i);
                    break;
                }
            }
        }
        Debug.LogWarning("籌碼回收 周圍保留btnID = [ " + iG_ArrayToString.toString(vReturn.ToArray()) + "]");
        return vReturn.ToArray();
    }

    /// <summary>
    /// 顯示贏錢籌碼
    /// </summary>
    /// <param name="resultBallID">中獎號碼</param>
    /// <param name="callback"></param>
    public void callWinChipAnim(int resultBallID, RL_BetBtnHnd.cbFuncChip callback) {
        // Only spots related to the winning number pay, and those with no amount are skipped.
        int[] dontRecoverBtnIDs = getDontRecoverdBtnID(resultBallID);
        //cal
        int payoutNum = 0;

        int len = dontRecoverBtnIDs.Length;
        for (int i = 0; i < len; i++) {
            int btnID = dontRecoverBtnIDs[i];
            //setting bet
            int setBet = m_aryBetValue[btnID];
            if (setBet == 0) {
                continue;
            }
            //get cover num
            int coverNum = 0;
            // The ID range sets how many numbers a spot covers: 36 or less is one, 37 to 96 two,
            // 97 to 110 three, 111 to 133 four, 134 to 144 six, 145 to 150 twelve and 151 to 156
            // eighteen.
            if (btnID <= 36) {
                coverNum = 1;
            } else if (btnID <= 96) {
                coverNum = 2;
            } else if (btnID <= 110) {
                coverNum = 3;
            } else if (btnID <= 133) {
                coverNum = 4;
            } else if (btnID <= 144) {
                coverNum = 6;
            } else if (btnID <= 150) {
                coverNum = 12;
            } else if (btnID <= 156) {
                coverNum = 18;
            }

            //cal stack num & payout num
            int stackNum = 36 / coverNum;
            // 36 / coverNum is the gross multiple; subtracting one leaves only the winnings,
            // because the stake stays on the spot, which was not swept. Example: 100 on spot 17
            // gives 36 / 1 = 36 and pays 100 * 35 = 3500, while 100 on spot 140 gives 36 / 6 = 6
            // and pays 500.
            int payout = setBet * (stackNum - 1);
            payoutNum += payout;
        }
        // All payouts are summed into one pile at DEF_TF_WIN_SIT, and the pool fires callback when
        // its last chip lands; with no winnings callback runs at once.
        if (payoutNum > 0) {
            RL_UIMgr.Instance.ChipPool.onShowWinChip(DEF_TF_WIN_SIT, payoutNum, callback);
        } else if (callback != null) {
            callback();
        }
    }

    /// <summary>
    /// 清掉按鈕上及贏錢的籌碼
    /// </summary>
    /// <param name="callback"></param>
    public void callCleanWinChip(RL_BetBtnHnd.cbFuncChip callback) {
        //cal
        List<RL_BetBtnHnd> vecCleanBtnController = new List<RL_BetBtnHnd>();
        int maxIndex = 0;
        int chipNumMax = 0;

        // Uses each handler's betChipNum rather than m_aryBetValue, so it counts the chips
        // actually drawn on the spot.
        for (int i = 0; i < MAX_BET_BTN_NUM; i++) {
            RL_BetBtnHnd btnController = m_aryBetBtn[i];
            int chipNum = btnController.betChipNum;
            if (chipNum > 0) {
                vecCleanBtnController.Add(btnController);
                if (chipNum > chipNumMax) {
                    chipNumMax = chipNum;
                    maxIndex = vecCleanBtnController.Count - 1;
                }
            }
        }

        //add
        int cleanNum = RL_UIMgr.Instance.ChipPool.winChipNum;
        // cleanNum, the number of win chips, is compared with the largest per-spot chip count to
        // decide which animation carries callback.
        int len = vecCleanBtnController.Count;
        if (len > 0) {
            for (int i = 0; i < len; i++) {
                // Whichever takes longer carries the callback: the biggest spot's chips when they
                // outnumber the win chips, otherwise the win-chip cleanup. Exactly one of the two
                // receives it.
                RL_BetBtnHnd.cbFuncChip recoverCallback = ((cleanNum < chipNumMax) ?
                    ((i == maxIndex) ? callback : null) :
                    null);
                vecCleanBtnController[i].onRecoverChipAnim(DEF_TF_TAKE_SIT, true, recoverCallback);
            }
            // Win chips are cleaned only inside this branch; when no spot holds chips, callback
            // runs at once and cleanWinChip is not started.
            RL_UIMgr.Instance.ChipPool.cleanWinChip(
                DEF_TF_TAKE_SIT, cleanNum < chipNumMax ? null : callback);
            //play sound
            SndMgr.Play(SndMgr.SE_CHIP_OUT, false, -1, 1);
        } else if (callback != null) {
            callback();
        }
    }
}
