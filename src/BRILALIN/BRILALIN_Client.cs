/*
 * Holds one game-server session for the user client given to OnInit and passes server events on to
 * delegates the game sets. Calls go in order: OnInit, then OnUpdate each frame, which asks once
 * for the game's themes, then Join with a theme name, answered by OnJoined or OnJoinFailed. The
 * first command received fires delegateJoinOK before the command goes to dgOnCommand. Leaving,
 * through Leave or the server's OnLeft, calls the exit callback and clears the clients and flags,
 * so OnInit must run again before another join.
 */
using UnityEngine;
using Bralefen.Common;
using Bralefen.User;
using Bralefen.Types;

namespace BRILALIN
{
	/// <summary>
	/// Single instance linking BRILALIN (MonkeyStoryPlus) to the lobby server: join, leave, commands and balance
	/// changes go through the delegates set by the game.
	/// </summary>
	public class BRILALIN_Client : IGameClientCallbacks
	{
		
		public delegate void delegateDef();
		public delegate void delegateRecvCmd(Command cmd);
		public delegate void dgExitThemeCB();
		public delegate void dgMoneyChange(int money);
		public delegate void dgMoneyAdd(int money, int addMoney);
		
		public IUserClient m_userClient;

		private string m_sGameName = "IG_MonkeyStoryPlus";
		private static BRILALIN_Client m_Instance = new BRILALIN_Client();
		
		private static IGameClient m_gameClient = null;
		private bool m_bJoined = false;
		private bool m_bJoining = false;
		private bool m_bInited = false;
		
		public static bool m_bRecvServerPacket = false;
		
		public static BRILALIN_Client Instance
		{
			get { return m_Instance; }
		}

		public IGameClient GetInterface()
		{
			return m_gameClient;
		}

		public BRILALIN_Client()
		{
			
		}

		/// <summary>
		/// Every flag of an earlier session is cleared before the new user client is stored, so a
		/// call after a leave starts again from the theme search.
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
		
		/// <summary>
		/// Dropping the clients and clearing m_bInited stops OnUpdate from sending a theme search
		/// until OnInit runs again.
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
			DebugConsole.Log("BRILALIN_Client.OnLeft()");
			m_bJoined = false;
			// The reason is read here because m_gameClient is cleared a few lines below, and the
			// message shown depends on it.
			LeaveGameReason reason = m_gameClient != null ? m_gameClient.leaveReason : default(LeaveGameReason);
			
			if (m_dgExitThemeCB != null)
			{
				m_dgExitThemeCB();
			}
			m_bSendFindThemes = false;
			m_bInited = false;
			
			m_userClient = null;
			m_gameClient = null;
			
			m_bRecvServerPacket = false;
			
			// Leave sets this flag, so only a leave started from the server side shows a message;
			// both messages lead back to game selection through OnReturnSelectGame.
			if (!m_bLeaveGameBySelf)
			{
				if (reason == LeaveGameReason.MASTER_KICK)
				{
					TopViewModel.Instance().ShowMessageUI(
						TopViewModel.MessageUI_Priority.Critical,
						TopViewModel.MessageUI_BtnType.OnlyConfirm,
						lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.DISCONNECTED_MASTER_KICKED) + "\n(" +
						lannelio.GameErrorCode.DISCONNECTED_MASTER_KICKED + ")",
						OnReturnSelectGame,
						null
						);
				}
				else
				{
					// Reconnecting stays off while the shutdown message is up; OnReturnSelectGame
					// turns it back on.
					ClientNetwork.Instance.m_bEnableReconnect = false;

					TopViewModel.Instance().ShowMessageUI(
						TopViewModel.MessageUI_Priority.Critical,
						TopViewModel.MessageUI_BtnType.OnlyConfirm,
						lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.LEAVEGAME_GAME_SERVER_SHUTDOWN) + "\n(LEAVEGAME_GAME_SERVER_SHUTDOWN)",
						OnReturnSelectGame,
						null
						);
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
			// The flag is cleared on init, join failure and leave, so delegateJoinOK fires once
			// per session, on its first command.
			if (!m_bRecvServerPacket)
			{
				m_bRecvServerPacket = true;

				if (delegateJoinOK != null)
				{
					delegateJoinOK();
				}
			}

			if (dgOnCommand != null) {
				dgOnCommand (command);
			} else {
				DebugConsole.LogError("請先設定command接收函式!!");
			}
			DebugConsole.Log("GameClient OnCommand : " + command.type, DebugConsole.MessageType.INPUT);
		}
		
		public void Join(string themeName)
		{
			// A second call while a join is pending is ignored; OnJoined or OnJoinFailed clear
			// m_bJoining.
			if (m_bJoining == true)
				return;

			UnityEngine.Debug.Log("JoinGame: " + themeName);
			m_bJoining = true;
			m_gameClient = m_userClient.CreateGameClient(this);
			ReleaseVersion version_temp = new ReleaseVersion(CountryId.Taiwan, ReleaseVersion.PhaseType.Beta, 8);
			m_gameClient.Join(themeName, version_temp);
		}
		
		private bool m_bLeaveGameBySelf = false;
		public void Leave()
		{
			// Only a joined session can leave; the flag is set before the game client's Leave so
			// that a later OnLeft shows no message.
			if (m_bJoined == false)
				return;
			m_bLeaveGameBySelf = true;
			m_gameClient.Leave();
			
			if (m_dgExitThemeCB != null)
			{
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
		
		public void SendCommand(Command command)
		{
			if (m_gameClient != null)
				m_gameClient.SendCommand(command);
		}

		private bool m_bSendFindThemes = false;
		
		public void OnUpdate()
		{
			// m_bSendFindThemes lets the theme search go out once for each OnInit.
			if (m_bInited && !m_bSendFindThemes)
			{
				m_bSendFindThemes = true;
				m_userClient.FindThemes(m_sGameName);
			}
		}

		public dgExitThemeCB m_dgExitThemeCB;
		// 必要實作的callback方法
		public delegateRecvCmd dgOnCommand = null;
		public delegateDef delegateJoinOK = null;
		public delegateDef dgOnReconnectNotify = null;
		public dgMoneyChange dgOnMoneyChange = null;
		public dgMoneyAdd dgOnMoneyAdded = null;
		public dgMoneyAdd dgOnLiveMoneyAdded = null;
		
		public void OnMoneyChanged(int money)
		{
			if (dgOnMoneyChange != null) {
				dgOnMoneyChange (money);
			}
		}
		
		public void OnMoneyAdded(int money, int addMoney)
		{
			if (dgOnMoneyAdded != null) {
				dgOnMoneyAdded (money, addMoney);
			}
		}
		
		public void OnLiveMoneyAdded(int money, int addMoney)
		{
			if (dgOnLiveMoneyAdded != null) {
				dgOnLiveMoneyAdded (money, addMoney);
			}	
		}
		
		public string GetGameName()
		{
			return m_sGameName;
		}
		
		public void OnReconnectNotify()
		{
			if (dgOnReconnectNotify != null) {
				dgOnReconnectNotify ();
			}
		}
	}
}
