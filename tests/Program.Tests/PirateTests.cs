/*
 * Drives the Pirate slot game end to end through xUnit facts. Open builds the scene's object tree
 * by hand and wires each manager's public fields to new GameObjects, in places by reflection. It
 * then activates the root and steps Host frames until the private main-game state reads
 * WAIT_SPIN_CLICK. Each fact then taps or presses buttons through UIStandIn, advances frames with
 * bounded RunUntil waits, and checks labels, the Pirate_GameData singleton and the Host log for
 * exceptions. Spin ties one round's credit change to the bet and the win. Some facts call
 * Pirate_LocalServer's static scoring directly or talk to the receiver without any scene.
 */
using System;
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
/// Pirate in local mode: the scene's objects (Pirate_MainGame, Pirate_UIMgr and the managers it
/// holds: five reels of four sprites, the bombs, the paylines, the win banners, the bonus and the
/// jackpot board, the slot bar and the top bar) are built as the scene holds them; the game joins
/// Pirate_LocalServer and the user spins with the slot bar's buttons.
/// </summary>
public class PirateTests
{
	/// <summary>
	/// Set by Open, so these refer to the scene of the running fact; the last fact builds no scene
	/// and leaves them unset.
	/// </summary>
	Pirate_MainGame m_main;
	Pirate_UIMgr m_ui;
	UILabel m_credit, m_win, m_total;
	GameObject m_spin, m_positive, m_start;
	/// <summary>
	/// Resolved through the singleton on every read, so it always gives the instance current at
	/// that moment.
	/// </summary>
	Pirate_GameData Data { get { return Pirate_GameData.Instance; } }

	/// <summary>
	/// The object is parented before its active flag is set. Objects made with active false, and
	/// whatever is added under them, stay inactive until activated; Open relies on this for the
	/// root and the bonus stages.
	/// </summary>
	static GameObject Go(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Returns the single component added to a new named child, so callers can set its fields in
	/// one expression.
	/// </summary>
	static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
	{
		return Go(parent, name, active).AddComponent<T>();
	}

	/// <summary>
	/// The handler component sits beside the UIButton on one object, and the tests tap or press
	/// that object.
	/// </summary>
	static GameObject Button<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = Go(parent, name);
		go.AddComponent<UIButton>();
		go.AddComponent<T>();
		return go;
	}

	/// <summary>
	/// The text starts at "0" so that Number can parse the label before the game first writes to
	/// it.
	/// </summary>
	static UILabel Rolling(GameObject parent, string name)
	{
		UILabel label = Add<UILabel>(parent, name);
		label.text = "0";
		label.gameObject.AddComponent<IG_NumberAnimation>();
		return label;
	}

	/// <summary>
	/// NumberStyles.Number accepts group separators in the current culture, so a credit shown as
	/// "10,000" parses as 10000. Text that is not a number throws FormatException and fails the
	/// test.
	/// </summary>
	static int Number(UILabel label)
	{
		return int.Parse(label.text, NumberStyles.Number, CultureInfo.CurrentCulture);
	}

	/// <summary>
	/// Reads the private field m_sStu of Pirate_MainGame by reflection and compares its ToString,
	/// so waits are written against state names such as WAIT_SPIN_CLICK. If the field is not found,
	/// GetField returns null and the getter throws.
	/// </summary>
	string State
	{
		get { return typeof(Pirate_MainGame).GetField("m_sStu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_main).ToString(); }
	}

	/// <summary>Builds the scene and runs it until the local join has the game waiting for a spin.</summary>
	void Open()
	{
		// Starts the app and drops any ClientNetwork instance left from an earlier test. The
		// assertion that follows requires local mode before anything is built.
		AppWorld.Start();
		ClientNetwork.DestroyInstance();
		Assert.True(iG_cmdSender.Instance.isLocalMode);

		// The root stays inactive while every field below is set, so no component under it starts
		// half-wired. It is activated at the end of Open.
		GameObject root = Go(null, "UI Root", false);
		IG_TopBar top = Add<IG_TopBar>(root, "TopBar");
		GameObject t = top.gameObject;
		m_credit = Rolling(Go(t, "Credit"), "Number");
		Button<IG_TopBarHomeBtn>(t, "HomeBtn");
		Button<IG_TopBarInfoBtn>(t, "InfoBtn");
		GameObject speaker = Go(Go(t, "Setting"), "Speaker");
		Go(speaker, "OnBtn").AddComponent<UIButton>();
		Go(speaker, "OffBtn").AddComponent<UIButton>();
		// Setting is found again by name. The six fields after it are set by reflection, each to a
		// new child named after its field.
		top.m_settingBtn = t.transform.Find("Setting").gameObject;
		foreach (string n in new[] { "m_systemnewbtn", "m_speaker", "m_plus", "m_game_up_bar", "m_history", "m_closebutton" })
			typeof(IG_TopBar).GetField(n).SetValue(top, Go(t, n));

		GameObject bar = Go(root, "SlotBar");
		GameObject play = Go(bar, "Play");
		Go(play, "Label").AddComponent<UILabel>();
		Button<IG_SlotBarNegativeBtn>(play, "Negative");
		m_positive = Button<IG_SlotBarPositiveBtn>(play, "Positive");
		m_total = Go(Go(bar, "TotalPlay"), "Label").AddComponent<UILabel>();
		m_win = Rolling(Go(bar, "Win"), "Label");
		m_spin = Button<IG_SlotBarSpinBtn>(bar, "SpinBtn");
		m_start = Button<IG_SlotBarStartBtn>(bar, "StartBtn");
		Go(Button<IG_SlotBarAutoSpinBtn>(bar, "AutoSpinBtn"), "Label").AddComponent<UILabel>();
		Button<IG_SlotBarTakeBtn>(bar, "TakeBtn");
		GameObject panel = Go(bar, "AutoSpinPanel");
		// Four spin-count buttons, Spin1Btn to Spin4Btn, each with a Label child.
		for (int i = 1; i <= 4; i++) Go(Button<IG_SlotBarSpinNumBtn>(panel, "Spin" + i + "Btn"), "Label").AddComponent<UILabel>();

		Pirate_UIMgr ui = m_ui = Add<Pirate_UIMgr>(root, "UIMgr");
		ui.TopBar = top;
		ui.SlotBar = bar.AddComponent<IG_SlotBar>();
		ui.SndMgr = Add<Pirate_SoundMgr>(root, "SndMgr");
		// Every public AudioClip field gets a fresh clip. Every List<AudioClip> field gets 14
		// clips, so any index from 0 to 13 into those lists finds one.
		foreach (FieldInfo f in typeof(Pirate_SoundMgr).GetFields())
		{
			if (f.FieldType == typeof(AudioClip)) f.SetValue(ui.SndMgr, new AudioClip());
			if (f.FieldType == typeof(List<AudioClip>)) f.SetValue(ui.SndMgr, Enumerable.Range(0, 14).Select(i => new AudioClip()).ToList());
		}
		ui.InfoHnd = Add<iG_ShowInfoHnd>(root, "Info");
		// The info panel starts inactive, with a single page.
		ui.InfoHnd.m_goInfo = Go(ui.InfoHnd.gameObject, "InfoPanel", false);
		ui.InfoHnd.m_vecGoPage = new List<GameObject> { Go(ui.InfoHnd.m_goInfo, "Page0") };

		Pirate_WinMgr win = ui.WinMgr = Add<Pirate_WinMgr>(root, "WinMgr");
		win.m_mask = Go(win.gameObject, "Mask");
		win.m_youWin = Go(win.gameObject, "YouWin");
		win.m_bigWin = Go(win.gameObject, "BigWin");
		win.m_megaWin = Go(win.gameObject, "MegaWin");
		win.m_txtYouWin = Rolling(win.m_youWin, "Num");
		win.m_txtBigWin = Rolling(win.m_bigWin, "Num");
		win.m_txtMegaWin = Rolling(win.m_megaWin, "Num");

		Pirate_WheelMgr wheel = ui.WheelMgr = Add<Pirate_WheelMgr>(root, "WheelMgr");
		GameObject w = wheel.gameObject;
		wheel.m_goGrayMask = Go(w, "GrayMask");
		wheel.m_vecStDis = new List<float> { -10, 20, 40 };
		wheel.m_fLoopDis = 60;
		wheel.m_fBonusLoopDis = 90;
		wheel.m_vecStopDis = new List<float> { 40, 20, 10 };
		wheel.m_vecEndDis = new List<float> { -8, 8 };
		wheel.m_vecReelCtrl = new List<Pirate_ReelCrl>();
		// Five reels of four sprites each. Shown reads sprites 1 to 3 of each reel as the three
		// visible rows; sprite 0 is never read.
		for (int r = 0; r < 5; r++)
		{
			GameObject reel = Go(w, "Reel" + r);
			reel.AddComponent<UIGrid>().cellHeight = 100;
			Pirate_ReelCrl ctrl = reel.AddComponent<Pirate_ReelCrl>();
			ctrl.m_vecSptReel = Enumerable.Range(0, 4).Select(i => Add<UISprite>(reel, "Symbol" + i)).ToList();
			// Names symbol_0 to symbol_13 give each symbol id its sprite. Shown strips the
			// seven-character prefix "symbol_" to read the id back.
			ctrl.m_vecSpriteName = Enumerable.Range(0, 14).Select(i => "symbol_" + i).ToList();
			wheel.m_vecReelCtrl.Add(ctrl);
		}
		Pirate_BombCrl bomb = wheel.BombCrl = Add<Pirate_BombCrl>(w, "Bomb");
		// Fifteen bomb animation objects, the same count as the 15 cells of the face. Each carries
		// an iG_UISpriteAnimation.
		bomb.m_listBomb = Enumerable.Range(1, 15).Select(k => Add<UISprite>(bomb.gameObject, "BombAnim" + k).gameObject).ToList();
		bomb.m_listBomb.ForEach(b => b.AddComponent<iG_UISpriteAnimation>());
		bomb.m_fireLineBase_straight = Go(bomb.gameObject, "FireStraight");
		bomb.m_fireLineBase_slash = Go(bomb.gameObject, "FireSlash");
		Pirate_PaylineCrl lines = wheel.PaylineCrl = Add<Pirate_PaylineCrl>(w, "Paylines");
		// Twenty payline objects (Line1 to Line20) and fifteen cell frames (Frame0 to Frame14).
		// The first fact requires at least one of them to be active after a win.
		lines.m_vecLine = Enumerable.Range(1, 20).Select(i => Go(lines.gameObject, "Line" + i)).ToList();
		lines.m_vecFrame = Enumerable.Range(0, 15).Select(i => Go(lines.gameObject, "Frame" + i)).ToList();

		ui.BonusCtrl = Add<Pirate_BonusCtrl>(root, "BonusCtrl");
		Pirate_BonusGameMgr bonus = ui.BonusMgr = Add<Pirate_BonusGameMgr>(root, "BonusMgr");
		GameObject bg = bonus.gameObject;
		// The stages stay inactive until the bonus shows them.
		bonus.m_BonusS1Crl = Add<Pirate_BonusScene1Crl>(bg, "Scene1", false);
		bonus.m_BonusS2Crl = Add<Pirate_BonusScene2Crl>(bg, "Scene2", false);
		bonus.m_BonusS3Crl = Add<Pirate_BonusScene3Crl>(bg, "Scene3", false);
		bonus.m_BonusS4Crl = Add<Pirate_BonusScene4Crl>(bg, "Scene4", false);
		Pirate_BonusScene1Crl s1 = bonus.m_BonusS1Crl;
		GameObject g1 = s1.gameObject;
		// Stage 1 has five maps, their selection marks, five stop positions 100 apart on x, and
		// five score labels. The bonus fact presses map 2 and expects the knife at
		// m_vecStopPos[2], which is (200, 100, 0).
		s1.m_vecMapBtn = Enumerable.Range(1, 5).Select(i => Go(g1, "map_" + i)).ToArray();
		s1.m_vecSelMaps = Enumerable.Range(1, 5).Select(i => Go(g1, "sel_" + i)).ToArray();
		s1.m_knife = Add<UISprite>(g1, "Knife").gameObject;
		s1.m_v3StartPos = new Vector3(0, -300, 0);
		s1.m_vecStopPos = Enumerable.Range(0, 5).Select(i => new Vector3(i * 100, 100, 0)).ToArray();
		s1.m_vecScore = Enumerable.Range(1, 5).Select(i => Add<UILabel>(g1, "Score" + i)).ToArray();
		// The four stage objects in order, so index 0 is stage 1.
		bonus.m_vecBonusScene = new[] { bonus.m_BonusS1Crl.gameObject, bonus.m_BonusS2Crl.gameObject, bonus.m_BonusS3Crl.gameObject, bonus.m_BonusS4Crl.gameObject };
		bonus.m_objCommon = Go(bg, "Common");
		bonus.m_twAlphaWhite = Add<UISprite>(bg, "White").gameObject.AddComponent<TweenAlpha>();
		bonus.m_tipsWord = Enumerable.Range(1, 4).Select(i => Go(bg, "Tips" + i)).ToArray();
		bonus.m_bonusInfo = Go(bg, "InfoPage");

		S4R_JpGameCtrl jp = Add<S4R_JpGameCtrl>(root, "JpGame");
		jp.m_goMainCntr = Go(jp.gameObject, "Main");
		jp.m_JpBoardMgr = Add<S4R_JpBoardMgr>(jp.gameObject, "JpBoard");
		jp.m_JpBoardMgr.m_labGrand = Add<UILabel>(jp.m_JpBoardMgr.gameObject, "Grand");
		jp.m_JpBoardMgr.m_labMajor = Add<UILabel>(jp.m_JpBoardMgr.gameObject, "Major");
		jp.m_JpBoardMgr.m_labMinor = Add<UILabel>(jp.m_JpBoardMgr.gameObject, "Minor");
		jp.m_JpBoardMgr.m_labMini = Add<UILabel>(jp.m_JpBoardMgr.gameObject, "Mini");

		// The jackpot parts are all in place before the main game is added.
		BuildJackpot(jp);

		// The main game is added only after every manager is set. The root is activated last,
		// which starts the whole scene together.
		m_main = Add<Pirate_MainGame>(root, "MainGame");
		m_main.m_txtLines = Add<UILabel>(root, "Lines");
		root.SetActive(true);

		// The local join has up to 100 frames to bring the game to WAIT_SPIN_CLICK.
		Assert.True(Host.RunUntil(() => State == "WAIT_SPIN_CLICK", 100));
		Host.Frame();   // the slot bar turns its buttons on
	}

	/// <summary>
	/// The tween or animation is placed on a UISprite object, so callers can reach the sprite
	/// through GetComponent, as BuildJackpot does when it sets the atlas.
	/// </summary>
	static T Tween<T>(GameObject parent, string name) where T : Component
	{
		return Add<UISprite>(parent, name).gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Gives the number animation of a new rolling label whose text starts at "0".
	/// </summary>
	static IG_NumberAnimation NumAni(GameObject parent, string name)
	{
		return Rolling(parent, name).GetComponent<IG_NumberAnimation>();
	}

	/// <summary>The jackpot round's title, goal bar and twelve treasures.</summary>
	static void BuildJackpot(S4R_JpGameCtrl jp)
	{
		GameObject g = jp.gameObject;
		// One atlas with four entries, frame_0 to frame_3, is shared by the goal arrow and by
		// every treasure's effect animation.
		UIAtlas atlas = Add<UIAtlas>(g, "Atlas");
		for (int i = 0; i < 4; i++) atlas.spriteList.Add(new UISpriteData { name = "frame_" + i });
		S4R_SoundMgr snd = jp.m_SndMgr = Add<S4R_SoundMgr>(g, "JpSnd");
		foreach (FieldInfo f in typeof(S4R_SoundMgr).GetFields())
		{
			if (f.FieldType == typeof(AudioClip)) f.SetValue(snd, new AudioClip());
			// The jackpot's sound lists get four clips each.
			if (f.FieldType == typeof(List<AudioClip>)) f.SetValue(snd, Enumerable.Range(0, 4).Select(i => new AudioClip()).ToList());
		}
		S4R_JpTitleMgr title = jp.m_JpTitleMgr = Add<S4R_JpTitleMgr>(g, "Title");
		GameObject t = title.gameObject;
		title.m_goCntr = Go(t, "Cntr");
		title.m_twScaleTitle = Tween<TweenScale>(t, "TitleWord");
		title.m_goBKunder = Go(t, "BkUnder");
		title.m_twAlphaBk = Tween<TweenAlpha>(t, "Bk");
		title.m_twScaleYouWin = Tween<TweenScale>(t, "YouWin");
		title.m_sptAwardWord = Add<UISprite>(t, "AwardWord");
		title.m_numAniWin = NumAni(t, "Win");
		title.m_twAPnlTake = Tween<TweenAlpha>(t, "TakePanel");
		title.m_btnTake = Add<UIButton>(t, "Take");

		S4R_GoalBarMgr goal = jp.m_GoalBarMgr = Add<S4R_GoalBarMgr>(g, "GoalBar");
		GameObject b = goal.gameObject;
		goal.m_pwrHnd = Add<S4R_PowerHnd>(b, "Power");
		goal.m_pwrHnd.m_pnlPowerAni = Add<UIPanel>(b, "PowerAni");
		goal.m_pwrHnd.m_tfLineCntr = Go(b, "Line").transform;
		goal.m_GlArrwHnd = Add<S4R_GoalArrowHnd>(b, "Arrow");
		goal.m_GlArrwHnd.m_aniGoal = Tween<iG_UISpriteAnimation>(b, "ArrowAni");
		goal.m_GlArrwHnd.m_aniGoal.GetComponent<UISprite>().atlas = atlas;
		goal.m_GlArrwHnd.m_twPosCntr = Tween<TweenPosition>(b, "ArrowCntr");
		goal.m_GlArrwHnd.m_twAlphaArrow = Tween<TweenAlpha>(b, "ArrowAlpha");
		goal.m_goAwardFrame = Go(b, "AwardFrame");
		goal.m_txtGoal = Add<UILabel>(b, "Goal");
		goal.m_txtGoalS = Add<UILabel>(b, "GoalS");
		goal.m_numAniNowValue = NumAni(b, "Now");
		goal.m_vecNumAniJpScore = Enumerable.Range(0, 4).Select(i => NumAni(b, "Jp" + i)).ToList();
		// Four goal y values in rising order, one for each of the four jackpot score animations
		// above.
		goal.m_vecGoalY = new List<int> { 100, 200, 300, 400 };

		S4R_TreasureMgr box = jp.m_TreasureMgr = Add<S4R_TreasureMgr>(g, "Treasure");
		GameObject x = box.gameObject;
		box.m_twPosEfft = Tween<TweenPosition>(x, "ScoreEfft");
		box.m_txtSelectCount = Add<UILabel>(x, "SelectCount");
		box.m_CDHnd = Add<S4R_CountDownHnd>(x, "CountDown");
		// The count-down shares the jackpot's sound manager. Its number label carries both an
		// alpha tween and a scale tween.
		box.m_CDHnd.m_SndMgr = snd;
		box.m_CDHnd.m_txtNum = Add<UILabel>(x, "CDNum");
		box.m_CDHnd.m_txtNum.gameObject.AddComponent<TweenAlpha>();
		box.m_CDHnd.m_txtNum.gameObject.AddComponent<TweenScale>();
		box.m_vecSymbolHnd = new List<S4R_UISymbolHnd>();
		// Twelve treasures. Each has a background, a rolling score label, a button that also
		// carries a TweenScale, and an effect animation on the shared atlas. The jackpot fact
		// chooses a treasure by the state of its m_btn.
		for (int i = 0; i < 12; i++)
		{
			S4R_UISymbolHnd sym = Add<S4R_UISymbolHnd>(x, "Symbol" + i);
			sym.m_sptBg = Add<UISprite>(sym.gameObject, "Bg");
			sym.m_txtScore = Rolling(sym.gameObject, "Score");
			sym.m_btn = Tween<TweenScale>(sym.gameObject, "Btn").gameObject.AddComponent<UIButton>();
			sym.m_aniEfft = Tween<iG_UISpriteAnimation>(sym.gameObject, "Efft");
			sym.m_aniEfft.GetComponent<UISprite>().atlas = atlas;
			box.m_vecSymbolHnd.Add(sym);
		}
	}

	/// <summary>The symbols the reels show, row by row, read from their sprites.</summary>
	int[] Shown()
	{
		// The face is indexed row * 5 + reel, which is the order of Data.m_vecMainReelFace. For
		// example, reel 2 row 1 is index 7. Row r is taken from sprite r + 1.
		int[] face = new int[15];
		for (int r = 0; r < 5; r++)
			for (int row = 0; row < 3; row++)
				face[row * 5 + r] = int.Parse(m_ui.WheelMgr.m_vecReelCtrl[r].m_vecSptReel[row + 1].spriteName.Substring(7));
		return face;
	}

	/// <summary>One spin through the slot bar's spin button, until the game waits for the next.</summary>
	int Spin()
	{
		// Credit and total bet are read before the tap. Afterwards the credit must settle at
		// before - bet + win; a losing first spin at the default bet leaves 10000 - 20 + 0 = 9980.
		int before = Number(m_credit);
		int bet = Number(m_total);
		Host.Frame();
		Assert.True(UIStandIn.Tap(m_spin));
		// The game must first leave for WAIT_SPIN_ACK. Waiting for WAIT_SPIN_CLICK alone would
		// pass at once, without any spin having run.
		Assert.True(Host.RunUntil(() => State == "WAIT_SPIN_ACK", 10));
		Assert.True(Host.RunUntil(() => State == "WAIT_SPIN_CLICK", 1500));
		// Read once the game is back at WAIT_SPIN_CLICK, when the data holds this spin's total
		// win.
		int win = Data.m_iTotalWin;
		Assert.True(Host.RunUntil(() => Number(m_credit) == before - bet + win, 200));
		Assert.Equal(Data.m_vecMainReelFace, Shown());
		return win;
	}

	[Fact]
	public void SpinTakesTheBetShowsTheReelsAndPaysTheWin()
	{
		Open();
		Assert.Equal(10000, Number(m_credit));
		// The defaults after the join: 20 lines, a total bet of 20 and a balance of 10000.
		Assert.Equal("20", m_main.m_txtLines.text);
		Assert.Equal("20", m_total.text);
		Assert.Equal(Data.m_vecMainReelFace, Shown());
		// Two steps up the line bets the server sent: 5 a line on 20 lines.
		Assert.True(UIStandIn.Tap(m_positive));
		Host.Frame();
		Assert.True(UIStandIn.Tap(m_positive));
		Host.Frame();
		// 5 a line on 20 lines gives a total of 100.
		Assert.Equal("100", m_total.text);

		// The seed fixes the draws. The loop spins until the first paying spin, or at most six
		// times, so wins reaches 1 only if one of those spins paid.
		UnityEngine.Random.seed = 3;
		int wins = 0;
		for (int round = 0; round < 6 && wins == 0; round++)
		{
			int win = Spin();
			if (win == 0) continue;
			wins++;
			// The slot bar's win label and the sum of the paying lines' values must both equal the
			// spin's total win.
			Assert.Equal(win, Number(m_win));
			Assert.Equal(win, Data.m_vecWinLines.Sum(l => l.m_iLineWinValue));
			// The winning lines show over the reels.
			Assert.Contains(m_ui.WheelMgr.PaylineCrl.m_vecLine.Concat(m_ui.WheelMgr.PaylineCrl.m_vecFrame), g => g.activeSelf);
		}
		Assert.Equal(1, wins);
		// No log line may start with Exception. Joining the lines puts any exception text into the
		// failure message.
		Assert.Equal("", string.Join("\n", Host.Log.Where(l => l.StartsWith("Exception"))));
	}

	[Fact]
	public void ABigWinShowsItsBannerAndTheBombTurnsItsNeighboursWild()
	{
		Open();
		// The tester's cheat key asks the server for a win of ten bets or more.
		Pirate_JoinSend.Instance.Send_CheatReq(Pirate_CheatKeyHnd.CHEATKEY_ODDS10UP);
		UnityEngine.Random.seed = 7;
		Pirate_WinMgr wins = m_ui.WinMgr;
		GameObject shown = null;
		Host.Frame();
		Assert.True(UIStandIn.Tap(m_spin));
		// Waits for whichever of the three banners becomes active first and keeps it in shown.
		Assert.True(Host.RunUntil(() => (shown = new[] { wins.m_youWin, wins.m_bigWin, wins.m_megaWin }.FirstOrDefault(g => g.activeSelf)) != null, 1500));
		// scale is the win counted in total bets of 20, with integer division. A win of 650 gives
		// 32, which must show the big-win banner. 50 and up shows mega; 10 to 29 shows you-win.
		int win = Data.m_iTotalWin, scale = win / 20;
		Assert.True(scale >= 10);
		Assert.Same(scale >= 50 ? wins.m_megaWin : scale >= 30 ? wins.m_bigWin : wins.m_youWin, shown);
		Assert.True(Host.RunUntil(() => State == "WAIT_SPIN_CLICK", 600));
		// After the round, the banner's label holds the whole win as plain digits.
		Assert.Equal(win.ToString(), shown.GetComponentInChildren<UILabel>().text);
		Assert.True(Host.RunUntil(() => Number(m_credit) == 10000 - 20 + win, 200));
		Assert.Equal("", string.Join("\n", Host.Log.Where(l => l.StartsWith("Exception"))));

		// The bomb comes on the middle reel; it and the cells round it turn wild, bonus symbols stay.
		int[] first = { 1, 2, 3, 4, 5,  6, 13, 12, 0, 7,  8, 9, 11, 3, 2 };
		// In first, the bomb 12 sits at index 7, which is row 1 of reel 2. The 3x3 block of
		// indices 1–3, 6–8 and 11–13 becomes 10, except index 6: its 13 stays.
		Assert.Equal(new[] { 1, 10, 10, 10, 5,  6, 13, 10, 10, 7,  8, 10, 10, 10, 2 }, Pirate_LocalServer.BlowBomb(first.ToList()));
		// With the bomb replaced by a 4, BlowBomb returns the face unchanged.
		List<int> noBomb = first.Select(s => s == 12 ? 4 : s).ToList();
		Assert.Equal(noBomb, Pirate_LocalServer.BlowBomb(noBomb));
	}

	[Fact]
	public void LinesPayFromTheLeftWithWildsAndScattersPayAnywhere()
	{
		Open();
		Pirate_GameSettings odds = Data.m_GameSetting;
		// The middle line: 9, wild, 9, 9, 2 pays four 9s; the top line: wild, wild, 4, 5 pays three 4s.
		List<int> face = new List<int> { 10, 10, 4, 5, 6,  9, 10, 9, 9, 2,  0, 1, 3, 7, 8 };
		int win, bonus;
		// The call takes the face, the settings and 5, the line bet: each line pays 5 times its
		// symbol's odds. It returns the paying lines and gives the total win and the bonus-symbol
		// count through out parameters.
		List<Pirate_WinLine> lines = Pirate_LocalServer.ComputeWinLines(face, odds, 5, out win, out bonus);
		Pirate_WinLine middle = lines.Single(l => l.m_iLineIndex == 0);
		Assert.Equal(9, middle.m_iWinSymbol);
		Assert.Equal(5 * odds.m_vecMainSymbolOdds[9].m_iOdds4Symbol, middle.m_iLineWinValue);
		// One flag per reel, left to right, for the cells that counted. The 2 on the last reel
		// ends the run of 9s.
		Assert.Equal(new byte[] { 1, 1, 1, 1, 0 }, middle.m_vecSymbolWin);
		Pirate_WinLine top = lines.Single(l => l.m_iLineIndex == 1);
		Assert.Equal(4, top.m_iWinSymbol);
		Assert.Equal(5 * odds.m_vecMainSymbolOdds[4].m_iOdds3Symbol, top.m_iLineWinValue);
		Assert.Equal(lines.Sum(l => l.m_iLineWinValue), win);
		// There is no 13 on this face, so the bonus count is 0.
		Assert.Equal(0, bonus);

		// Three bonus symbols and two doubles anywhere: both pay on the total bet, and the bonus is won.
		face = new List<int> { 13, 0, 1, 11, 2,  3, 13, 4, 5, 6,  7, 8, 11, 0, 13 };
		lines = Pirate_LocalServer.ComputeWinLines(face, odds, 5, out win, out bonus);
		Assert.Equal(3, bonus);
		// 100 is the total bet, 5 a line on 20 lines. These pays do not depend on any payline.
		Assert.Equal(odds.m_vecBonusSymbolOdds[0] * 100, lines.Single(l => l.m_iWinSymbol == 13).m_iLineWinValue);
		Assert.Equal(odds.m_vecDoubleSymbolOdds[0] * 100, lines.Single(l => l.m_iWinSymbol == 11).m_iLineWinValue);
		// The bonus line's flags cover all 15 cells, with 1 wherever a 13 is, not just five reels.
		Assert.Equal(face.Select(s => s == 13 ? (byte)1 : (byte)0), lines.Single(l => l.m_iWinSymbol == 13).m_vecSymbolWin);
	}

	[Fact]
	public void ThreeBonusSymbolsOpenTheBonusWhereThePickedMapPays()
	{
		Open();
		Pirate_JoinSend.Instance.Send_CheatReq(Pirate_CheatKeyHnd.CHEATKEY_BONUSX3);
		UnityEngine.Random.seed = 11;
		Host.Frame();
		Assert.True(UIStandIn.Tap(m_spin));
		// After this spin the game goes to CHECK_BONUS_END instead of back to WAIT_SPIN_CLICK.
		Assert.True(Host.RunUntil(() => State == "CHECK_BONUS_END", 1500));
		Assert.True(Data.m_vecMainReelFace.Count(s => s == 13) >= 3);
		// money is the balance after the spin: 10000, less the bet of 20, plus the spin's win.
		int money = 10000 - 20 + Data.m_iTotalWin;
		Assert.True(Host.RunUntil(() => Number(m_credit) == money, 100));

		// The white fade brings stage 1 with its info page; Start closes it and the maps light in turn.
		Pirate_BonusGameMgr bonus = m_ui.BonusMgr;
		Assert.True(Host.RunUntil(() => bonus.m_bonusInfo.activeSelf && m_start.activeSelf, 100));
		Host.Frame();
		Assert.True(bonus.m_vecBonusScene[0].activeSelf);
		// The spin button is off while stage 1 is shown.
		Assert.False(m_spin.activeSelf);
		Assert.True(UIStandIn.Tap(m_start));
		Host.Frame();
		Assert.False(bonus.m_bonusInfo.activeSelf);

		// The knife goes to the picked map, which shows what it paid; the others show theirs in grey.
		Pirate_BonusScene1Crl s1 = bonus.m_BonusS1Crl;
		// Presses the third map (index 2). Its score label turns on once the knife has arrived.
		Assert.True(UIStandIn.Press(s1.m_vecMapBtn[2], true));
		Assert.True(Host.RunUntil(() => s1.m_vecScore[2].gameObject.activeSelf, 150));
		int paid = Data.m_iThisWin;
		Assert.True(paid > 0);
		Assert.Equal(2, Data.m_iBonusSelIndex);
		Assert.Equal(paid.ToString(), s1.m_vecScore[2].text);
		// Every map's label shows the server's credit list in map order, not only the picked map.
		Assert.Equal(Data.m_vecBonusCreditList.Select(c => c.ToString()), s1.m_vecScore.Select(l => l.text));
		Assert.Equal(s1.m_vecStopPos[2], s1.m_knife.transform.localPosition);
		Assert.Equal(Color.gray, s1.m_vecScore[0].color);

		// The stage's pay goes to the win and the balance, and the bonus goes on to stage 2.
		Assert.True(Host.RunUntil(() => Host.Log.Count(l => l.Contains("recv PIRATE_U2G_BONUSGAME_START_REQ")) == 2, 200));
		// A next status of 2 means the bonus goes on.
		Assert.Equal(2, Data.m_iNextStatus);
		Assert.True(Host.RunUntil(() => Number(m_win) == paid && Number(m_credit) == money + paid, 30));
		// The user client's money agrees with the credit label.
		Assert.Equal(money + paid, Pirate.Pirate_Client.Instance.m_userClient.money);
		Assert.Equal("", string.Join("\n", Host.Log.Where(l => l.StartsWith("Exception"))));
	}

	[Fact]
	public void TheSpinButtonStopsTheReelsAtOnce()
	{
		Open();
		UnityEngine.Random.seed = 5;
		Host.Frame();
		Assert.True(UIStandIn.Tap(m_spin));
		// Taps a second time once the game reaches DO_STOP.
		Assert.True(Host.RunUntil(() => State == "DO_STOP", 30));
		Host.Frame();
		Assert.True(UIStandIn.Tap(m_spin));
		// Only four frames are run before the reels are checked.
		Host.Frames(4);
		// Every reel has landed on the server's plate, well before the staggered stop would begin.
		Assert.All(m_ui.WheelMgr.m_vecReelCtrl, r => Assert.Equal(Pirate_ReelCrl.Status.NONE, r.m_sStu));
		// The landed reels show m_vecFirstReelFace, which is a different field from the
		// m_vecMainReelFace that Spin compares.
		Assert.Equal(Data.m_vecFirstReelFace, Shown());
		Assert.True(Host.RunUntil(() => State == "WAIT_SPIN_CLICK", 600));
		Assert.True(Host.RunUntil(() => Number(m_credit) == 10000 - 20 + Data.m_iTotalWin, 200));
	}

	[Fact]
	public void ABalanceUnderTheMinimumGateRefusesTheSpinAndLeavesHomeUsable()
	{
		Open();
		((LocalUserClient)Pirate.Pirate_Client.Instance.m_userClient).SetMoney(10, Pirate.Pirate_Client.Instance);
		Host.Frame();
		Assert.True(UIStandIn.Tap(m_spin));
		Host.Frames(10);
		// The refusal appears as the app's message, taken from the error code table, and the state
		// never leaves WAIT_SPIN_CLICK.
		Assert.Equal(GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_MONEY_IS_BELOW_MINIMUM), AppWorld.Message);
		Assert.Equal("WAIT_SPIN_CLICK", State);
		// No round started, so home and info are not left disabled.
		Assert.True(m_ui.TopBar.transform.Find("HomeBtn").GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void TheJackpotRoundPaysTheJackpotOfTheLevelReached()
	{
		Open();
		Assert.True(UIStandIn.Tap(m_positive));
		Host.Frame();
		Assert.True(UIStandIn.Tap(m_positive));
		Host.Frame();
		// With this draw the server's spin calls the jackpot round.
		UnityEngine.Random.seed = 52;
		Assert.True(UIStandIn.Tap(m_spin));
		// This spin ends in CHECK_JP_END. money is then 10000, less 100, plus the spin's win.
		Assert.True(Host.RunUntil(() => State == "CHECK_JP_END", 1500));
		int money = 10000 - 100 + Data.m_iTotalWin;

		S4R_JpGameCtrl jp = S4R_JpGameCtrl.Instance;
		S4R_GameData jd = S4R_GameData.Instance;
		Assert.True(Host.RunUntil(() => jp.m_goMainCntr.activeSelf, 200));
		int picks = 0;
		// The treasures take a pick once they are all set and the count-down runs.
		Func<S4R_UISymbolHnd> pickable = () => !jp.m_TreasureMgr.m_CDHnd.enabled ? null
			: jp.m_TreasureMgr.m_vecSymbolHnd.FirstOrDefault(h => h.m_btn.gameObject.activeSelf && h.m_btn.isEnabled);
		// Each pass waits for either a pickable treasure or the Take button. The round is over
		// once Take is enabled.
		while (true)
		{
			Assert.True(Host.RunUntil(() => pickable() != null || jp.m_JpTitleMgr.m_btnTake.isEnabled, 300));
			if (jp.m_JpTitleMgr.m_btnTake.isEnabled) break;
			// The picked treasure opens on the score the server gave it.
			S4R_UISymbolHnd sym = pickable();
			// The level and the picks left are read before the press. A pick must use up one pick
			// of the current level without changing the level.
			int level = jd.m_iCurJPLevel, remain = jd.m_iCurLvRemainingJPTimes;
			Assert.True(UIStandIn.Press(sym.m_btn.gameObject, true));
			picks++;
			Assert.True(Host.RunUntil(() => sym.m_txtScore.gameObject.activeSelf && Number(sym.m_txtScore) == jd.m_iThisJPScores, 150));
			// The score shown equals the server's score map entry at this treasure's index.
			Assert.Equal(jd.m_vecCurLvJPScoresMap[sym.m_index], jd.m_iThisJPScores);
			Assert.Equal(level, jd.m_iCurJPLevel);
			Assert.Equal(remain - 1, jd.m_iCurLvRemainingJPTimes);
			// The twelve treasures bound the number of picks.
			Assert.InRange(picks, 1, 12);
		}
		// Three picks a level; the level that missed its target gives its jackpot.
		Assert.Equal(3 * (jd.m_iCurJPLevel + 1), picks);
		Assert.Equal(jd.m_iCurJPLevel, jd.m_iFinalWinJPType);
		// The award sprite is named after the jackpot type; type 2 gives "JpAwardWord_02".
		Assert.Equal("JpAwardWord_0" + jd.m_iFinalWinJPType, jp.m_JpTitleMgr.m_sptAwardWord.spriteName);
		Assert.Equal(jd.m_vecJPValues[jd.m_iFinalWinJPType], jd.m_iFinalJPWin);   // a bet of 100 gets the whole jackpot
		Assert.True(UIStandIn.Press(jp.m_JpTitleMgr.m_btnTake.gameObject, true));
		// After Take, the game goes back to waiting for a spin, the balance gains the jackpot, and
		// the jackpot board hides.
		Assert.True(Host.RunUntil(() => State == "WAIT_SPIN_CLICK", 100));
		Assert.True(Host.RunUntil(() => Number(m_credit) == money + jd.m_iFinalJPWin, 200));
		Assert.False(jp.m_goMainCntr.activeSelf);
		Assert.Equal("", string.Join("\n", Host.Log.Where(l => l.StartsWith("Exception"))));
	}

	/// <summary>A request as the game sends it, and the local server's reply read by Pirate_JoinRecv.</summary>
	static void Ask(Action send)
	{
		// Four frames let the local server's reply reach Pirate_JoinRecv and land in
		// Pirate_GameData before the caller checks it.
		send();
		Host.Frames(4);
	}

	[Fact]
	public void TheBonusGoesOnWhilePicksPayAndItsFightEndsWithASideWithoutLives()
	{
		// No scene is built here. The receiver's callbacks are cleared so that no UI handler runs,
		// and the command sender hands replies straight to OnCommand.
		Host.Reset();
		ClientNetwork.DestroyInstance();
		Pirate_JoinRecv recv = Pirate_JoinRecv.Instance;
		recv.cbJoinLobbyComplete = recv.cbSpinAck = recv.cbSettleAck = recv.cbBonusStartAck = recv.cbBonusSpinAck = recv.cbBonusSettleAck = null;
		iG_cmdSender.Instance.setRecvFunc(recv.OnCommand);
		Pirate_JoinSend send = Pirate_JoinSend.Instance;
		Ask(Pirate_LocalServer.Instance.JoinLocalServer);
		// The ratio is copied from the joined theme settings before any spin is sent.
		iG_RatioCtrl.Instance.Ratio = Data.m_ThemeSetting.m_iRatio;
		Ask(() => send.Send_CheatReq(Pirate_CheatKeyHnd.CHEATKEY_BONUSX3));
		UnityEngine.Random.seed = 1;        // a bonus fought to stage 4
		Ask(() => send.Send_SpinReq(5));
		Ask(send.Send_SpinSettleReq);
		Assert.Equal(2, Data.m_iNextStatus);
		// money is the balance after a spin at 5 a line on 20 lines: 10000 - 100 + win. total is
		// the running bonus pay.
		int money = 10000 - 100 + Data.m_iTotalWin, total = 0, stage = 0;
		Func<int> balance = () => Pirate.Pirate_Client.Instance.m_userClient.money;
		Assert.Equal(money, balance());
		// How many credit places each stage offers: 5, 5, 4 and 3.
		int[] places = { 5, 5, 4, 3 };
		while (Data.m_iNextStatus == 2)
		{
			// Stages 1 to 4 each get one start request. If stage 4 goes on, only spins and settles
			// repeat.
			if (stage < 4) { Ask(send.Send_BonusStartReq); stage++; }
			Ask(() => send.Send_BonusSpinReq(1));
			Assert.Equal(stage, Data.m_iBonusCurStage);
			Assert.Equal(places[stage - 1], Data.m_vecBonusCreditList.Count);
			// A spin sent with 1 pays the credit list's entry at index 1.
			Assert.Equal(Data.m_vecBonusCreditList[1], Data.m_iThisWin);
			bool gift = Data.m_iBonusLv4GiftWins > 0;
			// A stage 4 gift is paid only when the enemy has no lives left, and it comes with a
			// gift id of 0 or more.
			Assert.Equal(stage == 4 && Data.m_iBonusEnemyLives == 0, gift);
			Assert.Equal(gift, Data.m_iBonusLv4GiftID >= 0);
			// Each settle must raise the balance by exactly what the bonus has paid so far.
			total += Data.m_iThisWin + Data.m_iBonusLv4GiftWins;
			Assert.Equal(total, Data.m_iAccumulateBonusWin);
			Ask(send.Send_BonusSettleReq);
			Assert.Equal(money + total, balance());
			// Stage 1 always goes on. Stages 2 and 3 go on while a pick pays. Stage 4 goes on
			// while both sides still have lives. Status 2 continues the bonus; 0 ends it.
			bool goOn = stage == 1 || (stage < 4 ? Data.m_iThisWin > 0 : Data.m_iBonusSelfLives > 0 && Data.m_iBonusEnemyLives > 0);
			Assert.Equal(goOn ? 2 : 0, Data.m_iNextStatus);
		}
		Assert.Equal(4, stage);
		Assert.True(Data.m_iBonusSelfLives == 0 || Data.m_iBonusEnemyLives == 0);
	}
}
