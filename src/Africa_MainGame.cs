using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The main-game round, a per-frame state machine: the server callbacks only set flags and Update
/// moves the round on. A round is spin click, spin request (line bet times 50 lines), the five
/// reels (WheelMgr) stop one after another on the first face, the wilds grow, settle, the line
/// result, the win display and the money; a next status of GAME_STU_BONUSGAME hands the round to
/// Africa_BonusCtrl, which calls back when the bonus game has been settled.
/// </summary>
public class Africa_MainGame : MonoBehaviour
{
    private enum MainGameState
    {
        NONE = -1,
        WAIT_JOIN_COMPLETE = 0,
        INIT,
        WAIT_SPIN_CLICK,
        WAIT_SPIN_ACK,
        WAIT_REEL_STOP,
        WAIT_SETTLE_ACK,
        SHOW_RESULT,
        CHECK_WIN,
        SHOW_YOU_WIN,
        BONUS,
    };

    public const int LINES = 50;

    /// <summary>The game's id on the lobby server, set in the scene (online join only).</summary>
    public int m_iGameID = 0;

    /// <summary>How long a you/big/mega win stays before the round ends.</summary>
    public float m_fYouWinTime = 3.0f;

    private Africa_GlobalResource GlobalResource;
    private Africa_MainSoundmgr SoundMgr;
    private Africa_SlotBtnMgr SlotBtnMgr;
    private Africa_Join_Send JoinSend;

    private MainGameState m_iStu = MainGameState.NONE;
    private bool m_bSpinClick = false;
    // Africa_Join_Recv reads the spin reply on a worker thread and calls onRecvSpinAck there.
    private volatile bool m_bSpinAck = false;
    private bool m_bSettleAck = false;
    private bool m_bLineResultShow = false;
    private bool m_bBonusFinish = false;
    private bool m_bAutoSpin = false;
    private bool m_bCanSpinNext = false;
    private int m_iTotalBet = 0;
    private int m_iMoney = 0;
    private float m_fYouWinTimer = 0f;

    void Start()
    {
        GlobalResource = Africa_GlobalResource.Instance;
        SoundMgr = GlobalResource.m_MainSndMgr;
        SlotBtnMgr = Africa_SlotBtnMgr.Instance;
        JoinSend = Africa_Join_Send.Instance;

        GlobalResource.TopBar.SetAllBtnsDisable(true);
        GlobalResource.TopBar.SetHomeBtnClickedCB(onBtnHomeClick);
        GlobalResource.SlotBar.SetSpinBtnClickedCB(onSpinClick);
        GlobalResource.SlotBar.SetChangeAutoSpinStateCB(onAutoSpinStateChg);
        SlotBtnMgr.setSlotBtnStu(Africa_SlotBtnMgr.DISABLE, false);

        if (iG_cmdSender.Instance.isLocalMode)
        {
            iG_cmdSender.Instance.setRecvFunc(Africa_Join_Recv.Instance.OnCommand);
            StartCoroutine(_delayToJoinLocal());
        }
        else if (!Africa_GameData.m_bJoinLobbyComplete)
        {
            iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();
            ClientNetwork.Instance.RegistGameClient(AfricanWildlife.Africa_Client.Instance, m_iGameID, AfricanWildlife.Africa_Client.Instance.GetGameName());
        }

        m_iStu = MainGameState.WAIT_JOIN_COMPLETE;
    }

    void OnEnable()
    {
        Africa_Join_Recv.Instance.dgJoinLobbyComplete = onRecvJoinLobbyComplete;
        Africa_Join_Recv.Instance.dgSpinAck = onRecvSpinAck;
        Africa_Join_Recv.Instance.dgSpinSettleAck = onRecvSpinSettleAck;

        AfricanWildlife.Africa_Client.Instance.dgOnMoneyChange = onMoneyChange;
        AfricanWildlife.Africa_Client.Instance.dgOnMoneyAdded = onMoneyAdded;
        AfricanWildlife.Africa_Client.Instance.dgOnReconnectNotify = onReconnectNotify;
        AfricanWildlife.Africa_Client.Instance.m_dgExitThemeCB = OnExitThemeCB;
    }

    void OnDisable()
    {
        Africa_Join_Recv.Instance.dgJoinLobbyComplete -= onRecvJoinLobbyComplete;
        Africa_Join_Recv.Instance.dgSpinAck -= onRecvSpinAck;
        Africa_Join_Recv.Instance.dgSpinSettleAck -= onRecvSpinSettleAck;

        AfricanWildlife.Africa_Client.Instance.dgOnMoneyChange -= onMoneyChange;
        AfricanWildlife.Africa_Client.Instance.dgOnMoneyAdded -= onMoneyAdded;
        AfricanWildlife.Africa_Client.Instance.dgOnReconnectNotify -= onReconnectNotify;
    }

    void Update()
    {
        switch (m_iStu)
        {
            case MainGameState.WAIT_JOIN_COMPLETE: WaitJoinComplete(); break;
            case MainGameState.INIT: init(); break;
            case MainGameState.WAIT_SPIN_CLICK: WaitSpinClick(); break;
            case MainGameState.WAIT_SPIN_ACK: WaitSpinAck(); break;
            case MainGameState.WAIT_REEL_STOP: WaitReelStop(); break;
            case MainGameState.WAIT_SETTLE_ACK: WaitSettleAck(); break;
            case MainGameState.SHOW_RESULT: ShowResult(); break;
            case MainGameState.CHECK_WIN: CheckWin(); break;
            case MainGameState.SHOW_YOU_WIN: ShowYouWin(); break;
            case MainGameState.BONUS: WaitBonus(); break;
        }
    }

    private IEnumerator _delayToJoinLocal()
    {
        // The local join waits a second, so every component of the scene has run its Start.
        yield return new WaitForSeconds(1f);
        Africa_LocalSever.Instance.JoinLocalServer();
    }

    /// <summary>
    /// Gives each reel its strip and lays the joined face on the reels, gives the slot bar its 50
    /// lines, the theme's line bets and the money.
    /// </summary>
    private void WaitJoinComplete()
    {
        if (!Africa_GameData.m_bJoinLobbyComplete)
        {
            return;
        }
        if (!iG_cmdSender.Instance.isLocalMode)
        {
            m_iMoney = AfricanWildlife.Africa_Client.Instance.m_userClient.money;
            AfricanWildlife.Africa_Client.Instance.SetLoadingBarReady();
        }

        WheelMgr wheel = GlobalResource.m_WheelMgr;
        for (int i = 0; i < wheel.m_GridHnd.Count; i++)
        {
            wheel.m_GridHnd[i].m_vecReelFace = Africa_GameData.m_ReelInfo.m_vecMainGameReel[i].Reel;
        }
        wheel.setFirstSptReelFace(Africa_GameData.m_vecMainReelFace.ToArray());

        List<short> vecRange = Africa_GameData.m_themeSetting.m_vecLineBetRange;
        int[] vecBet = new int[vecRange.Count];
        for (int i = 0; i < vecRange.Count; i++)
        {
            vecBet[i] = vecRange[i];
        }
        GlobalResource.SlotBar.m_iLines = LINES;
        GlobalResource.SlotBar.SetBetLevel(vecBet);
        _updUsrMoney(true);
        SoundMgr.PlayWheelBGM();
        m_iStu = MainGameState.INIT;
    }

    private void init()
    {
        m_bSpinClick = false;
        m_bSpinAck = false;
        m_bSettleAck = false;
        m_bLineResultShow = false;

        GlobalResource.SlotBar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
        SlotBtnMgr.setSlotBtnStu(Africa_SlotBtnMgr.WAIT_TO_SPIN, m_bAutoSpin);
        GlobalResource.TopBar.SetAllBtnsDisable(m_bAutoSpin);
        m_iStu = MainGameState.WAIT_SPIN_CLICK;
    }

    private void WaitSpinClick()
    {
        if (!m_bSpinClick)
        {
            return;
        }
        SlotBtnMgr.setSlotBtnStu(Africa_SlotBtnMgr.WAIT_TO_STOP, m_bAutoSpin);
        GlobalResource.TopBar.SetAllBtnsDisable(true);
        GlobalResource.clear();
        GlobalResource.SlotBar.SetWinMoneyNow(0);

        WheelMgr wheel = GlobalResource.m_WheelMgr;
        wheel.m_bIsStopBtnPress = false;
        wheel.openAllGridSprite();
        for (int i = 0; i < wheel.m_GridHnd.Count; i++)
        {
            wheel.m_GridHnd[i].startRoll();
        }
        SoundMgr.Play(SoundMgr.SPIN_START);

        m_iStu = MainGameState.WAIT_SPIN_ACK;
        JoinSend.Send_SpinReq(m_iTotalBet / LINES, LINES);
        // The bet has been taken: the balance shows without it while the reels turn.
        _updUsrMoney(true);
    }

    /// <summary>The reels stop on the first face; reel 0 is released by WheelMgr.</summary>
    private void WaitSpinAck()
    {
        if (!m_bSpinAck)
        {
            return;
        }
        WheelMgr wheel = GlobalResource.m_WheelMgr;
        wheel.setResultReelFace(Africa_GameData.m_vecFirstReelFace.ToArray());
        wheel.m_fchkStopTime = 0f;
        wheel.m_bCanStop = true;
        m_iStu = MainGameState.WAIT_REEL_STOP;
    }

    /// <summary>
    /// Each reel lets the next one stop when it allows it; with two bonus symbols already on the
    /// stopped reels, the next reel stops under the bonus frame. Once all are stopped the wild
    /// columns of the main face show their wild and the settle goes out.
    /// </summary>
    private void WaitReelStop()
    {
        WheelMgr wheel = GlobalResource.m_WheelMgr;
        List<int> face = Africa_GameData.m_vecFirstReelFace;
        int iBonus = 0;
        for (int i = 0; i < wheel.m_GridHnd.Count; i++)
        {
            GridHnd grid = wheel.m_GridHnd[i];
            for (int row = 0; row < 3; row++)
            {
                if (face[row * 5 + i] == Africa_Protocol.MAIN_SYMBOL_BONUS) iBonus++;
            }
            if (grid.m_bReelStopAudio)
            {
                grid.m_bReelStopAudio = false;
                SoundMgr.Play(SoundMgr.REEL_STOP);
            }
            if (grid.m_bBounsAudioPlay)
            {
                grid.m_bBounsAudioPlay = false;
                SoundMgr.Play(SoundMgr.BONUS_SYMBOL);
            }
            if (grid.m_bCanStopNextReel && i + 1 < wheel.m_GridHnd.Count)
            {
                grid.m_bCanStopNextReel = false;
                GridHnd next = wheel.m_GridHnd[i + 1];
                if (iBonus >= 2 && !wheel.m_bIsStopBtnPress)
                {
                    next.m_bShowBigFrame = true;
                    SoundMgr.Play(SoundMgr.BONUS_FRAME);
                    StartCoroutine(next.showBigFarme());
                }
                else
                {
                    next.m_bReelIsDoStop = true;
                }
            }
        }
        if (!wheel.checkAllReelStop())
        {
            return;
        }
        SoundMgr.Play(SoundMgr.SPIN_STOP);
        wheel.CanShowWild();
        JoinSend.Send_SpinSettleReq();
        m_iStu = MainGameState.WAIT_SETTLE_ACK;
    }

    private void WaitSettleAck()
    {
        if (!m_bSettleAck)
        {
            return;
        }
        List<iG17_WinLine> lines = Africa_GameData.m_vecWinLines;
        if (lines != null && lines.Count > 0)
        {
            SoundMgr.Play(SoundMgr.LINE_WIN);
            GlobalResource.SlotBar.SetWinMoney(Africa_GameData.m_iTotalWin);
            GlobalResource.m_ShowResultMgr.showLineResult(lines, onLineResultOK);
            m_iStu = MainGameState.SHOW_RESULT;
        }
        else
        {
            m_iStu = MainGameState.CHECK_WIN;
        }
    }

    private void ShowResult()
    {
        if (m_bLineResultShow)
        {
            m_iStu = MainGameState.CHECK_WIN;
        }
    }

    /// <summary>
    /// A next status of GAME_STU_BONUSGAME starts the bonus game. A win of 50 times the bet or
    /// more shows the mega win, 20 times the big win, 10 times the you win; otherwise the round ends
    /// with the money.
    /// </summary>
    private void CheckWin()
    {
        int iWin = Africa_GameData.m_iTotalWin;
        _updUsrMoney(false);
        if (Africa_GameData.m_iNextStatus == Africa_Protocol.GAME_STU_BONUSGAME)
        {
            m_bBonusFinish = false;
            SlotBtnMgr.setSlotBtnStu(Africa_SlotBtnMgr.DISABLE, false);
            SoundMgr.Play(SoundMgr.BONUS_ANI);
            GlobalResource.m_BonusCtrl.startBonus(onBonusFinish);
            m_iStu = MainGameState.BONUS;
        }
        else if (m_iTotalBet > 0 && iWin >= m_iTotalBet * 10)
        {
            if (iWin >= m_iTotalBet * 50)
            {
                GlobalResource.YouWinHnd.showMegaWin(iWin);
                SoundMgr.Play(SoundMgr.MEGA_WIN);
            }
            else if (iWin >= m_iTotalBet * 20)
            {
                GlobalResource.YouWinHnd.showBigWin(iWin);
                SoundMgr.Play(SoundMgr.BIG_WIN);
            }
            else
            {
                GlobalResource.YouWinHnd.showYouWin(iWin);
                SoundMgr.Play(SoundMgr.LINE_WIN);
            }
            m_fYouWinTimer = 0f;
            m_iStu = MainGameState.SHOW_YOU_WIN;
        }
        else
        {
            m_iStu = MainGameState.INIT;
        }
    }

    private void ShowYouWin()
    {
        m_fYouWinTimer += Time.deltaTime;
        if (m_fYouWinTimer >= m_fYouWinTime)
        {
            GlobalResource.YouWinHnd.clear();
            m_iStu = MainGameState.INIT;
        }
    }

    /// <summary>The bonus game has been settled: its win is in the money.</summary>
    private void WaitBonus()
    {
        if (m_bBonusFinish)
        {
            _updUsrMoney(false);
            m_iStu = MainGameState.INIT;
        }
    }

    private void _updUsrMoney(bool rightNow)
    {
        if (rightNow)
        {
            GlobalResource.TopBar.SetMoneyNow(m_iMoney);
        }
        else
        {
            GlobalResource.TopBar.SetMoney(m_iMoney);
        }
        GlobalResource.SlotBar.SetMoney(m_iMoney, out m_bCanSpinNext, m_bAutoSpin);
    }

    /// <summary>
    /// The slot bar's spin button: it starts a spin while the round waits for one, and stops the
    /// reels at once once the result has come.
    /// </summary>
    public void onSpinClick(int totalbet)
    {
        if (m_iStu == MainGameState.WAIT_SPIN_CLICK)
        {
            m_iTotalBet = totalbet;
            m_bSpinClick = true;
        }
        else if (m_iStu == MainGameState.WAIT_REEL_STOP)
        {
            WheelMgr wheel = GlobalResource.m_WheelMgr;
            wheel.m_bIsStopBtnPress = true;
            wheel.m_bCanStop = false;
            for (int i = 0; i < wheel.m_GridHnd.Count; i++)
            {
                wheel.m_GridHnd[i].isStopClick();
            }
        }
    }

    public void onAutoSpinStateChg(bool bInAutoSpin)
    {
        m_bAutoSpin = bInAutoSpin;
    }

    public void onBtnHomeClick()
    {
        if (!iG_cmdSender.Instance.isLocalMode)
        {
            AfricanWildlife.Africa_Client.Instance.Leave();
            AfricanWildlife.Africa_Client.Instance.OnReturnSelectGame();
        }
    }

    void OnExitThemeCB()
    {
        Africa_GameData.m_bJoinLobbyComplete = false;
        if (SoundMgr != null)
        {
            SoundMgr.StopSound();
            SoundMgr.StopMusic();
        }
    }

    public void onReconnectNotify()
    {
        Africa_GameData.m_bJoinLobbyComplete = false;
        ClientNetwork.Instance.RegistGameClient(AfricanWildlife.Africa_Client.Instance, m_iGameID, AfricanWildlife.Africa_Client.Instance.GetGameName());
        m_iStu = MainGameState.WAIT_JOIN_COMPLETE;
    }

    public void onRecvJoinLobbyComplete()
    {
    }

    public void onRecvSpinAck()
    {
        m_bSpinAck = true;
    }

    public void onRecvSpinSettleAck()
    {
        m_bSettleAck = true;
    }

    public void onLineResultOK()
    {
        m_bLineResultShow = true;
    }

    public void onBonusFinish()
    {
        m_bBonusFinish = true;
    }

    public void onMoneyChange(int money)
    {
        m_iMoney = money;
    }

    public void onMoneyAdded(int money, int addMoney)
    {
        m_iMoney = money;
    }
}
