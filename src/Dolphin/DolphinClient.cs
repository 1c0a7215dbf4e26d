/*
 * Connects the Dolphin game to the user client through one shared DolphinClient that receives the
 * game-client callbacks. OnInit stores the user client and game name, the next OnUpdate asks once
 * for the game's themes, and Join creates a game client for a theme and joins it. The first
 * command after OnInit fires delegateJoinOK, and every command is handed to Dolphin_Join_Recv.
 * Leave, OnLeft and OnJoinFailed drop both clients and reset the flags, so OnInit must run again
 * before another session. Money and reconnect notices go to whichever delegates are set.
 */
using UnityEngine;
using Bralefen.User;
using Bralefen.Common;
using Bralefen.Types;

namespace Dolphin
{
	public class DolphinClient : IGameClientCallbacks
	{
		public delegate void delegateDef();
		public delegate void dgExitThemeCB ();
		public delegate void dgMoneyAdd (int money, int addMoney);
		public delegate void dgMoneyChange (int money);

		public IUserClient m_userClient;

		static DolphinClient m_Instance = new DolphinClient ();
		/// <summary>
		/// Static so that sSendCommand can reach it; it is null outside a session, and sends are
		/// then dropped.
		/// </summary>
		static IGameClient m_gameClient = null;
		private bool m_bJoined;
		private bool m_bJoining;
		private bool m_bInited;
		/// <summary>
		/// Set by Leave; when it is true, OnLeft shows no error message.
		/// </summary>
		private bool m_bLeaveGameBySelf;
		/// <summary>
		/// Makes OnUpdate send FindThemes once per OnInit.
		/// </summary>
		private bool m_bSendFindThemes;
		/// <summary>
		/// False until the first command of a session arrives; OnCommand uses it to fire
		/// delegateJoinOK only once.
		/// </summary>
		public static bool m_bRecvServerPacket = false;
		public static bool isBetting = false;
		public static bool isStopBetting = false;
		public static bool isUpdateBetStatus = false;
		public static bool isDrawing = false;
		public static bool isResulting = false;
		public static bool isRollAck = false;
		/// <summary>
		/// OnLeft sets this when the session ends.
		/// </summary>
		public static bool isLeft1 = false;
		public static bool isJoinRoomAck = false;

		// Callback 用
		public delegateDef delegateJoinOK;
		public delegateDef dgOnReconnectNotify;
		public dgMoneyChange dgOnMoneyChange;
		public dgMoneyAdd dgOnMoneyAdded;
		public dgMoneyAdd dgOnLiveMoneyAdded;

		//==========LeaveGame(玩遊戲途中) CallBack
		public dgExitThemeCB m_dgExitThemeCB;

		private string m_sGameName = "IG_Dolphin";

		public DolphinClient ()
		{
		}

		public static DolphinClient Instance {
			get {
				return m_Instance;
			}
		}

		public IGameClient GetInterface ()
		{
			return m_gameClient;
		}

		public void OnInit (IUserClient userClient, string sGameName )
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
			// Set last, so OnUpdate's FindThemes only runs after m_userClient has been stored.
			m_bInited = true;
		}

		//--------------------------------------------------------------------------------------------------------------
		// calls when JoinGame successfully
		public void OnJoined ()
		{
			// Clearing m_bJoining allows a later Join, and m_bJoined lets Leave act.
			m_bJoining = false;
			m_bJoined = true;
		}

		//--------------------------------------------------------------------------------------------------------------
		// calls when JoinGame failed
		public void OnJoinFailed ()
		{
			m_bJoining = false;
			m_bSendFindThemes = false;
			// With m_bInited false, OnUpdate sends no FindThemes until OnInit runs again.
			m_bInited = false;
			m_userClient = null;
			m_gameClient = null;
			m_bRecvServerPacket = false;
		}

		//--------------------------------------------------------------------------------------------------------------
		// calls when LeaveGame
		public void OnLeft ()
		{
			DebugConsole.Log ("DolphinClient.OnLeft()");
			m_bJoined = false;

			// The reason is read before m_gameClient is cleared below; the default is used when
			// there is no client.
			LeaveGameReason leaveGameReason = m_gameClient != null ? m_gameClient.leaveReason : default(LeaveGameReason);

			isLeft1 = true;

			if (m_dgExitThemeCB != null) {
				// The exit callback runs before the session references are dropped.
				m_dgExitThemeCB ();
			}

			m_bSendFindThemes = false;
			m_bInited = false;
			m_userClient = null;
			m_gameClient = null;
			m_bRecvServerPacket = false;

			if (!m_bLeaveGameBySelf) {
				// A master kick shows the kicked error with its code. Any other reason shows the
				// shutdown message and turns reconnect off. Both messages confirm into
				// OnReturnSelectGame.
				if (leaveGameReason == LeaveGameReason.MASTER_KICK) {
					TopViewModel.Instance().ShowMessageUI (TopViewModel.MessageUI_Priority.Critical,
						TopViewModel.MessageUI_BtnType.OnlyConfirm,
						lannelio.GameErrorCode.instance.GetMsg (lannelio.GameErrorCode.DISCONNECTED_MASTER_KICKED) + "\n(" + lannelio.GameErrorCode.DISCONNECTED_MASTER_KICKED.ToString () + ")",
						new TopViewModel.TopMenuEventDelegate (OnReturnSelectGame));
				} else {
					ClientNetwork.Instance.m_bEnableReconnect = false;
					TopViewModel.Instance().ShowMessageUI (TopViewModel.MessageUI_Priority.Critical,
						TopViewModel.MessageUI_BtnType.OnlyConfirm,
						lannelio.GameErrorCode.instance.GetMsg (lannelio.GameErrorCode.LEAVEGAME_GAME_SERVER_SHUTDOWN) + "\n(LEAVEGAME_GAME_SERVER_SHUTDOWN)",
						new TopViewModel.TopMenuEventDelegate (OnReturnSelectGame));
				}
			}
		}

		//--------------------------------------------------------------------------------------------------------------
		public void OnReturnSelectGame ()
		{
			// This turns back on the reconnect that OnLeft's shutdown branch turned off.
			ClientNetwork.Instance.m_bEnableReconnect = true;
			ClientNetwork.Instance.OnReturnSelectGame ();
		}

		//--------------------------------------------------------------------------------------------------------------
		public void SetLoadingBarReady ()
		{
			LoadingBar.SetGameReady ();
		}

		//--------------------------------------------------------------------------------------------------------------
		// Convert NetData to Command
		public void GetNetData (Command command)
		{
		}
		//--------------------------------------------------------------------------------------------------------------
		// calls when received Command
		public void OnCommand (Command command)
		{
			if (!m_bRecvServerPacket) {
				m_bRecvServerPacket = true;
				// Fires once per session, on its first command.
				delegateJoinOK ();
			}

			Dolphin_Join_Recv.Instance.OnCommand (command);

			DebugConsole.Log ("GameClient OnCommand : " + command.type, DebugConsole.MessageType.INPUT);
		}

		//--------------------------------------------------------------------------------------------------------------
		// Join Game
		public void Join (string themeName)
		{
			// A second Join while one is pending is ignored; OnJoined or OnJoinFailed clears the
			// flag.
			if (m_bJoining) {
				return;
			}
			Debug.Log ("JoinGame: " + themeName);
			m_bJoining = true;
			// This passes itself as the callbacks, so OnInit must already have stored
			// m_userClient.
			m_gameClient = m_userClient.CreateGameClient (this);
			ReleaseVersion version = new ReleaseVersion (CountryId.Undefined, ReleaseVersion.PhaseType.RELEASE, 8);
			m_gameClient.Join (themeName, version);
		}

		//--------------------------------------------------------------------------------------------------------------
		// Leave Game
		public void Leave ()
		{
			// Leave does nothing unless OnJoined has run.
			if (!m_bJoined) {
				return;
			}
			// Set before leaving, so OnLeft treats this as the player's own leave and shows no
			// message.
			m_bLeaveGameBySelf = true;
			m_bJoined = false;
			m_gameClient.Leave ();
			if (m_dgExitThemeCB != null) {
				m_dgExitThemeCB ();
			}
			// This resets the session state the same way OnLeft does.
			m_bSendFindThemes = false;
			m_bInited = false;
			m_userClient = null;
			m_gameClient = null;
			m_bRecvServerPacket = false;
		}

		//--------------------------------------------------------------------------------------------------------------
		// send command to server
		public void SendCommand (Command command)
		{
			if (m_gameClient != null) {
				m_gameClient.SendCommand (command);
			}
		}
		//--------------------------------------------------------------------------------------------------------------
		// send command to server
		public static void sSendCommand (Command command)
		{
			// A static form for callers without the instance; it uses the same shared game client.
			if (m_gameClient != null) {
				m_gameClient.SendCommand (command);
			}
		}
		//--------------------------------------------------------------------------------------------------------------
		public void OnUpdate ()
		{
			// Repeated OnUpdate calls send nothing more until OnInit clears m_bSendFindThemes.
			if (m_bInited && !m_bSendFindThemes) {
				m_bSendFindThemes = true;
				m_userClient.FindThemes (m_sGameName);
			}
		}
		//--------------------------------------------------------------------------------------------------------------
		public void OnMoneyChanged (int money)
		{
			// The change is dropped when no listener is set; the two money-add handlers below
			// follow the same rule.
			if(dgOnMoneyChange != null){
				dgOnMoneyChange(money);
			}
		}

		public void OnMoneyAdded (int money, int addMoney)
		{
			if(dgOnMoneyAdded != null){
				dgOnMoneyAdded(money, addMoney);
			}
		}

		public void OnLiveMoneyAdded (int money, int addMoney)
		{
			if(dgOnLiveMoneyAdded != null){
				dgOnLiveMoneyAdded(money, addMoney);
			}
		}

		public string GetGameName ()
		{
			return m_sGameName;
		}

		public void OnReconnectNotify ()
		{
			// The reconnect notice reaches the game only through this delegate.
			if (dgOnReconnectNotify != null) {
				dgOnReconnectNotify();
			}
		}
	}
}
