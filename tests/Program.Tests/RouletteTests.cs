/*
 * Drives the roulette table through its local server in xUnit facts. Open resets the Host and
 * builds a top frame with the message box, kept across loads. It then builds the game root
 * inactive, wires every RL_UIMgr manager to new objects (including 157 bet spots named Button_0 to
 * Button_156), and activates it. Frames of 0.1 s then run until RL_MainGame reaches WAIT. The
 * facts press spots and bar buttons through UIStandIn, step time with Until, and read chips,
 * labels and the static RL_GameData. NextBall fixes the ball the server will draw by seeding
 * UnityEngine.Random.
 */
using System;
using System.Linq;
using System.Reflection;
using lannelio;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Roulette in local mode: the scene's objects are built as the scene holds them (RL_MainGame,
/// RL_UIMgr and its managers, the four states, the bet buttons "Button_0".."Button_156", the top
/// bar, the message box), RL_MainGame joins Roulette_LocalSever and the rounds run on frames of a
/// tenth of a second.
/// </summary>
public class RouletteTests
{
	/// <summary>
	/// Every frame step is DT seconds. Until turns a time limit in seconds into a frame count with
	/// it.
	/// </summary>
	const float DT = 0.1f;
	RL_MainGame m_main;
	RL_UIMgr m_ui;
	TopViewModel m_top;
	UILabel m_credit;
	/// <summary>
	/// The top bar and info buttons, kept so the facts can click them.
	/// </summary>
	UIButton m_homeBtn, m_infoBtn, m_nextPageBtn, m_returnBtn;
	RL_BetBarBtnMgr m_bar;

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
	/// A sprite name is passed only for bar buttons that swap sprites. Bet spots get none, which
	/// Chips depends on.
	/// </summary>
	static UIButton Btn(GameObject parent, string name, string sprite = null)
	{
		GameObject go = Go(parent, name);
		if (sprite != null) go.AddComponent<UISprite>().spriteName = sprite;
		return go.AddComponent<UIButton>();
	}

	/// <summary>
	/// Makes n labels named name0 to name(n-1), in index order.
	/// </summary>
	static UILabel[] Labels(GameObject parent, string name, int n)
	{
		return Enumerable.Range(0, n).Select(i => Add<UILabel>(parent, name + i)).ToArray();
	}

	static UILabel Rolling(GameObject parent, string name)
	{
		UILabel label = Add<UILabel>(parent, name);
		label.text = "0";
		label.gameObject.AddComponent<IG_NumberAnimation>();
		return label;
	}

	/// <summary>Builds the scene and runs it until the local join has put the table in WAIT.</summary>
	void Open()
	{
		Host.Reset();
		ClientNetwork.DestroyInstance();
		// A scene run without GameApp is in local mode (iG_cmdSender is made before any test, see
		// CmdSenderTests); the game leaves RL_GameData's join flag down when it leaves the theme.
		Assert.True(iG_cmdSender.Instance.isLocalMode);
		RL_GameData.m_bJoinLobbyComplete = false;
		// A SoundManager object is made fresh for each fact, since Host.Reset runs just before.
		new GameObject("SoundManager").AddComponent<SoundManager>();

		// The top frame sits outside the UI root and is kept across scene loads. Its view model
		// starts inactive until the message panel and its three buttons are set.
		GameObject container = Go(null, "TopframeContainer");
		UnityEngine.Object.DontDestroyOnLoad(container);
		GameObject view = Go(container, "TopFrameViewModel", false);
		m_top = view.AddComponent<TopViewModel>();
		m_top.MessageUIPanel = Add<UIPanel>(view, "MessageUI");
		GameObject msg = m_top.MessageUIPanel.gameObject;
		m_top.MessageUILabel = Add<UILabel>(msg, "Message");
		m_top.MessageUIConfirmButton = Btn(msg, "MessageUI_Confirm");
		m_top.MessageUIOKButton = Btn(msg, "MessageUI_OK");
		m_top.MessageUINOButton = Btn(msg, "MessageUI_NO");
		// The confirm button sends ButtonClickMessageUI to the view. The facts close the message
		// box by clicking it.
		UIButtonMessage confirm = m_top.MessageUIConfirmButton.gameObject.AddComponent<UIButtonMessage>();
		confirm.target = view;
		confirm.functionName = "ButtonClickMessageUI";
		view.SetActive(true);

		GameObject root = Go(null, "UI Root", false);
		RL_SoundMgr snd = Add<RL_SoundMgr>(root, "SoundMgr");
		// Every public AudioClip field gets a clip. The result voices get 37 clips, one for each
		// number 0 to 36, and the hit sounds get 4.
		foreach (FieldInfo f in typeof(RL_SoundMgr).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			f.SetValue(snd, new AudioClip());
		snd.VOICE_BALL_RESULT = Enumerable.Range(0, 37).Select(i => new AudioClip()).ToList();
		snd.SE_BALL_HIT = Enumerable.Range(0, 4).Select(i => new AudioClip()).ToList();

		UIPanel topCntr = Add<UIPanel>(root, "TopBarCntr");
		IG_TopBar bar = Add<IG_TopBar>(topCntr.gameObject, "TopBar");
		GameObject b = bar.gameObject;
		m_credit = Rolling(Go(b, "Credit"), "Number");
		m_homeBtn = Btn(b, "HomeBtn");
		m_homeBtn.gameObject.AddComponent<IG_TopBarHomeBtn>();
		m_infoBtn = Btn(b, "InfoBtn");
		m_infoBtn.gameObject.AddComponent<IG_TopBarInfoBtn>();
		UIButton setting = Btn(b, "Setting");
		GameObject speaker = Go(setting.gameObject, "Speaker");
		Btn(speaker, "OnBtn");
		Btn(speaker, "OffBtn");
		bar.m_settingBtn = setting.gameObject;
		bar.m_systemnewbtn = Go(b, "SystemNews");
		bar.m_speaker = Go(b, "SpeakerMenu");
		bar.m_plus = Go(b, "Plus");
		bar.m_game_up_bar = Go(b, "GameUpBar");
		bar.m_history = Go(b, "HistoryMenu");
		bar.m_closebutton = Go(b, "Close");

		RL_UIMgr ui = m_ui = Add<RL_UIMgr>(root, "UIMgr");
		ui.SndMgr = snd;
		ui.TopBarCntrPanel = topCntr;
		ui.TopBar = bar;
		ui.TimeOutChk = Add<RL_TimeOutChk>(root, "TimeOutChk");
		ui.m_cdHnd = Add<RL_Countdown>(root, "Countdown");
		ui.m_cdHnd.m_txtNum = Add<UILabel>(ui.m_cdHnd.gameObject, "Num");
		ui.m_goWaitNewGame = Go(root, "WaitNewGame");
		ui.m_goPlaceBets = Go(root, "PlaceBets");
		ui.m_goNoMoreBet = Go(root, "NoMoreBet");
		// The track panel starts inactive. The track fact waits for it to slide to y = -115.
		ui.m_goTrack = Go(root, "Track", false);

		ui.OddsHnd = Add<RL_OddsHnd>(root, "Odds");
		// Seven minimum and seven maximum bet labels, filled from the join.
		ui.OddsHnd.m_arrMinBetTxt = Labels(ui.OddsHnd.gameObject, "Min", 7);
		ui.OddsHnd.m_arrMaxBetTxt = Labels(ui.OddsHnd.gameObject, "Max", 7);
		ui.OddsHnd.m_txtMinBet = Add<UILabel>(ui.OddsHnd.gameObject, "MinBet");
		ui.OddsHnd.m_txtMaxBet = Add<UILabel>(ui.OddsHnd.gameObject, "MaxBet");

		ui.InfoHnd = Add<iG_ShowInfoHnd>(root, "Info");
		ui.InfoHnd.m_goInfo = Go(ui.InfoHnd.gameObject, "InfoPanel", false);
		ui.InfoHnd.m_vecGoPage = Enumerable.Range(0, 3).Select(i => Go(ui.InfoHnd.m_goInfo, "Page" + i)).ToList();
		m_nextPageBtn = Btn(ui.InfoHnd.m_goInfo, "Next");
		// Next and Return call the info handler's page methods through EventDelegate, as the
		// scene's buttons would.
		m_nextPageBtn.onClick.Add(new EventDelegate(ui.InfoHnd.onNextPage));
		m_returnBtn = Btn(ui.InfoHnd.m_goInfo, "Return");
		m_returnBtn.onClick.Add(new EventDelegate(ui.InfoHnd.onReturnClick));

		RL_HistoryMgr his = ui.HistoryMgr = Add<RL_HistoryMgr>(root, "HistoryMgr");
		// One object is both the history manager's panel and the UI manager's history. It starts
		// inactive.
		his.m_goHisory = ui.m_goHistory = Go(root, "History", false);
		GameObject h = his.m_goHisory;
		his.m_aryTxtHotNum = Labels(h, "HotNum", 6);
		his.m_aryTxtHotRate = Labels(h, "HotRate", 6);
		his.m_aryTxtColdNum = Labels(h, "ColdNum", 6);
		his.m_aryTxtColdRate = Labels(h, "ColdRate", 6);
		// Each of the 20 entries in the manager's own m_aryHistory gets a red, a green and a
		// yellow label. A row shows its number on exactly one of them.
		for (int i = 0; i < 20; i++)
		{
			his.m_aryHistory[i].m_txtRad = Add<UILabel>(h, "Red" + i);
			his.m_aryHistory[i].m_txtGreen = Add<UILabel>(h, "Green" + i);
			his.m_aryHistory[i].m_txtYellow = Add<UILabel>(h, "Yellow" + i);
		}
		his.m_scrollBar = Add<UIScrollBar>(h, "ScrollBar");
		his.m_txtRoundNum = Add<UILabel>(h, "RoundNum");

		m_bar = ui.BetBarBtnMgr = Add<RL_BetBarBtnMgr>(root, "BetBar");
		GameObject bb = m_bar.gameObject;
		m_bar.m_btnTrack = Btn(bb, "Button_track", "topBar_track_no");
		m_bar.m_btnHistory = Btn(bb, "Button_history", "topBar_history_no");
		m_bar.m_btnUnitBtn = Btn(bb, "Button_unit");
		m_bar.m_btnClear = Btn(bb, "Button_clear");
		m_bar.m_btnRebet = Btn(bb, "Button_rebet");
		m_bar.m_btnUndo = Btn(bb, "Button_undo");
		m_bar.m_btnDouble = Btn(bb, "Button_double");
		m_bar.m_btnConfirm = Btn(bb, "Button_confirm");
		m_bar.m_txtTotalBet = Add<UILabel>(bb, "TotalBet");
		m_bar.m_txtWin = Add<UILabel>(bb, "Win");
		m_bar.m_txtBetUnit = Add<UILabel>(bb, "BetUnit");
		m_bar.m_objBetUnitIcon = Add<UISprite>(bb, "BetUnitIcon").gameObject;
		m_bar.m_objSendBetMsg = Go(bb, "SendBetMsg");
		m_bar.m_txtMsg = Add<UILabel>(m_bar.m_objSendBetMsg, "Label");

		GameObject chip = Go(root, "ChipBase");
		// The chip template has depth 10. Chips orders a stack's sprites by depth to list it
		// bottom first.
		chip.AddComponent<UISprite>().depth = 10;
		ui.ChipPool = Add<RL_ChipPool>(root, "ChipPool");
		ui.ChipPool.m_goChipBase = chip;
		RL_BetBtnMgr btns = ui.BetBtnMgr = Add<RL_BetBtnMgr>(root, "BetBtnMgr");
		btns.m_betBtnAnchor = Go(root, "BetButtons");
		// The 157 spots, Button_0 to Button_156, have no sprite of their own, so Chips sees only
		// the chips placed under a spot.
		for (int i = 0; i < 157; i++) Btn(btns.m_betBtnAnchor, "Button_" + i);
		btns.m_objChipBase = chip;
		btns.DEF_TF_OUT_SIT = Go(root, "OutSit").transform;
		btns.DEF_TF_WIN_SIT = Go(root, "WinSit").transform;
		btns.DEF_TF_TAKE_SIT = Go(root, "TakeSit").transform;
		btns.m_btnTrack_L = Btn(ui.m_goTrack, "Track_L");
		btns.m_btnTrack_M = Btn(ui.m_goTrack, "Track_M");
		btns.m_btnTrack_R = Btn(ui.m_goTrack, "Track_R");

		RL_Result res = ui.Result = Add<RL_Result>(root, "Result");
		res.m_flag = Add<UISprite>(res.gameObject, "Flag").transform;
		// 37 number blocks, one per result 0 to 36, and 12 condition blocks that light when a spot
		// is pressed or a ball lands.
		res.m_aryBlockNum = Enumerable.Range(0, 37).Select(i => Go(res.gameObject, "YellowBlock_" + i)).ToArray();
		res.m_aryBlockCondition = Enumerable.Range(0, 12).Select(i => Go(res.gameObject, "Condition_" + i)).ToArray();

		RL_RewardMgr rew = ui.RewardMgr = Add<RL_RewardMgr>(root, "RewardMgr");
		rew.m_mask = Go(rew.gameObject, "Mask");
		rew.m_youWin = Go(rew.gameObject, "YouWin");
		rew.m_bigWin = Go(rew.gameObject, "BigWin");
		rew.m_txtYouWin = Rolling(rew.m_youWin, "Num");
		rew.m_txtBigWin = Rolling(rew.m_bigWin, "Num");

		RL_RouletteCtrl rc = ui.RouletteCtrl = Add<RL_RouletteCtrl>(root, "RouletteCtrl");
		// The wheel's background panel starts inactive. The draw fact expects it on once DRAWING
		// begins.
		rc.m_panelBk = Add<UIPanel>(rc.gameObject, "Bk", false);
		rc.m_goRouletteCntr = Go(rc.gameObject, "Roulette");
		rc.m_tfRlRotCntr = Go(rc.m_goRouletteCntr, "Wheel").transform;
		rc.m_tfBallCntr = Go(rc.m_goRouletteCntr, "BallCntr").transform;
		rc.m_tfBall = Add<UISprite>(rc.m_tfBallCntr.gameObject, "Ball").transform;
		rc.ResultViewHnd = Add<RL_ResultViewHnd>(rc.m_goRouletteCntr, "ResultView");
		rc.ResultViewHnd.m_sptBg = Add<UISprite>(rc.ResultViewHnd.gameObject, "Bg");
		rc.ResultViewHnd.m_sptView = Add<UISprite>(rc.ResultViewHnd.gameObject, "View");

		// The four state components are added before the object is activated. The root goes active
		// after that, and the join then has 5 seconds to reach WAIT.
		m_main = Go(root, "MainGame", false).AddComponent<RL_MainGame>();
		m_main.m_stateWait = m_main.gameObject.AddComponent<RL_StateWait>();
		m_main.m_stateBetting = m_main.gameObject.AddComponent<RL_StateBetting>();
		m_main.m_statePlay = m_main.gameObject.AddComponent<RL_StatePlay>();
		m_main.m_stateResult = m_main.gameObject.AddComponent<RL_StateResult>();
		m_main.gameObject.SetActive(true);
		root.SetActive(true);
		Assert.True(Until(() => m_main.stu == RL_MainGame.State.WAIT, 5));
	}

	/// <summary>
	/// The frame count is seconds / DT, cut to a whole number, and each frame advances DT.
	/// </summary>
	static bool Until(Func<bool> cond, float seconds)
	{
		return Host.RunUntil(cond, (int)(seconds / DT), DT);
	}

	/// <summary>
	/// Betting counts as open only when the main state is BETTING and the betting state has reached
	/// RECV_STOP_BETTING. The facts bet only after that.
	/// </summary>
	bool BettingOpen()
	{
		return m_main.stu == RL_MainGame.State.BETTING && m_main.m_stateBetting.m_sStu == RL_StateBetting.State.RECV_STOP_BETTING;
	}

	void OpenBetting()
	{
		Open();
		Assert.True(Until(BettingOpen, 3));
	}

	GameObject Spot(int id) { return m_ui.BetBtnMgr.m_betBtnAnchor.transform.Find("Button_" + id).gameObject; }

	/// <summary>
	/// A press down, then up. Only the down press's result is returned.
	/// </summary>
	static bool Press(GameObject go)
	{
		bool taken = UIStandIn.Press(go, true);
		UIStandIn.Press(go, false);
		return taken;
	}

	static bool Press(Component c) { return Press(c.gameObject); }

	/// <summary>The chip sprites stacked on a spot, bottom first.</summary>
	string Chips(int id)
	{
		// Joins the names of every UISprite under the spot, ordered by depth, with commas. An
		// empty spot gives "".
		return string.Join(",", Spot(id).GetComponentsInChildren<UISprite>().OrderBy(s => s.depth).Select(s => s.spriteName));
	}

	/// <summary>
	/// N0 formats in the current culture with group separators and no decimals, which is how the
	/// credit label is compared.
	/// </summary>
	string Money(int money) { return money.ToString("N0"); }

	/// <summary>
	/// Null while the message panel is inactive, so Assert.Null checks that the box is closed.
	/// </summary>
	string Message() { return m_top.MessageUIPanel.gameObject.activeSelf ? m_top.MessageUILabel.text : null; }

	/// <summary>Makes the next ball the local server draws known: no other code draws randoms.</summary>
	static int NextBall(int seed)
	{
		UnityEngine.Random.seed = seed;
		// Range(0, 37) gives 0 to 36. Reseeding afterwards makes the server's next Range(0, 37)
		// draw the same ball.
		int ball = UnityEngine.Random.Range(0, 37);
		UnityEngine.Random.seed = seed;
		return ball;
	}

	[Fact]
	public void JoinShowsTheTableWithTheLocalBalance()
	{
		Open();
		Assert.True(m_ui.m_goWaitNewGame.activeSelf);
		Assert.False(m_ui.m_goPlaceBets.activeSelf);
		Assert.Equal(new[] { "50", "50", "50", "50", "50", "50", "50" }, m_ui.OddsHnd.m_arrMinBetTxt.Select(l => l.text));
		Assert.Equal(new[] { "10000", "20000", "30000", "40000", "60000", "100000", "200000" }, m_ui.OddsHnd.m_arrMaxBetTxt.Select(l => l.text));
		Assert.Equal("200", m_ui.OddsHnd.m_txtMinBet.text);
		Assert.Equal("1000000", m_ui.OddsHnd.m_txtMaxBet.text);
		RL_HistoryMgr.History[] his = m_ui.HistoryMgr.m_aryHistory;
		Assert.Equal("1,23,7,3,26,35,8,7,19,19,3,27,10,4,29,6,25,18,30,6",
			string.Join(",", his.Select(x => new[] { x.m_txtRad, x.m_txtGreen, x.m_txtYellow }.Single(l => l.gameObject.activeSelf).text)));
		Assert.True(his[0].m_txtRad.gameObject.activeSelf);     // 1 is red
		Assert.True(his[4].m_txtYellow.gameObject.activeSelf);  // 26 is black
		// The credit label rolls up to the local balance of 10000 within 2 seconds.
		Assert.True(Until(() => m_credit.text == Money(10000), 2));

		// The hot and cold numbers come with the first betting round.
		Assert.True(Until(BettingOpen, 3));
		Assert.Equal("6,25,7,13,23,11", string.Join(",", m_ui.HistoryMgr.m_aryTxtHotNum.Select(l => l.text)));
		// The hottest number's rate is shown with one decimal and a percent sign.
		Assert.Equal("4.6%", m_ui.HistoryMgr.m_aryTxtHotRate[0].text);
		Assert.Equal("16,20,12,19,8,10", string.Join(",", m_ui.HistoryMgr.m_aryTxtColdNum.Select(l => l.text)));
		Assert.Equal(RL_GameData.m_uiRoundNo.ToString(), m_ui.HistoryMgr.m_txtRoundNum.text);
		Assert.True(m_ui.m_goPlaceBets.activeSelf);
		Assert.False(m_ui.m_goWaitNewGame.activeSelf);
	}

	[Fact]
	public void BetsPlaceChipsOfTheChipValueWithinTheLimits()
	{
		OpenBetting();
		Assert.Equal("x50", m_bar.m_txtBetUnit.text);
		Assert.True(UIStandIn.Press(Spot(40), true));   // the split 1/4 lights its numbers
		Assert.True(m_ui.Result.m_aryBlockNum[1].activeSelf && m_ui.Result.m_aryBlockNum[4].activeSelf);
		Assert.False(m_ui.Result.m_aryBlockNum[7].activeSelf);
		UIStandIn.Press(Spot(40), false);
		Assert.False(m_ui.Result.m_aryBlockNum[1].activeSelf);
		// Three presses at unit 50 make 150 on spot 17, shown as a 100 chip over a 50. With 50 on
		// spot 40, the total is 200 and the credit 9800.
		Press(Spot(17));
		Press(Spot(17));
		Press(Spot(17));
		Assert.Equal("bet_chip_100,bet_chip_50", Chips(17));
		Assert.Equal("bet_chip_50", Chips(40));
		Assert.Equal("200", m_bar.m_txtTotalBet.text);
		Assert.Equal(Money(9800), m_credit.text);

		string units = "";
		// Five presses step the unit from 50 through 100, 500, 1000 and 5000 to 10000.
		for (int i = 0; i < 5; i++) { Press(m_bar.m_btnUnitBtn); units += m_bar.m_txtBetUnit.text; }
		Assert.Equal("x100x500x1000x5000x10000", units);
		Assert.Equal("bet_chip_10000", m_bar.m_objBetUnitIcon.GetComponent<UISprite>().spriteName);

		// Over the balance: the message, and nothing placed.
		Press(Spot(5));
		Assert.Equal(GameErrorCode.instance.GetMsg(GameErrorCode.ERRORID_COIN_NOT_ENOUGH), Message());
		Assert.Equal("", Chips(5));
		Assert.Equal(Money(9800), m_credit.text);
		Assert.True(UIStandIn.Click(m_top.MessageUIConfirmButton));
		Assert.Null(Message());

		// A spot at its maximum takes no more.
		Press(m_bar.m_btnClear);
		Assert.Equal(Money(10000), m_credit.text);
		// Clear refunds the whole 200, so one 10000 chip now fits. A second press adds nothing and
		// shows no message.
		Assert.True(Press(Spot(5)));
		Assert.Equal("bet_chip_10000", Chips(5));
		Press(Spot(5));
		Assert.Equal("bet_chip_10000", Chips(5));
		Assert.Equal(Money(0), m_credit.text);
		Assert.Null(Message());

		// Over the table's maximum total.
		RL_GameData.m_ThemeSetting.m_iMaxBet = 10000;
		Press(Spot(6));
		Assert.Equal("The total bet cannot be more than 10000.", Message());
		Assert.Equal("", Chips(6));

		Assert.True(UIStandIn.Click(m_top.MessageUIConfirmButton));
		// One more press after 10000 wraps the unit back to 50.
		Press(m_bar.m_btnUnitBtn);
		Assert.Equal("x50", m_bar.m_txtBetUnit.text);
	}

	[Fact]
	public void TrackDoubleUndoClearAndRebetWorkOnTheTable()
	{
		OpenBetting();
		int[] track = { 1, 45, 53, 56, 70 };
		Press(m_bar.m_btnTrack);
		// The track panel must slide to y = -115 within 1 second.
		Assert.True(Until(() => m_ui.m_goTrack.transform.localPosition.y == -115, 1));
		Assert.Equal("topBar_track_do", m_bar.m_btnTrack.normalSprite);
		// Track_M puts one 50 chip on each of the five track spots, 250 in all.
		Assert.True(Press(m_ui.BetBtnMgr.m_btnTrack_M));
		Assert.All(track, id => Assert.Equal("bet_chip_50", Chips(id)));
		Assert.Equal("250", m_bar.m_txtTotalBet.text);
		// Double turns each chip into 100, taking 500 from 10000. Each undo then reverses one
		// step.
		Press(m_bar.m_btnDouble);
		Assert.All(track, id => Assert.Equal("bet_chip_100", Chips(id)));
		Assert.Equal(Money(9500), m_credit.text);
		Press(m_bar.m_btnUndo);
		Assert.All(track, id => Assert.Equal("bet_chip_50", Chips(id)));
		Assert.Equal(Money(9750), m_credit.text);
		Press(m_bar.m_btnUndo);
		Assert.All(track, id => Assert.Equal("", Chips(id)));
		Assert.Equal("0", m_bar.m_txtTotalBet.text);
		Assert.Equal(Money(10000), m_credit.text);
		Press(m_ui.BetBtnMgr.m_btnTrack_M);
		Press(m_bar.m_btnClear);
		Assert.All(track, id => Assert.Equal("", Chips(id)));
		Assert.Equal(Money(10000), m_credit.text);
		Press(m_bar.m_btnUndo);                         // a clear can be undone
		Assert.All(track, id => Assert.Equal("bet_chip_50", Chips(id)));
		Press(m_bar.m_btnClear);

		// This round: 300 on the number the ball will take, so a big win; the next round rebets it.
		int ball = NextBall(11);
		// Six presses at unit 50 make 300 on the number the ball will take.
		for (int i = 0; i < 6; i++) Press(Spot(ball));
		// Rebet stays off until a round has been played.
		Assert.False(m_bar.m_btnRebet.isEnabled);
		Press(m_bar.m_btnConfirm);
		Assert.True(Until(() => m_ui.RewardMgr.m_bigWin.activeSelf, 60));
		Assert.False(m_ui.RewardMgr.m_youWin.activeSelf);
		Assert.True(Until(BettingOpen, 30));
		// 20500 = 10000 - 300 + 300 * 36: a single number pays 36 times the stake, stake included.
		Assert.Equal(Money(20500), m_credit.text);
		Assert.Equal("", Chips(ball));
		Assert.True(Press(m_bar.m_btnRebet));
		// Rebet puts back the 300 as three 100 chips, leaving 20500 - 300 = 20200.
		Assert.Equal("bet_chip_100,bet_chip_100,bet_chip_100", Chips(ball));
		Assert.Equal("300", m_bar.m_txtTotalBet.text);
		Assert.Equal(Money(20200), m_credit.text);
	}

	[Fact]
	public void ConfirmSendsTheBetAndTheAckShowsIt()
	{
		OpenBetting();
		// Confirm on an empty table while the count runs (the bar's button is off then, the
		// state's rule still holds) sends nothing, and betting goes on.
		Assert.True(Until(() => m_ui.m_cdHnd.m_bCDing, 3));
		Assert.False(m_bar.m_btnConfirm.isEnabled);
		// The confirm callback is called directly, because the button cannot be pressed while it
		// is off.
		m_bar.m_cbConfirm();
		Host.Frames(3, DT);
		Assert.False(m_bar.m_objSendBetMsg.activeSelf);
		Assert.True(Press(Spot(17)));
		Assert.Equal("bet_chip_50", Chips(17));
		Press(Spot(18));
		Press(Spot(19));
		Press(Spot(20));
		Assert.True(m_bar.m_btnConfirm.isEnabled);
		Press(m_bar.m_btnConfirm);
		Assert.True(Until(() => m_bar.m_objSendBetMsg.activeSelf, 1));
		Assert.Equal("Bets sent Successfully", m_bar.m_txtMsg.text);
		// Four spots at 50 each make 200, and the bet ids are kept in the order placed.
		Assert.Equal(200, RL_GameData.m_iTotalBet);
		Assert.Equal(new uint[] { 17, 18, 19, 20 }, RL_GameData.m_vecBetID);
		Assert.False(Press(Spot(21)));                  // the table is closed after sending
		Assert.Equal("200", m_bar.m_txtTotalBet.text);
	}

	[Fact]
	public void TheDrawPaysTheBetsOnTheBallAndTheNextRoundStarts()
	{
		OpenBetting();
		// Fixes the draw that decides this round's ball.
		UnityEngine.Random.seed = 2;
		uint round = RL_GameData.m_uiRoundNo;
		// One 50 chip on every one of the 157 spots costs 7850, leaving 2150.
		for (int id = 0; id < 157; id++) Assert.True(Press(Spot(id)));
		Assert.Equal(Money(10000 - 157 * 50), m_credit.text);

		// No confirm, and the count runs longer than the server's betting: stop-betting ends the
		// count, which sends the bet and closes the table.
		RL_GameData.m_ThemeSetting.m_iBetTime = 60;
		Assert.True(Until(() => m_ui.m_goNoMoreBet.activeSelf, 35));
		Assert.Equal("0", m_ui.m_cdHnd.m_txtNum.text);
		Assert.True(Until(() => m_bar.m_objSendBetMsg.activeSelf && m_bar.m_txtMsg.text == "Bets sent Successfully", 2));
		Assert.Equal(157 * 50, RL_GameData.m_iTotalBet);
		Assert.True(Until(() => m_main.stu == RL_MainGame.State.DRAWING, 5));
		int ball = (int)RL_GameData.m_iBallNum;
		Assert.True(m_ui.RouletteCtrl.m_panelBk.gameObject.activeSelf);

		// The ball runs round the rim, jumps into the pocket and the number's picture shows.
		Transform ballTf = m_ui.RouletteCtrl.m_tfBall;
		// Tracks the ball's largest distance from the centre and its largest x scale while the
		// result view fades in. The ball must pass 300 and grow above scale 1, then end within 4
		// of (0, 235, 0).
		float rim = 0, jump = 1;
		Assert.True(Until(() =>
		{
			rim = Math.Max(rim, ballTf.localPosition.magnitude);
			jump = Math.Max(jump, ballTf.localScale.x);
			return m_ui.RouletteCtrl.ResultViewHnd.m_sptBg.alpha == 1;
		}, 15));
		Assert.True(rim > 300 && jump > 1);
		Assert.True(Vector3.Distance(new Vector3(0, 235, 0), ballTf.localPosition) < 4);
		Assert.Equal("resultView_" + ball, m_ui.RouletteCtrl.ResultViewHnd.m_sptView.spriteName);

		// The result number lights, the losing chips go, the winning ones stay.
		Assert.True(Until(() => m_ui.Result.m_aryBlockNum[ball].activeSelf, 5));
		// A spot wins if the ball is among the numbers getRelativeBtnID gives for it.
		int[] winners = Enumerable.Range(0, 157).Where(id => m_ui.Result.getRelativeBtnID(id).Contains(ball)).ToArray();
		Assert.True(Until(() => m_main.stu == RL_MainGame.State.RESULTING, 15));
		Assert.All(Enumerable.Range(0, 157), id => Assert.Equal(winners.Contains(id), Chips(id) != ""));
		// A winning spot pays 50 * 36 / n for the n numbers it covers: 1800 for one number, 900
		// for two, 600 for three.
		int win = winners.Sum(id => 50 * 36 / m_ui.Result.getRelativeBtnID(id).Length);
		Assert.Equal((uint)win, RL_GameData.m_iTotalWin);

		// Paid: the win banner by its size, the balance changes by the round's result.
		Assert.True(Until(() => m_ui.RewardMgr.m_youWin.activeSelf, 5));
		Assert.False(m_ui.RewardMgr.m_bigWin.activeSelf);
		Assert.True(Until(() => m_ui.RewardMgr.m_txtYouWin.text == Money(win), 3));
		// The balance ends at 10000 - 7850 + win, and the table is cleared.
		Assert.True(Until(() => m_credit.text == Money(10000 - 157 * 50 + win), 8));
		Assert.All(Enumerable.Range(0, 157), id => Assert.Equal("", Chips(id)));

		// The next round: betting opens and the history starts with the ball.
		Assert.True(Until(BettingOpen, 20));
		Assert.Equal(round + 1, RL_GameData.m_uiRoundNo);
		RL_HistoryMgr.History first = m_ui.HistoryMgr.m_aryHistory[0];
		Assert.Equal(ball.ToString(), new[] { first.m_txtRad, first.m_txtGreen, first.m_txtYellow }.Single(l => l.gameObject.activeSelf).text);
		Assert.True(m_ui.m_goPlaceBets.activeSelf);

		// The server holds the balance: 10000 now is more than it has, so the bet comes back.
		int money = 10000 - 157 * 50 + win;
		// Five presses set the unit to 10000. The client takes the chip from the shown balance;
		// the server then refuses it on confirm, and the chip and the balance come back.
		for (int i = 0; i < 5; i++) Press(m_bar.m_btnUnitBtn);
		Assert.True(Press(Spot(0)));
		Assert.Equal(Money(money - 10000), m_credit.text);
		Press(m_bar.m_btnConfirm);
		Assert.True(Until(() => Message() != null, 1));
		Assert.Equal(GameErrorCode.instance.GetMsg(GameErrorCode.ERRORID_COIN_NOT_ENOUGH), Message());
		Assert.Equal("Confirm Failure", m_bar.m_txtMsg.text);
		Assert.Equal("", Chips(0));
		Assert.Equal(Money(money), m_credit.text);
	}

	[Fact]
	public void HistoryAndInfoOpenAndCloseAndHomeLeaves()
	{
		OpenBetting();
		GameObject his = m_ui.HistoryMgr.m_goHisory;
		Press(m_bar.m_btnHistory);
		// The history panel slides to x = 195 when opened. When closed, it sits at x = 1000 and is
		// inactive.
		Assert.True(Until(() => his.transform.localPosition.x == 195, 1));
		Assert.True(his.activeSelf);
		Press(m_bar.m_btnHistory);
		Assert.True(Until(() => !his.activeSelf, 1));
		Assert.Equal(1000, his.transform.localPosition.x);

		GameObject info = m_ui.InfoHnd.m_goInfo;
		Assert.True(UIStandIn.Click(m_infoBtn));
		Host.Frame(DT);
		Assert.True(info.activeSelf && m_ui.InfoHnd.m_vecGoPage[0].activeSelf && !m_ui.InfoHnd.m_vecGoPage[1].activeSelf);
		Press(Spot(17));                                // the open info blocks betting
		Assert.Equal("", Chips(17));
		Assert.True(UIStandIn.Click(m_nextPageBtn));
		Assert.True(m_ui.InfoHnd.m_vecGoPage[1].activeSelf && !m_ui.InfoHnd.m_vecGoPage[0].activeSelf);
		Assert.True(UIStandIn.Click(m_returnBtn));
		Assert.False(info.activeSelf);

		// Home loads the ExitGame level. The network instance is dropped afterwards for the next
		// fact.
		Assert.True(UIStandIn.Click(m_homeBtn));
		Host.Frames(2, DT);
		Assert.Equal("ExitGame", Application.loadedLevelName);
		ClientNetwork.DestroyInstance();
	}

	[Fact]
	public void AnIdleTableTimesOutWithItsMessage()
	{
		Open();
		iG_AfterCall.Instance.StopAllCoroutines();     // the server goes quiet
		// After 140 seconds of one-second frames there is no message yet. By 155 seconds the idle
		// message is shown, so the timeout falls between those two times.
		Host.Frames(140, 1f);
		Assert.Null(Message());
		Host.Frames(15, 1f);
		// StartsWith allows more text after the error message.
		Assert.StartsWith(GameErrorCode.instance.GetMsg(GameErrorCode.CLIENT_IDLE_TOO_LONG_CLOSED), Message());
		Assert.True(UIStandIn.Click(m_top.MessageUIConfirmButton));
		Host.Frames(2, DT);
		Assert.Equal("ExitGame", Application.loadedLevelName);
		ClientNetwork.DestroyInstance();
	}

	[Fact]
	public void CleaningTheTableCallsBackOnceTheBiggestStackIsGone()
	{
		OpenBetting();
		// Leaves 150 on spot 17, as two chips, and 50 on spot 18.
		for (int i = 0; i < 3; i++) Press(Spot(17));
		Press(Spot(18));
		int calls = 0;
		m_ui.BetBtnMgr.callCleanWinChip(() => calls++);
		Assert.True(Until(() => calls > 0, 3));
		Assert.Equal("", Chips(17));
		// Ten more frames must not call back again, for example when the smaller stack goes.
		Host.Frames(10, DT);
		Assert.Equal(1, calls);
	}
}
