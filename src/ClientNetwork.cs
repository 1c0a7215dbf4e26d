/*
 * Singleton bridge between the Bralefen user client and the game: it creates and connects the
 * IUserClient, receives its callbacks, and forwards money, command and join events to GameEngine
 * and to the registered IGameClientCallbacks. GameApp.Update calls Update every frame, which pumps
 * the user client, ticks the game client, sends a heartbeat and advances the reconnect loop. A
 * disconnect sets m_iDoReconnect and m_bCheckNetwork. Update and GameApp then pass control back
 * and forth through m_iCheckNetworkState: they probe the network, wait DELAY_TIME_PER_RECONNECT
 * seconds and restart the login, for at most MAX_RECONNECT_TIMES attempts. Scenes change through
 * Application.LoadLevel, and Reset drops the current game client after leave, failure, disconnect
 * and return paths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CGZ;
using lannelio;
using Bralefen;
using Bralefen.Common;
using Bralefen.Types;
using Bralefen.User;
using We5CsvReader;

public class ClientNetwork : IUserClientCallbacks
{
	public delegate void HandleLoginFinishedCB(bool bLoginSuccess);

	/// <summary>
	/// Set when the theme list comes back empty, so no game server can be joined.
	/// </summary>
	public bool preLoginFailed;

	/// <summary>
	/// Counts login attempts in the current reconnect cycle. OnAccessDenied and GameApp's network
	/// check both add to it, and OnConnected clears it.
	/// </summary>
	public int reLoginCount;

	/// <summary>
	/// Once reLoginCount reaches 12, OnAccessDenied and GameApp stop retrying, show a failure
	/// message and reset the counters.
	/// </summary>
	public readonly int MAX_RECONNECT_TIMES = 12;

	// add delay time for avoid infinitive-looping of connect server problem.
	public readonly int DELAY_TIME_PER_RECONNECT = 5;

	/// <summary>
	/// Commands held here are forwarded, in order, to the first GameObject passed to
	/// RegisterOnCommand, and the list is then emptied; OnConnected also empties it.
	/// </summary>
	private List<Bralefen.Common.Command> PacketQueue = new List<Bralefen.Common.Command>();

	/// <summary>
	/// 0 means no reconnect is pending. 1 means reconnect and return to the lobby. 2 means
	/// reconnect and reload the game in m_sDoReconnectGameName. GameApp ignores Escape while this
	/// is non-zero.
	/// </summary>
	public int m_iDoReconnect;

	public bool m_bCheckNetwork;
	/// <summary>
	/// 0 asks GameApp to start a probe (or retry after a failed one), 1 means a probe is pending,
	/// and 2 means the probe succeeded and Update should log in again.
	/// </summary>
	public int m_iCheckNetworkState;
	public string m_sDoReconnectGameName = string.Empty;

	private GameObject MainGameNetwork;

	public ClientNetwork.HandleLoginFinishedCB m_handleLoginFinishedCB;

	/// <summary>
	/// Private, so instances come only from CreateInstance or the lazy Instance getter.
	/// </summary>
	private ClientNetwork()
	{
		Init();
	}

	public void OnConnectFailed(ReconnectParameters parameters)
	{
		DebugConsole.Log(" IUserClientCallbacks::OnConnectFailed");
		Reset();
	}

	public void OnAccessDenied()
	{
		DebugConsole.Log(" IUserClientCallbacks::OnAccessDenied reson="
			+ m_userClient.accessDenyReason);

		// Counted before the limit check, so the twelfth denial ends the retries.
		reLoginCount++;
		string reason = string.Empty;
	
		// The listed reasons have their own messages, looked up by casting the enum to a byte. Any
		// other reason gets the generic login-failed text with the reason appended in parentheses.
		switch (m_userClient.accessDenyReason)
		{
        case AccessDenyReason.USER_NAME_NOT_FOUND:
        case AccessDenyReason.DUPLICATE_LOGIN:
        case AccessDenyReason.PASSWORD_INCORRECT:
        case AccessDenyReason.INVALID_PROTOCOL_VERSION:
        case AccessDenyReason.L1_REJECT:
        case AccessDenyReason.NO_BASE:
        case AccessDenyReason.USER_NAME_IS_EMPTY:
        reason = GameErrorCode.instance.GetMsg((byte)m_userClient.accessDenyReason);
        break;
    default: reason = GameErrorCode.instance.GetMsg(GameErrorCode.LOGINFAILED_LOGIN_FAILED)
            + "(" + m_userClient.accessDenyReason + ")";
        break;
}

		if(reLoginCount < MAX_RECONNECT_TIMES)
		{
			// Under the limit, this hands control to Update's network check loop, which probes the
			// network and logs in again.
			ClientNetwork.Instance.m_bCheckNetwork = true;
		}
		else
		{
			TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
				TopViewModel.MessageUI_BtnType.OnlyConfirm, reason, OnReturnLogin);

			IG_ErrorMessageUI.Instance().ShowUI(false);
			ClientNetwork.Instance.m_iDoReconnect = 0;
			ClientNetwork.Instance.reLoginCount = 0;
			ClientNetwork.Instance.m_bCheckNetwork = false;
		}
		Reset();
	}

	public void OnCloseExitBox()
	{
		GameStateManager.Instance.NextState = GameState.GS_EXIT;
	}

	public void OnReturnLogin()
	{
		if (m_userClient != null) {		
			if (!m_userClient.IsDisconnected()) {
				m_userClient.Disconnect();
			}
		}
		// Cleared first, so a later OnDisconnected does not schedule a reconnect after the user
		// chose to return to login.
		m_bEnableReconnect = false;

		bool bDestroyUserClient = false;
		if(m_userClient != null) {
			bDestroyUserClient = true;
			m_userClient = null;
		}
		GameApp.m_bEnableEscapeKey = true;
		GameApp.m_bInGame = false;
		LoginStage.Reset();
		Reset();
		
		// The Login scene is loaded only when a user client existed and was dropped here.
		if(bDestroyUserClient)
		{
			Application.LoadLevel("Login");
		}
	}

	public void OnReturnSelectGame()
	{
		GameApp.m_bInGame = false;
		Application.LoadLevel("ExitGame");
		Reset();
	}

	public void OnQuit()
	{
		Application.LoadLevel("LobbyExit");
	}

	public void Disconnect()
	{
		if (m_userClient != null) {
			if (!m_userClient.IsDisconnected()) {
				m_userClient.Disconnect();
			}
		}
	}

	public void LeaveCurrentGame()
	{
		if (m_GameClient != null)
		{
			m_GameClient.Leave();
		}
	}

	public void OnConnected()
	{
		DebugConsole.Log(" IUserClientCallbacks::OnConnected");
		// Runs the one-shot login callback before the scene changes below.
		HandleLoginFinished(true);
		m_bEnableReconnect = true;

		LobbyGameDef.Instance.ResetGameList();
		if (GameEngine.Instance())
		{
			GameEngine.Instance().getLobbyClientMoney();
			GameEngine.Instance().OnConnected();
		}
		PacketQueue.Clear();
		
		Instance.reLoginCount = 0;

		// A value of 2 means the disconnect happened inside a game, so the loading scene is
		// pointed at that game's scene instead of the lobby.
		if (m_iDoReconnect == 2)
		{
			m_iDoReconnect = 0;
			IG_ErrorMessageUI.Instance().ShowUI(false);
			LoadingBar.m_sLoadingSceneName = LobbyGameDef.Instance.GetSceneNameByGameName(m_sDoReconnectGameName);
			Application.LoadLevel("LoadingGame");
		}
		else
		{
            // Only a fresh login (not a reconnect) saves the user ID.
            if (m_iDoReconnect == 0)
            {
                LobbyHandleUserInfoConfig.SaveUserID();
            }

			bool bSendReconnectMsg = false;
			if(m_iDoReconnect > 0) {
				IG_ErrorMessageUI.Instance().ShowUI(false);
				bSendReconnectMsg = true;
			}
			m_iDoReconnect = 0;
			GameApp.m_bInGame = false;
			Application.LoadLevel("Lobby");
		}
	}

	public void RegistGameClient(IGameClientCallbacks gameClient, int iGameID, string sGameName)
	{
		m_GameClient = gameClient;
		// The game client is initialised before command 204 carrying the game ID goes to the base.
		// m_userClient must already exist, so DoLogin has to have run.
		m_GameClient.OnInit(m_userClient, sGameName);

		Bralefen.Common.Command command = new Bralefen.Common.Command((byte)204, iGameID);
		m_userClient.SendCommandToBase(command);
	}

	private void SetPlayerInfo()
	{
	}

	public void OnDisconnected()
	{
		// When the master kicks the client, reconnect and Escape are turned off. The message is
		// shown only when no game client is registered.
		if (m_userClient.disconnectReason == UserDisconnectReason.MASTER_KICKED )
		{
			m_bEnableReconnect = false;
			GameApp.m_bEnableEscapeKey = false;
			if(m_GameClient == null)
			{
				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm,
					GameErrorCode.instance.GetMsg(GameErrorCode.DISCONNECTED_MASTER_KICKED) + "\n(" + GameErrorCode.DISCONNECTED_MASTER_KICKED.ToString() + ")",
					OnReturnLogin);
			}
		}
		
		DebugConsole.Log(" IUserClientCallbacks::OnDisconnected reson=" + m_userClient.disconnectReason);
		ConnectedFlag = false;

		if (m_bEnableReconnect)
		{
			// A reconnect to the lobby by default; it is raised to 2 below if a game was active.
			m_iDoReconnect = 1;
		}

		if(m_GameClient != null) {
			m_GameClient.Leave();
			if (m_bEnableReconnect)
			{
				m_iDoReconnect = 2;
			}
			// The game name and client are kept before Reset clears m_GameClient, so OnConnected
			// can reload that game.
			m_sDoReconnectGameName = m_GameClient.GetGameName();
			m_WantReconnectGameClient = m_GameClient;
		}
		m_GameClient = null;
		Reset();

		// Shows the error UI and starts the check loop that Update drives.
		if (m_iDoReconnect > 0)
		{
			IG_ErrorMessageUI.Instance().ShowUI(true);
			m_bCheckNetwork = true;
		}
	}

	public void OnFoundThemes(System.Collections.Generic.List<ThemeInfo> themes)
	{
		System.Collections.Generic.List<ThemeInfo> tempThemes = new System.Collections.Generic.List<ThemeInfo>();
		bool bFilter = false;
		string key = "IG_Monkey3D";
		string key1 = "IG_MonkeyStoryPlus";
		foreach (ThemeInfo t in themes)
		{
			// The length checks guard Substring. If any theme matches either prefix, the list is
			// replaced by only the exact _99 variants, and other themes are dropped as well. For
			// example, [IG_Monkey3D_01, IG_Monkey3D_99, X] becomes [IG_Monkey3D_99].
			if ((t.themeName.Length >= key.Length && t.themeName.Substring(0, 11) == "IG_Monkey3D")
			  || (t.themeName.Length >= key1.Length && t.themeName.Substring(0, 18) == "IG_MonkeyStoryPlus"))
			{
				bFilter = true;
				if(t.themeName == "IG_Monkey3D_99") {
					tempThemes.Add(t);
				}
				else if(t.themeName == "IG_MonkeyStoryPlus_99") {
					tempThemes.Add(t);
				}
			}
		}
		if(bFilter) {
			themes = tempThemes;
		}

		DebugConsole.Log(" IUserClientCallbacks::OnFoundThemes");

		ThemeInfos = null;
		ThemeInfos = new System.Collections.Generic.List<ThemeInfo>();
		ThemeInfos.Clear();
		ThemeInfos = themes;

		bHadGotThemeInfos = true;

		DebugConsole.Log("themes number="+themes.Count);
		// With no themes, the join is failed on the game client and the user is sent back to game
		// selection.
		if (themes.Count <= 0)
		{
			DebugConsole.Log("No Game Server alive");
			preLoginFailed = true;

			TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
				TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_THEME_NOT_ACTIVE),
				OnReturnSelectGame);

			m_GameClient.OnJoinFailed();
			return;
		}

		foreach (ThemeInfo t in themes)
		{
			DebugConsole.Log(t.themeName);
		}

		// Without multi-theme support the first theme is joined. With it, a single theme is joined
		// directly, and several are passed to LoadingBar along with the game name.
		if (!GameConfig_IG.instance.IsSupportMultiTheme()){
			m_GameClient.Join(themes[0].themeName);
		}
		else {
			if (themes.Count == 1)
			{
				m_GameClient.Join(themes[0].themeName);
			}
			else if (themes.Count > 1)
			{
				LoadingBar.SetMultiThemesInfo(themes, m_GameClient.GetGameName());
			}
		}
	}

	public void JoinGame(string sThemeName)
	{
		m_GameClient.Join(sThemeName);
	}

	public void OnReplyWebPage(string url, WebPageKind kind)
	{
		// URLs containing "aspx" get a trailing "?" before the browser opens them.
		if (url.Contains("aspx"))
		{
			url = url + "?";
		}
		Application.OpenURL(url);
	}

	public void OnReplyLcEncode(string lc, WebPageKind kind, bool isWebFrame)
	{
	}

	public void OnReplyCareerStats(CareerStats status)
	{
	}

	public void OnServiceEvent(ServiceEvent serviceEvent)
	{
	}

	public void OnMoneyChanged(int money)
	{
		// In client money mode the server's value goes to OnServerMoneyChanged rather than
		// OnMoneyChanged.
		if (GameEngine.Instance().IsClientMoneyMode())
		{
			GameEngine.Instance().OnServerMoneyChanged(money);
		}
		else
		{
			GameEngine.Instance().OnMoneyChanged(money);
		}

		if (m_GameClient != null)
		{
			m_GameClient.OnMoneyChanged(money);
		}
	}

	public void OnMoneyAdded(int money, int addMoney)
	{
		GameEngine.Instance().OnMoneyAdded(money, addMoney);

		if (m_GameClient != null)
		{
			m_GameClient.OnMoneyAdded(money, addMoney);
		}
	}

	public void OnLiveMoneyAdded(int money, int addMoney)
	{
		GameEngine.Instance().OnLiveMoneyAdded(money, addMoney);

		if (m_GameClient != null)
		{
			m_GameClient.OnLiveMoneyAdded(money, addMoney);
		}
	}

	public void OnOtherCmd(uint protocol, string args)
	{
		GameEngine.Instance().OnOtherCmd(protocol, args);
	}

	public void OnJoined()
	{
		DebugConsole.Log("OnJoined");
		// Marks the connection as up and moves the state manager to GS_PLAY before the game client
		// hears of the join.
		OnGameConnected();
		if (m_GameClient != null)
		{
			m_GameClient.OnJoined();
		}
	}

	public void OnJoinFailed()
	{
		if (m_GameClient != null)
		{
			m_GameClient.OnJoinFailed();
		}
		Reset();
	}

	public void RegisterOnCommand(GameObject r_GameObject)
	{
		if (r_GameObject)
		{
			MainGameNetwork = r_GameObject;
			// Commands queued before any receiver was registered are delivered now, in order.
			if(PacketQueue.Count > 0) {
				foreach(Bralefen.Common.Command command in PacketQueue)
				{
					MainGameNetwork.SendMessage("OnCommand", command);
				}
				PacketQueue.Clear();
			}
		}
	}

	public void UnRegisterOnCommand(GameObject r_GameObject)
	{
		// Only the object that is currently registered can unregister itself, so a stale object
		// cannot clear a newer one.
		if (MainGameNetwork == r_GameObject)
		{
			MainGameNetwork = null;
		}
	}

	public void OnCommand(Bralefen.Common.Command command)
	{
		// Each command goes both to the registered GameObject via SendMessage and to the game
		// client.
		if(MainGameNetwork) {
			MainGameNetwork.SendMessage("OnCommand", command);
		}
		
		if (m_GameClient != null)
		{
			m_GameClient.OnCommand(command);
		}
	}

	static public void CreateInstance()
	{
		// A second call only logs a warning and keeps the existing instance.
		if (_Instance != null)
		{
			DebugConsole.LogWarning("WARNING: ClientNetwork already has an instance!" + " METHOD: " + System.Reflection.MethodBase.GetCurrentMethod());
			return;
		}
		_Instance = new ClientNetwork();
		if (_Instance == null)
		{
			DebugConsole.LogError("ERROR: ClientNetwork failed to create an instance!" + " METHOD: " + System.Reflection.MethodBase.GetCurrentMethod());
		}
	}

	static public void DestroyInstance()
	{
		if (_Instance == null)
		{
			DebugConsole.LogWarning("WARNING: ClientNetwork has no instance!" + " METHOD: " + System.Reflection.MethodBase.GetCurrentMethod());
			return;
		}
		_Instance = null;
	}

	public bool DoLogin(ConnectParameters paras, bool isDirectlyConnectToBase)
	{
		// A new user client is created on every call. The method always returns true; success or
		// failure arrives later through OnConnected, OnConnectFailed or OnAccessDenied.
		m_userClient = UserClientFactory.CreateUserClient(this);
		m_userClient.SetGameNameAndID(GameSpace.GameDefine.GAME_NAME, GameSpace.GameDefine.GAME_ID);
		m_userClient.DirectlyConnectToBase = isDirectlyConnectToBase;

		m_userClient.Connect(paras);
		return true;
	}

	public bool DoLogout()
	{
		m_userClient.Disconnect();
		return true;
	}

	public  void SelectGame(int iRoomIdx)
	{
		// iRoomIdx indexes ThemeInfos, so the themes must already have been received.
		m_GameClient.Join(ThemeInfos[iRoomIdx].themeName);
	}

	public void LeaveGame()
	{
		if(m_GameClient != null) {
			m_GameClient.Leave();
		}
		Reset();
	}

	public void OnAccessDenied(GtLegacy.Network.PERMISSION_TYPE permission)
	{
		DebugConsole.Log("OnAccessDenied" + permission);
	}

	public bool IsConnected
	{
		get
		{
			return ConnectedFlag;
		}
	}

	public void OnGameConnected()
	{
		DebugConsole.Log("OnGameConnected");
		ConnectedFlag = true;
		GameStateManager.Instance.NextState = GameState.GS_PLAY;
	}

	public void OnLeaveGame(LeaveGameReason reason)
	{
		DebugConsole.Log("Leave Game:" + reason);
		ConnectedFlag = false;

		// Only a game server shutdown shows a message, which returns the user to game selection;
		// other reasons just notify the game client and reset.
		switch (reason)
		{
		case LeaveGameReason.LEAVE_GAME_GAME_SERVER_SHUTDOWN:
			TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
				TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg(GameErrorCode.DISCONNECTED_GAME_SERVER_DISCONNECT), OnReturnSelectGame);
			break;
		default:
			break;
		}

		if (m_GameClient != null)
		{
			m_GameClient.OnLeft();
		}
		Reset();
	}

	public static ClientNetwork Instance
	{
		get
		{
			// Reading Instance before CreateInstance logs a warning and creates the instance
			// lazily.
			if (_Instance == null)
			{
				DebugConsole.LogWarning("WARNING: ClientNetwork has no instance" + " METHOD: " + System.Reflection.MethodBase.GetCurrentMethod());
				CreateInstance();
			}
			return _Instance;
		}
	}

	static public bool IsInstanceExist()
	{
		if (_Instance == null)
		{
			return false;
		}
		return true;
	}
	
	public void SendCommand(Bralefen.Common.Command command)
	{
		if (m_GameClient != null)
		{
			m_GameClient.SendCommand(command);
		}
	}

	public void Update()
	{
		if (m_userClient != null)
		{
			m_userClient.MainProcess();
		}

		if (m_GameClient != null)
		{
			m_GameClient.OnUpdate();
		}

		// State 0 asks GameApp to start a probe. State 1 waits for it. State 2 (a successful
		// probe) ends the check and starts a new login.
		if(m_bCheckNetwork) {
			if(m_iCheckNetworkState == 0) {
				GameApp.m_bCheckNetwork = true;
			}
			else if(m_iCheckNetworkState == 2) {
				m_bCheckNetwork = false;
				m_iCheckNetworkState = 0;
				_DoReconnect();
			}
		}

		// heart beat
		if(m_userClient != null && !m_userClient.IsDisconnected()) {
			DateTime now = DateTime.Now;
			long ticksDiff = now.Ticks - m_HeartBeatLastSentTime.Ticks;
			TimeSpan elapsed = new TimeSpan(ticksDiff);
			// The heartbeat, command 58, goes to the base every 10 seconds while connected. A
			// negative elapsed time, from the clock moving backwards, also triggers a send and
			// re-bases the timer.
			if(elapsed.TotalSeconds >= 10 || elapsed.TotalSeconds < 0) {
				m_HeartBeatLastSentTime = now;
				Bralefen.Common.Command command = new Bralefen.Common.Command((byte)58);
				m_userClient.SendCommandToBase(command);
			}
		}
	}

	private void Init()
	{
		bHadGotThemeInfos = false;
		// The default callback is a no-op, so HandleLoginFinished is safe to call before any
		// caller sets one.
		m_handleLoginFinishedCB = _DefaultHandleLoginFinished;
	}

	private void Release()
	{
	}

	~ClientNetwork()
	{
		Release();
	}

	private DateTime m_HeartBeatLastSentTime = System.DateTime.Now;

	/// <summary>
	/// Checked in OnDisconnected to decide whether a reconnect is scheduled. OnConnected sets it,
	/// and OnReturnLogin and a master kick clear it.
	/// </summary>
	public bool m_bEnableReconnect = true;

	public System.Collections.Generic.List<ThemeInfo> ThemeInfos
	{
		get;
		private set;
	}


	/// <summary>
	/// False from Init until the first OnFoundThemes reply.
	/// </summary>
	public bool bHadGotThemeInfos
	{
		get;
		private set;
	}

	public uint GetThemeId()
	{
		return 0;
	}

	public IUserClient m_userClient
	{
		get;
		private set;
	}
   
	/// <summary>
	/// Clears only the active game client; the user client and reconnect fields are left as they
	/// are.
	/// </summary>
	private void Reset()
	{
		m_GameClient = null;
	}

	/// <summary>
	/// Restarts the login flow from scratch through LoginStage once the network probe has
	/// succeeded.
	/// </summary>
	private void _DoReconnect()
	{
		LoginStage.Reset();
		LoginStage.DoStartLogin();
	}

	/// <summary>
	/// The assigned callback fires once and is then replaced by the no-op, so each caller must
	/// assign it again for the next login.
	/// </summary>
	public void HandleLoginFinished(bool bLoginSuccess)
	{
		m_handleLoginFinishedCB(bLoginSuccess);
		_ResetHandleLoginFinishedCB();
	}

	private void _ResetHandleLoginFinishedCB()
	{
		m_handleLoginFinishedCB = _DefaultHandleLoginFinished;
	}

	private void _DefaultHandleLoginFinished(bool bLoginSuccess)
	{
	}

	private bool ConnectedFlag;
	private static ClientNetwork _Instance = null;

	private IGameClientCallbacks m_GameClient;
	/// <summary>
	/// Holds the game client that was active when the connection dropped.
	/// </summary>
	private IGameClientCallbacks m_WantReconnectGameClient;
}
