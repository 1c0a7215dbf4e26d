using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using lannelio;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// AnimalBand in local mode: the scene's objects are built as the scene holds them (the main game
/// and its four states, AB3D_GlobalResource with the bet panel, the top bar, the slot bar, the
/// stage and its shows), the main game joins AnimalBand3D_LocalSever and the rounds run on frames
/// of a tenth of a second. The stage's 3D parts hold only objects: Wire gives every part a scene
/// object would have dragged in a blank one.
/// </summary>
public class AnimalBandTests
{
	const float DT = 0.1f;
	AnimalBand3D_MainGame m_main;
	AB3D_GlobalResource m_res;
	TopViewModel m_top;
	UILabel m_credit;
	List<AB3D_BetBtnHnd> m_spots;
	AB3D_BetBarBtnMgr m_bar;

	static GameObject Go(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Go(parent, name).AddComponent<T>();
	}

	static readonly Assembly Game = typeof(AB3D_GlobalResource).Assembly;

	/// <summary>Fills what the inspector would have set and the test did not: objects (with a renderer), widgets,
	/// the game's own parts (wired the same way), arrays and lists of them (24, one per ring slot),
	/// and the turntables' slow-down curves.</summary>
	static T Wire<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.IsInitOnly || f.GetValue(c) != null) continue;
			object v = Make(f.FieldType, c.gameObject, f.Name);
			if (v != null) f.SetValue(c, v);
		}
		return c;
	}

	static object Make(Type t, GameObject home, string name)
	{
		if (t == typeof(GameObject)) return Go(home, name).AddComponent<MeshRenderer>().gameObject;
		if (t == typeof(AnimationCurve)) return AnimationCurve.Linear(0f, 6f, 4f, 0f);
		if (t == typeof(AudioClip)) return new AudioClip();
		if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Transform))
		{
			GameObject go = Go(home, name);
			if (t == typeof(Camera)) return go.AddComponent<Camera>();
			if (t == typeof(iG_UISpriteAnimation)) go.AddComponent<UISprite>();
			Component comp = go.AddComponent(t);
			return t.Assembly == Game ? Wire(comp) : comp;
		}
		Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		if (e == null || !(e == typeof(GameObject) || e == typeof(AudioClip) || typeof(Component).IsAssignableFrom(e))) return null;
		IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
		for (int i = 0; i < 24; i++) items.Add(Make(e, home, name + i));
		if (!t.IsArray) return items;
		Array arr = Array.CreateInstance(e, items.Count);
		items.CopyTo(arr, 0);
		return arr;
	}

	/// <summary>The children a part finds by name ("a/b" a child of a child).</summary>
	static void Kids(GameObject parent, params string[] paths)
	{
		foreach (string path in paths)
		{
			GameObject at = parent;
			foreach (string part in path.Split('/'))
			{
				Transform t = at.transform.Find(part);
				at = t != null ? t.gameObject : Go(at, part);
			}
			if (path.EndsWith("12345") || path.EndsWith("Multiple")) at.AddComponent<MeshRenderer>();
		}
	}

	static UILabel Rolling(GameObject parent, string name)
	{
		UILabel label = Add<UILabel>(parent, name);
		label.text = "0";
		label.gameObject.AddComponent<IG_NumberAnimation>();
		return label;
	}

	/// <summary>Builds the scene and runs it until the local join has put the game in WAIT.</summary>
	void Open()
	{
		Host.Reset();
		ClientNetwork.DestroyInstance();
		Assert.True(iG_cmdSender.Instance.isLocalMode);
		// What the game leaves behind when it leaves the theme, and the round flags a new round
		// clears; the last scene's state components are gone with their handlers.
		AnimalBand3D_GameData.m_bJoinLobbyComplete = false;
		AnimalBand3D_GameData.m_bWaitNextRound = AnimalBand3D_GameData.m_bRecvBetErr = AnimalBand3D_GameData.m_bFinalBetErr = false;
		AnimalBand3D_Join_Recv recv = AnimalBand3D_Join_Recv.Instance;
		recv.dgBetting = recv.dgStopBetting = recv.dgDrawing = recv.dgResulting = recv.dgNotRecvBetting = null;
		recv.dgBetAck = null;
		// A fresh run has no string encoding until a user client sets one (the setter takes no NONE).
		typeof(Bralefen.Serialization.Serializer).GetField("s_defaultStringEncoding", BindingFlags.NonPublic | BindingFlags.Static)
			.SetValue(null, Bralefen.Serialization.SerializationStringEncoding.NONE);
		new GameObject("SoundManager").AddComponent<SoundManager>();

		GameObject view = Go(Go(null, "TopframeContainer"), "TopFrameViewModel", false);
		m_top = view.AddComponent<TopViewModel>();
		m_top.MessageUIPanel = Add<UIPanel>(view, "MessageUI");
		m_top.MessageUILabel = Add<UILabel>(m_top.MessageUIPanel.gameObject, "Message");
		m_top.MessageUIConfirmButton = Add<UIButton>(m_top.MessageUIPanel.gameObject, "MessageUI_Confirm");
		m_top.MessageUIOKButton = Add<UIButton>(m_top.MessageUIPanel.gameObject, "MessageUI_OK");
		m_top.MessageUINOButton = Add<UIButton>(m_top.MessageUIPanel.gameObject, "MessageUI_NO");
		view.SetActive(true);

		GameObject root = Go(null, "UI Root", false);
		IG_TopBar top = Add<IG_TopBar>(root, "TopBar");
		m_credit = Rolling(Go(top.gameObject, "Credit"), "Number");
		foreach (string b in new[] { "HomeBtn", "InfoBtn" }) Add<UIButton>(top.gameObject, b);
		top.m_settingBtn = Add<UIButton>(top.gameObject, "Setting").gameObject;
		Add<UIButton>(Go(top.m_settingBtn, "Speaker"), "OnBtn");
		Add<UIButton>(top.m_settingBtn.transform.Find("Speaker").gameObject, "OffBtn");
		top.m_systemnewbtn = Go(top.gameObject, "SystemNews");
		top.m_speaker = Go(top.gameObject, "SpeakerMenu");
		top.m_plus = Go(top.gameObject, "Plus");
		top.m_game_up_bar = Go(top.gameObject, "GameUpBar");
		top.m_history = Go(top.gameObject, "HistoryMenu");
		top.m_closebutton = Go(top.gameObject, "Close");

		GameObject sb = Go(root, "SlotBar");
		GameObject play = Go(sb, "Play");
		Add<UILabel>(play, "Label");
		Add<UIButton>(play, "Negative").gameObject.AddComponent<IG_SlotBarNegativeBtn>();
		Add<UIButton>(play, "Positive").gameObject.AddComponent<IG_SlotBarPositiveBtn>();
		Add<UILabel>(Go(sb, "TotalPlay"), "Label");
		Rolling(Go(sb, "Win"), "Label");
		Add<UIButton>(sb, "SpinBtn").gameObject.AddComponent<IG_SlotBarSpinBtn>();
		Add<UIButton>(sb, "StartBtn").gameObject.AddComponent<IG_SlotBarStartBtn>();
		GameObject autoBtn = Add<UIButton>(sb, "AutoSpinBtn").gameObject;
		autoBtn.AddComponent<IG_SlotBarAutoSpinBtn>();
		Add<UILabel>(autoBtn, "Label");
		Add<UIButton>(sb, "TakeBtn").gameObject.AddComponent<IG_SlotBarTakeBtn>();
		GameObject auto = Go(sb, "AutoSpinPanel");
		for (int i = 1; i <= 4; i++)
		{
			GameObject n = Add<UIButton>(auto, "Spin" + i + "Btn").gameObject;
			n.AddComponent<IG_SlotBarSpinNumBtn>();
			Add<UILabel>(n, "Label");
		}
		IG_SlotBar slotBar = sb.AddComponent<IG_SlotBar>();

		AB3D_BetPanelMgr panel = Add<AB3D_BetPanelMgr>(root, "BetPanelMgr");
		panel.m_panelBetPanel = Add<UIPanel>(panel.gameObject, "BetPanel");
		GameObject p = panel.m_panelBetPanel.gameObject;
		panel.m_betBtnMgr = Add<AB3D_BetBtnMgr>(p, "BetBtns");
		m_spots = panel.m_betBtnMgr.m_vecBetBtn = Enumerable.Range(0, 15).Select(i =>
		{
			AB3D_BetBtnHnd spot = Add<AB3D_BetBtnHnd>(panel.m_betBtnMgr.gameObject, "Bet" + i);
			spot.m_btn = spot.gameObject.AddComponent<UIButton>();
			return Wire(spot);
		}).ToList();
		m_bar = Wire(Add<AB3D_BetBarBtnMgr>(p, "BetBar"));
		m_bar.m_btnReBet.gameObject.AddComponent<UIButton>();
		panel.m_betBarMgr = m_bar;
		panel.m_cdHnd = Wire(Add<AB3D_CountDownHnd>(p, "CountDown"));
		panel.m_vecHistoryItem = Enumerable.Range(0, 10).Select(i => Wire(Add<AB3D_HistoryItem>(p, "History" + i))).ToList();

		m_res = root.AddComponent<AB3D_GlobalResource>();
		m_res.BetPanelMgr = panel;
		m_res.TopBar = top;
		m_res.SlotBar = slotBar;
		m_res.TimeOutChk = Add<AnimalBand3D_TimeOutChk>(root, "TimeOutChk");
		m_res.GoodLuckWordObj = Add<UISprite>(root, "GoodLuck").gameObject;
		m_res.GoodLuckWordObj.AddComponent<TweenAlpha>();
		m_res._animalBand3D_SoundMgr = Wire(Add<AnimalBand3D_SoundMgr>(root, "SoundMgr"));
		AB3D_WheelHnd wheel = m_res._aB3D_WheelHnd = Add<AB3D_WheelHnd>(root, "Wheel");
		wheel.m_vecReelCtrl = new List<AB3D_ReelCtrl>();
		wheel.m_vecStDis = new List<float> { 1 };
		wheel.m_vecStopDis = new List<float> { 1 };
		wheel.m_vecEndDis = new List<float> { 1 };
		wheel.m_fLoopDis = 1;
		wheel.m_vecTwAlpha = new List<TweenAlpha> { Add<TweenAlpha>(root, "ReelPanel") };
		AB3D_ResultControl result = m_res._aB3D_ResultController = Add<AB3D_ResultControl>(root, "Result");
		result._youWinLabel = Add<UILabel>(Add<UIWidget>(result.gameObject, "Win").gameObject, "YouWin");
		TweenScale scale = Add<TweenScale>(result.gameObject, "Scale");
		scale.eventReceiver = result.gameObject;       // the win counts up once the banner is in
		scale.callWhenFinished = "CountWinMoney";
		result._scaleRoot = scale.gameObject;
		result.m_resultBetBtn = Enumerable.Range(0, 15).Select(i => Wire(Add<AB3D_BetBtnHnd>(result.gameObject, "ResultBet" + i))).ToList();
		Wire(result);
		AnimalBand3D_AnimalGame ag = m_res._animalBand3D_AnimalGame = Add<AnimalBand3D_AnimalGame>(root, "AnimalGame");
		AnimalBand3D_BonusGame bonus = m_res._animalBand3D_BonusGame = Add<AnimalBand3D_BonusGame>(root, "Bonus");
		foreach (Component c in new Component[] { Wire(m_res), ag, bonus, wheel })
			Wire(c);

		Kids(ag.Animal_Award, "Lion", "Horse", "Penguin", "Squirrel", "OfLight_1");
		for (int i = 0; i < 9; i++) Kids(ag.Animal_Award, "Lightning/SphereL" + i);
		Kids(bonus.LuckWheel, "Pointer0/Pointer1", "LuckWheel_STAGE/LuckWheel_12345", "LuckWheel_Shine");
		Kids(bonus.m_BaseStage, "LuckWheel_Runner/LuckWheel_Multiple", "LuckWheel_Runner/X01_Large", "LuckWheel_Runner/X02_Small", "RunLlight");
		Kids(bonus.SmalStageRGY_gold, "Lion", "Horse", "Penguin", "Squirrel");
		// The free lights' drum: its twelve count digits, the lion whose knock clip calls its
		// AnimationEventControl, and the row of light sprites.
		AnimalBand3D_FreeGame free = m_res._animalBand3D_FreeGame;
		Kids(free.TaikoRoot, Enumerable.Range(1, 12).Select(i => "Digital0" + i.ToString("00")).ToArray());
		free.TaikoLion.AddComponent<AnimationEventControl>();
		foreach (GameObject light in free._historySpriteObj) light.AddComponent<UISprite>();
		root.AddComponent<iG_ScreenSleepCtrl>();

		m_main = Go(root, "MainGame", false).AddComponent<AnimalBand3D_MainGame>();
		m_main.m_stateWait = m_main.gameObject.AddComponent<AB3D_StateWait>();
		m_main.m_stateBetting = m_main.gameObject.AddComponent<AB3D_StateBetting>();
		m_main.m_statePlay = m_main.gameObject.AddComponent<AB3D_StatePlay>();
		m_main.m_stateResult = m_main.gameObject.AddComponent<AB3D_StateResult>();
		m_main.gameObject.SetActive(true);
		root.SetActive(true);
		Assert.True(Until(() => m_main.stu == igaming.CEnumType.EM_GAME_STATE.GAME_STATE_WAIT, 5));
	}

	static bool Until(Func<bool> cond, float seconds)
	{
		return Host.RunUntil(cond, (int)(seconds / DT), DT);
	}

	/// <summary>In the first betting round, asks the local server for a cheat draw and confirms a bet on every spot.</summary>
	void BetEverySpotUnderCheat(sbyte cheatKey)
	{
		Assert.True(Until(BettingOpen, 5));
		AnimalBand3D_Join_Send.Instance.Send_Cheat(cheatKey);
		for (int i = 0; i < 12; i++) Assert.True(UIStandIn.Click(m_spots[i]));
		Assert.True(UIStandIn.Click(m_bar.m_btnConfirm));
	}

	bool BettingOpen()
	{
		return m_main.stu == igaming.CEnumType.EM_GAME_STATE.GAME_STATE_BET && m_spots[0].status == AB3D_BetBtnHnd.Status.CAN_CLICK;
	}

	static float Apart(float a, float b) { return Math.Abs(((a - b) % 360 + 540) % 360 - 180); }

	string Money(int money) { return money.ToString("N0"); }

	string Message() { return m_top.MessageUIPanel.gameObject.activeSelf ? m_top.MessageUILabel.text : null; }

	[Fact]
	public void ABetRoundPaysTheSpotUnderThePointerAndTheCard()
	{
		Open();
		Assert.True(m_res.WaitPanelRoot.activeSelf);
		Assert.True(Until(BettingOpen, 5));
		Assert.False(m_res.WaitPanelRoot.activeSelf);
		Assert.Equal("Round No. " + AnimalBand3D_GameData.m_uiRoundNo, m_res.m_txtRoundNo.text);
		Assert.Equal(Money(1000000), m_credit.text);

		// One credit on each of the twelve animal spots and on the heart, then confirm.
		AnimalBand3D_Join_Send.Instance.Send_Cheat(AnimalBand3D_CheatKeyHnd.CHEAT_NORMAL);
		for (int i = 0; i < 13; i++) Assert.True(UIStandIn.Click(m_spots[i]));
		Assert.Equal("1", m_spots[12].m_txtBet.text);
		Assert.Equal("13", m_bar.m_txtTotalBet.text);
		Assert.Equal(Money(1000000 - 1300), m_credit.text);
		Assert.True(UIStandIn.Click(m_bar.m_btnConfirm));
		Assert.True(Until(() => m_bar.m_objSendBetMsg.activeSelf, 1));
		Assert.Equal("Bets sent Successfully", m_bar.m_txtMsg.text);
		Assert.False(UIStandIn.Click(m_spots[13]));

		Assert.True(Until(() => m_main.stu == igaming.CEnumType.EM_GAME_STATE.GAME_STATE_SETTLE, 80));
		iG08_PrizeInfo prize = AnimalBand3D_GameData.m_prizeInfo;
		Assert.Equal(1, prize.m_prizeType);
		int spot = (prize.m_resultColor - 1) * 4 + 4 - prize.m_resultAnimal;
		int odds = AnimalBand3D_GameData.m_mainOddsList[spot];
		int win = odds + (prize.m_pokerPrize == 0 || prize.m_pokerPrize == 3 ? AnimalBand3D_GameData.m_pokerOddsList[0] : 0);
		Assert.Equal(win, AnimalBand3D_GameData.m_iTotalWin);
		// The dish under the pointer flashes in the result's colour; the result shows its animal.
		AnimalStageControl stage = m_res._animalStageController;
		GameObject[] bright = { null, stage.LightDish_Bright_R[prize.m_arrowIndex], stage.LightDish_Bright_G[prize.m_arrowIndex], stage.LightDish_Bright_Y[prize.m_arrowIndex] };
		Assert.True(bright[prize.m_resultColor].activeSelf);
		// The ring has turned by the offset and the pointer back to the arrow, 15 degrees a slot.
		Assert.True(Apart(stage.AbutmentRoot.transform.localEulerAngles.y, prize.m_animalPosOffset * 15) < 0.5f);
		Assert.True(Apart(stage.Pointer.transform.localEulerAngles.z, prize.m_arrowIndex * 15) < 0.5f);
		Assert.Equal(m_res._aB3D_ResultController.GetAnimalSpriteName(prize.m_resultAnimal, prize.m_resultColor), m_res._aB3D_ResultController._normalAwardAnimal.spriteName);
		Assert.Equal("*" + odds, m_res._aB3D_ResultController._normalAwardAnimalOdds.text);
		Assert.Equal(AB3D_BetBtnHnd.Status.LOCK_BRIGHT, m_res._aB3D_ResultController.m_resultBetBtn[spot].status);
		Assert.True(Until(() => m_res._aB3D_ResultController._youWinLabel.text == "Y " + win * 100, 10));
		Assert.True(Until(() => m_credit.text == Money(1000000 - 1300 + win * 100), 10));
		int money = 1000000 - 1300 + win * 100;
		Assert.True(Until(BettingOpen, 20));
		Assert.Equal(Money(money), m_credit.text);

		// The next round offers the accepted bet again.
		Assert.Equal("", m_spots[0].m_txtBet.text);
		Assert.True(UIStandIn.Click(m_bar.m_btnReBet));
		Assert.Equal(new[] { "1", "1", "" }, new[] { m_spots[11].m_txtBet.text, m_spots[12].m_txtBet.text, m_spots[13].m_txtBet.text });
		Assert.Equal("13", m_bar.m_txtTotalBet.text);
		Assert.Equal(Money(money - 1300), m_credit.text);
	}

	[Fact]
	public void ATwelveLightRoundIsPaidAfterItsShowAndTheNextRoundTakesBets()
	{
		Open();
		BetEverySpotUnderCheat(AnimalBand3D_CheatKeyHnd.CHEAT_FREE_RUN_12);
		uint round = AnimalBand3D_GameData.m_uiRoundNo;
		Assert.True(Until(() => m_main.stu == igaming.CEnumType.EM_GAME_STATE.GAME_STATE_RESULT, 30));

		// The drum's lion knocks the count of lights (clips here are blank: the knocks are sent as
		// its clip's events would). The show lasts minutes; the round is paid when it has ended.
		AnimalBand3D_FreeGame free = m_res._animalBand3D_FreeGame;
		Assert.True(Until(() =>
		{
			if (free.TaikoLion.animation["_EvenKnock"].enabled && Time.frameCount % 10 == 0) free.TaikoLion.SendMessage("SetObjectIn");
			return m_main.stu == igaming.CEnumType.EM_GAME_STATE.GAME_STATE_SETTLE;
		}, 400));
		List<iG08_FreeRunItem> lights = AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_freeRunList;
		Assert.Equal(12, free._historySpriteObj.Count(h => h.activeSelf));
		int win = lights.Sum(l => AnimalBand3D_GameData.m_mainOddsList[(l.m_color - 1) * 4 + 4 - l.m_animalSymbol]);
		Assert.Equal(win, AnimalBand3D_GameData.m_iTotalWin);
		Assert.True(Until(() => m_credit.text == Money(1000000 - 1200 + win * 100), 20));

		// Then the next round opens for bets, and a bet is taken.
		Assert.True(Until(BettingOpen, 30));
		Assert.Equal(round + 1, AnimalBand3D_GameData.m_uiRoundNo);
		Assert.True(UIStandIn.Click(m_spots[0]));
		Assert.True(UIStandIn.Click(m_bar.m_btnConfirm));
		Assert.True(Until(() => m_bar.m_objSendBetMsg.activeSelf, 1));
		Assert.Equal("Bets sent Successfully", m_bar.m_txtMsg.text);
		Assert.Equal(Money(1000000 - 1200 + win * 100 - 100), m_credit.text);
	}

	[Fact]
	public void ALuckyWheelWithTwoLevelUpsPaysWhatItsLabelShows()
	{
		// Seed 2 draws a five-stage wheel of 2, 20, LevelUp, 1, LevelUp.
		UnityEngine.Random.seed = 2;
		Open();
		BetEverySpotUnderCheat(AnimalBand3D_CheatKeyHnd.CHEAT_BONUS_LEVEL5);
		Assert.True(Until(() => m_main.stu == igaming.CEnumType.EM_GAME_STATE.GAME_STATE_SETTLE, 300));
		iG08_PrizeInfo prize = AnimalBand3D_GameData.m_prizeInfo;
		Assert.Equal(new sbyte[] { 1, 4, 5, 0, 5 }, prize.m_specialPrizeInfo.m_bonusPrizeItem.Select(b => b.m_bonusPrizeType));

		// The wheel's label totals the LevelUps as 50 and 100; the result and the pay agree.
		int bonus = 2 + 20 + 50 + 1 + 100;
		Assert.Equal("*" + bonus, m_res._animalBand3D_BonusGame.BonusNumber.text);
		Assert.Equal("*" + bonus, m_res._aB3D_ResultController._bonusAwardBonusOdds.text);
		int win = prize.m_resultOdds + bonus;
		Assert.Equal(win, AnimalBand3D_GameData.m_iTotalWin);
		Assert.True(Until(() => m_credit.text == Money(1000000 - 1200 + win * 100), 20));
	}

	[Fact]
	public void AnAnimalPrizeLightsTheDishesUnderItsAnimals()
	{
		Open();
		// The animal show's lightning prefab holds its three strikes.
		Kids((GameObject)Resources.Load("LightningAll"), "Ligh1_Fall1", "Ligh1_Fall2", "Ligh1_Fall3");
		BetEverySpotUnderCheat(AnimalBand3D_CheatKeyHnd.CHEAT_ANIMAL);
		Assert.True(Until(() => m_main.stu == igaming.CEnumType.EM_GAME_STATE.GAME_STATE_SETTLE, 80));
		iG08_PrizeInfo prize = AnimalBand3D_GameData.m_prizeInfo;
		Assert.Equal(3, prize.m_prizeType);

		// Each animal of the prize's kind but a gold one jumps and lights its dish: the ring turned
		// by the offset puts animal slot a over dish (offset - a) % 24.
		AnimalStageControl stage = m_res._animalStageController;
		for (int a = 0; a < 24; a++)
		{
			if ((int)AnimalStageControl.WheelAniTable[a] + 1 != prize.m_specialPrizeInfo.m_animalPrizeAnimalSymbol || stage.IsGoldAnimal(a)) continue;
			int dish = (prize.m_animalPosOffset - a + 24) % 24;
			GameObject[] bright = { null, stage.LightDish_Bright_R[dish], stage.LightDish_Bright_G[dish], stage.LightDish_Bright_Y[dish] };
			Assert.True(bright[AnimalBand3D_GameData.m_preTurnListColor[dish]].activeSelf, "dish " + dish);
		}
	}

	[Fact]
	public void APacketOfAnotherRoundIsDroppedAndReportedWithTheGamesState()
	{
		Open();
		Assert.True(Until(BettingOpen, 5));
		uint round = AnimalBand3D_GameData.m_uiRoundNo;
		Assert.True(UIStandIn.Click(m_spots[3]));
		Host.ClearLog();

		// A late bet ack of the last round, refusing everything: dropped, and reported to the
		// server as text (which needs the session's string encoding) with this game's state.
		Bralefen.Common.Command ack = new Bralefen.Common.Command(AnimalBandProtocol.ANIMAL_G2U_BET_ACK);
		ack.WriteUint32(round - 1);
		ack.WriteUint8(1);
		ack.WriteObject(new iG08_BetInfo());
		ack.WriteInt32(0);
		ack.WriteInt8(1);
		iG_cmdSender.Instance.SendToClientCommand(ack);
		Host.Frames(3, DT);

		Assert.Contains(Host.Log, l => l.Contains("RoundNo Err! nowNo = " + round + ", recvNo = " + (round - 1) + ", state = GAME_STATE_BETTING"));
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
		Assert.Equal("1", m_spots[3].m_txtBet.text);
		Assert.Equal(AB3D_BetBtnHnd.Status.CAN_CLICK, m_spots[4].status);
		Assert.Null(Message());
	}

	[Fact]
	public void ABetTheServerRefusesWhileTimeRemainsCanBePlacedAgain()
	{
		Open();
		// Draws with no jackpot round, whose lightning prefabs this scene leaves out.
		UnityEngine.Random.seed = 1;
		Assert.True(Until(BettingOpen, 5));
		// The count-down counts wall-clock seconds and is still on its idle tick when the first
		// round starts it; after a second it is off, and the next round's count runs.
		System.Threading.Thread.Sleep(1100);
		Host.Frame(DT);
		Assert.True(Until(() => BettingOpen() && m_res.BetPanelMgr.m_cdHnd.m_bCDing, 180));
		// The client's limit on a spot raised over the server's (500): the server refuses the bet
		// and lets it be placed again while the countdown runs.
		AnimalBand3D_GameData.m_ThemeSetting.m_iMainMaxBet = 1000;
		m_bar.BetUnit = 600;
		Assert.True(UIStandIn.Click(m_spots[0]));
		Assert.True(UIStandIn.Click(m_bar.m_btnConfirm));
		Assert.True(Until(() => m_bar.m_objSendBetMsg.activeSelf, 1));
		Assert.Equal("Confirm Failure", m_bar.m_txtMsg.text);
		Assert.Equal(AB3D_BetBtnHnd.Status.CAN_CLICK, m_spots[1].status);
		m_bar.BetUnit = 1;
		Assert.True(UIStandIn.Click(m_spots[1]));
		Assert.Equal("1", m_spots[1].m_txtBet.text);
	}
}
