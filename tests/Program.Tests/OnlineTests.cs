/*
 * Drives the client's login, lobby, game-entry and reconnect paths end to end against an
 * in-process GameServer, asserting on both client state and the lines the server logs. Each test
 * starts with OpenLogin, directly or through LogInToLobby. OpenLogin starts the server, waits for
 * GameApp to load config.xml, and only then points the Login port at the server. SetConfig records
 * each setting's earlier text. Dispose resets the host, stops both servers and writes those texts
 * back, so each test starts from the same loaded configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using CGZ;
using GameServerStandIn;
using lannelio;
using NGUIStandIn;
using Roulette;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// The online jobs: GameApp runs, the Login scene's objects are built as the scene holds them,
/// and the stand-in server runs in-process on a free loopback port that the loaded config.xml is
/// pointed at.
/// </summary>
public class OnlineTests : IDisposable
{
	/// <summary>
	/// Started on port 0 in OpenLogin and its Port read back afterwards; tests that drop the
	/// connection restart it on that same port, the one config.xml now names.
	/// </summary>
	readonly GameServer m_server = new GameServer();
	/// <summary>
	/// Earlier texts of changed settings, newest first; restoring in this order means a path set
	/// twice ends on its value from before the test.
	/// </summary>
	readonly List<KeyValuePair<string, string>> m_configChanges = new List<KeyValuePair<string, string>>();
	HttpListener m_assetServer;
	UIInput m_userName, m_password;
	GameObject m_loginBtn;
	TopViewModel m_top;

	public void Dispose()
	{
		Host.Reset();
		m_server.Stop();
		if (m_assetServer != null)
		{
			m_assetServer.Close();
		}
		foreach (KeyValuePair<string, string> change in m_configChanges)
		{
			GameConfig_IG.instance.GetXml().SelectSingleNode(change.Key).InnerText = change.Value;
		}
	}

	/// <summary>Frames at 30 a second, giving the network a moment each frame.</summary>
	static bool Wait(Func<bool> cond, int frames = 300, float dt = 1f / 30f)
	{
		// The 2 ms sleep gives the socket work real time between frames; dt is the game time each
		// frame counts.
		return Host.RunUntil(() => { Thread.Sleep(2); return cond(); }, frames, dt);
	}

	int Seen(string line)
	{
		// Prefix match, so Seen("join ") counts every join line whatever the theme.
		return m_server.Log.Count(l => l.StartsWith(line));
	}

	/// <summary>Changes a setting of the loaded config.xml until the test ends.</summary>
	void SetConfig(string path, int value)
	{
		XmlNode node = GameConfig_IG.instance.GetXml().SelectSingleNode(path);
		m_configChanges.Insert(0, new KeyValuePair<string, string>(path, node.InnerText));
		node.InnerText = value.ToString();
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The start up to the Login scene: GameApp reads config.xml, the version check has passed, and
	/// the scene holds the top frame with its message box, the name and password inputs and the
	/// login button.
	/// </summary>
	void OpenLogin()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		LoginStage.Reset();
		CheckVersion.m_bCheckVersionSuccess = true;
		// Port 0 lets the server take a free loopback port, which SetConfig below copies into
		// config.xml.
		m_server.Start(0);
		new GameObject("SoundManager").AddComponent<SoundManager>();
		new GameObject("GameApp").AddComponent<GameApp>();
		// SetConfig edits the loaded XML, so it must wait for this log line before rewriting the
		// Login port.
		Assert.True(Host.RunUntil(() => Host.Log.Contains("load config.xml success."), 60));
		SetConfig("/GameConfig/Server[@Name='Login']/Port", m_server.Port);

		GameObject container = new GameObject("TopframeContainer");
		// Kept across LoadLevel so the message box still answers after the tests move to Lobby,
		// Login or ExitGame.
		UnityEngine.Object.DontDestroyOnLoad(container);
		GameObject view = new GameObject("TopFrameViewModel");
		view.transform.parent = container.transform;
		// Wired while inactive, then activated, so TopViewModel's Awake and Start see the panel,
		// label and buttons already set.
		view.SetActive(false);
		m_top = view.AddComponent<TopViewModel>();
		m_top.MessageUIPanel = Child<UIPanel>(view, "MessageUI");
		m_top.MessageUILabel = Child<UILabel>(m_top.MessageUIPanel.gameObject, "Message");
		m_top.MessageUIConfirmButton = Child<UIButton>(m_top.MessageUIPanel.gameObject, "MessageUI_Confirm");
		m_top.MessageUIOKButton = Child<UIButton>(m_top.MessageUIPanel.gameObject, "MessageUI_OK");
		m_top.MessageUINOButton = Child<UIButton>(m_top.MessageUIPanel.gameObject, "MessageUI_NO");
		// All three message-box buttons send ButtonClickMessageUI to the view, which is how the
		// Confirm clicks in the tests reach TopViewModel.
		foreach (UIButton button in new[] { m_top.MessageUIConfirmButton, m_top.MessageUIOKButton, m_top.MessageUINOButton })
		{
			UIButtonMessage message = button.gameObject.AddComponent<UIButtonMessage>();
			message.target = view;
			message.functionName = "ButtonClickMessageUI";
		}
		view.SetActive(true);

		new GameObject("ScreenSleepCtrl").AddComponent<iG_ScreenSleepCtrl>();
		new GameObject("LobbyLoading").AddComponent<LobbyLoading>();
		new GameObject("UserInfoConfig").AddComponent<LobbyHandleUserInfoConfig>();
		m_userName = new GameObject("UserIDInput").AddComponent<UIInput>();
		m_userName.label = Child<UILabel>(m_userName.gameObject, "Label");
		m_password = new GameObject("PasswdInput").AddComponent<UIInput>();
		m_loginBtn = new GameObject("LoginBtn");
		LobbyLoginBtn login = m_loginBtn.AddComponent<LobbyLoginBtn>();
		login.m_UserIDLabel = m_userName.label.gameObject;
		login.m_PasswdIDInput = m_password.gameObject;
		Host.Frame();
	}

	void LogIn(string userName, string password)
	{
		m_userName.value = userName;
		m_password.value = password;
		Assert.True(UIStandIn.Click(m_loginBtn));
	}

	void LogInToLobby()
	{
		OpenLogin();
		LogIn("player1", "1234");
		Assert.True(Wait(() => Application.loadedLevelName == "Lobby"));
	}

	/// <summary>The asset server GameApp probes before a relogin: it answers every request.</summary>
	void StartAssetServer()
	{
		// Binding a TcpListener to port 0 and stopping it yields a port that was free a moment ago
		// for the HttpListener to take.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		m_assetServer = new HttpListener();
		m_assetServer.Prefixes.Add("http://127.0.0.1:" + port + "/");
		m_assetServer.Start();
		HttpListener listener = m_assetServer;
		// A background thread, so it does not keep the test process alive; it answers each request
		// with the same short body.
		new Thread(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				// Closing the listener in Dispose makes GetContext throw one of these, which ends
				// the thread.
				try { context = listener.GetContext(); }
				catch (HttpListenerException) { return; }
				catch (ObjectDisposedException) { return; }
				// willBlock false sends the body without blocking the thread until it is written.
				context.Response.Close(new byte[] { (byte)'<', (byte)'x', (byte)'/', (byte)'>' }, false);
			}
		}) { IsBackground = true }.Start();
		// GameApp probes this port before a relogin, which the wrong-password and lost-connection
		// tests go through.
		SetConfig("/GameConfig/Assetbundle/Port", port);
	}

	[Fact]
	public void LoginWithAKnownAccountReachesTheLobby()
	{
		OpenLogin();
		Assert.Null(GameObject.Find("LobbyLoading"));

		LogIn("player1", "1234");
		Assert.NotNull(GameObject.Find("LobbyLoading"));
		Assert.True(Wait(() => Application.loadedLevelName == "Lobby"));

		Assert.Equal(1, Seen("login player1 ok"));
		Assert.True(ClientNetwork.Instance.m_userClient.IsConnected());
		Assert.Equal(500000, GameEngine.Instance().m_iMoney);
		Assert.Equal("player1", PlayerPrefs.GetString("UserName"));
		Assert.Equal("1234", PlayerPrefs.GetString("Passwd"));
	}

	[Theory]
	[InlineData("0912345678", "5678", "sc_60912345678")]
	[InlineData("club_member_0042_and_more", "fifteen_chars_x_and_more", "sc_8club_member_0042")]
	public void SpecialLoginNamesArePrefixedThenNameAndPasswordAreCut(string typedName, string typedPassword, string account)
	{
		OpenLogin();
		// With the special-login flag on, the name gets a prefix and both fields are cut; in the
		// second case the account keeps the name's first 16 characters, club_member_0042.
		SetConfig("/GameConfig/SpecialLoginFlag", 1);

		LogIn(typedName, typedPassword);
		Assert.True(Wait(() => Application.loadedLevelName == "Lobby"));
		Assert.Equal(1, Seen("login " + account + " ok"));
	}

	[Fact]
	public void WrongPasswordIsRetriedThenTheMessageSaysWhyAndConfirmGoesBackToLogin()
	{
		OpenLogin();
		StartAssetServer();

		LogIn("player1", "wrong");
		// 400 frames of 0.25 s each give 100 s of game time, room for the client's timed retries
		// before the message box appears.
		Assert.True(Wait(() => m_top.IsShowMessageUI(), 400, 0.25f));
		// Seven denied attempts: the first login and every retry reach the server before the
		// client gives up.
		Assert.Equal(7, Seen("login player1 denied PASSWORD_INCORRECT"));
		Assert.Equal("Login failed: the password is incorrect.", m_top.MessageUILabel.text);
		// The retry counter is back at zero once the message shows, and the failed credentials
		// were not saved.
		Assert.Equal(0, ClientNetwork.Instance.reLoginCount);
		Assert.False(IG_ErrorMessageUI.Instance().gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetString("UserName").Length);

		Host.ClearLog();
		Assert.True(UIStandIn.Click(m_top.MessageUIConfirmButton));
		Host.Frame();
		Assert.Contains("LoadLevel: Login", Host.Log);
		Assert.Null(ClientNetwork.Instance.m_userClient);
		Assert.False(m_top.IsShowMessageUI());
	}

	[Fact]
	public void HeartbeatGoesOutAfterTenSecondsAndComesBack()
	{
		DateTime started = DateTime.Now;
		LogInToLobby();

		// 30 ms of real sleep per frame, up to 500 frames, because the range check below measures
		// wall-clock seconds from before login.
		Assert.True(Host.RunUntil(() => { Thread.Sleep(30); return Seen("heartbeat player1") > 0; }, 500));
		Assert.InRange((DateTime.Now - started).TotalSeconds, 10, 12);
		// The server's heartbeat reply is logged as command 58, and only one heartbeat has gone
		// out by then.
		Assert.True(Wait(() => Host.Log.Contains("GameEngine::OnOtherCmd 58 ")));
		Assert.Equal(1, Seen("heartbeat player1"));
	}

	[Fact]
	public void EnteringAGameFindsItsThemeJoinsAndPlays()
	{
		LogInToLobby();

		// Game ID 3802 with theme name IG_Roulette; the server logs the enter, the theme lookup
		// and the join before play starts.
		ClientNetwork.Instance.RegistGameClient(Roulette_Client.Instance, 3802, "IG_Roulette");
		Assert.True(Wait(() => Host.Log.Any(l => l.StartsWith("Play: "))));
		Assert.Equal(1, Seen("enter game 3802 player1"));
		Assert.Equal(1, Seen("find themes IG_Roulette: IG_Roulette_01"));
		Assert.Equal(1, Seen("join IG_Roulette_01 ok"));
		Assert.True(ClientNetwork.Instance.IsConnected);
		Assert.Equal(GameState.GS_PLAY, GameStateManager.Instance.NextState);
	}

	[Fact]
	public void LeavingAJoinedGameTwiceLeavesItOnce()
	{
		LogInToLobby();
		ClientNetwork.Instance.RegistGameClient(Aladdin.Aladdin_Client.Instance, 3207, "IG_Aladdin");
		Assert.True(Wait(() => ClientNetwork.Instance.IsConnected));

		// the home button pressed twice
		Aladdin.Aladdin_Client.Instance.Leave();
		// The second Leave must not send another request: the server logs exactly one leave.
		Aladdin.Aladdin_Client.Instance.Leave();
		Assert.True(Wait(() => Seen("leave game player1") > 0));
		Assert.Equal(1, Seen("leave game player1"));
	}

	[Fact]
	public void AGameNoServerHostsSaysSoAndConfirmLeavesThroughExitGame()
	{
		LogInToLobby();

		// ID 0 with a theme the server has no active theme for, so the join is refused before any
		// join request is logged.
		ClientNetwork.Instance.RegistGameClient(Roulette_Client.Instance, 0, "IG_OceanKing2");
		Assert.True(Wait(() => m_top.IsShowMessageUI()));
		Assert.Equal(GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_THEME_NOT_ACTIVE), m_top.MessageUILabel.text);
		Assert.Equal(0, Seen("join "));

		Assert.True(UIStandIn.Click(m_top.MessageUIConfirmButton));
		Host.Frame();
		Assert.Equal("ExitGame", Application.loadedLevelName);
	}

	[Fact]
	public void LostConnectionLogsInAgainToTheLobbyOrBackIntoTheGame()
	{
		LogInToLobby();
		StartAssetServer();
		// Kept so the server comes back on the port config.xml points at and the client can
		// reconnect to it.
		int port = m_server.Port;

		// mode 1: in the lobby
		m_server.Stop();
		Assert.True(Wait(() => IG_ErrorMessageUI.Instance().gameObject.activeSelf));
		// m_iDoReconnect marks where the drop happened: 1 in the lobby, 2 in a game, 0 once the
		// relogin has finished.
		Assert.Equal(1, ClientNetwork.Instance.m_iDoReconnect);
		m_server.Start(port);
		Host.ClearLog();
		Assert.True(Wait(() => Host.Log.Contains("LoadLevel: Lobby"), 600));
		Assert.Equal(2, Seen("login player1 ok"));
		Assert.False(IG_ErrorMessageUI.Instance().gameObject.activeSelf);
		Assert.Equal(0, ClientNetwork.Instance.m_iDoReconnect);

		// mode 2: in a game
		ClientNetwork.Instance.RegistGameClient(Roulette_Client.Instance, 3802, "IG_Roulette");
		Assert.True(Wait(() => ClientNetwork.Instance.IsConnected));
		m_server.Stop();
		Assert.True(Wait(() => IG_ErrorMessageUI.Instance().gameObject.activeSelf));
		Assert.Equal(2, ClientNetwork.Instance.m_iDoReconnect);
		m_server.Start(port);
		// Dropped in a game, the relogin goes through LoadingGame toward the Roulette scene rather
		// than the lobby; the login count reaches 3.
		Assert.True(Wait(() => Application.loadedLevelName == "LoadingGame", 600));
		Assert.Equal(3, Seen("login player1 ok"));
		Assert.Equal("Roulette", LoadingBar.m_sLoadingSceneName);
		Assert.False(IG_ErrorMessageUI.Instance().gameObject.activeSelf);
	}

	[Fact]
	public void LogoutGoesBackToLoginAndDropsTheUserClient()
	{
		LogInToLobby();
		GameObject logout = new GameObject("LogoutBtn");
		logout.AddComponent<LogoutBtn>();

		Assert.True(UIStandIn.Click(logout));
		Host.Frame();
		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Null(ClientNetwork.Instance.m_userClient);
		Assert.True(Wait(() => Seen("closed player1") == 1));
		// After logout, reconnect is off and the server logs the connection closed exactly once.
		Assert.False(ClientNetwork.Instance.m_bEnableReconnect);
	}
}
