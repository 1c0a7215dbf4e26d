/*
 * Builds the AfricanWildlife scene by hand and checks whole rounds: the bet taken, the reels
 * stopping on the drawn face, paid lines, a growing wild, an early stop, and the bonus pick game.
 * Every test calls Open first, which resets the host, wires each object and waits for the join to
 * show the money. Spin then seeds Random, so each test's draw is fixed: seed 17 pays lines, 20
 * puts a wild on reel 3, and 5 gives three bonus symbols. Shown, Sprite and Money turn reel
 * sprites and amounts into the strings the labels and GameData should match.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// AfricanWildlife in local mode: the scene's objects are built as the scene holds them (the global
/// resource and the parts it names, the five reels, the slot bar and top bar), Africa_MainGame
/// joins Africa_LocalSever and a spin runs through what the user presses.
/// </summary>
public class AfricanWildlifeTests
{
	/// <summary>
	/// Set by Open and read by the tests.
	/// </summary>
	Africa_GlobalResource m_res;
	UILabel m_credit, m_win, m_lineWin;
	GameObject m_spin;
	List<UISprite> m_picks;

	static GameObject Go(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		// A GameObject starts active, so active=false is only for nodes that begin hidden.
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
	{
		return Go(parent, name, active).AddComponent<T>();
	}

	static GameObject Btn<T>(GameObject parent, string name) where T : Component
	{
		// The UIButton and the handler of type T share one GameObject.
		GameObject go = Go(parent, name);
		go.AddComponent<UIButton>();
		go.AddComponent<T>();
		return go;
	}

	static UILabel Rolling(GameObject parent, string name)
	{
		// The label starts at "0" and has an IG_NumberAnimation beside it, as the credit and win
		// labels do.
		UILabel label = Add<UILabel>(parent, name);
		label.text = "0";
		label.gameObject.AddComponent<IG_NumberAnimation>();
		return label;
	}

	/// <summary>Builds the scene and runs it until the local join has shown the money.</summary>
	void Open()
	{
		Host.Reset();
		ClientNetwork.DestroyInstance();
		// The test relies on local mode and fails here at once without it.
		Assert.True(iG_cmdSender.Instance.isLocalMode);
		// The game drops its join flag when it leaves the theme.
		Africa_GameData.m_bJoinLobbyComplete = false;
		new GameObject("SoundManager").AddComponent<lannelio.SoundManager>();

		// The root stays inactive while everything is wired; it is activated at the end, so no
		// component starts before its references are set.
		GameObject root = Go(null, "UI Root", false);
		Africa_GlobalResource res = m_res = root.AddComponent<Africa_GlobalResource>();
		res.m_MainSndMgr = Add<Africa_MainSoundmgr>(root, "SoundMgr");
		// Each public AudioClip field of the sound manager gets a blank clip.
		foreach (FieldInfo f in typeof(Africa_MainSoundmgr).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			f.SetValue(res.m_MainSndMgr, new AudioClip());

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
		Btn<IG_SlotBarStartBtn>(bar, "StartBtn");
		Add<UILabel>(Btn<IG_SlotBarAutoSpinBtn>(bar, "AutoSpinBtn"), "Label");
		Btn<IG_SlotBarTakeBtn>(bar, "TakeBtn");
		GameObject panel = Go(bar, "AutoSpinPanel");
		// Four spin-count buttons, Spin1Btn to Spin4Btn, each with a label.
		for (int i = 1; i <= 4; i++) Add<UILabel>(Btn<IG_SlotBarSpinNumBtn>(panel, "Spin" + i + "Btn"), "Label");
		res.SlotBar = bar.AddComponent<IG_SlotBar>();

		res.InfoHnd = Add<iG_ShowInfoHnd>(root, "Info");
		res.InfoHnd.m_goInfo = Go(res.InfoHnd.gameObject, "Pages", false);
		res.InfoHnd.m_vecGoPage = new List<GameObject> { Go(res.InfoHnd.m_goInfo, "Page0") };

		Africa_YouWinHnd youWin = res.YouWinHnd = Add<Africa_YouWinHnd>(root, "YouWin");
		youWin.m_GoYouWin = Go(youWin.gameObject, "YouWin", false);
		youWin.m_GoBigWin = Go(youWin.gameObject, "BigWin", false);
		youWin.m_GoMegaWin = Go(youWin.gameObject, "MegaWin", false);
		youWin.m_GoShowWinBG = Go(youWin.gameObject, "WinBG", false);
		youWin.RL_BlackPanel = Go(youWin.gameObject, "Black", false);
		youWin.m_numAniWin = Rolling(youWin.gameObject, "Win").GetComponent<IG_NumberAnimation>();
		youWin.tweenscale = Enumerable.Range(0, 6).Select(i => Add<TweenScale>(youWin.gameObject, "Scale" + i)).ToArray();

		WheelMgr wheel = res.m_WheelMgr = Add<WheelMgr>(root, "Wheel");
		wheel.m_GridHnd = Enumerable.Range(0, 5).Select(r =>
		{
			GameObject go = Go(wheel.gameObject, "Reel" + r);
			go.AddComponent<UIGrid>().cellHeight = 100f;
			GridHnd grid = go.AddComponent<GridHnd>();
			// Each of the five reels gets seven symbol sprites, seven grid ids and three result
			// ids, all starting at zero, plus five hidden wild animations.
			grid.m_vecSptReel = Enumerable.Range(0, 7).Select(i => Add<UISprite>(go, "Symbol" + i)).ToList();
			grid.m_vecGridSymbolID = new List<int>(new int[7]);
			grid.m_vecResultSymbolID = new List<int>(new int[3]);
			grid.m_BonusFrame = Go(go, "BonusFrame", false);
			grid.m_WildAni = Enumerable.Range(0, 5).Select(i =>
			{
				GameObject ani = Go(go, "Wild" + i, false);
				ani.AddComponent<UISprite>();
				ani.AddComponent<iG_UISpriteAnimation>();
				return ani;
			}).ToList();
			grid.m_fLoopDis = 25f;
			grid.m_vecEndDis = new List<float> { 10f, -10f };
			return grid;
		}).ToList();

		Africa_ShowResultMgr result = res.m_ShowResultMgr = Add<Africa_ShowResultMgr>(root, "ShowResult");
		// Fifty line nodes, one for each of the 50 lines bet.
		result.m_vecGoLine = Enumerable.Range(0, 50).Select(i => Go(result.gameObject, "Line" + i, false)).ToList();
		m_lineWin = result.m_lblLineWin = Add<UILabel>(result.gameObject, "LineWin");

		Africa_BonusCtrl bonus = res.m_BonusCtrl = Add<Africa_BonusCtrl>(root, "Bonus");
		bonus.m_goBonus = Go(bonus.gameObject, "Stage", false);
		m_picks = bonus.m_vecSptPick = Enumerable.Range(0, 12).Select(i => Add<UISprite>(bonus.m_goBonus, "Pick" + i)).ToList();
		bonus.m_lblRemainingTimes = Add<UILabel>(bonus.m_goBonus, "Remaining");
		bonus.m_lblLevel = Add<UILabel>(bonus.m_goBonus, "Level");
		Africa_BonusBotBar botBar = bonus.m_BonusBotBar = Add<Africa_BonusBotBar>(bonus.m_goBonus, "BotBar");
		botBar.m_txtBet = Add<UILabel>(botBar.gameObject, "Bet");
		botBar.m_txtTotalBet = Add<UILabel>(botBar.gameObject, "TotalBet");
		botBar.m_btnBetI = Add<UIButton>(botBar.gameObject, "BetI");
		botBar.m_btnBetD = Add<UIButton>(botBar.gameObject, "BetD");
		botBar.m_numaniWin = Rolling(botBar.gameObject, "Win").GetComponent<IG_NumberAnimation>();

		// The main game comes last, after every part it uses exists.
		Add<Africa_MainGame>(root, "MainGame");
		root.SetActive(true);

		// Waits up to 60 frames for 10,000 credit to be shown and spin to be enabled.
		Assert.True(Host.RunUntil(() => m_credit.text == Money(10000) && SpinEnabled(), 60));
	}

	bool SpinEnabled() { return m_spin.GetComponent<UIButton>().isEnabled; }

	/// <summary>
	/// Groups thousands with the current culture, e.g. "9,950" under an English culture.
	/// </summary>
	static string Money(int money) { return money.ToString("N0"); }

	/// <summary>
	/// For example, 7 gives "symbol_007" and 13 gives "symbol_013".
	/// </summary>
	static string Sprite(int id) { return (id < 10 ? "symbol_00" : "symbol_0") + id; }

	/// <summary>What the reels show, in the face's order (row-major; sprite 2 is the top row).</summary>
	string[] Shown()
	{
		// Index i reads reel i % 5 and sprite 2 - i / 5. For example, i = 8 is reel 3, sprite 1,
		// the middle row.
		return Enumerable.Range(0, 15).Select(i => m_res.m_WheelMgr.m_GridHnd[i % 5].m_vecSptReel[2 - i / 5].spriteName).ToArray();
	}

	/// <summary>Taps spin with the seed and waits for the spin reply.</summary>
	void Spin(int seed)
	{
		Random.seed = seed;
		// Cleared so that the wait below only ends on this spin's reply.
		Africa_GameData.m_vecWinLines = null;
		Assert.True(UIStandIn.Tap(m_spin));
		Assert.True(Host.RunUntil(() => Africa_GameData.m_vecWinLines != null, 100));
	}

	[Fact]
	public void SpinTakesTheBetStopsOnTheDrawnFaceAndPaysItsLines()
	{
		Open();
		// The joined face is on the reels and the bar bets 1 a line on 50 lines.
		Assert.Equal(Africa_GameData.m_vecMainReelFace.Select(Sprite), Shown());
		Spin(17);
		// A bet of 1 on each of 50 lines is taken as soon as the reply arrives.
		Assert.Equal(Money(10000 - 50), m_credit.text);
		int win = Africa_GameData.m_iTotalWin;
		Assert.True(win > 0);
		Assert.Equal(Africa_Protocol.GAME_STU_MAINGAME, Africa_GameData.m_iNextStatus);
		Assert.Equal(win, Africa_GameData.m_vecWinLines.Sum(l => l.m_iLineWinValue));

		Assert.True(Host.RunUntil(() => m_credit.text == Money(10000 - 50 + win) && SpinEnabled(), 900));
		Assert.Equal(Africa_GameData.m_vecFirstReelFace.Select(Sprite), Shown());
		Assert.Equal(Money(win), m_win.text);
		iG17_WinLine last = Africa_GameData.m_vecWinLines.Last();
		// The label shows the last paying line, counted from 1, with two spaces before WIN.
		Assert.Equal("LINE " + (last.m_iLineIndex + 1) + "  WIN " + Money(last.m_iLineWinValue), m_lineWin.text);

		// The round is over: the next spin is taken.
		Assert.True(UIStandIn.Tap(m_spin));
		Host.Frame();
		// Two bets of 50 are taken, and the first round's win is kept.
		Assert.Equal(Money(10000 - 100 + win), m_credit.text);
	}

	[Fact]
	public void AWildOnAMiddleReelGrowsOverItsColumnAfterTheStopAndTheGrownFaceIsPaid()
	{
		Open();
		Spin(20);
		List<int> first = Africa_GameData.m_vecFirstReelFace, main = Africa_GameData.m_vecMainReelFace;
		// Reel 3 stops with one wild; the paid face has the whole column wild.
		Assert.Equal(11, first[8]);
		// Indices 3, 8 and 13 are reel 3's top, middle and bottom rows.
		Assert.Equal(new[] { 11, 11, 11 }, new[] { main[3], main[8], main[13] });
		int win = Africa_GameData.m_iTotalWin;
		Assert.True(win > 0);
		GridHnd reel3 = m_res.m_WheelMgr.m_GridHnd[3];
		Assert.True(Host.RunUntil(() => m_res.m_WheelMgr.checkAllReelStop(), 900));
		Assert.Equal(first.Select(Sprite), Shown());
		Host.Frame();
		// One frame after the stop, reel 3's first wild animation shows and reel 1's does not.
		Assert.True(reel3.m_WildAni[0].activeSelf);
		Assert.False(m_res.m_WheelMgr.m_GridHnd[1].m_WildAni[0].activeSelf);
		Assert.True(Host.RunUntil(() => m_credit.text == Money(10000 - 50 + win) && SpinEnabled(), 900));
	}

	[Fact]
	public void SpinPressedAgainWhileTheReelsTurnStopsThemAtOnceOnTheFace()
	{
		Open();
		Spin(17);
		// The reels turn and wait for their stop, which can come a frame or two after the reply.
		Assert.True(Host.RunUntil(() => m_res.m_WheelMgr.m_bCanStop, 10));
		// The reels must still be turning before the second tap.
		Assert.False(m_res.m_WheelMgr.checkAllReelStop());
		Assert.True(UIStandIn.Tap(m_spin));
		// After the tap the reels stop within 15 frames, far sooner than a full spin.
		Assert.True(Host.RunUntil(() => m_res.m_WheelMgr.checkAllReelStop(), 15));
		Assert.Equal(Africa_GameData.m_vecFirstReelFace.Select(Sprite), Shown());
		int win = Africa_GameData.m_iTotalWin;
		Assert.True(Host.RunUntil(() => m_credit.text == Money(10000 - 50 + win) && SpinEnabled(), 900));
	}

	[Fact]
	public void ThreeBonusSymbolsStartTheBonusGameItsPicksRunOutAndItsWinIsPaid()
	{
		Open();
		Spin(5);
		Assert.Equal(3, Africa_GameData.m_vecMainReelFace.Count(s => s == 13));
		Assert.Equal(Africa_Protocol.GAME_STU_BONUSGAME, Africa_GameData.m_iNextStatus);
		Africa_BonusCtrl bonus = m_res.m_BonusCtrl;
		Assert.True(Host.RunUntil(() => bonus.m_goBonus.activeSelf && bonus.m_lblRemainingTimes.text == "3", 900));
		// The bonus bar shows the fixed line bet and total bet.
		Assert.Equal("1", bonus.m_BonusBotBar.m_txtBet.text);
		Assert.Equal("50", bonus.m_BonusBotBar.m_txtTotalBet.text);
		Assert.Equal(Money(10000 - 50), m_credit.text);
		for (int pick = 0; pick < 3; pick++)
		{
			// Picks left count down from 3, to 2, 1 and 0.
			string left = (2 - pick).ToString();
			// A pick taken before the last reply is in is ignored; the picked place shows its item.
			Host.Frames(5);
			UIStandIn.Click(m_picks[pick].gameObject);
			UIStandIn.Click(m_picks[pick + 5].gameObject);
			Assert.True(Host.RunUntil(() => bonus.m_lblRemainingTimes.text == left, 30));
			// The picked place is named by the item the reply drew.
			Assert.Equal("bonus_item_" + Africa_GameData.m_iBonusItem, m_picks[pick].spriteName);
			Assert.Equal("bonus_item_back", m_picks[pick + 5].spriteName);
		}
		int bonusWin = Africa_GameData.m_iAccumulateBonusWin;
		Assert.True(bonusWin > 0);
		// The credit is expected to be 10,000 minus the 50 bet plus the accumulated bonus win.
		Assert.True(Host.RunUntil(() => !bonus.m_goBonus.activeSelf && m_credit.text == Money(10000 - 50 + bonusWin) && SpinEnabled(), 900));
	}
}
