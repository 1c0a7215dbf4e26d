using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using DraraLio;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// DraraLio ("IG_MagicPlus") in local mode: the scene's objects (MG_GameApp with its stages, the 15
/// reel cells, the lamps, lines and frames, the jackpot boards and win screens, the bonus screens,
/// the slot bar, top bar, info page and cheat panel) are built as the scene holds them; the game
/// joins MGCmdSender's local server and the user plays with the slot bar and the cheat panel. Most
/// of the game's classes are internal, so they are reached by name. The game waits in wall time
/// (waitTime), so frames run with a short sleep.
/// </summary>
public class DraraLioTests : IDisposable
{
	const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
	static readonly string[] FRAMES = { "m_040", "m_045", "m_051", "m_055" };
	static readonly string[] PREFIXES = { "feature1_01_", "feature1_02_", "feature2_1_", "feature2_2_", "free girl", "free man",
		"BonusGame_", "b1_", "b2_", "b3_", "fakeSpin_", "free game_" };
	static UIAtlas s_atlas;

	UILabel m_credit, m_win, m_bet;
	GameObject m_spin, m_positive, m_negative, m_take, m_start, m_auto, m_cheatBtn, m_info, m_home, m_page, m_autoPanel;
	object m_app, m_main;

	static Type T(string name) { return typeof(Bonus2Stage).Assembly.GetType("DraraLio." + name, true); }

	/// <summary>A field or property of the game's object, whatever its access.</summary>
	static object Get(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, ALL);
			if (f != null) return f.GetValue(o);
			PropertyInfo p = t.GetProperty(name, ALL);
			if (p != null) return p.GetValue(o);
		}
		throw new MissingMemberException(name);
	}

	static T Get<T>(object o, string name) { return (T)Get(o, name); }

	static GameObject Go(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static GameObject Button<TB>(GameObject parent, string name) where TB : Component
	{
		GameObject go = Go(parent, name);
		go.AddComponent<UIButton>();
		go.AddComponent<TB>();
		return go;
	}

	/// <summary>How many the prefab holds of each list.</summary>
	static int Length(string field)
	{
		switch (field)
		{
		case "m_bulbs": return 18;
		case "m_lines": return 9;
		case "m_frames": case "m_slots": return 15;
		case "m_jpBoard": case "m_jpWin": case "m_infoPageJpNumbers": case "m_slotSymbols": case "m_sticks": return 3;
		case "m_bonusAnimationAtlas": return 4;
		case "m_balloons": return 8;
		case "m_gifts": case "m_oddsSymbols": case "m_focus": case "m_oddsFlash": case "m_oddsNumber": return 7;
		case "m_symbols": case "m_flash": case "m_oddsNum": return 5;
		case "m_oddsItems": return 9;
		case "m_selectBtns": case "m_boxFocus": case "m_winNumber": case "m_dartSprite": return 12;
		}
		return 2;
	}

	/// <summary>
	/// What the prefab links to a part: a child for each object, widget or part it names (the
	/// game's own parts filled the same way), the sound clips, the animations' frames.
	/// </summary>
	static void Fill(Component c)
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(ALL & ~BindingFlags.Static | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				Type ft = f.FieldType;
				object v = f.GetValue(c);
				if (ft == typeof(AudioClip)) f.SetValue(c, new AudioClip());
				else if (ft == typeof(string[])) f.SetValue(c, FRAMES);
				else if (ft == typeof(UIAtlas[])) f.SetValue(c, Enumerable.Repeat(s_atlas, Length(f.Name)).ToArray());
				else if (ft.IsArray && v == null)
				{
					Array a = Array.CreateInstance(ft.GetElementType(), Length(f.Name));
					for (int i = 0; i < a.Length; i++) a.SetValue(Make(c, f.Name + i, ft.GetElementType()), i);
					f.SetValue(c, a);
				}
				else if ((ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)) && v == null) f.SetValue(c, Make(c, f.Name, ft));
			}
	}

	static object Make(Component parent, string name, Type t)
	{
		GameObject go = Go(parent.gameObject, name);
		if (name.StartsWith("m_winNumber") && t != typeof(UILabel)) go.AddComponent<UILabel>();
		else if (t.Namespace == "DraraLio" || t == typeof(UISprite) || name.StartsWith("m_slotSymbols")) go.AddComponent<UISprite>().atlas = s_atlas;
		// The curtain of bonus 2 is moved as well as animated.
		if (name == "m_cloth") go.AddComponent(T("GoAdaptorEx"));
		if (t == typeof(GameObject)) return go;
		Component made = go.GetComponent(t) ?? go.AddComponent(t);
		if (t.Namespace == "DraraLio") Fill(made);
		return made;
	}

	static int Number(UILabel label)
	{
		return int.Parse(label.text, NumberStyles.Number, CultureInfo.CurrentCulture);
	}

	/// <summary>Frames until cond holds, in wall time, as the game's waits run.</summary>
	static bool Run(Func<bool> cond, double seconds = 30)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!cond())
		{
			if (DateTime.Now > end) return false;
			Host.Frame();
			Thread.Sleep(2);
		}
		return true;
	}

	object Stage { get { object fsm = Get(m_app, "fsm"); return fsm == null ? null : Get(fsm, "curStage"); } }
	int MainState { get { return Get<int>(m_main, "m_state"); } }
	bool Ready { get { return Stage == m_main && MainState == 1; } }
	object SpinAck { get { return Get(m_app, "m_cmdMainSpinAck"); } }
	int Balance { get { return Get<int>(m_app, "userMoney"); } }
	Component[] Parts(object owner, string field) { return ((Array)Get(owner, field)).Cast<Component>().ToArray(); }

	/// <summary>Builds the scene and runs it until the local join has the main game ready.</summary>
	void Open()
	{
		AppWorld.Start();
		ClientNetwork.DestroyInstance();
		GameObject root = Go(null, "UI Root");
		root.SetActive(false);
		s_atlas = root.AddComponent<UIAtlas>();
		foreach (string p in PREFIXES)
			for (int i = 0; i < 2; i++) s_atlas.spriteList.Add(new UISpriteData { name = p + i });

		GameObject top = Go(root, "IG_TopBarPrefab");
		m_credit = Go(Go(top, "Credit"), "Number").AddComponent<UILabel>();
		m_credit.text = "0";
		m_credit.gameObject.AddComponent<IG_NumberAnimation>();
		m_home = Button<IG_TopBarHomeBtn>(top, "HomeBtn");
		m_info = Button<IG_TopBarInfoBtn>(top, "InfoBtn");
		GameObject speaker = Go(Go(top, "Setting"), "Speaker");
		Go(speaker, "OnBtn").AddComponent<UIButton>();
		Go(speaker, "OffBtn").AddComponent<UIButton>();
		IG_TopBar topBar = top.AddComponent<IG_TopBar>();
		topBar.m_settingBtn = top.transform.Find("Setting").gameObject;
		foreach (string n in new[] { "m_systemnewbtn", "m_speaker", "m_plus", "m_game_up_bar", "m_history", "m_closebutton" })
			typeof(IG_TopBar).GetField(n).SetValue(topBar, Go(top, n));

		GameObject bar = Go(root, "IG_SlotBarPrefab");
		GameObject play = Go(bar, "Play");
		m_bet = Go(play, "Label").AddComponent<UILabel>();
		m_negative = Button<IG_SlotBarNegativeBtn>(play, "Negative");
		m_positive = Button<IG_SlotBarPositiveBtn>(play, "Positive");
		Go(Go(bar, "TotalPlay"), "Label").AddComponent<UILabel>();
		m_win = Go(Go(bar, "Win"), "Label").AddComponent<UILabel>();
		m_win.gameObject.AddComponent<IG_NumberAnimation>();
		m_spin = Button<IG_SlotBarSpinBtn>(bar, "SpinBtn");
		m_start = Button<IG_SlotBarStartBtn>(bar, "StartBtn");
		m_auto = Button<IG_SlotBarAutoSpinBtn>(bar, "AutoSpinBtn");
		Go(m_auto, "Label").AddComponent<UILabel>();
		m_take = Button<IG_SlotBarTakeBtn>(bar, "TakeBtn");
		m_autoPanel = Go(bar, "AutoSpinPanel");
		for (int i = 1; i <= 4; i++)
		{
			GameObject b = Button<IG_SlotBarSpinNumBtn>(m_autoPanel, "Spin" + i + "Btn");
			b.GetComponent<IG_SlotBarSpinNumBtn>().m_iSpinNumber = 2 * i;
			Go(b, "Label").AddComponent<UILabel>();
		}
		bar.AddComponent<IG_SlotBar>();

		// IG_CheatPanelPrefab: the cheat button, its menu background and the item template.
		GameObject cheat = Go(root, "IG_CheatPanelPrefab");
		m_cheatBtn = Go(cheat, "CheatBtn");
		m_cheatBtn.AddComponent<IG_CheatBtn>();
		Go(m_cheatBtn, "MenuBg");
		GameObject item = Go(m_cheatBtn, "Item");
		item.AddComponent<IG_CheatItemBtn>();
		Go(item, "Label").AddComponent<UILabel>();
		cheat.AddComponent<IG_CheatPanel>();
		m_page = Go(root, "InfoPage");

		Fill((Component)Go(root, "Sound").AddComponent(T("Sound")));
		Component app = Go(root, "GameApp").AddComponent(T("MG_GameApp"));
		Fill(app);
		root.SetActive(true);
		m_app = app;
		m_main = Get(app, "m_stageMainGame");
		Assert.True(Run(() => Ready, 10), string.Join("\n", Host.Log));
		// The slot bar applies the game's button states on its next frame.
		Host.Frame();
	}

	/// <summary>The game leaves its theme: its calls, jobs and sounds end; nothing it ran threw.</summary>
	public void Dispose()
	{
		if (m_app != null) m_app.GetType().GetMethod("OnExitThemeCB").Invoke(m_app, null);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
	}

	/// <summary>The cheat panel's item of a cheat is named after it (ShowLog reads "S/H Log").</summary>
	static string Label(CheatType type) { return type == CheatType.ShowLog ? "S/H Log" : type.ToString(); }

	void Cheat(CheatType type)
	{
		Assert.True(UIStandIn.Tap(m_cheatBtn));
		Host.Frame();
		IG_CheatItemBtn item = m_cheatBtn.GetComponentsInChildren<IG_CheatItemBtn>(true)
			.First(b => b.gameObject.activeSelf && b.GetComponentInChildren<UILabel>().text == Label(type));
		Assert.True(UIStandIn.Tap(item.gameObject));
		Host.Frame();
	}

	void Press(GameObject button)
	{
		Assert.True(Run(() => UIStandIn.CanTouch(button), 20), button.name);
		Assert.True(UIStandIn.Tap(button));
		Host.Frame();
	}

	/// <summary>
	/// Presses spin and runs until the spin has played out and the game is ready again (it leaves
	/// READY when the reply comes); perFrame sees every frame between.
	/// </summary>
	void Spin(Action perFrame = null)
	{
		Press(m_spin);
		Assert.True(Run(() => { if (perFrame != null) perFrame(); return !Ready; }, 5));
		Assert.True(Run(() => { if (perFrame != null) perFrame(); return Ready; }));
	}

	[Fact]
	public void JoinRestoresTheBetLevelsBalanceAndFaceAndTheJackpotBoardsRoll()
	{
		Open();
		Assert.Equal(50000, Number(m_credit));
		Assert.Equal("1", m_bet.text);
		// The reels show the face the join restored.
		int[] face = Parts(Get(m_main, "m_slotMgt"), "m_slots")
			.Select(s => int.Parse(((GameObject[])Get(s, "m_slotSymbols"))[1].GetComponent<UISprite>().spriteName.Substring(7))).ToArray();
		Assert.Equal(new[] { 7, 1, 2, 3, 4, 5, 6, 7, 8, 3, 1, 2, 3, 4, 6 }, face);
		// The bet list runs 1..10, 20..60; at 1 a line (9 in all) every jackpot is under its bet.
		Component[] boards = Parts(m_main, "m_jpBoard");
		Func<int, int> board = i => int.TryParse(Get<UILabel>(boards[i], "m_value").text, out int v) ? v : -1;
		Assert.True(Run(() => board(0) == 0 && board(2) == 0, 2));
		for (int i = 0; i < 14; i++) Press(m_positive);
		Assert.Equal("60", m_bet.text);
		// 540 in all reaches every jackpot's top level: each board shows its whole pool, as the
		// join gave it.
		ST_JPMoney jp = ((Cmd_JoinedLobbyComplete)Get(m_app, "m_cmdJoinLobbyComplete")).m_jpMoney;
		int[] pool = { jp.m_pjp.Last(), jp.m_jp1.Last(), jp.m_jp2.Last() };
		Assert.True(Run(() => board(0) == pool[0] && board(1) == pool[1] && board(2) == pool[2], 2));
		// The spin adds 10%, 30% and 50% of the bet to the pools (54, 162, 270); the boards roll
		// up to them a step at a time.
		Spin(() => Assert.InRange(board(2), pool[2], pool[2] + 269));
		Assert.True(board(0) > pool[0] && board(1) > pool[1] && board(2) > pool[2]);
	}

	/// <summary>The symbols the reels show, cell by cell.</summary>
	int[] Face
	{
		get
		{
			return Parts(Get(m_main, "m_slotMgt"), "m_slots")
				.Select(s => int.Parse(((GameObject[])Get(s, "m_slotSymbols"))[1].GetComponent<UISprite>().spriteName.Substring(7))).ToArray();
		}
	}

	[Fact]
	public void MainSpinsAtTwoBetsShowTheLinesBothWaysAndTheWinAndMoveTheBalanceByBetAndWin()
	{
		Open();
		Component[] bulbs = Parts(m_main, "m_bulbs"), lines = Parts(m_main, "m_lines");
		Component youWin = Get<Component>(m_main, "m_youWin");
		// The local server draws the faces from its own generator.
		T("Rnd").GetField("m_instance", ALL).SetValue(null, new System.Random(3));
		bool left = false, right = false;
		foreach (int presses in new[] { 0, 9 })
		{
			for (int i = 0; i < presses; i++) Press(m_positive);
			int lineBet = int.Parse(m_bet.text);
			bool won = false;
			for (int round = 0; round < 25 && !(won && (presses == 0 || left && right)); round++)
			{
				int before = Balance;
				Assert.Equal(before, Number(m_credit));
				HashSet<int> lit = new HashSet<int>(), drawn = new HashSet<int>();
				Spin(() =>
				{
					for (int i = 0; i < bulbs.Length; i++) if (Get<UISprite>(bulbs[i], "m_light").gameObject.activeSelf) lit.Add(i);
					for (int i = 0; i < lines.Length; i++) if (lines[i].gameObject.activeSelf) drawn.Add(i);
				});
				Cmd_MainSpinAck ack = (Cmd_MainSpinAck)SpinAck;
				Assert.Equal(ack.m_resultSymbols, Face);
				// Each winning line is drawn with its lamp: the left-to-right ones on the left
				// lamps, the right-to-left ones on the right lamps; the win is their odds times
				// the line bet.
				Assert.Equal(ack.m_winLineLeft.Select(l => l.m_index).Concat(ack.m_winLineRight.Select(l => l.m_index + 9)).OrderBy(i => i), lit.OrderBy(i => i));
				Assert.Equal(ack.m_winLineLeft.Concat(ack.m_winLineRight).Select(l => l.m_index).Distinct().OrderBy(i => i), drawn.OrderBy(i => i));
				Assert.Equal(ack.m_winLineLeft.Concat(ack.m_winLineRight).Sum(l => l.m_odds) * lineBet, ack.m_win);
				Assert.Equal(ack.m_win > 0, Get<GameObject>(youWin, "m_you").activeSelf);
				if (ack.m_win > 0)
				{
					Assert.Equal(ack.m_win.ToString(), Get<UILabel>(youWin, "m_winNumber").text);
					Assert.Equal(ack.m_win, Number(m_win));
				}
				Assert.True(Run(() => Number(m_credit) == before - lineBet * 9 + ack.m_win, 5));
				Assert.Equal(before - lineBet * 9 + ack.m_win, Balance);
				won |= ack.m_win > 0;
				left |= ack.m_winLineLeft.Count > 0;
				right |= ack.m_winLineRight.Count > 0;
			}
			Assert.True(won);
		}
		Assert.True(left && right);
	}

	[Fact]
	public void JackpotsOneToThreeRollTheirWinAndPayItOnTake()
	{
		Open();
		for (int i = 0; i < 9; i++) Press(m_positive);
		Component[] boards = Parts(m_main, "m_jpBoard"), wins = Parts(m_main, "m_jpWin");
		CheatType[] cheats = { CheatType.JP1, CheatType.JP2, CheatType.JP3 };
		for (int jp = 0; jp < 3; jp++)
		{
			int before = Balance;
			Cheat(cheats[jp]);
			Press(m_spin);
			// Its screen rolls the win up, its board lights, and the game waits for Take.
			UILabel number = Get<UILabel>(wins[jp], "m_winNumber");
			Assert.True(Run(() => UIStandIn.CanTouch(m_take)));
			Cmd_MainSpinAck ack = (Cmd_MainSpinAck)SpinAck;
			Assert.Equal((int)SynevelGameProtocol.STATE3_MULTIposIONLINE + jp, ack.m_result);
			Assert.True(ack.m_win > 1000);
			Assert.True(Get<GameObject>(wins[jp], "m_title").activeInHierarchy);
			Assert.Equal(ack.m_win.ToString(), number.text);
			Assert.Equal(ack.m_win, Number(m_win));
			Assert.True(Get<GameObject>(boards[jp], "m_effect").activeSelf);
			Assert.Equal(before - 90, Number(m_credit));
			// Take rolls it down into the balance.
			Press(m_take);
			Assert.True(Run(() => number.text == "0"));
			Assert.True(Run(() => Ready && Number(m_credit) == before - 90 + ack.m_win));
			Assert.Equal(before - 90 + ack.m_win, Balance);
			Assert.False(Get<GameObject>(wins[jp], "m_title").activeInHierarchy);
			Assert.False(Get<GameObject>(boards[jp], "m_effect").activeSelf);
		}
	}

	[Fact]
	public void JackpotOneAtATotalBetOf270PaysTheWholePoolItsBoardShows()
	{
		Open();
		for (int i = 0; i < 11; i++) Press(m_positive);
		Assert.Equal("30", m_bet.text);
		int before = Balance;
		// At 270 the board shows the whole pool; the spin adds 10% of the bet (27) to the pool it pays.
		UILabel board = Get<UILabel>(Parts(m_main, "m_jpBoard")[0], "m_value");
		int pool = ((Cmd_JoinedLobbyComplete)Get(m_app, "m_cmdJoinLobbyComplete")).m_jpMoney.m_pjp.Last();
		Assert.True(Run(() => board.text == pool.ToString(), 2));
		Cheat(CheatType.JP1);
		Press(m_spin);
		Assert.True(Run(() => UIStandIn.CanTouch(m_take)));
		Cmd_MainSpinAck ack = (Cmd_MainSpinAck)SpinAck;
		Assert.Equal(pool + 27, ack.m_win);
		Assert.Equal(ack.m_win.ToString(), Get<UILabel>(Parts(m_main, "m_jpWin")[0], "m_winNumber").text);
		Press(m_take);
		Assert.True(Run(() => Ready && Number(m_credit) == before - 270 + ack.m_win));
		Assert.Equal(before - 270 + ack.m_win, Balance);
	}

	[Fact]
	public void FreeGamePlaysItsTenSpinsAndTenMoreOnARetriggerAndPaysItsTotal()
	{
		Open();
		int before = Balance;
		object free = Get(m_app, "freeGameStage");
		UILabel counter = Get<UILabel>(free, "m_freeCounter");
		Cheat(CheatType.FreeGame);
		Press(m_spin);
		Assert.True(Run(() => Stage == free && UIStandIn.CanTouch(m_start)));
		Assert.Equal("10", counter.text);
		Press(m_start);

		// The spins run by themselves; in the third the free game is hit again. Each reply is read
		// as it comes (the next spin counts its own down on it).
		List<uint> left = new List<uint>();
		List<int> results = new List<int>();
		object last = Get(m_app, "m_cmdFreeSpinAck");
		int shown = 0;
		Assert.True(Run(() =>
		{
			Cmd_FreeSpinAck ack = (Cmd_FreeSpinAck)Get(m_app, "m_cmdFreeSpinAck");
			if (ack != last)
			{
				last = ack;
				left.Add(ack.m_freeGameRemainedTimes);
				results.Add(ack.m_result);
				if (left.Count == 2) Cheat(CheatType.FreeHitFree);
			}
			shown = Math.Max(shown, int.Parse(counter.text));
			return UIStandIn.CanTouch(m_take);
		}, 150));
		Assert.Equal(new uint[] { 9, 8, 17, 16, 15, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1, 0 }, left);
		Assert.Equal(2, results[2]);
		Assert.Equal(17, shown);
		Assert.Equal("0", counter.text);

		// Back in the main game the You Win board shows the total, which Take pays.
		int total = ((Cmd_FreeSpinAck)last).m_win;
		Assert.True(total > 0);
		Assert.Equal(total.ToString(), Get<UILabel>(Get(m_main, "m_youWin"), "m_winNumber").text);
		Press(m_take);
		Assert.True(Run(() => Ready && Number(m_credit) == before - 9 + total));
		Assert.Equal(before - 9 + total, Balance);
	}

	/// <summary>
	/// Forces a bonus with its cheat key and spins: the bonus symbols greet with their bonus's
	/// animation, and the curtain brings up the bonus screen, waiting for Start.
	/// </summary>
	object EnterBonus(CheatType cheat, string stage, string greeting)
	{
		Component[] cells = Parts(Get(m_main, "m_slotMgt"), "m_slots");
		HashSet<int> greeted = new HashSet<int>();
		Cheat(cheat);
		Press(m_spin);
		object bonus = Get(m_app, stage);
		Assert.True(Run(() =>
		{
			for (int i = 0; i < cells.Length; i++)
			{
				UISprite anim = Get<UISprite>(cells[i], "m_bonusAnimationSprite");
				if (anim.gameObject.activeInHierarchy && anim.spriteName.StartsWith(greeting)) greeted.Add(i);
			}
			return Stage == bonus && UIStandIn.CanTouch(m_start);
		}));
		Assert.Equal(Enumerable.Range(0, 15).Where(i => ((Cmd_MainSpinAck)SpinAck).m_resultSymbols[i] == 9), greeted.OrderBy(i => i));
		Assert.True(Get<GameObject>(bonus, "m_srcPanel").activeInHierarchy);
		Press(m_start);
		return bonus;
	}

	/// <summary>Back in the main game the You Win board shows the bonus's win, which Take pays.</summary>
	void EndBonus(int before, int total)
	{
		Assert.True(Run(() => UIStandIn.CanTouch(m_take) || Ready, 60));
		Assert.Equal(total.ToString(), Get<UILabel>(Get(m_main, "m_youWin"), "m_winNumber").text);
		if (total > 0) Press(m_take);
		Assert.True(Run(() => Ready && Number(m_credit) == before - 9 + total));
		Assert.Equal(before - 9 + total, Balance);
	}

	[Fact]
	public void BonusesOneTwoAndThreePlayToTheirEndAndPayTheirWin()
	{
		Open();
		// The local server draws the bonus rounds from its own generator.
		T("Rnd").GetField("m_instance", ALL).SetValue(null, new System.Random(1));
		Cmd_OddsListAck odds = (Cmd_OddsListAck)Get(m_app, "m_cmdOddsListAck");

		// Bonus 1: the player picks balloons; each gift shows its odds times the bet and is paid,
		// until a balloon holds nothing.
		int before = Balance;
		object bonus = EnterBonus(CheatType.Bonus1, "bonus1Stage", "b1_");
		Component[] balloons = Parts(bonus, "m_balloons");
		// The gifts fly to their odds on the table above the balloons.
		foreach (Component b in balloons)
		{
			Component[] to = Parts(b, "m_oddsSymbols");
			for (int i = 0; i < to.Length; i++) to[i].transform.localPosition = new Vector3(-300 + 100 * i, 250, 0);
		}
		List<int> gifts = new List<int>();
		int picked = 0;
		Assert.True(Run(() =>
		{
			foreach (Component b in balloons.Take(picked))
				if (Get<Component>(b, "m_giftContainer").gameObject.activeSelf && gifts.Count < picked) gifts.Add(int.Parse(Get<UILabel>(b, "m_winNumber").text));
			if (picked < balloons.Length && Get<bool>(balloons[picked], "m_beBtnEnable") && UIStandIn.Click(Get<Component>(balloons[picked], "m_normal"))) picked++;
			return UIStandIn.CanTouch(m_take) || Ready;
		}, 90));
		Cmd_Bonus1SpinAck b1 = (Cmd_Bonus1SpinAck)Get(m_app, "m_cmdBonus1SpinAck");
		Assert.True(b1.m_beStop);
		Assert.True(gifts.Count > 0 && gifts.Count == picked - 1);
		Assert.Equal(gifts.Sum(), b1.m_win);
		EndBonus(before, b1.m_win);

		// Bonus 2: the magician draws a symbol and the player takes it or retries: once the
		// first draw is retried and the second taken, once both are retried and the third draw
		// ends the round by itself.
		foreach (string second in new[] { "m_btnTake", "m_btnRetry" })
		{
			before = Balance;
			bonus = EnterBonus(CheatType.Bonus2, "bonus2Stage", "b2_");
			Component board = Get<Component>(bonus, "m_takeRetry");
			int choices = 0;
			Assert.True(Run(() =>
			{
				if (Get<bool>(board, "m_beWaitClick") && Get<Component>(board, "m_btnTake").gameObject.activeInHierarchy)
					UIStandIn.Click(Get<Component>(board, ++choices == 1 ? "m_btnRetry" : second));
				return UIStandIn.CanTouch(m_take) || Ready;
			}, 90));
			Cmd_Bonus2SpinAck b2 = (Cmd_Bonus2SpinAck)Get(m_app, "m_cmdBonus2SpinAck");
			Assert.Equal(2, choices);
			Assert.Equal(second == "m_btnRetry", b2.m_beStop);
			Assert.Equal(odds.m_bonus2Odds[b2.m_type] * 9, b2.m_win);
			Assert.Equal(b2.m_win.ToString(), Get<Component>(bonus, "m_winNumber").GetComponent<UILabel>().text);
			EndBonus(before, b2.m_win);
		}

		// Bonus 3: the player throws at one of the 12 targets a turn; each hit climbs a level of
		// the ladder and shows its prize, the top one after nine.
		before = Balance;
		bonus = EnterBonus(CheatType.Bonus3, "bonus3Stage", "b3_");
		Component[] targets = Parts(bonus, "m_selectBtns");
		UILabel[] numbers = Parts(bonus, "m_winNumber").Select(n => n.GetComponent<UILabel>()).ToArray();
		List<int> prizes = new List<int>();
		int thrown = 0;
		Assert.True(Run(() =>
		{
			// The board takes Start once its entry has shown; until then Start stays offered.
			if (UIStandIn.CanTouch(m_start)) UIStandIn.Tap(m_start);
			if (prizes.Count < thrown && numbers[thrown - 1].gameObject.activeSelf) prizes.Add(int.Parse(numbers[thrown - 1].text));
			UIEventListener target = targets[thrown % 12].GetComponent<UIEventListener>();
			if (target != null && target.onClick != null && UIStandIn.Click(targets[thrown % 12])) thrown++;
			return UIStandIn.CanTouch(m_take) || Ready;
		}, 90));
		Assert.Equal(Enumerable.Range(0, 9).Select(turn => odds.m_bonus3Odds[8 - turn] * 9), prizes);
		Assert.Equal(prizes.Last(), ((Cmd_Bonus3DartAck)Get(m_app, "m_cmdBonus3SpinAck")).m_win);
		EndBonus(before, prizes.Last());
	}

	[Fact]
	public void BonusTwoEndsOnATopSymbolThirdDrawAndPaysItOnce()
	{
		Open();
		// Seed 9 draws symbols 2 and 2, then the top symbol (0), which the magician takes by himself.
		T("Rnd").GetField("m_instance", ALL).SetValue(null, new System.Random(9));
		int before = Balance;
		object bonus = EnterBonus(CheatType.Bonus2, "bonus2Stage", "b2_");
		Component board = Get<Component>(bonus, "m_takeRetry");
		int retries = 0;
		Assert.True(Run(() =>
		{
			if (Get<bool>(board, "m_beWaitClick") && Get<Component>(board, "m_btnTake").gameObject.activeInHierarchy)
				retries += UIStandIn.Click(Get<Component>(board, "m_btnRetry")) ? 1 : 0;
			return UIStandIn.CanTouch(m_take) || Ready;
		}, 90));
		Cmd_Bonus2SpinAck b2 = (Cmd_Bonus2SpinAck)Get(m_app, "m_cmdBonus2SpinAck");
		Assert.Equal(2, retries);
		Assert.True(b2.m_beStop);
		Assert.Equal(0, b2.m_type);
		Assert.Equal(((Cmd_OddsListAck)Get(m_app, "m_cmdOddsListAck")).m_bonus2Odds[0] * 9, b2.m_win);
		EndBonus(before, b2.m_win);
	}

	[Fact]
	public void BetInfoAutoPlayAndTheCheatKeysWorkFromTheBars()
	{
		Open();
		// Bet: down from the lowest wraps to the highest, and the jackpot boards follow the bet.
		UILabel jp3 = Get<UILabel>(Parts(m_main, "m_jpBoard")[2], "m_value");
		Press(m_negative);
		Assert.Equal("60", m_bet.text);
		Assert.True(Run(() => jp3.text != "0", 2));
		Press(m_positive);
		Assert.Equal("1", m_bet.text);
		Assert.True(Run(() => jp3.text == "0", 2));

		// Info: the page slides in with the jackpots on it, and goes on the second press.
		Press(m_info);
		UILabel infoJp3 = (UILabel)Parts(m_main, "m_infoPageJpNumbers")[2];
		Assert.True(Run(() => m_page.activeSelf && infoJp3.text == "0" && UIStandIn.CanTouch(m_info), 2));
		Press(m_info);
		Assert.False(m_page.activeSelf);

		// Auto-play: held down, spin offers counts; two spins then play by themselves.
		int before = Balance;
		object last = SpinAck;
		List<Cmd_MainSpinAck> acks = new List<Cmd_MainSpinAck>();
		Assert.True(UIStandIn.Press(m_spin, true));
		Assert.True(Run(() => m_autoPanel.activeSelf, 3));
		UIStandIn.Press(m_spin, false);
		UIStandIn.Click(m_spin);
		Assert.True(UIStandIn.Tap(m_autoPanel.transform.Find("Spin1Btn").gameObject));
		Assert.True(Run(() =>
		{
			if (SpinAck != last) acks.Add((Cmd_MainSpinAck)(last = SpinAck));
			return acks.Count == 2 && Ready && m_spin.activeSelf;
		}));
		Host.Frames(30);
		Assert.Equal(2, acks.Count);
		Assert.Equal("0", m_auto.transform.Find("Label").GetComponent<UILabel>().text);
		Assert.True(Run(() => Number(m_credit) == before - 18 + acks.Sum(a => a.m_win), 5));

		// Cheat keys: the panel offers the game's cheats; Feature1 forces the dart pair, which
		// pays 9 line bets over its lines, and greets with its feature animation.
		Assert.Equal(Enum.GetValues<CheatType>().Select(Label), m_cheatBtn.GetComponentsInChildren<IG_CheatItemBtn>(true)
			.Where(b => b.gameObject.name != "Item").Select(b => b.transform.Find("Label").GetComponent<UILabel>().text));
		before = Balance;
		Cheat(CheatType.Feature1);
		UISprite girl = Get<UISprite>(Parts(Get(m_main, "m_slotMgt"), "m_slots")[0], "m_feature1LeftAnimationSprite");
		bool greeted = false;
		Spin(() => greeted |= girl.gameObject.activeInHierarchy && girl.spriteName.StartsWith("feature1_01_"));
		Cmd_MainSpinAck ack = (Cmd_MainSpinAck)SpinAck;
		Assert.Equal((int)SynevelGameProtocol.STATE3_BONUS_DART, ack.m_result);
		Assert.True(greeted);
		Assert.Equal(ack.m_winLineLeft.Concat(ack.m_winLineRight).Sum(l => l.m_odds) + 9, ack.m_win);
		Assert.Equal(ack.m_win.ToString(), Get<UILabel>(Get(m_main, "m_youWin"), "m_winNumber").text);
		Assert.True(Run(() => Number(m_credit) == before - 9 + ack.m_win, 5));
		// ShowLog opens the console on the device instead.
		bool open = DebugConsole.IsOpen;
		Cheat(CheatType.ShowLog);
		Assert.Equal(!open, DebugConsole.IsOpen);

		// Home: in local mode no server game was joined, so there is nothing to leave; the game
		// stops its sounds and stays ready.
		Press(m_home);
		Host.Frames(5);
		Assert.True(Ready && m_spin.activeSelf);
	}
}
