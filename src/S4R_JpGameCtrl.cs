/*
 * Runs the jackpot bonus round as a state machine that Update polls, taking one step per frame.
 * Spin4RichStart plays the title intro, and its callback resets the flags, hooks up the buttons,
 * sends the start request and enables the component. Each State value waits on one flag, set
 * either by a server reply (onRecvStartAck, onRecvSpinAck, onRecvSettleAck) or by an animation
 * callback chain, then starts the next request or animation and moves on. Picks, spins and settles
 * repeat until the settle reply reports a return to the main game. The win is then shown, the
 * round waits for Take, and it ends in EXIT, which IsJpGameFinish reports.
 */
using System.Collections.Generic;
using UnityEngine;

public class S4R_JpGameCtrl : MonoBehaviour
{
    public enum State { NONE, WAIT, WAIT_START_ACK, WAIT_CLICK, WAIT_SPIN_ACK, WAIT_SHOW_REMAIN_RESULT, WAIT_SEND_SETTLE_REQ, WAIT_SETTLE_ACK, SHOW_YOU_WIN, WAIT_TAKE_PRESS, EXIT }

    /// <summary>
    /// These values match the m_iNextStatus codes tested in _waitSettleAck, where 4 keeps the
    /// jackpot round going and 0 returns to the main game.
    /// </summary>
    public enum GAME_STATE
    {
        MAIN_GAME = 0,
        FREE_GAME = 1,
        BONUS_GAME = 2,
        JP_GAME = 4
    };

    public delegate void cbFunc();
    public delegate void cbFuncSpin(int iSelectLocation);

    /// <summary>
    /// Countdown length passed to StartCD before a symbol is picked automatically by
    /// _onCountDownOut.
    /// </summary>
    readonly int DEF_CD_TIME = 5;
    /// <summary>
    /// Bet threshold for m_bWinFullJp: a totalBet of 100 or more sets it, and 99 does not.
    /// </summary>
    readonly int DEF_FULL_JP_BET_GATE = 100;

    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one Instance returns.
    /// </summary>
    static S4R_JpGameCtrl m_Instance;
    S4R_JpGameCtrl.State m_sStu;

    public S4R_JpTitleMgr m_JpTitleMgr;
    public S4R_GoalBarMgr m_GoalBarMgr;
    public S4R_TreasureMgr m_TreasureMgr;
    public S4R_JpBoardMgr m_JpBoardMgr;
    public GameObject m_goMainCntr;
    public S4R_SoundMgr m_SndMgr;

    /// <summary>
    /// Index of the next goal height in m_vecGoalY that the power line must reach; it runs from 0
    /// up to 4.
    /// </summary>
    int m_iWaterLever;
    /// <summary>
    /// Delay between the first pick sound and the repeated second pick sound; it is reset to 1.8
    /// after each use.
    /// </summary>
    float m_fPick1Timer;
    bool m_bPick1Over;
    /// <summary>
    /// Counts plays of the repeating pick-2 sound so the repetition can be cancelled.
    /// </summary>
    int m_iAudioCount;
    /// <summary>
    /// Symbol chosen for the current pick, either by a press or by the countdown; while it is
    /// non-null, _onSymbolBtn ignores further presses until _initFlag clears it.
    /// </summary>
    S4R_UISymbolHnd m_btnHndClicked;
    EventDelegate m_evntDlgtScoreEfft;
    S4R_GameData JpGameData;

    /// <summary>
    /// The flags below are set by server replies or animation callbacks and polled by the state
    /// handlers; _initFlag resets them all together.
    /// </summary>
    bool m_bRecvStartAck;
    bool m_bRecvSpinAck;
    bool m_bRecvSettleAck;
    bool m_bGoalRollingOK;
    bool m_bSetScoresMapOK;
    bool m_bShowYouWinOK;
    bool m_bWinFullJp;

    bool m_bTakePressed;

    /// <summary>
    /// Request senders supplied from outside; each is skipped when null, yet the state still
    /// advances and waits for the matching ack.
    /// </summary>
    public cbFunc m_sendStartReq;
    public cbFuncSpin m_sendSpinReq;
    public cbFunc m_sendSettleReq;

    #region properties

    public static S4R_JpGameCtrl Instance { get { return m_Instance; } }

    public bool IsJpGameFinish { get { return m_sStu == S4R_JpGameCtrl.State.EXIT; } }

    #endregion properties


    void Awake()
    {
        m_Instance = this;

        if (m_GoalBarMgr == null)
        {
            Debug.LogError("m_GoalBarMgr is null");
        }

        if (m_TreasureMgr == null)
        {
            Debug.LogError("m_TreasureMgr is null");
        }

        if (m_JpBoardMgr == null)
        {
            Debug.LogError("m_JpBoardMgr is null");
        }

        // The main container stays hidden until the title intro has finished.
        m_goMainCntr.SetActive(false);
        // Built once, so the same delegate instance goes to showScoreEfft on every pick.
        m_evntDlgtScoreEfft = new EventDelegate(_onScoreEfftOK);
    }

    // Use this for initialization
    void Start()
    {
        // Disabled so Update does not poll until _onTitleShow enables it; JpGameData is only
        // assigned here, so it is null until Start has run.
        enabled = false;
        JpGameData = S4R_GameData.Instance;
    }
	
    // Update is called once per frame
    void Update()
    {
        // States with no case here (NONE, WAIT, EXIT) do nothing.
        switch (m_sStu)
        {
            case State.WAIT_START_ACK:
                _waitStartAck();
                break;
            case State.WAIT_CLICK:
                _waitClick();
                break;
            case State.WAIT_SPIN_ACK:
                _waitSpinAck();
                break;
            case State.WAIT_SHOW_REMAIN_RESULT:
                _waitShowRemainResult();
                break;
            case State.WAIT_SEND_SETTLE_REQ:
                _waitSendSettleReq();
                break;
            case State.WAIT_SETTLE_ACK:
                _waitSettleAck();
                break;
            case State.SHOW_YOU_WIN:
                _showYouWin();
                break;
            case State.WAIT_TAKE_PRESS:
                _waitTakePressed();
                break;
        }

        // Shows the award frame once per goal height the power line passes, at most one per frame;
        // with the line at y 120 and goals 100 and 200, only the first fires until the line
        // reaches 200.
        if (m_iWaterLever < 4)
        {
            if (m_GoalBarMgr.m_pwrHnd.m_tfLineCntr.localPosition.y >=
                m_GoalBarMgr.m_vecGoalY[m_iWaterLever])
            {
                m_SndMgr.Play(m_SndMgr.JP_MINI, false, 0.8f);

                // Show award frame
                m_GoalBarMgr.m_goAwardFrame.transform.localPosition = new Vector3(0,
                    m_GoalBarMgr.m_vecGoalY[m_iWaterLever], 0);
                
                m_GoalBarMgr.m_goAwardFrame.SetActive(true);
                m_iWaterLever++;
            }
        }

        // because sound is not a loop thus do not sync with time so delay the sound for a while
        if (m_bPick1Over)
        {
            // Counts down the gap after JP_PICK_1 before the repeated JP_PICK_2 sound starts.
            m_fPick1Timer -= Time.deltaTime;
            if (m_fPick1Timer <= 0f)
            {
                _onPick2Play();
                m_bPick1Over = false;
                m_fPick1Timer = 1.8f;
            }
        }
    }

    /// <summary>
    /// Resets the three panels, the goal index and the pick-sound timer; _onTitleShow calls it
    /// before each round.
    /// </summary>
    public void init()
    {
        m_GoalBarMgr.init();
        m_TreasureMgr.init();
        m_JpBoardMgr.init();
        m_iWaterLever = 0;
        m_fPick1Timer = 1.8f;
        m_bPick1Over = false;
    }

    /// <summary>
    /// Tears down the panels, unhooks every button and board callback, and disables the component
    /// so Update stops polling; m_sStu is not changed here.
    /// </summary>
    public void clear()
    {
        m_JpTitleMgr.clear();
        m_GoalBarMgr.clear();
        m_TreasureMgr.clear();
        m_JpBoardMgr.clear();
        m_goMainCntr.SetActive(false);

        _rmBtnListener();

        enabled = false;
    }

    public void Spin4RichStart(int totalBet)
    {
        // NONE keeps Update idle while the title plays.
        m_sStu = S4R_JpGameCtrl.State.NONE;

        m_bWinFullJp = totalBet >= DEF_FULL_JP_BET_GATE;
        // S4R_JpTitleMgr calls _onTitleShow only after the title scale tween, a one-second wait
        // and the background fade-in have all finished.
        m_JpTitleMgr.showTitle(_onTitleShow);
        m_SndMgr.Play(m_SndMgr.JP_TRANS, false, 0.8f);
    }

    void _onTitleShow()
    {
        // Flags are reset before the start request so that a leftover ack or click from an earlier
        // round cannot advance the new one.
        init();
        _initFlag();

        _addBtnListener();
        m_goMainCntr.SetActive(true);
        m_JpTitleMgr.fadeOutBk();

        if (m_sendStartReq != null) { m_sendStartReq(); }
        m_sStu = S4R_JpGameCtrl.State.WAIT_START_ACK;

        enabled = true;
    }

    void _waitStartAck()
    {
        if (m_bRecvStartAck)
        {
            // The level indexes JP_BG, so it must lie within that clip list.
            int iJPLevIdx = JpGameData.m_iCurJPLevel;
            Debug.Log("JpGameData.m_iCurJPLevel = " + JpGameData.m_iCurJPLevel);
            Debug.Log("JpGameData.m_iJPTargetScores = " + JpGameData.m_iJPTargetScores);
            m_SndMgr.Play(m_SndMgr.JP_BG[iJPLevIdx], true, 0.8f);

            // The select count starts at 3 for a fresh level and is later replaced by the
            // remaining count from the spin reply.
            m_TreasureMgr.m_txtSelectCount.text = "3";

            m_GoalBarMgr.setGoal(JpGameData.m_iJPTargetScores, iJPLevIdx, false);
            if (iJPLevIdx > 0) { m_SndMgr.Play(m_SndMgr.JP_ARROR, false, 0.8f); }

            // setSymbolReady function need to know whether now is a bigger jp game
            m_TreasureMgr.setSymbolReady(iJPLevIdx, iJPLevIdx == 0, _onSymbolStartOK);

            // if bigger jp game, lock the click
            if (iJPLevIdx != 0) { _rmBtnListener(); }

            // The state moves to WAIT_CLICK at once, but above level 0 no press arrives until
            // _onSymbolStartOK re-adds the listeners and starts the countdown; until then the Take
            // callback and the board's updJpValue hook are detached as well.
            m_sStu = State.WAIT_CLICK;
        }
    }

    void _waitClick()
    {
        if (m_btnHndClicked != null)
        {
            // Sends the chosen symbol's index; the pick-1 sound and m_bPick1Over start the delayed
            // pick-2 sound in Update.
            if (m_sendSpinReq != null) { m_sendSpinReq(m_btnHndClicked.m_index); }
            m_SndMgr.Play(m_SndMgr.JP_PICK_1, false, 0.8f);
            m_bPick1Over = true;

            m_sStu = S4R_JpGameCtrl.State.WAIT_SPIN_ACK;
        }
    }

    void _waitSpinAck()
    {
        // Once the spin reply arrives, showClickOpen starts a callback chain: _onScoreRollingOK,
        // then the score effect, then _onScoreEfftOK, which rolls the goal bar and finally sets
        // m_bGoalRollingOK.
        if (m_bRecvSpinAck)
        {
            // start rolling window.
            m_btnHndClicked.showClickOpen(JpGameData.m_iThisJPScores, _onScoreRollingOK);
            m_TreasureMgr.m_txtSelectCount.text = JpGameData.m_iCurLvRemainingJPTimes + string.Empty;

            m_sStu = State.WAIT_SHOW_REMAIN_RESULT;
        }
    }

    void _waitShowRemainResult()
    {
        // wait for rolling window finish
        if (m_bGoalRollingOK)
        {
            // The second argument tells setScoresMap whether any picks remain on this level.
            m_TreasureMgr.setScoresMap(JpGameData.m_vecCurLvJPScoresMap, (JpGameData.m_iCurLvRemainingJPTimes > 0),
                _onSetMapOK);

            m_sStu = State.WAIT_SEND_SETTLE_REQ;
        }
    }

    void _waitSendSettleReq()
    {
        if (m_bSetScoresMapOK)
        {
            if (m_sendSettleReq != null) { m_sendSettleReq(); }
            m_sStu = State.WAIT_SETTLE_ACK;
        }
    }

    void _waitSettleAck()
    {
        if (m_bRecvSettleAck)
        {
            // The values 4 and 0 equal GAME_STATE.JP_GAME and MAIN_GAME; any other value leaves
            // the state unchanged, and because m_bRecvSettleAck stays set the check repeats every
            // frame.
            if (JpGameData.m_iNextStatus == 4)
            {

                // Clears every flag, including the chosen symbol, so the next pick or start ack
                // begins from a clean slate.
                _initFlag();
                // wait for two translation ended to send restart req if game restart
                if (JpGameData.m_iCurLvRemainingJPTimes == 0)
                {
                    if (m_sendStartReq != null) { m_sendStartReq(); }
                    m_sStu = State.WAIT_START_ACK;
                }
                // not restart yet.
                else
                {
                    // Picks remain on this level, so the buttons reopen with a fresh countdown and
                    // no new start request is sent.
                    m_TreasureMgr.setSymbolBtnStatus(S4R_UISymbolHnd.Status.CAN_CLICK);
                    m_TreasureMgr.m_CDHnd.StartCD(DEF_CD_TIME, _onCountDownOut);
                    m_sStu = State.WAIT_CLICK;
                }
            }
            else if (JpGameData.m_iNextStatus == 0)
            {
                // onBroadcastJpAck skips board updates while in SHOW_YOU_WIN, so these settle
                // values stay on screen during the win display.
                m_JpBoardMgr.SetJpValues(JpGameData.m_vecJPValues, true);
                m_JpTitleMgr.showYouWin(JpGameData.m_iFinalJPWin,
                    JpGameData.m_iFinalWinJPType, _onShowYouWinOK);
                m_sStu = S4R_JpGameCtrl.State.SHOW_YOU_WIN;
                // m_iFinalWinJPType indexes JP_WIN and also selects the award sprite in
                // showYouWin.
                m_SndMgr.Play(m_SndMgr.JP_WIN[JpGameData.m_iFinalWinJPType], true, 0.8f);
            }
        }
    }

    void _showYouWin()
    {
        if (m_bShowYouWinOK)
        {
            // Drops any Take press made during the win animation, so only a press after the button
            // is enabled counts.
            m_bTakePressed = false;
            m_JpTitleMgr.m_btnTake.isEnabled = true;

            m_sStu = S4R_JpGameCtrl.State.WAIT_TAKE_PRESS;
        }
    }

    void _waitTakePressed()
    {
        if (m_bTakePressed)
        {
            // clear disables the component, so Update never runs past EXIT, and IsJpGameFinish
            // reports true from here on.
            clear();
            m_sStu = State.EXIT;
        }
    }

    /// <summary>
    /// The network reply hooks only raise flags; the matching state handler acts on them in the
    /// next Update.
    /// </summary>
    public void onRecvStartAck()
    {
        m_bRecvStartAck = true;
    }

    public void onRecvSpinAck()
    {
        m_bRecvSpinAck = true;
    }

    public void onRecvSettleAck()
    {
        m_bRecvSettleAck = true;
    }

    /// <summary>
    /// Refreshes the board values on every broadcast except while the win is being shown.
    /// </summary>
    public void onBroadcastJpAck()
    {
        if (m_sStu != S4R_JpGameCtrl.State.SHOW_YOU_WIN)
        {
            m_JpBoardMgr.SetJpValues(JpGameData.m_vecJPValues, false);
        }
    }


    void _onSymbolBtn(S4R_UISymbolHnd symbolHnd)
    {
        // Accepts only the first press while in WAIT_CLICK, then stops the countdown and locks all
        // symbols.
        if (m_sStu == S4R_JpGameCtrl.State.WAIT_CLICK && m_btnHndClicked == null)
        {
            m_TreasureMgr.m_CDHnd.StopCD();
            m_TreasureMgr.setSymbolBtnStatus(S4R_UISymbolHnd.Status.LOCK_Btn);
            m_btnHndClicked = symbolHnd;
        }
    }

    /// <summary>
    /// Callback from setSymbolReady: opens the symbols, starts the pick countdown and reattaches
    /// all callbacks, which were removed for levels above 0.
    /// </summary>
    void _onSymbolStartOK()
    {
        m_TreasureMgr.setSymbolBtnStatus(S4R_UISymbolHnd.Status.CAN_CLICK);
        m_TreasureMgr.m_CDHnd.StartCD(DEF_CD_TIME, _onCountDownOut);

        _addBtnListener();
    }

    /// <summary>
    /// On timeout with nothing chosen, draws random indices until one lands on a symbol whose score
    /// text object is inactive, then picks that symbol as if it had been pressed.
    /// </summary>
    void _onCountDownOut()
    {
        if (m_btnHndClicked == null)
        {
            int iRandIdx;

            do
            {
                iRandIdx = Random.Range(0, m_TreasureMgr.m_vecSymbolHnd.Count);
            } while (m_TreasureMgr.m_vecSymbolHnd[iRandIdx].m_txtScore.gameObject.activeSelf);

            m_TreasureMgr.setSymbolBtnStatus(S4R_UISymbolHnd.Status.LOCK_Btn);
            m_btnHndClicked = m_TreasureMgr.m_vecSymbolHnd[iRandIdx];
            Debug.Log("chooseTreasure = " + iRandIdx);
        }
    }

    void _onScoreRollingOK()
    {
        m_TreasureMgr.showScoreEfft(m_btnHndClicked.m_tf.localPosition, m_evntDlgtScoreEfft);
        m_SndMgr.Play(m_SndMgr.JP_SCORE_1, false, 0.8f);
    }

    void _onScoreEfftOK()
    {
        m_TreasureMgr.m_twPosEfft.gameObject.SetActive(false);

        // The accumulated score drives both the rolling number and the power line;
        // _onGoalRollingOK fires when the roll ends and releases WAIT_SHOW_REMAIN_RESULT.
        m_GoalBarMgr.rollGoalValue(JpGameData.m_iCurLvAccumulateJPScores, _onGoalRollingOK);
        m_GoalBarMgr.setPower(JpGameData.m_iCurLvAccumulateJPScores, false);
        m_SndMgr.Play(m_SndMgr.JP_SCORE_2, false, 0.8f);

        // The arrow appears once the level target is reached, except on level 3; with target 500
        // and 520 accumulated, level 1 shows it and level 3 does not.
        if(JpGameData.m_iCurLvAccumulateJPScores >= JpGameData.m_iJPTargetScores &&
            JpGameData.m_iCurJPLevel != 3)
        {
            m_GoalBarMgr.m_GlArrwHnd.showAlphaArrow();
        }
    }

    void _onGoalRollingOK()
    {
        m_bGoalRollingOK = true;
    }

    void _onSetMapOK()
    {
        m_bSetScoresMapOK = true;
    }

    void _onShowYouWinOK()
    {
        m_bShowYouWinOK = true;
    }


    void _onTakePress()
    {
        // Stops all music and sound at once; the state change happens in _waitTakePressed on the
        // next Update.
        m_bTakePressed = true;

        m_SndMgr.StopMusic();
        m_SndMgr.StopSound();
    }

    /// <summary>
    /// Leaves m_sStu, m_iWaterLever and the pick-sound timer untouched.
    /// </summary>
    void _initFlag()
    {
        m_bRecvStartAck = false;
        m_bRecvSpinAck = false;
        m_bRecvSettleAck = false;
        m_btnHndClicked = null;
        m_bGoalRollingOK = false;
        m_bSetScoresMapOK = false;
        m_bShowYouWinOK = false;
        m_bTakePressed = false;
    }

    #region add or remove all callbck for buttons

    void _addBtnListener()
    {
        // add btnlistener for symbols
        for (int i = 0, iCount = m_TreasureMgr.m_vecSymbolHnd.Count; i < iCount; ++i)
        {
            m_TreasureMgr.m_vecSymbolHnd[i].m_cbOnBtnPressed = _onSymbolBtn;
        }

        // add callback for take button
        m_JpTitleMgr.m_cbTakePressed = _onTakePress;
        // List.Add allows duplicates, so any existing copy is removed first and updJpValue runs
        // once per board update.
        m_JpBoardMgr.m_vecCB.Remove(m_GoalBarMgr.updJpValue);
        m_JpBoardMgr.m_vecCB.Add(m_GoalBarMgr.updJpValue);
    }

    /// <summary>
    /// Called from clear and from _waitStartAck for levels above 0; it detaches the Take callback
    /// and the board hook together with the symbols.
    /// </summary>
    void _rmBtnListener()
    {
        // remove btnlistener for symbols
        for (int i = 0, iCount = m_TreasureMgr.m_vecSymbolHnd.Count; i < iCount; ++i)
        {
            m_TreasureMgr.m_vecSymbolHnd[i].m_cbOnBtnPressed = null;
        }

        // remove callback for take button
        m_JpTitleMgr.m_cbTakePressed = null;
        m_JpBoardMgr.m_vecCB.Remove(m_GoalBarMgr.updJpValue);
    }

    #endregion add or remove all callbck for buttons

    #region pick_2

    void _onPick2Play()
    {
        // Starts almost at once and repeats every 0.15 s until _onPick2Sound cancels it.
        InvokeRepeating("_onPick2Sound", 0.001f, 0.15f);
    }

    void _onPick2Sound()
    {
        // Channel 2 is stopped first, so each repeat restarts the clip rather than layering it
        // over the last one.
        m_SndMgr.StopSoundbyOrder(2);
        m_SndMgr.PlaySoundByOrder(2, m_SndMgr.JP_PICK_2, 0.5f, false);

        m_iAudioCount++;
        // Cancels after the seventh play, since the counter runs 1 to 7 and 7 is the first value
        // above 6; it is then reset for the next pick.
        if (m_iAudioCount > 6)
        {
            CancelInvoke("_onPick2Sound");
            m_iAudioCount = 0;
        }
    }

    #endregion pick_2
}
