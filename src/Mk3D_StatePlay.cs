/*
 * Runs one play round as a per-frame state machine. Enabling the component enters INIT, and Update
 * calls one handler per state; each handler waits on a flag that an animation callback, sound
 * timer or coroutine sets, then moves to the next state. A round speeds up the monkey, spins the
 * lights and wheel for a fixed time, and stops the wheel on the server's two enemy slots. If the
 * slots match it plays a fight. It then stops the lights on the prize positions and announces the
 * result with frames and voices. When the voices, result display and ack permission are all done,
 * it sends the drawing acknowledgement and waits for the resulting message, ending in NEXT_STATE.
 */
using UnityEngine;
using We5CsvReader;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Stays disabled until something enables it. OnEnable starts a round at INIT, and OnDisable resets
/// every flag through clear, so each enable begins a fresh round.
/// </summary>
public class Mk3D_StatePlay : MonoBehaviour {
    /// <summary>
    /// Update has no case for NONE, WAIT or NEXT_STATE, so in those states the component idles
    /// until it is disabled or the state is changed from outside.
    /// </summary>
    public enum State {
        NONE = 0,
        WAIT,
        INIT,
        SPIN_INIT,
        STOP_REEL,
        CHK_INTO_BATTLE,
        FIGHT,
        SHOW_RESULT,
        WAIT_SEND_DRAW_ACK,
        WAIT_RECV_RESULTING,
        NEXT_STATE,
    }

    /// <summary>
    /// All timings are in seconds for WaitForSeconds. The two flash counts are passed to the light
    /// ring's StopSpin: 4 when the first enemy slot is 1, 2 for other prize slots.
    /// </summary>
    private readonly float DEF_SPIN_SE_DELAY = 0.5f;
    private readonly float DEF_REEL_SPIN_TIME = 4f;
    private readonly int DEF_FLASH_TIMES_NOR = 4;
    private readonly int DEF_FLASH_TIMES_SP = 2;
    private readonly float DEF_SHOW_RESULT_DELAY = 1f;
    /// <summary>
    /// Never assigned in this class, so it holds 0f and the drawing ack goes out on the coroutine's
    /// next resume.
    /// </summary>
    private readonly float DEF_WAIT_TO_RESULTING;
	private readonly float DEF_GOD_STOP_DELAY = 3f;
	private readonly float DEF_BONUS_STOP_DELAY = 3f;

    #region 狀態
    [HideInInspector]
    public State m_sStu = State.NONE;
    [HideInInspector]
    public State m_sBefStu = State.NONE;
    #endregion 狀態
    #region Flag
    /// <summary>
    /// Index into m_vecPrizeItemList used while the small-award chain steps the light from one
    /// prize position to the next.
    /// </summary>
    private int m_iResIndex;
    /// <summary>
    /// Completion flags written by callbacks and coroutines and polled by Update. Each gate only
    /// moves forward once its flag is true, so a callback that never fires leaves the round stuck
    /// in that state.
    /// </summary>
    private bool m_bMonkeySpdUpOK  = false;
    private bool m_bWheelSpinTimeOut = false;
    private bool m_bReelStop = false;
    private bool m_bFightFinish = false;
    private bool m_bShowResultOK = false;
    private bool m_bSymbolVoiceOK = false;
    private bool m_bResVoiceOK = false;
    private bool m_bCanSendDrawAck = false;
    private bool m_bRecvResulting = false;
    #endregion Flag
    /// <summary>
    /// Holds the most recent stored coroutine so clear can stop it. Each new assignment replaces
    /// the previous handle, and the symbol and result voice waits are started without being stored
    /// here.
    /// </summary>
    IEnumerator m_delay = null;

    private Mk3D_GlobalResource GlobalResource;
    private Monkey3D_SoundMgr SndMgr;
    private Monkey3D_GameData GameData;

    /// <summary>
    /// Copy of the prize item list taken in _stopSpin. Entry 0 is the main prize position; the
    /// later entries are the extra positions lit for spider, witch and dragon awards.
    /// </summary>
    private List<iG04_PrizeItem> m_vecPrizeItemList;

    /// <summary>
    /// Caches the shared singletons and subscribes to the resulting message before any round can
    /// run, so onRecv_GAME_RESULTING can set its flag at any time.
    /// </summary>
    void Start() {
        this.GlobalResource = Mk3D_GlobalResource.Instance;
        this.SndMgr = GlobalResource.SndMgr;
        this.GameData = Monkey3D_GameData.Instance;
        // 訂閱
        Monkey3D_Join_Recv.Instance.dgResulting += this.onRecv_GAME_RESULTING;
        // Disabling here keeps Update idle and triggers OnDisable's clear, so the round waits
        // until another component enables it.
        this.enabled = false;
    }

    /// <summary>
    /// Runs one state handler per frame. A handler that changes m_sStu takes effect on the next
    /// frame, so each state advances at most one step per frame.
    /// </summary>
    void Update() {
        switch (m_sStu) {
            case State.INIT:
                this._init();
                break;
            case State.SPIN_INIT:
                this._spinInit();
                break;
            case State.STOP_REEL:
                this._stopReel();
                break;
            case State.CHK_INTO_BATTLE:
                this._chkIntoBattle();
                break;
            case State.FIGHT:
                this._fight();
                break;
            case State.SHOW_RESULT:
                this._showResult();
                break;
            case State.WAIT_SEND_DRAW_ACK:
                this._waitSendDrawAck();
                break;
            case State.WAIT_RECV_RESULTING:
                this._waitRecvResulting();
                break;
        }
    }

    void OnEnable() {
        this.m_sStu = State.INIT;
    }

    /// <summary>
    /// Disabling mid-round stops the timeout check and the stored coroutine, so a later enable
    /// restarts cleanly at INIT.
    /// </summary>
    void OnDisable() {
        this.clear();
    }

    /// <summary>
    /// Records the state being left in m_sBefStu before setting NONE, then clears every gate flag
    /// and the small-award index.
    /// </summary>
    public void clear() {
        this.m_sBefStu = this.m_sStu;
        this.m_sStu = State.NONE;
        this.m_iResIndex = 0;
        this.m_bMonkeySpdUpOK = false;
        this.m_bWheelSpinTimeOut = false;
        this.m_bReelStop = false;
        this.m_bFightFinish = false;
        this.m_bShowResultOK = false;
        this.m_bSymbolVoiceOK = false;
        this.m_bResVoiceOK = false;
        this.m_bCanSendDrawAck = false;
        this.m_bRecvResulting = false;
        GlobalResource.TimeOutChk.Stop();
        // Only the coroutine currently held in m_delay is stopped; it is nulled so a second clear
        // does not stop it again.
        if (m_delay != null) {
            this.StopCoroutine(m_delay);
            this.m_delay = null;
        }
    }

    /// <summary>
    /// Moves straight to SPIN_INIT, hides the bet panel, and starts the monkey speed-up animation
    /// whose callback opens the SPIN_INIT gate.
    /// </summary>
    private void _init() {
		this.trace("### PlayState ###");
        this.m_sBefStu = m_sStu;
        this.m_sStu = State.SPIN_INIT;
        this.GlobalResource.BetPanelMgr.m_betBtnMgr.showStopBetting();
        this.GlobalResource.BetPanelMgr.fadeOut(null);
        this.m_bMonkeySpdUpOK = false;
        this.GlobalResource.MonkeyFlyHnd.setShow(Mk3D_MonkeyFlyHnd.FlyStu.SPEED_UP, this._onSpeedUpOK);
        this.SndMgr.Play(this.SndMgr.NOR_SE_LIGHT_START, volume: -1);
		Monkey3D_TimeOutChk chk = this.GlobalResource.TimeOutChk;
		float timeOutTime = 0;

        // The server's enemy slots need at least two entries. Differing slots mean no battle and
        // use the no-battle timeout. Matching slots pick a per-enemy timeout; for example [3,3]
        // uses the princess time. A matching value outside 1 to 4 leaves the timeout at 0.
        List<SByte> vecEnemySlot = this.GameData.m_prizeInfo.m_vecEnemySlot;
		if (vecEnemySlot[0] != vecEnemySlot[1]) {
			timeOutTime = chk.DEF_NO_BATTLE_TIME;
		} else {
	        switch (vecEnemySlot[0]) {
	            // 蜘蛛戰鬥
	            case 4:
					timeOutTime = chk.DEF_SPIDER_TIME;
	                break;
	            // 小魔女戰鬥
	            case 3:
					timeOutTime = chk.DEF_PRINCESS_TIME;
	                break;
	            // 龍戰鬥
	            case 2:
					timeOutTime = chk.DEF_DRAGON_TIME;
	                break;
	            // 神將戰鬥
	            case 1:
					timeOutTime = chk.DEF_GOD_TIME;
	                break;
	        }
		}

		// Arms the timeout watchdog for the whole round. clear stops it when the component is
		// disabled.
		chk.StartCD(timeOutTime, chk.DEF_DELAY_SPIN_WAIT_ADD, "SpinState");
    }

    /// <summary>
    /// Polls until the speed-up animation reports done, then starts the light ring and wheel
    /// together and schedules the wheel stop.
    /// </summary>
    private void _spinInit() {
        if (this.m_bMonkeySpdUpOK) {
            this.m_sBefStu = m_sStu;
            this.m_sStu = State.STOP_REEL;
            // Stores the round start as DateTime ticks in the shared game data.
            this.GameData.m_iStartRun = DateTime.Now.Ticks;

            // 開始投注以後，都不顯示中獎訊息了
            Mk3D_BetBarBtnMgr BetBarMgr = GlobalResource.BetPanelMgr.m_betBarMgr;
            // On a final bet error the displayed total bet is zeroed; otherwise only the previous
            // win message is hidden.
            if (this.GameData.m_bFinalBetErr) {
                BetBarMgr.totalBet = 0;
            } else {
                BetBarMgr.unShowBetResultMsg();
            }

            // The light ring starts from the position of the first history item, so the history
            // list must not be empty.
            this.GlobalResource.MerryLightHnd.StartSpin(this.GameData.m_vecHistoryItem[0].m_cPosition);
            this.GlobalResource.WheelHnd.StartSpin();
            this.GlobalResource.BackgroundHnd.chgSpeed(true);
            this.m_bWheelSpinTimeOut = false;
            this.m_bShowResultOK = false;
            this.m_bSymbolVoiceOK = false;
            this.m_bResVoiceOK = false;
            this.m_bCanSendDrawAck = false;
            //這個Delay是設定轉輪要轉幾秒
            m_delay = this._waitWheelSpin();
            this.StartCoroutine(m_delay);
            this.SndMgr.Play(this.SndMgr.NOR_SE_LIGHT_RUN, volume: -1);
        }
    }

    private void _stopReel() {
        // Wheel Spin 時間到，就要結束轉輪
        if (m_bWheelSpinTimeOut) {
            this.m_sBefStu = m_sStu;
            this.m_sStu = State.CHK_INTO_BATTLE;
            this.m_bReelStop = false;
            // Stops the wheel on the server's enemy slots; _onWheelOK opens the CHK_INTO_BATTLE
            // gate once the reels have settled.
            this.GlobalResource.WheelHnd.StopSpin(GameData.m_prizeInfo.m_vecEnemySlot, this._onWheelOK);
        }
    }

    /// <summary>
    /// Once the reels stop, matching slots lead to FIGHT, where the frame effect chains into the
    /// battle intro and then the fight. Differing slots go directly to stopping the lights and
    /// SHOW_RESULT.
    /// </summary>
    private void _chkIntoBattle() {
        if (this.m_bReelStop) {
            this.m_sBefStu = m_sStu;
            List<sbyte> vecEnemySlot = GameData.m_prizeInfo.m_vecEnemySlot;
            if (vecEnemySlot[0] == vecEnemySlot[1]) { //如果Server傳來的是一樣的表示觸發中獎
                //進入戰鬥的情況
                this.GlobalResource.WheelHnd.PlayFrameEffect(this._onLineEffectOK); // 亮框 0 號特效
                this.SndMgr.Play(this.SndMgr.NOR_SE_REEL, volume: -1);
                this.m_bFightFinish = false;
                this.m_sStu = State.FIGHT;
            } else {
                //非戰鬥的情況
                this._stopSpin();
                this.m_sStu = State.SHOW_RESULT;
            }
        }
    }

    /// <summary>
    /// Runs after the fight animation's callback. A losing fight (prize type 0) stops the lights
    /// immediately; a win adds an enemy-specific pause before _stopSpin.
    /// </summary>
    private void _fight() {
        if (this.m_bFightFinish) {
            //踏入這裡表示戰鬥播放完畢
            this.m_sBefStu = m_sStu;
            this.m_sStu = State.SHOW_RESULT;
            if (GameData.m_prizeInfo.m_cPrizeType == 0) {
                this._stopSpin();
            } else {
                switch (GameData.m_prizeInfo.m_vecEnemySlot[0]) {
                    case 2:
                        // Dragon win: the big-win clip plays with the music stopped, the fight BGM
                        // restarts at half volume after the clip's length, and the lights stop
                        // after the same delay.
                        AudioClip ac = SndMgr.FT_SE_BIG_WIN;
                        SndMgr.StopMusic();
                        SndMgr.Play(ac, false, volume: -1);
                        SndMgr.DelayPlay(GameData.getFightBGM(), ac.length, true, volume: 0.5f);
                        m_delay = _delayToStop(ac.length);
                        this.StartCoroutine(m_delay);
                        break;
                    case 1:
                        // God win waits DEF_GOD_STOP_DELAY (3 s) before stopping the lights;
                        // spider and witch wins stop at once.
                        m_delay = _delayToStop(DEF_GOD_STOP_DELAY);
                        this.StartCoroutine(m_delay);
                        break;
                    default:
                        this._stopSpin();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// m_bShowResultOK comes from _waitResultVoiceOK on the no-prize path or from the full-screen
    /// award callback on the prize path.
    /// </summary>
    private void _showResult() {
        if (this.m_bShowResultOK) {
            this.m_sBefStu = m_sStu;
            this.m_sStu = State.WAIT_SEND_DRAW_ACK;
            this.GlobalResource.WheelHnd.fadeOut();
            // Must run after m_vecPrizeItemList was filled by _stopSpin, because _showAwards reads
            // entry 0.
            this._showAwards();
        }
    }

    /// <summary>
    /// All three gates must be true. On the prize path, ack permission comes right away for slots 2
    /// to 4 but only after _stopBonus for slot 1. On the no-prize path it comes from the normal
    /// flash callback.
    /// </summary>
    private void _waitSendDrawAck() {
        if (this.m_bSymbolVoiceOK && this.m_bResVoiceOK && this.m_bCanSendDrawAck) {
            this.m_sBefStu = m_sStu;
            this.m_sStu = State.WAIT_RECV_RESULTING;
            this.m_delay = _waitToSendDrawAck();
            this.StartCoroutine(m_delay);
        }
    }

    /// <summary>
    /// Sends the drawing acknowledgement to the server after the wait, then releases the stored
    /// handle.
    /// </summary>
    private IEnumerator _waitToSendDrawAck() {
        yield return new WaitForSeconds(this.DEF_WAIT_TO_RESULTING);
        this.GameData.printRunTime("開獎時間");
        Monkey3D_Join_Send.Instance.Send_Drawing_Ack();
        this.StopCoroutine(m_delay);
        m_delay = null;
    }

    /// <summary>
    /// Ends the round once the server's resulting message has arrived; NEXT_STATE has no handler
    /// here.
    /// </summary>
    private void _waitRecvResulting() {
        if (this.m_bRecvResulting) {
            this.m_sBefStu = m_sStu;
            this.m_sStu = State.NEXT_STATE;
        }
    }

    /// <summary>
    /// Invoked through the dgResulting subscription made in Start. It only sets a flag, so a
    /// message that arrives early is still honoured when WAIT_RECV_RESULTING is reached.
    /// </summary>
    public void onRecv_GAME_RESULTING() {
        this.m_bRecvResulting = true;
    }

    private void _onSpeedUpOK() {
        this.m_bMonkeySpdUpOK = true;
    }

    /// <summary>
    /// Fixed spin length of DEF_REEL_SPIN_TIME (4 s) before STOP_REEL may stop the wheel.
    /// </summary>
    private IEnumerator _waitWheelSpin() {
        yield return new WaitForSeconds(DEF_REEL_SPIN_TIME);
        this.m_bWheelSpinTimeOut = true;
    }

    private void _onWheelOK() {
        this.m_bReelStop = true;
    }

    /// <summary>
    /// Second step of the battle intro: after the line frame effect, the monkey plays its
    /// into-battle animation.
    /// </summary>
    private void _onLineEffectOK() {
        this.trace("_onLineEffectOK 連線特效播畢 -> 悟空播放進入戰鬥的狀態動畫");
        this.GlobalResource.MonkeyFlyHnd.setShow(Mk3D_MonkeyFlyHnd.FlyStu.INTO_BATTLE, this._onIntoAniOK);
        this.SndMgr.Play(this.SndMgr.NOR_SE_INTO_BATTLE, volume: -1);
    }

    /// <summary>
    /// Third step: the background and wheel are hidden, the fight BGM loops at half volume, and the
    /// fight is shown for the first enemy slot.
    /// </summary>
    private void _onIntoAniOK() {
        this.trace("_onIntoAniOK 進入戰鬥的狀態動畫播畢 -> 顯示戰鬥畫面");
        this.GlobalResource.BackgroundHnd.Stop();
        this.GlobalResource.WheelHnd.fadeOut();
        this.SndMgr.Play(this.GameData.getFightBGM(), true, volume: 0.5f);
        int enemy = this.GameData.m_prizeInfo.m_vecEnemySlot[0];
        // Any nonzero prize type counts as a win, and the shared random seed is passed to the
        // fight display.
        bool isWin = !(this.GameData.m_prizeInfo.m_cPrizeType == 0); //是否贏了
        this.GlobalResource.FightMgr.showFight(enemy, this.GameData.m_iRandomSeed, isWin, this._onFightOK);
    }

    private void _onFightOK() {
        this.m_bFightFinish = true;
    }

    //戰鬥結束後狀態
    private IEnumerator _delayToStop(float delayTime) {
        // Used by _fight to hold the light stop until the win sound or god delay has finished.
        yield return new WaitForSeconds(delayTime);
        this._stopSpin();
        this.StopCoroutine(this._delayToStop(delayTime));
    }

    //進入戰鬥或者沒有進入戰鬥(結束旋轉)
    private void _stopSpin() {
        // Stores the prize list and stops the light ring on the first prize position. Prize rounds
        // use the special flash and result callbacks; other rounds use the normal ones.
        this.m_vecPrizeItemList = GameData.m_prizeInfo.m_vecPrizeItemList;
        // 先檢查是否有中獎
        if (GameData.m_prizeInfo.m_cPrizeType != 0) {
            // Example: slot 1 flashes 4 times with no delay, while slot 4 flashes 2 times after
            // 0.5 s.
            bool isNorType = (GameData.m_prizeInfo.m_vecEnemySlot[0] == 1);
            int flashTimes = isNorType ? DEF_FLASH_TIMES_NOR : DEF_FLASH_TIMES_SP;
            float delay = isNorType ? 0 : 0.5f;
            this.GlobalResource.MerryLightHnd.StopSpin(this.m_vecPrizeItemList[0].m_cPrizePosition, 
                GameData.m_prizeInfo.m_cBaccaratPrize, this._onSpFlashOK, this._onSpResult, flashTimes, delay);
        } else {
            this.GlobalResource.MerryLightHnd.StopSpin(this.m_vecPrizeItemList[0].m_cPrizePosition, 
                GameData.m_prizeInfo.m_cBaccaratPrize, this._onNorFlashOK, this._onNorResult);
        }
    }

    /// <summary>
    /// Normal result. Without a battle, the monkey slows down and the background returns to normal
    /// speed; after a lost fight, the fight view fades out. The baccarat voice and the light voice
    /// are then queued back to back.
    /// </summary>
    private void _onNorResult() {
        // 若非戰鬥則恢復監獄畫面
        if (this.GameData.m_prizeInfo.m_vecEnemySlot[0] != this.GameData.m_prizeInfo.m_vecEnemySlot[1]) {
            this.GlobalResource.MonkeyFlyHnd.setShow(Mk3D_MonkeyFlyHnd.FlyStu.SPEED_DOWN);
            this.GlobalResource.BackgroundHnd.chgSpeed(false);
        } 
        else {
            this.GlobalResource.FightMgr.fadeOut();
        }
        AudioClip bc = _getBaccaratClip();
        AudioClip lc = _getLightClip();
        // The light voice starts at the returned wait plus the baccarat clip length. The result
        // gates open after the sum of both clip lengths.
        float delaySec = SndMgr.WaitPlay(bc, volume: -1);
        SndMgr.DelayPlay(lc, delaySec + bc.length, volume: -1);
        m_delay = this._waitResultVoiceOK(lc.length + bc.length);
        this.StartCoroutine(m_delay);
    }

    private IEnumerator _waitResultVoiceOK(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        this.m_bShowResultOK = true;
        this.m_bResVoiceOK = true; // 因為這2個音效播放時間都是固定的，所以直接說OK
        this.StopCoroutine(this._waitResultVoiceOK(waitTime));
    }

    /// <summary>
    /// On the normal path the ack gate opens as soon as the flashing ends.
    /// </summary>
    private void _onNorFlashOK() {
        this.GlobalResource.MerryLightHnd.showResult(this.m_vecPrizeItemList[0].m_cPrizePosition);
        this.m_bCanSendDrawAck = true;
    }

    /// <summary>
    /// Unmarks the main prize light, resets the small-award index, and branches by enemy: spider
    /// and witch step through extra positions, dragon shoots balls, god shows the bonus.
    /// </summary>
    private void _onSpFlashOK() {
        this.GlobalResource.MerryLightHnd.m_vecLightHnd[(int)this.m_vecPrizeItemList[0].m_cPrizePosition].showIsResult(false);
        m_iResIndex = 0;
        switch (GameData.m_prizeInfo.m_vecEnemySlot[0]) {
            case 4: // 蜘蛛
                this._smallAwardInit();
                break;
            case 3: // 魔女
                this._smallAwardInit();
                break;
            case 2: // 龍
                this._bigAwardShow();
                break;
            case 1: // 神
                this._bonusAwardShow();
                break;
        }
    }

    /// <summary>
    /// Steps the light from item i-1 to item i, and each stop calls back here. With 3 items, the
    /// index goes 1, then 2, then 3, and at 3 Count is no longer greater, so _onShowRes ends the
    /// chain.
    /// </summary>
    private void _smallAwardInit() {
        this.m_iResIndex++;
        if (this.m_vecPrizeItemList.Count > this.m_iResIndex) {
            this.SndMgr.Play(this.SndMgr.NOR_SE_WIN_RUN);
            this.GlobalResource.MerryLightHnd.StartSpin(this.m_vecPrizeItemList[m_iResIndex - 1].m_cPrizePosition, true);
            this.GlobalResource.MerryLightHnd.StopSpin(this.m_vecPrizeItemList[m_iResIndex].m_cPrizePosition, -1, this._onSmallStop);
        } else {
            this._onShowRes();
        }
    }

    private void _onSmallStop() {
        this.GlobalResource.MerryLightHnd.m_vecLightHnd[(int)this.m_vecPrizeItemList[m_iResIndex].m_cPrizePosition].showIsResult(false);
        this._smallAwardInit();
    }

    /// <summary>
    /// Skips entry 0, the main prize, and hands only the extra prize items to the ball-shooting
    /// award.
    /// </summary>
    private void _bigAwardShow() {
        List<iG04_PrizeItem> vecItemList = new List<iG04_PrizeItem>();
        for (int i = 1, LEN = this.m_vecPrizeItemList.Count; i < LEN; ++i) {
            vecItemList.Add(this.m_vecPrizeItemList[i]);
        }
        this.GlobalResource.AwardShootMgr.showHitBallAward(vecItemList, this._onShowRes, this._onEfftOK);
        this.SndMgr.Play(this.SndMgr.NOR_SE_WIN_HIT);
    }


    /// <summary>
    /// Unmarks every prize light when the shooting effect finishes; _onShowRes marks them again.
    /// </summary>
    void _onEfftOK() {
        for (int i = 0, LEN = this.m_vecPrizeItemList.Count; i < LEN; ++i) {
            this.GlobalResource.MerryLightHnd.m_vecLightHnd[(int)m_vecPrizeItemList[i].m_cPrizePosition].showIsResult(false);
        }
    }

    /// <summary>
    /// Only the god slot (1) shows the full-screen award from this callback. The other enemies
    /// reach it through _onShowRes after their extra awards.
    /// </summary>
    private void _onSpResult() {
        if (GameData.m_prizeInfo.m_vecEnemySlot[0] == 1) {
            this.GlobalResource.FightMgr.fadeOut();
            this.GlobalResource.AwardFullScrHnd.showAward(this.GameData.m_prizeInfo.m_cPrizeType, this._onAwardShowOK);
        }
    }

    /// <summary>
    /// Marks the main prize light and starts the symbol voice timer that sets m_bSymbolVoiceOK.
    /// </summary>
    private void _bonusAwardShow() {
        this.GlobalResource.MerryLightHnd.m_vecLightHnd[(int)this.m_vecPrizeItemList[0].m_cPrizePosition].showIsResult(true);
        AudioClip ac = this._getSymbolClip();
        this.SndMgr.Play(ac);
        this.StartCoroutine(this._waitSymbolVoice(ac.length));
    }

    /// <summary>
    /// Marks every prize light, then plays the symbol voice and shows the full-screen award, whose
    /// callback opens the SHOW_RESULT gate.
    /// </summary>
    private void _onShowRes() {
        for (int i = 0, LEN = this.m_vecPrizeItemList.Count; i < LEN; ++i) {
            this.GlobalResource.MerryLightHnd.m_vecLightHnd[(int)this.m_vecPrizeItemList[i].m_cPrizePosition].showIsResult(true);
        }
        AudioClip ac = this._getSymbolClip();
        this.SndMgr.Play(ac);
        this.StartCoroutine(this._waitSymbolVoice(ac.length));
        this.GlobalResource.FightMgr.fadeOut();
        this.GlobalResource.AwardFullScrHnd.showAward(this.GameData.m_prizeInfo.m_cPrizeType, this._onAwardShowOK);
    }

    private void _onAwardShowOK() {
        this.m_bShowResultOK = true;
    }

    private IEnumerator _waitSymbolVoice(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        this.m_bSymbolVoiceOK = true;
        this.StopCoroutine(this._waitSymbolVoice(waitTime));
    }

    private IEnumerator _waitResVoice(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        this.m_bResVoiceOK = true;
        this.StopCoroutine(this._waitResVoice(waitTime));
    }

    /// <summary>
    /// Shows the main prize in the normal frame, and logs to the server if entry 0 of the game
    /// data's prize list no longer matches the stored copy.
    /// </summary>
    private void _showAwards() {
        this.GlobalResource.AwardFrameHnd.m_norHnd.showResult(this.m_vecPrizeItemList[0]);
        if (GameData.m_prizeInfo.m_vecPrizeItemList[0].m_cPrizePosition != m_vecPrizeItemList[0].m_cPrizePosition) {
            Monkey3D_Join_Send.Instance.Send_Client_Log("___ PrizePos Err ___");
        }
        AudioClip nrf = SndMgr.NOR_SE_RUSULT_FRAME;
        SndMgr.Play(nrf);
        // Prize rounds announce the baccarat and light voices and open the result gate after both
        // lengths. Slot 1 also rolls the bonus number and delays ack permission until _stopBonus.
        if (GameData.m_prizeInfo.m_cPrizeType != 0) {
            AudioClip bc = this._getBaccaratClip();
            AudioClip lc = this._getLightClip();
            this.SndMgr.Play(bc);
            this.SndMgr.DelayPlay(lc, bc.length);
            this.StartCoroutine(this._waitResVoice(bc.length + lc.length));
            this.GlobalResource.AwardFrameHnd.m_splHnd.showResult(GameData.m_prizeInfo.m_cPrizeType);
            if (GameData.m_prizeInfo.m_vecEnemySlot[0] != 1) {
                this.m_bCanSendDrawAck = true;
            } else {
                this.GlobalResource.BonusNumHnd.showRandomNum(GameData.m_prizeInfo.m_iBonusValue, GameData.m_iRandomSeed);
                this.SndMgr.Play(this.SndMgr.NOR_SE_BONUS_SHOW);
                this.m_delay = _stopBonus();
                this.StartCoroutine(m_delay);
            }
        } else {
            // No-prize rounds wait for the longer of the frame sound and the symbol voice, for
            // example 1.2 s if those clips last 1.2 s and 0.8 s.
            AudioClip ac = this._getSymbolClip();
            this.SndMgr.Play(ac);
            this.StartCoroutine(this._waitSymbolVoice((nrf.length > ac.length) ? nrf.length : ac.length));
        }
    }

    /// <summary>
    /// After DEF_BONUS_STOP_DELAY (3 s) the bonus value is revealed and the drawing ack is allowed.
    /// </summary>
    private IEnumerator _stopBonus() {
        yield return new WaitForSeconds(DEF_BONUS_STOP_DELAY);
        this.GlobalResource.BonusNumHnd.showBonus();
        this.m_bCanSendDrawAck = true;
        this.SndMgr.Play(this.SndMgr.NOR_SE_BONUS_STOP);
        this.StopCoroutine(m_delay);
        m_delay = null;
    }

    /// <summary>
    /// Maps the baccarat result 0, 1 or 2 to a voice clip; any other value returns null.
    /// </summary>
    private AudioClip _getBaccaratClip() {
        int BaccaratPrize = GameData.m_prizeInfo.m_cBaccaratPrize;
        AudioClip bc = null;
        switch(BaccaratPrize) {
            case 0:
                bc = this.SndMgr.NOR_VOICE_BAKER;
                break;
            case 1:
                bc = this.SndMgr.NOR_VOICE_TIE;
                break;
            case 2:
                bc = this.SndMgr.NOR_VOICE_PLEAYER;
                break;
        }
        return bc;
    }


    /// <summary>
    /// Picks a voice by the first prize item's symbol person (1 to 4) and color (1 to 3); for
    /// example person 2 with color 3 gives NOR_VOICE_BOY_Y. Any other combination returns null.
    /// </summary>
    private AudioClip _getLightClip() {
        int symbolPerson = m_vecPrizeItemList[0].m_cSymbolPeople;
        int symbolColor = m_vecPrizeItemList[0].m_cSymbolColor;
        AudioClip lc = null;
        switch (symbolPerson) {
            case 1:
                switch (symbolColor) {
                    case 1:
                        lc = this.SndMgr.NOR_VOICE_MONKEY_R;
                        break;
                    case 2:
                        lc = this.SndMgr.NOR_VOICE_MONKEY_G;
                        break;
                    case 3:
                        lc = this.SndMgr.NOR_VOICE_MONKEY_Y;
                        break;
                }
                break;
            case 2:
                switch (symbolColor) {
                    case 1:
                        lc = this.SndMgr.NOR_VOICE_BOY_R;
                        break;
                    case 2:
                        lc = this.SndMgr.NOR_VOICE_BOY_G;
                        break;
                    case 3:
                        lc = this.SndMgr.NOR_VOICE_BOY_Y;
                        break;
                }
                break;
            case 3:
                switch (symbolColor) {
                    case 1:
                        lc = this.SndMgr.NOR_VOICE_MONK_R;
                        break;
                    case 2:
                        lc = this.SndMgr.NOR_VOICE_MONK_G;
                        break;
                    case 3:
                        lc = this.SndMgr.NOR_VOICE_MONK_Y;
                        break;
                }
                break;
            case 4:
                switch (symbolColor) {
                    case 1:
                        lc = this.SndMgr.NOR_VOICE_BULL_R;
                        break;
                    case 2:
                        lc = this.SndMgr.NOR_VOICE_BULL_G;
                        break;
                    case 3:
                        lc = this.SndMgr.NOR_VOICE_BULL_Y;
                        break;
                }
                break;
        }
        return lc;
    }

    /// <summary>
    /// Maps the first prize item's symbol person 1 to 4 to a symbol sound; any other value returns
    /// null.
    /// </summary>
    private AudioClip _getSymbolClip() {
        int symbolPerson = this.m_vecPrizeItemList[0].m_cSymbolPeople;
        AudioClip ac = null;
        switch(symbolPerson) {
            case 1:
                ac = this.SndMgr.NOR_SE_SYMBOL_MONKEY;
                break;
            case 2:
                ac = this.SndMgr.NOR_SE_SYMBOL_BOY;
                break;
            case 3:
                ac = this.SndMgr.NOR_SE_SYMBOL_MONK;
                break;
            case 4:
                ac = this.SndMgr.NOR_SE_SYMBOL_BULL;
                break;
        }
        return ac;
    }

    /// <summary>
    /// Prefixes the current time unless bShowTime is false, then writes the text both to the Unity
    /// log as a warning and to DebugConsole with the given message type.
    /// </summary>
    private void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL) {
        string str = bShowTime ? DateTime.Now + " " : string.Empty;
        str += msg;
        Debug.LogWarning(str);
        DebugConsole.Log(str, msgType);
    }
}
