using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using lannelio;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Obvodex in local mode: the scene's objects (Obvodex_MainGame and Obvodex_FreeGame with the
/// displays they share, Obvodex_GlobalResource, five reels of four real and four fake sprites, the
/// slot bar, the top bar) are built as the scene holds them, the game joins Obvodex_LocalSever and
/// the user spins with the slot bar's button.
/// </summary>
public class ObvodexTests
{
	Obvodex_MainGame m_main;
	Obvodex_WheelScrollMgr m_reels;
	UILabel m_credit, m_win, m_total;
	GameObject m_spin, m_positive, m_start;

	static GameObject Go(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static GameObject Button<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = Go(parent, name);
		go.AddComponent<UIButton>();
		go.AddComponent<T>();
		return go;
	}

	static int Length(string field)
	{
		switch (field)
		{
			case "DinosaurAnimation": case "Dinosaur": return 7;
			case "background": case "m_objWord": case "tweenscale": return 3;
			case "FreeWord": case "Font": return 2;
			case "ctrlRealSprite": case "ctrlFakeSprite": return 4;
			default: return 15;
		}
	}

	/// <summary>What the prefab gives a control: a child for each object or widget it links (lists
	/// filled), blank clips. Links to the bars and the game's managers are set by the test.</summary>
	static void Fill(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			object v = f.GetValue(c);
			if (t == typeof(AudioClip) && v == null) f.SetValue(c, new AudioClip());
			else if (t.IsArray && t.GetElementType() != typeof(int) && (v == null || ((Array)v).Cast<object>().All(e => e == null)))
			{
				Array a = Array.CreateInstance(t.GetElementType(), v == null ? Length(f.Name) : ((Array)v).Length);
				for (int i = 0; i < a.Length; i++) a.SetValue(Make(c, f.Name + i, t.GetElementType()), i);
				f.SetValue(c, a);
			}
			else if (v == null && (t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !LINKS.Contains(t.Name))))
				f.SetValue(c, Make(c, f.Name, t));
		}
	}

	static readonly string[] LINKS = { "IG_TopBar", "IG_SlotBar", "Obvodex_MainGame", "Obvodex_FreeGame", "Obvodex_GlobalResource", "Obvodex_WheelScrollMgr" };

	static object Make(Component parent, string name, Type t)
	{
		GameObject go = Go(parent.gameObject, name);
		if (t == typeof(GameObject)) return go;
		if (t == typeof(iG_UISpriteAnimation) || t == typeof(IG_NumberAnimation)) go.AddComponent(t == typeof(IG_NumberAnimation) ? typeof(UILabel) : typeof(UISprite));
		Component made = go.AddComponent(t);
		if (t.Name.StartsWith("Obvodex_")) Fill(made);
		return made;
	}

	static int Number(UILabel label)
	{
		return int.Parse(label.text, NumberStyles.Number, CultureInfo.CurrentCulture);
	}

	string State
	{
		get { return typeof(Obvodex_MainGame).GetField("m_stu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_main).ToString(); }
	}

	/// <summary>Builds the scene and runs it until the local join has the game waiting for a spin.</summary>
	void Open()
	{
		Host.Reset();
		ClientNetwork.DestroyInstance();
		Assert.True(iG_cmdSender.Instance.isLocalMode);
		// The game lowers the join flag when it leaves the theme (OnExitThemeCB).
		Obvodex_GameData.m_bJoinLobbyComplete = false;
		Obvodex_GameData.m_remainderFreeCounts = 0;
		new GameObject("SoundManager").AddComponent<SoundManager>();
		new GameObject("ScreenSleep").AddComponent<iG_ScreenSleepCtrl>();

		GameObject root = Go(null, "UI Root");
		root.SetActive(false);
		IG_TopBar top = Go(root, "TopBar").AddComponent<IG_TopBar>();
		GameObject t = top.gameObject;
		m_credit = Go(Go(t, "Credit"), "Number").AddComponent<UILabel>();
		m_credit.text = "0";
		m_credit.gameObject.AddComponent<IG_NumberAnimation>();
		Button<IG_TopBarHomeBtn>(t, "HomeBtn");
		Button<IG_TopBarInfoBtn>(t, "InfoBtn");
		GameObject speaker = Go(Go(t, "Setting"), "Speaker");
		Go(speaker, "OnBtn").AddComponent<UIButton>();
		Go(speaker, "OffBtn").AddComponent<UIButton>();
		top.m_settingBtn = t.transform.Find("Setting").gameObject;
		foreach (string n in new[] { "m_systemnewbtn", "m_speaker", "m_plus", "m_game_up_bar", "m_history", "m_closebutton" })
			typeof(IG_TopBar).GetField(n).SetValue(top, Go(t, n));

		GameObject bar = Go(root, "SlotBar");
		GameObject play = Go(bar, "Play");
		Go(play, "Label").AddComponent<UILabel>();
		Button<IG_SlotBarNegativeBtn>(play, "Negative");
		m_positive = Button<IG_SlotBarPositiveBtn>(play, "Positive");
		m_total = Go(Go(bar, "TotalPlay"), "Label").AddComponent<UILabel>();
		m_win = Go(Go(bar, "Win"), "Label").AddComponent<UILabel>();
		m_win.gameObject.AddComponent<IG_NumberAnimation>();
		m_spin = Button<IG_SlotBarSpinBtn>(bar, "SpinBtn");
		m_start = Button<IG_SlotBarStartBtn>(bar, "StartBtn");
		Go(Button<IG_SlotBarAutoSpinBtn>(bar, "AutoSpinBtn"), "Label").AddComponent<UILabel>();
		Button<IG_SlotBarTakeBtn>(bar, "TakeBtn");
		GameObject panel = Go(bar, "AutoSpinPanel");
		for (int i = 1; i <= 4; i++) Go(Button<IG_SlotBarSpinNumBtn>(panel, "Spin" + i + "Btn"), "Label").AddComponent<UILabel>();

		Obvodex_GlobalResource res = Go(root, "GlobalResource").AddComponent<Obvodex_GlobalResource>();
		res.TopBar = top;
		res.SlotBar = bar.AddComponent<IG_SlotBar>();
		res.SlotBar.m_iLines = 15;
		res.SndMgr = Go(root, "Sound").AddComponent<Obvodex_SoundMgr>();
		Fill(res.SndMgr);
		m_reels = res.SpinReelCtrl = (Obvodex_WheelScrollMgr)Make(res, "Reels", typeof(Obvodex_WheelScrollMgr));
		foreach (Obvodex_WheelScroll wheel in m_reels.WheelScroll)
		{
			// Sprites 0 to 2 are the bottom, middle and top rows, 3 the spare above; the fake set
			// stands above the real one.
			for (int i = 0; i < 4; i++)
			{
				wheel.ctrlRealSprite[i].transform.localPosition = new Vector3(0, -141 + 141 * i, 0);
				wheel.ctrlFakeSprite[i].transform.localPosition = new Vector3(0, 423 + 141 * i, 0);
			}
		}
		res.YouWinHnd = (Obvodex_YouWinHnd)Make(res, "YouWin", typeof(Obvodex_YouWinHnd));
		res.HitBox = (Obvodex_HitBoxShow)Make(res, "HitBox", typeof(Obvodex_HitBoxShow));
		GameObject game = Go(root, "Game");
		res.FreeGameMgr = (Obvodex_FreeGame)Make(res, "FreeGame", typeof(Obvodex_FreeGame));
		m_main = res.MainGameMgr = Go(game, "MainGame").AddComponent<Obvodex_MainGame>();
		m_main.BoxShow = res.HitBox;
		Fill(m_main);
		m_main.FreeGame = res.FreeGameMgr;
		m_main.TotalPlay = m_total;
		for (int i = 0; i < 15; i++) Go(m_main.BombBox.gameObject, "Bomb" + i);
		m_reels.BombBox = m_main.BombBox;
		// The dinosaur's animations play their two frames once.
		UIAtlas atlas = Go(root, "Atlas").AddComponent<UIAtlas>();
		atlas.spriteList.Add(new UISpriteData { name = "dino_0" });
		atlas.spriteList.Add(new UISpriteData { name = "dino_1" });
		foreach (iG_UISpriteAnimation ani in m_main.Dinosaur.DinosaurAnimation)
		{
			ani.sprite.atlas = atlas;
			ani.m_Loop = false;
		}
		foreach (GameObject number in m_main.LineNumShow.LineNumber)
			for (int i = 0; i < 3; i++) Go(number, "State" + i);
		// The free game shows the main game's displays.
		foreach (FieldInfo f in typeof(Obvodex_FreeGame).GetFields().Where(f => f.FieldType.Name.StartsWith("Obvodex_")))
			f.SetValue(res.FreeGameMgr, typeof(Obvodex_MainGame).GetField(f.Name).GetValue(m_main));
		root.SetActive(true);

		Assert.True(Host.RunUntil(() => State == "WAIT_SPIN_CLICK", 300));
		Host.Frame();
	}

	/// <summary>The sprite name each face code shows in the main game.</summary>
	static readonly string[] SPRITES = { "", "symbol_Wild", "symbol_Luara", "symbol_Darky", "symbol_Car", "symbol_Clock", "symbol_Whip",
		"symbol_Poker_A", "symbol_Poker_K", "symbol_Poker_Q", "symbol_Poker_J", "symbol_Poker_10", "symbol_Poker_9", "symbol_FreeGame" };

	[Fact]
	public void ASpinTakesTheBetStopsOnTheServersFaceAndPaysItsWin()
	{
		Open();
		Assert.Equal(10000, Number(m_credit));
		Assert.Equal("15", m_total.text);

		// Seeded so that the spins run without the dinosaur and one of them wins.
		UnityEngine.Random.seed = 1;
		int wins = 0;
		for (int round = 0; round < 8 && wins == 0; round++)
		{
			int before = Number(m_credit);
			Assert.True(UIStandIn.Tap(m_spin));
			Assert.True(Host.RunUntil(() => State == "DO_STOP", 30));
			if (round == 0)
			{
				// The same button stops the turning reels: all land at once, where their own
				// staggered stops take some 80 frames.
				Host.Frame();
				Assert.True(UIStandIn.Tap(m_spin));
				Assert.True(Host.RunUntil(() => State != "DO_STOP", 4));
			}
			Assert.True(Host.RunUntil(() => State == "WAIT_SPIN_CLICK", 3000), State);
			iG11_WinInfo info = Obvodex_GameData.m_sMWinInfo;
			Assert.Equal(info.m_iSymPreWild, info.m_iSymFinalWild);
			// The reels show the face the server drew.
			for (int cell = 0; cell < 15; cell++)
				Assert.Equal(SPRITES[info.m_iSymFinalWild[cell]], m_reels.getSymbolSprite(cell).spriteName);
			int win = Obvodex_LocalSever.SumWin(info);
			Assert.Equal(win, Obvodex_GameData.m_totalWin);
			Assert.Equal(win, Number(m_win));
			Assert.Equal(before - 15 + win, Number(m_credit));
			wins += win > 0 ? 1 : 0;
		}
		Assert.True(wins > 0);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
	}

	/// <summary>
	/// The jackpot shown depends on the total play: nothing below 75, half the board from 75, the
	/// whole board from 150; the bet buttons step 15 a level (1 to 10 a line).
	/// </summary>
	[Fact]
	public void TheJackpotShownFollowsTheTotalPlayTiers()
	{
		Open();
		int board = Obvodex_GameData.m_curJPBoardValue;
		Assert.True(board > 0);
		int[] shown = new int[10];
		for (int level = 0; level < 10; level++)
		{
			if (level > 0) Assert.True(UIStandIn.Tap(m_positive));
			Host.Frames(2);
			Assert.Equal(((level + 1) * 15).ToString(), m_total.text);
			shown[level] = int.Parse(m_main.Jp.text);
		}
		Assert.Equal(new[] { 0, 0, 0, 0, board / 2, board / 2, board / 2, board / 2, board / 2, board }, shown);
	}

	/// <summary>
	/// Three free-game symbols start the free game at the start button: 15 free spins on the
	/// round's bet, after which the balance holds the main and the free wins and the slot bar shows
	/// their sum.
	/// </summary>
	[Fact]
	public void ThreeFreeGameSymbolsPlayTheFreeSpinsAndPayThem()
	{
		Open();
		UnityEngine.Random.seed = 3;
		int before = 0;
		for (int round = 0; round < 20 && State != "CHK_FREEGAME_END"; round++)
		{
			before = Number(m_credit);
			Assert.True(UIStandIn.Tap(m_spin));
			Assert.True(Host.RunUntil(() => State == "DO_STOP", 30));
			Assert.True(Host.RunUntil(() => State == "WAIT_SPIN_CLICK" || State == "CHK_FREEGAME_END", 3000), State);
		}
		Assert.Equal("CHK_FREEGAME_END", State);
		Assert.True(Obvodex_GameData.m_sMWinInfo.m_cFreeScattorIs.Count(c => c != 0) >= 3);
		FieldInfo free = typeof(Obvodex_FreeGame).GetField("m_iStu", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.True(Host.RunUntil(() => free.GetValue(m_main.FreeGame).ToString() == "WAIT_FREEGAME_START_CLICK", 600));
		Host.Frame();
		Assert.True(UIStandIn.Tap(m_start));
		Assert.True(Host.RunUntil(() => State == "WAIT_SPIN_CLICK", 60000), State);
		Assert.Equal(0, Obvodex_GameData.m_remainderFreeCounts);
		int total = Obvodex_GameData.m_iMainTotalWin + Obvodex_GameData.m_iFreeTotalWin;
		Assert.True(Obvodex_GameData.m_iFreeTotalWin > 0);
		Assert.Equal(before - 15 + total, Number(m_credit));
		Assert.Equal(total, Number(m_win));
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
	}
}
