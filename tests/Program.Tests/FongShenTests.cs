using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using lannelio;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// FongShen in local mode: the scene's objects (FongShen_MainGame, FongShen_GlobalResource and the
/// controls it holds, 15 reel cells, the slot bar, the top bar) are built as the scene holds them,
/// the game joins FongShen_LocalSever and the user spins with the slot bar's buttons.
/// </summary>
public class FongShenTests
{
	FongShen_MainGame m_main;
	UILabel m_credit, m_win, m_total, m_bigWin;
	GameObject m_spin, m_positive, m_start;
	FS_BaseSingleReelCtrl[] m_cells;

	static GameObject Go(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Go(parent, name).AddComponent<T>();
	}

	/// <summary>How many entries the prefab's lists hold: five element bars and listen reels, three balls or cells each, nine win marks.</summary>
	static int Length(string field)
	{
		if (field.Contains("ElemantEffectBar") || field.Contains("ListenSpin")) return 5;
		if (field.Contains("GodBall")) return 8;
		if (field.Contains("WinCheck")) return 9;
		return field.StartsWith("mAry_") || field.StartsWith("m_UI") ? 3 : 0;
	}

	/// <summary>
	/// What the prefab gives a control: a child for each object or widget it links (the game's own
	/// controls filled the same way, an element id per list entry), blank clips, the lists. The
	/// cheat panel is left out.
	/// </summary>
	static void Fill(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(c) == null))
		{
			Type t = f.FieldType;
			if (t == typeof(GameObject)) f.SetValue(c, Go(c.gameObject, f.Name));
			else if (t == typeof(AudioClip)) f.SetValue(c, new AudioClip());
			else if (t.IsArray)
			{
				Array a = Array.CreateInstance(t.GetElementType(), Length(f.Name));
				for (int i = 0; i < a.Length; i++) a.SetValue(Make(c, f.Name + i, t.GetElementType(), i), i);
				f.SetValue(c, a);
			}
			else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(FongShen_CheatKeyHnd))
				f.SetValue(c, Make(c, f.Name, t, 0));
		}
	}

	static Component Make(Component parent, string name, Type t, int id)
	{
		Component made = Go(parent.gameObject, name).AddComponent(t);
		FieldInfo idField = t.GetField("nElementID") ?? t.GetField("m_ElementID") ?? t.GetField("m_GodBallTypeID");
		if (idField != null) idField.SetValue(made, id);
		if (t.Name.StartsWith("FS_") || t.Name.StartsWith("FongShen_")) Fill(made);
		return made;
	}

	static GameObject Button<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = Go(parent, name);
		go.AddComponent<UIButton>();
		go.AddComponent<T>();
		return go;
	}

	static int Number(UILabel label)
	{
		return int.Parse(label.text, NumberStyles.Number, CultureInfo.CurrentCulture);
	}

	string State
	{
		get { return typeof(FongShen_MainGame).GetField("m_stu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_main).ToString(); }
	}

	/// <summary>Builds the scene and runs it until the local join has the game waiting for a spin.</summary>
	void Open()
	{
		Host.Reset();
		ClientNetwork.DestroyInstance();
		Assert.True(iG_cmdSender.Instance.isLocalMode);
		// The game lowers the join flag when it leaves the theme (OnExitThemeCB).
		FongShen_GameData.m_bJoinLobbyComplete = false;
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

		FongShen_GlobalResource res = Go(root, "GlobalResource").AddComponent<FongShen_GlobalResource>();
		res.TopBar = top;
		res.SlotBar = bar.AddComponent<IG_SlotBar>();
		res.SpinReelGroupCtrl = Add<FS_SpinReelGroupCtrl>(root, "Reels");
		m_cells = Enumerable.Range(0, 15).Select(i => Add<FS_BaseSingleReelCtrl>(res.SpinReelGroupCtrl.gameObject, "Cell" + i)).ToArray();
		res.SpinReelGroupCtrl.goReelGroupData = m_cells.Select(c => c.gameObject).ToArray();
		res.ShowResultMgr = Add<FongShen_ShowResultMgr>(root, "ShowResult");
		res.ShowResultMgr.m_ReelGroupCtrl = res.SpinReelGroupCtrl;
		foreach (Component c in m_cells.Concat<Component>(new Component[] { res.SpinReelGroupCtrl, res.ShowResultMgr, res }))
			Fill(c);
		m_bigWin = res.BigWinHnd.m_NumberAnimation.gameObject.AddComponent<UILabel>();
		m_bigWin.transform.parent = res.BigWinHnd.goObject.transform;
		m_main = Go(root, "MainGame").AddComponent<FongShen_MainGame>();
		root.SetActive(true);

		Assert.True(Host.RunUntil(() => State == "WAIT_SPIN_CLICK", 300));
		// The slot bar applies the game's button states on its next frame.
		Host.Frame();
	}

	/// <summary>What a paying line gives by the odds table the server sent at the join.</summary>
	static int LineWins(int[] face, int lineBet)
	{
		int[,] lines = { {1,4,7,10,13}, {0,3,6,9,12}, {2,5,8,11,14}, {0,4,8,10,12}, {2,4,6,10,14},
			{0,3,7,9,12}, {2,5,7,11,14}, {1,3,6,9,13}, {1,5,8,11,13} };
		int win = 0;
		for (int l = 0; l < 9; l++)
		{
			int[] cells = Enumerable.Range(0, 5).Select(r => face[lines[l, r]]).ToArray();
			int symbol = cells.FirstOrDefault(s => s != 10);
			if (symbol == 0) symbol = 8;
			if (symbol == 9) continue;
			int n = cells.TakeWhile(s => s == symbol || s == 10).Count();
			iG05_GameOdds odds = FongShen_GameData.m_GameSetting.m_vecMainSymbolOdds[symbol - 1];
			win += n < 3 ? 0 : lineBet * (n == 5 ? odds.m_iOdds5Symbol : n == 4 ? odds.m_iOdds4Symbol : odds.m_iOdds3Symbol);
		}
		return win;
	}

	[Fact]
	public void SpinsTakeTheBetShowTheReelsAndPayLinesListenAndAllSameRounds()
	{
		Open();
		Assert.Equal(10000, Number(m_credit));
		Assert.Equal("9", m_total.text);
		// One step up the bet levels the server sent: 2 a line on 9 lines.
		Assert.True(UIStandIn.Tap(m_positive));
		Host.Frame();
		Assert.Equal("18", m_total.text);

		// Seeded so that the first spins open a listen round that pays and one that earns an
		// all-same round, and a later one pays lines.
		UnityEngine.Random.seed = 1;
		int lineWins = 0, listenWins = 0, allSames = 0;
		for (int round = 0; round < 10 && (lineWins == 0 || listenWins == 0 || allSames == 0); round++)
		{
			int before = Number(m_credit), starts = 0;
			Host.Frame();
			Assert.True(UIStandIn.Tap(m_spin));
			Assert.True(Host.RunUntil(() => State == "WAIT_SPIN_ACK", 10));
			if (round == 0)
			{
				// The same button stops the turning reels: all land at once, long before the last
				// one's own stop (137 frames after the reply).
				Assert.True(Host.RunUntil(() => State == "DO_STOP", 10));
				Host.Frame();
				Assert.True(UIStandIn.Tap(m_spin));
				Assert.True(Host.RunUntil(() => State != "DO_STOP", 15));
			}
			// Three element symbols open the listen round, which waits for the start button, as
			// does the all-same round the listen spins can earn.
			Assert.True(Host.RunUntil(() =>
			{
				if ((State == "ENTRY_LISTEN_GAME" || State == "ENTRY_ALL_SAME_GAME") && UIStandIn.Tap(m_start)) starts++;
				return State == "WAIT_SPIN_CLICK";
			}, 6000));
			// The reels show the sprites of the faces the server drew (9 an element, 10 Wild), or
			// after an all-same round (a second start) its last board, paid as a full board or by lines.
			int[] face = m_cells.Select(c => int.Parse(c.m_UISprite_Symbol.spriteName.Substring(7, 2))).ToArray();
			int[] main = FongShen_GameData.mPKG_SpinAck.m_vecMainReelFace.ToArray();
			iG05_PKG_AllSameSpinAck allSame = FongShen_GameData.mPKG_AllSameSpinAck;
			Assert.Equal(starts > 1 ? allSame.m_vecMainReelFace.ToArray() : main, face);
			if (starts > 1)
				Assert.Equal(face.Distinct().Count() == 1 ? 18 * FongShen_GameData.m_GameSetting.m_vecAllSameSymbolOdds[face[0] - 1] : LineWins(face, 2), allSame.m_iThisWin);
			int win = LineWins(main, 2);
			Assert.Equal(win, FongShen_GameData.mPKG_SpinAck.m_iThisWin);
			Assert.Equal(main.Count(f => f == 9) >= 3, starts > 0);
			// The slot bar shows the round's win: the lines, plus the listen and all-same wins.
			int shown = Number(m_win);
			if (starts == 0) Assert.Equal(win, shown);
			else Assert.True(shown >= win);
			// Ten times the bet or more also shows on the big-win panel.
			Assert.Equal(shown >= 180, m_bigWin.transform.parent.gameObject.activeSelf);
			if (shown >= 180) Assert.Equal(shown, Number(m_bigWin));
			Host.RunUntil(() => Number(m_credit) == before - 18 + shown, 60);
			Assert.Equal(before - 18 + shown, Number(m_credit));
			lineWins += win > 0 ? 1 : 0;
			listenWins += shown > win ? 1 : 0;
			allSames += starts > 1 ? 1 : 0;
		}
		Assert.True(lineWins > 0 && listenWins > 0 && allSames > 0);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
	}
}
