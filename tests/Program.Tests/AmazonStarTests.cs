/*
 * Plays AmazonStar end to end on the Host frame loop in the same way. Open builds the scene under
 * an inactive UI root, optionally with the cheat menu and the sun temple, activates it and steps
 * frames until Money(10000) shows and spin is enabled. Tests steer the local server with a seed
 * and a cheat sent through AmazonStar_Join_Send, tap buttons through UIStandIn and step frames
 * until the static AmazonStar_GameData, the server's money and the labels agree. Every test bets 1
 * on each of five lines, so a spin takes 5 credits.
 */
using System.Collections.Generic;
using System.Linq;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// AmazonStar in local mode: the scene's objects are built as the scene holds them (the global
/// resource and the parts it names, the game manager, the slot bar and top bar, the big win),
/// AmazonStar_GameManager joins AmazonStar_LocalSever and rounds run through what the user presses.
/// </summary>
public class AmazonStarTests
{
	AmazonStar_GlobalResource m_res;
	AmazonStar_GameManager m_game;
	/// <summary>
	/// m_thisWin and m_cheatBtn are made only by Temple, so they stay null when Open runs with
	/// temple false.
	/// </summary>
	UILabel m_credit, m_win, m_thisWin;
	GameObject m_spin, m_bigWin, m_cheatBtn;
	AmazonStar_Bouns_GameControlTemplate[] m_stages;
	/// <summary>
	/// One button array per temple stage, indexed [stage][statue].
	/// </summary>
	UIButton[][] m_statues;
	AudioClip[] m_bgm;

	static GameObject Go(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Go(parent, name).AddComponent<T>();
	}

	static GameObject Button<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = Go(parent, name);
		go.AddComponent<UIButton>();
		go.AddComponent<T>();
		return go;
	}

	static UILabel Rolling(GameObject parent, string name)
	{
		UILabel label = Add<UILabel>(parent, name);
		label.text = "0";
		label.gameObject.AddComponent<IG_NumberAnimation>();
		return label;
	}

	static string Money(int money) { return money.ToString("N0"); }

	/// <summary>Builds the scene and runs it until the local join has shown the money.</summary>
	void Open(bool temple = false)
	{
		// Clears the host and the network singleton from earlier tests; the new sender must be in
		// local mode so AmazonStar_LocalSever answers.
		Host.Reset();
		ClientNetwork.DestroyInstance();
		Assert.True(iG_cmdSender.Instance.isLocalMode);
		// The game drops its join flag when it leaves the theme.
		AmazonStar_GameData.m_bJoinLobbyComplete = false;

		// Inactive until the end, so the components start with every field set, the temple's
		// included.
		GameObject root = Go(null, "UI Root", false);
		AmazonStar_GlobalResource res = m_res = root.AddComponent<AmazonStar_GlobalResource>();
		res.SoundManager = Add<lannelio.SoundManager>(root, "SoundManager");

		IG_TopBar top = res.TopBar = Add<IG_TopBar>(root, "TopBar");
		GameObject t = top.gameObject;
		m_credit = Rolling(Go(t, "Credit"), "Number");
		Button<IG_TopBarHomeBtn>(t, "HomeBtn");
		Button<IG_TopBarInfoBtn>(t, "InfoBtn");
		GameObject speaker = Go(Go(t, "Setting"), "Speaker");
		Go(speaker, "OnBtn").AddComponent<UIButton>();
		Go(speaker, "OffBtn").AddComponent<UIButton>();
		// The settings button is found again by name under the top bar.
		top.m_settingBtn = t.transform.Find("Setting").gameObject;
		// Each object is named after the public IG_TopBar field it fills; a name with no such
		// field makes SetValue throw NullReferenceException.
		foreach (string n in new[] { "m_systemnewbtn", "m_speaker", "m_plus", "m_game_up_bar", "m_history", "m_closebutton" })
			typeof(IG_TopBar).GetField(n).SetValue(top, Go(t, n));

		GameObject bar = Go(root, "SlotBar");
		GameObject play = Go(bar, "Play");
		Add<UILabel>(play, "Label");
		Button<IG_SlotBarNegativeBtn>(play, "Negative");
		Button<IG_SlotBarPositiveBtn>(play, "Positive");
		Add<UILabel>(Go(bar, "TotalPlay"), "Label");
		m_win = Rolling(Go(bar, "Win"), "Label");
		m_spin = Button<IG_SlotBarSpinBtn>(bar, "SpinBtn");
		Button<IG_SlotBarStartBtn>(bar, "StartBtn");
		Add<UILabel>(Button<IG_SlotBarAutoSpinBtn>(bar, "AutoSpinBtn"), "Label");
		Button<IG_SlotBarTakeBtn>(bar, "TakeBtn");
		GameObject panel = Go(bar, "AutoSpinPanel");
		for (int i = 1; i <= 4; i++) Add<UILabel>(Button<IG_SlotBarSpinNumBtn>(panel, "Spin" + i + "Btn"), "Label");
		res.SlotBar = bar.AddComponent<IG_SlotBar>();

		// Nine main-symbol sprites that Shown reads in index order, and nine special sprites that
		// the free-game test counts.
		res.MainSymbol = Enumerable.Range(0, 9).Select(i => Add<UISprite>(root, "Symbol" + i)).ToArray();
		res.SpecialSymbol = Enumerable.Range(0, 9).Select(i => Add<UISprite>(root, "Special" + i)).ToArray();
		res.FreeGameTimes = Add<UILabel>(root, "FreeTimes");

		m_game = Add<AmazonStar_GameManager>(root, "GameManager");
		m_game.m_globalResource = res;
		AmazonStar_BigWinControl big = res.BigWinControl = Add<AmazonStar_BigWinControl>(root, "BigWin");
		big.m_gameManager = m_game;
		big.m_bigWinTextRootObj = m_bigWin = Go(big.gameObject, "Text");
		// Half a second for the big-win text to scale in.
		m_bigWin.AddComponent<TweenScale>().duration = 0.5f;
		big.m_bigWinText = new[] { Go(m_bigWin, "YouWin"), Go(m_bigWin, "BigWin"), Go(m_bigWin, "MegaWin") };
		big.m_GoOfNumberOfWin = Go(big.gameObject, "Number");
		big.m_NumberAnimation = Rolling(big.m_GoOfNumberOfWin, "Label").GetComponent<IG_NumberAnimation>();
		// The temple is built before the root is activated, so its stages start wired too.
		if (temple) Temple(root);
		root.SetActive(true);

		Assert.True(Host.RunUntil(() => m_credit.text == Money(10000) && SpinEnabled(), 60));
	}

	/// <summary>The cheat menu and the sun temple: its bonus manager, the this-win label and three stages of 4, 4 and 2 statues.</summary>
	void Temple(GameObject root)
	{
		Go(root, "Camera").AddComponent<Camera>().gameObject.AddComponent<iG_CameraAspect>();
		GameObject panel = Go(root, "IG_CheatPanelPrefab");
		m_cheatBtn = Go(panel, "CheatBtn");
		m_cheatBtn.AddComponent<IG_CheatBtn>();
		Go(m_cheatBtn, "MenuBg");
		Add<UILabel>(Button<IG_CheatItemBtn>(m_cheatBtn, "Item"), "Label");
		// The cheat key handler receives the panel that holds the cheat button and its one item.
		Add<AmazonStar_CheatKeyHnd>(root, "CheatKey").m_cheatPanel = panel.AddComponent<IG_CheatPanel>();

		AmazonStar_BounsManager bouns = m_res.BounsManager = Add<AmazonStar_BounsManager>(root, "SunTemple");
		bouns.m_gObjLabelOfThisWin = (m_thisWin = Add<UILabel>(bouns.gameObject, "ThisWin")).gameObject;
		// A one-entry atlas array whose entry is null.
		m_res.m_atlasOfBounsGame = new UIAtlas[1];
		m_stages = new AmazonStar_Bouns_GameControlTemplate[] { Add<AmazonStar_Bouns01_GameControl>(bouns.gameObject, "Bouns01"),
			Add<AmazonStar_Bouns02_GameControl>(bouns.gameObject, "Bouns02"), Add<AmazonStar_Bouns03_GameControl>(bouns.gameObject, "Bouns03") };
		bouns.m_bounsLvControl = m_stages;
		m_bgm = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
		m_statues = new UIButton[3][];
		for (int s = 0; s < 3; s++)
		{
			m_stages[s].m_bounsManager = bouns;
			// A statue: its button, and below it the sprite that plays its clips.
			m_statues[s] = Enumerable.Range(0, s < 2 ? 4 : 2).Select(i => Add<UIButton>(m_stages[s].gameObject, "Statue" + i)).ToArray();
			foreach (UIButton b in m_statues[s]) Add<UISprite>(b.gameObject, "Sprite").gameObject.AddComponent<AmazonStar_UISpriteAnimation>();
			// Only stages whose control is an AmazonStar_Bouns01_GameControl, by type or by
			// derivation, receive the buttons, music and stage-change tween here.
			if (m_stages[s] is AmazonStar_Bouns01_GameControl stage)
			{
				stage.m_statues = m_statues[s];
				stage.m_bgm = m_bgm[s];
				stage.m_changeEffect = Add<TweenScale>(stage.gameObject, "StageChange");
			}
		}
		AmazonStar_Bouns03_GameControl last = (AmazonStar_Bouns03_GameControl)m_stages[2];
		last.m_bgm = m_bgm[2];
		// The last stage's statues are StatueControl components on each statue's Sprite child,
		// each linked to its button below.
		last.m_statues = m_statues[2].Select(b => b.transform.Find("Sprite").gameObject.AddComponent<AmazonStar_Bouns03_StatueControl>()).ToArray();
		for (int i = 0; i < 2; i++) last.m_statues[i].m_Button = m_statues[2][i];
	}

	bool SpinEnabled() { return m_spin.GetComponent<UIButton>().isEnabled; }

	/// <summary>
	/// A statue's face is the sprite name of its child Sprite, e.g. "Statue_0" closed or
	/// "Bouns_33_9" on the last frame of symbol 33.
	/// </summary>
	static string Statue(UIButton statue) { return statue.transform.Find("Sprite").GetComponent<UISprite>().spriteName; }

	string[] Shown() { return m_res.MainSymbol.Select(s => s.spriteName).ToArray(); }

	[Fact]
	public void SpinTakesTheBetStopsOnTheDrawnFaceAndPaysItsWin()
	{
		Open();
		// The joined face is on the reels and the bar bets 1 a line on 5 lines.
		Assert.Equal(AmazonStar_GameData.m_recoverData.m_vecLastMainSymbols.Select(s => "Symbol_" + s), Shown());
		// Seed 3 with the normal cheat; m_MainGameSpin is cleared so RunUntil waits for this
		// spin's result.
		Random.seed = 3;
		AmazonStar_Join_Send.Instance.Send_Cheat(AmazonStar_CheatKeyHnd.CHEAT_NORMAL);
		AmazonStar_GameData.m_MainGameSpin = null;
		Assert.True(UIStandIn.Tap(m_spin));
		Host.Frame();
		// One frame after the tap the bet of 5 is already taken.
		Assert.Equal(Money(10000 - 5), m_credit.text);
		Assert.True(Host.RunUntil(() => AmazonStar_GameData.m_MainGameSpin != null, 10));
		iG16_MainGameSpin spin = AmazonStar_GameData.m_MainGameSpin;
		// The cheat lines up the middle row: it pays its animal's odds on the line bet of 1.
		Assert.Contains(spin.m_vecWinLines, l => l.m_lineIndex == 0 && l.m_lineWin == AmazonStar_GameData.m_gameSetting.m_vecMainSymbolOdds[spin.m_vecMainSymbols[4]]);
		int win = spin.m_iWin;
		// Line wins are paid on the line bet of 1, the scatter on the total bet of 5: scatter odds
		// 2 with no lines would give 10.
		Assert.Equal(spin.m_vecWinLines.Sum(l => l.m_lineWin) + spin.m_iScatterOdds * 5, win);
		Assert.True(win < 50, "seed 3 draws no big win");

		Assert.True(Host.RunUntil(() => m_credit.text == Money(10000 - 5 + win) && SpinEnabled(), 300));
		Assert.Equal(spin.m_vecMainSymbols.Select(s => "Symbol_" + s), Shown());
		Assert.Equal(Money(win), m_win.text);
		// The server's own money agrees with the credit shown.
		Assert.Equal(10000 - 5 + win, AmazonStar_LocalSever.Instance.Money);

		// The round is over: the next spin is taken.
		Assert.True(UIStandIn.Tap(m_spin));
		Host.Frame();
		Assert.Equal(Money(10000 - 10 + win), m_credit.text);
	}

	[Fact]
	public void AWholeBoardOfOneAnimalPaysItsHoldOddsOnTheTotalBetWithTheBigWin()
	{
		Open();
		// The eagle cheat fills the board with symbol 5, which is paid as a hold win rather than
		// by lines.
		AmazonStar_Join_Send.Instance.Send_Cheat(AmazonStar_CheatKeyHnd.CHEAT_ALL_KIND_EAGLE);
		Assert.True(UIStandIn.Tap(m_spin));
		Assert.True(Host.RunUntil(() => m_bigWin.activeSelf, 120));
		iG16_MainGameSpin spin = AmazonStar_GameData.m_MainGameSpin;
		Assert.Equal(5, spin.m_iHoldSymbol);
		Assert.Empty(spin.m_vecWinLines);
		int win = spin.m_iWin;
		// At least 200 times the total bet of 5, that is 1000.
		Assert.True(win >= 200 * 5);
		Assert.All(Shown(), s => Assert.Equal("Symbol_5", s));
		// 200 times the bet: the mega win, and no spin until it has counted up.
		Assert.True(m_bigWin.transform.Find("MegaWin").gameObject.activeSelf);
		Assert.False(SpinEnabled());
		// Up to 300 frames for the count to finish, the big win to close and spin to come back.
		Assert.True(Host.RunUntil(() => !m_bigWin.activeSelf && SpinEnabled() && m_credit.text == Money(10000 - 5 + win), 300));
	}

	[Fact]
	public void ThreeFreeMarksRunEightFreeSpinsByThemselvesAndPayTheirWins()
	{
		Open();
		Random.seed = 5;
		// The free-game cheat with seed 5; the free-times label shows once the free game begins.
		AmazonStar_Join_Send.Instance.Send_Cheat(AmazonStar_CheatKeyHnd.CHEAT_FREEGAME);
		Assert.True(UIStandIn.Tap(m_spin));
		Assert.True(Host.RunUntil(() => m_res.FreeGameTimes.gameObject.activeSelf, 120));
		iG16_MainGameSpin spin = AmazonStar_GameData.m_MainGameSpin;
		Assert.Equal(AmazonStar_GameManager.GAME_STATE_FREE, spin.m_iNextGameState);
		// Three cells show the free mark Special_1.
		Assert.Equal(3, m_res.SpecialSymbol.Count(s => s.enabled && s.spriteName == "Special_1"));
		int mainWin = spin.m_iWin;
		Assert.Equal(AmazonStar_LocalSever.SCATTER_ODDS, spin.m_iScatterOdds);

		Assert.True(Host.RunUntil(() => m_res.FreeGameTimes.text == "0", 1500));
		// Spin stays disabled while the free spins play by themselves.
		Assert.False(SpinEnabled());
		iG16_FreeGame free = AmazonStar_GameData.m_FreeGame;
		Assert.Equal(8, free.m_iTotalTimes);
		Assert.Equal(AmazonStar_GameManager.GAME_STATE_MAIN, free.m_iNextGameState);
		Assert.True(Host.RunUntil(() => !m_res.FreeGameTimes.gameObject.activeSelf && SpinEnabled(), 600));
		// Credit holds both wins, while the win label shows only the free game's total.
		Assert.Equal(Money(10000 - 5 + mainWin + free.m_iTotalWin), m_credit.text);
		Assert.Equal(Money(free.m_iTotalWin), m_win.text);
	}

	[Fact]
	public void TheLocalServerRefusesBetsOutOfTheThemeAndTakesNothing()
	{
		Open();
		List<int> errors = new List<int>();
		// Records the first int of each reply, the result code the server sends back.
		iG_cmdSender.Instance.setRecvFunc(cmd => errors.Add(cmd.ReadInt32()));
		// -1 is negative, 0 is below the minimum and 21 is above the maximum line bet.
		foreach (int lineBet in new[] { -1, 0, 21 })
			AmazonStar_Join_Send.Instance.Send_MainGame_Spin(lineBet);
		// A free spin outside a free game is refused as well.
		AmazonStar_Join_Send.Instance.Send_FreeGame_Spin();
		Host.Frames(5);
		Assert.Equal(new[] { AmazonStar_Protocol.SPIN_FAILED_MINUS_BET, AmazonStar_Protocol.SPIN_FAILED_LESS_MINBET,
			AmazonStar_Protocol.SPIN_FAILED_OVER_MAXBET, AmazonStar_Protocol.FREE_FAILED_UNKNOWN }, errors);
		// No bet was taken from the server's money.
		Assert.Equal(10000, AmazonStar_LocalSever.Instance.Money);
	}

	[Fact]
	public void TheSunTemplePaysEveryPickThroughItsThreeStagesToTheLastPrizeAndShowsTheTotal()
	{
		Open(true);
		Random.seed = 7;
		// The cheat menu's fixed temple: stages 1 and 2 hide star, sun, leave, star; stage 3 sun, leave.
		Assert.True(UIStandIn.Tap(m_cheatBtn));
		Host.Frame();
		// Single requires exactly one cheat item with that label, and tapping it sets up the
		// temple's fixed picks for the next spin.
		Assert.True(UIStandIn.Tap(m_cheatBtn.GetComponentsInChildren<IG_CheatItemBtn>().Single(b => b.GetComponentInChildren<UILabel>().text == "CHEAT_BONUS_ALL_PASS")));
		Assert.True(UIStandIn.Tap(m_spin));
		Assert.True(Host.RunUntil(() => m_stages[0].gameObject.activeInHierarchy, 300));
		// The credit after the main spin, before any temple prize.
		int money = 10000 - 5 + AmazonStar_GameData.m_MainGameSpin.m_iWin;
		Assert.Equal(AmazonStar_GameManager.GAME_STATE_SUNTEMPLE, AmazonStar_GameData.m_MainGameSpin.m_iNextGameState);
		AudioSource music = m_res.SoundManager.transform.Find("musicAudioSource").GetComponent<AudioSource>();

		// Each pick (stage, statue, symbol, odds of the bet 5) opens its statue, shows and pays its win and the total.
		int total = 0;
		// Stages 1 and 2 are picked at statues 0 and 1, stage 3 at statue 0; the picks pay
		// 2+5+2+5+5 = 19 times the bet, 95 credits.
		foreach ((int s, int i, int symbol, int odds) in new[] { (0, 0, 32, 2), (0, 1, 33, 5), (1, 0, 32, 2), (1, 1, 33, 5), (2, 0, 33, 5) })
		{
			Assert.True(Host.RunUntil(() => m_stages[s].gameObject.activeInHierarchy && m_statues[s][i].isEnabled, 300));
			// Each stage plays its own music clip on the manager's music source.
			Assert.Same(m_bgm[s], music.clip);
			Assert.False(SpinEnabled());
			// When a stage opens, all of its statues show the closed face.
			if (i == 0) Assert.All(m_statues[s], b => Assert.Equal("Statue_0", Statue(b)));
			Assert.True(UIStandIn.Tap(m_statues[s][i]));
			total += odds * 5;
			// The statue has reached the last frame of its symbol, the this-win label shows the
			// pick's prize and both the win label and the server's money include the running
			// total.
			Assert.True(Host.RunUntil(() => Statue(m_statues[s][i]) == "Bouns_" + symbol + "_9" && m_thisWin.text == Money(odds * 5)
				&& m_win.text == Money(total) && AmazonStar_LocalSever.Instance.Money == money + total, 300));
		}
		// The first two stages are hidden once play has moved on to the last.
		Assert.False(m_stages[0].gameObject.activeSelf || m_stages[1].gameObject.activeSelf);

		// The last stage's sun opens the last prize on the same statue; the total (39 times the bet) shows the big win.
		total += 20 * 5;
		Assert.True(Host.RunUntil(() => Statue(m_statues[2][0]) == "Bouns_35_9" && m_thisWin.text == Money(100), 300));
		Assert.True(Host.RunUntil(() => m_bigWin.activeSelf, 300));
		Assert.True(Host.RunUntil(() => !m_res.BounsManager.gameObject.activeSelf && SpinEnabled(), 600));
		Assert.Equal(Money(total), m_win.text);
		Assert.Equal(Money(money + total), m_credit.text);
		Assert.Equal(money + total, AmazonStar_LocalSever.Instance.Money);
	}
}
