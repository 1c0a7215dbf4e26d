/*
 * Runs the main slot-game round as a stage driven by m_state, which each button and reel callback
 * checks before acting. A spin runs as a coroutine: it sends a spin request, waits for the
 * response that OnCommand stores, passes the result to the reels, and waits for them to stop. It
 * then plays the win lines and either hands off to a bonus or free-game stage through the
 * transition stage, or plays a jackpot or you-win presentation before sending a settle request and
 * returning to READY. Separately, three jackpot rolling values are retargeted from spin and
 * broadcast responses, and a loop that never ends repaints the jackpot boards and info page. A
 * return path from other stages restores the reels, shows the win and waits for a take click.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using lannelio;
using Bralefen.Common;

namespace DraraLio
{
    /// <summary>
    /// Of the stage callbacks, only StartStage and OnCommand do work here; EndStage and UpdateStage
    /// are empty.
    /// </summary>
    class MainGameStage : MonoBehaviour, BaseStage
    {
        /// <summary>
        /// During a normal spin m_state moves READY, START_SPIN, WAIT_STOP, SHOW_ANIMATION,
        /// WAIT_SETTLE, then back to READY. Callbacks compare against it to ignore events that
        /// arrive in the wrong phase.
        /// </summary>
        private const int STATE_NONE = 0;
        private const int STATE_READY = 1;
        private const int STATE_START_SPIN = 2;
        private const int STATE_WAIT_STOP = 3;
        private const int STATE_START_STOP = 4;
        private const int STATE_SHOW_ANIMATION = 5;
        private const int STATE_PLAY_EXTRA_GAME = 6;
        private const int STATE_WAIT_SETTLE = 7;

        /// <summary>
        /// These three arrays are copied into LinePatternModel in Start and reset by
        /// _SetReadySpinFace.
        /// </summary>
        public BulbCtl[] m_bulbs;
        public LineCtl[] m_lines;
        public FrameCtl[] m_frames;

        public SlotMgt m_slotMgt;
        public ListenModel m_listenModel;
        public YouWin m_youWin;
        public TransStage m_transStage;
        public FeatureWinCtl[] m_featureWinCtl;


        /// <summary>
        /// m_jpBoard and m_jpWin are indexed 0..2 in step with m_jpRolling and m_beJPPlaying: index
        /// 0 follows the pjp values, 1 follows jp1 and 2 follows jp2.
        /// </summary>
        public JPBoard[] m_jpBoard;
        [SerializeField]
        JPWin[] m_jpWin;

        /// <summary>
        /// These layers are hidden and restored by ShowMainLayers.
        /// </summary>
        [SerializeField]
        GameObject[] m_mainGameLayers;

        LinePatternModel m_linePatternCtl;
        BtnBarCtl m_btnBarCtl;
        InfoPageCtl m_infoPage;

        /// <summary>
        /// Starts at 0 (STATE_NONE) until StartStage calls _OnReady.
        /// </summary>
        int m_state;
        bool m_beAutoPlayMode = false;
        /// <summary>
        /// Set by a stop click and read both by the wait loop in _StartSpin and by _OnSpinStopable.
        /// </summary>
        bool m_beCallStop = false;
        bool m_beSetedReelPanelResult = false;
        int m_totalBet = 0;
        int m_totalWin = 0;

        bool m_beStopable = false;
        /// <summary>
        /// OnCommand sets this flag and _StartSpin polls it; while it is true, later spin responses
        /// are dropped.
        /// </summary>
        bool m_recvSpinAck = false;
        bool m_recvSettleAck = false;
        bool m_beAllReelStop = false;
        /// <summary>
        /// While an entry is true, _UpdateJPView skips that jackpot, so its board keeps the value
        /// shown during the win presentation. StartStage and each spin response clear all three
        /// entries.
        /// </summary>
        bool[] m_beJPPlaying = new bool[3];
        /// <summary>
        /// OnTakeBtnClick sets this flag; _PlayJPWin and OtherGameBlackFadeInAndBackToMainGame
        /// clear it and then poll it.
        /// </summary>
        bool m_beTakeBtnClick = false;

        bool m_beInitJPRolling = false;
        /// <summary>
        /// Mirrors m_jpBoard by index, so it needs at least as many labels as there are boards.
        /// </summary>
        [SerializeField] UILabel[] m_infoPageJpNumbers;

        private void Start()
        {
            m_btnBarCtl = new BtnBarCtl();
            m_infoPage = new InfoPageCtl();

            // Stop timings are set before any spin; SlotMgt defines their units.
            m_slotMgt.autoStopTime = 600;
            m_slotMgt.singleReelStopDuration = 300;

            // The line-pattern player gets list copies of the inspector arrays plus the reel
            // controls it animates.
            m_linePatternCtl = new LinePatternModel(
                new List<LineCtl>(m_lines)
                , new List<BulbCtl>(m_bulbs)
                , new List<FrameCtl>(m_frames)
                , m_slotMgt.slotCtls);

            // Kept hidden until a bonus transition or a return fade activates it.
            m_transStage.gameObject.SetActive(false);

            // Builds one rolling value per jackpot, each from its own row of ROLLING_JPS, so index
            // 0 uses ROLLING_JP1.
            m_jpRolling = new RollingValue[3];
            for (int i = 0; i < m_jpRolling.Length; i++) {
                m_jpRolling[i] = new RollingValue(ROLLING_JPS[i]);
            }
        } // end Start()

        public void StartStage()
        {
            Utility.Log("Enter Main Game");

            // Reads the last spin response to paint the reel faces, so
            // MG_GameApp.instance.m_cmdMainSpinAck must already be set before this stage starts.
            m_youWin.gameObject.SetActive(false);
            m_slotMgt.onEachReelReadyStop = _OnEachReelReadyStop;
            m_slotMgt.SetReelFace(MG_GameApp.instance.m_cmdMainSpinAck.m_resultSymbols.ToArray());

            foreach (LineCtl line in m_lines) {
                line.Show(false);
            }
            foreach (BulbCtl b in m_bulbs) {
                b.Reset();
            }
            foreach (FeatureWinCtl f in m_featureWinCtl) {
                f.gameObject.SetActive(false);
            }

            // The argument order must match SetCallback's parameters: spin, take, start, info,
            // home, add, sub, then auto-mode change.
            m_btnBarCtl.SetCallback(
                _OnSpinBtnClick,
                OnTakeBtnClick,
                _OnStartBtnClick,
                _OnInfoBtnClick,
                _OnHomeBtnClick,
                _OnAddBtnClick,
                _OnSubBtnClick,
                OnAutoModeChange);

            m_btnBarCtl.SetSlotBarWinMoney(0, true);
            // Clearing these flags lets every jackpot board resume rolling.
            for (int i = 0; i < m_beJPPlaying.Length; i++) {
                m_beJPPlaying[i] = false;
            }

            // Ending with _OnReady puts the stage into READY, which the spin, info and bet buttons
            // require.
            _OnReady();
        } // end StartStage()

        /// <summary>
        /// Started through psJob by _OnSpinBtnClick, and only in READY.
        /// </summary>
        IEnumerator _StartSpin(int totalBet)
        {
            Debug.Log("Start spin");
            m_btnBarCtl.SetState(BtnBarCtl.STATE_CLICK_SPIN);

            // Must run while m_state is still READY, because _SetReadySpinFace returns early in
            // any other state.
            _SetReadySpinFace();

            // If the money check fails, the button bar goes back to ready and m_state is still
            // READY, so the player can try again.
            if (!Utility.CheckMoneyInThemeGate()) {
                m_btnBarCtl.SetState(BtnBarCtl.STATE_SPIN_READY);
                yield break;
            }

            // BGM 跑輪聲
            SoundPlayer.StopMusic();
            SoundPlayer.Play(Sound.instance.SD_08Wheel_01, true);

            // Stays true for the whole round and is cleared only in _OnReady.
            MG_GameApp.instance.lockSyncMoney = true;

            // Shows the balance with the bet taken off. For example, userMoney 100 and totalBet
            // 180 give -80, which is clamped to 0.
            int money = MG_GameApp.instance.userMoney - totalBet;
            if (money < 0) {
                money = 0; // 試玩進來後，還在轉的時候就退出試玩，顯示負分數.
            }
            m_btnBarCtl.SetTopBarMoney(money, true);

            // Recovers the bet index from the line bet. For example, totalBet 90 gives 10, and the
            // index of 10 in the bet-level list is stored. If 10 is missing, IndexOf returns -1,
            // and the setter wraps that to the last index.
            curBetIndex = MG_GameApp.instance.m_cmdMainBetLevelAck.m_betLevel.IndexOf((int)(totalBet / 9));

            // Per-spin flags are reset before Spin so that this spin's callbacks see fresh values.
            m_beCallStop = false;
            m_beSetedReelPanelResult = false;
            m_totalBet = totalBet;
            m_totalWin = 0;
            m_beStopable = false;
            m_recvSpinAck = false;
            m_recvSettleAck = false;
            m_beAllReelStop = false;
            m_beHandup = false;
            m_state = STATE_START_SPIN;
            m_listenModel.Reset();
            m_slotMgt.ClearAllEffect();
            m_slotMgt.ReadyNextSpin();
            // The reels start spinning before the request is sent. In START_SPIN only
            // _OnSpinStopable acts, because the other reel callbacks require WAIT_STOP or
            // START_STOP.
            m_slotMgt.Spin(_OnSpinStopable, _OnSingleReelFinish, _OnAllReelFinish, null);

            Cmd_MainSpinReq req = new Cmd_MainSpinReq();
            req.m_lines = 9;
            req.m_totalBet = totalBet;
            MGCmdSender.instance.SendCommand((byte)MGProtocol.MAIN_SPIN_REQUEST, req);

            // Waits one frame at a time until OnCommand marks the response as received.
            while (!m_recvSpinAck) {
                yield return 0;
            }

            // A negative result is an error: -1 maps to BET_ERROR and any other negative value to
            // SERVER_RESPONSE_ERROR. The coroutine ends at once, and the stage leaves START_SPIN
            // only when the confirm callback runs _OnReady.
            if (MG_GameApp.instance.m_cmdMainSpinAck.m_result< 0) {
                int errorCode = GameErrorCode.SERVER_RESPONSE_ERROR;
                switch (MG_GameApp.instance.m_cmdMainSpinAck.m_result) {
                    case -1:
                        errorCode = GameErrorCode.BET_ERROR;
                        break;
                }
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning,
                    TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg((uint)errorCode), () => {
                        int[] result = new int[]{1,2,3,4,5,6,7,8,3,2,1,4,5,5,6};
                        m_slotMgt.SetSpinResult(result);
                        _OnReady();
                        m_btnBarCtl.SetTopBarMoney(MG_GameApp.instance.userMoney, true);
                        SoundPlayer.StopMusic();
                    }
                    );
                yield break;
            }

            // The win is taken from the response before the reels stop, so totalWin is already
            // valid during the stop animation.
            m_totalWin = MG_GameApp.instance.m_cmdMainSpinAck.m_win;
            m_slotMgt.SetSpinResult(MG_GameApp.instance.m_cmdMainSpinAck.m_resultSymbols.ToArray());

            // The beUsedStopAll flag makes StopAll run at most once per spin, even though
            // m_beCallStop stays true across frames.
            bool beUsedStopAll = false;
            // Entering WAIT_STOP lets _OnAllReelFinish set the flag this loop waits on, and makes
            // a spin click act as a stop.
            m_state = STATE_WAIT_STOP;
            while (!m_beAllReelStop) {
                if (!beUsedStopAll && m_beCallStop) {
                    beUsedStopAll = true;
                    m_slotMgt.StopAll();
                    m_listenModel.Release();
                }
                yield return 0;
            }
            SoundPlayer.StopMusic();  // 跑輪聲停止.
            yield return new waitTime(600);
            m_listenModel.Release();

            // In SHOW_ANIMATION spin clicks do nothing, because _OnSpinBtnClick acts only in READY
            // or WAIT_STOP.
            m_state = STATE_SHOW_ANIMATION;
            m_linePatternCtl.Play(
                MG_GameApp.instance.m_cmdMainSpinAck.m_winLineLeft,
                MG_GameApp.instance.m_cmdMainSpinAck.m_winLineRight,
                null,
                470);
            // Waits for the win-line animation to finish, then for the symbol greeting.
            while (m_linePatternCtl.isPlayLinePattern) {
                yield return 0;
            }

            yield return m_linePatternCtl.StartSymbolGreeting();

            // Four results hand off to another stage from the transition callback and end the
            // coroutine, with no settle or _OnReady here. Only the FREEX2 case passes true to Play
            // and leaves the main layers shown. The three MULTI results freeze the matching
            // jackpot board and run its win presentation; any other result plays YouWin.
            switch (MG_GameApp.instance.m_cmdMainSpinAck.m_result) {
                case (int)SynevelGameProtocol.STATE3_WILD:
                    m_transStage.gameObject.SetActive(true);
                    m_transStage.Play(false, () => {
                        MG_GameApp.instance.fsm.ChangeStage(MG_GameApp.instance.bonus1Stage);
                        ShowMainLayers(false);
                    }, null);
                    yield break;
                case (int)SynevelGameProtocol.STATE3_BONUS2:
                    m_transStage.gameObject.SetActive(true);
                    m_transStage.Play(false, () => {
                        MG_GameApp.instance.fsm.ChangeStage(MG_GameApp.instance.bonus2Stage);
                        ShowMainLayers(false);
                    }, null);
                    yield break;
                case (int)SynevelGameProtocol.STATE3_BONUS3:
                    m_transStage.gameObject.SetActive(true);
                    m_transStage.Play(false, () => {
                        MG_GameApp.instance.fsm.ChangeStage(MG_GameApp.instance.bonus3Stage);
                        ShowMainLayers(false);
                    }, null);
                    yield break;
                case (int)SynevelGameProtocol.STATE3_FREEX2:
                    m_transStage.gameObject.SetActive(true);
                    m_transStage.Play(true, () => {
                        MG_GameApp.instance.fsm.ChangeStage(MG_GameApp.instance.freeGameStage);
                    }, null);
                    yield break;

                case (int)SynevelGameProtocol.STATE3_MULTIposIONLINE:
                    m_beJPPlaying[0] = true;
                    yield return _PlayJPWin(m_jpWin[0], m_jpBoard[0]);
                    break;
                case (int)SynevelGameProtocol.STATE3_MULTI2xONLINE:
                    m_beJPPlaying[1] = true;
                    yield return _PlayJPWin(m_jpWin[1], m_jpBoard[1]);
                    break;
                case (int)SynevelGameProtocol.STATE3_MULTI3xONLINE:
                    m_beJPPlaying[2] = true;
                    yield return _PlayJPWin(m_jpWin[2], m_jpBoard[2]);
                    break;
                default:
                    yield return PlayYouWin(MG_GameApp.instance.m_cmdMainSpinAck.m_win, false);
                    break;
            }
            // Credits the win to the top bar after the jackpot or you-win presentation has
            // finished.
            m_btnBarCtl.AddTopBarMoney(MG_GameApp.instance.m_cmdMainSpinAck.m_win, false);

            // WAIT_SETTLE is the only state in which OnCommand accepts the settle response; this
            // coroutine does not wait for that response.
            m_state = STATE_WAIT_SETTLE;
            m_recvSettleAck = false;
            MGCmdSender.instance.SendCommand((byte)MGProtocol.MAIN_SETTLE_REQUEST, null);
            // In auto mode the pause happens only when the spin won something.
            if (m_beAutoPlayMode && MG_GameApp.instance.m_cmdMainSpinAck.m_win > 0) {
                yield return new waitTime(600);
            }
            // _OnReady sets READY first, which the following _SetReadySpinFace call needs in order
            // to do anything.
            _OnReady();

            // Jp獎時，會顯示大轉輪，需變回原始畫面.
            if (MG_GameApp.instance.m_cmdMainSpinAck.m_result == (int)SynevelGameProtocol.STATE3_MULTIposIONLINE
                || MG_GameApp.instance.m_cmdMainSpinAck.m_result == (int)SynevelGameProtocol.STATE3_MULTI2xONLINE
                || MG_GameApp.instance.m_cmdMainSpinAck.m_result == (int)SynevelGameProtocol.STATE3_MULTI3xONLINE)
            {
                _SetReadySpinFace();
            }
        } // end _StartSpin()

        /// <summary>
        /// Hiding records each layer's activeSelf under its name and then deactivates the layer.
        /// Showing restores the recorded state, or activates a layer that has no record.
        /// </summary>
        public void ShowMainLayers(bool beShow)
        {
            // The record is rebuilt on every hide. Layer names must be unique, because
            // Dictionary.Add throws on a duplicate key.
            if (!beShow) {
                m_layerViewable.Clear();
            }
            foreach (GameObject ob in m_mainGameLayers) {
                // Null entries in the inspector array are skipped in both directions.
                if (ob == null) {
                    continue;
                }
                if (beShow) {
                    if (m_layerViewable.ContainsKey(ob.name)) {
                        ob.SetActive(m_layerViewable[ob.name]);
                    } else {
                        ob.SetActive(true);
                    }
                } else {
                    m_layerViewable.Add(ob.name, ob.gameObject.activeSelf);
                    ob.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Releases the money lock taken in _StartSpin and resets the button bar, jackpot boards
        /// and jackpot wins. The money UI is synced here only in auto mode.
        /// </summary>
        void _OnReady()
        {
            MG_GameApp.instance.lockSyncMoney = false;

            if (beAutoPlaying) {
                MG_GameApp.instance.SynncMoneyUI(true);
            }

            m_btnBarCtl.SetState(BtnBarCtl.STATE_SPIN_READY);
            m_btnBarCtl.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
            foreach (JPBoard jpBoard in m_jpBoard) {
                jpBoard.ShowDefaultState();
            }

            foreach (JPWin jpWin in m_jpWin) {
                jpWin.HideAll();
            }

            m_listenModel.Release();
            m_state = STATE_READY;
        } // end _OnReady()

        public void EndStage()
        {
        }

        public void UpdateStage()
        {
        }

        public void OnCommand(Command cmd)
        {
            switch (cmd.type) {
                case (byte)MGProtocol.MAIN_SPIN_RESPONSE: {
                        // Drops any duplicate response until _StartSpin clears the flag for the
                        // next spin.
                        if (m_recvSpinAck) {
                            return;
                        }

                        // 照理說這裡不用判斷m_cmdMainSpinAck有沒有空過, 因為要進入maingame stage, 
                        // 一定是要收到spin ack解析後，才會call StartStage()
                        Cmd_MainSpinAck ack = new Cmd_MainSpinAck();
                        ack.Unserialize(cmd);
                        Utility.Log("recv main spin ack", ack);
                        // The stored response is later read by StartStage, _StartSpin, _PlayJPWin
                        // and the return-from-other-game path.
                        MG_GameApp.instance.m_cmdMainSpinAck = ack;
                        // Jackpot amounts carried by the spin response replace the broadcast copy,
                        // so both sources reach the boards through _UpdateJPRollingTo.
                        MG_GameApp.instance.m_broadcastJpAck.m_jpMoney = ack.m_jpMoneyCent; // Spin Ack 也帶有 Jp Cent.
                        for (int i = 0; i < m_beJPPlaying.Length; i++) {
                            m_beJPPlaying[i] = false;
                        }
                        _UpdateJPRollingTo();
                        m_recvSpinAck = true;
                        break;
                    }
                case (byte)MGProtocol.MAIN_SETTLE_RESPONSE: {
                        // Settle responses that arrive outside WAIT_SETTLE are dropped, including
                        // the one triggered by OtherGameBlackFadeInAndBackToMainGame.
                        if (m_state != STATE_WAIT_SETTLE) {
                            return;
                        }
                        Utility.Log("recv main settle ack");
                        m_recvSettleAck = true;
                        break;
                    }
                case (byte)MGProtocol.BROADCAST_JP:
                    OnRecvBroadcastJP(cmd);
                    break;
            }
        } // end OnCommand()

        /// <summary>
        /// The setter wraps the index around the bet-level list. With 5 levels, -1 becomes 4 and 5
        /// becomes 0, so the add and sub buttons cycle through the levels.
        /// </summary>
        public int curBetIndex
        {
            get
            {
                return m_curBetIndex;
            } //eof get
            set
            {
                m_curBetIndex = value;
                if (m_curBetIndex < 0) {
                    m_curBetIndex = MG_GameApp.instance.m_cmdMainBetLevelAck.m_betLevel.Count - 1;
                }
                else if (m_curBetIndex >= MG_GameApp.instance.m_cmdMainBetLevelAck.m_betLevel.Count) {
                    m_curBetIndex = 0;
                }
            }
        }
        int m_curBetIndex;

        /// <summary>
        /// Sets the JP rolling values to their initial values and starts updating the JPBoards.
        /// </summary>
        /// <param name="from1">Initial value for JP1, to roll to a different value</param>
        /// <param name="from2">Initial value for JP2, to roll to a different value</param>
        /// <param name="from3">Initial value for JP3, to roll to a different value</param>
        public void InitializeJPRolling(int from1, int from2, int from3)
        {
            // Only initialize once.
            if (m_beInitJPRolling)
                return;
            // The flag is set before anything else, so a second call returns at the top and cannot
            // add a second view loop.
            m_beInitJPRolling = true;
            m_jpRolling[0].SetFrom(from1);
            m_jpRolling[1].SetFrom(from2);
            m_jpRolling[2].SetFrom(from3);
            // The jackpot boards start refreshing only once this job has been added.
            psJob.AddJob(_UpdateJPView(), true);
        }

        /// <summary>
        /// Every 41 waitTime units, each jackpot that is not frozen advances its rolling value. The
        /// shown value is that value scaled by m_pjpPercent at the current bet's level index,
        /// divided by 10000. For example, a percent of 5000 and a viewValue of 2000 show 1000. A
        /// bet below the first level shows 0.
        /// </summary>
        private IEnumerator _UpdateJPView()
        {
            // The list order (pjp, jp1, jp2) matches the board and rolling indices.
            List<int[]> jpBetLevel = new List<int[]>();
            jpBetLevel.Add(MG_GameApp.instance.m_cmdJoinLobbyComplete.m_themeSetting.m_pjpBetLevel.ToArray());
            jpBetLevel.Add(MG_GameApp.instance.m_cmdJoinLobbyComplete.m_themeSetting.m_jp1BetLevel.ToArray());
            jpBetLevel.Add(MG_GameApp.instance.m_cmdJoinLobbyComplete.m_themeSetting.m_jp2BetLevel.ToArray());
            int[] preBetJPLevelIndex = new int[3];

            bool bePlayJpUpSound = false;
            int curBet = 0;
            while (true) {
                yield return new waitTime(41);

                for (int i = 0; i < m_jpRolling.Length; i++) {
                    if (m_beJPPlaying[i]) {
                        continue;
                    }
                    
                    // The total bet is the current line bet times 9 lines, read fresh on each tick
                    // so that bet changes take effect on the next tick.
                    curBet = MG_GameApp.instance.m_cmdMainBetLevelAck.m_betLevel[m_curBetIndex] * 9;
                    m_jpRolling[i].UpdateRolling();
                    int curJPLevelIndex = Utility.GetLevelIndex(curBet, jpBetLevel[i]);
                    if (curJPLevelIndex < 0) {
                        m_jpBoard[i].SetJPValue(0);
                    }
                    else {
                        m_jpBoard[i].SetJPValue((int)(MG_GameApp.instance.m_cmdJoinLobbyComplete.m_themeSetting.m_pjpPercent[curJPLevelIndex] / 10000f * m_jpRolling[i].viewValue));
                    }
                } // end for-i

                // Play sfx when red lamp increased.
                bePlayJpUpSound = false;
                // Plays the level-up sound when any jackpot's level index rises above its value
                // from the previous tick. Because the array starts at 0, the first tick at a level
                // above 0 also plays it.
                for (int i = 0; i < preBetJPLevelIndex.Length; i++) {
                    int newLevel = Utility.GetLevelIndex(MG_GameApp.instance.m_cmdMainBetLevelAck.m_betLevel[m_curBetIndex] * 9, jpBetLevel[i]);
                    if (newLevel > preBetJPLevelIndex[i]) {
                        bePlayJpUpSound = true;
                    }
                    preBetJPLevelIndex[i] = newLevel;
                }
                if (bePlayJpUpSound) {
                    SoundPlayer.Play(Sound.instance.SD_02JPup1_01);
                }

                // Copies each board's current label text to the info page while that page is
                // active.
                if (m_infoPage.isActive && m_infoPageJpNumbers != null) { // InfoPageCtl may not show but user still can click show button.
                    for (int i = 0; i < m_jpBoard.Length; i++) {
                        m_infoPageJpNumbers[i].text = m_jpBoard[i].curLabelText; // Sync JP infomation to InfoPage.
                    }
                }
            }
        }

        /// <summary>
        /// Stores the broadcast jackpot amounts and retargets the rolling values from them.
        /// </summary>
        public void OnRecvBroadcastJP(Command cmd)
        {
            Cmd_BroadcastJP ack = new Cmd_BroadcastJP();
            ack.Unserialize(cmd);
            MG_GameApp.instance.m_broadcastJpAck.m_jpMoney = ack.m_jpMoney;

            _UpdateJPRollingTo();
        }

        /// <summary>
        /// Each jackpot rolls toward the last entry of its cent list, converted to credits, so each
        /// list must be non-empty.
        /// </summary>
        public void _UpdateJPRollingTo()
        {
            ST_JPMoney jpMoney = MG_GameApp.instance.m_broadcastJpAck.m_jpMoney;
            m_jpRolling[0].Rolling(Utility.CentToCredit(jpMoney.m_pjp[jpMoney.m_pjp.Count - 1]));
            m_jpRolling[1].Rolling(Utility.CentToCredit(jpMoney.m_jp1[jpMoney.m_jp1.Count - 1]));
            m_jpRolling[2].Rolling(Utility.CentToCredit(jpMoney.m_jp2[jpMoney.m_jp2.Count - 1]));
        }

        #region Property
        public LinePatternModel linePatternCtl
        {
            get { return m_linePatternCtl; }
        }

        public BtnBarCtl btnBarCtl
        {
            get { return m_btnBarCtl; } 
        }

        public JPWin[] jpWin
        {
            get { return m_jpWin; } 
        }

        public int totalBet
        {
            get
            {
                return m_totalBet;
            }
        }

        public int totalWin
        {
            get { return m_totalWin; }
            set { m_totalWin = value; }
        }

        public int lineBet
        {
            get
            {
                // Integer division by the 9 lines; for example, 95 gives 10.
                return (int)(m_totalBet / 9);
            } //eof get
        }

        public bool beAutoPlaying
        {
            get
            {
                return m_beAutoPlayMode;
            }
        }

        #endregion

        public void SetRecoverBetWin(int lineBet, int totalWin)
        {
            // Rebuilds the total bet from the line bet across the 9 lines.
            m_totalBet = lineBet * 9;
            m_totalWin = totalWin;
        }
        #region private method
        void _OnEachReelReadyStop(int index)
        {
        } // end _OnEachReelReadyStop()

        /// <summary>
        /// Acts only in READY. It clears lines, bulbs, frames, reel effects, feature wins, the
        /// you-win and jackpot wins, hides the info page and stops all audio. It is called before a
        /// spin, on bet changes, when the info page opens and after a jackpot round.
        /// </summary>
        void _SetReadySpinFace()
        {
            if (m_state != STATE_READY) {
                return;
            }

            foreach (LineCtl line in m_lines) {
                line.Show(false);
            }			
			foreach (BulbCtl b in m_bulbs) {
                b.Reset();
            }
            foreach (FrameCtl m in m_frames) {
                m.Show(false);
            }
            foreach (SlotCtl slot in m_slotMgt.slotCtls) {
                slot.ClearAllEffect();
            }

            foreach (FeatureWinCtl f in m_featureWinCtl) {
                f.gameObject.SetActive(false);
            }
            m_youWin.gameObject.SetActive(false);

            // Shows the full balance; at the start of a spin, _StartSpin then overwrites it with
            // the bet taken off.
            m_btnBarCtl.SetTopBarMoney(MG_GameApp.instance.userMoney, true);
            m_btnBarCtl.SetSlotBarWinMoney(0, true);

            m_infoPage.PlayHide();
            foreach (JPWin jpWin in m_jpWin) {
                jpWin.gameObject.SetActive(false);
            }

            SoundPlayer.StopMusic();
            SoundPlayer.StopSound();

        } // end _SetReadySpinFace()
        
        /// <summary>
        /// Accepted only in START_SPIN or WAIT_STOP. If a stop was already requested, the reels
        /// stop at once; otherwise the button bar switches to rolling.
        /// </summary>
        void _OnSpinStopable()
        {
            if (m_state != STATE_WAIT_STOP && m_state != STATE_START_SPIN) {
                return;
            }
            m_beStopable = true;
            if (m_beCallStop) {
                m_slotMgt.StopAll();
            }
            else {
                m_btnBarCtl.SetState(BtnBarCtl.STATE_ROLLING);
            }
        }

        void _OnSingleReelFinish(int index)
        {
            if (m_state != STATE_WAIT_STOP && m_state != STATE_START_STOP) {
                return;
            }
            // Plays the stop sound for reel indices 0 to 4.
            if (index == 0 || index == 1 || index == 2 || index == 3 || index == 4) {
                SoundPlayer.Play(Sound.instance.SD_08Stop_01);
            }
            m_listenModel.OnReelStoped(index);
            // Once the listen model is listening, m_beHandup stays latched for the rest of the
            // spin, until _StartSpin resets it.
            if (!m_beHandup && m_listenModel.state == ListenModel.STATE_LISTENING) {
                m_beHandup = true;
            }
            // When reel 3 stops with the latch set, HandUp is applied to positions 4, 9 and 14,
            // the positions p where p % 5 == 4.
            if (index == 3 && m_beHandup) {
                m_slotMgt.HandUp(4, HAND_UP_TIME);
                m_slotMgt.HandUp(9, HAND_UP_TIME);
                m_slotMgt.HandUp(14, HAND_UP_TIME);

            }
        }

        /// <summary>
        /// Only in WAIT_STOP does this set the flag that ends the stop-wait loop in _StartSpin.
        /// </summary>
        void _OnAllReelFinish()
        {
            if (m_state != STATE_WAIT_STOP) {
                return;
            }
            m_btnBarCtl.SetState(BtnBarCtl.STATE_STOPED);
            m_beAllReelStop = true;
        }

        private bool m_beHandup = false;
        private const int HAND_UP_TIME = 2100;
        void _OnStopBtnClick()
        {
            // The wait loop in _StartSpin sees this flag on its next frame and calls StopAll.
            m_beCallStop = true;
            m_listenModel.Release();
        }

        /// <summary>
        /// 從其他遊戲回到maingame stage後, 要開始的劇情.
        /// </summary>
        /// <param name="win">Win.</param>
        /// <param name="onBlackFadoutFinishCb">On black fadout finish cb.</param>
        public IEnumerator OtherGameBlackFadeInAndBackToMainGame(int win, Action onBlackFadoutFinishCb, bool beForceShowYouWin=true)
        {
            // 先送結算訊號到server, 確定server與client都已經是停在maingame stage.
            MGCmdSender.instance.SendCommand((byte)MGProtocol.MAIN_SETTLE_REQUEST, null); // 這個指令server收到後，會再回來.

            // The settle request goes out first. The fade callback then rebuilds the reels from
            // the last spin response and sets beTransFinish, which the loop below waits for before
            // the you-win plays.
            bool beTransFinish = false;
            // 黑底畫面漸入.
            beTransFinish = false;

            MG_GameApp.instance.mainGameStage.m_transStage.gameObject.SetActive(true);
            MG_GameApp.instance.mainGameStage.m_transStage.BlackFadout(() => {
                SoundPlayer.StopMusic();

                if (onBlackFadoutFinishCb != null) {
                    onBlackFadoutFinishCb();
                }

                m_slotMgt.SetReelFace(MG_GameApp.instance.m_cmdMainSpinAck.m_resultSymbols.ToArray());
                ShowMainLayers(true);

                
                // A win of 0 or less counts as a total loss: bulbs are darkened, and SetSymbolDark
                // receives false. Any positive win passes true.
                bool beTotalLose = (win <= 0);
                foreach (LineCtl ctl in MG_GameApp.instance.mainGameStage.m_lines) {
                    ctl.Show(false);
                }
                foreach (BulbCtl ctl in MG_GameApp.instance.mainGameStage.m_bulbs) {
                    ctl.Reset();
                    if (beTotalLose) {
                        ctl.Dark();
                    }
                }
                foreach (FrameCtl ctl in MG_GameApp.instance.mainGameStage.m_frames) {
                    ctl.Show(false);
                }
                foreach (SlotCtl ctl in MG_GameApp.instance.mainGameStage.m_slotMgt.slotCtls) {
                    ctl.ClearAllEffect();
                    ctl.SetSymbolDark(!beTotalLose);
                }
                foreach (FeatureWinCtl ctl in MG_GameApp.instance.mainGameStage.m_featureWinCtl) {
                    ctl.gameObject.SetActive(false);
                }

                // The take state is set only when something was won, matching the take wait below.
                if (win > 0) {
                    m_btnBarCtl.SetState(BtnBarCtl.STATE_TAKE_CLICK);
                }
                m_youWin.Ready();

                beTransFinish = true;
            }, null);
            while (!beTransFinish) {
                yield return 0;
            }

            yield return new waitTime(800);

            // YouWin動畫.
            yield return PlayYouWin(win, beForceShowYouWin);
            
            // 如果有中獎就會進入await, 按下takeBtn後YouWin動畫才結束.
            if (win > 0) {

                // The flag is cleared right before waiting, so a take click made earlier does not
                // count.
                m_beTakeBtnClick = false;

                MG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_BONUS1_WAIT_TAKE);

                while (!m_beTakeBtnClick) {
                    yield return 0;
                }
				
				// Credits the win through the app's shared button bar once take is clicked.
				MG_GameApp.instance.btnBarCtl.AddTopBarMoney(win, false);
				
                m_youWin.Ready();
                SoundPlayer.StopMusic();
                
                foreach (LineCtl ctl in MG_GameApp.instance.mainGameStage.m_lines) {
                    ctl.Show(false);
                }
                foreach (BulbCtl ctl in MG_GameApp.instance.mainGameStage.m_bulbs) {
                    ctl.Reset();
                }
                foreach (FrameCtl ctl in MG_GameApp.instance.mainGameStage.m_frames) {
                    ctl.Show(false);
                }
                foreach (SlotCtl ctl in MG_GameApp.instance.mainGameStage.m_slotMgt.slotCtls) {
                    ctl.ClearAllEffect();
                }
                foreach (FeatureWinCtl ctl in MG_GameApp.instance.mainGameStage.m_featureWinCtl) {
                    ctl.gameObject.SetActive(false);
                }
            }
            // Re-enters the main game stage, whether or not there was a win.
            MG_GameApp.instance.fsm.ChangeStage(MG_GameApp.instance.mainGameStage);
        }

        void _OnSpinBtnClick(int totalBet)
        {
            // In READY a spin starts as a job, in WAIT_STOP the same click requests a stop, and in
            // every other state the click does nothing.
            if (m_state == STATE_READY) {
                psJob.AddJob(_StartSpin(totalBet), true);
            }
            else if (m_state == STATE_WAIT_STOP) {
                _OnStopBtnClick();
            }
        } // end _OnSpinBtnClick()

        /// <summary>
        /// 顯示YouWin.
        /// </summary>
        /// <returns>The you win.</returns>
        /// <param name="win">Win.</param>
        /// <param name="beForceShowYouWin">If set to <c>true</c> be force show you win.</param>
        public IEnumerator PlayYouWin(int win, bool beForceShowYouWin)
        {
            // Plays YouWin with the ratio of win to totalBet and waits for its finish callback.
            // For example, win 450 with totalBet 90 gives 5.0. Float division by a zero bet gives
            // infinity or NaN instead of throwing.
            m_btnBarCtl.SetSlotBarWinMoney(win, true);
            // The callback changes the flag and the loop sees the change.
            bool beYouWinPlayFinish = false;
            m_youWin.gameObject.SetActive(true);
            m_youWin.Ready();
            m_youWin.Play((float)win / (float)totalBet, win, () => {
                beYouWinPlayFinish = true;
            }, beForceShowYouWin);
            while (!beYouWinPlayFinish) {
                yield return 0;
            }
        } // end PlayYouWin()

        IEnumerator _PlayJPWin(JPWin winObj, JPBoard board)
        {
            // Plays the jackpot win, shows the amount on the slot bar, then waits for take before
            // the take animation. The board stays frozen until the next spin response or
            // StartStage clears m_beJPPlaying.
            yield return winObj.Play(MG_GameApp.instance.m_cmdMainSpinAck.m_win);

            m_btnBarCtl.SetSlotBarWinMoney(MG_GameApp.instance.m_cmdMainSpinAck.m_win, true);
            board.PlayEffect();

            // The flag is cleared before the wait so that only a click made during this
            // presentation counts.
            m_beTakeBtnClick = false;
            m_btnBarCtl.SetState(BtnBarCtl.STATE_WAIT_TAKE, true);
            while (!m_beTakeBtnClick) {
                yield return 0;
            }

            m_btnBarCtl.SetState(BtnBarCtl.STATE_TAKE_CLICK, true);
            yield return winObj.Take(MG_GameApp.instance.m_cmdMainSpinAck.m_win);
            board.ShowDefaultState();
        }

        public void OnTakeBtnClick()
        {
            m_beTakeBtnClick = true;
        }

        void _OnStartBtnClick()
        {

        }

        void _OnInfoBtnClick()
        {
            // Toggles the info page, but only in READY. When it opens, the board is cleared, and
            // the button bar returns to spin-ready once the show finishes.
            if (m_state != STATE_READY) {
                return;
            }
            if (m_infoPage.isActive) {
                m_infoPage.PlayHide();
                SoundPlayer.Play(Sound.instance.SD_05Select_01);
            }
            else {
                m_btnBarCtl.SetState(BtnBarCtl.STATE_SHOW_INFO_PAGE);
                _SetReadySpinFace();
                m_infoPage.PlayShow(()=> {
                    m_btnBarCtl.SetState(BtnBarCtl.STATE_SPIN_READY);
                });
            }
        }

        void _OnShowInfoPageFinish()
        {
            m_btnBarCtl.SetState(BtnBarCtl.STATE_SPIN_READY);
        }

        /// <summary>
        /// Stops every sound source before leaving the game client.
        /// </summary>
        void _OnHomeBtnClick()
        {
            SoundPlayer.StopMusic();
            SoundPlayer.StopSound();
            lannelio.SoundPlayer.StopAll();
            MGGameClient.Instance.Leave();
        }

        void _OnAddBtnClick()
        {
            // Bet changes only in READY. curBetIndex wraps, and the running jackpot view loop
            // picks up the new level on its next tick.
            if (m_state != STATE_READY)
                return;

            curBetIndex++;
            _SetReadySpinFace();
            _UpdateJPView();
            SoundPlayer.Play(Sound.instance.SD_02Bet_01);
        }

        void _OnSubBtnClick()
        {
            // Same as the add button, stepping the bet level down with wrap-around.
            if (m_state != STATE_READY)
                return;
            
            curBetIndex--;
            _SetReadySpinFace();
            _UpdateJPView();
            SoundPlayer.Play(Sound.instance.SD_02Bet_01);
        }

        public void OnAutoModeChange(bool beAutoMode)
        {
            m_beAutoPlayMode = beAutoMode;

            // Turning auto mode off restores the button-bar state recorded in
            // autoPlaySwitchedBtnState, when there is one.
            if (!beAutoMode && m_btnBarCtl.autoPlaySwitchedBtnState != null) {
                m_btnBarCtl.SetState(m_btnBarCtl.autoPlaySwitchedBtnState);
            }
        }

        /// <summary>
        /// Created in Start with one entry per jackpot and retargeted by _UpdateJPRollingTo.
        /// </summary>
        private RollingValue[] m_jpRolling;

        /// <summary>
        /// Tables passed to the RollingValue constructors through ROLLING_JPS; RollingValue defines
        /// how the rows are used.
        /// </summary>
        private static readonly double[][] ROLLING_JP3 = new double[][] {
            new double[]{2, 0.03}, new double[]{5, 0.06}, new double[]{10, 0.1}, new double[]{20, 0.13}, new double[]{30, 0.16}, new double[]{40, 0.2}, 
            new double[]{50, 0.23}, new double[]{150, 0.5}, new double[]{250, 1}, new double[]{1000, 11}
        };

        private static readonly double[][] ROLLING_JP2 = new double[][] {
            new double[]{2, 0.015}, new double[]{5, 0.03}, new double[]{10, 0.05}, new double[]{20, 0.065}, new double[]{30, 0.08}, new double[]{40, 0.1},
            new double[]{50, 0.115}, new double[]{150, 0.25}, new double[]{250, 0.6}, new double[]{1000, 11}
        };

        private static readonly double[][] ROLLING_JP1 = new double[][] {
            new double[]{2, 0.0075}, new double[]{5, 0.015}, new double[]{10, 0.025}, new double[]{20, 0.0325}, new double[]{40, 0.05}, new double[]{50, 0.05575}, 
            new double[]{150, 0.125}, new double[]{250, 0.3}, new double[]{1000, 11}
        };

        /// <summary>
        /// Order JP1, JP2, JP3 maps to m_jpRolling indices 0, 1 and 2.
        /// </summary>
        private static readonly double[][][] ROLLING_JPS = new double[][][] {ROLLING_JP1, ROLLING_JP2, ROLLING_JP3};


        #endregion

        /// <summary>
        /// Maps a layer name to the activeSelf value recorded by the last hide in ShowMainLayers.
        /// </summary>
        private Dictionary<string, bool> m_layerViewable = new Dictionary<string, bool>();
    }
}
