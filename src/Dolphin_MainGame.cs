/*
 * Runs one slot-game scene as a state machine that Update advances once per frame, dispatching on
 * m_stu to one handler per state. A round goes from join and recovery through spin click, spin
 * request, reel stop, settle request, then line and loop result display, an optional big-win
 * screen, and money rolling, before returning to INIT; fever and bonus outcomes branch into their
 * own controllers and come back through the same states. Server replies, button presses and
 * animation-finished callbacks only set boolean flags, and the handlers poll those flags. While a
 * handler waits on a coroutine or callback, it parks the machine in WAIT so that no handler runs,
 * and the coroutine or callback later sets the next state.
 */
using UnityEngine;
using Dolphin;
using System.Collections;
using System.Collections.Generic;
using igaming;

public class Dolphin_MainGame : MonoBehaviour {
    /// <summary>
    /// WAIT matches no case in Update, so it idles the machine until a coroutine or callback
    /// assigns a real state. NONE is the value before Start sets WAIT_JOIN_COMPLETE.
    /// </summary>
    enum State
    {
        NONE = -1,
        WAIT = 0,
        WAIT_JOIN_COMPLETE,
        INIT,
        WAIT_SPIN_CLICK,
        WAIT_SPIN_ACK,
        DO_STOP,
        SEND_SETTLE,
        WAIT_SETTLE_ACK,
        SHOW_FEVER_START,
        CHK_FEVER_END,
        SHOW_RESULT,
        SHOW_INTO_BONUS,
        CHANGE_INTO_BONUS,
        CHK_BONUS_END,
        SHOW_YOU_WIN,
        WAIT_LOOP_CB,
        WAIT_MONEY_ROLLING,
    }

    public delegate void cbFunc();

    //Debug
    private string m_szBefMsg = string.Empty;

    private const int WHEEL_NUM = 15;
    [SerializeField]
    public GameObject m_goMain;
    [SerializeField]
    public Dolphin_FeverCtrl m_FeverCtrl;
    
    private Dolphin_GlobalResource GlobalResource = null;
    private Dolphin_SlotBtnMgr SlotBtnMgr = null;
    private DolphinSpinReelGroupCtrl ReelCtrl = null;
    private Dolphin_MainSoundMgr SndMgr = null;
    private Dolphin_Join_Send JoinSend = null;


    private State m_preStu = State.NONE;
    private State m_stu = State.NONE;

    //Fake Fever
    private bool m_bFakeFever = false;
    private int m_iFakeFeverSymbolID = 0;
    private int m_iFakeFeverChkIndex = 0;
    /// <summary>
    /// Three groups of five cell indices into the 15-cell reel face, filled in Awake.
    /// _chkHasFakeFever tests each group for one repeated symbol, and the group's position (0, 1 or
    /// 2) picks the fever trigger type.
    /// </summary>
    private List<List<int>> m_vecChkFever = new List<List<int>>();

    //Msg Flag
    private bool m_bJoinLobbyComplete = false;
    /// <summary>
    /// Each of these flags is set by a receive callback registered in OnEnable and cleared by
    /// _initFlag at the start of every round.
    /// </summary>
    private bool m_bSpinAck = false;
    private bool m_bSettleAck = false;
    private bool m_bFeverSpinAck = false;
    private bool m_bFeverSettleAck = false;


    private int m_iTotalBet = 0;
    private bool m_bAutoSpin = false;
    private bool m_bSpinStartClick = false;
    private bool m_bSpinStopClick = false;
    private bool m_bLineResultShow = false;
    private bool m_bLoopResultShow = false;
    private bool m_bShowYouWinOK = false;
    private bool m_bMoneyRolling = false;
    /// <summary>
    /// Written through the out parameter of SlotBar.SetMoney. onSpinClick refuses to start a spin
    /// while it is false.
    /// </summary>
    private bool m_bCanSpinNext = false;

    //Money
    private int m_iAddMoney = 0;
    /// <summary>
    /// Passed to SlotBar.SetMoney. It is set when a spin starts, and after each round it takes the
    /// auto-spin value, so auto spin keeps going even when the money check would otherwise fail.
    /// </summary>
    private bool m_bIgnoreCheckBtn = false;

    //debug
    void trace(string msg, bool bPrintSame = true)
    {
        // Suppresses a message only when it repeats the previous one and bPrintSame is false, so
        // per-frame polling handlers can log once instead of on every frame.
        if (m_szBefMsg == msg && !bPrintSame)
            return;
        DebugConsole.Log(msg, Color.white);
        m_szBefMsg = msg;
    }

    private void Awake()
    {
        //PS
        m_vecChkFever.Add(new List<int>() { 0, 2, 4, 6, 8 });
        m_vecChkFever.Add(new List<int>() { 3, 5, 7, 9, 11 });
        m_vecChkFever.Add(new List<int>() { 6, 8, 10, 12, 14 });

        if (m_FeverCtrl == null)
            Debug.LogError("請先把FeverCtrl拉進來!!");
    }

    // Use this for initialization
    void Start()
    {
        //===== 初始全域參考與變數 =====
        GlobalResource = Dolphin_GlobalResource.Instance;
        SlotBtnMgr = Dolphin_SlotBtnMgr.Instance;
        ReelCtrl = GlobalResource.SpinReelCtrl;
        SndMgr = GlobalResource.SndMgr;
        JoinSend = Dolphin_Join_Send.Instance;
        //===== 向大廳註冊、等Join等Moneny =====
        if (iG_cmdSender.Instance.isLocalMode == false)
        {
            // The lobby registration runs only when the shared join flag is clear, so reloading
            // the scene after a bonus does not register again. OnExitThemeCB and onReconnectNotify
            // clear this flag.
            if (!Dolphin_GameData.m_bJoinLobbyComplete)
                ClientNetwork.Instance.RegistGameClient(DolphinClient.Instance, 3206, "IG_Dolphin");
        }
        else
        {//電腦測試
            Dolphin_Join_Send.Instance.init();
            Dolphin_LocalSever.Instance.JoinLocalServer();
            // In local mode the join is treated as done at once, and the reel face is filled with
            // random symbols.
            m_bJoinLobbyComplete = true;
            //假盤
            List<int> fakeMainReel = new List<int>();
            for (int i = 0; i < WHEEL_NUM; ++i)
            {
                // The integer overload of Random.Range excludes its upper bound, so each cell gets
                // a symbol from 1 to 8.
                fakeMainReel.Add(Random.Range(1, 9));
            }
            Dolphin_GameData.m_mainReelFace = fakeMainReel;
        }
        //===== 設定各種按鈕 =====
        GlobalResource.TopBar.SetFinishRollingCB(onMoneyAniOK);
        // Top-bar buttons stay disabled until init enables them for manual play.
        GlobalResource.TopBar.SetAllBtnsDisable(true);
        GlobalResource.TopBar.SetHomeBtnClickedCB(onBtnHomeClick);
        GlobalResource.TopBar.SetInfoBtnClickedCB(onInfoClick);
        GlobalResource.SlotBar.SetSpinBtnClickedCB(onSpinClick);
        GlobalResource.SlotBar.SetChangeAutoSpinStateCB(onAutoSpinStateChg);
        GlobalResource.SlotBar.SetPositiveBtnClickedCB(onNegativeBtnClick);
        GlobalResource.SlotBar.SetNegativeBtnClickedCB(onNegativeBtnClick);
        GlobalResource.YouWinHnd.m_numAniWin.SetFinishRollingCB(onShowYouWinOK);
        //===== 設定Exit Callback =====
        DolphinClient.Instance.m_dgExitThemeCB = OnExitThemeCB;
        //===== Screen Lock =====
        iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();
        //
        m_stu = State.WAIT_JOIN_COMPLETE;
    }

    // Update is called once per frame
    void Update()
    {
        switch (m_stu)
        {
            case State.WAIT_JOIN_COMPLETE: WaitJoinComplete(); break;
            case State.INIT: init(); break;
            case State.WAIT_SPIN_CLICK: WaitSpinClick(); break;
            case State.WAIT_SPIN_ACK: WaitSpinAck(); break;
            case State.DO_STOP: DoStop(); break;
            case State.SEND_SETTLE: SendSettle(); break;
            case State.WAIT_SETTLE_ACK: WaitSettleAck(); break;
            case State.SHOW_FEVER_START: ShowFeverStart(); break;
            case State.CHK_FEVER_END: ChkFeverEnd(); break;
            case State.SHOW_RESULT: ShowResult(); break;
            case State.SHOW_INTO_BONUS: ShowIntoBonus(); break;
            case State.CHANGE_INTO_BONUS: ChgIntoBonus(); break;
            case State.CHK_BONUS_END: ChkBonusEnd(); break;
            case State.SHOW_YOU_WIN: ShowYouWin(); break;
            case State.WAIT_LOOP_CB: WaitLoopCb(); break;
            case State.WAIT_MONEY_ROLLING: WaitMoneyRolling(); break;
        }
    }

    void OnEnable()
    {
        // Every server and money callback is routed into this instance here, and OnDisable removes
        // them, so callbacks arriving while the scene is inactive do not reach it.
        DolphinClient.Instance.delegateJoinOK = new DolphinClient.delegateDef(onRecvJoin);
        Dolphin_Join_Recv.Instance.dgJoinLobbyComplete = onRecvJoinLobbyComplete;
        Dolphin_Join_Recv.Instance.dgSpinAck = onRecvSpinAck;
        Dolphin_Join_Recv.Instance.dgSpinSettleAck = onRecvSpinSettleAck;
        Dolphin_Join_Recv.Instance.dgFeverSpinAck = onRecvFeverSpinAck;
        Dolphin_Join_Recv.Instance.dgFeverSettleAck = onRecvFeverSettleAck;
        DolphinClient.Instance.dgOnMoneyChange = onMoneyChange;
        DolphinClient.Instance.dgOnMoneyAdded = onMoneyAdded;
        DolphinClient.Instance.dgOnLiveMoneyAdded = onLiveMoneyAdded;
        DolphinClient.Instance.dgOnReconnectNotify = onReconnectNotify;
    }
    void OnDisable()
    {
        DolphinClient.Instance.delegateJoinOK -= new DolphinClient.delegateDef(onRecvJoin);
        Dolphin_Join_Recv.Instance.dgJoinLobbyComplete -= onRecvJoinLobbyComplete;
        Dolphin_Join_Recv.Instance.dgSpinAck -= onRecvSpinAck;
        Dolphin_Join_Recv.Instance.dgSpinSettleAck -= onRecvSpinSettleAck;
        Dolphin_Join_Recv.Instance.dgFeverSpinAck -= onRecvFeverSpinAck;
        Dolphin_Join_Recv.Instance.dgFeverSettleAck -= onRecvFeverSettleAck;
        DolphinClient.Instance.dgOnMoneyChange -= onMoneyChange;
        DolphinClient.Instance.dgOnMoneyAdded -= onMoneyAdded;
        DolphinClient.Instance.dgOnLiveMoneyAdded -= onLiveMoneyAdded;
        DolphinClient.Instance.dgOnReconnectNotify -= onReconnectNotify;
        //避免切換場景時有BGM殘留
        if (SndMgr != null)
        {
            SndMgr.StopSound();
            SndMgr.StopMusic();
            trace("(OnDisable) stopSound&Music");
        }
    }

    //===== 等待加入完成 =====
    void WaitJoinComplete()
    {
        // The shared flag shows the game data is ready. The instance flag, checked further down,
        // tells a fresh lobby join apart from a return after a bonus scene.
        if (Dolphin_GameData.m_bJoinLobbyComplete)
        {
            m_preStu = m_stu;
            m_stu = State.WAIT;

            {
                //設定主輪面
                List<int> l_mainReel = Dolphin_GameData.m_mainReelFace;
                ReelCtrl.setSymbolReelGroupData(l_mainReel.ToArray());
                //設定BetLevel
                {
                    List<short> l_vecBetLv = Dolphin_GameData.m_ThemeSetting.m_vecLineBetRange;
                    int l_len = l_vecBetLv.Count;
                    int[] l_arrBetLv = new int[l_len];
                    int i = 0;
                    // Copies the short line-bet range into an int array, because
                    // SlotBar.SetBetLevel takes ints.
                    while (i < l_len)
                    {
                        l_arrBetLv[i] = l_vecBetLv[i];
                        ++i;
                    }
                    GlobalResource.SlotBar.SetBetLevel(l_arrBetLv);
                }
                //設定錢數
                _updUsrMoney(DolphinClient.Instance.m_userClient.money,true);
            }
            if (m_bJoinLobbyComplete)
            {
                trace("█ WaitForJoinComplete OK");
                iG01_RecoverData l_rcData = Dolphin_GameData.m_recoverData;
                // Recovery: if the server reports an interrupted fever or bonus, the machine goes
                // straight to that state and skips INIT.
                if (l_rcData.m_status == (int)DolphinSpinReelGroupCtrl.emDlpnSpinType.FEVER)
                {
                    // 0: main_game; 1: Fever_Game; 2: Bonus_Game;
                    trace("--- recovery判斷 = Fever");
                    Dolphin_GameData.m_nextStatus = 0;
                    List<int> l_fakeFeverSymbol = new List<int>();
                    m_FeverCtrl.gameObject.SetActive(true);
                    m_FeverCtrl.m_WheelBubble.SetActive(true);
                    // Builds a mask with one entry per cell: 0 where the cell holds the recovered
                    // fever symbol (whose bubble is also shown), 1 everywhere else. For example,
                    // fever symbol 3 on a face starting 3,5,3 gives a mask starting 0,1,0.
                    for (int i = 0; i < WHEEL_NUM; ++i)
                    {
                        if (l_rcData.m_feverSymbol == l_rcData.m_mainReelFace[i])
                        {
                            m_FeverCtrl.m_vecWheelBubble[i].gameObject.SetActive(true);
                            l_fakeFeverSymbol.Add(0);
                        }
                        else
                            l_fakeFeverSymbol.Add(1);
                    }
                    ReelCtrl.setDolphinFeverRecoverData1(l_rcData.m_feverSymbol);
                    ReelCtrl.setDolphinFeverRecoverData2(l_fakeFeverSymbol.ToArray());
                    m_stu = State.SHOW_FEVER_START;
                    SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);
					DolphinClient.Instance.SetLoadingBarReady();
                }
                else if (l_rcData.m_status == (int)DolphinSpinReelGroupCtrl.emDlpnSpinType.BONUS)
                {
                    trace("--- recovery判斷 = Bonus");
                    Dolphin_GameData.m_nextStatus = 0;
                    m_stu = State.CHANGE_INTO_BONUS;
                    SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);
                }
            }
            else
            {
                trace("█ WaitForJoinComplete -- bonus end to MainGame");
                // Returning from the bonus scene restores the per-line bet from the stored total.
                // For example, a total bet of 900 over 9 lines gives a line bet of 100.
                GlobalResource.SlotBar.SetBetForce(Dolphin_GameData.m_iTotalBet / GlobalResource.SlotBar.m_iLines);
            }

            // Only a normal join leaves the state at WAIT. The recovery branches have already
            // chosen SHOW_FEVER_START or CHANGE_INTO_BONUS, so they skip INIT and the main
            // background music here.
            if (m_stu == State.WAIT)
            {
				DolphinClient.Instance.SetLoadingBarReady();
                m_stu = State.INIT;
                SndMgr.Play(SndMgr.MAIN_BGM, true, 0.3f);
            }
        }
    }
    //===== 設定遊戲為初始狀態 =====
    void init()
    {
        trace("[init]判斷接下來可以繼續SPIN m_bCanSpinNext = " + m_bCanSpinNext, false);
        m_preStu = m_stu;
        m_stu = State.WAIT;
        trace("█████ ===== INIT ===== █████");

        // Clearing every per-round flag first means a reply or callback from the previous round
        // cannot push the new round forward.
        _initFlag();
        GlobalResource.SlotBar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
        // In auto spin the spin buttons and the top bar stay locked. In manual play both are
        // unlocked so the player can press spin or use the top bar.
        if (m_bAutoSpin)
        {
            SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);
            GlobalResource.TopBar.SetAllBtnsDisable(true);
        }
        else{
            SlotBtnMgr.setSlotBtnStu(10011, m_bAutoSpin);
            GlobalResource.TopBar.SetAllBtnsDisable(false);
        }
        m_stu = State.WAIT_SPIN_CLICK;
    }
    //=====  等待SPIN點擊 =====
    void WaitSpinClick()
    {
        if (m_bSpinStartClick)
        {
            // A non-zero return leaves the state and the click flag unchanged, so the spin start
            // is retried on the next frame.
            if (ReelCtrl.startAllReelFakeSpin() != 0)
                return;
            m_preStu = m_stu;
            m_stu = State.WAIT_SPIN_ACK;
            trace("█ WaitSpinClick Spin按鈕已點擊 to WaitSpinAck");
            SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);
            GlobalResource.TopBar.SetAllBtnsDisable(true);
            // From here until the round ends, the money check inside SlotBar.SetMoney is bypassed,
            // so the money updates during the round cannot block the spin already in progress.
            m_bIgnoreCheckBtn = true;
            _initShow();
            // The reels are already spinning (the fake spin above) before the request goes out, so
            // the result from the server only decides where they stop.
            JoinSend.Send_SpinReq(m_iTotalBet, 9);
            SndMgr.Play(SndMgr.WHEEL_START, false, 0.5f);
        }
    }
    //===== 等待SPIN Acknowledge =====
    void WaitSpinAck()
    {
        if (m_bSpinAck)
        {
            m_preStu = m_stu;
            m_stu = State.WAIT;
            trace("█ WaitSpinAck OK");

            // Refreshes money immediately from the user client, using the values that arrived with
            // the spin reply.
            _updUsrMoney(DolphinClient.Instance.m_userClient.money,true);
            int l_nextStatus = Dolphin_GameData.m_nextStatus;
            //===== 假面 =====
            _chkHasFakeFever();
            // The fever presentation plays for a real fever result and also for a normal result
            // whose face has one fake-fever group. The group index then chooses the type: 0 gives
            // ONE_LEAK, 1 gives TWO_LEAK, and 2 gives THREE_LEAK.
            bool l_bFeverShow = l_nextStatus == (int)DolphinSpinReelGroupCtrl.emDlpnSpinType.FEVER || m_bFakeFever;
            DolphinSpinReelGroupCtrl.emDolphinFeverTriggerType l_eType =
                l_bFeverShow ? (m_iFakeFeverChkIndex == 0 ? DolphinSpinReelGroupCtrl.emDolphinFeverTriggerType.ONE_LEAK :
                                (m_iFakeFeverChkIndex == 1 ? DolphinSpinReelGroupCtrl.emDolphinFeverTriggerType.TWO_LEAK :
                                  DolphinSpinReelGroupCtrl.emDolphinFeverTriggerType.THREE_LEAK)) :
                                DolphinSpinReelGroupCtrl.emDolphinFeverTriggerType.NO_TRIGGER;
            ReelCtrl.setFakeSpinAllReelAutoStop(l_eType, Dolphin_GameData.m_mainReelFace.ToArray());
			SndMgr.PlayWheelBGM ();
            if (l_eType != DolphinSpinReelGroupCtrl.emDolphinFeverTriggerType.NO_TRIGGER)
                SndMgr.Play(SndMgr.FEVER_APPEAR, true, 0.5f);

            m_stu = State.DO_STOP;
            trace("___ WaitSpinAck to DO_STOP");

            //進Fever不能按STOP
            if (l_bFeverShow)
                SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);
            else
                SlotBtnMgr.setSlotBtnStu(10012, m_bAutoSpin);
        }
    }
    //===== 等待STOP點擊 =====
    void DoStop()
    {
        if (m_bSpinStopClick)
        {
            // The click is consumed at once, so each press asks for a direct stop only one time.
            m_bSpinStopClick = false;
            if (ReelCtrl.setAllReelDirectFakeSpinStop() != 0)
                SlotBtnMgr.setSlotBtnStu(10012, m_bAutoSpin);
            else                
                SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);
            trace("⊙⊙⊙ DoStop 點擊了即停按鈕 ⊙⊙⊙");
        }

        // This check runs on every frame in DO_STOP, whether or not stop was pressed, so reels
        // that stop by themselves also move the round on.
        if(ReelCtrl.getAllReelIsFinishSpin())
        {
            m_preStu = m_stu;
            m_stu = State.WAIT;
            SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);
            // On a real fever, the bubbles go on every cell that holds the fever symbol, and the
            // main music gives way to the fever sound. Otherwise the main background music plays.
            if (Dolphin_GameData.m_nextStatus == (int)DolphinSpinReelGroupCtrl.emDlpnSpinType.FEVER)
            {
                m_FeverCtrl.gameObject.SetActive(true);
                m_FeverCtrl.m_WheelBubble.SetActive(true);
                for (int i = 0; i < WHEEL_NUM; ++i)
                {
                    if (Dolphin_GameData.m_feverSymbol == Dolphin_GameData.m_mainReelFace[i])
                        m_FeverCtrl.m_vecWheelBubble[i].gameObject.SetActive(true);
                }
                SndMgr.StopMusic();
                SndMgr.Play(SndMgr.FEVER_GET, false, 0.5f);
            }
            else
                SndMgr.Play(SndMgr.MAIN_BGM, true, 0.3f);
            m_stu = State.SEND_SETTLE;
            trace("█ DoStop to SEND_SETTLE");
        }
    }
    //===== Send Settle到Server =====
    void SendSettle()
    {
        m_preStu = m_stu;
        m_stu = State.WAIT_SETTLE_ACK;
        JoinSend.Send_SettleReq();
        trace("█ SendSettle to WAIT_SETTLE_ACK");
    }
    //===== 等待Settle Acknowledge =====
    void WaitSettleAck()
    {
        if (m_bSettleAck)
        {
            m_preStu = m_stu;
            // Redraws the reels from the final face data once the settle reply has arrived.
            ReelCtrl.setSymbolReelGroupData(Dolphin_GameData.m_mainReelFace.ToArray());
            if (Dolphin_GameData.m_nextStatus == (int)DolphinSpinReelGroupCtrl.emDlpnSpinType.FEVER)
            {
                m_stu = State.SHOW_FEVER_START;
                trace("█ WaitSettleAck to SHOW_FEVER_START");
            }
            else
            {
                if (Dolphin_GameData.m_totalWin > 0)
                {
                    // All 15 cells are darkened before the line display starts, and _initShow
                    // lightens them again at the next spin.
                    for (int i = 0, imax = WHEEL_NUM; i < imax; ++i)
                        ReelCtrl.setReelDarkSymbol(i, true);
                    GlobalResource.ShowResultMgr.showLineResult(Dolphin_GameData.m_mainReelFace, Dolphin_GameData.m_winLines, onLineResultOK, onPerLineShow);
                }
                else
                    m_bLineResultShow = true;
                m_stu = State.SHOW_RESULT;
                trace("█ WaitSettleAck to SHOW_RESULT");
            }
        }
    }
    //===== 顯示進入FEVER前的畫面 =====
    void ShowFeverStart()
    {
        trace("█ ShowFeverStart");
        m_preStu = m_stu;
        m_stu = State.WAIT;
        // After one second the state becomes CHK_FEVER_END, and only then is EnterFeverGame
        // called. ChkFeverEnd then polls the controller's IsEnding.
        StartCoroutine(_DelayToNextState(1.0f, State.CHK_FEVER_END, m_FeverCtrl.EnterFeverGame));
    }
    //===== 檢查是否進入FEVER的演出已經完畢 =====
    void ChkFeverEnd()
    {
        if (m_FeverCtrl.IsEnding)
        {
            trace("█ ChkFeverEnd to WAIT_MONEY_ROLLING");
            m_preStu = m_stu;
            m_stu = State.WAIT_MONEY_ROLLING;

            // The You Win finish callback is registered again here, as it is again after a bonus.
            GlobalResource.YouWinHnd.m_numAniWin.SetFinishRollingCB(onShowYouWinOK);
            // Animated money update. WaitMoneyRolling then waits for onMoneyAniOK, which Start
            // registers as the top bar's finish-rolling callback, unless the total win is zero.
            GlobalResource.TopBar.SetMoney(DolphinClient.Instance.m_userClient.money);
        }
    }
    //===== 演出Line Result和Money Loop Result =====
    void ShowResult()
    {
        if (m_bLineResultShow)
        {
            m_preStu = m_stu;
            m_stu = State.WAIT;
            trace("█ ShowResult");

            GlobalResource.TopBar.SetMoney(DolphinClient.Instance.m_userClient.money);
            int l_totalWin = Dolphin_GameData.m_totalWin;
            switch (Dolphin_GameData.m_nextStatus)
            {
                case 0://Normal_Game
                    if (l_totalWin > 0)
                        GlobalResource.ShowResultMgr.showLoopResult(Dolphin_GameData.m_mainReelFace, Dolphin_GameData.m_winLines, onLoopResultOK);
                    // The division is an integer division done before the conversion to float. For
                    // example, a win of 490 on a bet of 100 gives 4, and a win of 1200 gives 12.
                    float l_multiple = l_totalWin / Dolphin_GameData.m_iTotalBet;
                    // A multiple of 10 or more opens the You Win screen. Smaller results go
                    // straight to the auto-play and loop check.
                    if (l_multiple >= 10)
                    {
                        GlobalResource.YouWinHnd.showYouWin(l_totalWin);
                        SndMgr.Play(SndMgr.YOU_WIN, true,0.5f);
                        m_stu = State.SHOW_YOU_WIN;
                        trace("___ ShowResult to SHOW_YOU_WIN");
                    }
                    else
                    {
                        _chkAutoPlayWaitLoop();
                    }
                    // Picks the sound by multiple: 10 or more plays nothing here because You Win
                    // music is already playing, 5 to 9 plays the big sound, 3 or 4 the medium
                    // sound, any other win the small sound, and no win plays nothing.
                    AudioClip l_clip = (l_multiple >= 10) ? null :
                                        (l_multiple >= 5) ? SndMgr.RESULT_BIG :
                                        (l_multiple >= 3) ? SndMgr.RESULT_MEDIUM :
                                        (l_totalWin > 0) ? SndMgr.RESULT_SMALL : null;
                    SndMgr.Play(l_clip, false, 0.5f);
                    break;
                case (int)DolphinSpinReelGroupCtrl.emDlpnSpinType.BONUS://Bonus_Game
                    m_stu = State.SHOW_INTO_BONUS;
                    trace("___ ShowResult to SHOW_INTO_BONUS");
                    break;
            }
        }
    }
    //===== 演出集滿寶箱 =====
    void ShowIntoBonus()
    {
        m_preStu = m_stu;
        m_stu = State.WAIT;
        // Uses the same index for the result grid and for the main reel face, so the grid must not
        // hold more cells than the face.
        List<iG_UIResultSymbolHnd> l_vecSymbol = GlobalResource.ShowResultMgr.m_showResultGridHnd.m_vecResultSymbol;
        {
            int i = 0, imax = l_vecSymbol.Count;
            while (i < imax)
            {
                int l_symbolID = Dolphin_GameData.m_mainReelFace[i];
                // Cells whose symbol ID is 8 are shown in the highlighted form. _delayToBonus
                // returns them to normal six seconds later, before the bonus starts.
                if (l_symbolID == 8) l_vecSymbol[i].show(l_symbolID, true, true);
                ++i;
            }
        }
        SndMgr.Play(SndMgr.BONUS_GET, true, 0.5f);
        StartCoroutine(_delayToBonus());
    }
    //===== 轉換到Bonus Game =====
    void ChgIntoBonus()
    {
        m_preStu = m_stu;
        m_stu = State.WAIT;
        GlobalResource.BonusCtrl.StartIntoBonus();
        // The main game root is hidden for as long as the bonus runs, and ChkBonusEnd shows it
        // again.
        m_goMain.SetActive(false);
        m_stu = State.CHK_BONUS_END;
    }
    //===== 檢查Bonus演出結束 =====
    void ChkBonusEnd()
    {
        // Polled every frame. When it finishes, the main view is restored, money is refreshed, and
        // both animation callbacks are registered again before INIT.
        if (GlobalResource.BonusCtrl.m_bBonusFinish)
        {
            m_preStu = m_stu;
            m_stu = State.INIT;
            m_goMain.SetActive(true);
            _initShow();
            _updUsrMoney(DolphinClient.Instance.m_userClient.money,true);
            GlobalResource.YouWinHnd.m_numAniWin.SetFinishRollingCB(onShowYouWinOK);
            GlobalResource.TopBar.SetFinishRollingCB(onMoneyAniOK);
            trace("(ChkBonusEnd) OK! to INIT");
        }
    }
    //===== 演出轉珠 =====
    void ShowYouWin()
    {
        // With the repeat guard, this message is logged once rather than on every frame of the
        // wait.
        trace("█ SHOW_YOU_WIN -- 等待ShowYouWinCb", false);
        if (m_bShowYouWinOK)
        {
            trace("ShowYouWin OK");
            // Going to WAIT stops this handler from starting the coroutine again. The coroutine
            // waits one second and then picks the next state.
            m_stu = State.WAIT;
            StartCoroutine(_delayShowYouWin());
        }
    }
    void WaitLoopCb()
    {
        if (m_bLoopResultShow)
        {
            trace("█ WaitLoopCb to WAIT_MONEY_ROLLING");
            m_preStu = m_stu;
            m_stu = State.WAIT_MONEY_ROLLING;
        }
    }
    //===== 等待金錢跑分結束 =====
    void WaitMoneyRolling()
    {
        //--------MONEY WIN-------
        if (m_bMoneyRolling || Dolphin_GameData.m_totalWin == 0)
        {
            m_preStu = m_stu;
            m_stu = State.INIT;
            m_bIgnoreCheckBtn = m_bAutoSpin;    //若按下AutoSpin，就算沒錢也要打下去
            // Refreshes the money and recomputes m_bCanSpinNext, which decides whether the next
            // manual spin is allowed.
            GlobalResource.SlotBar.SetMoney(DolphinClient.Instance.m_userClient.money, out m_bCanSpinNext, m_bIgnoreCheckBtn);
        }
    }


    // 延遲一秒
    IEnumerator _delayShowYouWin()
    {
        yield return new WaitForSeconds(1);
        _chkAutoPlayWaitLoop();
    }
    IEnumerator _delayToEnd()
    {
        trace("(_delayToEnd)");
        yield return new WaitForSeconds(0.5f);
        // This half-second delay is the route to WAIT_MONEY_ROLLING when no loop result has to be
        // waited for.
        m_stu = State.WAIT_MONEY_ROLLING;
        trace("___  to WAIT_MONEY_ROLLING");
    }
    //===== 延遲到演出Bonus =====
    IEnumerator _delayToBonus()
    {
        trace("(_delayToBonus)");
        yield return new WaitForSeconds(6);

        //------ Boss等指示要在方塊消失前就關掉選擇 ------
        List<iG_UIResultSymbolHnd> vecSymbol = GlobalResource.ShowResultMgr.m_showResultGridHnd.m_vecResultSymbol;
        int len = vecSymbol.Count;
        int i = 0;
        while (i < len)
        {
            int symbolID = Dolphin_GameData.m_mainReelFace[i];
            if (symbolID == 8) vecSymbol[i].show(symbolID, false, false);
            ++i;
        }

        SndMgr.StopMusic();
        SndMgr.StopSound();
        m_stu = State.CHANGE_INTO_BONUS;
    }
    //===== 延遲一段時間後轉到下一狀態 =====
    IEnumerator _DelayToNextState(float waitTime, State nextState, cbFunc cb = null)
    {
        yield return new WaitForSeconds(waitTime);
        // The state is assigned before the callback runs, so the callback sees the new state.
        m_stu = nextState;
        if (cb != null) cb();
    }
    void _chkHasFakeFever()
    {
        int i, j;
        int iAskRow = 3, iLinePointNum = 5;

        List<int> l_mainReel = Dolphin_GameData.m_mainReelFace;
        // Normal result: a group counts as a fake fever only if its five cells all hold the symbol
        // in its first cell. For example, if group 0 mismatches and cells 3,5,7,9,11 all hold
        // symbol 4, then the symbol is 4 and the index is 1.
        if (Dolphin_GameData.m_nextStatus == (int)DolphinSpinReelGroupCtrl.emDlpnSpinType.NORMAL)
        {
            for (i = 0; i < iAskRow; ++i)
            {
                // The flag is set true again at the start of every group, so once the loop ends it
                // is true only if the group that broke the loop matched.
                m_bFakeFever = true;    //預設有FakeFever
                int l_symbolID = l_mainReel[m_vecChkFever[i][0]];
                for (j = 1; j < iLinePointNum; ++j)
                {
                    if (l_mainReel[m_vecChkFever[i][j]] != l_symbolID) //若與第一個判斷單位不符，表示假面失敗
                    {
                        //發現不符，紀錄與比較值，並跳出該比較群內
                        m_bFakeFever = false;
                        break;
                    }
                }
                if (m_bFakeFever)
                {
                    m_iFakeFeverSymbolID = l_symbolID;  //第一個盤面ID
                    m_iFakeFeverChkIndex = i;           //第幾組盤面

                    trace("=== FakeFever === \nm_iFakeFeverSymbolID = " + m_iFakeFeverSymbolID);
                    break;//任一組判斷符合即為FakeFever，跳出選擇迴圈
                }
            }
        }
        else if (Dolphin_GameData.m_nextStatus == (int)DolphinSpinReelGroupCtrl.emDlpnSpinType.FEVER)
        {
            for (i = 0; i < iAskRow; ++i)
            {
                bool l_bF = true;
                //預設有FakeFever
                int l_symbolID = l_mainReel[m_vecChkFever[i][0]];

                for (j = 0; j < iLinePointNum; ++j)
                {
                    if (l_mainReel[m_vecChkFever[i][j]] != l_symbolID) //若與第一個判斷單位不符，表示假面失敗
                    {
                        //發現不符，紀錄與比較值，並跳出該比較群內
                        l_bF = false;
                        break;
                    }
                }
                if (l_bF)
                {
                    m_iFakeFeverChkIndex = i;           //第幾組盤面
                    break;//任一組判斷符合即為FakeFever，跳出選擇迴圈
                }
            }
        }
    }
    //===== 檢查是否為AutoPlay，且不能在Loop結算自動若是，等待至Loop結算顯示完畢 =====
    void _chkAutoPlayWaitLoop()
    {
        trace("(_chkAutoPlayWaitLoop)");
        // Auto spin with a win must wait for the loop result to finish before the round can end.
        // Manual play, or no win, ends after the short delay in _delayToEnd.
        if (m_bAutoSpin && Dolphin_GameData.m_totalWin > 0)
        {
            m_stu = State.WAIT_LOOP_CB;
            trace("___ to WAIT_LOOP_CB");
        }
        else
            StartCoroutine(_delayToEnd());
    }
    //是否立即更新Money
    void _updUsrMoney(int money, bool rightNow)
    {
        trace("(_updUsrMoney)");
        // rightNow sets the top bar at once. Otherwise the animated SetMoney is used, which
        // finishes through onMoneyAniOK.
        if (rightNow) GlobalResource.TopBar.SetMoneyNow(money);
        else GlobalResource.TopBar.SetMoney(money);
        // Every money update also recomputes m_bCanSpinNext through the slot bar.
        GlobalResource.SlotBar.SetMoney(money, out m_bCanSpinNext, m_bIgnoreCheckBtn);
    }
    //===== 設定旗標 =====
    void _initFlag()
    {
        // m_bAutoSpin, m_bCanSpinNext, m_iTotalBet and m_bIgnoreCheckBtn are not reset here, so
        // their values carry over from one round to the next.
        trace("(initFlag)初始旗標");
        m_bFakeFever = false;
        m_bSpinAck = false;
        m_bSettleAck = false;
        m_bFeverSpinAck = false;
        m_bFeverSettleAck = false;
        m_bSpinStartClick = false;
        m_bSpinStopClick = false;
        m_bLineResultShow = false;
        m_bLoopResultShow = false;
        m_bShowYouWinOK = false;
        m_bMoneyRolling = false;
    }
    void _initShow()
    {
        trace("(initShow)");
        // Clears the previous round's display: result overlays, the win amount, darkened cells,
        // the You Win screen, fever effects and sounds.
        GlobalResource.ShowResultMgr.clear();
        GlobalResource.SlotBar.SetWinMoneyNow(0);
        {
            int i = 0, imax = WHEEL_NUM;
            while (i < imax)
                ReelCtrl.setReelDarkSymbol(i++, false);
        }
        // If the You Win screen was open, its music is playing, so the main background music is
        // started again as the screen closes.
        if (GlobalResource.YouWinHnd.isShow)
        {
            GlobalResource.YouWinHnd.clear();
            SndMgr.StopMusic();
            SndMgr.Play(SndMgr.MAIN_BGM, true, 0.3f);
        }

        //全版面調色會暫停播放中的表演效果(粒子煙火)，所以只停止表演效果。
        m_FeverCtrl.Clear();
        {
            int i = 0, imax = m_FeverCtrl.m_vecPS.Count;
            while (i < imax)
            {
                m_FeverCtrl.m_vecPS[i].Stop();
                ++i;
            }
        }


        //聲音停止
        SndMgr.StopSound();

        // Forces a garbage collection between rounds.
        System.GC.Collect();
    }
    void _chgIntoBonus()
    {
        trace("(===== _chgIntoBonus =====)");
        Application.LoadLevel("Dolphin_BG");
    }

    bool _chkMaxMinGate(bool bShowMsg = true)
    {
        iG01_ThemeSetting l_themeSetting = Dolphin_GameData.m_ThemeSetting;
        int l_userMoney = DolphinClient.Instance.m_userClient.money;

        // Rejects a spin when money is below the minimum. For example, with a minimum of 1000 and
        // 500 in money, the spin is refused.
        if (l_userMoney < l_themeSetting.m_minGate)
        {
            if (bShowMsg)
            {
                // Spin buttons are locked while the message box is open, and _onMsgBoxEnd restores
                // the manual-play button state when the player confirms.
                SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);
                TopViewModel.Instance().ShowMessageUI(
                    TopViewModel.MessageUI_Priority.Critical,
                    TopViewModel.MessageUI_BtnType.OnlyConfirm,
                    lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.JOINGAME_MONEY_IS_BELOW_MINIMUM),
                    _onMsgBoxEnd, null, 0, null);
            }
            return false;
        }
        else if (l_themeSetting.m_maxGate > 0)// -1 = UnLimited
        {
            if (l_userMoney >= l_themeSetting.m_maxGate)
            {
                if (bShowMsg)
                {
                    SlotBtnMgr.setSlotBtnStu(10000, m_bAutoSpin);
                    TopViewModel.Instance().ShowMessageUI(
                        TopViewModel.MessageUI_Priority.Critical,
                        TopViewModel.MessageUI_BtnType.OnlyConfirm,
                        lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.JOINGAME_MONEY_IS_ABOVE_MAXIMUM),
                        _onMsgBoxEnd, null, 0, null);
                }
                return false;
            }
        }

        return true;
    }

    void _onMsgBoxEnd()
    {
        SlotBtnMgr.setSlotBtnStu(10011, m_bAutoSpin);
    }

    //===== ISlotBtnClickMsg interfaces =====
    public void onSpinClick(int totalbet)
    {
        //Spin按鈕
        if (m_stu == State.WAIT_SPIN_CLICK)
        {
            // Both the spin-permission flag and the money range must pass. A refused click leaves
            // the state as it is.
            if (!m_bCanSpinNext || !_chkMaxMinGate() )
                return;
            // The total bet from the slot bar is stored here and sent with the spin request in
            // WaitSpinClick.
            m_iTotalBet = totalbet;
            m_bSpinStartClick = true;
            trace("(回回回 onSpinClick - SPIN 回回回)");
        }
        //Stop按鈕
        if (m_stu == State.DO_STOP && !m_bFakeFever
            && Dolphin_GameData.m_nextStatus != (int)DolphinSpinReelGroupCtrl.emDlpnSpinType.FEVER)
        {
            m_bSpinStopClick = true;
            trace("(回回回 onSpinClick - STOP 回回回)");
        }
    }
    public void onAutoSpinStateChg(bool bInAutoSpin)
    {
        trace("(onAutoSpinStateChg) bInAutoSpin = " + bInAutoSpin);
        m_bAutoSpin = bInAutoSpin;
        GlobalResource.SlotBar.SetAutoSpinBtnActive(bInAutoSpin);
    }
    public void onBtnHomeClick()
    {
        DolphinClient.Instance.Leave();
		DolphinClient.Instance.OnReturnSelectGame ();
    }
    void OnExitThemeCB()
    {
        // Clearing the shared join flag makes the next Start register with the lobby again.
        Dolphin_GameData.m_bJoinLobbyComplete = false;
    }

    public void onNegativeBtnClick()
    {
        lannelio.SoundManager.Instance().PlaySoundByOrder(2, SndMgr.BET_SE, 0.5f, false);
        // The previous result display is cleared only while waiting for a spin, so changing the
        // bet during a round does not clear its display.
        if (m_stu == State.WAIT_SPIN_CLICK)
        {
            _initShow();
        }
    }
    public void onInfoClick()
    {
        GlobalResource.InfoHnd.show();
    }

    //===== Common CallBack =====
    public void onLineResultOK()
    {
        m_bLineResultShow = true;
    }
    public void onPerLineShow(int index)
    {
        //--- 計算該線獲得籌碼 ---
        int totalPerLine = 0;
        for (int i = 0; i <= index; i++)
        {
            totalPerLine += Dolphin_GameData.m_winLines[i].m_lineWin;
        }
        GlobalResource.SlotBar.SetWinMoneyNow(totalPerLine);
        SndMgr.Play(SndMgr.LINE, false, 0.5f);
    }
    public void onLoopResultOK()
    {
        m_bLoopResultShow = true;
    }
    public void onShowYouWinOK()
    {
        m_bShowYouWinOK = true;
    }
    public void onMoneyAniOK()
    {
        m_bMoneyRolling = true;
    }

    public void onReconnectNotify()
    {
        // Clears both join flags and registers again. The machine goes back to WAIT_JOIN_COMPLETE
        // from any state, so the join and recovery path runs again.
        Dolphin_GameData.m_bJoinLobbyComplete = false;
        m_bJoinLobbyComplete = false;
        ClientNetwork.Instance.RegistGameClient(DolphinClient.Instance, 3206, "IG_Dolphin");
        m_stu = State.WAIT_JOIN_COMPLETE;
    }
    //===== 以下是收到Server回應的處理 =====
    public void onRecvJoin()
    {
        _updUsrMoney(DolphinClient.Instance.m_userClient.money,true);
        // Keeps the top-bar buttons locked until init unlocks them.
        GlobalResource.TopBar.SetAllBtnsDisable(true);
        Debug.LogWarning("setMoneyOK");
    }
    public void onRecvJoinLobbyComplete()
    {
        m_bJoinLobbyComplete = true;
    }
    public void onRecvSpinAck()
    {
        m_bSpinAck = true;
    }
    public void onRecvSpinSettleAck()
    {
        trace("(onRecvSpinSettleAck)");
        m_bSettleAck = true;
    }
    public void onRecvFeverSpinAck()
    {
        m_bFeverSpinAck = true;
    }
    public void onRecvFeverSettleAck()
    {
        m_bFeverSettleAck = true;
    }
    public void onMoneyChange(int money)
    {

    }
    public void onMoneyAdded(int money, int addMoney)
    {
        // Stored in a field because _addUsrMoney takes no arguments, so it can also be passed as
        // the message-box callback.
        m_iAddMoney = addMoney;
        _addUsrMoney();
    }
    public void onLiveMoneyAdded(int money, int addMoney)
    {
        m_iAddMoney = addMoney;
        // The added amount is applied only when the player confirms the message, and until then it
        // stays pending in m_iAddMoney.
        TopViewModel.Instance().ShowMessageUI(
                        TopViewModel.MessageUI_Priority.Critical,
                        TopViewModel.MessageUI_BtnType.OnlyConfirm,
                        "LiveMoneyAdded : " + addMoney,
                        _addUsrMoney, null, 0, null);
    }
    void _addUsrMoney()
    {
        GlobalResource.TopBar.AddMoney(m_iAddMoney);
        // The pending amount is cleared once it has been applied. The slot bar is then updated
        // from the user client's total, which also recomputes m_bCanSpinNext.
        m_iAddMoney = 0;
        GlobalResource.SlotBar.SetMoney(DolphinClient.Instance.m_userClient.money, out m_bCanSpinNext, m_bIgnoreCheckBtn);
    }
}
