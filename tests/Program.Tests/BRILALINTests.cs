using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BRILALIN;
using lannelio;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// BRILALIN (MonkeyStoryPlus) in local mode: the scene's objects are built as the scene holds them
/// (BRILALIN_MainGame and its four stages, BRILALIN_GlobalResource and its handlers, the 24 lights
/// with the door and the cave, the 15 bet spots, the bet bar, the top bar, the slot bar),
/// BRILALIN_MainGame joins BRILALIN_LocalSever and the rounds run on frames of a tenth of a second.
/// </summary>
public class BRILALINTests
{
	const float DT = 0.1f;
	BRILALIN_MainGame m_main;
	BRILALIN_GlobalResource m_res;
	UILabel m_credit, m_win;
	TopViewModel m_top;
	UITexture m_monkey, m_enemy;
	GameObject m_winPanel;

	static GameObject Go(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject parent, string name) where T : Component { return Go(parent, name).AddComponent<T>(); }

	/// <summary>
	/// Sets what the inspector would on a project component: each empty widget, object or handler
	/// field gets a child of its name (handlers filled the same way), each sound a blank clip, each
	/// sound list six clips.
	/// </summary>
	static T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) != null || f.DeclaringType.Assembly != typeof(BRILALIN_GlobalResource).Assembly) continue;
			if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip());
			else if (f.FieldType == typeof(List<AudioClip>)) f.SetValue(c, Enumerable.Range(0, 6).Select(i => new AudioClip()).ToList());
			else if (f.FieldType == typeof(List<float>)) f.SetValue(c, new List<float> { 0.05f, 0.05f, 0.05f });
			else if (f.FieldType == typeof(GameObject)) f.SetValue(c, Go(c.gameObject, f.Name));
			else if (typeof(Component).IsAssignableFrom(f.FieldType))
			{
				Component added = Go(c.gameObject, f.Name).AddComponent(f.FieldType);
				f.SetValue(c, added.GetType().Assembly == c.GetType().Assembly ? Fill(added) : added);
			}
		}
		return c;
	}

	static List<T> Many<T>(GameObject parent, string name, int n) where T : Component
	{
		return Enumerable.Range(0, n).Select(i => Fill(Add<T>(parent, name + i))).ToList();
	}

	/// <summary>A sprite animation with three frames of the given prefix in its atlas.</summary>
	static iG_UISpriteAnimation Ani(GameObject parent, string name, params string[] prefixes)
	{
		UISprite s = Add<UISprite>(parent, name);
		s.atlas = s.gameObject.AddComponent<UIAtlas>();
		foreach (string p in prefixes)
			for (int i = 0; i < 3; i++) s.atlas.spriteList.Add(new UISpriteData { name = p + i });
		return s.gameObject.AddComponent<iG_UISpriteAnimation>();
	}

	void Open()
	{
		Host.Reset();
		ClientNetwork.DestroyInstance();
		Assert.True(iG_cmdSender.Instance.isLocalMode);
		// What the game resets when it leaves the theme (BRILALIN_MainGame.OnExitThemeCB).
		BRILALIN_GameData.Instance.m_bJoinLobbyComplete = false;
		BRILALIN_Client.m_bRecvServerPacket = false;
		new GameObject("SoundManager").AddComponent<SoundManager>();

		GameObject view = Go(Go(null, "TopframeContainer"), "TopFrameViewModel", false);
		m_top = view.AddComponent<TopViewModel>();
		m_top.MessageUIPanel = Add<UIPanel>(view, "MessageUI");
		m_top.MessageUILabel = Add<UILabel>(m_top.MessageUIPanel.gameObject, "Message");
		m_top.MessageUIConfirmButton = Add<UIButton>(m_top.MessageUIPanel.gameObject, "MessageUI_Confirm");
		m_top.MessageUIOKButton = Add<UIButton>(m_top.MessageUIPanel.gameObject, "MessageUI_OK");
		m_top.MessageUINOButton = Add<UIButton>(m_top.MessageUIPanel.gameObject, "MessageUI_NO");
		UIButtonMessage confirm = m_top.MessageUIConfirmButton.gameObject.AddComponent<UIButtonMessage>();
		confirm.target = view;
		confirm.functionName = "ButtonClickMessageUI";
		view.SetActive(true);

		GameObject root = Go(null, "UI Root", false);
		IG_TopBar bar = Add<IG_TopBar>(root, "TopBar");
		GameObject b = bar.gameObject;
		m_credit = Add<UILabel>(Go(b, "Credit"), "Number");
		m_credit.text = "0";
		m_credit.gameObject.AddComponent<IG_NumberAnimation>();
		Add<UIButton>(b, "HomeBtn").gameObject.AddComponent<IG_TopBarHomeBtn>();
		Add<UIButton>(b, "InfoBtn").gameObject.AddComponent<IG_TopBarInfoBtn>();
		GameObject speaker = Go(Add<UIButton>(b, "Setting").gameObject, "Speaker");
		Add<UIButton>(speaker, "OnBtn");
		Add<UIButton>(speaker, "OffBtn");
		bar.m_settingBtn = b.transform.Find("Setting").gameObject;
		foreach (string n in new[] { "m_systemnewbtn", "m_speaker", "m_plus", "m_game_up_bar", "m_history", "m_closebutton" })
			typeof(IG_TopBar).GetField(n).SetValue(bar, Go(b, n));

		GameObject slot = Go(root, "SlotBar");
		GameObject play = Go(slot, "Play");
		Add<UILabel>(play, "Label");
		Add<UIButton>(play, "Negative").gameObject.AddComponent<IG_SlotBarNegativeBtn>();
		Add<UIButton>(play, "Positive").gameObject.AddComponent<IG_SlotBarPositiveBtn>();
		Add<UILabel>(Go(slot, "TotalPlay"), "Label");
		m_win = Add<UILabel>(Go(slot, "Win"), "Label");
		m_win.gameObject.AddComponent<IG_NumberAnimation>();
		Add<UIButton>(slot, "SpinBtn").gameObject.AddComponent<IG_SlotBarSpinBtn>();
		Add<UIButton>(slot, "StartBtn").gameObject.AddComponent<IG_SlotBarStartBtn>();
		GameObject auto = Add<UIButton>(slot, "AutoSpinBtn").gameObject;
		auto.AddComponent<IG_SlotBarAutoSpinBtn>();
		Add<UILabel>(auto, "Label");
		Add<UIButton>(slot, "TakeBtn").gameObject.AddComponent<IG_SlotBarTakeBtn>();
		GameObject panel = Go(slot, "AutoSpinPanel");
		for (int i = 1; i <= 4; i++)
		{
			GameObject n = Add<UIButton>(panel, "Spin" + i + "Btn").gameObject;
			n.AddComponent<IG_SlotBarSpinNumBtn>();
			Add<UILabel>(n, "Label");
		}

		m_res = root.AddComponent<BRILALIN_GlobalResource>();
		m_res.TopBar = bar;
		m_res.SlotBar = slot.AddComponent<IG_SlotBar>();
		m_res.InfoHnd = Add<iG_ShowInfoHnd>(root, "Info");
		m_res.InfoHnd.m_goInfo = Go(m_res.InfoHnd.gameObject, "InfoPanel", false);
		m_res.InfoHnd.m_vecGoPage = new List<GameObject> { Go(m_res.InfoHnd.m_goInfo, "Page0") };
		m_res.MerryLightHnd = Add<BRILALIN_MerryLightHnd>(root, "MerryLight");
		m_res.MerryLightHnd.m_vecLightHnd = Many<BRILALIN_LightHnd>(m_res.MerryLightHnd.gameObject, "Light", 26);
		m_res.MerryLightHnd.m_fRunSpeed = 0.03f;
		m_res.MerryLightHnd.m_vecfStartSpeed = new List<float> { 0.1f, 0.05f };
		m_res.MerryLightHnd.m_vecfEndSpeed = new List<float> { 0.05f, 0.1f, 0.15f };
		m_res.BetPanelMgr = Add<BRILALIN_BetPanelMgr>(root, "BetPanel");
		GameObject bp = m_res.BetPanelMgr.gameObject;
		m_res.BetPanelMgr.m_historyHnd = Add<BRILALIN_HistoryAllHnd>(bp, "History");
		m_res.BetPanelMgr.m_historyHnd.m_vecHistoryHnd = Many<BRILALIN_HistoryHnd>(bp, "His", 6);
		foreach (BRILALIN_HistoryHnd h in m_res.BetPanelMgr.m_historyHnd.m_vecHistoryHnd)
			h.m_norInfo = new BRILALIN_HistoryHnd.NormalInfo { m_go = Go(h.gameObject, "Nor"), m_sptBg = Add<UISprite>(h.gameObject, "Bg"), m_sptPeople = Add<UISprite>(h.gameObject, "People") };
		m_res.BetPanelMgr.m_betBtnMgr = Add<BRILALIN_BetBtnMgr>(bp, "BetBtns");
		m_res.BetPanelMgr.m_betBtnMgr.m_vecBetBtn = Many<BRILALIN_BetBtnHnd>(bp, "Spot", 15);
		m_res.WheelHnd = Add<BRILALIN_WheelHnd>(root, "Wheel");
		m_res.WheelHnd.m_vecSptReel = Many<UISprite>(m_res.WheelHnd.gameObject, "Reel", 2);
		m_res.AwardShootMgr = Add<BRILALIN_AwardShootMgr>(m_res.MerryLightHnd.gameObject, "AwardShoot");
		for (int i = 0; i < 26; i++) m_res.MerryLightHnd.m_vecLightHnd[i].transform.localPosition = new Vector3(30 * i + 30, 0, 0);
		m_res.AwardShootMgr.m_vecShootBall = Many<BRILALIN_AwardShootBall>(m_res.AwardShootMgr.gameObject, "Ball", 24);
		m_res.AwardShootMgr.m_vecLightEfft = Enumerable.Range(0, 24).Select(i => Ani(m_res.AwardShootMgr.gameObject, "Efft" + i, "e")).ToList();
		m_res.MonkeyFlyHnd = Add<BRILALIN_MonkeyFlyHnd>(root, "MonkeyFly");
		m_res.MonkeyFlyHnd.m_aniMonkey = Ani(m_res.MonkeyFlyHnd.gameObject, "Monkey", "nor", "up", "loop", "down", "into");
		m_res.MonkeyFlyHnd.m_vecFlyStuInfo = new List<BRILALIN_MonkeyFlyHnd.FlyStuInfo>();
		foreach (var s in new[] { ("nor", 0, 0), ("up", 1, 2), ("loop", 2, 2), ("down", 3, 0), ("into", 4, -1) })
			m_res.MonkeyFlyHnd.m_vecFlyStuInfo.Add(new BRILALIN_MonkeyFlyHnd.FlyStuInfo { m_szName = s.Item1, m_fsStu = (BRILALIN_MonkeyFlyHnd.FlyStu)s.Item2, m_fsNextStu = (BRILALIN_MonkeyFlyHnd.FlyStu)s.Item3 });
		m_res.FightMgr = Add<BRILALIN_FightMgr>(root, "Fight");
		m_res.FightMgr.m_fightHnd = Add<FightGameFlow>(m_res.FightMgr.gameObject, "FightScript");
		Fill(m_res.BetPanelMgr);
		Fill(m_res.WheelHnd);
		Fill(m_res.MonkeyFlyHnd);
		Fill(m_res.AwardShootMgr);
		Fill(m_res.FightMgr);
		Fill(m_res);

		m_main = Go(root, "MainGame", false).AddComponent<BRILALIN_MainGame>();
		m_main.m_stateWait = m_main.gameObject.AddComponent<BRILALIN_StateWait>();
		m_main.m_stateBetting = m_main.gameObject.AddComponent<BRILALIN_StateBetting>();
		m_main.m_statePlay = m_main.gameObject.AddComponent<BRILALIN_StatePlay>();
		m_main.m_stateResult = m_main.gameObject.AddComponent<BRILALIN_StateResult>();
		m_main.gameObject.SetActive(true);
		root.SetActive(true);
		Assert.True(Until(() => m_main.stu == 1, 5));
	}

	/// <summary>
	/// Runs frames until cond; while the bet countdown or the lights run, each frame also waits a
	/// little real time, as both count wall-clock seconds.
	/// </summary>
	bool Until(Func<bool> cond, float seconds)
	{
		for (int i = 0; i < seconds / DT; i++)
		{
			if (cond()) return true;
			Host.Frame(DT);
			if (Panel != null && (Panel.m_cdHnd.m_bCDing || m_res.MerryLightHnd.enabled)) System.Threading.Thread.Sleep(25);
		}
		return cond();
	}

	BRILALIN_BetPanelMgr Panel { get { return m_res == null ? null : m_res.BetPanelMgr; } }

	bool BettingOpen()
	{
		return m_main.stu == 2 && m_main.m_stateBetting.m_sStu == BRILALIN_StateBetting.State.RECV_STOP_BETTING && Panel.m_cdHnd.m_bCDing;
	}

	bool Click(int spot) { return UIStandIn.Click(Panel.m_betBtnMgr.m_vecBetBtn[spot].m_btn.gameObject); }

	string Spots() { return string.Join(",", Panel.m_betBtnMgr.m_vecBetBtn.Select(s => s.m_txtBet.text)); }

	[Fact]
	public void ARoundOfBetsIsPaidFromTheDrawnLightsAndTheBaccaratHand()
	{
		Open();
		UnityEngine.Random.seed = 3;                     // a round without a battle (no fight scene here)
		Assert.True(Until(() => m_credit.text == "100,000", 3));
		Assert.True(Until(BettingOpen, 5));
		Assert.Equal("x40", Panel.m_betBtnMgr.m_vecBetBtn[0].m_txtOdds.text);
		Assert.Equal("x8", Panel.m_betBtnMgr.m_vecBetBtn[12].m_txtOdds.text);

		// Two presses on every light spot and three on the player: 27 credits, 270 at a ratio of 10.
		for (int spot = 0; spot < 12; spot++)
			for (int n = 0; n < 2; n++) Assert.True(Click(spot));
		for (int n = 0; n < 3; n++) Click(14);
		Assert.Equal("2,2,2,2,2,2,2,2,2,2,2,2,,,3", Spots());
		Assert.Equal("27", Panel.m_betBarMgr.m_txtTotalBet.text);
		Assert.Equal("99,730", m_credit.text);
		Assert.True(UIStandIn.Click(Panel.m_betBarMgr.m_btnConfirm.gameObject));
		Assert.True(Until(() => Panel.m_betBarMgr.m_goMsg.activeSelf, 1));
		Assert.Equal("BET SUCCESS", Panel.m_betBarMgr.m_txtMsg.text);
		Assert.False(Click(0));                          // the spots are locked once sent

		Assert.True(Until(() => m_main.stu == 4, 90));
		iG23_PrizeInfo prize = BRILALIN_GameData.Instance.m_prizeInfo;
		Assert.NotEqual(prize.m_vecEnemySlot[0], prize.m_vecEnemySlot[1]);
		// Each lit light pays its people x colour spot at the odds shown on the spot; the player
		// pays 2 to 1, a draw gives the player bet back.
		List<BRILALIN_BetBtnHnd> lit = prize.m_vecPrizeItemList.Select(it => Panel.m_betBtnMgr.m_vecBetBtn[(it.m_cSymbolPeople - 1) * 3 + it.m_cSymbolColor - 1]).ToList();
		int win = 2 * lit.Sum(s => int.Parse(s.m_txtOdds.text.Substring(1)))
			+ (prize.m_cBaccaratPrize == BRILALIN_Protocol.SYMBOL_BACCARAT_PLAYER ? 6 : prize.m_cBaccaratPrize == BRILALIN_Protocol.SYMBOL_BACCARAT_DRAW ? 3 : 0) + prize.m_iBonusValue;
		Assert.Equal(win, BRILALIN_GameData.Instance.m_iTotalWin);
		Assert.All(lit, s => Assert.True(s.m_shineHnd.gameObject.activeSelf));
		Assert.Equal(prize.m_vecPrizeItemList[0].m_iOdds.ToString(), m_res.AwardFrameHnd.m_norHnd.m_txtUp.text);
		Assert.True(Panel.m_goResultTitle.activeSelf);
		Assert.Equal((win * 10).ToString("N0"), m_win.text);

		Assert.True(Until(BettingOpen, 40));
		Assert.Equal((99730 + win * 10).ToString("N0"), m_credit.text);
		Assert.Equal(",,,,,,,,,,,,,,", Spots());
		Assert.True(UIStandIn.Click(Panel.m_betBarMgr.m_btnReBet.gameObject));
		Assert.Equal("2,2,2,2,2,2,2,2,2,2,2,2,,,3", Spots());
	}

	/// <summary>A slowdown of 20 steps (longer than the 10-lamp tail allows) still stops the lights.</summary>
	[Fact]
	public void ALongSlowdownStillStopsTheLights()
	{
		Open();
		UnityEngine.Random.seed = 3;
		m_res.MerryLightHnd.m_vecfEndSpeed = Enumerable.Repeat(0.01f, 20).ToList();
		Assert.True(Until(BettingOpen, 5));
		Assert.True(Click(0));
		Assert.True(UIStandIn.Click(Panel.m_betBarMgr.m_btnConfirm.gameObject));
		Assert.True(Until(() => m_main.stu == 4, 90));
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
	}

	[Fact]
	public void SpotsKeepToTheTableLimitsAndTheServerRefusesABetOverItsOwn()
	{
		Open();
		UnityEngine.Random.seed = 3;
		Assert.True(Until(BettingOpen, 5));
		Assert.True(Until(() => m_credit.text == "100,000", 3));
		iG23_ThemeInfo theme = BRILALIN_GameData.Instance.m_ThemeSetting;
		theme.m_iBaccaratMinBet = 5;
		theme.m_iMainMaxBet = 2;
		Click(13);                                       // the first chip is topped up to the minimum
		for (int n = 0; n < 3; n++) Click(0);            // and the last one trimmed to the maximum
		Assert.Equal("2,,,,,,,,,,,,,5,", Spots());
		Assert.Equal("7", Panel.m_betBarMgr.m_txtTotalBet.text);
		Assert.Equal("99,930", m_credit.text);

		theme.m_iBaccaratMaxBet = 0;                     // no cap: a chip over the balance, the message
		Panel.m_betBarMgr.BetUnit = 20000;
		Click(13);
		Assert.Equal(GameErrorCode.instance.GetMsg(GameErrorCode.ERRORID_COIN_NOT_ENOUGH), m_top.MessageUILabel.text);
		Assert.Equal("2,,,,,,,,,,,,,5,", Spots());
		Assert.True(UIStandIn.Click(m_top.MessageUIConfirmButton));
		Assert.True(UIStandIn.Click(Panel.m_betBarMgr.m_btnClear.gameObject));
		Assert.Equal(",,,,,,,,,,,,,,", Spots());
		Assert.Equal("100,000", m_credit.text);

		// The client's limit raised over the server's (300 on a light): the server refuses the bet
		// and keeps the balance; nothing is paid.
		theme.m_iMainMaxBet = 1000;
		Panel.m_betBarMgr.BetUnit = 100;
		for (int n = 0; n < 4; n++) Click(2);
		Assert.True(UIStandIn.Click(Panel.m_betBarMgr.m_btnConfirm.gameObject));
		Assert.True(Until(() => Panel.m_betBarMgr.m_goMsg.activeSelf, 1));
		Assert.Equal("BET FAILED", Panel.m_betBarMgr.m_txtMsg.text);
		Assert.Equal(",,,,,,,,,,,,,,", Spots());
		Assert.Equal(100000, BRILALIN_Client.Instance.m_userClient.money);
		Assert.True(Until(() => m_main.stu == 4, 90));
		Assert.Equal(0, BRILALIN_GameData.Instance.m_iTotalWin);
	}

	/// <summary>
	/// The fight screen as the scene holds it under UI Root (the paths FightResourceManager looks
	/// up), and what the inspector sets on FightGameFlow and the ice panel: one curve for every
	/// motion (it falls below -1 within a third of a second), a clip per fight sound; the lights'
	/// award speeds.
	/// </summary>
	void FightScene()
	{
		AnimationCurve curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.3f, -1.5f));
		GameObject b = Go(GameObject.Find("UI Root"), "65_Fight", false);
		m_monkey = Add<UITexture>(b, "Right");
		m_enemy = Add<UITexture>(b, "Left");
		GameObject right = m_monkey.gameObject, left = m_enemy.gameObject, scratch = Go(left, "Scratch"), sticks = Go(b, "StickPanel");
		Add<FireScript>(right, "Fire");
		foreach (GameObject side in new[] { left, right }) { Add<UISprite>(side, "Flash"); Go(side, "Rift"); }
		for (int i = 1; i <= 7; i++) { Go(left, "Star" + i); Go(right, "Star" + i); Add<UISprite>(Add<UISprite>(sticks, "Stick" + i).gameObject, "Effect"); }
		foreach (string n in new[] { "IcePanel", "ThreePanel" }) Go(right, n);
		Ani(right, "MadMonkey", "mad");
		Ani(scratch, "Scratch1", "s");
		Ani(scratch, "Scratch2", "s");
		foreach (string n in new[] { "VS", "MonkeyCollision", "EnemyCollision" }) Go(b, n);
		m_winPanel = Go(b, "WinPanel");
		foreach (string n in new[] { "Poison", "Wind" }) Add<UISprite>(b, n);
		for (int i = 1; i <= 7; i++) Add<UISprite>(b, "Normal" + i);
		for (int i = 1; i <= 6; i++) Add<UISprite>(b, "EffectNormal" + i);
		IceScript ice = Add<IceScript>(b, "IcePanel");
		Add<UISprite>(ice.gameObject, "Ice");
		ice.FadeIn_Curve = ice.Move_Curve = ice.Ice_Down = ice.Ice_FadeOut_Curve = curve;

		FightGameFlow flow = m_res.FightMgr.m_fightHnd;
		foreach (FieldInfo f in typeof(FightGameFlow).GetFields().Where(f => f.FieldType == typeof(AnimationCurve))) f.SetValue(flow, curve);
		flow.AudioMusic = Enumerable.Range(0, (int)State_Sound.eSoundKind.Total).Select(i => new AudioClip()).ToArray();
		flow.m_PlayScheduleList = new List<FightGameFlow.ScheduleKind>();
		m_res.MerryLightHnd.m_vecfAwardStSpeed = new List<float> { 0.05f };
		m_res.MerryLightHnd.m_vecfAwardEdSpeed = new List<float> { 0.05f, 0.1f };
	}

	/// <summary>
	/// Rounds with a credit on every light until the enemy slots draw a battle (the door and cave
	/// fights of the rounds before play too): the fight plays to its end, the loser turns grey,
	/// the monkey's win shows its panel, and every round's win is shown and paid.
	/// </summary>
	[Fact]
	public void ABattleOfTheEnemySlotsIsFoughtToItsEndAndPaid()
	{
		Open();
		FightScene();
		Assert.True(Until(() => m_credit.text == "100,000", 3));
		int credit = 100000;
		iG23_PrizeInfo prize = null;
		for (int round = 0; round < 30 && (prize == null || prize.m_vecEnemySlot[0] != prize.m_vecEnemySlot[1]); round++)
		{
			Assert.True(Until(BettingOpen, 60));
			Assert.Equal(credit.ToString("N0"), m_credit.text);
			for (int spot = 0; spot < 12; spot++) Assert.True(Click(spot));
			Assert.True(UIStandIn.Click(Panel.m_betBarMgr.m_btnConfirm.gameObject));
			bool winPanel = false;
			Assert.True(Until(() => { winPanel |= m_winPanel.activeInHierarchy; return m_main.stu == 4; }, 60));
			prize = BRILALIN_GameData.Instance.m_prizeInfo;
			int win = prize.m_vecPrizeItemList.Sum(it => int.Parse(Panel.m_betBtnMgr.m_vecBetBtn[(it.m_cSymbolPeople - 1) * 3 + it.m_cSymbolColor - 1].m_txtOdds.text.Substring(1))) + prize.m_iBonusValue;
			Assert.Equal((win * 10).ToString("N0"), m_win.text);
			credit += (win - 12) * 10;
			bool won = prize.m_cPrizeType != BRILALIN_Protocol.MAIN_PRIZE_NORMAL;
			if (prize.m_vecEnemySlot[0] != prize.m_vecEnemySlot[1]) continue;
			Assert.True(winPanel || !won);
			Assert.Equal("Unlit/Transparent Gray", (won ? m_enemy : m_monkey).shader.name);
		}
		Assert.Equal(prize.m_vecEnemySlot[0], prize.m_vecEnemySlot[1]);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
		Assert.True(Until(BettingOpen, 40));
		Assert.Equal(credit.ToString("N0"), m_credit.text);
	}
}
