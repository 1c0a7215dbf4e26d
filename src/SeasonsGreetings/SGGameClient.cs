/*
 * Callback object for the platform's game-client interface: it holds the user client, joins and
 * leaves a game theme, and forwards commands both ways. OnInit stores the user client, after which
 * OnUpdate asks once for the theme list. Join creates the game client, and every incoming command
 * goes to SGCmdSender, with the first one also firing delegateJoinOK. Leave, OnLeft and
 * OnJoinFailed each reset the shared flags so a later OnInit starts clean. Money changes are
 * passed on to whichever delegates are set.
 */
using Bralefen.User;
using Bralefen.Common;
using Bralefen.Types;
using lannelio;

namespace SeasonsGreetings
{
	internal class SGGameClient : IGameClientCallbacks
	{
		public delegate void delegateDef();
		public delegate void dgMoneyChange(int money);
		public delegate void dgMoneyAdd(int money, int addMoney);
		public delegate void dgExitThemeCB();

		private string m_sGameName = "IG_SeasonsGreetings";
		/// <summary>
		/// Created eagerly, and m_gameClient below is static too, so all callers share one client.
		/// </summary>
		private static SGGameClient m_Instance = new SGGameClient();
		public IUserClient m_userClient = null;

		private static IGameClient m_gameClient = null;
		private bool m_bJoined = false;
		private bool m_bJoining = false;
		private bool m_bInited = false;
		private bool m_bLeaveGameBySelf = false;
		private bool m_bSendFindThemes = false;
		public static bool m_bRecvServerPacket = false;
		public static bool isBetting = false;
		public static bool isStopBetting = false;
		public static bool isUpdateBetStatus = false;
		public static bool isDrawing = false;
		public static bool isResulting= false;
		public static bool isRollAck = false;
		public static bool isLeft1 = false;
		public static bool isJoinRoomAck = false;

		public delegateDef		delegateJoinOK;
		public dgMoneyChange	dgOnMoneyChange;
		public dgMoneyAdd		dgOnMoneyAdded;
		public dgMoneyAdd		dgOnLiveMoneyAdded;
		public dgExitThemeCB	m_dgExitThemeCB;

		public static SGGameClient Instance
		{
			get { return m_Instance; }
		}

		public SGGameClient()
		{
		}

		public IGameClient GetInterface()
		{
			return m_gameClient;
		}

		/// <summary>
		/// Also resets m_bLeaveGameBySelf and m_bRecvServerPacket, so the next leave message and
		/// the next join notice work again.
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
			SGGameLog.Log("joined game success!");
		}

		public void OnJoinFailed()
		{
			m_bJoining = false;
			m_bSendFindThemes = false;
			m_bInited = false;
			m_userClient = null;
			m_gameClient = null;
			m_bRecvServerPacket = false;
			SGGameLog.Warning("joined game false!");
		}

		public void OnLeft()
		{
			SGGameLog.Log("GameClient call OnLeft");
			m_bJoined = false;
			// The leave reason is read before m_gameClient is cleared below; with no game client,
			// the default reason is used.
			LeaveGameReason reason = m_gameClient != null ? m_gameClient.leaveReason : default(LeaveGameReason);
            isLeft1 = true;
			if (m_dgExitThemeCB != null) 
				m_dgExitThemeCB ();
			m_bSendFindThemes = false;
			m_bInited = false;
			m_userClient = null;
			m_gameClient = null;
			m_bRecvServerPacket = false;

			// A leave started by Leave() shows no message. Otherwise a master kick gets its own
			// message, and any other reason first disables reconnecting, which OnReturnSelectGame
			// turns back on when the player confirms.
			if (!m_bLeaveGameBySelf) {
				if (reason == LeaveGameReason.MASTER_KICK) {
					TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg(GameErrorCode.DISCONNECTED_MASTER_KICKED) + "\n(" + GameErrorCode.DISCONNECTED_MASTER_KICKED.ToString() + ")", OnReturnSelectGame);
				} else {
					ClientNetwork.Instance.m_bEnableReconnect = false;
					TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg(GameErrorCode.LEAVEGAME_GAME_SERVER_SHUTDOWN) + "\n(LEAVEGAME_GAME_SERVER_SHUTDOWN)", OnReturnSelectGame);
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

		public void GetNetData(Command command)
		{
		}

		public void Join(string themeName)
		{
			// A second Join while one is pending is ignored; OnJoined and OnJoinFailed clear the
			// flag.
			if (m_bJoining)
				return;

			SGGameLog.Log("JoinGame: " + themeName);
			m_bJoining = true;
			m_gameClient = m_userClient.CreateGameClient(this);

			ReleaseVersion version = new ReleaseVersion((CountryId)Bralefen.User.Country.TAIWAN, ReleaseVersion.PhaseType.RELEASE, 8);
			m_gameClient.Join(themeName, version);
		}

		public void Leave()
		{
			if (!m_bJoined)
				return;

			// Set before the game client leaves, so an OnLeft for this leave skips the disconnect
			// message.
			m_bLeaveGameBySelf = true;
			// A local join (SGCmdSender.JoinLocalServer) has no game client to leave.
			if (m_gameClient != null)
				m_gameClient.Leave();
			if (m_dgExitThemeCB != null) 
				m_dgExitThemeCB ();
			SGGameLog.Log("GameClient Leave");
			m_bSendFindThemes = false;
			m_bInited = false;
			m_userClient = null;
			m_gameClient = null;
			m_bRecvServerPacket = false;
		}

		public void SendCommand(Command command)
		{
			// Commands are dropped while no game client exists, as after a local join or a leave.
			if (m_gameClient != null)
				m_gameClient.SendCommand(command);
		}

		public void OnUpdate()
		{
			// FindThemes is sent once per OnInit; the flag is reset only by OnInit and by the
			// leave and failure paths.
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

		public void OnMoneyAdded (int money, int addMoney)
		{
			if (dgOnMoneyAdded != null)
				dgOnMoneyAdded (money, addMoney);
		}

		public void OnLiveMoneyAdded (int money, int addMoney)
		{
			if (dgOnLiveMoneyAdded != null)
				dgOnLiveMoneyAdded (money, addMoney);
		}

		public string GetGameName()
		{
			return m_sGameName;
		}

		public void OnReconnectNotify()
		{
		}

		public void OnCommand(Command command)
		{
			// m_bRecvServerPacket makes delegateJoinOK fire only for the first command after each
			// init.
			if (!m_bRecvServerPacket) {
				m_bRecvServerPacket = true;
				if (delegateJoinOK!=null)
					delegateJoinOK ();
			}

			SGCmdSender.instance.OnRecvNetCommand(command);
		}
	}
}
