/*
 * Connects the game server to the rest of the game through one shared instance. OnInit stores the
 * user client and resets the flags, OnUpdate then asks once for themes, Join creates the game
 * client and joins a theme, and OnCommand passes each server packet to Aladdin_Join_Recv. OnLeft,
 * OnJoinFailed and Leave each clear the user client, the game client and the init flags, so OnInit
 * must run again before the next Join. Money and reconnect callbacks are passed on to optional
 * delegates.
 */
using UnityEngine;

namespace Aladdin
{
	using Bralefen.Common;
	using Bralefen.User;
	using Bralefen.Types;

    public class Aladdin_Client : IGameClientCallbacks
    {
        private static Aladdin_Client m_Instance = new Aladdin_Client();
        /// <summary>
        /// Static so that the static sSendCommand can reach it. Both send paths drop the command
        /// while it is null, which is the case before Join and after any leave.
        /// </summary>
        private static IGameClient m_gameClient = null;
        /// <summary>
        /// Set by the first packet after each reset, so OnCommand fires delegateJoinOK once per
        /// join.
        /// </summary>
        public static bool m_bRecvServerPacket = false;

        public static bool isBetting = false;
        public static bool isStopBetting = false;
        public static bool isUpdateBetStatus = false;
        public static bool isDrawing = false;
        public static bool isResulting = false;
        public static bool isRollAck = false;
        public static bool isLeft1 = false;
        public static bool isJoinRoomAck = false;

        public static Aladdin_Client Instance
        {
            get
            {
                return m_Instance;
            }
        }
        public IUserClient m_userClient;
        /// <summary>
        /// Set by Leave and cleared only in OnInit. While it is true, OnLeft shows no message.
        /// </summary>
        private bool m_bJoined;
        private bool m_bJoining;
        private bool m_bInited;
        private bool m_bLeaveGameBySelf;
        /// <summary>
        /// Keeps OnUpdate from sending FindThemes more than once per OnInit.
        /// </summary>
        private bool m_bSendFindThemes;
        private string m_sGameName = "IG_Aladdin";
        public delegate void delegateDef();
        public delegateDef delegateJoinOK;
        public delegateDef dgOnReconnectNotify;
        public delegate void dgMoneyChange(int money);    //金錢改變代理
        public delegate void dgMoneyAdd(int money, int addMoney);   //金錢增減代理
        public dgMoneyChange dgOnMoneyChange;
        public dgMoneyAdd dgOnMoneyAdded;
        public dgMoneyAdd dgOnLiveMoneyAdded;
        public delegate void dgExitThemeCB();
        public dgExitThemeCB m_dgExitThemeCB = null;
        public IGameClient GetInterface() { return m_gameClient; }

        // Interface functions
        public void OnInit(IUserClient userClient, string sGameName)
        {
            // Clears all session state first. m_bInited turns true only at the end, which lets
            // OnUpdate send FindThemes on its next call.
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
            // Unlike OnLeft, this neither calls the exit callback nor shows a message. Clearing
            // m_bInited stops OnUpdate from sending FindThemes again until OnInit runs.
            m_bJoining = false;
            m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            m_bRecvServerPacket = false;
        }
        public void OnLeft()
        {
            DebugConsole.Log("Aladdin_Client.OnLeft()");

            m_bJoined = false;
            // The leave reason must be read here because m_gameClient is set to null below. With
            // no game client, the enum's default value is used.
            Bralefen.User.LeaveGameReason leaveGameReason = m_gameClient != null ? m_gameClient.leaveReason : default(Bralefen.User.LeaveGameReason);
            isLeft1 = true;
            if (m_dgExitThemeCB != null)
            {
                m_dgExitThemeCB();
            }
            m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            m_bRecvServerPacket = false;
            // A leave started by Leave shows nothing. Otherwise a master kick gets its own
            // message, while any other reason turns off reconnect and reports a server shutdown.
            // Both dialogs return through OnReturnSelectGame.
            if (!m_bLeaveGameBySelf)
            {
                if (leaveGameReason == LeaveGameReason.MASTER_KICK)
                {
                    TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.DISCONNECTED_MASTER_KICKED) + "\n(" + lannelio.GameErrorCode.DISCONNECTED_MASTER_KICKED.ToString() + ")", OnReturnSelectGame);
                }
                else
                {
                    ClientNetwork.Instance.m_bEnableReconnect = false;
                    TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.LEAVEGAME_GAME_SERVER_SHUTDOWN) + "\n(LEAVEGAME_GAME_SERVER_SHUTDOWN)", OnReturnSelectGame);
                }
            }
        }

        public void OnReturnSelectGame()
        {
            // Turns reconnect back on, undoing the switch OnLeft made for the shutdown case,
            // before handing over to the network layer.
            ClientNetwork.Instance.m_bEnableReconnect = true;
            ClientNetwork.Instance.OnReturnSelectGame();
        }

        public void SetLoadingBarReady()
        {
            LoadingBar.SetGameReady();
        }

        public void GetNetData(Command command)
        {
        }

        public void OnCommand(Command command)
        {
            // delegateJoinOK is called without a null check, so it must be assigned before the
            // first packet arrives.
            if (!m_bRecvServerPacket)
            {
                m_bRecvServerPacket = true;

                delegateJoinOK();
            }

            Aladdin_Join_Recv.Instance.OnCommand(command);

            DebugConsole.Log("GameClient OnCommand : " + command.type, DebugConsole.MessageType.INPUT);
        }

        // Public functions
        public void Join(string themeName)
        {
            // Only m_bJoining guards this call. m_userClient must already be set by OnInit,
            // because Leave, OnLeft and OnJoinFailed all set it to null.
            if (m_bJoining)
            {
                return;
            }
            Debug.Log("JoinGame: " + themeName);
            m_bJoining = true;
            m_gameClient = m_userClient.CreateGameClient(this);
            ReleaseVersion version = new ReleaseVersion(CountryId.CHINA_ITALIAN, ReleaseVersion.PhaseType.RELEASE, 8);
            m_gameClient.Join(themeName, version);
        }

        public void Leave()
        {
            if (!m_bJoined)
            {
                return;
            }
            // Marked before the game client leaves, so an OnLeft that arrives afterwards skips the
            // disconnect dialog.
            m_bLeaveGameBySelf = true;
            m_bJoined = false;
            m_gameClient.Leave();
            if (m_dgExitThemeCB != null)
            {
                m_dgExitThemeCB();
            }
            m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            m_bRecvServerPacket = false;
        }

        public void SendCommand(Command command)
        {
            if (m_gameClient != null)
            {
                m_gameClient.SendCommand(command);
            }
        }

        /// <summary>
        /// Static twin of SendCommand for callers without the instance. Both use the same static
        /// game client.
        /// </summary>
        public static void sSendCommand(Command command)
        {
            if (m_gameClient != null)
            {
                m_gameClient.SendCommand(command);
            }
        }

        public void OnUpdate()
        {
            // The flag is set before FindThemes is sent and is cleared only by the reset paths, so
            // the request goes out once per OnInit.
            if (m_bInited && !m_bSendFindThemes)
            {
                m_bSendFindThemes = true;

                m_userClient.FindThemes(m_sGameName);
            }
        }
        public void OnMoneyChanged(int money)
        {
            if (dgOnMoneyChange != null)
            {
                dgOnMoneyChange(money);
            }
        }
        public void OnMoneyAdded(int money, int addMoney)
        {
            if (dgOnMoneyAdded != null)
            {
                dgOnMoneyAdded(money, addMoney);
            }
        }
        public void OnLiveMoneyAdded(int money, int addMoney)
        {
            if (dgOnLiveMoneyAdded != null)
            {
                dgOnLiveMoneyAdded(money, addMoney);
            }
        }

        public string GetGameName()
        {
            return m_sGameName;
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
