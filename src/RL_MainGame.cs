/*
 * Drives one roulette client session: it connects (to a local server in local mode, otherwise
 * through Roulette_Client), filters the server's game commands, and switches between four state
 * components. OnCommand accepts a command only when it follows the previously accepted one, and
 * then hands it to iG07_Join_Recv. Update watches the enabled state component; once that component
 * reports its NEXT_STATE value, Update disables it and enables the next one. An m_iStu of -1 means
 * not yet in a room, and Update then polls RL_GameData.m_bJoinLobbyComplete, which the join-lobby
 * callback sets. The exit and reconnect callbacks return both trackers to their starting values,
 * so the join sequence runs again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Bralefen.Common;
using lannelio;
using Roulette;

public class RL_MainGame : MonoBehaviour
{   
    /// <summary>
    /// Assigned in Awake by each instance that wakes, so Instance returns the latest one.
    /// </summary>
    private static RL_MainGame m_Instance;
    public static RL_MainGame Instance
    {
        get { return m_Instance; }
    }

    /// <summary>
    /// State components, one per game phase, each assigned in the Inspector (Awake logs any that
    /// are missing); Update hands control from one to the next by toggling their enabled flags.
    /// </summary>
    public RL_StateWait m_stateWait;
    public RL_StateBetting m_stateBetting;
    public RL_StatePlay m_statePlay;
    public RL_StateResult m_stateResult;

    private RL_UIMgr UIMgr;

    // 狀態
    private int m_iStu = -1;
    /// <summary>
    /// Current phase: -1 while connecting, otherwise one of the State values; only this class
    /// changes it.
    /// </summary>
    public int stu
    {
        get { return m_iStu; }
    }

    /// <summary>
    /// The values stu takes, as iG07_Join_Recv compares them; DRAWING is the state the ball is
    /// drawn in.
    /// </summary>
    public static class State
    {
        public const int WAIT = (int)iG07_Protocol.EM_GAME_STATE.WAIT;
        public const int BETTING = (int)iG07_Protocol.EM_GAME_STATE.BETTING;
        public const int DRAWING = (int)iG07_Protocol.EM_GAME_STATE.DRAWING;
        public const int RESULTING = (int)iG07_Protocol.EM_GAME_STATE.RESULTING;
    }

    private bool m_bStateErr = false;   // 遊戲狀態發生錯誤
    private bool m_bJoinRoom = false;
    
    // 收到的指令狀態
    private enum RecvCmd
    {
        /// <summary>
        /// NONE means nothing has been accepted since start, exit or reconnect; the other members
        /// carry the protocol command ids.
        /// </summary>
        NONE = -1,
        JOIN_LOBBY_COMPLETE = (int)iG07_Protocol.iGCmd.JOIN_LOBBY_COMPLETE,
        BETTING = (int)iG07_Protocol.iGCmd.GAME_BETTING,
        STOP_BETTING = (int)iG07_Protocol.iGCmd.GAME_STOP_BETTING,
        SPIN = (int)iG07_Protocol.iGCmd.GAME_DRAWING,
        RESULT = (int)iG07_Protocol.iGCmd.GAME_RESULTING,
    }
    /// <summary>
    /// Last command that OnCommand accepted; apart from RL_GameData.m_bWaitNextRound for
    /// GAME_DRAWING, it is the only input used to decide whether the next command is in order.
    /// </summary>
    RecvCmd m_rcBefRecvStu = RecvCmd.NONE;       // 遊戲上個狀態
    
    // ------------------------------------------------------------------
    // -------------------- Unity 內建函式 MonoBehaviour ---------------------
    // ------------------------------------------------------------------    
    void Awake()
    {
        // Assigned before any Start runs, so other components can read Instance from their Start.
        m_Instance = this;

        // initial state
        if (m_stateWait == null) Debug.LogError("請將RL_StateWait拖進來");
        if (m_stateBetting == null) Debug.LogError("請將RL_StateBetting拖進來");
        if (m_statePlay == null) Debug.LogError("請將RL_StatePlay拖進來");
        if (m_stateResult == null) Debug.LogError("請將RL_StateResult拖進來");        
    }

    // Use this for initialization
    void Start()
    {
        // Registers onJoinLobbyComplete before any connection is started below.
        _setCbFunc();

        // Local mode takes commands from iG_cmdSender and joins the local server after a
        // one-second coroutine. Network mode registers Roulette_Client only if the lobby is not
        // joined yet, then routes that client's commands to OnCommand.
        if (iG_cmdSender.Instance.isLocalMode)
        {
            iG_cmdSender.Instance.setRecvFunc(OnCommand);
            m_bJoinRoom = false;
            StartCoroutine(_delayToJoinLocal());
        }
        else 
        {
            // 螢幕常亮開啟
            iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();

            // 連進主題
            if (!RL_GameData.m_bJoinLobbyComplete)
            {
                ClientNetwork.Instance.RegistGameClient(Roulette_Client.Instance, 3802, "IG_Roulette");
                m_bJoinRoom = false;
            }
            Roulette_Client.Instance.dgOnCommand = OnCommand;
        }
        // RL_UIMgr.Instance is set in RL_UIMgr.Awake, which Unity runs before Start for objects
        // active at scene load, so the instance is available here.
        UIMgr = RL_UIMgr.Instance;
        
        // 左上角加入上方工具列事件
        UIMgr.TopBar.SetHomeBtnClickedCB(onBtnHomeClick);
        UIMgr.TopBar.SetInfoBtnClickedCB(onInfoClick);
        // Starts the idle checker with _OnServerTimeout as the handler that ends the session.
        UIMgr.TimeOutChk.init(150, _OnServerTimeout);
        Roulette_Client.Instance.m_dgExitThemeCB = OnExitThemeCB;

        // Starts in the connecting phase, so Update keeps calling _waitJoinRoom.
        m_iStu = -1;
    }

    void Update()
    {
            // Each branch waits for the enabled state component to report its NEXT_STATE value,
            // then disables it, enables the next one and records the new phase; at most one
            // transition happens per frame. RESULTING can go back to WAIT or straight to BETTING,
            // depending on which value the result state reports.
            switch (m_iStu)
            {
                case -1: // 連線中
                    _waitJoinRoom();
                    break;
                // 等待遊戲中
                case (int)iG07_Protocol.EM_GAME_STATE.WAIT:
                    if (m_stateWait.m_sStu == RL_StateWait.State.NEXT_STATE)
                    {
                        m_stateWait.enabled = false;
                        m_stateBetting.enabled = true;
                        m_iStu = (int)iG07_Protocol.EM_GAME_STATE.BETTING;
                    }
                    break;
                // 押注中
                case (int)iG07_Protocol.EM_GAME_STATE.BETTING:
                    if (m_stateBetting.m_sStu == RL_StateBetting.State.NEXT_STATE)
                    {
                        m_stateBetting.enabled = false;
                        m_statePlay.enabled = true;
                        m_iStu = (int)iG07_Protocol.EM_GAME_STATE.DRAWING;
                    }
                    break;
                // 開獎中
                case (int)iG07_Protocol.EM_GAME_STATE.DRAWING:
                    if (m_statePlay.m_sStu == RL_StatePlay.State.NEXT_STATE)
                    {
                        m_statePlay.enabled = false;
                        m_stateResult.enabled = true;
                        m_iStu = (int)iG07_Protocol.EM_GAME_STATE.RESULTING;
                    }
                    break;
                // 結算
                case (int)iG07_Protocol.EM_GAME_STATE.RESULTING:
                    if (m_stateResult.m_sStu == RL_StateResult.State.NEXT_STATE_WAIT)
                    {
                        m_stateResult.enabled = false;
                        m_stateWait.enabled = true;
                        m_iStu = (int)iG07_Protocol.EM_GAME_STATE.WAIT;
                        Debug.LogWarning("回回回回回回回 m_iStu = (int)iG07_Protocol.EM_GAME_STATE.WAIT 回回回回回回回");
                    }
                    if (m_stateResult.m_sStu == RL_StateResult.State.NEXT_STATE_BETTING)
                    {
                        m_stateResult.enabled = false;
                        m_stateBetting.enabled = true;
                        m_iStu = (int)iG07_Protocol.EM_GAME_STATE.BETTING;
                    }
                    break;
            }
    }

    void OnEnable()
    {
        // Plain assignment replaces any handlers already on these delegates rather than adding to
        // them.
        Roulette_Client.Instance.dgOnMoneyAdded = onMoneyAdded;
        Roulette_Client.Instance.dgOnLiveMoneyAdded = onLiveMoneyAdded;
        Roulette_Client.Instance.dgOnReconnectNotify = onReconnectNotify;
    }
    void OnDisable()
    {
        Roulette_Client.Instance.dgOnMoneyAdded -= onMoneyAdded;
        Roulette_Client.Instance.dgOnLiveMoneyAdded -= onLiveMoneyAdded;
        Roulette_Client.Instance.dgOnReconnectNotify -= onReconnectNotify;

        // 切換主題要重新載入檔案
        if (UIMgr.SndMgr != null)
        {
            UIMgr.SndMgr.clear();
            DebugConsole.LogWarning("(OnDisable) stopSound&Music");
        }
    }

    private IEnumerator _delayToJoinLocal()
    {
        // Waits one second, then joins the local server; Start has already registered OnCommand
        // with iG_cmdSender.
        yield return new WaitForSeconds(1);
        Roulette_LocalSever.Instance.JoinLocalServer();
    }

    /// <summary>
    /// 等待進入房間
    /// </summary>
    private void _waitJoinRoom()
    {
        // Runs every frame while m_iStu is -1. Once the join-lobby callback has set the flag, it
        // switches to WAIT first, so the setup below runs only once per join.
        if (RL_GameData.m_bJoinLobbyComplete)
        {
            m_iStu = (int)iG07_Protocol.EM_GAME_STATE.WAIT;

            //UI隱藏
            UIMgr.m_goNoMoreBet.SetActive(false);
            UIMgr.m_goPlaceBets.SetActive(false);
            UIMgr.m_goWaitNewGame.SetActive(true);
            // 設定玩家可以調整的比例
            iG_RatioCtrl.Instance.Ratio = RL_GameData.m_ThemeSetting.m_iMoneyRatio;
            // 設定最大賠掉注
            iG07_ThemeSetting themeSet = RL_GameData.m_ThemeSetting;
            UIMgr.OddsHnd.setOddsValue(themeSet.m_vecMinBet, themeSet.m_vecMaxBet, themeSet.m_iMinBet, themeSet.m_iMaxBet);
            // local 版，金額只從 Local server 下發, 後端版，金額由 後端資訊 更新
            if (!iG_cmdSender.Instance.isLocalMode)
            {
                UIMgr.TopBar.SetMoneyNow(Roulette_Client.Instance.m_userClient.money);
            }                
            // Passing false re-enables the top bar buttons.
            UIMgr.TopBar.SetAllBtnsDisable(false);
            // Enables the first state component, which Update watches from now on.
            m_stateWait.enabled = true;
            // 主題載入完成，關閉 loading Bar
            Roulette_Client.Instance.SetLoadingBarReady();
        }
    }

    public void OnCommand(Command command)
    {
        // An accepted command updates m_rcBefRecvStu and is passed to iG07_Join_Recv. An
        // out-of-order GAME_STOP_BETTING or GAME_RESULTING is reported through _showStateErr,
        // unless the last accepted command was NONE or RESULT, in which case it is dropped
        // silently. An out-of-order GAME_DRAWING is reported unless the last was RESULT. Any other
        // unexpected command is dropped silently. Example: after GAME_BETTING, a GAME_RESULTING is
        // not passed on and is logged with pre:(BETTING).
        switch (command.type)
        {
            // (0) 完成加入大廳
            case (uint)iG07_Protocol.iGCmd.JOIN_LOBBY_COMPLETE:
                // Only the first join notice since start, exit or reconnect is taken.
                if (m_rcBefRecvStu == RecvCmd.NONE)
                {
                    m_rcBefRecvStu = RecvCmd.JOIN_LOBBY_COMPLETE;
                    iG07_Join_Recv.Instance.Recv_JoinLobbyComplete(command);
                }
                break;
            // (11) 開始押注
            case (uint)iG07_Protocol.iGCmd.GAME_BETTING:
                // Betting can start right after joining (JOIN_LOBBY_COMPLETE) or after a result. A
                // duplicate BETTING command is ignored.
                if (m_rcBefRecvStu == RecvCmd.JOIN_LOBBY_COMPLETE || m_rcBefRecvStu == RecvCmd.RESULT)
                {
                    m_rcBefRecvStu = RecvCmd.BETTING;
                    iG07_Join_Recv.Instance.Recv_GameBetting(command);
                }
                break;
            // (2) 開局全爆狀態下發
            case (uint)iG07_Protocol.iGCmd.ROLL_ACK:
                // ROLL_ACK is forwarded during betting or after stop betting, but it does not
                // change m_rcBefRecvStu.
                if (m_rcBefRecvStu == RecvCmd.BETTING || m_rcBefRecvStu == RecvCmd.STOP_BETTING)
                {
                    iG07_Join_Recv.Instance.Recv_RollAck(command);
                }
                break;
            // (12) 結束押注
            case (uint)iG07_Protocol.iGCmd.GAME_STOP_BETTING:
                if (m_rcBefRecvStu == RecvCmd.BETTING)
                {
                    m_rcBefRecvStu = RecvCmd.STOP_BETTING;
                    iG07_Join_Recv.Instance.Recv_PrepareDrawing(command);
                }
                else if (m_rcBefRecvStu != RecvCmd.NONE && m_rcBefRecvStu != RecvCmd.RESULT)
                {
                    this._showStateErr(m_rcBefRecvStu, "GAME_STOP_BETTING");
                }
                break;
            // (13) 開局
            case (uint)iG07_Protocol.iGCmd.GAME_DRAWING:
                // Drawing is also accepted when nothing has been accepted yet (NONE), or whenever
                // RL_GameData.m_bWaitNextRound is true, whatever the previous command was.
                if (m_rcBefRecvStu == RecvCmd.STOP_BETTING || RL_GameData.m_bWaitNextRound || m_rcBefRecvStu == RecvCmd.NONE)
                {
                    m_rcBefRecvStu = RecvCmd.SPIN;
                    iG07_Join_Recv.Instance.Recv_GameDrawing(command);
                }
                else if (m_rcBefRecvStu != RecvCmd.RESULT)
                {
                    this._showStateErr(m_rcBefRecvStu, "GAME_DRAWING");
                }
                break;
            // (14)結算
            case (uint)iG07_Protocol.iGCmd.GAME_RESULTING:
                // Resulting is accepted only right after an accepted GAME_DRAWING.
                if (m_rcBefRecvStu == RecvCmd.SPIN)
                {
                    m_rcBefRecvStu = RecvCmd.RESULT;
                    iG07_Join_Recv.Instance.Recv_GameResulting(command);
                }
                else if (m_rcBefRecvStu != RecvCmd.NONE && m_rcBefRecvStu != RecvCmd.RESULT)
                {
                    this._showStateErr(m_rcBefRecvStu, "GAME_RESULTING");
                }
                break;            
        }
    }

    private void _showStateErr(RecvCmd stateID, string recvType)
    {
        // Sends the server a client log such as "*** Recv state err!(GAME_DRAWING), pre:(BETTING)"
        // followed by RL_GameData.getTimeLogMsg(); the name in parentheses comes from the enum's
        // ToString.
        string prefix = "*** Recv state err!(" + recvType + "), pre:";
        string suffix = RL_GameData.getTimeLogMsg();
        iG07_Join_Send.Instance.Send_Client_Log(prefix + "(" + stateID + ")" + suffix);
    }

    #region Callback Function
    private void _setCbFunc()
    {      
        iG07_Join_Recv.Instance.cbJoinLobbyComplete = onJoinLobbyComplete;      
    }

    //左上角加入返回選遊戲按鈕事件
    public void onBtnHomeClick()
    {
        // Leaves the room first, then returns to game selection.
        Roulette_Client.Instance.Leave();
        // 子 UI 都不在時，回到大廳
        Roulette_Client.Instance.OnReturnSelectGame();
    }

    private void OnExitThemeCB()
    {
        // Resets the session for a fresh join. Clearing the lobby flag and setting m_iStu to -1
        // makes Update poll _waitJoinRoom again, and NONE lets the next JOIN_LOBBY_COMPLETE
        // through.
        RL_GameData.m_bJoinLobbyComplete = false;
        m_iStu = -1;
        m_rcBefRecvStu = RecvCmd.NONE;
        m_bStateErr = false;
        m_bJoinRoom = false;
        UIMgr.SndMgr.clear();
    }

    // 加入資訊按鈕事件
    public void onInfoClick()
    {
        // Toggles the info panel based on whether its root object is active in the hierarchy; the
        // click sound plays in both cases.
        if (!UIMgr.InfoHnd.m_goInfo.activeInHierarchy)
        {
            UIMgr.InfoHnd.show();
        }
        else
        {
            UIMgr.InfoHnd.clear();
        }

        // 音效 btn
        UIMgr.SndMgr.Play(UIMgr.SndMgr.SE_BTN);
    }

    public void onJoinLobbyComplete()
    {
        RL_GameData.m_bJoinLobbyComplete = true;
        // Sets the flag that _waitJoinRoom polls, so the phase switch happens on the next Update,
        // and fills the history with RL_GameData.m_vecLastBall.
        UIMgr.HistoryMgr.updateData_History(RL_GameData.m_vecLastBall);
    }
    //到時間 断線
    private void _OnServerTimeout(float waitTime)
    {
        // Stops the checker before raising the dialog. The message is the error text, a newline,
        // the code in parentheses and the wait time; confirming the dialog runs _CloseGame.
        UIMgr.TimeOutChk.Stop();        
        uint errCode = (uint)lannelio.GameErrorCode.CLIENT_IDLE_TOO_LONG_CLOSED;
        string errrMsg = lannelio.GameErrorCode.instance.GetMsg(errCode) + "\n(" + errCode + ") - TimeOut " + waitTime;
        TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, errrMsg, _CloseGame, null);
    }
    private void _CloseGame()
    {
        // Re-enables the home button (false) before leaving through onBtnHomeClick.
        UIMgr.TopBar.SetHomeBtnDisable(false);
        onBtnHomeClick();
    }
    #endregion

    public void onReconnectNotify()
    {   RL_GameData.m_bJoinLobbyComplete = false;
        ClientNetwork.Instance.RegistGameClient(Roulette_Client.Instance, 3802, "IG_Roulette");
        m_bJoinRoom = false;
        m_rcBefRecvStu = RecvCmd.NONE;
        m_iStu = -1;
    }

    public void onMoneyAdded(int money, int addMoney)
    {
        // Adds only the delta addMoney to the top bar's amount.
        UIMgr.TopBar.AddMoney(addMoney);
    }

    public void onLiveMoneyAdded(int money, int addMoney)
    {
        UIMgr.TopBar.AddMoney(addMoney);
    }

    /// <summary>
    /// Keyboard shortcuts that drive the UI pieces directly with random or fixed data, without
    /// going through the server.
    /// </summary>
    private void _chkKeyInput()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            UIMgr.RouletteCtrl.showIn();
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            // Random.Range with int arguments excludes the maximum, so the ball is 0 to 36, the
            // path 0 to 5 and the wait 1000 to 3000.
            int ballNumDef = Random.Range(0, 37);
            int ballPathDef = Random.Range(0, 6);
            int waitTimeDef = Random.Range(1000, 3001);
            Debug.LogWarning("ballNum = " + ballNumDef + ", ballPath = " + ballPathDef + ", wasteTime = " + waitTimeDef);
            UIMgr.RouletteCtrl.Stop(ballNumDef, ballPathDef, waitTimeDef, null);
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            UIMgr.RouletteCtrl.showOut();
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            UIMgr.RouletteCtrl.ResultViewHnd.fadeOut();
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            // Shows a random chip amount from 0 to 500 on the first 157 bet buttons.
            for (int index = 0; index < 157; index++)
            {
                UIMgr.BetBtnMgr.m_aryBetBtn[index].showChip(Random.Range(0, 501));
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            UIMgr.BetBtnMgr.clear();
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            List<uint> vecHotBall1 = new List<uint>() { 18, 480, 20, 400, 5, 320, 6, 300, 7, 290, 15, 280 };
            List<uint> vecColdBall = new List<uint>() { 1, 480, 25, 400, 10, 320, 8, 300, 17, 290, 30, 280 };
            List<uint> vecHistory = new List<uint>() { 0, 11, 15, 32, 13, 0, 3, 10, 0, 11, 15, 32, 13, 0, 3, 10, 0, 11, 15, 30 };
            UIMgr.HistoryMgr.updateData_Hot_Ball(vecHotBall1);
            UIMgr.HistoryMgr.updateData_Cold_Ball(vecColdBall);
            UIMgr.HistoryMgr.updateData_History(vecHistory);

            float posX = UIMgr.m_goHistory.transform.localPosition.x;
            float toX = 0;
            // Toggles the history panel's x position between 1000 and 190; any other starting
            // position moves it to 1000.
            if (posX == 1000)
            {
                toX = 190;
            }
            else
            {
                toX = 1000;
            }
            UIMgr.m_goHistory.transform.localPosition = new Vector3(toX, 0, 0);
        }
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            UIMgr.Result.showResult(Random.Range(0, 37), null);
        }
        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            UIMgr.Result.clear();
        }
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            UIMgr.RewardMgr.clear();
            UIMgr.RewardMgr.showBigWin(10000);
        }
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            UIMgr.RewardMgr.clear();
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            // Presses every bet button in turn through m_stateBetting.onBetBtnPressed, by index.
            for (int index = 0, maxIndex = UIMgr.BetBtnMgr.m_aryBetBtn.Length; index < maxIndex; index++)
            {
                m_stateBetting.onBetBtnPressed(index);                
            }
        }
    }
}
