using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using lannelio;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Dolphin in local mode: the scene's objects (Dolphin_MainGame, Dolphin_GlobalResource and the
/// parts it holds, the 15 reel cells, the bonus screen, the slot bar, the top bar) are built as
/// the scene holds them; the game joins Dolphin_LocalSever and the user spins with the slot bar.
/// </summary>
public class DolphinTests
{
	Dolphin_MainGame m_main;
	Dolphin_GlobalResource m_res;
	UILabel m_credit, m_win, m_total;
	GameObject m_spin, m_positive;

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

	/// <summary>How many entries the prefab's lists hold: 15 cells, 6 chests, 5 chest symbols, 2 lives, 17 bonus sounds.</summary>
	static int Length(string field)
	{
		switch (field)
		{
		case "m_vecChestHnd": return 6;
		case "m_vecTxtOdds": case "m_vecEffect": return 5;
		case "m_vecLife": return 2;
		case "m_vecSound": return 17;
		case "m_vecPS": return 1;
		case "m_vecCell": case "m_vecWheelBubble": case "m_vecResultSymbol": case "m_vecEffectFrame": return 15;
		}
		return 0;
	}

	/// <summary>
	/// What the prefab gives a part: a child for each object or widget it links (the game's own
	/// parts filled the same way, with the components the part finds beside them), blank clips, the
	/// lists.
	/// </summary>
	static void Fill(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			object v = f.GetValue(c);
			if (t == typeof(GameObject) && v == null) f.SetValue(c, Go(c.gameObject, f.Name));
			else if (t == typeof(AudioClip) && v == null) f.SetValue(c, new AudioClip());
			else if (t.IsArray && v == null)
			{
				Array a = Array.CreateInstance(t.GetElementType(), Length(f.Name));
				for (int i = 0; i < a.Length; i++) a.SetValue(Make(c, f.Name + i, t.GetElementType()), i);
				f.SetValue(c, a);
			}
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && (v == null || ((IList)v).Count == 0))
			{
				IList list = (IList)Activator.CreateInstance(t);
				Type e = t.GetGenericArguments()[0];
				if (e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e))
					for (int i = 0; i < Length(f.Name); i++) list.Add(Make(c, f.Name + i, e));
				f.SetValue(c, list);
			}
			else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && v == null && t != typeof(IG_TopBar))
				f.SetValue(c, Make(c, f.Name, t));
		}
	}

	static UIAtlas s_atlas;

	static object Make(Component parent, string name, Type t)
	{
		GameObject go = Go(parent.gameObject, name);
		if (t == typeof(GameObject)) return go;
		if (name == "m_aniChest") { go.AddComponent<UISprite>().atlas = s_atlas; go.AddComponent<Dolphin_BonusChestBtn>(); go.AddComponent<Dolphin_UIButtonDelegate>(); go.AddComponent<BoxCollider2D>(); }
		if (name == "m_sptSymbol") { go = Go(go, name); go.AddComponent<TweenPosition>(); go.AddComponent<TweenScale>(); }
		if (t == typeof(Dolphin_BonusDolphinHnd)) { go.AddComponent<UISprite>().atlas = s_atlas; go.AddComponent<iG_UISpriteAnimation>(); go.AddComponent<TweenAlpha>(); }
		if (t == typeof(iG_UIResultSymbolHnd)) go.AddComponent<iG_UISpriteAnimation>();
		if (t == typeof(IG_NumberAnimation)) go.AddComponent<UILabel>();
		Component made = go.GetComponent(t) ?? go.AddComponent(t);
		if (t.Name.StartsWith("Dolphin") || t.Name.StartsWith("iG_") || t == typeof(ParticleAnimationEffect)) Fill(made);
		return made;
	}

	static int Number(UILabel label)
	{
		return int.Parse(label.text, NumberStyles.Number, CultureInfo.CurrentCulture);
	}

	string State
	{
		get { return typeof(Dolphin_MainGame).GetField("m_stu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_main).ToString(); }
	}

	int[] Face
	{
		get { return m_res.SpinReelCtrl.m_vecCell.Select(s => int.Parse(s.spriteName.Substring("symbol_0".Length))).ToArray(); }
	}

	/// <summary>Builds the scene and runs it until the local join has the game waiting for a spin.</summary>
	void Open()
	{
		AppWorld.Start();
		ClientNetwork.DestroyInstance();
		Assert.True(iG_cmdSender.Instance.isLocalMode);
		// The game lowers the join flag when it leaves the theme (OnExitThemeCB).
		Dolphin_GameData.m_bJoinLobbyComplete = false;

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
		Button<IG_SlotBarStartBtn>(bar, "StartBtn");
		Go(Button<IG_SlotBarAutoSpinBtn>(bar, "AutoSpinBtn"), "Label").AddComponent<UILabel>();
		Button<IG_SlotBarTakeBtn>(bar, "TakeBtn");
		GameObject panel = Go(bar, "AutoSpinPanel");
		for (int i = 1; i <= 4; i++) Go(Button<IG_SlotBarSpinNumBtn>(panel, "Spin" + i + "Btn"), "Label").AddComponent<UILabel>();

		// The bonus atlas: three frames of each chest and dolphin animation.
		s_atlas = root.AddComponent<UIAtlas>();
		foreach (string p in new[] { "chestA_0", "chestB_0", "bonus_dolphin_happy_0", "bonus_dolphin_swin_0" })
			for (int i = 1; i <= 3; i++) s_atlas.spriteList.Add(new UISpriteData { name = p + i });
		m_res = Go(root, "GlobalResource").AddComponent<Dolphin_GlobalResource>();
		m_res.TopBar = top;
		m_res.SlotBar = bar.AddComponent<IG_SlotBar>();
		Fill(m_res);
		m_res.ShowResultMgr.m_ReelCtrl = m_res.SpinReelCtrl;
		m_res.BonusCtrl.m_topBar = top;
		foreach (Dolphin_BonusChestHnd chest in m_res.BonusCtrl.m_vecChestHnd)
		{
			chest.m_szChest_a = "chestA_";
			chest.m_szChest_b = "chestB_";
		}
		Go(root, "BonusSound").AddComponent<Dolphin_BonusSoundMgr>().m_vecSound =
			Enumerable.Range(0, 17).Select(i => Go(root, "Snd" + i).AddComponent<AudioSource>()).ToList();
		GameObject main = Go(root, "MainGame");
		m_main = main.AddComponent<Dolphin_MainGame>();
		m_main.m_goMain = Go(root, "Main");
		m_main.m_FeverCtrl = (Dolphin_FeverCtrl)Make(m_main, "Fever", typeof(Dolphin_FeverCtrl));
		m_main.m_FeverCtrl.gameObject.SetActive(false);
		root.SetActive(true);

		Assert.True(Host.RunUntil(() => State == "WAIT_SPIN_CLICK", 300));
		// The slot bar applies the game's button states on its next frame.
		Host.Frame();
	}

	/// <summary>
	/// One frame of the player in the bonus: the start button, then a chest that is still shut,
	/// and the take button once the win has rolled. It tells whether the bonus screen is up.
	/// </summary>
	bool PlayBonus()
	{
		Dolphin_BonusCtrl bonus = m_res.BonusCtrl;
		if (State != "CHK_BONUS_END") return false;
		if (bonus.m_btnStart.gameObject.activeInHierarchy) bonus.onStartClick();
		else if (bonus.m_btnTake.isEnabled) bonus.onTakeClick();
		else foreach (Dolphin_BonusChestHnd chest in bonus.m_vecChestHnd)
			if (chest.m_aniChest.GetComponent<BoxCollider2D>().enabled && UIStandIn.Click(chest.m_aniChest.gameObject)) break;
		return true;
	}

	[Fact]
	public void SpinTakesTheBetShowsTheFaceAndPaysTheLinesAndTheBonus()
	{
		Open();
		Assert.Equal(10000, Number(m_credit));
		Assert.Equal("9", m_total.text);
		Assert.True(UIStandIn.Tap(m_positive));
		Host.Frame();
		Assert.Equal("18", m_total.text);

		UnityEngine.Random.seed = 3;
		int paid = 0, bonuses = 0;
		for (int round = 0; round < 30 && (paid == 0 || bonuses == 0); round++)
		{
			int before = Number(m_credit);
			Assert.True(UIStandIn.Tap(m_spin));
			Assert.True(Host.RunUntil(() => State == "DO_STOP", 20));
			int[] face = null;
			bool bonus = false;
			Assert.True(Host.RunUntil(() =>
			{
				if (State == "SHOW_RESULT" && face == null) face = Face;
				bonus |= PlayBonus();
				return State == "WAIT_SPIN_CLICK";
			}, 20000), State);
			if (Dolphin_GameData.m_feverSymbol != 0) continue;
			// The reels land on the face the server drew, and it pays the lines by its odds.
			Assert.Equal(Dolphin_GameData.m_mainReelFace.ToArray(), bonus ? face : Face);
			int win = Dolphin_LocalSever.CalcLines(face.ToList(), 2).Sum(l => l.m_lineWin);
			Assert.Equal(bonus, face.Count(f => f == Dolphin_LocalSever.SYMBOL_CHEST) >= 3);
			// A bonus pays its chests too (the win its You Win banner rolled to).
			int bonusWin = bonus ? (int)m_res.BonusCtrl.m_youWinHnd.m_numAniWin.GetNumber() : 0;
			Host.RunUntil(() => Number(m_credit) == before - 18 + win + bonusWin, 120);
			Assert.Equal(before - 18 + win + bonusWin, Number(m_credit));
			if (!bonus) Assert.Equal(win, Number(m_win));
			paid += win;
			bonuses += bonus ? 1 : 0;
			Host.Frame();
		}
		Assert.True(paid > 0 && bonuses > 0);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void FeverRoundShowsTheSpinsLinesAndTheFeverPayAndPaysThem()
	{
		Open();
		// Seed 3404 draws a fever of symbol 1 on the first spin, with three lines, and two fever spins.
		UnityEngine.Random.seed = 3404;
		Assert.True(UIStandIn.Tap(m_spin));
		Assert.True(Host.RunUntil(() => State == "SHOW_FEVER_START", 300));
		int lines = Dolphin_LocalSever.CalcLines(Face.ToList(), 1).Sum(l => l.m_lineWin);
		Assert.True(Host.RunUntil(() => State == "WAIT_SPIN_CLICK", 1000), State);
		int win = lines + Face.Count(f => f == 1) * Dolphin_LocalSever.ODDS[0, 2];
		Assert.True(lines > 0 && win > lines);
		Assert.Equal(win, Number(m_win));
		Assert.Equal(win, Number(m_res.YouWinHnd.m_numAniWin.GetComponent<UILabel>()));
		Assert.True(m_res.YouWinHnd.m_goYouWin.activeSelf);
		Assert.Equal(10000 - 9 + win, Number(m_credit));
		Assert.Equal(10000 - 9 + win, Dolphin.DolphinClient.Instance.m_userClient.money);
	}

	[Fact]
	public void BalanceUnderTheMinimumGateRefusesTheSpinWithAMessage()
	{
		Open();
		// 9 covers the 9-line bet but is under the theme's minimum gate of 10.
		((LocalUserClient)Dolphin.DolphinClient.Instance.m_userClient).SetMoney(9, Dolphin.DolphinClient.Instance);
		Assert.True(UIStandIn.Tap(m_spin));
		Host.Frames(10);
		Assert.Equal(GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_MONEY_IS_BELOW_MINIMUM), AppWorld.Message);
		Assert.Equal("WAIT_SPIN_CLICK", State);
		Assert.Equal(9, Dolphin.DolphinClient.Instance.m_userClient.money);
		Assert.False(m_spin.GetComponent<UIButton>().isEnabled);
	}
}
