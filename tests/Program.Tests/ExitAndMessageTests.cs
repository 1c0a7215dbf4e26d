/*
 * Drives the whole app through the AppWorld helpers and Host, and checks four things: Escape
 * during a game, Escape in the lobby, the message box's priorities and countdown, and the top-bar
 * marquee. Each test starts the app again and sets the static flags on GameApp and CheckVersion by
 * hand. It then builds only the scene objects it needs, keeping them inactive until their fields
 * are filled, and advances frames. Later steps depend on earlier ones: the ExitGame scene must be
 * asking for the lobby before the lobby's icons are built.
 */
using System.Linq;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static AppWorld;

public class ExitAndMessageTests
{
	/// <summary>
	/// Taps Escape and then runs two frames, so the app's key handling has run before the caller
	/// asserts on it.
	/// </summary>
	static void Escape()
	{
		Host.TapKey(KeyCode.Escape);
		Host.Frames(2);
	}

	[Fact]
	public void EscapeInAGameGoesBackToTheLobbyThroughExitGame()
	{
		StartApp();
		// The version check is marked as passed and the game flags are set by hand, so Escape is
		// handled as coming from a game that is running, not one still loading or already leaving
		// by the home button.
		CheckVersion.m_bCheckVersionSuccess = true;
		GameApp.m_bInGame = true;
		GameApp.m_bGameInLoading = false;
		GameApp.m_bGameInProcessingByHomeBtn = false;
		Escape();
		Assert.Equal("ExitGame", Application.loadedLevelName);
		Assert.False(GameApp.m_bInGame);

		// The ExitGame scene checks the version again, brings the lobby in under its bar and
		// takes its screen away once the lobby's game icons are laid out.
		TestWeb.ServeVersion(lannelio.Version.MB_VERSION, 1);
		// ExitGame sits under an inactive node until its screen, background and bar are assigned,
		// so those fields are set before the component wakes at the SetActive call.
		GameObject screen = new GameObject("ExitScreen");
		GameObject go = Off(Node(screen, "ExitGame"));
		ExitGame exit = go.AddComponent<ExitGame>();
		exit.m_screen = screen;
		exit.m_loadingBg = Node(screen, "Bg");
		exit.m_loadingBar = Node(screen, "Bar");
		go.SetActive(true);
		// Waits up to 30 for the lobby to be loaded additively, while the loading bar is still
		// shown.
		Assert.True(Until(() => Host.Log.Contains("LoadLevelAdditive: Lobby"), 30));
		Assert.True(exit.m_loadingBar.activeSelf);

		GameObject lobby = Off(new GameObject("MachineIcons"));
		LobbyMachineIconScrollView icons = lobby.AddComponent<LobbyMachineIconScrollView>();
		icons.m_background = lobby.AddComponent<UIPanel>();
		icons.Loadinglobby = Node(lobby, "Loading");
		icons.m_machineIcon = Node(lobby, "Grid");
		icons.m_machineIcon.AddComponent<UIGrid>();
		lobby.SetActive(true);
		// The loop goes from 0 to GAME_NUM inclusive, so it builds GAME_NUM + 1 icons, each
		// numbered by its index.
		for (int i = 0; i <= LobbyGameDef.GAME_NUM; i++)
		{
			Node(icons.m_machineIcon, "Icon" + i).AddComponent<iG_IconControl>().Icon_Number = i;
		}
		// Unity's overloaded equality makes a destroyed object compare equal to null, so this
		// waits for ExitGame to destroy its screen.
		Assert.True(Until(() => screen == null, 90));
		Assert.True(iG_IconControl.reRun_Grid && !icons.Loadinglobby.activeSelf);
	}

	[Fact]
	public void EscapeInTheLobbyAsksToQuitAndYesQuitsThroughLobbyExit()
	{
		StartApp();
		CheckVersion.m_bCheckVersionSuccess = true;
		GameApp.m_bInGame = false;
		Escape();
		Assert.Equal("Do you want to quit?", Message);
		Assert.True(Shows(Top.MessageUIOKButton) && Shows(Top.MessageUINOButton));

		// Escape again presses the default button, No.
		Escape();
		// The second Escape presses No, which closes the prompt. A third Escape opens it again so
		// that OK can be pressed.
		Assert.Null(Message);
		Escape();
		Press(Top.MessageUIOKButton);
		Assert.Equal("LobbyExit", Application.loadedLevelName);

		// The LobbyExit component is added by hand. The test then waits up to 10 for it to ask the
		// host to quit.
		new GameObject("LobbyExit").AddComponent<LobbyExit>();
		Assert.True(Until(() => Host.QuitRequested, 10));
	}

	[Fact]
	public void AMessageGivesWayOnlyToOneAsUrgentAndCountsDownItsSeconds()
	{
		Start();
		Host.Frame();
		Top.ShowMessageUI(TopViewModel.MessageUI_Priority.Warning, TopViewModel.MessageUI_BtnType.OnlyConfirm, "Warning");
		// A Common message does not replace a Warning, but a second Warning does. A Critical
		// message replaces it too.
		Top.ShowMessageUI(TopViewModel.MessageUI_Priority.Common, TopViewModel.MessageUI_BtnType.OnlyConfirm, "Common");
		Assert.Equal("Warning", Message);
		Top.ShowMessageUI(TopViewModel.MessageUI_Priority.Warning, TopViewModel.MessageUI_BtnType.YesNo, "Warning 2");
		Assert.Equal("Warning 2", Message);
		// YesNo boxes hide the single confirm button.
		Assert.False(Shows(Top.MessageUIConfirmButton));
		bool bConfirmed = false;
		Top.ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, "Critical", () => bConfirmed = true);
		// Confirm runs the Critical message's callback and closes the box.
		Press(Top.MessageUIConfirmButton);
		Assert.True(bConfirmed);
		Assert.Null(Message);

		bool bTimeOut = false;
		// Three seconds with no buttons: %s shows the seconds left, and the last argument runs
		// when the count ends.
		Top.ShowMessageUI(TopViewModel.MessageUI_Priority.Common, TopViewModel.MessageUI_BtnType.None, "Back in %s s", null, null, 3, () => bTimeOut = true);
		Assert.Equal("Back in 3 s", Message);
		Host.Frames(40);
		Assert.Equal("Back in 1 s", Message);
		Assert.True(Until(() => bTimeOut, 60));
		Assert.Null(Message);
		// Once the countdown has closed, a Common message shows again straight away.
		Top.ShowMessageUI(TopViewModel.MessageUI_Priority.Common, TopViewModel.MessageUI_BtnType.OnlyConfirm, "Common");
		Assert.Equal("Common", Message);
	}

	[Fact]
	public void TheMarqueeShowsFontColoursAsNguiColourCodesOneMessageAtATime()
	{
		Start();
		CheckVersion.BroadCastOpen = string.Empty;
		GameObject bar = new GameObject("TopBar");
		GameObject go = Off(Node(bar, "BroadCast"));
		TopViewBroadCast marquee = go.AddComponent<TopViewBroadCast>();
		marquee.TopBarBG = bar.AddComponent<UISprite>();
		marquee.BroadCastObj = Node(bar, "Msg");
		marquee.BroadCastObj.AddComponent<UITexture>();
		marquee.BroadCastObj.AddComponent<TweenPosition>();
		marquee.BroadCastMsg = Add<UILabel>(marquee.BroadCastObj, "Label");
		go.SetActive(true);
		Host.Frame();
		// With nothing queued, the marquee stays hidden.
		Assert.False(marquee.BroadCastObj.activeSelf);

		// The font colour becomes an NGUI [FF0000] code closed by [-], and the bold tag is
		// dropped. Untagged text gets [FFFFFF]. The second message waits its turn in the queue.
		Top.AddBroadcastMessage("<font color='#FF0000'>Big <b>win</b></font> for player1");
		Top.AddBroadcastMessage("Welcome");
		Assert.True(marquee.BroadCastObj.activeSelf);
		Assert.Equal("[FF0000]Big win[-][FFFFFF] for player1[-]", marquee.BroadCastMsg.text);
		Assert.Equal("Big win for player1", UIStandIn.ShownText(marquee.BroadCastMsg));

		// Up to 900 for the queued message to follow, and up to 900 more for the bar to hide once
		// the queue is empty.
		Assert.True(Until(() => marquee.BroadCastMsg.text == "[FFFFFF]Welcome[-]", 900));
		Assert.True(Until(() => !marquee.BroadCastObj.activeSelf, 900));
	}
}
