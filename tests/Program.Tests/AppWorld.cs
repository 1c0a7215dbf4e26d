using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using lannelio;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;

/// <summary>
/// What the app's first scene keeps alive for every screen: the sound manager, the top frame with
/// its modal message box, the screen-sleep control and the camera, kept across level loads.
/// Scenes are built as their objects would be, the inspector's fields set before they wake.
/// </summary>
static class AppWorld
{
	public static TopViewModel Top;

	public static void Start()
	{
		Host.Reset();
		TestWeb.Start();
		new GameObject("SoundManager").AddComponent<SoundManager>();
		UnityEngine.Object.DontDestroyOnLoad(new GameObject("ScreenSleep").AddComponent<iG_ScreenSleepCtrl>().gameObject);
		GameObject cam = new GameObject("Camera");
		UnityEngine.Object.DontDestroyOnLoad(cam);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		cam.AddComponent<iG_CameraAspect>();

		GameObject container = new GameObject("TopframeContainer");
		UnityEngine.Object.DontDestroyOnLoad(container);
		GameObject vm = Off(Node(container, "TopFrameViewModel"));
		Top = vm.AddComponent<TopViewModel>();
		Top.View = Node(vm, "View").AddComponent<UIRoot>();
		Top.MessageUIPanel = Node(vm, "MessageUI").AddComponent<UIPanel>();
		Top.MessageUILabel = Node(Top.MessageUIPanel.gameObject, "Label").AddComponent<UILabel>();
		Top.MessageUIConfirmButton = MessageButton(vm, "Btn_Confirm");
		Top.MessageUIOKButton = MessageButton(vm, "Btn_OK");
		Top.MessageUINOButton = MessageButton(vm, "Btn_NO");
		vm.SetActive(true);
	}

	/// <summary>The world with GameApp running, past the splash that reads config.xml.</summary>
	public static void StartApp()
	{
		Start();
		new GameObject("GameApp").AddComponent<GameApp>();
		Host.RunUntil(() => Host.Log.Contains("load config.xml success."), 60);
		Host.Frame();
		TestWeb.PointConfig();
	}

	static GameServerStandIn.GameServer s_server;

	/// <summary>
	/// The app with GameApp running, logged in as player1 through the login button's own call
	/// against the stand-in server (the shared one, or one started from the given settings);
	/// returns once the Lobby level has loaded.
	/// </summary>
	public static GameServerStandIn.GameServer LogIn(string serverSettings = null)
	{
		StartApp();
		GameServerStandIn.GameServer server = s_server;
		if (serverSettings != null || s_server == null)
		{
			server = serverSettings != null ? new GameServerStandIn.GameServer(serverSettings) : new GameServerStandIn.GameServer();
			server.Start(0);
			if (serverSettings == null) s_server = server;
		}
		SetConfig("/GameConfig/Server[@Name='Login']/Port", server.Port.ToString());
		CheckVersion.m_bCheckVersionSuccess = true;
		LoginStage.Reset();
		new GameObject("LoginBtn").AddComponent<LobbyLoginBtn>().Login("player1", "1234");
		Xunit.Assert.True(Host.RunUntil(() => { System.Threading.Thread.Sleep(2); return Application.loadedLevelName == "Lobby"; }, 300), "no login");
		return server;
	}

	static UIButton MessageButton(GameObject vm, string name)
	{
		GameObject go = Node(Top.MessageUIPanel.gameObject, name);
		UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
		msg.target = vm;
		msg.functionName = "ButtonClickMessageUI";
		return go.AddComponent<UIButton>();
	}

	public static GameObject Node(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>A chain of new objects, one per name of the path; returns the last.</summary>
	public static GameObject Chain(string path)
	{
		GameObject go = null;
		foreach (string name in path.Split('/')) go = Node(go, name);
		return go;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Node(parent, name).AddComponent<T>();
	}

	public static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	/// <summary>The message box text, or null while it is closed.</summary>
	public static string Message
	{
		get { return Top.IsShowMessageUI() ? Top.MessageUILabel.text : null; }
	}

	public static bool Shows(UIButton button)
	{
		return Top.IsShowMessageUI() && button.gameObject.activeInHierarchy;
	}

	public static void Press(UIButton button)
	{
		Xunit.Assert.True(UIStandIn.Click(button), button.name + " cannot be pressed");
		Host.Frame();
	}

	public static void SetConfig(string xpath, string value)
	{
		GameConfig_IG.instance.GetData().SelectSingleNode(xpath).InnerText = value;
	}

	public static bool Until(Func<bool> cond, int maxFrames = 300)
	{
		return Host.RunUntil(cond, maxFrames);
	}
}

/// <summary>
/// The asset/version server and the password service for the tests: plain HTTP on 127.0.0.1 at
/// the asset server port config.xml names. When another run holds that port it takes a free one
/// and points the loaded config there.
/// </summary>
static class TestWeb
{
	static HttpListener s_listener;
	static int s_port;
	static readonly object s_lock = new object();
	static readonly Dictionary<string, byte[]> s_files = new Dictionary<string, byte[]>();
	static readonly List<string> s_requests = new List<string>();
	static Func<string, string> s_post;

	public static string Folder { get { return "/" + GameConfig_IG.instance.GetAssetbundleFolder() + "/"; } }

	/// <summary>
	/// Serves nothing yet. The first time, config.xml is read the way the app reads it: GameApp
	/// runs until the login state has parsed it.
	/// </summary>
	public static void Start()
	{
		lock (s_lock)
		{
			s_files.Clear();
			s_requests.Clear();
			s_post = null;
		}
		if (GameConfig_IG.instance.GetAssetbundleIP() == string.Empty)
		{
			new GameObject("GameApp").AddComponent<GameApp>();
			Host.RunUntil(() => GameConfig_IG.instance.GetAssetbundleIP() != string.Empty, 60);
			Host.Reset();
		}
		if (s_port == 0)
		{
			s_port = int.Parse(GameConfig_IG.instance.GetAssetbundlePort());
		}
		if (s_listener == null && !Listen(s_port))
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			s_port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			if (!Listen(s_port)) throw new InvalidOperationException("no port for the test web server");
		}
		PointConfig();
	}

	/// <summary>Points the loaded config at this server when it holds another port than config.xml's.</summary>
	public static void PointConfig()
	{
		string port = GameConfig_IG.instance.GetAssetbundlePort();
		if (port != s_port.ToString())
		{
			foreach (XmlNode node in GameConfig_IG.instance.GetData().SelectNodes("//text()"))
			{
				node.Value = node.Value == port ? s_port.ToString() : node.Value.Replace(":" + port + "/", ":" + s_port + "/");
			}
		}
	}

	/// <summary>No server: requests to the asset server fail until Start runs again.</summary>
	public static void Stop()
	{
		if (s_listener != null) s_listener.Close();
		s_listener = null;
	}

	static bool Listen(int port)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		try { listener.Start(); }
		catch (HttpListenerException) { return false; }
		s_listener = listener;
		listener.BeginGetContext(OnRequest, listener);
		return true;
	}

	static void OnRequest(IAsyncResult ar)
	{
		HttpListener listener = (HttpListener)ar.AsyncState;
		HttpListenerContext ctx;
		try
		{
			ctx = listener.EndGetContext(ar);
			listener.BeginGetContext(OnRequest, listener);
		}
		catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
		{
			return;
		}
		byte[] reply = null;
		lock (s_lock)
		{
			s_requests.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery);
			if (ctx.Request.HttpMethod == "POST" && s_post != null)
			{
				string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
				reply = Encoding.UTF8.GetBytes(s_post(body));
			}
			else
			{
				s_files.TryGetValue(ctx.Request.Url.AbsolutePath, out reply);
			}
		}
		ctx.Response.StatusCode = reply != null ? 200 : 404;
		ctx.Response.Close(reply ?? new byte[0], false);
	}

	public static void Serve(string path, byte[] content)
	{
		lock (s_lock) s_files[path] = content;
	}

	/// <summary>Answers every POST with what the handler makes of the request body.</summary>
	public static void OnPost(Func<string, string> handler)
	{
		lock (s_lock) s_post = handler;
	}

	public static string[] Requests
	{
		get { lock (s_lock) return s_requests.ToArray(); }
	}

	/// <summary>The lobby's version file, as the asset server publishes it.</summary>
	public static void ServeVersion(string version, int serverState)
	{
		Serve(Folder + "IGLobbyMobileVersion2.xml", Encoding.UTF8.GetBytes(
			"<IGGameConfig><Version>" + version + "</Version><ApkName>IGLobby</ApkName><ServerState>" + serverState +
			"</ServerState><DeviceLog>0</DeviceLog><AgreementPage>1</AgreementPage><TopViewBroadCast>1</TopViewBroadCast></IGGameConfig>"));
	}
}
