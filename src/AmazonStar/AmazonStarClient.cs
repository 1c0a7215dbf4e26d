/*
 * Connects one theme session between the game's user client and its game client. A single shared
 * instance receives the game client's callbacks and passes commands and money changes on to
 * delegates that game code assigns. The expected order is OnInit, then OnUpdate every frame, which
 * sends one FindThemes request for the stored game name, then Join; OnJoined or OnJoinFailed
 * reports the outcome. The first command after a reset also fires delegateJoinOK before it reaches
 * dgOnCommand. Leave, OnLeft and OnJoinFailed each null the user client and the game client and
 * clear the packet flag, so OnInit must run again before another Join.
 */
using UnityEngine;
using Bralefen.User;
using Bralefen.Common;


namespace AmazonStar
{
    public class AmazonStarClient : IGameClientCallbacks
    {
        public delegate void dgExitThemeCB();
        /// <summary>
        /// Invoked from both Leave and OnLeft before the session fields are cleared.
        /// </summary>
        public dgExitThemeCB m_dgExitThemeCB;
        /// <summary>
        /// Default theme name. OnInit overwrites it, and OnUpdate passes it to FindThemes.
        /// </summary>
        string m_sGameName = "IG_AmazonStar";

        /// <summary>
        /// Created when the type loads. Instance always returns this object.
        /// </summary>
        static AmazonStarClient m_Instance = new AmazonStarClient();
        public IUserClient m_userClient;
        private bool m_bJoined = false;
        /// <summary>
        /// Set by Join and cleared by OnJoined, OnJoinFailed or Leave. While it is set, further
        /// Join calls return at once.
        /// </summary>
        private bool m_bJoining = false;
        private bool m_bInited = false;
        /// <summary>
        /// Set only by Leave and reset only by OnInit. When it is false, OnLeft shows an error
        /// dialog.
        /// </summary>
        private bool m_bLeaveGameBySelf = false;
        /// <summary>
        /// Keeps OnUpdate to one FindThemes request per OnInit.
        /// </summary>
        bool m_bSendFindThemes = false;
        public static AmazonStarClient Instance
        {
            get
            {
                return m_Instance;
            }
        }
        
        public delegate void delegateDef();

        public delegateDef delegateJoinOK;
        public delegateDef dgOnReconnectNotify;

        public delegate void delegateRecvCmd(Command cmd);
        public delegateRecvCmd dgOnCommand;

        public delegate void dgMoneyChange(int money);
        public dgMoneyChange dgOnMoneyChange;

        public delegate void dgMoneyAdd(int money, int addMoney);
        public dgMoneyAdd dgOnMoneyAdded;
        public dgMoneyAdd dgOnLiveMoneyAdded;

        /// <summary>
        /// Static, so every reference reaches the same game client. Join creates it, and leaving or
        /// a failed join sets it back to null.
        /// </summary>
        static IGameClient m_gameClient = null;
        /// <summary>
        /// Public static flag recording whether any command has arrived since the last reset.
        /// OnCommand uses its change from false to true to fire delegateJoinOK once.
        /// </summary>
        public static bool m_bRecvServerPacket = false;
        public IGameClient GetInterface()
        {
            return AmazonStarClient.m_gameClient;
        }
        /// <summary>
        /// Clears every flag and reference before storing the new user client and name. m_bInited
        /// is set last, so OnUpdate sees it only once the user client is in place.
        /// </summary>
        public void OnInit(IUserClient userClient, string sGameName)
        {
			m_bSendFindThemes = false;
			//避免進入遊戲途中出現跳掉的error
			m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            this.m_bJoined = false;
            this.m_bJoining = false;
            this.m_bLeaveGameBySelf = false;
            m_bRecvServerPacket = false;
            this.m_userClient = userClient;
            this.m_sGameName = sGameName;


            m_bInited = true;
        }
        public void OnJoined()
        {
            this.m_bJoining = false;
            this.m_bJoined = true;
        }
        public void OnJoinFailed()
        {
            this.m_bJoining = false;
			m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            AmazonStarClient.m_bRecvServerPacket = false;
        }
        public void OnLeft()
        {
            DebugConsole.Log("AnimalBandClient.OnLeft()");
            this.m_bJoined = false;
            // The leave reason is read before m_gameClient is set to null below. With no game
            // client it falls back to the enum's default value.
            LeaveGameReason leavereason = m_gameClient != null ? m_gameClient.leaveReason : default(LeaveGameReason);

            if (m_dgExitThemeCB != null) m_dgExitThemeCB();
			m_bSendFindThemes = false;
			//避免進入遊戲途中出現跳掉的error
			m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
			AmazonStarClient.m_bRecvServerPacket = false;
            // A dialog appears only when the leave did not start from Leave. A master kick shows
            // that error code. Any other reason turns reconnect off and reports a server shutdown.
            // Both dialogs confirm into OnReturnSelectGame.
            if (!m_bLeaveGameBySelf)
            {
                if (leavereason == LeaveGameReason.MASTER_KICK)
                {
                    TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                        TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.DISCONNECTED_MASTER_KICKED) + "\n(" + lannelio.GameErrorCode.DISCONNECTED_MASTER_KICKED.ToString() + ")",
                        this.OnReturnSelectGame);
                }
                else
                {
                    ClientNetwork.Instance.m_bEnableReconnect = false;
                    TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                        TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.LEAVEGAME_GAME_SERVER_SHUTDOWN) + "\n(LEAVEGAME_GAME_SERVER_SHUTDOWN)",
                        this.OnReturnSelectGame);
                }
            }
        }
        /// <summary>
        /// Confirm handler for the OnLeft dialogs. It turns reconnect back on before returning to
        /// game selection.
        /// </summary>
        public void OnReturnSelectGame()
        {
            ClientNetwork.Instance.m_bEnableReconnect = true;
            ClientNetwork.Instance.OnReturnSelectGame();
        }
        public void SetLoadingBarReady()
        {
			LoadingBar.SetGameReady();
        }
        public void OnCommand(Command command)
        {
            // The first command after OnInit, Leave, OnLeft or OnJoinFailed counts as the join
            // being confirmed.
            if (m_bRecvServerPacket == false)
            {
                m_bRecvServerPacket = true;
                if (this.delegateJoinOK != null)
                {
                    this.delegateJoinOK();
                }
            }
            if (this.dgOnCommand != null)
            {
                this.dgOnCommand(command);
            }
            else
                DebugConsole.LogError("請先設定command接收函式!!");
            DebugConsole.Log("GameClient OnCommand : " + command.type, DebugConsole.MessageType.INPUT);
        }

        /// <summary>
        /// Ignored while a join is pending. Otherwise it creates a new game client with this object
        /// as its callback target and joins the theme with a fixed release version. It needs the
        /// user client stored by OnInit.
        /// </summary>
        public void Join(string themeName)
        {
            if (m_bJoining == true)
                return;
            Debug.Log("JoinGame: " + themeName);

            this.m_bJoining = true;

            m_gameClient = this.m_userClient.CreateGameClient(this);
            
            Bralefen.Types.ReleaseVersion releaseVer = new Bralefen.Types.ReleaseVersion(Bralefen.Types.CountryId.DEFAULT, Bralefen.Types.ReleaseVersion.PhaseType.RELEASE, 8);
            m_gameClient.Join(themeName, releaseVer);

        }
        /// <summary>
        /// Does nothing unless OnJoined has run. It marks the leave as self-started, which
        /// suppresses OnLeft's dialog. It then tells the game client to leave, invokes the exit
        /// callback, and clears the same state as OnLeft plus both join flags.
        /// </summary>
        public void Leave()
        {
            if (this.m_bJoined == false)
                return;
            m_bLeaveGameBySelf = true;
            m_gameClient.Leave();
            if (m_dgExitThemeCB != null) m_dgExitThemeCB();
            m_bSendFindThemes = false;
			//避免進入遊戲途中出現跳掉的error
			m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            m_bJoined = false;
            m_bJoining = false;
            m_bRecvServerPacket = false;
        }
        /// <summary>
        /// Commands are dropped without notice when no game client exists.
        /// </summary>
        public void SendCommand(Command command)
        {
            if (m_gameClient != null)
            {
                m_gameClient.SendCommand(command);
            }
        }
        /// <summary>
        /// FindThemes is sent on the first call after OnInit. The flag then stays true until a
        /// leave, a failed join or a new OnInit clears it.
        /// </summary>
        public void OnUpdate()
        {
            if (this.m_bInited == true && m_bSendFindThemes == false)
            {
                m_bSendFindThemes = true;
                this.m_userClient.FindThemes(m_sGameName);
            }
        }
        /// <summary>
        /// This and the two money methods below forward only when their delegate is assigned.
        /// Otherwise the event is dropped.
        /// </summary>
        public void OnMoneyChanged(int money)
        {

            if (this.dgOnMoneyChange != null)
                this.dgOnMoneyChange(money);
        }

        public void OnMoneyAdded(int money, int addMoney)
        {

            if (this.dgOnMoneyAdded != null)
                this.dgOnMoneyAdded(money, addMoney);
        }

        public void OnLiveMoneyAdded(int money, int addMoney)
        {
            if (this.dgOnLiveMoneyAdded != null)
                this.dgOnLiveMoneyAdded(money, addMoney);
        }

        public string GetGameName()
        {
            return this.m_sGameName;
        }

        public void OnReconnectNotify()
        {
            if (dgOnReconnectNotify != null)
            {
                dgOnReconnectNotify();
            }
        }
        
    }
}
