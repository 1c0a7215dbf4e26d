/*
 * Singleton bridge between the Bralefen user and game clients and the Pirate game code. OnInit
 * stores the user client and arms OnUpdate to send one FindThemes request. Join then creates a
 * game client with this object as its callback receiver, and OnJoined, OnJoinFailed, OnLeft,
 * OnCommand and the money methods are the callbacks it gets. Commands and money events are
 * forwarded to the public delegates, and the first command after a reset also fires
 * delegateJoinOK. Leave, OnLeft and OnJoinFailed drop both clients and clear the flags, so OnInit
 * must run again before another FindThemes or Join.
 */
using UnityEngine;

namespace Pirate {
    public class Pirate_Client : Bralefen.User.IGameClientCallbacks {
        public delegate void delegateRecvCmd(Bralefen.Common.Command cmd);

        /// <summary>
        /// Created eagerly when the type is first used; Instance always returns this one object, so
        /// all state below is shared by every caller.
        /// </summary>
        private static Pirate_Client m_Instance = new Pirate_Client();
        /// <summary>
        /// Static like the instance; Join sets it and OnInit, OnJoinFailed, OnLeft and Leave set it
        /// back to null, so GetInterface and SendCommand see null outside a join.
        /// </summary>
        private static Bralefen.User.IGameClient m_gameClient = null;
        /// <summary>
        /// Stays false after each reset until OnCommand receives the first command; that change is
        /// what fires delegateJoinOK.
        /// </summary>
        public static bool m_bRecvServerPacket = false;


        public Bralefen.User.IUserClient m_userClient;
        private string   m_sGameName = "IG_Pirate";
        private bool     m_bJoined;
        private bool     m_bJoining;
        private bool     m_bInited;
        private bool     m_bLeaveGameBySelf;
        /// <summary>
        /// Latch so OnUpdate sends FindThemes only once per OnInit; every reset path clears it
        /// again.
        /// </summary>
        private bool     m_bSendFindThemes;

        public delegateRecvCmd dgOnCommand;
        public delegate void delegateDef();
        public delegateDef delegateJoinOK;
        public delegateDef dgOnReconnectNotify;
        public delegate void dgMoneyChange(int money);
        public delegate void dgMoneyAdd(int money, int addMoney);
        public dgMoneyChange dgOnMoneyChange;
        public dgMoneyAdd    dgOnMoneyAdded;
        public dgMoneyAdd    dgOnLiveMoneyAdded;

        public delegate void dgExitThemeCB();
        public dgExitThemeCB m_dgExitThemeCB;

        public static Pirate_Client Instance {
            get {
                return m_Instance;
            }
        }

        public Bralefen.User.IGameClient GetInterface() {
            return m_gameClient;
        }

        /// <summary>
        /// Clears every flag first, so a repeated call starts from a clean state; it is also the
        /// only place m_bLeaveGameBySelf goes back to false.
        /// </summary>
        public void OnInit(Bralefen.User.IUserClient userClient, string sGameName) {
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

        public void OnJoined() {
            m_bJoining = false;
            m_bJoined = true; 
        }

        /// <summary>
        /// Drops the user client and clears m_bInited, so OnUpdate sends no further FindThemes
        /// until OnInit runs again.
        /// </summary>
        public void OnJoinFailed() {
            m_bJoining = false;
            m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            m_bRecvServerPacket = false;
        }

        public void OnLeft() {
            DebugConsole.Log("Pirate_Client.OnLeft()");
            m_bJoined = false;
            // Read here because m_gameClient is nulled a few steps later; without a game client
            // the enum's default value is compared instead.
            var reason = m_gameClient != null ? m_gameClient.leaveReason : default(Bralefen.User.LeaveGameReason);
            
            // The exit callback runs before the rest of the state is reset.
            if(m_dgExitThemeCB != null) {
                m_dgExitThemeCB();
            }

            m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            m_bRecvServerPacket = false;

            // A dialog appears only when the leave was not started by Leave(); a kick by the
            // master gets its own error code, and any other reason is shown as a server shutdown.
            if (!m_bLeaveGameBySelf) {
                if (reason == Bralefen.User.LeaveGameReason.MASTER_KICK) {
                    TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm,
                        lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.DISCONNECTED_MASTER_KICKED)
                            + "\n(" + lannelio.GameErrorCode.DISCONNECTED_MASTER_KICKED.ToString() + ")", OnReturnSelectGame);
                }
                else {
                    
                    // Reconnect is turned off while this dialog is open; confirming it runs
                    // OnReturnSelectGame, which turns reconnect back on.
                    ClientNetwork.Instance.m_bEnableReconnect = false;
                    TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm,
                    lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.LEAVEGAME_GAME_SERVER_SHUTDOWN)
                            + "\n(LEAVEGAME_GAME_SERVER_SHUTDOWN)", OnReturnSelectGame);
                }
            }
        }

        public void OnReturnSelectGame() {
            ClientNetwork.Instance.m_bEnableReconnect = true;
            ClientNetwork.Instance.OnReturnSelectGame();
        }

        public void SetLoadingBarReady() {
            LoadingBar.SetGameReady();
        }

        /// <summary>
        /// The first command since the last reset marks the join as usable and fires delegateJoinOK
        /// once; every command, the first included, then goes to dgOnCommand, or an error is logged
        /// when no handler is set.
        /// </summary>
        public void OnCommand(Bralefen.Common.Command command) {
            if (!m_bRecvServerPacket) {
                m_bRecvServerPacket = true;
                if (delegateJoinOK != null) {
                    delegateJoinOK();
                }
            }

            if (dgOnCommand != null) {
                dgOnCommand(command);
            }
            else {
                DebugConsole.LogError("請先設定command接收函式!!");
            }
        }

        /// <summary>
        /// m_bJoining blocks a second Join until OnJoined or OnJoinFailed clears it. m_userClient
        /// must already be set by OnInit, since it creates the game client.
        /// </summary>
        public void Join(string themeName) {
            if (m_bJoining) {
                return;
            }
            Debug.Log("JoinGame: " + themeName);
            m_bJoining = true;
            m_gameClient = m_userClient.CreateGameClient(this);
            // The release version sent with the join is built from constants, not from any
            // setting.
            var releaseVersion = new Bralefen.Types.ReleaseVersion(Bralefen.Types.CountryId.KOREA, Bralefen.Types.ReleaseVersion.PhaseType.RELEASE, 8);
            m_gameClient.Join(themeName, releaseVersion);
        }

        public void Leave() {
            // 如果没有进入游戏，则不会向服务器发送任何消息。
            if (!m_bJoined) {
                return;
            }

            // Set before calling Leave so that OnLeft, if it is invoked afterwards, shows no error
            // dialog.
            m_bLeaveGameBySelf = true;
            m_gameClient.Leave();

            // As in OnLeft, the exit callback runs before the state reset.
            if (m_dgExitThemeCB != null) {
                m_dgExitThemeCB();
            }

            m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;

            m_bJoined = false;
            m_bJoining = false;
            m_bRecvServerPacket = false;
        }

        /// <summary>
        /// Commands are dropped without notice when no game client exists, that is before Join or
        /// after any reset.
        /// </summary>
        public void SendCommand(Bralefen.Common.Command command) {
            if (m_gameClient != null) {
                m_gameClient.SendCommand(command);
            }
        }

        /// <summary>
        /// Does nothing until OnInit sets m_bInited, then sends FindThemes on the first call only.
        /// </summary>
        public void OnUpdate() {
            if (m_bInited && !m_bSendFindThemes) {
                m_bSendFindThemes = true;
                m_userClient.FindThemes(m_sGameName);
            }
        }

        /// <summary>
        /// The money and reconnect callbacks below only forward to their delegates and do nothing
        /// when none is assigned.
        /// </summary>
        public void OnMoneyChanged(int money) {
            if (dgOnMoneyChange != null) {
                dgOnMoneyChange(money);
            }
        }

        public void OnMoneyAdded(int money, int addMoney) {
            if (dgOnMoneyAdded != null) {
                dgOnMoneyAdded(money, addMoney);
            }
        }

        public void OnLiveMoneyAdded(int money, int addMoney) {
            if (dgOnLiveMoneyAdded != null) {
                dgOnLiveMoneyAdded(money, addMoney);
            }
        }

        public string GetGameName() {
            return m_sGameName;
        }

        public void OnReconnectNotify() {
            if (dgOnReconnectNotify != null) {
                dgOnReconnectNotify();
            }
        }
    }
}
