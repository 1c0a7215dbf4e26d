/*
 * Acts as the game-side callback target for the platform client and drives a theme session through
 * init, theme lookup, join, play and leave. OnInit stores the user client, OnUpdate then requests
 * the theme lookup once, and Join creates the game client. The first incoming command marks the
 * join as usable, and every command is then forwarded to Africa_Join_Recv. Leave, OnLeft and
 * OnJoinFailed each clear the session fields, so OnInit must run again before the next Join. Money
 * and reconnect events are only passed on to the public delegates, which are null unless other
 * code assigns them.
 */
using Bralefen.Common;
using Bralefen.User;
using Bralefen.Types;
using AfricanWildlife;

namespace AfricanWildlife
{
    public class Africa_Client : IGameClientCallbacks
    {
        public delegate void delegateDef();
        public delegate void dgMoneyChange(int money);
        public delegate void dgMoneyAdd ( int money, int addMoney );
        public delegate void dgExitThemeCB();
        public IUserClient m_userClient = null;

        private static Africa_Client	m_Instance = new Africa_Client();
        /// <summary>
        /// Null outside a session: OnInit, OnJoinFailed, OnLeft and Leave clear it, and only Join
        /// sets it.
        /// </summary>
        private static IGameClient      m_gameClient = null;
        private string 					m_sGameName = "IG_AfricanWildlife";
        private bool 					m_bJoined = false;
        private bool 					m_bJoining = false;
        private bool 					m_bInited = false;
        /// <summary>
        /// Set only by Leave and cleared only by OnInit. OnLeft uses it to skip the error dialog
        /// when the leave was requested locally.
        /// </summary>
        private bool 					m_bLeaveGameBySelf = false;
        private bool					m_bSendFindThemes = false;

        /// <summary>
        /// Static flag that lets OnCommand recognise the first packet of a session. Every reset
        /// path sets it back to false.
        /// </summary>
        public static bool              m_bRecvServerPacket = false;

        public delegateDef              delegateJoinOK;
        public delegateDef              dgOnReconnectNotify;
        public dgMoneyChange            dgOnMoneyChange;
        public dgMoneyAdd               dgOnMoneyAdded;
        public dgMoneyAdd               dgOnLiveMoneyAdded;
        public dgExitThemeCB            m_dgExitThemeCB;

        public static Africa_Client Instance
        {
            get { return m_Instance; }
        }

        public IGameClient GetInterface()
        { 
            return m_gameClient; 
        }

        /// <summary>
        /// Clears every session flag before storing the new client and name, so a repeated call
        /// restarts the session and lets OnUpdate send FindThemes again.
        /// </summary>
        public void OnInit(IUserClient userClient, string sGameName)
        {
            m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            m_bJoined = false;
            m_bJoining = false;
            m_bLeaveGameBySelf = false;
            m_bRecvServerPacket = false;

            m_userClient = userClient;
            m_sGameName = sGameName;
            m_bInited = true;
            
        }

        public void OnJoined()
        {
            m_bJoining = false;
            m_bJoined = true;
        }

        public void OnJoinFailed()
        {
            m_bJoining = false;
            m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            m_bRecvServerPacket = false;
        }

        public void OnLeft()
        {
            DebugConsole.Log("Africa_Client.OnLeft()");
            m_bJoined = false;
            // The reason is read before m_gameClient is cleared below. Without a game client it
            // falls back to the enum's default value.
            LeaveGameReason reason = m_gameClient != null ? m_gameClient.leaveReason : default(LeaveGameReason);

            if (m_dgExitThemeCB != null)
                m_dgExitThemeCB();

            m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            m_bRecvServerPacket = false;

            // A leave that Leave did not request shows a blocking dialog whose confirm button runs
            // OnReturnSelectGame. A master kick shows its own error code, and every other reason
            // is reported as a server shutdown.
            if (!m_bLeaveGameBySelf)
            {
                if (reason == LeaveGameReason.MASTER_KICK)
                {
                    TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                                                          TopViewModel.MessageUI_BtnType.OnlyConfirm,
                                                          lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.DISCONNECTED_MASTER_KICKED) + "\n(" + lannelio.GameErrorCode.DISCONNECTED_MASTER_KICKED.ToString() + ")",
                                                          OnReturnSelectGame);
                }
                else
                {
                    // Reconnect is switched off while the shutdown dialog is up and switched back
                    // on in OnReturnSelectGame.
                    ClientNetwork.Instance.m_bEnableReconnect = false;
                    TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                                                          TopViewModel.MessageUI_BtnType.OnlyConfirm,
                                                          lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.LEAVEGAME_GAME_SERVER_SHUTDOWN) + "\n(" + "LEAVEGAME_GAME_SERVER_SHUTDOWN" + ")",
                                                          OnReturnSelectGame);
                }
            }
        }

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
            // Only the first command after init fires delegateJoinOK; later commands go straight
            // to dispatch.
            if (m_bRecvServerPacket == false)
            {
                m_bRecvServerPacket = true;
                if (delegateJoinOK != null)
                    delegateJoinOK();
            }

            Africa_Join_Recv.Instance.OnCommand(command);
            DebugConsole.Log("GameClient OnCommand : " + command.type, DebugConsole.MessageType.INPUT);
        }

        public void Join(string themeName)
        {
            // A second Join while one is pending is ignored. m_userClient must already be set by
            // OnInit, or the call below throws a NullReferenceException.
            if (m_bJoining)
                return;
            UnityEngine.Debug.Log("JoinGame: " + themeName);
            m_bJoining = true;
            m_gameClient = this.m_userClient.CreateGameClient(this);
            ReleaseVersion version = new ReleaseVersion(CountryId.INTERNATIONAL, ReleaseVersion.PhaseType.FINAL, 8u);
            m_gameClient.Join(themeName, version);
        }

        public void Leave()
        {
            // Does nothing unless OnJoined has run for this session.
            if (!m_bJoined)
                return;

            m_bLeaveGameBySelf = true;

            m_gameClient.Leave();

            // The session state is cleared right after the leave request is sent, without waiting
            // for OnLeft.
            if (m_dgExitThemeCB != null)
                m_dgExitThemeCB();

            m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            m_bJoined = false;
            m_bJoining = false;
            m_bRecvServerPacket = false;
        }

        public void SendCommand(Command command)
        {
            if (m_gameClient != null)
                m_gameClient.SendCommand(command);

        }

        public void OnUpdate()
        {
            // Sends FindThemes once per OnInit. OnJoinFailed, OnLeft and Leave clear m_bInited, so
            // no further lookup is sent until OnInit runs again.
            if (m_bInited && !m_bSendFindThemes)
            {
                m_bSendFindThemes = true;
                m_userClient.FindThemes(m_sGameName);
            }
        }

        public void OnMoneyChanged(int money)
        {
            if (dgOnMoneyChange != null)
                dgOnMoneyChange(money); 
        }

        public void OnMoneyAdded(int money, int addMoney)
        {
            if( dgOnMoneyAdded != null )
                dgOnMoneyAdded( money, addMoney );
        }

        public void OnLiveMoneyAdded(int money, int addMoney)
        {
            if (dgOnLiveMoneyAdded != null)
                dgOnLiveMoneyAdded(money, addMoney);
        }

        public string GetGameName() 
        {
            return m_sGameName;
        }    

        public void OnReconnectNotify()
        {
            if (dgOnReconnectNotify != null)
                dgOnReconnectNotify();
        }
    }
}
