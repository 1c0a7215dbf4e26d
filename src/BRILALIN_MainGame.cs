/*
 * Drives the game's round cycle. Start wires OnCommand either to the local command sender or to
 * the network client. Update then polls m_iStu: state 0 waits until both the lobby join and the
 * room join are flagged, sets up the UI, and moves on. From there it cycles through wait (1),
 * betting (2), play (3) and result (4), disabling the current state component and enabling the
 * next once the current one reports its NEXT_STATE value. OnCommand separately checks each server
 * packet against m_rcBefRecvStu, the kind of the last accepted packet, so packets that arrive out
 * of order are either dropped or reported. Reconnect and theme exit clear these flags so the join
 * sequence can start again.
 */
using System.Collections;
using UnityEngine;
using lannelio;
using Bralefen.Common;
using BRILALIN;

/// <summary>
/// 主遊戲管理
/// </summary>
public class BRILALIN_MainGame : MonoBehaviour
{
    /// <summary>
    /// 接收封包狀態
    /// </summary>
    private enum RecvCmd
    {
        /// <summary>
        /// 初始狀態
        /// </summary>
        NONE = 0,
        /// <summary>
        /// JOIN_LOBBY_COMPLETE
        /// </summary>
        JOIN_LOBBY_COMPLETE,
        /// <summary>
        /// JOIN_ROOM
        /// </summary>
        JOIN_ROOM,
        /// <summary>
        /// GAME_BETTING
        /// </summary>
        BETTING,
        /// <summary>
        /// GAME_STOP_BETTING
        /// </summary>
        STOP_BETTING,
        /// <summary>
        /// GAME_DRAWING
        /// </summary>
        SPIN,
        /// <summary>
        /// GAME_RESULTING
        /// </summary>
        RESULT,
    }

    /// <summary>
    /// Set in Awake, so the most recently awoken instance is the one that Instance returns.
    /// </summary>
    private static BRILALIN_MainGame m_Instance = null;
    public static BRILALIN_MainGame Instance { get { return m_Instance; } }

    public BRILALIN_StateWait m_stateWait = null;
    public BRILALIN_StateBetting m_stateBetting = null;
    public BRILALIN_StatePlay m_statePlay = null;
    public BRILALIN_StateResult m_stateResult = null;

    private BRILALIN_GlobalResource GlobalResource;
    private BRILALIN_GameData GameData;

    /// <summary>
    /// -1 before Start and after theme exit (Update then does nothing), 0 while waiting to join,
    /// and 1 to 4 for the wait, betting, play and result states.
    /// </summary>
    private int m_iStu = -1;
    public int stu { get { return m_iStu; } }
    /// <summary>
    /// Kind of the last packet OnCommand accepted. Each packet type is accepted only after its
    /// expected predecessor.
    /// </summary>
    private RecvCmd m_rcBefRecvStu = RecvCmd.NONE;
    /// <summary>
    /// Cleared on each accepted GAME_BETTING and set by BET_ACK. A GAME_DRAWING that follows
    /// STOP_BETTING is accepted only when this is set.
    /// </summary>
    private bool m_bRecvBetAck = false;
    /// <summary>
    /// Keeps the state-error dialog to a single showing, while every bad packet is still logged to
    /// the server.
    /// </summary>
    private bool m_bStateErr = false;
    /// <summary>
    /// Set by onJoinRoom once BRILALIN_Join_Recv reports the room join. Polled together with
    /// GameData.m_bJoinLobbyComplete in state 0.
    /// </summary>
    private bool m_bJoinRoom = false;
    #region Unity
    private void Awake()
    {
        m_Instance = this;

        if (m_stateWait == null) { Debug.LogError("請將MSP_StateWait拖進來"); }
        if (m_stateBetting == null) { Debug.LogError("請將MSP_StateBetting拖進來"); }
        if (m_statePlay == null) { Debug.LogError("請將MSP_StatePlay拖進來"); }
        if (m_stateResult == null) { Debug.LogError("請將MSP_StateResult拖進來"); }
    }
    // Use this for initialization
    private void Start()
    {
        GlobalResource = BRILALIN_GlobalResource.Instance;
        GameData = BRILALIN_GameData.Instance;

        _setCbFunc();

        // In local mode, commands come through iG_cmdSender, and the local server is joined after
        // a one-second delay.
        if (iG_cmdSender.Instance.isLocalMode)
        {
            iG_cmdSender.Instance.setRecvFunc(OnCommand);
            m_bJoinRoom = false;

            StartCoroutine(_delayToJoinLocal());
        }
        else
        {
            iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();

            // Registration happens only when the lobby is not already joined. Otherwise only
            // OnCommand is rebound on the existing client.
            if (!GameData.m_bJoinLobbyComplete)
            {
                ClientNetwork.Instance.RegistGameClient(BRILALIN.BRILALIN_Client.Instance, 3810, "IG_MonkeyStoryPlus");
                GameData.m_bJoinLobbyComplete = false;
                m_bJoinRoom = false;
            }

            BRILALIN.BRILALIN_Client.Instance.dgOnCommand = OnCommand;
        }

        GlobalResource.TopBar.SetAllBtnsDisable(true);
        GlobalResource.TopBar.SetHomeBtnClickedCB(onBtnHomeClick);
        GlobalResource.TopBar.SetInfoBtnClickedCB(onInfoClick);

        GlobalResource.TimeOutChk.init(150f, _OnServerTimeout);

        BRILALIN.BRILALIN_Client.Instance.m_dgExitThemeCB = OnExitThemeCB;

        // Update starts polling only here, after the callbacks and the top bar are set up.
        m_iStu = 0;
    }
    // Update is called once per frame
    private void Update()
    {
        switch (m_iStu)
        {
            case 0: _waitJoinRoom(); break;
            case 1:
                if (m_stateWait.m_sStu == BRILALIN_StateWait.State.NEXT_STATE)
                {
                    m_stateWait.enabled = false;
                    m_stateBetting.enabled = true;
                    m_iStu = 2;
                }
                break;
            case 2:
                if (m_stateBetting.m_sStu == BRILALIN_StateBetting.State.NEXT_STATE)
                {
                    m_stateBetting.enabled = false;
                    m_statePlay.enabled = true;
                    m_iStu = 3;
                }
                break;
            case 3:
                if (m_statePlay.m_sStu == BRILALIN_StatePlay.State.NEXT_STATE)
                {
                    m_statePlay.enabled = false;
                    m_stateResult.enabled = true;
                    m_iStu = 4;
                }
                break;
            // The result state can lead back to wait or straight to betting. Both checks read the
            // same m_sStu, so at most one of them fires in a frame.
            case 4:
                if (m_stateResult.m_sStu == BRILALIN_StateResult.State.NEXT_STATE_WAIT)
                {
                    m_stateResult.enabled = false;
                    m_stateWait.enabled = true;
                    m_iStu = 1;
                }
                if (m_stateResult.m_sStu == BRILALIN_StateResult.State.NEXT_STATE_BETTING)
                {
                    m_stateResult.enabled = false;
                    m_stateBetting.enabled = true;
                    m_iStu = 2;
                }
                break;
            default: break;
        }
    }
    private void OnEnable()
    {
        // These are assigned with "=", which replaces any handler the client already held.
        // OnDisable removes them again with "-=".
        BRILALIN.BRILALIN_Client.Instance.dgOnMoneyAdded = onMoneyAdded;
        BRILALIN.BRILALIN_Client.Instance.dgOnLiveMoneyAdded = onLiveMoneyAdded;
        BRILALIN.BRILALIN_Client.Instance.dgOnReconnectNotify = onReconnectNotify;
    }
    private void OnDisable()
    {
        BRILALIN.BRILALIN_Client.Instance.dgOnMoneyAdded -= onMoneyAdded;
        BRILALIN.BRILALIN_Client.Instance.dgOnLiveMoneyAdded -= onLiveMoneyAdded;
        BRILALIN.BRILALIN_Client.Instance.dgOnReconnectNotify -= onReconnectNotify;

        // Sound and music are stopped only when a sound manager exists.
        if (GlobalResource.SndMgr != null)
        {
            GlobalResource.SndMgr.StopSound();
            GlobalResource.SndMgr.StopMusic();
            DebugConsole.LogWarning("(OnDisable) stopSound&Music");
        }
    }
    #endregion
    /// <summary>
    /// 延遲開始
    /// </summary>
    /// <returns>IEnumerator</returns>
    private IEnumerator _delayToJoinLocal()
    {
        yield return new WaitForSeconds(1.0f);
        BRILALIN_LocalSever.Instance.JoinLocalServer();
    }
    /// <summary>
    /// Level狀態
    /// </summary>
    private void _waitJoinRoom()
    {
        // Both flags are set by callbacks wired in _setCbFunc. Setting m_iStu to 1 right away
        // means this setup block runs only once per join.
        if (GameData.m_bJoinLobbyComplete && m_bJoinRoom)
        {
            m_iStu = 1;

            GlobalResource.BackgroundHnd.play(false);

            GlobalResource.BetPanelMgr.m_txtRoomID.text = GameData.m_iRoomID + string.Empty;
            GlobalResource.BetPanelMgr.m_txtMachineID.text = GameData.m_iMachineID + string.Empty;
            // Plays the last clip in BGM_NORMAL as the normal background music.
            GlobalResource.SndMgr.PlayBGM(GlobalResource.SndMgr.BGM_NORMAL.Count - 1);
            GlobalResource.m_goWaitNextRound.SetActive(true);
            GlobalResource.BetPanelMgr.m_panelBlackScr.gameObject.SetActive(true);
            iG_RatioCtrl.Instance.Ratio = GameData.m_ThemeSetting.m_iMoneyRatio;
            iG23_ThemeInfo info = GameData.m_ThemeSetting;
            // The smaller of the main and baccarat minimum bets picks the bet step. For example, a
            // minimum of 50 fails "< 10" but passes "< 100", giving a step of 10; 5 gives 1 and
            // 200 gives 100.
            int iMinBet = (info.m_iMainMinBet <= info.m_iBaccaratMinBet ? info.m_iMainMinBet : info.m_iBaccaratMinBet);
            GlobalResource.BetPanelMgr.m_betBarMgr.BetUnit = (iMinBet < 10 ? 1 : (iMinBet < 100 ? 10 : 100));

            if (!iG_cmdSender.Instance.isLocalMode)
                GlobalResource.TopBar.SetMoneyNow(BRILALIN.BRILALIN_Client.Instance.m_userClient.money);
            GlobalResource.TopBar.SetAllBtnsDisable(false);

            IG_SlotBar SlotBar = GlobalResource.SlotBar;
            SlotBar.SetBetLevel(new int[1] { 1 });

            bool bisLimit;
            // Local mode has no user client, so a fixed balance of 10000 is shown.
            if(!iG_cmdSender.Instance.isLocalMode)
                SlotBar.SetMoney(BRILALIN.BRILALIN_Client.Instance.m_userClient.money, out bisLimit);
            else
                SlotBar.SetMoney(10000, out bisLimit);

            SlotBar.SetSpinBtnActive(false);
            SlotBar.SetAutoSpinBtnActive(false);
            SlotBar.SetTakeBtnActive(false);
            SlotBar.SetStartBtnActive(false);
            SlotBar.SetPositiveNegativeBtnsDisable(true);

            GlobalResource.BetPanelMgr.m_betBarMgr.totalBet = 0;

            m_stateWait.enabled = true;

            // Reported only after all the table UI above is ready.
            BRILALIN_Client.Instance.SetLoadingBarReady();
        }
    }
    /// <summary>
    /// 當接收封包
    /// </summary>
    /// <param name="command">接收封包包件</param>
    public void OnCommand(Command command)
    {
        // An accepted packet advances m_rcBefRecvStu and is forwarded to BRILALIN_Join_Recv. The
        // expected sequence is JOIN_LOBBY_COMPLETE, JOIN_ROOM_ACK, GAME_BETTING, an optional
        // BET_ACK, GAME_STOP_BETTING, GAME_DRAWING, GAME_RESULTING, and then GAME_BETTING again.
        uint type = command.type;
        switch (type)
        {
            case CommandTypes.CommandTypes_JOIN_LOBBY_COMPLETE:
                if (m_rcBefRecvStu == RecvCmd.NONE)
                {
                    m_rcBefRecvStu = RecvCmd.JOIN_LOBBY_COMPLETE;
                    BRILALIN_Join_Recv.Instance.Recv_JoinLobbyComplete(command);
                }
                break;
            case CommandTypes.CommandTypes_JOIN_ROOM_ACK:
                if (m_rcBefRecvStu == RecvCmd.JOIN_LOBBY_COMPLETE)
                {
                    m_rcBefRecvStu = RecvCmd.JOIN_ROOM;
                    BRILALIN_Join_Recv.Instance.Recv_JoinRoomAck(command);
                }
                break;
            case CommandTypes.CommandTypes_GAME_BETTING:
                // Betting is accepted right after joining the room, after a result while the local
                // state is wait (1), or whenever the local state is result (4), whatever packet
                // came last.
                if (m_rcBefRecvStu == RecvCmd.JOIN_ROOM ||
                    ((m_rcBefRecvStu == RecvCmd.RESULT && m_iStu == 1) || m_iStu == 4))
                {// 接續結算
                    m_rcBefRecvStu = RecvCmd.BETTING;
                    m_bRecvBetAck = false;
                    BRILALIN_Join_Recv.Instance.Recv_GameBetting(command);
                }
                break;
            case CommandTypes.CommandTypes_BET_ACK:
                // BET_ACK leaves m_rcBefRecvStu unchanged, so an acknowledgement that arrives
                // after STOP_BETTING still counts for the following GAME_DRAWING.
                if (m_rcBefRecvStu == RecvCmd.BETTING || m_rcBefRecvStu == RecvCmd.STOP_BETTING)
                {//可能押注時收到下注確認訊息，停止下注後才收到下注確認
                    m_bRecvBetAck = true;
                    BRILALIN_Join_Recv.Instance.Recv_BetAck(command);
                }
                break;
            case CommandTypes.CommandTypes_GAME_STOP_BETTING:
                if (m_rcBefRecvStu == RecvCmd.BETTING)
                {
                    m_rcBefRecvStu = RecvCmd.STOP_BETTING;
                    BRILALIN_Join_Recv.Instance.Recv_StopBetting(command);
                }
                else if (m_rcBefRecvStu != RecvCmd.JOIN_ROOM && m_rcBefRecvStu != RecvCmd.RESULT)
                {
                    _showStateErr(m_rcBefRecvStu, "GAME_STOP_BETTING");
                }   
                break;
            case CommandTypes.CommandTypes_GAME_DRAWING:
                // For example, if STOP_BETTING came without a BET_ACK and
                // GameData.m_bWaitNextRound is false, this packet fails every condition. It then
                // falls to the state-error report unless the last packet was RESULT.
                if ((m_rcBefRecvStu == RecvCmd.STOP_BETTING && m_bRecvBetAck) || GameData.m_bWaitNextRound || m_rcBefRecvStu == RecvCmd.JOIN_ROOM)
                {// 先收到押注確認後再收到開獎
                    m_rcBefRecvStu = RecvCmd.SPIN;
                    BRILALIN_Join_Recv.Instance.Recv_Drawing(command);
                }
                else if (m_rcBefRecvStu != RecvCmd.RESULT)
                {
                    _showStateErr(m_rcBefRecvStu, "GAME_DRAWING");
                }                   
                break;
            case CommandTypes.CommandTypes_GAME_RESULTING:
                // Results are accepted only after a drawing. Results seen right after joining, or
                // repeated ones, are ignored without error.
                if (m_rcBefRecvStu == RecvCmd.SPIN)
                {
                    m_rcBefRecvStu = RecvCmd.RESULT;
                    BRILALIN_Join_Recv.Instance.Recv_Resulting(command);
                }
                else if (m_rcBefRecvStu != RecvCmd.JOIN_ROOM && m_rcBefRecvStu != RecvCmd.RESULT)
                {
                    _showStateErr(m_rcBefRecvStu, "GAME_RESULTING");
                }
                break;
            default: break;
        }
    }
    private void _showStateErr(RecvCmd stateID, string recvType)
    {
        // Every out-of-order packet sends a client log that includes the previous packet kind. The
        // first one also stops the timeout check and shows a critical dialog whose confirm returns
        // the player to game selection.
        string sErr = "*** Recv state err!(" + recvType + "), pre:";
        string sTimeLog = GameData.getTimeLogMsg();
        BRILALIN_Join_Send.Instance.Send_Client_Log(sErr + "(" + stateID + ")" + sTimeLog);

        if (!m_bStateErr)
        {
            m_bStateErr = true;

            GlobalResource.TimeOutChk.Stop();
            TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg(200u) + "(200)", BRILALIN.BRILALIN_Client.Instance.OnReturnSelectGame);
        }
    }
    private void _setCbFunc()
    {
        // Connects the join replies to the flags that _waitJoinRoom polls.
        BRILALIN_Join_Recv.Instance.dgJoinLobbyComplete = onJoinLobbyComplete;
        BRILALIN_Join_Recv.Instance.dgJoinRoomAck = onJoinRoom;
    }
    public void onBtnHomeClick()
    {
        BRILALIN.BRILALIN_Client.Instance.Leave();
        ClientNetwork.Instance.m_bEnableReconnect = true;
    }
    /// <summary>
    /// Setting m_iStu to -1 parks Update, and the packet gating is fully reset, so a new entry has
    /// to start from JOIN_LOBBY_COMPLETE.
    /// </summary>
    private void OnExitThemeCB()
    {
        GameData.m_bJoinLobbyComplete = false;

        m_iStu = -1;
        m_rcBefRecvStu = RecvCmd.NONE;
        m_bRecvBetAck = false;
        m_bStateErr = false;
        m_bJoinRoom = false;
    }
    public void onInfoClick()
    {
        // Toggles the info panel, opening it when hidden and clearing it when shown. The button
        // sound plays either way.
        if (!GlobalResource.InfoHnd.m_goInfo.activeInHierarchy)
        {
            GlobalResource.InfoHnd.show();
        }
        else
        {
            GlobalResource.InfoHnd.clear();
        }
        GlobalResource.SndMgr.Play(GlobalResource.SndMgr.NOR_SE_BTN);
    }
    public void onJoinLobbyComplete()
    {
        GameData.m_bJoinLobbyComplete = true;
    }
    public void onJoinRoom()
    {
        m_bJoinRoom = true;
    }
    private void _OnServerTimeout(float waitTime)
    {
        // The check is stopped before the dialog appears, so the dialog shows once. Confirming
        // runs _CloseGame.
        GlobalResource.TimeOutChk.Stop();

        uint iErr = GameErrorCode.CLIENT_IDLE_TOO_LONG_CLOSED;
        string sErr = GameErrorCode.instance.GetMsg(iErr) + "\n(" + iErr + ") - TimeOut " + waitTime;
        TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, sErr, _CloseGame);
    }
    private void _CloseGame()
    {
        // The home button is re-enabled first, then the same leave path as a home click runs,
        // followed by a return to game selection.
        GlobalResource.TopBar.SetHomeBtnDisable(false);
        onBtnHomeClick();
        BRILALIN.BRILALIN_Client.Instance.OnReturnSelectGame();
    }
    /// <summary>
    /// 當掉線重連
    /// </summary>
    public void onReconnectNotify()
    {
        // Unlike theme exit, this sets m_iStu to 0, so Update goes back to waiting for the joins.
        // It also disables all four state components and leaves m_bRecvBetAck and m_bStateErr
        // unchanged.
        GameData.m_bJoinLobbyComplete = false;
        ClientNetwork.Instance.RegistGameClient(BRILALIN.BRILALIN_Client.Instance, 3810, "IG_MonkeyStoryPlus");
        m_bJoinRoom = false;
        m_rcBefRecvStu = RecvCmd.NONE;
        m_stateWait.enabled = false;
        m_stateBetting.enabled = false;
        m_statePlay.enabled = false;
        m_stateResult.enabled = false;
        m_iStu = 0;
    }
    public void onMoneyAdded(int money,int addMoney)
    {
        // Only the increment addMoney is passed to the top bar, and the same holds for live money
        // below.
        GlobalResource.TopBar.AddMoney(addMoney);
    }
    public void onLiveMoneyAdded(int money, int addMoney)
    {
        GlobalResource.TopBar.AddMoney(addMoney);
    }
}
