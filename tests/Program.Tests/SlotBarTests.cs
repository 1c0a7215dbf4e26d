/*
 * Drives an IG_SlotBar through taps and presses on a hand-built object tree, advancing the host
 * one frame at a time, and checks the labels, the callbacks the game registers and the top frame's
 * message box. Build resets the host, makes the message box and the named children, adds the bar
 * and runs a frame, then sets callbacks, bet levels, money and the finished spin state and runs
 * another. Each test starts with Build; m_spins records every bet total handed to the spin
 * callback.
 */
using System.Collections.Generic;
using lannelio;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class SlotBarTests
{
	IG_SlotBar m_bar;
	UILabel m_play, m_total, m_autoCount, m_message;
	GameObject m_negative, m_positive, m_spin, m_start, m_take, m_panel, m_twoSpins;
	List<int> m_spins = new List<int>();

	/// <summary>
	/// Parents the new object only when a parent is given, so the tree matches the names the bar
	/// finds.
	/// </summary>
	static GameObject Node(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Each button carries both a UIButton and its own script T.
	/// </summary>
	static GameObject Button<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = Node(parent, name);
		go.AddComponent<UIButton>();
		go.AddComponent<T>();
		return go;
	}

	// The top frame's message box, where the bar's "coin not enough" warning shows.
	static UILabel MessageBox()
	{
		new GameObject("SoundManager").AddComponent<SoundManager>();
		GameObject vm = Node(Node(null, "TopframeContainer"), "TopFrameViewModel");
		// Kept inactive while its fields are assigned and activated at the end, so anything run on
		// activation finds every reference set.
		vm.SetActive(false);
		TopViewModel top = vm.AddComponent<TopViewModel>();
		top.View = Node(vm, "View").AddComponent<UIRoot>();
		top.MessageUIPanel = Node(vm, "MessageUI").AddComponent<UIPanel>();
		top.MessageUILabel = Node(top.MessageUIPanel.gameObject, "Label").AddComponent<UILabel>();
		top.MessageUIConfirmButton = Node(top.MessageUIPanel.gameObject, "Btn_Confirm").AddComponent<UIButton>();
		top.MessageUIOKButton = Node(top.MessageUIPanel.gameObject, "Btn_OK").AddComponent<UIButton>();
		top.MessageUINOButton = Node(top.MessageUIPanel.gameObject, "Btn_NO").AddComponent<UIButton>();
		vm.SetActive(true);
		return top.MessageUILabel;
	}

	// The slot bar prefab: the children IG_SlotBar looks up, with their button scripts; bets of 1, 2,
	// 5 and 10 a line on 9 lines, and the game's spin callback.
	void Build(int money)
	{
		Host.Reset();
		m_message = MessageBox();
		GameObject bar = new GameObject("SlotBar");
		GameObject play = Node(bar, "Play");
		m_play = Node(play, "Label").AddComponent<UILabel>();
		m_negative = Button<IG_SlotBarNegativeBtn>(play, "Negative");
		m_positive = Button<IG_SlotBarPositiveBtn>(play, "Positive");
		m_total = Node(Node(bar, "TotalPlay"), "Label").AddComponent<UILabel>();
		Node(Node(bar, "Win"), "Label").AddComponent<UILabel>().gameObject.AddComponent<IG_NumberAnimation>();
		m_spin = Button<IG_SlotBarSpinBtn>(bar, "SpinBtn");
		m_start = Button<IG_SlotBarStartBtn>(bar, "StartBtn");
		m_autoCount = Node(Button<IG_SlotBarAutoSpinBtn>(bar, "AutoSpinBtn"), "Label").AddComponent<UILabel>();
		m_take = Button<IG_SlotBarTakeBtn>(bar, "TakeBtn");
		m_panel = Node(bar, "AutoSpinPanel");
		// Spin1Btn through Spin4Btn get 2, 10, 25 and 50 spins; Spin1Btn, the two-spin button, is
		// used later.
		int[] counts = { 2, 10, 25, 50 };
		for (int i = 0; i < counts.Length; i++)
		{
			GameObject b = Button<IG_SlotBarSpinNumBtn>(m_panel, "Spin" + (i + 1) + "Btn");
			b.GetComponent<IG_SlotBarSpinNumBtn>().m_iSpinNumber = counts[i];
			Node(b, "Label").AddComponent<UILabel>();
		}
		m_twoSpins = m_panel.transform.Find("Spin1Btn").gameObject;
		m_bar = bar.AddComponent<IG_SlotBar>();
		Host.Frame();

		// m_spins.Add is the spin callback, so each spin appends the bet total.
		m_bar.SetSpinBtnClickedCB(m_spins.Add);
		// Per-line bets on 9 lines give totals of 9, 18, 45 and 90.
		m_bar.SetBetLevel(new[] { 1, 2, 5, 10 });
		bool enough;
		m_bar.SetMoney(money, out enough);
		m_bar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
		Host.Frame();
	}

	void TapAndFrame(GameObject go)
	{
		// Fails the test if Tap reports false, then lets a frame pass so the bar reacts.
		Assert.True(UIStandIn.Tap(go));
		Host.Frame();
	}

	[Fact]
	public void BetButtonsStepThroughTheLevelsAndSpinWarnsWhenCoinsRunShort()
	{
		// 50 coins: 1 a line on 9 lines gives 9.
		Build(50);
		Assert.Equal(("1", "9"), (m_play.text, m_total.text));
		TapAndFrame(m_positive);
		Assert.Equal(("2", "18"), (m_play.text, m_total.text));
		TapAndFrame(m_positive);
		Assert.Equal(("5", "45"), (m_play.text, m_total.text));
		// 10 a line (90) passes the 50 there is: back to the lowest level.
		TapAndFrame(m_positive);
		Assert.Equal(("1", "9"), (m_play.text, m_total.text));
		// Down from the lowest wraps round to the highest level the money covers.
		TapAndFrame(m_negative);
		Assert.Equal(("5", "45"), (m_play.text, m_total.text));
		// The message panel is still hidden: no warning so far.
		Assert.False(m_message.transform.parent.gameObject.activeSelf);

		bool enough;
		// 8 is below the lowest total of 9, so enough is false and the bet drops to the lowest
		// level.
		m_bar.SetMoney(8, out enough);
		Assert.False(enough);
		Assert.Equal(("1", "9"), (m_play.text, m_total.text));
		// Spinning on 8 coins with a total of 9 never reaches the callback and opens the message
		// panel with the coin-not-enough text.
		TapAndFrame(m_spin);
		Assert.Empty(m_spins);
		Assert.True(m_message.transform.parent.gameObject.activeSelf);
		Assert.Equal(GameErrorCode.instance.GetMsg(GameErrorCode.ERRORID_COIN_NOT_ENOUGH), m_message.text);
	}

	[Fact]
	public void SpinHoldAndAutoSpinCallTheGame()
	{
		// 1000 coins; two taps up reach 5 a line, a total of 45.
		Build(1000);
		List<bool> autoStates = new List<bool>();
		int starts = 0, takes = 0;
		m_bar.SetChangeAutoSpinStateCB(autoStates.Add);
		m_bar.SetStartBtnClickedCB(() => starts++);
		m_bar.SetTakeBtnClickedCB(() => takes++);
		TapAndFrame(m_positive);
		TapAndFrame(m_positive);

		TapAndFrame(m_spin);
		Assert.Equal(new[] { 45 }, m_spins);
		// The bar is set back to finished before the next spin is tried.
		m_bar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);

		// Let go off the button, with no click, spin neither spins nor opens the panel later.
		Assert.True(UIStandIn.Press(m_spin, true));
		UIStandIn.Press(m_spin, false);
		// Run long past the hold time after the release, to show it has no late effect.
		Host.Frames(45);
		Assert.False(m_panel.activeSelf);
		Assert.Single(m_spins);

		// Held down for a second, spin opens the auto-spin panel instead of spinning.
		Assert.True(UIStandIn.Press(m_spin, true));
		// Not open within 25 frames of holding; open within the next 10.
		Host.Frames(25);
		Assert.False(m_panel.activeSelf);
		Assert.True(Host.RunUntil(() => m_panel.activeSelf, 10));
		// Neither this release nor the click after a long hold spins: at 401 the count has grown
		// by one only.
		UIStandIn.Press(m_spin, false);
		UIStandIn.Click(m_spin);
		// Choosing two spins reports auto-spin on and closes the panel.
		Assert.True(UIStandIn.Tap(m_twoSpins));
		Assert.Equal(new[] { true }, autoStates);
		Assert.False(m_panel.activeSelf);

		// Each finished spin starts the next until the count runs out.
		Host.Frame();
		// The first auto spin fires on the next frame, leaving 1 on the counter.
		Assert.Equal(new[] { 45, 45 }, m_spins);
		Assert.Equal("1", m_autoCount.text);
		Assert.False(m_panel.activeSelf);
		// With no finish reported, further frames start nothing; auto spin waits for the game.
		Host.Frames(5);
		Assert.Equal(2, m_spins.Count);
		m_bar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
		Host.Frame();
		// The last spin takes the counter to 0, and auto-spin off is reported with it.
		Assert.Equal(new[] { 45, 45, 45 }, m_spins);
		Assert.Equal("0", m_autoCount.text);
		Assert.Equal(new[] { true, false }, autoStates);
		m_bar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
		// With the count spent, a finish starts no further spin.
		Host.Frames(5);
		Assert.Equal(3, m_spins.Count);

		// Both buttons are made active before they are tapped; each callback fires once.
		m_bar.SetStartBtnActive(true);
		m_bar.SetTakeBtnActive(true);
		TapAndFrame(m_start);
		TapAndFrame(m_take);
		Assert.Equal((1, 1), (starts, takes));
	}
}
