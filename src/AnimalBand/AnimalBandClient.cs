/*
 * Tracks one player's connection to a themed game session as a shared singleton that receives the
 * game client's callbacks. OnInit stores the user client and game name, and the polled OnUpdate
 * then sends one FindThemes request. Join creates a game client and asks it to join a theme, and
 * OnJoined or OnJoinFailed settle that attempt. Incoming commands and money or reconnect notices
 * are passed to optional delegates, and the first command of a session also fires delegateJoinOK.
 * Leave, OnLeft and OnJoinFailed each drop the user and game clients, so OnInit must run again
 * before another session.
 */
using System;

using Bralefen.Common;
using Bralefen.User;
using Bralefen.Types;

using lannelio;
using UnityEngine;
using AnimalBand;


namespace AnimalBand
{
    public class AnimalBandClient : IGameClientCallbacks
	{
		/// <summary>
		/// Created eagerly when the type loads, and every caller reaches this same object through
		/// Instance.
		/// </summary>
		static AnimalBandClient m_Instance = new AnimalBandClient();

        public static AnimalBandClient Instance {
			get{
				return m_Instance;
			}
		}

        /// <summary>
        /// Static, so it is shared across the type. It stays null until Join creates it and goes
        /// back to null in Leave, OnLeft and OnJoinFailed.
        /// </summary>
        static IGameClient m_gameClient = null;

        public IGameClient GetInterface()
        {
            return m_gameClient;
        }

        private string m_sGameName = "IG_AnimalBand";
        public IUserClient m_userClient;

        /// <summary>
        /// m_bJoining blocks a second Join until OnJoined or OnJoinFailed arrives, and
        /// m_bSendFindThemes lets OnUpdate send FindThemes at most once after each OnInit.
        /// </summary>
        bool m_bJoined = false;
        bool m_bJoining = false;
        bool m_bInited = false;
        /// <summary>
        /// Set only by Leave and cleared only by OnInit. OnLeft reads it to decide whether to show
        /// a disconnect message.
        /// </summary>
        bool m_bLeaveGameBySelf = false;
        bool m_bSendFindThemes = false;

        public delegate void dgExitThemeCB();
        public dgExitThemeCB m_dgExitThemeCB = null;

        public void OnInit(IUserClient userClient, string sGameName)
        {
            // Every flag and reference is reset before the new user client is stored, so a
            // repeated OnInit starts clean. m_bInited is set last, and it is what lets OnUpdate
            // send FindThemes.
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

        /// <summary>
        /// Clears the session like Leave does but leaves m_bJoined and m_bLeaveGameBySelf
        /// untouched. OnInit must run again before OnUpdate or Join can use a user client.
        /// </summary>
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
            DebugConsole.Log("AnimalBandClient.OnLeft()");
            m_bJoined = false;

            // The reason has to be read here, before m_gameClient is set to null below. With no
            // client it falls back to the enum's default value.
            LeaveGameReason reason = m_gameClient != null ? m_gameClient.leaveReason : default(LeaveGameReason);

            //要先執行這個，才能保證啟動選擇初始連線界面
            if (m_dgExitThemeCB != null)
                m_dgExitThemeCB();

            m_bSendFindThemes = false;
            m_bInited = false;

            m_userClient = null;
            m_gameClient = null;

            m_bRecvServerPacket = false;

            // When the player left through Leave, no message is shown. Otherwise a master kick
            // shows its error text and code, and any other reason turns reconnecting off and shows
            // the shutdown text.
            if (m_bLeaveGameBySelf == false)
            {
                if (reason == LeaveGameReason.MASTER_KICK)
                {
                    TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                        TopViewModel.MessageUI_BtnType.OnlyConfirm,
                        GameErrorCode.instance.GetMsg(GameErrorCode.DISCONNECTED_MASTER_KICKED) + "\n(" + GameErrorCode.DISCONNECTED_MASTER_KICKED + ")",
                        OnReturnSelectGame);
                }
                else
                {
                    // Reconnecting stays off until the player confirms the message, when
                    // OnReturnSelectGame turns it back on.
                    ClientNetwork.Instance.m_bEnableReconnect = false;

                    TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                        TopViewModel.MessageUI_BtnType.OnlyConfirm,
                        GameErrorCode.instance.GetMsg(GameErrorCode.LEAVEGAME_GAME_SERVER_SHUTDOWN) + "\n(LEAVEGAME_GAME_SERVER_SHUTDOWN)",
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

        public delegate void delegateRecvCmd(Command cmd);
        public delegateRecvCmd dgOnCommand;

        public delegate void delegateDef();
        public delegateDef delegateJoinOK;
        /// <summary>
        /// Static, and reset by OnInit, OnJoinFailed, OnLeft and Leave, so delegateJoinOK fires
        /// once, on the first command of each session.
        /// </summary>
        public static bool m_bRecvServerPacket = false;

        public void OnCommand(Command command)
        {
            if (m_bRecvServerPacket == false)
            {
                m_bRecvServerPacket = true;

                if (delegateJoinOK != null)
                    delegateJoinOK();
            }


            // With no handler set, the command is dropped after an error log. The trace log below
            // runs in both cases.
            if(dgOnCommand != null)
                dgOnCommand(command);
            else
                DebugConsole.LogError("請先設定command接收函式!!");
			
			DebugConsole.Log("GameClient OnCommand : " + command.type, DebugConsole.MessageType.INPUT);
		}

        /// <summary>
        /// 使用join指定的themeName加入主題
        /// </summary>
        /// <param name="themeName"></param>
        public void Join(String themeName)
        {
            // Only m_bJoining is checked, so Join after OnJoined creates a fresh game client.
            if (m_bJoining == true)
                return;

            UnityEngine.Debug.Log("JoinGame: " + themeName);

            m_bJoining = true;
            // m_userClient must already be set by OnInit. Passing this makes the singleton the
            // callback target of the new client.
            m_gameClient = m_userClient.CreateGameClient(this);
			ReleaseVersion releaseVersion = new ReleaseVersion(CountryId.DEFAULT, ReleaseVersion.PhaseType.RELEASE, 8);
            m_gameClient.Join(themeName, releaseVersion);
        }

        /// <summary>
        /// 離開主題
        /// </summary>
        public void Leave()
        {
            if (m_bJoined == false)
                return;

            m_bLeaveGameBySelf = true;
            // The leave request is sent before the exit callback and the reset, while m_gameClient
            // is still set.
            m_gameClient.Leave();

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
			{
				m_gameClient.SendCommand(command);
			}
        }

        public void OnUpdate()
        {
            // Runs on each poll, but after one send the flag keeps FindThemes from repeating until
            // OnInit clears it.
            if(m_bInited == true && m_bSendFindThemes == false)
            {
                m_bSendFindThemes = true;
                m_userClient.FindThemes(m_sGameName);
            }
        }

        public delegate void dgMoneyChange(int money);
        public dgMoneyChange dgOnMoneyChange;

        public delegate void dgMoneyAdd(int money, int addMoney);
        public dgMoneyAdd dgOnMoneyAdded;

        public void OnMoneyChanged(int money)
        {
            if (dgOnMoneyChange != null)
                dgOnMoneyChange(money);
        }

        public void OnMoneyAdded(int money, int addMoney)
        {
            if (dgOnMoneyAdded != null)
                dgOnMoneyAdded(money, addMoney);
        }

        public dgMoneyAdd dgOnLiveMoneyAdded;

        public void OnLiveMoneyAdded(int money, int addMoney)
        {
            if (dgOnLiveMoneyAdded != null)
                dgOnLiveMoneyAdded(money, addMoney);
        }

        public string GetGameName()
        {
            return m_sGameName;
        }

        public delegateDef dgOnReconnectNotify;

        public void OnReconnectNotify()
        {
            if (dgOnReconnectNotify != null)
                dgOnReconnectNotify();
        }
    }
}
