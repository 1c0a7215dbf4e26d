using System.Collections.Generic;
using lannelio;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class TopBarTests
{
	/// <summary>
	/// With a null parent the node becomes a root object.
	/// </summary>
	static GameObject Node(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Gives a clickable node: a UIButton together with the handler component T.
	/// </summary>
	static GameObject Button<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = Node(parent, name);
		go.AddComponent<UIButton>();
		go.AddComponent<T>();
		return go;
	}

	static void TapAndFrame(GameObject go)
	{
		// The tap must be accepted; the frame that follows lets the handlers run.
		Assert.True(UIStandIn.Tap(go));
		Host.Frame();
	}

	[Fact]
	public void MoneyRollsAndHomeInfoAndSpeakerWork()
	{
		Host.Reset();
		// What GameApp keeps for every game: the sound manager and the network client.
		new GameObject("SoundManager").AddComponent<SoundManager>();
		ClientNetwork.CreateInstance();

		// The game's top bar prefab (game mode), the inspector's fields set before it wakes.
		GameObject root = Node(null, "TopBar");
		root.SetActive(false);
		UILabel credit = Node(Node(root, "Credit"), "Number").AddComponent<UILabel>();
		credit.gameObject.AddComponent<IG_NumberAnimation>();
		GameObject info = Button<IG_TopBarInfoBtn>(root, "InfoBtn");
		GameObject home = Button<IG_TopBarHomeBtn>(root, "HomeBtn");
		GameObject setting = Node(root, "Setting");
		UIButton settingButton = setting.AddComponent<UIButton>();
		GameObject speaker = Node(setting, "Speaker");
		GameObject speakerOn = Button<IG_TopBarSpeakerBtn>(speaker, "OnBtn");
		GameObject speakerOff = Button<IG_TopBarSpeakerBtn>(speaker, "OffBtn");
		IG_TopBar bar = root.AddComponent<IG_TopBar>();
		bar.m_speaker = speaker;
		bar.m_settingBtn = setting;
		bar.m_game_up_bar = Node(root, "GameUpBar");
		bar.m_history = Node(root, "History");
		bar.m_closebutton = Node(root, "Close");
		bar.m_systemnewbtn = Node(root, "SystemNew");
		bar.m_plus = Node(root, "Plus");
		// The setting node's UIButton calls the bar's SettingButton method by name.
		settingButton.onClick.Add(new EventDelegate(bar, "SettingButton"));
		root.SetActive(true);
		int infos = 0, homes = 0, rolled = 0;
		bar.SetInfoBtnClickedCB(() => infos++);
		bar.SetHomeBtnClickedCB(() => homes++);
		bar.SetFinishRollingCB(() => rolled++);
		Host.Frame();

		bar.SetMoneyNow(1000);
		// Expected strings use the same "N0" formatting, so the comparisons follow the current
		// culture's group separator.
		Assert.Equal(1000.ToString("N0"), credit.text);
		// SetMoney rolls the label over frames, while SetMoneyNow above sets it at once.
		bar.SetMoney(1600);
		Host.Frames(15);
		// NumberStyles.Number accepts the group separators that "N0" puts into the label.
		double shown = double.Parse(credit.text, System.Globalization.NumberStyles.Number);
		// After 15 frames the counter must be strictly between the old and new amounts.
		Assert.InRange(shown, 1001, 1599);
		// This makes 31 frames in total, by which time the roll has ended on 1600 and the finish
		// callback has fired once.
		Host.Frames(16);
		Assert.Equal(1600.ToString("N0"), credit.text);
		Assert.Equal(1, rolled);
		// AddMoney counts up from the current 1600, so after 31 more frames the label reads 2000
		// and the callback count is 2.
		bar.AddMoney(400);
		Host.Frames(31);
		Assert.Equal(2000.ToString("N0"), credit.text);
		Assert.Equal(2, rolled);

		TapAndFrame(info);
		Assert.Equal(1, infos);

		// The speaker sits in the settings menu; On shows while sound plays, Off while muted.
		Assert.False(speaker.activeSelf);
		TapAndFrame(setting);
		Assert.True(speaker.activeSelf);
		Assert.Equal((true, false), (speakerOn.activeSelf, speakerOff.activeSelf));
		TapAndFrame(speakerOn);
		Assert.True(SoundManager.Instance().GetSoundIsMute() && SoundManager.Instance().GetMusicIsMute());
		Assert.Equal((false, true), (speakerOn.activeSelf, speakerOff.activeSelf));
		TapAndFrame(speakerOff);
		Assert.False(SoundManager.Instance().GetSoundIsMute() || SoundManager.Instance().GetMusicIsMute());
		Assert.Equal((true, false), (speakerOn.activeSelf, speakerOff.activeSelf));

		// Home calls the game, then leaves for game selection.
		GameApp.m_bInGame = true;
		// Home must call the registered callback, reset the static in-game flag and load ExitGame.
		TapAndFrame(home);
		Assert.Equal(1, homes);
		Assert.False(GameApp.m_bInGame);
		Assert.Equal("ExitGame", Application.loadedLevelName);
	}
}
