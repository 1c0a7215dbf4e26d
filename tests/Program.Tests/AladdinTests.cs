/*
 * Plays the Aladdin slot end to end on the Host frame loop. Open assembles the scene under an
 * inactive UI root and wires every reference the global resource and its managers read. It then
 * activates the root and steps frames until the local join shows Money(10000) with the spin button
 * enabled. Each test fixes Random.seed before spinning so the draw its assertions expect comes up
 * again, taps buttons through UIStandIn and steps frames with RunUntil until game data, reels and
 * labels reach the expected state. Results are read from the static Aladdin_GameData, whose fields
 * keep their values from one test to the next, so a result field is cleared before a spin to tell
 * the new result from the old.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Aladdin in local mode: the scene's objects are built as the scene holds them (the global
/// resource and the parts it names, the main and free game, the slot bar and top bar),
/// Aladdin_MainGame joins Aladdin_LocalSever and a spin runs through what the user presses.
/// </summary>
public class AladdinTests
{
	Aladdin_GlobalResource m_res;
	/// <summary>
	/// Objects the tests read or tap after Open: m_credit is the top bar's number, m_win the slot
	/// bar's win label and m_freeCount the free game's remaining-spin label.
	/// </summary>
	UILabel m_credit, m_win, m_freeCount;
	GameObject m_start, m_sound;
	GameObject m_spin;

	/// <summary>
	/// Parents the new object only when a parent is given, so Go(null, ...) makes a root; an object
	/// made under an inactive parent stays inactive in the hierarchy until that parent is switched
	/// on.
	/// </summary>
	static GameObject Go(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
	{
		return Go(parent, name, active).AddComponent<T>();
	}

	/// <summary>
	/// Makes n children named name0 to name(n-1), each with one T; Many(w, "Symbol", 5) gives
	/// Symbol0..Symbol4.
	/// </summary>
	static T[] Many<T>(GameObject parent, string name, int n, bool active = true) where T : Component
	{
		return Enumerable.Range(0, n).Select(i => Add<T>(parent, name + i, active)).ToArray();
	}

	static UIAtlas s_atlas;

	// Sprite animations play the 21 frames of one atlas, so they come to their end (the giant plays
	// frames 0..10 to appear and 11..20 to leave).
	static iG_UISpriteAnimation Ani(GameObject parent, string name, bool active = false)
	{
		// Inactive unless asked otherwise, and given a sprite on the shared atlas, which Open must
		// have set before any Ani call.
		GameObject go = Go(parent, name, active);
		go.AddComponent<UISprite>().atlas = s_atlas;
		return go.AddComponent<iG_UISpriteAnimation>();
	}

	static iG_UISpriteAnimation[] Anis(GameObject parent, string name, int n)
	{
		return Enumerable.Range(0, n).Select(i => Ani(parent, name + i)).ToArray();
	}

	/// <summary>
	/// A UIButton and the behaviour T on the same object; with T = UISprite it is a plain sprite
	/// button with no game behaviour.
	/// </summary>
	static GameObject Btn<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = Go(parent, name);
		go.AddComponent<UIButton>();
		go.AddComponent<T>();
		return go;
	}

	/// <summary>
	/// Starts at "0" and carries an IG_NumberAnimation, as the credit and win labels do; tests
	/// compare its text with Money values.
	/// </summary>
	static UILabel Rolling(GameObject parent, string name)
	{
		UILabel label = Add<UILabel>(parent, name);
		label.text = "0";
		label.gameObject.AddComponent<IG_NumberAnimation>();
		return label;
	}

	/// <summary>Builds the scene and runs it until the local join has shown the money.</summary>
	void Open()
	{
		// Clears the host and the network singleton left by an earlier test; the freshly made
		// sender must come up in local mode, so the game talks to Aladdin_LocalSever.
		Host.Reset();
		ClientNetwork.DestroyInstance();
		Assert.True(iG_cmdSender.Instance.isLocalMode);
		// The game drops its join flag when it leaves the theme.
		Aladdin_GameData.m_bJoinLobbyComplete = false;
		m_sound = new GameObject("SoundManager");
		m_sound.AddComponent<lannelio.SoundManager>();

		// Built inactive and switched on only at the end, so each component starts with every
		// field below already assigned.
		GameObject root = Go(null, "UI Root", false);
		s_atlas = root.AddComponent<UIAtlas>();
		// Range(10, 21) yields 21 entries, named f10 up to f30.
		s_atlas.spriteList = Enumerable.Range(10, 21).Select(i => new UISpriteData { name = "f" + i }).ToList();
		Aladdin_GlobalResource res = m_res = root.AddComponent<Aladdin_GlobalResource>();
		res.SoundMgr = Add<Aladdin_SoundMgr>(root, "SoundMgr");
		// Every public AudioClip field gets its own clip, so the sound manager has something to
		// play and the stop test can find VOICE_FREESYMBOL1 among the playing clips.
		foreach (FieldInfo f in typeof(Aladdin_SoundMgr).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			f.SetValue(res.SoundMgr, new AudioClip());

		IG_TopBar top = res.TopBar = Add<IG_TopBar>(root, "TopBar");
		GameObject b = top.gameObject;
		m_credit = Rolling(Go(b, "Credit"), "Number");
		Btn<IG_TopBarHomeBtn>(b, "HomeBtn");
		Btn<IG_TopBarInfoBtn>(b, "InfoBtn");
		GameObject setting = Btn<UISprite>(b, "Setting");
		GameObject speaker = Go(setting, "Speaker");
		Btn<UISprite>(speaker, "OnBtn");
		Btn<UISprite>(speaker, "OffBtn");
		top.m_settingBtn = setting;
		top.m_systemnewbtn = Go(b, "SystemNews");
		top.m_speaker = Go(b, "SpeakerMenu");
		top.m_plus = Go(b, "Plus");
		top.m_game_up_bar = Go(b, "GameUpBar");
		top.m_history = Go(b, "HistoryMenu");
		top.m_closebutton = Go(b, "Close");

		GameObject bar = Go(root, "SlotBar");
		GameObject play = Go(bar, "Play");
		Add<UILabel>(play, "Label");
		Btn<IG_SlotBarNegativeBtn>(play, "Negative");
		Btn<IG_SlotBarPositiveBtn>(play, "Positive");
		Add<UILabel>(Go(bar, "TotalPlay"), "Label");
		m_win = Rolling(Go(bar, "Win"), "Label");
		m_spin = Btn<IG_SlotBarSpinBtn>(bar, "SpinBtn");
		m_start = Btn<IG_SlotBarStartBtn>(bar, "StartBtn");
		Add<UILabel>(Btn<IG_SlotBarAutoSpinBtn>(bar, "AutoSpinBtn"), "Label");
		Btn<IG_SlotBarTakeBtn>(bar, "TakeBtn");
		GameObject panel = Go(bar, "AutoSpinPanel");
		for (int i = 1; i <= 4; i++) Add<UILabel>(Btn<IG_SlotBarSpinNumBtn>(panel, "Spin" + i + "Btn"), "Label");
		res.SlotBar = bar.AddComponent<IG_SlotBar>();

		Aladdin_WheelSrcollMgr reels = res.SpinReelCtrl = Add<Aladdin_WheelSrcollMgr>(root, "Wheel");
		// Five reels of five symbol sprites each; Shown reads only the first three of every reel.
		reels.WheelScroll = Enumerable.Range(0, 5).Select(r =>
		{
			Aladdin_WheelScroll w = Add<Aladdin_WheelScroll>(reels.gameObject, "Reel" + r);
			w.WheelSymbolCtrl = Many<UISprite>(w.gameObject, "Symbol", 5);
			w.FreeSymbolBack = Anis(w.gameObject, "FreeSymbolBack", 5);
			w.FreeBackTexture = Many<UISprite>(w.gameObject, "FreeBack", 5, false);
			return w;
		}).ToArray();
		reels.HandUpFrame = Anis(reels.gameObject, "HandUp", 3);

		Aladdin_ShowResultMgr result = res.ShowResultMgr = Add<Aladdin_ShowResultMgr>(root, "ShowResult");
		result.LineShow = Add<Aladdin_LineShow>(result.gameObject, "LineShow");
		// Twenty pay lines, each inactive until the result shows it.
		result.LineShow.Line = Enumerable.Range(0, 20).Select(i => Go(result.LineShow.gameObject, "Line" + i, false)).ToArray();
		result.HitBox = Add<Aladdin_HitBox>(result.gameObject, "HitBox");
		result.HitBox.HitBoxAnimation = Anis(result.HitBox.gameObject, "Box", 15);
		res.NumMarkMgr = Add<Aladdin_NumMark>(root, "NumMark");
		// Twenty line marks whose m_LineNumID equals their index, 0 to 19.
		res.NumMarkMgr.NumMark = Enumerable.Range(0, 20).Select(i =>
		{
			Aladdin_LineMark mark = Add<Aladdin_LineMark>(res.NumMarkMgr.gameObject, "Mark" + i);
			mark.m_LineNumID = i;
			mark.m_UISprite_Left_Script = Add<UISprite>(mark.gameObject, "Left");
			mark.m_UISprite_Right_Script = Add<UISprite>(mark.gameObject, "Right");
			return mark;
		}).ToArray();
		res.SymbolAnimationMgr = Add<Aladdin_SymbolAnimation>(root, "SymbolAni");
		res.SymbolAnimationMgr.SymbolAnimation = Anis(res.SymbolAnimationMgr.gameObject, "Ani", 15);

		Aladdin_YouWinHnd youWin = res.YouWinHnd = Add<Aladdin_YouWinHnd>(root, "YouWin");
		youWin.m_objWord = new[] { Go(youWin.gameObject, "YouWin"), Go(youWin.gameObject, "BigWin") };
		foreach (GameObject w in youWin.m_objWord) w.AddComponent<TweenScale>();
		youWin.m_numAniWin = Rolling(youWin.gameObject, "Win").GetComponent<IG_NumberAnimation>();

		Aladdin_FreeGame free = res.FreeGameMgr = Add<Aladdin_FreeGame>(root, "FreeGame");
		free.ShowFreeGame = Add<TweenScale>(free.gameObject, "ShowFreeGame", false);
		free.ShowFreeGame.gameObject.AddComponent<UISprite>();
		free.ShowFreeGame.gameObject.AddComponent<iG_UISpriteAnimation>();
		free.FreeGameCount = Add<UILabel>(free.gameObject, "Count");
		free.FreeSymbol = Add<UISprite>(free.gameObject, "Symbol");
		free.PressStartWord = Go(free.gameObject, "PressStart");
		m_freeCount = free.FreeGameCount;

		// The stage changer sits on the black ground's colour tween.
		Aladdin_ChangeStage stage = res.ChangeStageMgr = Add<Aladdin_ChangeStage>(root, "BlackGround", false);
		// Shared with the free-game wheel below as its m_twBlackGround.
		TweenColor black = stage.gameObject.AddComponent<TweenColor>();
		black.duration = 4f;
		// Each name is a public GameObject field of Aladdin_ChangeStage; a name with no such field
		// gives null from GetField and SetValue then throws NullReferenceException.
		foreach (string n in new[] { "MainGame", "MainGameSymbol", "NumMark", "FreeGame", "FreeGameUI", "FreeGameAni", "FreeGameAniBack", "ShowFreeGameWord" })
			typeof(Aladdin_ChangeStage).GetField(n).SetValue(stage, Go(root, n));
		stage.FreeBack = Enumerable.Range(0, 25).Select(i => Go(root, "FreeBack" + i, false)).ToArray();
		stage.m_twAnserAni = Add<TweenPosition>(root, "Anser", false);
		stage.m_twAnserAni.gameObject.AddComponent<TweenScale>();
		stage.m_sprAnser = stage.m_twAnserAni.gameObject.AddComponent<UISprite>();
		Aladdin_FGAnimation wheel = res.FGAnimationMgr = Add<Aladdin_FGAnimation>(root, "FGAnimation");
		wheel.pais = Many<UISprite>(wheel.gameObject, "Pai", 9);
		wheel.Effect = Anis(wheel.gameObject, "Effect", 3);
		wheel.m_sprTargetFreeSymbol = Add<UISprite>(wheel.gameObject, "Target");
		wheel.m_NumAniFreeCount = Rolling(wheel.gameObject, "Count").GetComponent<IG_NumberAnimation>();
		wheel.m_twBlackGround = black;
		res.FGEffect = Add<Aladdin_FGEffect>(root, "FGEffect");
		res.FGEffect.FreeGameEffect = Anis(res.FGEffect.gameObject, "Effect", 5);
		Aladdin_FreeAgainAni again = res.FreeGameAgainMgr = Add<Aladdin_FreeAgainAni>(root, "FreeAgain");
		again.m_SpriteAniGiant = Ani(again.gameObject, "Giant");
		again.m_SpriteAniMagic = Ani(again.gameObject, "Magic");
		again.m_SpriteAniGiantStrike = Ani(again.gameObject, "Strike");
		// The free-again animation and the free game write the same count label, which the
		// free-game test reads as m_freeCount.
		again.FreeGameCount = free.FreeGameCount;
		free.FreeGameCount.gameObject.AddComponent<TweenScale>();

		res.MainGameMgr = Add<Aladdin_MainGame>(root, "MainGame");
		Aladdin_FeatureWild giant = res.MainGameMgr.FeatureWild = Add<Aladdin_FeatureWild>(root, "FeatureWild");
		giant.m_SpriteAniGiant = Ani(giant.gameObject, "Giant");
		giant.m_SpriteAniMagic = Ani(giant.gameObject, "Magic");
		giant.m_SpriteAniGiantStrike = Ani(giant.gameObject, "Strike");
		root.SetActive(true);

		// Allows 60 frames for the local join to show the starting money and enable spin.
		Assert.True(Host.RunUntil(() => m_credit.text == Money(10000) && SpinEnabled(), 60));
	}

	bool SpinEnabled() { return m_spin.GetComponent<UIButton>().isEnabled; }

	/// <summary>
	/// Formats with group separators in the current culture, e.g. 10000 as "10,000" under English.
	/// </summary>
	static string Money(int money) { return money.ToString("N0"); }

	static string[] Shown(Aladdin_WheelSrcollMgr reels)
	{
		// Cell i maps to reel i / 3, row i % 3: cell 7 is reel 2, row 1, so cells 0-8 lie on the
		// first three reels.
		return Enumerable.Range(0, 15).Select(i => reels.WheelScroll[i / 3].WheelSymbolCtrl[i % 3].spriteName).ToArray();
	}

	[Fact]
	public void SpinTakesTheBetStopsOnTheDrawnFaceAndPaysItsWin()
	{
		Open();
		// The joined face is on the reels and the bar bets 1 a line on 20 lines.
		Assert.Equal(Aladdin_GameData.m_mainReelFace.Select(s => "Symbol_" + s), Shown(m_res.SpinReelCtrl));
		// Seed 7 draws a winning main-game face; m_winLines is cleared so RunUntil waits for this
		// spin's result, not the last test's.
		Random.seed = 7;
		Aladdin_GameData.m_winLines = null;
		Assert.True(UIStandIn.Tap(m_spin));
		Host.Frame();
		// After one frame the bet is already taken: 1 on each of 20 lines is 20.
		Assert.Equal(Money(10000 - 20), m_credit.text);
		Assert.True(Host.RunUntil(() => Aladdin_GameData.m_winLines != null, 10));
		int win = Aladdin_GameData.m_totalWin;
		Assert.True(win > 0);
		// Status 0 keeps the round in the main game.
		Assert.Equal(0, Aladdin_GameData.m_nextStatus);

		// Up to 900 frames for the reels to stop and the win to roll into the credit.
		Assert.True(Host.RunUntil(() => m_credit.text == Money(10000 - 20 + win), 900));
		Assert.Equal(Aladdin_GameData.m_mainReelFace.Select(s => "Symbol_" + s), Shown(m_res.SpinReelCtrl));
		Assert.Equal(Money(win), m_win.text);

		// The round is over: the next spin is taken.
		Assert.True(UIStandIn.Tap(m_spin));
		Host.Frame();
		// A second bet of 20 leaves 10000 - 40 + win.
		Assert.Equal(Money(10000 - 40 + win), m_credit.text);
	}

	[Fact]
	public void SpinPressedAgainAfterTheResultStopsTheReelsAtOnce()
	{
		Open();
		// The same seed as the first test, so the same draw comes up.
		Random.seed = 7;
		Aladdin_GameData.m_winLines = null;
		Assert.True(UIStandIn.Tap(m_spin));
		Assert.True(Host.RunUntil(() => Aladdin_GameData.m_winLines != null, 10));
		string[] face = Aladdin_GameData.m_BeforemainReelFace.Select(s => "Symbol_" + s).ToArray();
		// One scatter, on the first three reels: the first scatter's voice is due.
		Assert.Single(face, "Symbol_10");
		// Three cells per reel, so an index below 9 puts the scatter on reels 0 to 2.
		Assert.True(System.Array.IndexOf(face, "Symbol_10") < 9);
		Host.Frame();
		// Left alone the reels stop one by one over more than 60 frames; stopped, in a few wraps.
		Assert.True(UIStandIn.Tap(m_spin));
		// Collects every clip that is playing on any frame while the reels stop, so a voice that
		// starts and ends in between is still caught.
		List<AudioClip> played = new List<AudioClip>();
		Assert.True(Host.RunUntil(() =>
		{
			played.AddRange(m_sound.GetComponentsInChildren<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip));
			return m_res.SpinReelCtrl.GetIsSpinFinish();
		}, 40));
		Assert.Equal(face, Shown(m_res.SpinReelCtrl));
		// Only the first scatter's voice may play, since just one scatter came up.
		Assert.Contains(m_res.SoundMgr.VOICE_FREESYMBOL1, played);
		Assert.DoesNotContain(m_res.SoundMgr.VOICE_FREESYMBOL2, played);
		int win = Aladdin_GameData.m_totalWin;
		Assert.True(Host.RunUntil(() => m_credit.text == Money(10000 - 20 + win) && SpinEnabled(), 900));
	}

	[Fact]
	public void ThreeScattersStartTheFreeGameItsSpinsRunOutAndItsWinIsPaid()
	{
		Open();
		// Seed 22 draws three scatters; the start button enables once the main game's win is paid
		// and the free game waits.
		Random.seed = 22;
		Assert.True(UIStandIn.Tap(m_spin));
		Assert.True(Host.RunUntil(() => m_start.activeInHierarchy && m_start.GetComponent<UIButton>().isEnabled, 900));
		Assert.Equal(1, Aladdin_GameData.m_nextStatus);
		int mainWin = Aladdin_GameData.m_totalWin;
		Assert.Equal(Money(10000 - 20 + mainWin), m_credit.text);

		// Start: the wheel draws the free symbol and the ten spins run by themselves.
		Assert.True(UIStandIn.Tap(m_start));
		// The count shows 9 once the wheel has drawn and the first of the ten spins has run.
		Assert.True(Host.RunUntil(() => m_freeCount.text == "9", 1500));
		Assert.True(Aladdin_GameData.m_iFreeSymbol >= 1 && Aladdin_GameData.m_iFreeSymbol <= 9);
		// Up to 20000 frames for the ten free spins to play out and the game to go back to status
		// 0.
		Assert.True(Host.RunUntil(() => Aladdin_GameData.m_NowStatus == 0 && SpinEnabled(), 20000));
		Assert.Equal("0", m_freeCount.text);
		int freeWin = Aladdin_GameData.m_iTotalWin;
		// The free game's total, m_iTotalWin, is added on top of the main-game win.
		Assert.True(Host.RunUntil(() => m_credit.text == Money(10000 - 20 + mainWin + freeWin), 300));

		// Back in the main game, once the stage has changed back, the next spin is taken.
		Host.Frames(150);
		Assert.True(UIStandIn.Tap(m_spin));
		Host.Frame();
		Assert.Equal(Money(10000 - 40 + mainWin + freeWin), m_credit.text);
	}

	[Fact]
	public void TheGiantTurnsCellsWildAfterTheReelsStopAndTheWildFaceIsPaid()
	{
		Open();
		// Seed 28 draws a face that the giant then changes.
		Random.seed = 28;
		Aladdin_GameData.m_winLines = null;
		Assert.True(UIStandIn.Tap(m_spin));
		Assert.True(Host.RunUntil(() => Aladdin_GameData.m_winLines != null, 10));
		string[] before = Aladdin_GameData.m_BeforemainReelFace.Select(s => "Symbol_" + s).ToArray();
		string[] after = Aladdin_GameData.m_mainReelFace.Select(s => "Symbol_" + s).ToArray();
		// Exactly two cells differ between the face before and after the feature, each now
		// Symbol_10.
		Assert.Equal(2, before.Zip(after, (b, a) => b != a && a == "Symbol_10").Count(d => d));
		int win = Aladdin_GameData.m_totalWin;

		Assert.True(Host.RunUntil(() => m_res.SpinReelCtrl.GetIsSpinFinish(), 300));
		// The reels first stop on the face as drawn, before the feature changes it.
		Assert.Equal(before, Shown(m_res.SpinReelCtrl));
		Assert.True(Host.RunUntil(() => Shown(m_res.SpinReelCtrl).SequenceEqual(after), 300));
		// Nothing is paid while the cells change; the win label still shows 0.
		Assert.Equal(Money(0), m_win.text);
		Assert.True(Host.RunUntil(() => m_credit.text == Money(10000 - 20 + win) && SpinEnabled(), 900));
		Assert.Equal(Money(win), m_win.text);
	}
}
