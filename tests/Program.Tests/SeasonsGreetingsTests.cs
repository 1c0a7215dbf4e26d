using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using lannelio;
using NGUIStandIn;
using SeasonsGreetings;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// SeasonsGreetings in local mode: the objects its stages find by name (reels, frames, lines, bulbs,
/// the fever, Xmas, Lion and Kitchen panels, the big win, the top and slot bars, the cheat panel)
/// are built as the scene holds them, SG_GameApp joins the local server and the user plays with the
/// bars. The game's own waits (waitTime) count wall-clock milliseconds, so frames run with the clock.
/// </summary>
public class SeasonsGreetingsTests
{
	static readonly Assembly Game = typeof(Sound).Assembly;
	GameObject m_root, m_spin, m_positive, m_negative, m_start, m_take;
	UILabel m_credit, m_win, m_play, m_total;
	UIAtlas m_atlas;
	readonly List<GameObject> m_cells = new List<GameObject>();
	bool m_listened, m_fever;
	int m_bonusWin;

	static Type T(string name) { return Game.GetType("SeasonsGreetings." + name); }

	// a field or property of an object (or, given a type, a static one), private ones too
	static object Get(object o, string name)
	{
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		for (Type t = o as Type ?? o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, all);
			if (f != null) return f.GetValue(o is Type ? null : o);
			PropertyInfo p = t.GetProperty(name, all);
			if (p != null) return p.GetValue(o is Type ? null : o);
		}
		throw new MissingMemberException(name);
	}

	static object App { get { return Get(T("SG_GameApp"), "instance"); } }
	static CMD_JoinLobbyComplete Join { get { return (CMD_JoinLobbyComplete)Get(App, "m_cmdJoinLobbyComplete"); } }
	static LocalUserClient Account { get { return (LocalUserClient)Get(Get(T("SGGameClient"), "Instance"), "m_userClient"); } }
	static string Stage { get { return Get(Get(App, "fsm"), "curStage").GetType().Name; } }
	static string MainState
	{
		get { Delegate d = App == null ? null : (Delegate)Get(Get(Get(App, "mainGameStage"), "m_state"), "state"); return d == null ? null : d.Method.Name; }
	}

	// a child of the root by path, made with its components as needed
	GameObject Go(string path, params Type[] comps)
	{
		Transform t = m_root.transform;
		foreach (string n in path.Split('/'))
		{
			Transform c = t.Find(n);
			if (c == null) { c = new GameObject(n).transform; c.parent = t; }
			t = c;
		}
		foreach (Type c in comps) t.gameObject.AddComponent(c);
		return t.gameObject;
	}

	GameObject Sprite(string path, float x = 0, float y = 0)
	{
		GameObject go = Go(path);
		go.AddComponent<UISprite>().atlas = m_atlas;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	GameObject Button<T>(string path) where T : Component { return Go(path, typeof(UIButton), typeof(T)); }

	UILabel Label(string path, bool rolling = false)
	{
		UILabel label = Go(path, typeof(UILabel)).GetComponent<UILabel>();
		label.text = "0";
		if (rolling) label.gameObject.AddComponent<IG_NumberAnimation>();
		return label;
	}

	static void Paths(string format, int count, Action<string> make) { for (int i = 1; i <= count; i++) make(string.Format(format, i)); }

	/// <summary>Builds the scene and runs it until the local join has the main game waiting for a spin.</summary>
	void Open()
	{
		// The game leaves the theme as its home button does (SGGameClient.Leave runs OnExitThemeCB).
		T("SGGameClient").GetMethod("Leave").Invoke(Get(T("SGGameClient"), "Instance"), null);
		AppWorld.Start();
		ClientNetwork.DestroyInstance();
		m_root = new GameObject("UI Root");
		m_root.SetActive(false);
		m_atlas = m_root.AddComponent<UIAtlas>();
		foreach (string p in new[] { "symbol_bonus_a", "symbol_bonus_b", "symbol_bonus_c", "symbol_bonus_d", "TaichiA_", "TaichiB_", "Bonus2_Hide_Effect_" })
			for (int i = 1; i <= 2; i++) m_atlas.spriteList.Add(new UISpriteData { name = p + i });

		IG_TopBar top = Go("IG_TopBarPrefab").AddComponent<IG_TopBar>();
		m_credit = Label("IG_TopBarPrefab/Credit/Number", true);
		Button<IG_TopBarHomeBtn>("IG_TopBarPrefab/HomeBtn");
		Button<IG_TopBarInfoBtn>("IG_TopBarPrefab/InfoBtn");
		Go("IG_TopBarPrefab/Setting/Speaker/OnBtn", typeof(UIButton));
		Go("IG_TopBarPrefab/Setting/Speaker/OffBtn", typeof(UIButton));
		top.m_settingBtn = Go("IG_TopBarPrefab/Setting");
		foreach (string n in new[] { "m_systemnewbtn", "m_speaker", "m_plus", "m_game_up_bar", "m_history", "m_closebutton" })
			typeof(IG_TopBar).GetField(n).SetValue(top, Go("IG_TopBarPrefab/" + n));
		m_play = Label("IG_SlotBarPrefab/Play/Label");
		m_negative = Button<IG_SlotBarNegativeBtn>("IG_SlotBarPrefab/Play/Negative");
		m_positive = Button<IG_SlotBarPositiveBtn>("IG_SlotBarPrefab/Play/Positive");
		m_total = Label("IG_SlotBarPrefab/TotalPlay/Label");
		m_win = Label("IG_SlotBarPrefab/Win/Label", true);
		m_spin = Button<IG_SlotBarSpinBtn>("IG_SlotBarPrefab/SpinBtn");
		m_start = Button<IG_SlotBarStartBtn>("IG_SlotBarPrefab/StartBtn");
		m_take = Button<IG_SlotBarTakeBtn>("IG_SlotBarPrefab/TakeBtn");
		Label("IG_SlotBarPrefab/AutoSpinBtn/Label");
		Button<IG_SlotBarAutoSpinBtn>("IG_SlotBarPrefab/AutoSpinBtn");
		Paths("IG_SlotBarPrefab/AutoSpinPanel/Spin{0}Btn", 4, p => { Label(p + "/Label"); Button<IG_SlotBarSpinNumBtn>(p).GetComponent<IG_SlotBarSpinNumBtn>().m_iSpinNumber = 2; });
		Go("IG_SlotBarPrefab", typeof(IG_SlotBar));
		Go("IG_CheatPanelPrefab/CheatBtn", typeof(IG_CheatBtn));
		Go("IG_CheatPanelPrefab/CheatBtn/MenuBg");
		Label("IG_CheatPanelPrefab/CheatBtn/Item/Label");
		Go("IG_CheatPanelPrefab/CheatBtn/Item", typeof(IG_CheatItemBtn));
		Go("IG_CheatPanelPrefab", typeof(IG_CheatPanel));

		// The main layers: 15 cells (cell = reel * 3 + row), their frames, listen and fever frames; 9 lines and bulbs.
		m_cells.Clear();
		for (int i = 0; i < 15; i++)
		{
			float x = i / 3 * 170, y = -(i % 3) * 142;
			GameObject cell = Go("Panel10_Symbols/SymbolSlot" + (i + 1));
			cell.transform.localPosition = new Vector3(x, y, 0);
			foreach (string c in new[] { "SymbolAnimation_bonus", "SymbolAnimation_wild", "SymbolFlash", "FakeSpin", "SpinPanel/SpinSymbol_1", "SpinPanel/SpinSymbol_2", "SpinPanel/SpinSymbol_3" })
				Sprite("Panel10_Symbols/SymbolSlot" + (i + 1) + "/" + c);
			cell.AddComponent(T("SlotCtl"));
			m_cells.Add(cell);
			Go("Panel30_FrameBox/w" + (i + 1), typeof(FrameCtl)).transform.localPosition = new Vector3(x, y, 0);
			Sprite("Panel240_ListenFrame/f" + (i + 1), x, y);
			Sprite("Panel35_FeverFrame/fv" + (i + 1), x, y);
			Sprite("Panel36_FeverNumbers/fvNum" + (i + 1), x, y);
		}
		Paths("Panel60_Bulbs/Bulb{0}", 9, p => { Sprite(p + "/Left"); Sprite(p + "/Right"); Go(p, typeof(BulbCtl)); });
		Paths("Panel50_Lines/Line{0}", 9, p => Go(p, typeof(LineCtrl)));
		Go("Panel01_Background");
		Go("Panel20_FrameBorder");
		foreach (string p in new[] { "you", "win", "SymbolPanel/s1", "SymbolPanel/s2", "SymbolPanel/s3", "SymbolPanel/s4", "SymbolPanel/s5", "SymbolPanel/s6", "SymbolPanel/s7", "bonus_win_bonus", "bonus_win_win" })
			Sprite("Panel220_BigWin/" + p);
		Label("Panel220_BigWin/WinNumber");
		foreach (string p in new[] { "Panel230_Entry/BonusLogo", "Panel230_Entry/s1", "Panel230_Entry/s2", "Panel230_Entry/s4", "BonusTransEntry", "Panel150_Info", "FeverEntry" }) Go(p);

		// Xmas: the odds table, the phase, the wheel of 7 slots, its arrow and item win.
		Paths("Panel70_Bonus1/Bonus1OddsTable/odds{0}", 7, p => Label(p));
		foreach (string n in new[] { "icon", "focus", "flash" }) Paths("Panel70_Bonus1/Bonus1OddsTable/" + n + "{0}", 7, p => Sprite(p));
		Go("Panel70_Bonus1/Bonus1_Phase/PhaseBg");
		Go("Panel70_Bonus1/Bonus1_Phase/PhaseMultiplier");
		Sprite("Panel70_Bonus1/SpinContainer/Bonus1Spin_1");
		Paths("Panel70_Bonus1/SpinContainer/Bonus1SpinItem{0}", 7, p => {
			foreach (string n in new[] { "none", "x1", "x2", "x3", "odds1", "odds2", "odds3", "odds4", "odds5", "odds6", "odds7", "exit" }) Sprite(p + "/" + n);
		});
		Sprite("Panel70_Bonus1/Bonus1Arrow");
		Label("Panel70_Bonus1/Bonus1ItemWin");

		// Lion: 24 squares, the odds, the win, the reel of steps, the walking lion and the sweet.
		for (int i = 0; i < 24; i++)
		{
			string s = "Panel80_Bonus2/MapItems/Bonus2Items_" + i + "/";
			Go(s).transform.localPosition = new Vector3(i * 60, 0, 0);
			Label(s + "WinNumber");
			foreach (string n in new[] { "TaichiDisk/Taichi", "TaichiDisk/HideLight", "Event_Surprise", "Event_Question" }) Sprite(s + n);
			foreach (string n in new[] { "TaichiDisk/lion", "lion", "TargetArrow/arrow_1", "TargetArrow/arrow_2" }) Go(s + n);
			Paths(s + "lionGetPrize/s{0}", 5, p => Go(p));
			Paths(s + "s{0}", 6, p => Go(p));
		}
		Go("Panel80_Bonus2/DarkMask");
		Label("Panel80_Bonus2/WinNumber");
		Paths("Panel80_Bonus2/WinNumber/WinSymbol/s{0}", 7, p => Go(p));
		Sprite("Panel80_Bonus2/Surprise");
		Paths("Panel80_Bonus2/Bonus2Odds/num{0}", 5, p => Label(p));
		Paths("Panel80_Bonus2/Bonus2Odds/odds{0}", 5, p => { Sprite(p); Go(p + "/light"); });
		Sprite("Panel80_Bonus2/Bonus2Odds/effect/ani1");
		Go("Panel80_Bonus2/Bonus2_Sweet");
		Go("Panel80_Bonus2/Bonus2LionWalking");
		Paths("Panel80_Bonus2/Bonus2Reel/Bonus2ReelClip/symbols_panel/symbol_{0}", 3, p => Sprite(p));

		// Kitchen: five disks, the odds table, the oven and the item win.
		Paths("Panel90_Bonus3/DiskPanel/Disk{0}", 5, p => { Sprite(p, p[p.Length - 1] * 200); Go(p, typeof(UIButton), typeof(BoxCollider2D)); Go(p + "/Arrow"); });
		Paths("Panel90_Bonus3/Bonus3_OddsTable/OddsNum/odds{0}Num", 6, p => Label(p));
		Paths("Panel90_Bonus3/Bonus3_OddsTable/OddsIcon/odds{0}", 6, p => Go(p));
		foreach (string n in new[] { "Bonus3_oven_open/OvenResult", "Bonus3_oven_open/BadChickenAniamtion", "Bonus3_oven_close/light" }) Sprite("Panel90_Bonus3/Bonus3_Oven/" + n);
		Label("Panel90_Bonus3/Bonus3ItemWin");

		Go("Sound", typeof(Sound));
		Go("GameApp", T("SG_GameApp"));
		m_root.SetActive(true);
		Assert.True(Until(() => MainState == "DO_WAIT_SPIN" && Number(m_credit) == 10000 && Enabled(m_spin) && Enabled(m_positive), 10), string.Join("\n", Host.Log.TakeLast(20)));
	}

	// frames until cond, the wall clock going on meanwhile
	static bool Until(Func<bool> cond, int seconds)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!cond())
		{
			if (DateTime.Now > end) return false;
			Host.Frame();
			Thread.Sleep(1);
		}
		return true;
	}

	static int Number(UILabel label) { return int.Parse(label.text, NumberStyles.Number, CultureInfo.CurrentCulture); }
	static bool Enabled(GameObject go) { return go.activeInHierarchy && go.GetComponent<UIButton>().isEnabled; }
	static void Tap(GameObject go) { Assert.True(UIStandIn.Tap(go), go.name); Host.Frame(); }

	// the symbols the 15 cells show
	int[] Face()
	{
		return m_cells.Select(c => Array.IndexOf(Define.TRANS_SYMBOL_ID_TO_SPRITE_NAME, c.transform.Find("SpinPanel").GetChild(1).GetComponent<UISprite>().spriteName)).ToArray();
	}

	// the 9 lines of a face, left to right, paid from the odds the join gave
	static int Lines(int[] face, int lineBet)
	{
		CMD_GameSetting s = Join.m_gameSetting;
		List<ushort>[] odds = { s.m_odds1Line, s.m_odds2Line, s.m_odds3Line, s.m_odds4Line, s.m_odds5Line, s.m_odds6Line, s.m_odds7Line };
		int win = 0;
		for (int l = 0; l < 9; l++)
		{
			int[] d = Define.LINE_DEF[l];
			int n = 1;
			while (n < 5 && face[d[n]] == face[d[0]]) n++;
			if (n >= 3 && face[d[0]] <= 7) win += odds[face[d[0]] - 1][n - 3] * lineBet;
		}
		return win;
	}

	void Cheat(string item)
	{
		Tap(Go("IG_CheatPanelPrefab/CheatBtn"));
		Tap(m_root.transform.Find("IG_CheatPanelPrefab/CheatBtn").GetComponentsInChildren<IG_CheatItemBtn>().First(b => b.transform.Find("Label").GetComponent<UILabel>().text == item).gameObject);
	}

	int Shown(string panel) { return m_root.transform.Find(panel).Cast<Transform>().Count(f => f.gameObject.activeSelf); }

	/// <summary>
	/// One spin as the user plays it, up to the main game waiting again: the start button and the
	/// take button when a stage offers them, a Kitchen disk when one can be picked. It notes whether
	/// a listen frame and the fever's frames showed, and the win a bonus's You Win counted up to.
	/// </summary>
	void Spin(Action watch = null)
	{
		m_listened = m_fever = false;
		m_bonusWin = 0;
		Tap(m_spin);
		Assert.True(Until(() =>
		{
			m_listened |= Shown("Panel240_ListenFrame") > 0;
			m_fever |= Shown("Panel35_FeverFrame") >= 5;
			if (watch != null) watch();
			GameObject disk = m_root.transform.Find("Panel90_Bonus3/DiskPanel").Cast<Transform>().Select(d => d.gameObject).FirstOrDefault(Enabled);
			if (Enabled(m_start)) Tap(m_start);
			else if (disk != null) Tap(disk);
			else if (Enabled(m_take))
			{
				m_bonusWin = Number(Go("Panel220_BigWin/WinNumber").GetComponent<UILabel>());
				Tap(m_take);
			}
			return MainState == "DO_WAIT_SPIN" && Stage == "MainGameStage" && Enabled(m_spin);
		}, 240), Stage + " " + MainState);
		Assert.True(Until(() => Number(m_credit) == Account.money, 5));
	}

	[Fact]
	public void JoinShowsItsFaceBetLevelsAndBalance()
	{
		Open();
		Assert.Equal(Join.m_recoverData.m_mainReelFace.Select(b => (int)b), Face());
		// The bar bets the first of the join's bet levels a line, on 9 lines.
		int level = Join.m_themeInfo.m_betLevel[0];
		Assert.Equal((level.ToString(), (level * 9).ToString()), (m_play.text, m_total.text));
		Assert.Equal(10000.ToString("N0"), m_credit.text);
	}

	[Fact]
	public void SpinsAtTwoBetsTakeTheBetAndPayTheLinesFromTheJoinOdds()
	{
		Open();
		UnityEngine.Random.seed = 13;
		bool listened = false;
		foreach (int lineBet in new[] { 1, 2 })
		{
			if (lineBet == 2) Tap(m_positive);
			Assert.Equal((lineBet * 9).ToString(), m_total.text);
			bool paid = false;
			for (int round = 0; round < 30 && !(paid && listened); round++)
			{
				int before = Account.money;
				Spin();
				int[] face = Face();
				Assert.True(face.Count(f => f == Define.SYMBOL_BONUS) < 3);
				int win = Lines(face, lineBet);
				Assert.Equal(win, Number(m_win));
				Assert.Equal(before - lineBet * 9 + win, Account.money);
				Assert.Equal(Account.money, Number(m_credit));
				paid |= win > 0;
				listened |= m_listened;
			}
			Assert.True(paid && listened);
		}
	}

	[Fact]
	public void BetButtonsTheGateAutoPlayAndTheInfoPage()
	{
		Open();
		Tap(m_positive);
		Tap(m_positive);
		Assert.Equal(("5", "45"), (m_play.text, m_total.text));
		Tap(m_negative);
		Assert.Equal(("2", "18"), (m_play.text, m_total.text));

		// Held down, spin opens the auto-spin panel; its button plays two spins by themselves.
		UnityEngine.Random.seed = 2;
		Assert.True(Until(() => Enabled(m_spin), 5));
		UIStandIn.Press(m_spin, true);
		Assert.True(Until(() => Go("IG_SlotBarPrefab/AutoSpinPanel").activeSelf, 5));
		UIStandIn.Press(m_spin, false);
		Tap(Go("IG_SlotBarPrefab/AutoSpinPanel/Spin1Btn"));
		int spins = 0;
		string last = null;
		Assert.True(Until(() =>
		{
			if (MainState == "DO_WAIT_SPIN_ACK_AND_ON_ROLLING" && last != MainState) spins++;
			last = MainState;
			return !(bool)Get(Get(App, "mainGameStage"), "beAutoPlaying") && MainState == "DO_WAIT_SPIN" && Enabled(m_spin);
		}, 60));
		Assert.Equal(2, spins);
		Assert.True(Until(() => Number(m_credit) == Account.money, 5));

		// The info button opens the info page and closes it again.
		GameObject info = Go("Panel150_Info"), infoBtn = Go("IG_TopBarPrefab/InfoBtn");
		Tap(infoBtn);
		Assert.True(Until(() => info.activeSelf && Enabled(infoBtn), 5));
		Tap(infoBtn);
		Assert.True(Until(() => !info.activeSelf, 5));

		// A balance that fell to 12 since the bar last saw it passes the gate, but the server
		// refuses to charge the bet of 18: confirming its message stops the reels on a fixed face.
		Account.SetMoney(12, null);
		Tap(m_spin);
		Assert.True(Until(() => AppWorld.Message == GameErrorCode.instance.GetMsg(GameErrorCode.BET_ERROR), 30));
		AppWorld.Press(AppWorld.Top.MessageUIConfirmButton);
		Assert.True(Until(() => MainState == "DO_WAIT_SPIN" && Enabled(m_spin) && Face().SequenceEqual(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 3, 2, 1, 4, 5, 5, 6 }), 240), MainState);
		Assert.Equal(12, Account.money);

		// Under the theme's minimum gate of 10 the spin is refused with a message.
		Account.SetMoney(9, null);
		Assert.True(Until(() => m_total.text == "9" && Enabled(m_spin), 5));
		Tap(m_spin);
		Assert.Equal(GameErrorCode.instance.GetMsg(GameErrorCode.BET_ERROR), AppWorld.Message);
		Assert.Equal(9, Account.money);
	}

	[Fact]
	public void AFeverHoldsItsSymbolRespinsToTheEndAndPaysTheLastFace()
	{
		Open();
		int before = Account.money;
		Cheat("Fever Lamp");
		Spin();
		Assert.True(m_fever);
		int[] face = Face();
		Assert.True(face.Count(f => f == Define.SYMBOL_LAMP) >= 5);
		int win = face.All(f => f == Define.SYMBOL_LAMP) ? Join.m_gameSetting.m_allSamePrizeOdds[Define.SYMBOL_LAMP - 1] * 9 : Lines(face, 1);
		Assert.Equal(win, Number(m_win));
		Assert.Equal(before - 9 + win, Account.money);
	}

	[Fact]
	public void XmasKitchenAndLionBonusesPlayToTheirEndAndPayTheTotalTheyShow()
	{
		Open();
		// Seed 9 draws a short Lion round with an x2 and two transfers, the last onto the sweet.
		UnityEngine.Random.seed = 9;
		foreach (string bonus in new[] { "Bonus2", "Bonus3", "Bonus1" })
		{
			int before = Account.money;
			Cheat(bonus);
			// The lion ends on the sweet: it swells as it pays the items left on the board.
			bool sweet = false;
			Transform cake = Go("Panel80_Bonus2/Bonus2_Sweet").transform;
			Spin(() => sweet |= cake.localScale.x > 1);
			Assert.True(sweet || bonus != "Bonus2");
			int[] face = Face();
			Assert.Equal(3, face.Count(f => f == Define.SYMBOL_BONUS));
			Assert.True(m_bonusWin > 0, bonus);
			if (bonus == "Bonus1")
			{
				// Each item the wheel hit is dimmed on the odds table, which shows the odds times
				// the round's extra odds; they add up to the total.
				int odds = 0;
				Paths("Panel70_Bonus1/Bonus1OddsTable/odds{0}", 7, p => odds += Go(p).GetComponent<UILabel>().alpha < 1 ? int.Parse(Go(p).GetComponent<UILabel>().text.Substring(1)) : 0);
				Assert.Equal(odds * 9, m_bonusWin);
			}
			Assert.Equal(before - 9 + Lines(face, 1) + m_bonusWin, Account.money);
		}
	}

	[Fact]
	public void ASecondKitchenBonusPlaysTheBurntTurkeyAgain()
	{
		Open();
		// The atlas gets three turkey frames, and the oven's animation reads its frames again.
		Paths("Food_Turkey_{0}", 3, n => m_atlas.spriteList.Add(new UISpriteData { name = n }));
		object turkey = Get(Get(Get(App, "bonusKitchenStage"), "m_bonus3Oven"), "m_failedAnima");
		foreach (string prefix in new[] { null, "Food_Turkey_" }) turkey.GetType().GetProperty("namePrefix").SetValue(turkey, prefix);
		UISprite sprite = Go("Panel90_Bonus3/Bonus3_Oven/Bonus3_oven_open/BadChickenAniamtion").GetComponent<UISprite>();
		// Every Kitchen bonus ends on the burnt turkey; each time its frames run on past the first.
		for (int round = 0; round < 2; round++)
		{
			var shown = new HashSet<string>();
			Cheat("Bonus3");
			Spin(() => { if (sprite.gameObject.activeSelf) shown.Add(sprite.spriteName); });
			Assert.Contains("Food_Turkey_2", shown);
		}
	}

	[Fact]
	public void TheCheatPanelFixesTheNextSpinAndHomeLeavesTheTheme()
	{
		Open();
		// Seed 3 draws a losing face for the first spin; the panel's Main Slot Win makes it pay.
		UnityEngine.Random.seed = 3;
		int before = Account.money;
		Cheat("Main Slot Win");
		Spin();
		int win = Lines(Face(), 1);
		Assert.True(win > 0);
		Assert.Equal(before - 9 + win, Account.money);
		Tap(Go("IG_TopBarPrefab/HomeBtn"));
		// Leaving gives the player's music volume back and lets the local account go.
		Assert.Equal((float)Get(App, "m_originalGlobalMusicVolumn"), SoundManager.Instance().GetMusicVolume());
		Assert.Null(Get(Get(T("SGGameClient"), "Instance"), "m_userClient"));
	}
}
