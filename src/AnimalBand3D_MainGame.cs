/*
 * Runs one game scene: it joins the lobby and room, then rotates through four state components
 * (wait, betting, play, result), disabling the finished one and enabling the next. Joining goes
 * over the network client, or in local mode through a local server joined one second after Start.
 * Server commands arrive in OnCommand, which accepts each one only when it follows the expected
 * previous message (tracked in m_rcBefRecvStu) and forwards accepted ones to
 * AnimalBand3D_Join_Recv. The join callbacks set the flags that _waitJoinRoom polls in step 0.
 * Reconnect and theme exit reset this shared state.
 */
using UnityEngine;
using System.Collections;
using Bralefen.Common;
using lannelio;
using AnimalBand;

public class AnimalBand3D_MainGame : MonoBehaviour {

    /// <summary>
    /// Kinds of server message that OnCommand has accepted; used only as the value of
    /// m_rcBefRecvStu.
    /// </summary>
    private enum RecvCmd {
        NONE,
        JOIN_LOBBY_COMPLETE,
        JOIN_ROOM,
        BETTING,
        STOP_BETTING,
        ROTATE,
        RESULT
    };

    /// <summary>
    /// Set in Awake so other components can reach this controller through Instance; a later Awake
    /// in another instance overwrites it.
    /// </summary>
    private static AnimalBand3D_MainGame m_Instance    = null;

    public AB3D_StateWait       m_stateWait;
    public AB3D_StateBetting    m_stateBetting;
    public AB3D_StatePlay       m_statePlay;
    public AB3D_StateResult     m_stateResult;

    /// <summary>
    /// Scene step read by Update: -1 before Start and after theme exit (Update does nothing), 0
    /// waiting to join, 1 wait, 2 betting, 3 play, 4 result.
    /// </summary>
    private int                 m_iStu                  = -1;
    private bool                m_bJoinRoom             = false;
    private AB3D_GlobalResource GlobalResource                      = null;
    /// <summary>
    /// Last accepted server message. OnCommand uses it to keep the order lobby, room, betting, stop
    /// betting, rotate, result, after which betting can start again.
    /// </summary>
    private RecvCmd             m_rcBefRecvStu          = RecvCmd.NONE;
    /// <summary>
    /// Set when a bet acknowledgement arrives and cleared when a new betting round is accepted.
    /// GAME_DRAWING after STOP_BETTING is accepted only while it is true.
    /// </summary>
    private bool                m_bRecvBetAck           = false;
    /// <summary>
    /// Latches on the first order error so the error dialog appears once; later errors are still
    /// logged to the server.
    /// </summary>
    private bool                m_bStateErr             = false;

    public static AnimalBand3D_MainGame Instance {
        get { return m_Instance; }
    }

    public int stu { get { return m_iStu; } }

    /// <summary>
    /// Logs an error for each state component not assigned in the inspector but does not stop the
    /// scene, so a missing one fails later when Update touches it.
    /// </summary>
    void Awake() {
        m_Instance = this;
        if (m_stateWait == null) {
            Debug.LogError("請將AB3D_StateWait拖進來");
        }
        if (m_stateBetting == null) {
            Debug.LogError("請將AB3D_StateBetting拖進來");
        }
        if (m_statePlay == null) {
            Debug.LogError("請將AB3D_StatePlay拖進來");
        }
        if (m_stateResult == null) {
            Debug.LogError("請將AB3D_StateResult拖進來");
        }
    }

    void Start() {
        #region Lock Screen
        iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();
        #endregion

        // The join callbacks must be wired before any join command can reach
        // AnimalBand3D_Join_Recv.
        _setCbFunc();

        // In local mode the command sender calls OnCommand directly, and the local server is
        // joined after a one-second delay.
        if (iG_cmdSender.Instance.isLocalMode) {
            Debug.Log("isLocalMode is true !!!");
            iG_cmdSender.Instance.setRecvFunc(OnCommand);
            m_bJoinRoom = false;
            StartCoroutine(_delayToJoinLocal());
        }
        else {
            Debug.Log("isLocalMode is false !!!");
            AnimalBandClient.Instance.dgOnCommand = OnCommand;
            // Registration is skipped when the shared lobby flag is already set; in that case only
            // the command delegate is replaced.
            if (!AnimalBand3D_GameData.m_bJoinLobbyComplete) {
                ClientNetwork.Instance.RegistGameClient(AnimalBandClient.Instance, 3806, "IG_AnimalBand");
                m_bJoinRoom = false;
            }
        }

        GlobalResource = AB3D_GlobalResource.Instance;

        GlobalResource.TopBar.SetAllBtnsDisable(true);
        GlobalResource.TopBar.SetHomeBtnClickedCB(onBtnHomeClick);
        GlobalResource.TopBar.SetInfoBtnClickedCB(onInfoClick);

        // A timeout reported by the checker ends in _OnServerTimeout, whose dialog can only close
        // the game.
        GlobalResource.TimeOutChk.init(150, _OnServerTimeout);

        AnimalBandClient.Instance.m_dgExitThemeCB           = OnExitThemeCB;
        AnimalBandClient.Instance.dgOnMoneyAdded            = onMoneyAdded;
        AnimalBandClient.Instance.dgOnLiveMoneyAdded        = onLiveMoneyAdded;
        AnimalBandClient.Instance.dgOnReconnectNotify       = onReconnectNotify;

        // Only from here does Update start polling for the join in step 0.
        m_iStu = 0;
    }

    /// <summary>
    /// Each step waits on the active state's m_sStu. For example, in step 3, when play reports
    /// NEXT_STATE, play is disabled, result is enabled and m_iStu becomes 4. The result state can
    /// lead back either to wait (1) or directly to betting (2).
    /// </summary>
    void Update() {
        switch (m_iStu) {
            case 0:
                _waitJoinRoom();
                break;

            case 1:
                if (m_stateWait.m_sStu == AB3D_StateWait.State.NEXT_STATE) {
                    Debug.Log(" ================ GAME_STATE_BETTING !! ================ ");
                    m_stateWait.enabled = false;
                    m_stateBetting.enabled = true;
                    m_iStu = 2;
                }
                break;

            case 2:
                if (m_stateBetting.m_sStu == AB3D_StateBetting.State.NEXT_STATE) {
                    Debug.Log(" ================ GAME_STATE_PLAY !! ================ ");
                    m_stateBetting.enabled = false;
                    m_statePlay.enabled = true;
                    m_iStu = 3;
                }
                break;

            case 3:
                if (m_statePlay.m_sStu == AB3D_StatePlay.State.NEXT_STATE) {
                    Debug.Log(" ================ GAME_STATE_SETTLE !! ================ ");
                    m_statePlay.enabled = false;
                    m_stateResult.enabled = true;
                    m_iStu = 4;
                }
                break;

            case 4:
                // Both checks run in the same frame, but only one can match because m_sStu holds a
                // single value.
                if (m_stateResult.m_sStu == AB3D_StateResult.State.NEXT_STATE_WAIT) {
                    Debug.Log(" ================ GAME_STATE_SETTLE --- GAME_STATE_WAIT !! ================ ");
                    m_stateResult.enabled = false;
                    m_stateWait.enabled = true;
                    m_iStu = 1;
                }
                if (m_stateResult.m_sStu == AB3D_StateResult.State.NEXT_STATE_BETTING) {
                    Debug.Log(" ================ GAME_STATE_SETTLE --- GAME_STATE_BETTING !! ================ ");
                    m_stateResult.enabled = false;
                    m_stateBetting.enabled = true;
                    m_iStu = 2;
                }
                break;
        }
    }

    private void _setCbFunc() {
        AnimalBand3D_Join_Recv.Instance.dgJoinLobbyComplete = onJoinLobbyComplete;
        AnimalBand3D_Join_Recv.Instance.dgJoinRoomAck = onJoinRoom;
    }

    /// <summary>
    /// Out-of-order commands are dropped. For stop betting, drawing and resulting, they are also
    /// reported through _showStateErr unless the previous message is one of the silently ignored
    /// cases listed in each branch.
    /// </summary>
    public void OnCommand(Command command) {
        switch (command.type) {
            case AnimalBandProtocol.ANIMAL_G2U_JOIN_LOBBY_COMPLETE :
                Debug.Log(" OnCommand ----------- AnimalBandProtocol.ANIMAL_G2U_JOIN_LOBBY_COMPLETE !!");
                // Only the first lobby completion after a reset is handled; duplicates are
                // ignored.
                if (m_rcBefRecvStu == RecvCmd.NONE) {
                    m_rcBefRecvStu = RecvCmd.JOIN_LOBBY_COMPLETE;
                    AnimalBand3D_Join_Recv.Instance.Recv_JoinLobbyComplete(command);
                }
                break;
            case AnimalBandProtocol.ANIMAL_G2U_JOIN_ROOM_ACK:
                Debug.Log(" OnCommand ----------- AnimalBandProtocol.ANIMAL_G2U_JOIN_ROOM_ACK !!");
                if (m_rcBefRecvStu == RecvCmd.JOIN_LOBBY_COMPLETE) {
                    m_rcBefRecvStu = RecvCmd.JOIN_ROOM;
                    AnimalBand3D_Join_Recv.Instance.Recv_JoinRoomAck(command);
                }
                break;
            case AnimalBandProtocol.ANIMAL_G2U_GAME_BETTING :
                Debug.Log(" OnCommand ----------- AnimalBandProtocol.ANIMAL_G2U_GAME_BETTING !!  --- m_rcBefRecvStu = " + m_rcBefRecvStu + " , m_iStu = " +  m_iStu );
                // Accepted right after the room join and in the listed combinations after a
                // result. Clearing m_bRecvBetAck makes the coming drawing wait for a fresh
                // acknowledgement.
                if (m_rcBefRecvStu == RecvCmd.JOIN_ROOM || (m_rcBefRecvStu == RecvCmd.RESULT && m_iStu == 1 || m_iStu == 4)) {
                    m_rcBefRecvStu = RecvCmd.BETTING;
                    m_bRecvBetAck = false;
                    AnimalBand3D_Join_Recv.Instance.Recv_GameBetting(command);
                }
                break;
            case AnimalBandProtocol.ANIMAL_G2U_BET_ACK :
                Debug.Log(" OnCommand ----------- AnimalBandProtocol.ANIMAL_G2U_BET_ACK !!");
                // Acknowledgements are taken during betting and after stop betting; m_rcBefRecvStu
                // is left unchanged so the message order is not disturbed.
                if (m_rcBefRecvStu == RecvCmd.BETTING || m_rcBefRecvStu == RecvCmd.STOP_BETTING) {
                    m_bRecvBetAck = true;
                    AnimalBand3D_Join_Recv.Instance.Recv_BetAck(command);
                }
                break;
            case AnimalBandProtocol.ANIMAL_G2U_GAME_STOP_BETTING :
                Debug.Log(" OnCommand ----------- AnimalBandProtocol.ANIMAL_G2U_GAME_STOP_BETTING !!");
                if (m_rcBefRecvStu == RecvCmd.BETTING || m_rcBefRecvStu == RecvCmd.JOIN_ROOM) {
                    // When the room was joined during this round, the ack flag is set here so that
                    // the STOP_BETTING-then-DRAWING check passes without a bet acknowledgement.
                    if(m_rcBefRecvStu == RecvCmd.JOIN_ROOM) {
                        m_bRecvBetAck = true;
                    }
                    m_rcBefRecvStu = RecvCmd.STOP_BETTING;
                    AnimalBand3D_Join_Recv.Instance.Recv_StopBetting(command);
                }
                else if(m_rcBefRecvStu != RecvCmd.JOIN_ROOM && m_rcBefRecvStu != RecvCmd.RESULT) {
                    _showStateErr(m_rcBefRecvStu, "GAME_STOP_BETTING");
                }
                break;
            case AnimalBandProtocol.ANIMAL_G2U_GAME_DRAWING :
                Debug.Log(" OnCommand ----------- AnimalBandProtocol.ANIMAL_G2U_GAME_DRAWING !!");
                // Accepted after stop betting with an ack, whenever the game data flags waiting
                // for the next round, or right after the room join. For example, STOP_BETTING
                // without BET_ACK and with m_bWaitNextRound false is reported as an error.
                if (m_rcBefRecvStu == RecvCmd.STOP_BETTING && m_bRecvBetAck || AnimalBand3D_GameData.m_bWaitNextRound || m_rcBefRecvStu == RecvCmd.JOIN_ROOM ) {
                    m_rcBefRecvStu = RecvCmd.ROTATE;
                    AnimalBand3D_Join_Recv.Instance.Recv_Drawing(command);
                }
                else if(m_rcBefRecvStu != RecvCmd.RESULT) {
                    _showStateErr(m_rcBefRecvStu, "GAME_DRAWING");
                }
                break;
            case AnimalBandProtocol.ANIMAL_G2U_GAME_RESULTING :
                Debug.Log(" OnCommand ----------- AnimalBandProtocol.ANIMAL_G2U_GAME_RESULTING !!");
                // Only a rotate can lead to a result; a result right after the room join or a
                // repeated result is ignored without an error.
                if (m_rcBefRecvStu == RecvCmd.ROTATE ) {
                    m_rcBefRecvStu = RecvCmd.RESULT;
                    AnimalBand3D_Join_Recv.Instance.Recv_Resulting(command);
                }
                else if(m_rcBefRecvStu != RecvCmd.JOIN_ROOM && m_rcBefRecvStu != RecvCmd.RESULT) {
                    _showStateErr(m_rcBefRecvStu, "GAME_RESULTING");
                }
                break;
        }
    }

    private void _showStateErr(RecvCmd stateID, string recvType) {
        string msg = "*** Recv state err!(" + recvType + "), pre:";

        string timeLogMsg = AnimalBand3D_GameData.getTimeLogMsg();
        // Every order error is sent to the server as a client log containing the previous message
        // kind and the time log text.
        AnimalBand3D_Join_Send.Instance.Send_Client_Log(msg + "(" + stateID + ")" + timeLogMsg);

        // On the first error only, the timeout checker is stopped so it cannot raise a second
        // dialog, and a critical confirm-only message returns to game selection.
        if (!m_bStateErr) {
            m_bStateErr = true;
            GlobalResource.TimeOutChk.Stop();
            TopViewModel.MessageUI_Priority messageUI_Priority = TopViewModel.MessageUI_Priority.Critical;
            TopViewModel.MessageUI_BtnType messageUI_BtnType = TopViewModel.MessageUI_BtnType.OnlyConfirm;
            string strMsg = GameErrorCode.instance.GetMsg(200u) + "(200)";
            TopViewModel.Instance().ShowMessageUI(messageUI_Priority, messageUI_BtnType, strMsg, AnimalBandClient.Instance.OnReturnSelectGame);
        }
    }

    /// <summary>
    /// Polled each frame in step 0 until both the lobby flag and the room flag are set. Setting
    /// m_iStu to 1 makes the setup below run once per join.
    /// </summary>
    private void _waitJoinRoom() {
        if (AnimalBand3D_GameData.m_bJoinLobbyComplete && m_bJoinRoom) {
            Debug.Log(" ================ GAME_STATE_WAIT !! ================ ");
            m_iStu = 1;
            m_stateWait.enabled = true;
            // The theme's money ratio is applied before any money value is shown.
            iG_RatioCtrl.Instance.Ratio = AnimalBand3D_GameData.m_ThemeSetting.m_iMoneyRatio;
            if (!iG_cmdSender.Instance.isLocalMode) {
                GlobalResource.TopBar.SetMoneyNow( AnimalBandClient.Instance.m_userClient.money);
            }

            GlobalResource.TopBar.SetAllBtnsDisable(false);

            iG08_ThemeInfo themeSetting = AnimalBand3D_GameData.m_ThemeSetting;
            int mainMinBet = themeSetting.m_iMainMinBet; //MAIN_MIN_BET
            // Bet unit from the minimum main bet: below 1 gives 0.5, 1 to 4 gives 1, and 5 or more
            // gives 5. For example, 3 gives 1.
            GlobalResource.BetPanelMgr.m_betBarMgr.BetUnit = (mainMinBet < 1) ? 0.5f : ((mainMinBet < 5) ? 1f : 5f);

            IG_SlotBar _slotBar = GlobalResource.SlotBar as IG_SlotBar;

            #region 因為這款遊戲，同時只會有一口，所以只要一個文字就好
            _slotBar.SetBetLevel(new int[] { 1 });
            bool moneyChanged;
            _slotBar.SetMoney(AnimalBandClient.Instance.m_userClient.money, out moneyChanged, false);
            _slotBar.SetSpinBtnActive(false);
            _slotBar.SetAutoSpinBtnActive(false);
            _slotBar.SetTakeBtnActive(false);
            _slotBar.SetStartBtnActive(false);
            _slotBar.SetPositiveNegativeBtnsDisable(true);
            GlobalResource.BetPanelMgr.m_betBarMgr.totalBet = 0;
            #endregion
            AnimalBandClient.Instance.SetLoadingBarReady();
        }
    }

    /// <summary>
    /// Stops the checker and shows the idle-too-long message with its code and the wait time;
    /// confirming calls _CloseGame.
    /// </summary>
    private void _OnServerTimeout(float waitTime) {
        GlobalResource.TimeOutChk.Stop();
        uint strType = (uint)GameErrorCode.CLIENT_IDLE_TOO_LONG_CLOSED;
        string strMsg = GameErrorCode.instance.GetMsg(strType) + "\n(" + strType + ") - TimeOut " + waitTime;
        TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, strMsg, _CloseGame);
    }

    /// <summary>
    /// Re-enables the home button, then reuses the home path to leave and return to game selection.
    /// </summary>
    private void _CloseGame() {
        GlobalResource.TopBar.SetHomeBtnDisable(false);
        onBtnHomeClick();
    }

    /// <summary>
    /// Clears the lobby flag and registers again, resets the message order to NONE, disables all
    /// four states and returns to step 0 so _waitJoinRoom repeats the join setup.
    /// </summary>
    public void onReconnectNotify() {
        AnimalBand3D_GameData.m_bJoinLobbyComplete = false;
        ClientNetwork.Instance.RegistGameClient(AnimalBandClient.Instance, 3806, "IG_AnimalBand");
        m_bJoinRoom = false;
        m_rcBefRecvStu = RecvCmd.NONE;
        m_stateWait.enabled = false;
        m_stateBetting.enabled = false;
        m_statePlay.enabled = false;
        m_stateResult.enabled = false;
        m_iStu = 0;
    }
    IEnumerator _delayToJoinLocal() {
        yield return new WaitForSeconds(1);
        AnimalBand3D_LocalSever.Instance.JoinLocalServer();
    }

    public void onBtnHomeClick() {
        GlobalResource._animalBand3D_SoundMgr.StopSound();
        GlobalResource._animalBand3D_SoundMgr.StopMusic();
        AnimalBandClient.Instance.Leave();
        AnimalBandClient.Instance.OnReturnSelectGame();
    }

    /// <summary>
    /// Clears all join and message-order state; m_iStu of -1 leaves Update idle.
    /// </summary>
    void OnExitThemeCB() {
        GlobalResource._animalBand3D_SoundMgr.StopSound();
        GlobalResource._animalBand3D_SoundMgr.StopMusic();
        AnimalBand3D_GameData.m_bJoinLobbyComplete = false;
        m_iStu = -1;
        m_rcBefRecvStu = RecvCmd.NONE;
        m_bRecvBetAck = false;
        m_bStateErr = false;
        m_bJoinRoom = false;
    }

    public void onInfoClick() {
        GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._infoPage);
        if (GlobalResource.InfoPagePanelRoot.active) {
            GlobalResource.InfoPagePanelRoot.SetActive(false);
        }
        else {
            GlobalResource.InfoPagePanelRoot.SetActive(true);
        }
    }

    public void onJoinLobbyComplete() {
        Debug.Log("onJoinLobbyComplete !!");
        AnimalBand3D_GameData.m_bJoinLobbyComplete = true;
    }

    /// <summary>
    /// Copies the previous rounds' history into the bet panel; the room flag set here is what
    /// _waitJoinRoom waits for.
    /// </summary>
    public void onJoinRoom() {
        Debug.Log("onJoinRoom !!");
        m_bJoinRoom = true;

        GlobalResource.BetPanelMgr._historyList = AnimalBand3D_GameData.m_preTurnHistory;
    }

    /// <summary>
    /// Only the added amount reaches the top bar, in both money callbacks.
    /// </summary>
    public void onMoneyAdded(int money, int addMoney) {
        GlobalResource.TopBar.AddMoney(addMoney);
    }

    public void onLiveMoneyAdded(int money, int addMoney) {
        GlobalResource.TopBar.AddMoney(addMoney);
    }

}
