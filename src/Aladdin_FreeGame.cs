/*
 * Runs the free-game round as a state machine driven by Update, where each state polls flags set
 * by server acknowledgements, button clicks and display callbacks. ShowIntoFreeGameStart begins a
 * new round that waits for the start click and start ack, while ShowIntoFreeGame resumes from
 * recovery data straight into spinning. Each spin decrements the count held in FreeGameCount's
 * text, starts the reels and sends a spin request. Once the ack arrives and the reels stop, it
 * sends a settle request and shows line wins, the extra-free-games animation and any mystery
 * expansion, then Exit either loops back to INIT or leaves.
 */
using System.Linq;
using System.Xml.Xsl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Aladdin_FreeGame : MonoBehaviour {
    /// <summary>
    /// The spin loop is INIT, WAIT_FREEGAME_SPIN, WAIT_FREEGAME_SPIN_ACK, SEND_FREEGAME_RESULT,
    /// WAIT_FREEGAME_RESULT_ACK, CHECK_FREEGAME_AGAIN_SHOW, WAIT_FREEGAME_FIRST_SHOWLINE, RESULT,
    /// WAIT_LOOP_CB, EXIT and back to INIT, with a no-win result jumping straight to EXIT.
    /// </summary>
    private enum FreeGameState
    {
        NONE = -1,
        INIT = 0,
        WAIT,
        WAIT_FREEGAME_START_CLICK,
        WAIT_FREEGAME_START_ACK,
        WAIT_FREEGAME_SPIN,
        WAIT_FREEGAME_SPIN_ACK,
        SEND_FREEGAME_RESULT,
        WAIT_FREEGAME_RESULT_ACK,
        CHECK_FREEGAME_AGAIN_SHOW,
        WAIT_FREEGAME_FIRST_SHOWLINE,
        RESULT,
        SHOW_GENIUS_WILD,
        WAIT_LOOP_CB,
        EXIT,
    };

    private Aladdin_GlobalResource GlobalResourceMgr;
    private Aladdin_SoundMgr SoundMgr;
    private Aladdin_Join_Send JoinSend;
    private Aladdin_SlotBtnMgr SlotBtnMgr;

    public TweenScale ShowFreeGame;
    public UILabel FreeGameCount;
    public UISprite FreeSymbol;
    public GameObject PressStartWord;

    private FreeGameState m_iStu = FreeGameState.NONE;

    /// <summary>
    /// Each flag is raised by a callback and polled by a state; init clears most of them before
    /// every spin, but m_bStartClick stays true for the whole round.
    /// </summary>
    private bool m_bStartClick = false;
    private bool m_bFreeGameSpinAck = false;
    private bool m_bFreeGameResultAck = false;
    private bool m_bFreeGameStartAck = false;
    private bool m_bSettleAck = false;
    private bool m_bLineResultShow = false;
    private bool m_bMysteryLineResultShow = false;
    private bool m_FreeGameAgainShow = false;

    // Use this for initialization
    void Start ()
    {
        GlobalResourceMgr = Aladdin_GlobalResource.Instance;
        SlotBtnMgr = Aladdin_SlotBtnMgr.Instance;
        SoundMgr = GlobalResourceMgr.SoundMgr;
        JoinSend = Aladdin_Join_Send.Instance;

        GlobalResourceMgr.SlotBar.SetStartBtnClickedCB(onFreeGameStartClick);

        this.enabled = false;
    }

    // Update is called once per frame
    void Update ()
    {
        switch(m_iStu)
        {
            case FreeGameState.INIT: init(); break;
            case FreeGameState.WAIT: Wait(); break;
            case FreeGameState.WAIT_FREEGAME_START_CLICK: WaitFreeGameStartClick(); break;
            case FreeGameState.WAIT_FREEGAME_START_ACK: WaitFreeGameStartAck(); break;
            case FreeGameState.WAIT_FREEGAME_SPIN: WaitFreeGameSpin(); break;
            case FreeGameState.WAIT_FREEGAME_SPIN_ACK: WaitFreeGameSpinAck(); break;
            case FreeGameState.SEND_FREEGAME_RESULT: SendFreeGameResult(); break;
            case FreeGameState.WAIT_FREEGAME_RESULT_ACK: WaitFreeGameResultAck(); break;
            case FreeGameState.CHECK_FREEGAME_AGAIN_SHOW: CheckFreeGameAgain(); break;
            case FreeGameState.WAIT_FREEGAME_FIRST_SHOWLINE: WaitFreeGameFirstShowLine(); break;
            case FreeGameState.RESULT: Result(); break;
            case FreeGameState.SHOW_GENIUS_WILD: FeatureWild(); break;
            case FreeGameState.WAIT_LOOP_CB: WaitLoopCb(); break;
            case FreeGameState.EXIT: Exit(); break;
        }
    }

    void OnEnable()
    {
        // Each enable assigns these receive delegates to this object's handlers; assigning with =
        // replaces any handler already stored in them.
        Aladdin_Join_Recv.Instance.dgFreeGameStartAck = onFreeGameStartAck;
        Aladdin_Join_Recv.Instance.dgFreeGameSpinAck = onRecvFreeGameSpinAck;
        Aladdin_Join_Recv.Instance.dgFreeSpinSettleAck = onRecvSpinSettleAck;
        Aladdin_Join_Recv.Instance.dgFreeGameResultAck = onRecvFreeGameResultAck;

        Aladdin.Aladdin_Client.Instance.dgOnReconnectNotify = onReconnectNotify;
    }

    void OnDisable()
    {
        Aladdin_Join_Recv.Instance.dgFreeGameStartAck -= onFreeGameStartAck;
        Aladdin_Join_Recv.Instance.dgFreeGameSpinAck -= onRecvFreeGameSpinAck;
        Aladdin_Join_Recv.Instance.dgFreeSpinSettleAck -= onRecvSpinSettleAck;
        Aladdin_Join_Recv.Instance.dgFreeGameResultAck -= onRecvFreeGameResultAck;

        Aladdin.Aladdin_Client.Instance.dgOnReconnectNotify -= onReconnectNotify;
    }

    public void ShowIntoFreeGameStart()
    {
        this.enabled = true;
        m_iStu = FreeGameState.WAIT;
        m_bStartClick = false;

        // The intro tween and its sprite animation both restart from the first frame; onFinished
        // is cleared before adding ShowGeniusAni, so repeated entries register it only once.
        iG_UISpriteAnimation SpriteAni = ShowFreeGame.GetComponent<iG_UISpriteAnimation>();
        SpriteAni.ResetToBeginning();
        SpriteAni.enabled = true;
        ShowFreeGame.enabled = true;
        ShowFreeGame.ResetToBeginning();
        ShowFreeGame.gameObject.SetActive(true);

        SoundMgr.Play(SoundMgr.VOICE_FREEGAME_SHOW, false);

        ShowFreeGame.onFinished.Clear();
        ShowFreeGame.onFinished.Add(new EventDelegate(ShowGeniusAni));
    }

    public void ShowIntoFreeGame()
    {
        this.enabled = true;
        m_iStu = FreeGameState.WAIT;
        // Resuming skips the start click: m_bStartClick is set true and the other flags are
        // cleared here, so the machine can go straight to WAIT_FREEGAME_SPIN at the end of this
        // method.
        m_bStartClick = true;
        m_bFreeGameSpinAck = false;
        m_bLineResultShow = false;
        m_bMysteryLineResultShow = false;
        m_FreeGameAgainShow = false;
        m_bSettleAck = false;
        m_bFreeGameStartAck = false;
        SoundMgr.StopMusic();
        SoundMgr.StopSoundByOrder(2);        
        SoundMgr.Play(SoundMgr.BGM_FREEGAME_BG, true, 1f, -1, 1f, true);
        Aladdin_GameData.m_mainReelFace = Aladdin_GameData.m_recoverData.m_specialReelFace;
        // The remaining count lives in the label text, which WaitFreeGameSpin, WaitAutoSpin and
        // Exit parse or compare.
        FreeGameCount.text = Aladdin_GameData.m_recoverData.m_RemainFreeTimes.ToString();
        FreeSymbol.spriteName = "Symbol_" + Aladdin_GameData.m_recoverData.m_FreeSymbol.ToString();
        Aladdin_GameData.m_iFreeSymbol = Aladdin_GameData.m_recoverData.m_FreeSymbol;

        SlotBtnMgr.setSlotBtnStu(10031, false);
        GlobalResourceMgr.TopBar.SetAllBtnsDisable(true);
        GlobalResourceMgr.ChangeStageMgr.FreeGame.SetActive(true);
        GlobalResourceMgr.ChangeStageMgr.FreeGameUI.SetActive(true);
        GlobalResourceMgr.ChangeStageMgr.MainGameSymbol.SetActive(true);
        GlobalResourceMgr.ChangeStageMgr.NumMark.SetActive(true);
        GlobalResourceMgr.ChangeStageMgr.FreeGame.SetActive(true);

        //變色界面
        int i = 0;

        // Each cell of the restored reel face that shows the free symbol has its position mapped
        // by indexChange to a FreeBack entry, which is then shown.
        for (int j = 0; j < Aladdin_GameData.m_mainReelFace.Count; ++j)
        {
            if ((Aladdin_GameData.m_mainReelFace[j] == Aladdin_GameData.m_iFreeSymbol))    //根據獲得的mainReelFace計算出第幾輪幾格，並開啟相對應背景
            { 
                i = GlobalResourceMgr.ChangeStageMgr.indexChange(j);
                GlobalResourceMgr.ChangeStageMgr.FreeBack[i].SetActive(true);
            }
        }

        // WaitFreeGameSpin also needs GetFreeGameState to be true, so setting it here lets the
        // first resumed spin start on the next Update.
        GlobalResourceMgr.ChangeStageMgr.SetFreeGameState(true);
        m_iStu = FreeGameState.WAIT_FREEGAME_SPIN;
    }

    //開啟Free Game 動畫後接上Free Game 開始
    private void ShowGeniusAni()
    {
        // The state changes at once while the stage animation starts 0.7 seconds later, so the
        // start click is accepted during that delay.
        StartCoroutine(WaitShowGeniusAni());       
        //並且開啟點擊Free怪人領取獎勵
        m_iStu = FreeGameState.WAIT_FREEGAME_START_CLICK;
    }

    private IEnumerator WaitShowGeniusAni()
    {
        yield return new WaitForSeconds(0.7f);
        GlobalResourceMgr.ChangeStageMgr.FreeGameAniStage();
    }

    private void init()
    {
        m_bFreeGameSpinAck = false;
        m_bLineResultShow = false;
        m_bMysteryLineResultShow = false;
        m_FreeGameAgainShow = false;
        m_bSettleAck = false;
        m_bFreeGameStartAck = false;

        // Runs through INIT before each spin and also from WaitExitFreeGame; the label is reset
        // from m_iRemainingFreeTimes, so the shown count follows the game data rather than only
        // the local decrement in WaitAutoSpin.
        GlobalResourceMgr.FGEffect._init();
        FreeGameCount.text = Aladdin_GameData.m_iRemainingFreeTimes.ToString();
        m_iStu = FreeGameState.WAIT_FREEGAME_SPIN;
    }

    private void Wait()
    {

    }

    //等待玩家點選START
    private void WaitFreeGameStartClick()
    {
        if (m_bStartClick)
        {
            PressStartWord.SetActive(false);
            SoundMgr.Play(SoundMgr.VOICE_FREEGAME_GIANT_START, false);
            JoinSend.Send_FreeGameStartReq();
            SlotBtnMgr.setSlotBtnStu(10032, false);
            m_iStu = FreeGameState.WAIT_FREEGAME_START_ACK;
        }
    }

    //等待小遊戲開始ACK
    private void WaitFreeGameStartAck()
    {
        if (m_bFreeGameStartAck)
        {
            GlobalResourceMgr.FGAnimationMgr.StartRotation(Aladdin_GameData.m_iFreeSymbol - 1);
            m_iStu = FreeGameState.INIT;
        }
    }

    //等待自動Spin及Spin結束後送Spin
    private void WaitFreeGameSpin()
    {
        // All three conditions must hold: the round has started, the label count is above zero,
        // and the stage reports the free-game state; with the label at 0 the machine stays here.
        if (m_bStartClick && int.Parse(FreeGameCount.text) > 0 && GlobalResourceMgr.ChangeStageMgr.GetFreeGameState())
        {           
            SlotBtnMgr.setSlotBtnStu(10032, false);
            StartCoroutine(WaitAutoSpin());
            // The state moves on now while WaitAutoSpin waits 0.5 seconds before decrementing and
            // sending, so this check cannot start a second spin.
            m_iStu = FreeGameState.WAIT_FREEGAME_SPIN_ACK;
        }
    }

    //等待Server回來的ACK
    private void WaitFreeGameSpinAck()
    {
        if (m_bFreeGameSpinAck)
        {
            GlobalResourceMgr.SpinReelCtrl.setSymbolReelPreData(Aladdin_GameData.m_vecMainReelFace.ToArray());
            //等待轉輪停止後送Settle 
            if (GlobalResourceMgr.SpinReelCtrl.GetIsSpinFinish())
            {
                SoundMgr.StopSoundByOrder(2);

                // WaitFreeFirstLineShow runs alongside the settle request and later raises
                // m_bLineResultShow, which CheckFreeGameAgain and Exit wait for.
                StartCoroutine(WaitFreeFirstLineShow());
                m_iStu = FreeGameState.SEND_FREEGAME_RESULT;
            }
        }
    }

    //送小遊戲Settle
    private void SendFreeGameResult()
    {
        JoinSend.Send_FreeGameSettleReq();
        m_iStu = FreeGameState.WAIT_FREEGAME_RESULT_ACK;
    }

    //等待Server回來的ACK
    private void WaitFreeGameResultAck()
    {
        if (m_bSettleAck)
        {
            // With no round or scatter win, the extra-games and mystery steps are skipped; Exit
            // then relies on m_bLineResultShow, which WaitFreeFirstLineShow sets directly for a
            // zero win.
            if ((Aladdin_GameData.m_iRoundWin == 0) && (Aladdin_GameData.m_iScatterWin == 0))
            {
                m_iStu = FreeGameState.EXIT;
            }
            else
            {
               m_iStu = FreeGameState.CHECK_FREEGAME_AGAIN_SHOW;
            }
        }
    }

    private void CheckFreeGameAgain()
    {
        // When m_cFreeWinFree is 1, the extra-free-games animation raises m_FreeGameAgainShow
        // through onFreeGameAgainOK; otherwise WaitFreeGameAgainShow raises it, after a 0.5 second
        // pause only when there is a mystery win.
        if (m_bLineResultShow)
        {
            if (Aladdin_GameData.m_cFreeWinFree == 1)
            {
				GlobalResourceMgr.FreeGameAgainMgr.Play(onFreeGameAgainOK);
                SoundMgr.Play(SoundMgr.VOICE_GIANT_BG,false);
            }
            else
            {
                StartCoroutine(WaitFreeGameAgainShow());
            }
            m_iStu = FreeGameState.WAIT_FREEGAME_FIRST_SHOWLINE;
        }
    }

    private void WaitFreeGameFirstShowLine()
    {
        if(m_FreeGameAgainShow)
        {
            //輪轉結束後播放線表，還有百搭類的就在Result中播放
            if(Aladdin_GameData.m_iFreeMysteryWin > 0)
            {
                //Mystery 演出
                //Reset
                GlobalResourceMgr.NumMarkMgr._init();
                GlobalResourceMgr.ShowResultMgr.clear();

                // Every cell showing the free symbol starts its own expansion on reel k / 3; cells
                // 0 to 14 map to reels 0 to 4, and for example k = 8 passes reel 2 and cell 8 into
                // ShowFreeEffect.
                for (int k = 0; k < Aladdin_GameData.m_vecMainReelFace.Count; k++)
                { //增加Mystery
                    if (Aladdin_GameData.m_vecMainReelFace[k] == Aladdin_GameData.m_FreeSymbol)
                    {
                        switch(k/3)
                        {
                            case 0: StartCoroutine(ShowFreeEffect(0, k, Aladdin_GameData.m_FreeSymbol)); break;
                            case 1: StartCoroutine(ShowFreeEffect(1, k, Aladdin_GameData.m_FreeSymbol)); break;
                            case 2: StartCoroutine(ShowFreeEffect(2, k, Aladdin_GameData.m_FreeSymbol)); break;
                            case 3: StartCoroutine(ShowFreeEffect(3, k, Aladdin_GameData.m_FreeSymbol)); break;
                            case 4: StartCoroutine(ShowFreeEffect(4, k, Aladdin_GameData.m_FreeSymbol)); break;
                            default: break;
                        }                       
                    }
                }
                // WautFreeEffect shows the mystery line result after 3 seconds, and its completion
                // raises m_bMysteryLineResultShow for Result; without a mystery win that flag is
                // raised directly.
                StartCoroutine(WautFreeEffect());         
            }
            else
            {
                m_bMysteryLineResultShow = true;
            }
            m_iStu = FreeGameState.RESULT;
        }
    }

    //結果判斷
    private void Result()
    {
        //輪轉結束後播放線表，還有百搭類的就在Result中播放
        if (m_bMysteryLineResultShow)
        {
            m_iStu = FreeGameState.WAIT_LOOP_CB;
        }
    }

    private void FeatureWild()
    {

    }

    private void WaitLoopCb()
    {
        if (GlobalResourceMgr.SpinReelCtrl.GetIsSpinFinish())
        {
            m_iStu = FreeGameState.EXIT;
        }
    }

    //判斷遊戲次數是否還有
    private void Exit()
    {
        // Leaving needs both a label count of exactly "0" and m_NowStatus equal to 1; otherwise,
        // once line results were shown, the loop returns to INIT for the next spin.
        if (FreeGameCount.text == "0" && Aladdin_GameData.m_NowStatus == 1)
        {
            StartCoroutine(WaitExitFreeGame());
            // Disabling stops Update but not the WaitExitFreeGame coroutine just started, which
            // finishes the exit one second later.
            this.enabled = false;
            m_iStu = FreeGameState.WAIT;
        }
        else if (m_bLineResultShow)
        {
            m_iStu = FreeGameState.INIT;
        }
    }

    public void onFreeGameStartClick()
    {
        m_bStartClick = true;
    }

    public void onRecvSpinSettleAck()
    {
        m_bSettleAck = true;
    }

    public void onRecvFreeGameSpinAck()
    {
        m_bFreeGameSpinAck = true;
    }

    public void onRecvFreeGameResultAck()
    {
        m_bFreeGameResultAck = true;
    }

    public void onFreeGameStartAck()
    {
        m_bFreeGameStartAck = true;
    }

    public void onReconnectNotify()
    {
        Aladdin_GameData.m_bJoinLobbyComplete = false;

        ClientNetwork.Instance.RegistGameClient(Aladdin.Aladdin_Client.Instance, 3207, "IG_Aladdin");
    }

    public void onLineResultOK()
    {
        m_bLineResultShow = true;
    }

	public void onFreeGameAgainOK()
	{
		m_FreeGameAgainShow = true;
	}

    public void onMysteryLineResultOK()
    {
        m_bMysteryLineResultShow = true;
    }

    public bool GetIsFreeGameStart()
    {
        return m_bStartClick;
    }

    public bool GetFreeSpinAck()
    {
        return m_bFreeGameSpinAck;
    }

    public void onPerLineShow(int index)
    {
        int money = 0 ;

        for(int k = 0; k <= index ; ++k)
            money += Aladdin_GameData.m_winLines[k].m_lineWin;

        GlobalResourceMgr.SlotBar.SetWinMoneyNow(money);
    }

    private IEnumerator ShowFreeEffect(int i, int index, int iSymbol)
    {
        // Highlights the triggering cell, plays the reel effect 0.7 seconds later, and after
        // another second changes every symbol on reel i to iSymbol.
        SoundMgr.Play(SoundMgr.VOICE_FREEGAME_SYMBOL_EXTEND, false, 0.5f);
        GlobalResourceMgr.SpinReelCtrl.WheelScroll[index/3].ShowSymbolAnimation(index%3);
        yield return new WaitForSeconds(0.7f);
        GlobalResourceMgr.FGEffect.Play(i);
        yield return new WaitForSeconds(1f);
        GlobalResourceMgr.SpinReelCtrl.WheelScroll[i].ChangeAllSymbol(i, iSymbol);       
    }

    private IEnumerator WautFreeEffect()
    {
        yield return new WaitForSeconds(3f);

        // All five reels are darkened before the second line result, which uses the second reel
        // face and win-line lists and reports back through onMysteryLineResultOK.
        int len = 5;
        for (int i = 0; i < len; ++i)
        {
            GlobalResourceMgr.SpinReelCtrl.setReelDarkSymbol(i, true);
        }
        GlobalResourceMgr.ShowResultMgr.showLineResult(Aladdin_GameData.m_vecMainReelFace2, Aladdin_GameData.m_vecWinLines2, onMysteryLineResultOK, onPerLineShow);
    }

    private IEnumerator WaitFreeFirstLineShow()
    {
        if (!(Aladdin_GameData.m_iRoundWin == 0 && Aladdin_GameData.m_iScatterWin == 0))
        {
            yield return new WaitForSeconds(0.5f);
        }

        // Line wins are shown here only when the round win exceeds its mystery part; for example,
        // a round win of 50 with 50 from mystery shows nothing here and leaves those lines to
        // WautFreeEffect.
        if (Aladdin_GameData.m_iRoundWin - Aladdin_GameData.m_iFreeMysteryWin > 0)   //有中線表
        {
            //中斷輪軸滾動-設置symbol暗幕，同一線表只進行一次
            int len = 5;
            for (int i = 0; i < len; ++i)
            {
                GlobalResourceMgr.SpinReelCtrl.setReelDarkSymbol(i, true);
            }
            GlobalResourceMgr.ShowResultMgr.showLineResult(Aladdin_GameData.m_vecMainReelFace, Aladdin_GameData.m_vecWinLines, onLineResultOK, onPerLineShow);
        }
        else
        {
            m_bLineResultShow = true;
        }
    }

	private IEnumerator WaitFreeGameAgainShow()
	{
		if(Aladdin_GameData.m_iFreeMysteryWin > 0)
		{
			yield return new WaitForSeconds(0.5f);
		}
		m_FreeGameAgainShow = true;
	}

    private IEnumerator WaitAutoSpin()
    {
        //等待0.5秒進行Spin
        yield return new WaitForSeconds(0.5f);
        
        // The label count drops by one only when the spin actually starts, and all result displays
        // are cleared before the reels start and the spin request is sent.
        FreeGameCount.text = (int.Parse(FreeGameCount.text) - 1).ToString();
        SoundMgr.StopSound();
        GlobalResourceMgr.YouWinHnd._init();
        GlobalResourceMgr.NumMarkMgr._init();
        GlobalResourceMgr.SymbolAnimationMgr.init();
        GlobalResourceMgr.ShowResultMgr.clear();
        GlobalResourceMgr.SpinReelCtrl.StartScroll(30);
        JoinSend.Send_FreeGameSpinReq();
    }

    private IEnumerator WaitExitFreeGame()
    {
        // After one second the stage returns to the main game and the displays are cleared; init
        // then refreshes the label and sets WAIT_FREEGAME_SPIN, which stays idle while the
        // component is disabled.
        yield return new WaitForSeconds(1f);
        //離場動畫
        Aladdin_GameData.m_NowStatus = 0;
        //變色背景消失
        GlobalResourceMgr.ChangeStageMgr.MainGameStage();
        GlobalResourceMgr.YouWinHnd._init();
        GlobalResourceMgr.NumMarkMgr._init();
        GlobalResourceMgr.ShowResultMgr.clear();
        //初始化數據
        init();
        PressStartWord.SetActive(true);
    }
}
