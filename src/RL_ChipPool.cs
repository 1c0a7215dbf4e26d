/*
 * Pools chip sprites cloned from m_goChipBase and builds the pile of winnings shown after a round.
 * Awake prewarms five inactive clones. getPoolFromChip hands out the longest-idle chip or makes a
 * new one, and setChipToPool stops its tweens and parks it inactive again. onShowWinChip breaks an
 * amount into denominations, moves that many chips into m_vecWinChip and starts a coroutine that
 * flies them one by one into stacks. cleanWinChip later flies the same chips to a target, returns
 * them all to the pool and calls back. m_vecWinChip is the state both coroutines share, and
 * winChipNum exposes its count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 籌碼池, 含贏錢時的籌碼處理
/// </summary>
public class RL_ChipPool : MonoBehaviour {
    public GameObject m_goChipBase;

    /// <summary>
    /// Idle chips are kept inactive and parented under this object; m_vecWinChip holds the chips
    /// currently shown as winnings.
    /// </summary>
    private List<UISprite> m_vecChipPool;
    private List<UISprite> m_vecWinChip;

    private Transform m_tf;
    /// <summary>
    /// The template's depth plus RL_BetBtnHnd.DEF_DEPTH_BASE; win chip i is drawn at this depth
    /// plus i, so later chips cover earlier ones.
    /// </summary>
    private int m_iBaseDepth;

    private RL_SoundMgr SndMgr;

    private readonly float DEF_CHIP_MOVE_TIME = 0.4f;
    private readonly float DEF_CHIP_TAKE_TIME = 0.2f;
    private readonly int DEF_CHIP_CREATE_MIN_NUM = 5;
    /// <summary>
    /// A stack normally holds DEF_CHIP_STACK_NUM chips; above DEF_CHIP_DEF_MAX_NUM (80) chips, the
    /// pile is split into DEF_CHIP_MAX_STACK stacks instead.
    /// </summary>
    private readonly int DEF_CHIP_STACK_NUM = 20;
    private readonly int DEF_CHIP_MAX_STACK = 4;
    private readonly int DEF_CHIP_DEF_MAX_NUM = 20*4;
    private readonly int DEF_CHIP_WIDTH = 33;

    /// <summary>
    /// WinChip 數量
    /// </summary>
    public int winChipNum {
        get { return m_vecWinChip.Count; }
    }

    private void Awake() {
        //init
        m_vecChipPool = new List<UISprite>();
        m_vecWinChip = new List<UISprite>();
        m_tf = transform;
        m_iBaseDepth = m_goChipBase.GetComponent<UISprite>().depth + RL_BetBtnHnd.DEF_DEPTH_BASE;
        //create
        for (int i = 0; i < DEF_CHIP_CREATE_MIN_NUM; i++) {
            m_vecChipPool.Add(creadClip());
        }
    }

    private void Start() {
        SndMgr = RL_UIMgr.Instance.SndMgr;
        // Disabling the behaviour stops its per-frame messages only; coroutines started later with
        // StartCoroutine still run on a disabled MonoBehaviour.
        enabled = false;
    }

    public void init() {
    }

    public void clear() {
    }

    /// <summary>
    /// 製作一個籌碼物件
    /// </summary>
    /// <param name="tfParent"></param>
    /// <param name="bActive"></param>
    public UISprite creadClip(Transform tfParent = null, bool bActive = false) {
        // Each clone starts at local origin with unit scale under tfParent (this object by
        // default) and stays inactive unless bActive is set.
        GameObject newClip = Instantiate(m_goChipBase) as GameObject;
        Transform tfNewClip = newClip.transform;
        if (tfParent == null) {
            tfParent = m_tf;
        }
        tfNewClip.parent = tfParent;
        tfNewClip.localPosition = Vector3.zero;
        tfNewClip.localScale = Vector3.one;
        if (!bActive) {
            newClip.SetActive(false);
        }
        return newClip.GetComponent<UISprite>();
    }

    /// <summary>
    /// 取得一個籌碼
    /// </summary>
    /// <param name="tfParent"></param>
    public UISprite getPoolFromChip(Transform tfParent = null) {
        UISprite newClip = null;
        if (tfParent == null) {
            tfParent = m_tf;
        }
        // 如果池里有chip, 則返回池中的chip
        if (m_vecChipPool.Count > 0) {
            // Chips are taken from the front and returned to the back, so the chip idle longest is
            // reused first.
            newClip = m_vecChipPool[0];
            m_vecChipPool.RemoveAt(0);
            newClip.transform.parent = tfParent;
            newClip.gameObject.SetActive(true);
        } else {// 否则創造新的
            newClip = creadClip(tfParent, true);
        }
        return newClip;
    }

    /// <summary>
    /// 回收籌碼
    /// </summary>
    /// <param name="spt"></param>
    public void setChipToPool(UISprite spt) {
        Transform tfClip = spt.transform;
        // Kills the move and scale tweens left over from cleanup and undoes the doubled scale
        // before parking the chip.
        DOTween.Kill(tfClip);
        tfClip.parent = m_tf;
        tfClip.localScale = Vector3.one;
        spt.gameObject.SetActive(false);
        m_vecChipPool.Add(spt);
    }

    /// <summary>
    /// 贏錢籌碼顯示動畫
    /// </summary>
    /// <param name="anchor"></param>
    /// <param name="winBet"></param>
    /// <param name="callback"></param>
    public void onShowWinChip(Transform anchor, int winBet, RL_BetBtnHnd.cbFuncChip callback) {
        //create chip
        int cent = winBet;
        // Greedy breakdown from the largest unit to the smallest; a remainder under 50 makes no
        // chip. Example: 3500 gives three 1000 chips and one 500 chip.
        int chipNum_10000 = cent / 10000; cent %= 10000;
        int chipNum_5000 = cent / 5000; cent %= 5000;
        int chipNum_1000 = cent / 1000; cent %= 1000;
        int chipNum_500 = cent / 500; cent %= 500;
        int chipNum_100 = cent / 100; cent %= 100;
        int chipNum_50 = cent / 50;
        _createWinChip(anchor, RL_BetBtnHnd.ChipType.bet_10000, chipNum_10000);
        _createWinChip(anchor, RL_BetBtnHnd.ChipType.bet_5000, chipNum_5000);
        _createWinChip(anchor, RL_BetBtnHnd.ChipType.bet_1000, chipNum_1000);
        _createWinChip(anchor, RL_BetBtnHnd.ChipType.bet_500, chipNum_500);
        _createWinChip(anchor, RL_BetBtnHnd.ChipType.bet_100, chipNum_100);
        _createWinChip(anchor, RL_BetBtnHnd.ChipType.bet_50, chipNum_50);
        //start show
        StartCoroutine(_showWinChip(winBet, callback));
    }
    /// <summary>
    /// 創建 WinChip
    /// </summary>
    /// <param name="type"></param>
    private void _createWinChip(Transform anchor, RL_BetBtnHnd.ChipType type, int num) {
        if (num == 0) {
            return;
        }
        for (int i = 0; i < num; i++) {
            UISprite spt = getPoolFromChip();
            // This depth is provisional; _showWinChip reassigns it by each chip's overall index.
            spt.depth = m_iBaseDepth + i;

            // The sprite name is built from the ChipType's integer value.
            spt.spriteName = "bet_chip_" + (int)type;

            Transform tfChip = spt.transform;

            tfChip.parent = anchor;
            // Each chip starts 500 units above the anchor and is moved into place by _showWinChip.
            tfChip.localPosition = new Vector3(0, 500, 0);

            m_vecWinChip.Add(spt);
        }
    }
    /// <summary>
    /// 展示 WinChip Anim
    /// </summary>
    /// <param name="winBet"></param>
    /// <param name="callback"></param>
    IEnumerator _showWinChip(int winBet, RL_BetBtnHnd.cbFuncChip callback)
    {
        Vector3 finalPos = Vector3.zero;
        Vector3 v3 = Vector3.zero;
        int len = m_vecWinChip.Count;
        //determine stack num
        int stackNum = DEF_CHIP_STACK_NUM;
        // Above 80 chips the stack size becomes len / 4 rounded up, so there are at most four
        // stacks. Example: 100 chips give 25 per stack.
        if (len > DEF_CHIP_DEF_MAX_NUM)
        {
            //籌碼過多時, 平均分成 DEF_CHIP_MAX_STACK 疊
            stackNum = len / DEF_CHIP_MAX_STACK + ((len % DEF_CHIP_MAX_STACK == 0) ? 0 : 1);
        }

        int chipIndex = 0;
        int stackIndex = 0;
        for (var i = 0; i < len; i++) {
            //cal position
            chipIndex = i % stackNum;
            stackIndex = i / stackNum;
            int height = chipIndex * RL_BetBtnHnd.DEF_CHIP_HEIGHT;
            // Stacks pair up in rows: even stacks sit at x 0 and odd ones at 33, and each further
            // pair moves down 33 and right 16.5. Example with stackNum 20: chip 65 is stack 3,
            // position 5, so x = 33 + 16.5 = 49.5 and y = -33 + 5 * DEF_CHIP_HEIGHT. Fewer chips
            // than one stack sit at x 16.5.
            v3.x = finalPos.x + ((len < stackNum) ? DEF_CHIP_WIDTH * .5f :
                ((stackIndex % 2) * DEF_CHIP_WIDTH +
                (stackIndex / 2) * DEF_CHIP_WIDTH * .5f));
            v3.y = finalPos.y + (stackIndex / 2) * -DEF_CHIP_WIDTH + height;
            v3.z = finalPos.z;
            //move
            UISprite chip = m_vecWinChip[i];
            chip.depth = m_iBaseDepth + i;
            Tween myTween = chip.transform.DOLocalMove(v3, DEF_CHIP_MOVE_TIME).SetEase(Ease.OutQuad);
            // Only the last chip's tween carries callback; since every move has the same duration
            // and starts in order, it lands last. chipIndex 0 is the base of a new stack and plays
            // the first-chip sound.
            if (i == (len-1)) {
                if(chipIndex == 0)
                {
                    myTween.OnComplete(() => _onMoveOK(true, callback));
                }else
                {
                    myTween.OnComplete(() => _onMoveOK(false, callback));
                }
            } else {
                if (chipIndex == 0) {
                    myTween.OnComplete(() => _onMoveOK(true));
                } else {
                    myTween.OnComplete(() => _onMoveOK(false));
                }
            }
            // Chips start DEF_CHIP_MOVE_INTERVAL apart, so the show lasts about len intervals plus
            // one move time.
            yield return new WaitForSeconds(RL_BetBtnHnd.DEF_CHIP_MOVE_INTERVAL);
        }
        StopCoroutine("_showWinChip");
    }
    /// <summary>
    /// 每個籌碼定位時的動作
    /// </summary>
    private void _onMoveOK(bool isFirstChip, RL_BetBtnHnd.cbFuncChip callback = null)
    {
        //play sound
        AudioClip btnSnd = (isFirstChip ? SndMgr.SE_BET_FIRST_CHIP : SndMgr.SE_BET_ADD_CHIP);
        SndMgr.Play(btnSnd, false, -1, (isFirstChip ? 3 : 4));
        if (callback != null)
        {
            callback();
        }

    }

    /// <summary>
    /// 搬錢
    /// </summary>
    /// <param name="anchor"></param>
    public void cleanWinChip(Transform anchor, RL_BetBtnHnd.cbFuncChip callback) {
        StartCoroutine(_cleanWinChip(anchor, callback));
    }
    /// <summary>
    /// 搬錢
    /// </summary>
    /// <param name="anchor"></param>
    private IEnumerator _cleanWinChip(Transform anchor, RL_BetBtnHnd.cbFuncChip callback) {
        //無順序問題, 所以直接倒着做
        int len = m_vecWinChip.Count;
        // Walks from the top chip down; chip 0 starts last, so its completion returns every win
        // chip to the pool and then fires callback.
        for (int i = len - 1; i >= 0; i--) {
            Transform tfChip = m_vecWinChip[i].transform;
            tfChip.parent = anchor;
            Tween myTween = tfChip.DOLocalMove(Vector3.zero, DEF_CHIP_TAKE_TIME).SetEase(Ease.OutQuad);
            tfChip.DOScale(new Vector3(2f, 2f, 1f), DEF_CHIP_TAKE_TIME);
            if (i == 0) {
                myTween.OnComplete(() => _destoryWinChip(callback));
            }
            yield return new WaitForSeconds(RL_BetBtnHnd.DEF_CHIP_MOVE_INTERVAL);
        }
        StopCoroutine("_cleanWinChip");
    }
    /// <summary>
    /// 消除 winChip
    /// </summary>
    private void _destoryWinChip(RL_BetBtnHnd.cbFuncChip callback) {
        for (int i = 0; i < m_vecWinChip.Count; i++) {
            setChipToPool(m_vecWinChip[i]);
        }
        // Emptying the list brings winChipNum back to zero for the next round.
        m_vecWinChip.Clear();
        if (callback != null)
        {
            callback();
        }
    }
}
