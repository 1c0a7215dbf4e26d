/*
 * Runs the free-game bonus round as a per-frame state machine. Update dispatches on m_iStu, and
 * each step method either moves the state on itself or waits for a flag set by a network reply, an
 * animation callback, the start button or a coroutine. A round goes from INIT through the start
 * click, roll request and ack, reel stop and an optional dinosaur effect. It then sends the result
 * request, waits for its ack, shows lines and boxes, and picks another round or EXIT. Entry comes
 * through ShowIntoFreeGame (with the intro animation) or RecoverIntoFreeGame (restoring saved
 * counts and win); both enable the component, since Start disables it. The running win is kept in
 * nowWin and pushed to the slot bar as line wins, scatter odds and saved wins are added.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Obvodex_FreeGame : MonoBehaviour {
    /// <summary>
    /// Set by onRecvFreeGameRollAck and cleared by _initFlag each round; WaitFreeGameRollAck keeps
    /// the reels spinning until it turns true.
    /// </summary>
    public bool m_bFreeGameRollAck = false;

    /// <summary>
    /// WAIT, SHOWLINE and NONE have no case in Update, so while m_iStu holds one of them nothing
    /// advances until a coroutine or an entry method sets another state.
    /// </summary>
    private enum FreeGameState {
        NONE = -1,
        INIT = 0,
        WAIT = 1,
        SHOW_INTO_FREEGAME = 2,
        WAIT_FREEGAME_START_CLICK = 3, 
        DO_STOP = 4,
        WAIT_DINOSAUR = 5,  
		WAIT_FREEGAME_ROLL_ACK = 6, 
        SEND_FREEGAME_RESULT = 7,
		WAIT_FREEGAME_RESULT_ACK = 8,
        SHOWLINE = 9,
        RESULT = 10,
        WAIT_LOOP_CB = 11,
        EXIT = 12,
    }

    /// <summary>
    /// Starts at NONE, so Update does nothing until ShowIntoFreeGame or RecoverIntoFreeGame set a
    /// state.
    /// </summary>
    private FreeGameState m_iStu = FreeGameState.NONE;
    private bool m_bFreeGameResultAck = false;
    private bool m_bSpinStartClick = false;
    /// <summary>
    /// Set 2.5 s after the start click by _delayToStart and cleared only in ShowIntoFreeGame, not
    /// by _initFlag, so once set, later rounds pass through WAIT_FREEGAME_START_CLICK straight to
    /// the spin without waiting for a click.
    /// </summary>
    private bool m_bFreeGameDown = false;
    /// <summary>
    /// Set by LineShow's finish callback, or directly when a round wins nothing; Result acts on it
    /// once and clears it.
    /// </summary>
    private bool m_bLineResultShow = false;
    /// <summary>
    /// Cleared on entry and set in Exit, in the same call that disables the component.
    /// </summary>
    public bool m_bEnding = false;
    /// <summary>
    /// Set when BoxShow reports its box display finished; WaitLoopCb consumes it to choose the next
    /// round or the exit.
    /// </summary>
    private bool m_bLoopResultShow = false;
    /// <summary>
    /// Set by the YouWin number-roll finish callback registered in Start.
    /// </summary>
    private bool m_bShowYouWinOK = false;

    private Obvodex_GlobalResource GlobalResource;
    private Obvodex_SlotBtnMgr SlotBtnMgr;
    private Obvodex_WheelScrollMgr ReelCtrl;
    private Obvodex_Join_Send JoinSend;
    public Obvodex_LineShow LineShow;
    public Obvodex_LineNumberShow LineNumShow;
    public Obvodex_SetSymbolDark SymbolDark;
    public Obvodex_HitBoxShow BoxShow;
    public Obvodex_SymbolAnimation Animate;
    public Obvodex_WildX2 WildX2;
    public Obvodex_Dinosaur Dinosaur;
    public Obvodex_BombHitBox BombBox;
    public Obvodex_Shake Shake;
    public Obvodex_WinPrize WinPrize;

    private int m_iAddMoney;

    public TweenAlpha EntryWordAlpha;
    public TweenScale EntryWordScale;

    private Obvodex_SoundMgr SoundMgr;
    private Obvodex_MainGame MainMgr;

    /// <summary>
    /// Reel strips taken from the main reel bet setting on entry; every spinning frame passes fresh
    /// arrays of them to ReelCtrl.startScroll.
    /// </summary>
    public static System.Collections.Generic.List<sbyte> vecRes1;
    public static System.Collections.Generic.List<sbyte> vecRes2;
    public static System.Collections.Generic.List<sbyte> vecRes3;
    public static System.Collections.Generic.List<sbyte> vecRes4;
    public static System.Collections.Generic.List<sbyte> vecRes5;
    public GameObject background;
    public TweenColor BackgroundTween;

    public TweenPosition tweenP;

    /// <summary>
    /// Count shown before a spin: 15 after the intro, the saved count on recovery, and
    /// Obvodex_GameData.m_remainderFreeCounts after each result.
    /// </summary>
    private int FreeTimes;
    /// <summary>
    /// Number of nonzero scatter flags in the latest roll ack; reset each round, it gates the
    /// dinosaur walk and MoreFreeGameAnimation.
    /// </summary>
    private int FreeCount;
    /// <summary>
    /// Running win shown on the slot bar; starts from m_totalWin after the intro, or from the saved
    /// free and main game wins on recovery.
    /// </summary>
    private int nowWin;

    /// <summary>
    /// Gate for SendFreeGameResult: set at once when no dinosaur effect plays, otherwise only when
    /// Dinosaur reports finish.
    /// </summary>
    private bool m_bDinosaurShow = false;
    /// <summary>
    /// True when any pre-wild entry of the roll result differs from its final-wild entry.
    /// </summary>
    private bool m_bDinosaur = false;

    public UISprite[] FreeWord;
    public UILabel FreeNum;
    public TweenScale FreeNumScale;

    public GameObject DinosaurActive;
    public GameObject DinosaurWalkActive;

	// Use this for initialization
	void Start () {

        // Read from the global resource singleton, whose instance is stored in its Awake.
        SoundMgr = Obvodex_GlobalResource.Instance.SndMgr;
        MainMgr = Obvodex_GlobalResource.Instance.MainGameMgr;

        GlobalResource = Obvodex_GlobalResource.Instance;
        SlotBtnMgr = Obvodex_SlotBtnMgr.Instance;
        ReelCtrl = GlobalResource.SpinReelCtrl;
        JoinSend = Obvodex_Join_Send.Instance;

        // Disabling here also runs OnDisable, unhooking the handlers until an entry method turns
        // the component back on.
        this.enabled = false;

        // The YouWin roll finish and the slot bar start button stay routed here regardless of
        // enabled state; onFeverStartBtn ignores presses outside WAIT_FREEGAME_START_CLICK.
        GlobalResource.YouWinHnd.m_numAniWin.SetFinishRollingCB(new FinishRollingCB(onShowYouWinOK));

        GlobalResource.TopBar.SetAllBtnsDisable(true);
        GlobalResource.SlotBar.SetStartBtnClickedCB(new StartBtnClickedCB(onFeverStartBtn));


	}
    
    
	// Update is called once per frame
	void Update () {

        // Only the case for the current state runs each frame, so a method that changes m_iStu
        // takes effect on the next frame.
        switch (m_iStu)
        {
            case FreeGameState.SHOW_INTO_FREEGAME:
                ShowIntoFreeGame();
                break;
            case FreeGameState.INIT:
                init();
                break;
            case FreeGameState.WAIT_FREEGAME_START_CLICK:
                WaitFreeGameStartClick();
                break;
            case FreeGameState.WAIT_FREEGAME_ROLL_ACK:
                WaitFreeGameRollAck();
                break;
            case FreeGameState.DO_STOP:
                DoStop();
                break;
            case FreeGameState.WAIT_DINOSAUR:
                WaitDinosaur();
                break;
            case FreeGameState.SEND_FREEGAME_RESULT:
                SendFreeGameResult();
                break;
            case FreeGameState.WAIT_FREEGAME_RESULT_ACK:
                WaitFreeGameResultAck();
                break;
            case FreeGameState.RESULT:
                Result();
                break;
            case FreeGameState.WAIT_LOOP_CB:
                WaitLoopCb();
                break;
            case FreeGameState.EXIT:
                Exit();
                break;
        }
	}

    /// <summary>
    /// Handlers are attached by assignment, replacing any handler already on those delegates;
    /// OnDisable removes them, so they are attached only while the component is enabled.
    /// </summary>
    void OnEnable()
    {
        Obvodex_Join_Recv.Instance.dgFreeGameRollAck = new Obvodex_Join_Recv.delegateDef(onRecvFreeGameRollAck);
        Obvodex_Join_Recv.Instance.dgFreeGameResultAck = new Obvodex_Join_Recv.delegateDef(onRecvFreeGameResultAck);
        LineShow.LineFinish = new Obvodex_LineShow.delegateDef(onRecvLineFinish);
        BoxShow.BoxFinish = new Obvodex_HitBoxShow.delegateDef(onRecvBoxFinish);
        Dinosaur.DinosaurFinish = new Obvodex_Dinosaur.delegateDef(onRecvDinosaurFinish);
        Obvodex.ObvodexClient.Instance.dgOnReconnectNotify = new Obvodex.ObvodexClient.delegateDef(onReconnectNotify);
    }

    void OnDisable()
    {
        Obvodex_Join_Recv.Instance.dgFreeGameRollAck -= new Obvodex_Join_Recv.delegateDef(onRecvFreeGameRollAck);
        Obvodex_Join_Recv.Instance.dgFreeGameResultAck -= new Obvodex_Join_Recv.delegateDef(onRecvFreeGameResultAck);
        LineShow.LineFinish -= new Obvodex_LineShow.delegateDef(onRecvLineFinish);
        BoxShow.BoxFinish -= new Obvodex_HitBoxShow.delegateDef(onRecvBoxFinish);
        Dinosaur.DinosaurFinish -= new Obvodex_Dinosaur.delegateDef(onRecvDinosaurFinish);
        Obvodex.ObvodexClient.Instance.dgOnReconnectNotify -= new Obvodex.ObvodexClient.delegateDef(onReconnectNotify);
    }

    /// <summary>
    /// Entry after a triggering main-game spin: the state stays WAIT while FreeGameAnimation plays,
    /// and that coroutine sets INIT at its end.
    /// </summary>
    public void ShowIntoFreeGame()
    {
        GlobalResource.TopBar.SetAllBtnsDisable(true);

        this.enabled = true;
        BackgroundTween.ResetToBeginning();
        BackgroundTween.enabled = true;
        background.SetActive(true);

        m_iStu = FreeGameState.WAIT;

        m_bEnding = false;
        // Assigned here as well as in OnEnable, because OnEnable does not run again if the
        // component was already enabled.
        LineShow.LineFinish = new Obvodex_LineShow.delegateDef(onRecvLineFinish);
        BoxShow.BoxFinish = new Obvodex_HitBoxShow.delegateDef(onRecvBoxFinish);
        Dinosaur.DinosaurFinish = new Obvodex_Dinosaur.delegateDef(onRecvDinosaurFinish);

        StartCoroutine(FreeGameAnimation());

        ReelCtrl.m_bNowStop = false;

        // The only place m_bFreeGameDown is cleared, so the first round after this entry waits for
        // a start click.
        m_bSpinStartClick = false;
        m_bFreeGameDown = false;

        // The panel slides from y 60 to 0; Exit runs the same tween in reverse.
        tweenP.ResetToBeginning();
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        tweenP.enabled = true;
        tweenP.from = new Vector3(0, 60, 0);
        tweenP.to = new Vector3(0, 0, 0);

        
        // Same strips in both entry paths; they feed every startScroll call while reels spin.
        vecRes1 = Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel1;
        vecRes2 = Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel2;
        vecRes3 = Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel3;
        vecRes4 = Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel4;
        vecRes5 = Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel5;
    }

    /// <summary>
    /// Resumes an interrupted free game from Obvodex_GameData.m_recoverData without the intro:
    /// background off, counter, bet and win restored, and the next round started at INIT.
    /// </summary>
    public void RecoverIntoFreeGame()
    {
        GlobalResource.TopBar.SetAllBtnsDisable(true);

        this.enabled = true;
        background.SetActive(false);
        m_iStu = FreeGameState.WAIT;
        m_bEnding = false;

        LineShow.LineFinish = new Obvodex_LineShow.delegateDef(onRecvLineFinish);
        BoxShow.BoxFinish = new Obvodex_HitBoxShow.delegateDef(onRecvBoxFinish);
        Dinosaur.DinosaurFinish = new Obvodex_Dinosaur.delegateDef(onRecvDinosaurFinish);
        iG11_RecoverData data = Obvodex_GameData.m_recoverData;

        gameObject.transform.GetChild(7).gameObject.SetActive(true);

        int temp;
        temp = data.m_curFreeTimes;
        FreeNum.text = temp.ToString();

        SlotBtnMgr.setSlotBtnStu(10031, false);

        vecRes1 = Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel1;
        vecRes2 = Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel2;
        vecRes3 = Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel3;
        vecRes4 = Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel4;
        vecRes5 = Obvodex_GameData.m_gameSetting.m_mainReelBet.m_reel5;

        // The saved free bet is divided by 15 before SetBetForce, e.g. 300 gives 20.
        GlobalResource.SlotBar.SetBetForce(data.m_curFreeBet / 15);
        
        // Example: saved free total 120 and main game win 30 put 150 on the slot bar.
        nowWin = data.m_curFreeTotalWin + data.m_curMainGameWin;

        GlobalResource.SlotBar.SetWinMoneyNow(nowWin);

        FreeTimes = data.m_curFreeTimes;

        // Overrides the WAIT set above within the same call, so the next Update begins a round.
        m_iStu = FreeGameState.INIT;

        SoundMgr.Play(SoundMgr.BGM_FREEGAME_BG, true, -1f, -1, 0f, true);

        MainMgr.SetFreeGameStart(true);
    }

    /// <summary>
    /// Start of every round, reached from the intro, recovery, WaitLoopCb, MoreFreeGameAnimation or
    /// _delayToEnd.
    /// </summary>
    void init()
    {
        _initFlag();
        m_iStu = FreeGameState.WAIT_FREEGAME_START_CLICK;
    }

    /// <summary>
    /// Resets acks, display flags, the scatter count and the dinosaur flags; m_bFreeGameDown is
    /// left as it is.
    /// </summary>
    void _initFlag()
    {
        m_bLoopResultShow = false;
        m_bLineResultShow = false;
        m_bFreeGameRollAck = false;
        m_bFreeGameResultAck = false;
        FreeCount = 0;
        m_bDinosaurShow = false;
        m_bDinosaur = false;
    }

    /// <summary>
    /// Clears the previous round's displays just before a spin; Result turns the same effects back
    /// on with true.
    /// </summary>
    void _initShow()
    {
        BoxShow.StartCoroutine(BoxShow.ContinueShow(false));
        LineNumShow.m_bContinue = false;
        LineNumShow.StartCoroutine(LineNumShow.ContinueShow());
        SymbolDark.ContinueShow(false);
        Animate.StartCoroutine(Animate.ContinueShow(false));
        ReelCtrl.setSymbolActive(false);
        WildX2.m_bContinue = false;
        WildX2.StartCoroutine(WildX2.ContinueShow());
    }

    /// <summary>
    /// Both checks run in the same frame: a click hides the start prompt, locks the buttons and
    /// starts the 2.5 s delay, and the spin begins only once m_bFreeGameDown is true.
    /// </summary>
    void WaitFreeGameStartClick()
    {
        if (m_bSpinStartClick)
        {
            gameObject.transform.GetChild(3).gameObject.SetActive(false);
            gameObject.transform.GetChild(0).gameObject.SetActive(true);
            background.SetActive(false);
            m_bSpinStartClick = false;
            SlotBtnMgr.setSlotBtnStu(10000, false);
            GlobalResource.TopBar.SetAllBtnsDisable(true);

            StartCoroutine(_delayToStart());
        }

        if (m_bFreeGameDown)
        {
            m_iStu = FreeGameState.WAIT_FREEGAME_ROLL_ACK;
            _initShow();
            // All five reels are flagged and started before the roll request is sent, so the ack
            // is awaited in WAIT_FREEGAME_ROLL_ACK while they spin.
            for (int i = 0; i < 5; i++)
            {
                ReelCtrl.WheelScroll[i].m_bStartScroll = true;
            }
            ReelCtrl.startScroll(vecRes1.ToArray(), vecRes2.ToArray(), vecRes3.ToArray(), vecRes4.ToArray(), vecRes5.ToArray());
            SoundMgr.Play(SoundMgr.VOICE_FREEGAME_SPIN);
            JoinSend.Send_FreeGameRollReq();

        }
    }

    /// <summary>
    /// startScroll is called every frame while the ack is pending; the stop data reaches ReelCtrl
    /// only once the ack arrives.
    /// </summary>
    private void WaitFreeGameRollAck()
    {
        ReelCtrl.startScroll(vecRes1.ToArray(), vecRes2.ToArray(), vecRes3.ToArray(), vecRes4.ToArray(), vecRes5.ToArray());

        if (m_bFreeGameRollAck)
        {
          
            // The counter drops by one as the spin resolves, e.g. FreeTimes 15 shows 14; FreeTimes
            // itself changes only in Result.
            FreeNum.text = (FreeTimes - 1).ToString(); 

            // The pre-wild symbols become the reels' stop data; WaitDinosaur later compares them
            // with the final-wild symbols.
            List<SByte> m_iReelData = Obvodex_GameData.m_sMWinInfo.m_iSymPreWild;
            
            ReelCtrl.setPreReelData(m_iReelData.ToArray());
            ReelCtrl.m_bSlowStop = true;

            // Counts nonzero scatter flags among the 15 entries, e.g. three flagged entries give
            // 3, which later plays MoreFreeGameAnimation.
            for (int i = 0; i < 15; i++)
            {
                if (Obvodex_GameData.m_sMWinInfo.m_cFreeScattorIs[i] != 0)
                {
                    FreeCount++;
                }
            }

            m_iStu = FreeGameState.DO_STOP;
        }
    }

    /// <summary>
    /// Keeps driving the reels until ReelCtrl reports every reel finished.
    /// </summary>
    void DoStop()
    {
        ReelCtrl.startScroll(vecRes1.ToArray(), vecRes2.ToArray(), vecRes3.ToArray(), vecRes4.ToArray(), vecRes5.ToArray());
        if (ReelCtrl.getAllReelIsFinishSpin())
        {
            m_iStu = FreeGameState.WAIT_DINOSAUR;
        }
    }

    /// <summary>
    /// Runs once per round and always moves on to SEND_FREEGAME_RESULT; it only picks which effect,
    /// if any, must finish before the result request.
    /// </summary>
    void WaitDinosaur()
    {
        for (int i = 0; i < 15; i++)
        {
            // One differing entry is enough to pick the flip effect.
            if (Obvodex_GameData.m_sMWinInfo.m_iSymPreWild[i] != Obvodex_GameData.m_sMWinInfo.m_iSymFinalWild[i])
            {
                m_bDinosaur = true;
                break;
            }
        }
        if (!m_bDinosaur)
        {
            int dinosaur_walk_rate;
            // The walk-only animation plays about one time in 50, and only after at least 60
            // counted walks and with fewer than 2 scatters. When it does, m_bDinosaurShow stays
            // false until Obvodex_Dinosaur reports finish.
            dinosaur_walk_rate = UnityEngine.Random.Range(0, 50);
            DebugConsole.Log("m_iDinosaurWalkCount = " + MainMgr.GetDinosaurWalkCount());
            if (dinosaur_walk_rate == 0 && MainMgr.GetDinosaurWalkCount() >= 60 && FreeCount < 2) //走
            {
                StartCoroutine(DinosaurWalkSound());
                Shake.ShakeSwitch = true;
            }
            else
            {
                m_bDinosaurShow = true;
            }
        }
        else  //翻转
        {
            // Flip path: the sound sequence runs alongside ReelCtrl.setDinosaurWild, and
            // m_bDinosaurShow waits for Dinosaur's finish callback.
            StartCoroutine(DinasourSound());
            StartCoroutine(ReelCtrl.setDinosaurWild());
        }
        m_iStu = FreeGameState.SEND_FREEGAME_RESULT;
    }

    /// <summary>
    /// Polls each frame until the dinosaur gate opens, then hides both dinosaur objects and the
    /// bomb boxes; the state change right before sending makes the request go out once per round.
    /// </summary>
    void SendFreeGameResult()
    {
        if (m_bDinosaurShow)
        {
            DinosaurActive.SetActive(false);
            Dinosaur.DinosaurShow = false;
            DinosaurWalkActive.SetActive(false);
            Dinosaur.DinosaurWalkShow = false;
            BombBox.SetActiveFalse();
            m_iStu = FreeGameState.WAIT_FREEGAME_RESULT_ACK;
            JoinSend.Send_FreeGameResultReq();
        }
    }

    /// <summary>
    /// With a positive free win the line, line number and dark symbol displays start and
    /// onPerLineShow counts lines into nowWin; with no win the line flag is set here so Result
    /// proceeds at once.
    /// </summary>
    void WaitFreeGameResultAck()
    {
        if (m_bFreeGameResultAck)
        {
            if (Obvodex_GameData.m_freeWinCredit > 0)
            {
                LineShow.StartCoroutine(LineShow.Show());
                LineNumShow.StartCoroutine(LineNumShow.Show());
                SymbolDark.StartCoroutine(SymbolDark.Show());
                StartCoroutine(onPerLineShow());
            }
            else
            {
                m_bLineResultShow = true;
            }
            m_iStu = FreeGameState.RESULT;
        }
    }

    /// <summary>
    /// Acts once per round, since the flag is cleared at the end; on the no-win path the state
    /// stays RESULT, idle, until _delayToEnd sets INIT or EXIT 0.5 s later.
    /// </summary>
    void Result()
    {
        if (m_bLineResultShow)
        {
            FreeTimes = Obvodex_GameData.m_remainderFreeCounts;
            int FreeGameWin = Obvodex_GameData.m_freeWinCredit;
            if (FreeGameWin > 0)
            {
                LineNumShow.m_bContinue = true;
                LineNumShow.StartCoroutine(LineNumShow.ContinueShow());
                WildX2.m_bContinue = true;
                WildX2.StartCoroutine(WildX2.ContinueShow());
                SymbolDark.ContinueShow(true);
                BoxShow.StartCoroutine(BoxShow.ContinueShow(true));
                Animate.StartCoroutine(Animate.ContinueShow(true));
                ReelCtrl.setSymbolActive(true);
                WinPrize.WinSound();
                // The round's scatter odds are added into the stored running win, e.g. 200 plus 50
                // stores and shows 250.
                nowWin += Obvodex_GameData.m_sMWinInfo.m_iFreeScattorOdds;
                GlobalResource.SlotBar.SetWinMoneyNow(nowWin);
            }

            // A win waits in WAIT_LOOP_CB for the box display to finish; no win goes through
            // _delayToEnd.
            if (FreeGameWin > 0)
            {
                m_iStu = FreeGameState.WAIT_LOOP_CB;
            }
            else
            {
                StartCoroutine(_delayToEnd());
            }
            m_bLineResultShow = false;
        }
    }

    /// <summary>
    /// Three or more scatter flags play MoreFreeGameAnimation, which sets INIT itself after about
    /// 6.5 s; otherwise Obvodex_GameData.m_remainderFreeCounts picks another round or EXIT.
    /// </summary>
    public void WaitLoopCb()
    {
        if (m_bLoopResultShow)
        {
            if (FreeCount >= 3)
            {
                StartCoroutine(MoreFreeGameAnimation());
            }
            else
            if (Obvodex_GameData.m_remainderFreeCounts > 0)
            {
                m_iStu = FreeGameState.INIT;
            }
            else
            {
                m_iStu = FreeGameState.EXIT;

            }

            // Cleared so the callback is acted on once; while MoreFreeGameAnimation plays the
            // state stays WAIT_LOOP_CB but does nothing.
            m_bLoopResultShow = false;
        }
    }

    /// <summary>
    /// Disabling stops Update and, through OnDisable, unhooks the handlers; the settle music then
    /// loops.
    /// </summary>
    void Exit()
    {
        tweenP.ResetToBeginning();
        tweenP.from = new Vector3(0, 0, 0);
        tweenP.to = new Vector3(0, 60, 0);
        tweenP.enabled = true;
        gameObject.transform.GetChild(7).gameObject.SetActive(false);
        m_bEnding = true;
        this.enabled = false;
        SoundMgr.StopMusic();
        SoundMgr.Play(SoundMgr.BGM_FREEGAME_SETTLE, true, -1f, -1, 0f, true);

    }

    /// <summary>
    /// Intro timeline of about 4.35 s: award music for 2 s, children 1 and 2 shown in turn, entry
    /// word tweens restarted with children 3 and 7 shown, then the hit sound, shake and looping
    /// free game music. It ends by setting the counter and FreeTimes to 15, carrying m_totalWin
    /// into nowWin and setting INIT, which leaves the WAIT state set by ShowIntoFreeGame.
    /// </summary>
    IEnumerator FreeGameAnimation()
    {
        SoundMgr.StopSoundByOrder(2);
        SoundMgr.Play(SoundMgr.BGM_FREEGAME_AWARD);
        yield return new WaitForSeconds(2f);

        SoundMgr.StopSoundByOrder(2);

        gameObject.transform.GetChild(1).gameObject.SetActive(true);
        SoundMgr.Play(SoundMgr.VOICE_FREEGAME);
        yield return new WaitForSeconds(0.5f);
        gameObject.transform.GetChild(2).gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        gameObject.transform.GetChild(1).gameObject.SetActive(false);
        gameObject.transform.GetChild(2).gameObject.SetActive(false);

        EntryWordAlpha.ResetToBeginning();
        EntryWordAlpha.enabled = true;
        EntryWordScale.ResetToBeginning();
        EntryWordScale.enabled = true;

        // Child 3 stays up until the start click hides it.
        gameObject.transform.GetChild(3).gameObject.SetActive(true);
        gameObject.transform.GetChild(7).gameObject.SetActive(true);

        yield return new WaitForSeconds(0.65f);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_HIT);
        yield return new WaitForSeconds(0.2f);

        Shake.ShakeSwitch = true;
        SoundMgr.Play(SoundMgr.BGM_FREEGAME_BG, true, -1f, -1, 0f, true);
        int tempnum = 15;
        FreeNum.text = tempnum.ToString();
        SlotBtnMgr.setSlotBtnStu(10031, false);
        nowWin = Obvodex_GameData.m_totalWin;
        if (GlobalResource.YouWinHnd.isShow)
        {
            GlobalResource.YouWinHnd.clear();
        }

        FreeTimes = 15;

        m_iStu = FreeGameState.INIT;
    }

    /// <summary>
    /// Shows children 4 to 6 with the digit sprites at 1 and 5, then counts up in 15 steps of 0.2
    /// s.
    /// </summary>
    IEnumerator MoreFreeGameAnimation()
    {  
        SoundMgr.StopSoundByOrder(2);
        SoundMgr.Play(SoundMgr.BGM_FREEGAME_AWARD);

        gameObject.transform.GetChild(4).gameObject.SetActive(true);
        FreeWord[0].spriteName = "nums_a01";
        FreeWord[1].spriteName = "nums_a05";
        gameObject.transform.GetChild(5).gameObject.SetActive(true);
        gameObject.transform.GetChild(6).gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        FreeNumScale.ResetToBeginning();
        // temp runs from the remaining count minus 14 up to the remaining count while the digit
        // sprites count 14 down to 0; e.g. remaining 20 shows 6 to 20 on FreeNum, with sprites
        // nums_a01 and nums_a04 at i 0 and nums_a00 twice at i 14.
        for (int i = 0, temp = Obvodex_GameData.m_remainderFreeCounts - 14; i < 15; i++, temp++)
        {
            SoundMgr.Play(SoundMgr.VOICE_FREEGAME_COUNTUP);
            int[] GroupNum = new int[5];
            GroupNum[4] = (14 - i) % 10;
            GroupNum[3] = (14 - i) / 10;
            FreeNum.text = temp.ToString();
            FreeWord[0].spriteName = "nums_a0" + GroupNum[3];
            FreeWord[1].spriteName = "nums_a0" + GroupNum[4];
            yield return new WaitForSeconds(0.2f);
        }

        FreeNumScale.enabled = true;
        SoundMgr.Play(SoundMgr.VOICE_FREEGAME_COUNTUPFINE);
        yield return new WaitForSeconds(1.5f);
        gameObject.transform.GetChild(4).gameObject.SetActive(false);
        gameObject.transform.GetChild(5).gameObject.SetActive(false);
        gameObject.transform.GetChild(6).gameObject.SetActive(false);
        // Sets INIT directly, without the remaining-count check used in WaitLoopCb.
        m_iStu = FreeGameState.INIT;
    }

    /// <summary>
    /// Presses count only while waiting for the start click; presses during spins or displays are
    /// dropped.
    /// </summary>
    public void onFeverStartBtn()
    {
        if (m_iStu == FreeGameState.WAIT_FREEGAME_START_CLICK)
        {
            m_bSpinStartClick = true;
        }
    }

    /// <summary>
    /// These callbacks only raise flags; the state methods act on them on the next Update.
    /// </summary>
    public void onRecvFreeGameRollAck()
    {
        m_bFreeGameRollAck = true;
    }

    public void onRecvFreeGameResultAck()
    {
        m_bFreeGameResultAck = true;
    }

    public void onRecvDinosaurFinish()
    {
        m_bDinosaurShow = true;

    }

    /// <summary>
    /// Adds each nonzero line win to nowWin with a 0.5 s pause per winning line; e.g. lines of 10
    /// and 20 on 100 show 110 then 130, and the last display adds the scatter odds without storing
    /// them.
    /// </summary>
    IEnumerator onPerLineShow()
    {
        int i = 0;
        while (i < 15)
        {
            if(Obvodex_GameData.m_sMWinInfo.m_sLineInfo[i].m_iLWinIs != 0)
            {
                nowWin += (Obvodex_GameData.m_sMWinInfo.m_sLineInfo[i].m_iLWinIs);
                GlobalResource.SlotBar.SetWinMoneyNow(nowWin);
                yield return new WaitForSeconds(0.5f);
            }
            i++;
        }

        GlobalResource.SlotBar.SetWinMoneyNow(nowWin + Obvodex_GameData.m_sMWinInfo.m_iFreeScattorOdds);
    }

    /// <summary>
    /// No-win path: after 0.5 s the remaining count picks the next round or EXIT.
    /// </summary>
    IEnumerator _delayToEnd()
    {
        yield return new WaitForSeconds(0.5f);
        if (Obvodex_GameData.m_remainderFreeCounts > 0)
        {
            m_iStu = FreeGameState.INIT;
        }
        else
        {
            m_iStu = FreeGameState.EXIT;
        }
    }

    /// <summary>
    /// Delays the spin 2.5 s after the start click.
    /// </summary>
    IEnumerator _delayToStart()
    {
        yield return new WaitForSeconds(2.5f);
        m_bFreeGameDown = true;
    }

    public void onRecvBoxFinish()
    {
        m_bLoopResultShow = true;
    }

    public void onRecvLineFinish()
    {
        m_bLineResultShow = true;
    }

    public void onShowYouWinOK()
    {
        m_bShowYouWinOK = true;
    }
    
    /// <summary>
    /// Scatter count of the current round, reset to 0 by _initFlag.
    /// </summary>
    public int FreeGameSymbolCount()
    {
        return FreeCount;
    }

    /// <summary>
    /// On reconnect, marks the lobby join incomplete and registers the game client with the network
    /// again.
    /// </summary>
    public void onReconnectNotify()
    {
        Obvodex_GameData.m_bJoinLobbyComplete = false;
        ClientNetwork.Instance.RegistGameClient(Obvodex.ObvodexClient.Instance, 3201, "IG_Obvodex");
    }
    
    /// <summary>
    /// Flip-path sound timeline of about 8.65 s: ready sound and reel shake, the dinosaur object
    /// after 1.5 s, then run, hit, roar and tail sounds; it does not open the result gate, which
    /// waits for Dinosaur's callback.
    /// </summary>
    IEnumerator DinasourSound()
    {

        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_READY);
        ReelCtrl.Shake.ShakeSwitch = true;
        yield return new WaitForSeconds(1.5f);
        DinosaurActive.SetActive(true);
        Dinosaur.DinosaurShow = true;
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN);
        yield return new WaitForSeconds(0.3f);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN);
        yield return new WaitForSeconds(0.25f);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_HIT);
        yield return new WaitForSeconds(0.85f);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN);
        yield return new WaitForSeconds(0.5f);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN);
        yield return new WaitForSeconds(0.75f);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN);
        yield return new WaitForSeconds(1f);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_ROAR);
        yield return new WaitForSeconds(0.5f);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_TAIL);
        yield return new WaitForSeconds(1f);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_HIT);
        yield return new WaitForSeconds(1f);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN);
        yield return new WaitForSeconds(0.5f);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN);
        yield return new WaitForSeconds(0.5f);

    }

    /// <summary>
    /// Walk path: ready sound, the walking object after 1.5 s, then five run sounds 0.5 s apart.
    /// </summary>
    IEnumerator DinosaurWalkSound()
    {
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_READY);
        yield return new WaitForSeconds(1.5f);
        DinosaurWalkActive.SetActive(true);
        Dinosaur.DinosaurWalkShow = true;
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN);
        yield return new WaitForSeconds(0.5f);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN);
        yield return new WaitForSeconds(0.5f);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN);
        yield return new WaitForSeconds(0.5f);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN);
        yield return new WaitForSeconds(0.5f);
        SoundMgr.Play(SoundMgr.VOICE_DINASOUR_RUN);
        yield return new WaitForSeconds(0.5f);
    }
}
