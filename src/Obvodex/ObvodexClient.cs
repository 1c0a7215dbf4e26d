/*
 * Connects the Obvodex game to the platform's game-client layer through a single shared instance.
 * OnInit stores the user client, and the next OnUpdate call sends FindThemes once; Join then
 * creates the game client and joins the chosen theme. The first server command raises
 * delegateJoinOK, and every command is handed to Obvodex_Join_Recv for decoding. Leave, OnLeft and
 * OnJoinFailed clear the session fields, so OnInit must run again before the next theme search.
 * Money and reconnect callbacks are passed on to whichever delegates the UI has assigned.
 */
using UnityEngine;
using Bralefen.User;
using Bralefen.Common;

namespace Obvodex
{
	public class ObvodexClient : IGameClientCallbacks
	{
        private static ObvodexClient m_Instance = new ObvodexClient();
		/// <summary>
		/// Static so that sSendCommand can reach the game client without an instance. It is null
		/// before Join and after any teardown, and both send methods then drop the command.
		/// </summary>
		private static IGameClient m_gameClient = null;
		/// <summary>
		/// Set by the first OnCommand after each reset. Until then, delegateJoinOK has not been
		/// raised for the current session.
		/// </summary>
		public static bool m_bRecvServerPacket = false;
		
		public static ObvodexClient Instance
        {
            get
            {
                return m_Instance;
            }
	    }

		public static bool isBetting = false;
		public static bool isStopBetting = false;
		public static bool isUpdateBetStatus = false;
		public static bool isDrawing = false;
		public static bool isResulting = false;
		public static bool isRollAck = false;
		public static bool isLeft1 = false;
		public static bool isJoinRoomAck = false;

		private string m_sGameName = "IG_Obvodex";
		public IUserClient m_userClient;
		private bool m_bJoined;
		private bool m_bJoining;
		private bool m_bInited;
		/// <summary>
		/// Set only by Leave and cleared only by OnInit. A player-initiated leave therefore
		/// suppresses the dialog in OnLeft until the client is initialised again.
		/// </summary>
		private bool m_bLeaveGameBySelf;
		/// <summary>
		/// Guards OnUpdate so that FindThemes goes out once per OnInit. Every teardown path clears
		/// it together with m_bInited.
		/// </summary>
		private bool m_bSendFindThemes;

		public IGameClient	GetInterface() { return m_gameClient; }

		public delegate void delegateDef();
		public ObvodexClient.delegateDef delegateJoinOK;
		public delegate void dgMoneyChange(int money);
		public ObvodexClient.dgMoneyChange dgOnMoneyChange;
		public delegate void dgMoneyAdd(int money, int addMoney);
		public ObvodexClient.dgMoneyAdd dgOnMoneyAdded;
		public ObvodexClient.dgMoneyAdd dgOnLiveMoneyAdded;
        public delegate void dgExitThemeCB();
		public ObvodexClient.dgExitThemeCB m_dgExitThemeCB;
		public ObvodexClient.delegateDef dgOnReconnectNotify;

		/// <summary>
		/// Resets all session flags before storing the new user client, so calling it again after a
		/// leave starts a fresh theme search on the next OnUpdate.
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
		/// Clears m_bInited and the user client, so OnUpdate sends no further theme search until
		/// OnInit runs again.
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
		    DebugConsole.Log("ObvodexClient.OnLeft()");
		    m_bJoined = false;
			// The reason must be read here, before m_gameClient is cleared below. When there is no
			// client, the enum's default value is used.
			Bralefen.User.LeaveGameReason reason = m_gameClient != null ? m_gameClient.leaveReason : default(Bralefen.User.LeaveGameReason);
			isLeft1 = true;
			if(m_dgExitThemeCB != null)
				m_dgExitThemeCB();
			
			m_bSendFindThemes = false;
			m_bInited = false;

			m_userClient = null;
			m_gameClient = null;
			m_bRecvServerPacket = false;

			// Only leaves the player did not start show a dialog. A kick by the master shows the
			// kicked message; any other reason turns off reconnection and shows the
			// server-shutdown message. Both dialogs send their confirm button to
			// OnReturnSelectGame.
			if( !m_bLeaveGameBySelf )
			{
				if( reason == Bralefen.User.LeaveGameReason.MASTER_KICK )
				{
					TopViewModel.Instance().ShowMessageUI( TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg( lannelio.GameErrorCode.DISCONNECTED_MASTER_KICKED ) + "\n(" + lannelio.GameErrorCode.DISCONNECTED_MASTER_KICKED.ToString() + ")", new TopViewModel.TopMenuEventDelegate(OnReturnSelectGame), null );
				}
				else
				{
					ClientNetwork.Instance.m_bEnableReconnect = false;
					TopViewModel.Instance().ShowMessageUI( TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg( lannelio.GameErrorCode.LEAVEGAME_GAME_SERVER_SHUTDOWN ) + "\n(LEAVEGAME_GAME_SERVER_SHUTDOWN)", new TopViewModel.TopMenuEventDelegate(OnReturnSelectGame), null );
				}
			}
		}

        public void OnReturnSelectGame()
        {
			// Turns back on the reconnection that OnLeft may have disabled, then hands control to
			// the game-selection flow.
			ClientNetwork.Instance.m_bEnableReconnect = true;
            ClientNetwork.Instance.OnReturnSelectGame();
        }

		public void SetLoadingBarReady() { LoadingBar.SetGameReady(); }

		public void GetNetData(Command command) {}
		
		public void OnCommand(Command command)
		{
		    // delegateJoinOK fires once per session, on the first command after a reset. It is
		    // called without a null check, so it must be assigned before joining.
		    if( !m_bRecvServerPacket )
			{
				m_bRecvServerPacket = true;
				delegateJoinOK();
			}
			
            Obvodex_Join_Recv.Instance.OnCommand(command);
			
            DebugConsole.Log("GameClient OnCommand : " + command.type, DebugConsole.MessageType.INPUT);
		}

		public void Join(string themeName)
		{
		    // While a join is still waiting for OnJoined or OnJoinFailed, further calls return
		    // early. m_userClient must already have been set by OnInit.
		    if(m_bJoining)
			{
				return;
			}
			
		    UnityEngine.Debug.Log("JoinGame: " + themeName);
			
		    m_bJoining = true;
			m_gameClient = m_userClient.CreateGameClient(this);
			Bralefen.Types.ReleaseVersion releaseVersion = new Bralefen.Types.ReleaseVersion( Bralefen.Types.CountryId.KOREA, Bralefen.Types.ReleaseVersion.PhaseType.RELEASE, 8);
			m_gameClient.Join(themeName, releaseVersion);
		}
		
		public void Leave()
		{
		    // Ignored unless OnJoined has run. The game client is told to leave before its
		    // reference is cleared.
		    if(!m_bJoined)
			{
				return;
			}
			// Marks the leave as self-initiated, so a later OnLeft shows no dialog.
			m_bLeaveGameBySelf = true;
			m_bJoined = false;
            m_gameClient.Leave();
			if(m_dgExitThemeCB != null)
				m_dgExitThemeCB();

			m_bSendFindThemes = false;
			m_bInited = false;

			m_userClient = null;
			m_gameClient = null;
			m_bRecvServerPacket = false;
		}
		
		public void SendCommand(Command command)
		{
			// A command sent while there is no game client is silently dropped.
			if( m_gameClient != null )
			{
				m_gameClient.SendCommand(command);
			}
		}

		public static void sSendCommand(Command command)
		{
			if( m_gameClient != null )
			{
				m_gameClient.SendCommand(command);
			}
		}

		public void OnUpdate()
		{
		    // After OnInit, the first call sends the theme search. Later calls do nothing until a
		    // teardown and a new OnInit reset both flags.
		    if( m_bInited && !m_bSendFindThemes )
			{
				m_bSendFindThemes = true;
				m_userClient.FindThemes( m_sGameName );
			}
		}

		/// <summary>
		/// The money callbacks only forward to the UI delegates and do nothing when none is
		/// assigned.
		/// </summary>
		public void OnMoneyChanged(int money)
		{
			if(dgOnMoneyChange != null)
				dgOnMoneyChange(money);
		}

		public void OnMoneyAdded(int money, int addMoney)
		{
			if(dgOnMoneyAdded != null)
				dgOnMoneyAdded(money, addMoney);
		}
		
		public void OnLiveMoneyAdded(int money, int addMoney)
		{
			if(dgOnLiveMoneyAdded != null)
				dgOnLiveMoneyAdded(money, addMoney);
		}
		
		public string GetGameName()
		{
			return m_sGameName;
		}

		public void OnReconnectNotify()
		{
			if( dgOnReconnectNotify != null )
				dgOnReconnectNotify();
		}
	}
}
