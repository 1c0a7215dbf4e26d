/*
 * Builds the Monkey3D scene from plain objects, lets the game join its local server, and drives
 * rounds frame by frame to check betting, payouts and table limits. Open resets the host and
 * network singletons and wires the message view, top bar, slot bar and global resource. It then
 * starts the main game and waits until its state reaches 1. Fill uses reflection to give each
 * empty public field either a child object, blank clips or a recursively filled component. Time
 * moves only through Until, and every test calls Open first because the helpers read m_main and
 * m_res.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using lannelio;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Monkey3D in local mode: the scene's objects are built as the scene holds them (Monkey3D_MainGame
/// and its four stages, Mk3D_GlobalResource and its handlers, the 24 lights, the 15 bet spots, the
/// bet bar, the top bar, the slot bar), Monkey3D_MainGame joins Monkey3D_LocalSever and the rounds
/// run on frames of a tenth of a second.
/// </summary>
public class Monkey3DTests
{
	/// <summary>
	/// Until turns its seconds budget into seconds / DT frames, so 5 seconds is 50 frames.
	/// </summary>
	const float DT = 0.1f;
	Monkey3D_MainGame m_main;
	Mk3D_GlobalResource m_res;
	UILabel m_credit, m_win;
	TopViewModel m_top;

	/// <summary>
	/// Passing active false lets a subtree be built switched off and turned on once its fields are
	/// wired, as Open does with the view, the root and the main game.
	/// </summary>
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
	/// field gets a child of its name (handlers filled the same way), each sound a blank clip.
	/// </summary>
	static T Fill<T>(T c) where T : Component
	{
		// Only public instance fields are visited, so private state is left to the component
		// itself.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Fields already set are kept, so wiring done by hand before Fill survives. Fields
			// declared by types from other assemblies are skipped.
			if (f.GetValue(c) != null || f.DeclaringType.Assembly != typeof(Mk3D_GlobalResource).Assembly) continue;
			// A clip list gets three blank clips.
			if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip());
			else if (f.FieldType == typeof(List<AudioClip>)) f.SetValue(c, Enumerable.Range(0, 3).Select(i => new AudioClip()).ToList());
			else if (f.FieldType == typeof(GameObject)) f.SetValue(c, Go(c.gameObject, f.Name));
			else if (typeof(Component).IsAssignableFrom(f.FieldType))
			{
				// Each component field gets a child named after the field.
				Component added = Go(c.gameObject, f.Name).AddComponent(f.FieldType);
				// A component from the same assembly as c is filled in turn, recursing through
				// nested handlers, while widgets from other assemblies stay bare.
				f.SetValue(c, added.GetType().Assembly == c.GetType().Assembly ? Fill(added) : added);
			}
		}
		// Returning c lets Fill wrap Add inside Many.
		return c;
	}

	static List<T> Many<T>(GameObject parent, string name, int n) where T : Component
	{
		// Children are named name0 to name(n-1) in index order, so list position is the spot,
		// light or reel number.
		return Enumerable.Range(0, n).Select(i => Fill(Add<T>(parent, name + i))).ToList();
	}

	void Open()
	{
		// A fresh frame loop and connection for each test; the assert makes sure requests go to
		// the local server rather than a network.
		Host.Reset();
		ClientNetwork.DestroyInstance();
		Assert.True(iG_cmdSender.Instance.isLocalMode);
		// What the game resets when it leaves the theme (Monkey3D_MainGame.OnExitThemeCB).
		Monkey3D_GameData.Instance.m_bJoinLobbyComplete = false;
		// These statics outlive a test within one process, so they are lowered here by hand.
		Monkey3D.Monkey3D_Client.m_bRecvServerPacket = false;
		new GameObject("SoundManager").AddComponent<SoundManager>();

		// The view stays inactive until its panel, buttons and confirm message are in place.
		GameObject view = Go(Go(null, "TopframeContainer"), "TopFrameViewModel", false);
		m_top = view.AddComponent<TopViewModel>();
		m_top.MessageUIPanel = Add<UIPanel>(view, "MessageUI");
		m_top.MessageUILabel = Add<UILabel>(m_top.MessageUIPanel.gameObject, "Message");
		m_top.MessageUIConfirmButton = Add<UIButton>(m_top.MessageUIPanel.gameObject, "MessageUI_Confirm");
		m_top.MessageUIOKButton = Add<UIButton>(m_top.MessageUIPanel.gameObject, "MessageUI_OK");
		m_top.MessageUINOButton = Add<UIButton>(m_top.MessageUIPanel.gameObject, "MessageUI_NO");
		UIButtonMessage confirm = m_top.MessageUIConfirmButton.gameObject.AddComponent<UIButtonMessage>();
		confirm.target = view;
		// Clicking confirm sends ButtonClickMessageUI to the view; the limits test uses this to
		// close the coin message.
		confirm.functionName = "ButtonClickMessageUI";
		view.SetActive(true);

		// Nothing under the root runs until every manager and the main game are wired and the root
		// is switched on.
		GameObject root = Go(null, "UI Root", false);
		IG_TopBar bar = Add<IG_TopBar>(root, "TopBar");
		GameObject b = bar.gameObject;
		m_credit = Add<UILabel>(Go(b, "Credit"), "Number");
		// Starts at "0"; the tests wait for the server balance to appear here.
		m_credit.text = "0";
		m_credit.gameObject.AddComponent<IG_NumberAnimation>();
		Add<UIButton>(b, "HomeBtn").gameObject.AddComponent<IG_TopBarHomeBtn>();
		Add<UIButton>(b, "InfoBtn").gameObject.AddComponent<IG_TopBarInfoBtn>();
		GameObject speaker = Go(Add<UIButton>(b, "Setting").gameObject, "Speaker");
		Add<UIButton>(speaker, "OnBtn");
		Add<UIButton>(speaker, "OffBtn");
		bar.m_settingBtn = b.transform.Find("Setting").gameObject;
		// Each name must match a public field of IG_TopBar, otherwise GetField returns null and
		// SetValue throws.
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

		m_res = root.AddComponent<Mk3D_GlobalResource>();
		m_res.TopBar = bar;
		m_res.SlotBar = slot.AddComponent<IG_SlotBar>();
		m_res.InfoHnd = Add<iG_ShowInfoHnd>(root, "Info");
		m_res.InfoHnd.m_goInfo = Go(m_res.InfoHnd.gameObject, "InfoPanel", false);
		m_res.InfoHnd.m_vecGoPage = new List<GameObject> { Go(m_res.InfoHnd.m_goInfo, "Page0") };
		m_res.MerryLightHnd = Add<Mk3D_MerryLightHnd>(root, "MerryLight");
		// Twenty-four lights, indexed by position in the list.
		m_res.MerryLightHnd.m_vecLightHnd = Many<Mk3D_LightHnd>(m_res.MerryLightHnd.gameObject, "Light", 24);
		m_res.BetPanelMgr = Add<Mk3D_BetPanelMgr>(root, "BetPanel");
		GameObject bp = m_res.BetPanelMgr.gameObject;
		m_res.BetPanelMgr.m_historyHnd = Add<Mk3D_HistoryAllHnd>(bp, "History");
		m_res.BetPanelMgr.m_historyHnd.m_vecHistoryHnd = Many<Mk3D_HistoryHnd>(bp, "His", 6);
		foreach (Mk3D_HistoryHnd h in m_res.BetPanelMgr.m_historyHnd.m_vecHistoryHnd)
			h.m_norInfo = new Mk3D_HistoryHnd.NormalInfo { m_go = Go(h.gameObject, "Nor"), m_sptBg = Add<UISprite>(h.gameObject, "Bg"), m_sptPeople = Add<UISprite>(h.gameObject, "People") };
		m_res.BetPanelMgr.m_betBtnMgr = Add<Mk3D_BetBtnMgr>(bp, "BetBtns");
		// Fifteen spots. Index (people - 1) * 3 + colour - 1 maps the light spots 0 to 11, and
		// spot 13 takes the banker bet.
		m_res.BetPanelMgr.m_betBtnMgr.m_vecBetBtn = Many<Mk3D_BetBtnHnd>(bp, "Spot", 15);
		m_res.WheelHnd = Add<Mk3D_WheelHnd>(root, "Wheel");
		m_res.WheelHnd.m_vecSptReel = Many<UISprite>(m_res.WheelHnd.gameObject, "Reel", 2);
		m_res.AwardShootMgr = Add<Mk3D_AwardShootMgr>(root, "AwardShoot");
		m_res.AwardShootMgr.m_vecGoBall = Enumerable.Range(0, 4).Select(i => Go(m_res.AwardShootMgr.gameObject, "Ball" + i)).ToList();
		// Filled after the hand wiring, so the lists set above are kept and only the remaining
		// fields are created; m_res goes last so its handler links stay.
		Fill(m_res.BetPanelMgr);
		Fill(m_res.WheelHnd);
		Fill(m_res);

		// The four state components are attached while the object is inactive, so the game sees
		// them all when it starts.
		m_main = Go(root, "MainGame", false).AddComponent<Monkey3D_MainGame>();
		m_main.m_stateWait = m_main.gameObject.AddComponent<Mk3D_StateWait>();
		m_main.m_stateBetting = m_main.gameObject.AddComponent<Mk3D_StateBetting>();
		m_main.m_statePlay = m_main.gameObject.AddComponent<Mk3D_StatePlay>();
		m_main.m_stateResult = m_main.gameObject.AddComponent<Mk3D_StateResult>();
		m_main.gameObject.SetActive(true);
		root.SetActive(true);
		// State 1 must be reached within 50 frames of starting.
		Assert.True(Until(() => m_main.stu == 1, 5));
	}

	/// <summary>
	/// Runs frames until cond; once the stop-betting has come, each frame also waits a little real
	/// time, as the bet countdown counts wall-clock seconds.
	/// </summary>
	bool Until(Func<bool> cond, float seconds)
	{
		// The condition is tested before each frame and once after the last, so one that already
		// holds costs no frame.
		for (int i = 0; i < seconds / DT; i++)
		{
			if (cond()) return true;
			Host.Frame(DT);
			// Frames in RECV_DRAWING also sleep 25 ms, so a 90-second wait can spend up to 900 ×
			// 25 ms = 22.5 s of wall clock.
			if (m_main.m_stateBetting.m_sStu == Mk3D_StateBetting.State.RECV_DRAWING) System.Threading.Thread.Sleep(25);
		}
		return cond();
	}

	Mk3D_BetPanelMgr Panel { get { return m_res.BetPanelMgr; } }

	bool BettingOpen()
	{
		// Open for bets means state 2, waiting for stop-betting, with the countdown running.
		return m_main.stu == 2 && m_main.m_stateBetting.m_sStu == Mk3D_StateBetting.State.RECV_STOP_BETTING && Panel.m_cdHnd.m_bCDing;
	}

	/// <summary>
	/// Returns whether the click reached an enabled button; after confirm it is false.
	/// </summary>
	bool Click(int spot) { return UIStandIn.Click(Panel.m_betBtnMgr.m_vecBetBtn[spot].m_btn.gameObject); }

	/// <summary>
	/// Null while the message panel is hidden.
	/// </summary>
	string Message() { return m_top.MessageUIPanel.gameObject.activeSelf ? m_top.MessageUILabel.text : null; }

	/// <summary>
	/// One label per spot, empty for no bet: "3,…,3,,2," is twelve threes, nothing on 12, two on
	/// 13, nothing on 14.
	/// </summary>
	string Spots() { return string.Join(",", Panel.m_betBtnMgr.m_vecBetBtn.Select(s => s.m_txtBet.text)); }

	[Fact]
	public void ARoundOfBetsIsPaidFromTheDrawnLightsAndTheBaccaratHand()
	{
		Open();
		// A fixed seed makes the draw repeatable.
		UnityEngine.Random.seed = 5;
		Assert.True(Until(() => m_credit.text == "100,000", 3));
		Assert.True(m_res.m_goWaitNextRound.activeSelf);
		Assert.True(Until(BettingOpen, 5));
		Assert.False(m_res.m_goWaitNextRound.activeSelf);
		Assert.Equal("x40", Panel.m_betBtnMgr.m_vecBetBtn[0].m_txtOdds.text);
		Assert.Equal("x2", Panel.m_betBtnMgr.m_vecBetBtn[14].m_txtOdds.text);
		Assert.Equal("1", Panel.m_txtRoomID.text);

		// Three presses on every light spot and two on the banker: 38 credits, 380 at a ratio of 10.
		for (int spot = 0; spot < 12; spot++)
			for (int n = 0; n < 3; n++) Assert.True(Click(spot));
		Click(13);
		Click(13);
		Assert.Equal("3,3,3,3,3,3,3,3,3,3,3,3,,2,", Spots());
		// 12 × 3 + 2 = 38 credits.
		Assert.Equal("38", Panel.m_betBarMgr.m_txtTotalBet.text);
		Assert.True(UIStandIn.Click(Panel.m_betBarMgr.m_btnConfirm.gameObject));
		Assert.True(Until(() => Panel.m_betBarMgr.m_goMsg.activeSelf, 1));
		Assert.Equal("BET SUCCESS", Panel.m_betBarMgr.m_txtMsg.text);
		// 100,000 − 38 × 10 = 99,620.
		Assert.Equal("99,620", m_credit.text);
		Assert.False(Click(0));                          // the spots are locked once sent

		Assert.True(Until(() => m_main.stu == 4, 90));
		// Each lit light pays its people x colour spot at the odds shown on the spot; the banker
		// pays 2 to 1, a draw gives the banker bet back; a bonus goes with a light bet.
		iG04_PrizeInfo prize = Monkey3D_GameData.Instance.m_prizeInfo;
		// For example, people 2 and colour 3 give spot (2 − 1) × 3 + 3 − 1 = 5.
		List<Mk3D_BetBtnHnd> lit = prize.m_vecPrizeItemList.Select(it => Panel.m_betBtnMgr.m_vecBetBtn[(it.m_cSymbolPeople - 1) * 3 + it.m_cSymbolColor - 1]).ToList();
		// Each light bet is 3 credits times the shown odds. The 2-credit banker bet returns 4 when
		// the prize is 0, 2 back when it is 1, and otherwise nothing. One x40 light, a banker win
		// and no bonus give 3 × 40 + 4 = 124.
		int win = 3 * lit.Sum(s => int.Parse(s.m_txtOdds.text.Substring(1)))
			+ (prize.m_cBaccaratPrize == 0 ? 4 : prize.m_cBaccaratPrize == 1 ? 2 : 0) + prize.m_iBonusValue;
		Assert.Equal(win, Monkey3D_GameData.Instance.m_iTotalWin);
		Assert.All(lit, s => Assert.True(s.m_shineHnd.gameObject.activeSelf));
		Assert.Equal(prize.m_vecPrizeItemList[0].m_iOdds.ToString(), m_res.AwardFrameHnd.m_norHnd.m_txtUp.text);
		Assert.True(Panel.m_goResultTitle.activeSelf);
		// The win label is in coins: 124 credits shows as 1,240.
		Assert.Equal((win * 10).ToString("N0"), m_win.text);

		Assert.True(Until(BettingOpen, 40));
		// The payout reaches the balance by the next betting window.
		Assert.Equal((99620 + win * 10).ToString("N0"), m_credit.text);
		Assert.Equal(",,,,,,,,,,,,,,", Spots());
		// The newest history entry is the first prize's position.
		Assert.Equal(prize.m_vecPrizeItemList[0].m_cPrizePosition, Monkey3D_GameData.Instance.m_vecHistoryItem[0].m_cPosition);
		Assert.True(UIStandIn.Click(Panel.m_betBarMgr.m_btnReBet.gameObject));
		// Re-bet restores the last confirmed layout.
		Assert.Equal("3,3,3,3,3,3,3,3,3,3,3,3,,2,", Spots());
	}

	[Fact]
	public void SpotsKeepToTheTableLimitsAndTheBalanceAndTheServerChecksItsOwn()
	{
		Open();
		Assert.True(Until(BettingOpen, 5));
		Assert.True(Until(() => m_credit.text == "100,000", 3));
		// The client's limits are changed in place, mid-round.
		iG04_ThemeInfo theme = Monkey3D_GameData.Instance.m_ThemeSetting;
		theme.m_iBaccaratMinBet = 5;
		theme.m_iMainMaxBet = 2;
		// Spot 13 rises from 1 to 5 and spot 0 stops at 2: 7 credits, 70 coins, so 100,000 − 70 =
		// 99,930.
		Click(13);                                       // the first chip is topped up to the minimum
		for (int n = 0; n < 3; n++) Click(0);            // and the last one trimmed to the maximum
		Assert.Equal("2,,,,,,,,,,,,,5,", Spots());
		Assert.Equal("7", Panel.m_betBarMgr.m_txtTotalBet.text);
		Assert.Equal("99,930", m_credit.text);

		theme.m_iBaccaratMaxBet = 0;                     // no cap: a chip over the balance, the message
		// A unit this large cannot be covered by the balance, so the coin message appears and the
		// spots stay as they were.
		Panel.m_betBarMgr.BetUnit = 20000;
		Click(13);
		Assert.Equal(GameErrorCode.instance.GetMsg(GameErrorCode.ERRORID_COIN_NOT_ENOUGH), Message());
		Assert.Equal("2,,,,,,,,,,,,,5,", Spots());
		Assert.True(UIStandIn.Click(m_top.MessageUIConfirmButton));
		// Clearing refunds the placed bets, bringing the balance back to 100,000.
		Assert.True(UIStandIn.Click(Panel.m_betBarMgr.m_btnClear.gameObject));
		Assert.Equal(",,,,,,,,,,,,,,", Spots());
		Assert.Equal("100,000", m_credit.text);

		// The client's limit raised over the server's (300 on a light): the server refuses the bet
		// and the balance comes back.
		theme.m_iMainMaxBet = 1000;
		// Four presses of 100 put 400 credits on spot 2: 100,000 − 4,000 = 96,000.
		Panel.m_betBarMgr.BetUnit = 100;
		for (int n = 0; n < 4; n++) Click(2);
		Assert.Equal("96,000", m_credit.text);
		Assert.True(UIStandIn.Click(Panel.m_betBarMgr.m_btnConfirm.gameObject));
		Assert.True(Until(() => Panel.m_betBarMgr.m_goMsg.activeSelf, 1));
		Assert.Equal("BET FAILED", Panel.m_betBarMgr.m_txtMsg.text);
		Assert.Equal(",,,,,,,,,,,,,,", Spots());
		// The refused bet is cleared and its coins come back.
		Assert.Equal("100,000", m_credit.text);
		Assert.True(Until(() => m_main.stu == 4, 90));
		// Nothing was placed, so the round pays 0.
		Assert.Equal(0, Monkey3D_GameData.Instance.m_iTotalWin);
	}

	[Fact]
	public void ASpotWithoutACapTakesBets()
	{
		Open();
		Assert.True(Until(BettingOpen, 5));
		// A max of 0 means no cap; the default unit of 1 gives 2 after two clicks.
		Monkey3D_GameData.Instance.m_ThemeSetting.m_iMainMaxBet = 0;   // no cap
		Click(0);
		Click(0);
		Assert.Equal("2,,,,,,,,,,,,,,", Spots());
	}
}
