/*
 * Builds the LoadingGame scene's bar, background and theme picker under one root, then checks the
 * flow: the game flags are raised, the game scene loads additively under the full bar, and the
 * theme buttons are shown and spaced by how many themes the server offers. SetGameReady hides the
 * screen. A game missing from the server's list is refused with a message, and its scene never
 * loads. The fields keep the objects that the assertions read after the scene is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bralefen;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static AppWorld;

public class LoadingGameTests
{
	GameObject m_screen, m_bar, m_picker, m_dolphinBg, m_fongShenBg;
	GameObject[] m_themes;

	/// <summary>The LoadingGame scene: the loading screen with its bar and the theme picker.</summary>
	void LoadingScene(string sceneName)
	{
		// LoadingBar reads this static name, so it is set before the component is activated at the
		// end of the method.
		LoadingBar.m_sLoadingSceneName = sceneName;
		m_screen = new GameObject("UIRoot_GameLoadingScreen");
		GameObject go = Off(Node(m_screen, "LoadingBar"));
		LoadingBar loading = go.AddComponent<LoadingBar>();
		loading.m_ThemeSelectedPanel = m_picker = Node(m_screen, "ThemePanel");
		loading.m_DolphinBG = m_dolphinBg = Node(m_picker, "DolphinBG");
		loading.m_ThreekingdomsBG = Node(m_picker, "ThreekingdomsBG");
		loading.m_FongShenBG = m_fongShenBg = Node(m_picker, "FongShenBG");
		m_themes = new[] { "Classic", "HighRoller", "SuperRoller" }.Select(n => Add<LobbyThemeSelectedBtn>(m_picker, n).gameObject).ToArray();
		loading.m_Classic = m_themes[0];
		loading.m_HighRoller = m_themes[1];
		loading.m_SuperRoller = m_themes[2];
		loading.m_oceanking_loadingBg = Node(m_screen, "OceanKingBg");
		loading.m_oceanking_loadingBar = Node(m_screen, "OceanKingBar");
		loading.m_org_loadingBg = Node(m_screen, "Bg");
		loading.m_org_loadingBar = m_bar = Node(m_screen, "Bar");
		loading.m_org_loadingText = Node(m_screen, "Text");
		go.SetActive(true);
	}

	[Fact]
	public void TheGameLoadsUnderTheBarThemesArePickedAndTheScreenHidesWhenTheGameIsReady()
	{
		Start();
		// The game list includes IG_Dolphin, so Dolphin_MG is allowed to load; the third test
		// shows the locked case.
		LobbyGameDef.Instance.SetGameList("IG_Roulette,IG_Dolphin");
		LoadingScene("Dolphin_MG");
		Host.Frame();
		Assert.True(GameApp.m_bInGame && GameApp.m_bGameInLoading);
		Assert.False(m_picker.activeSelf || m_bar.activeSelf);

		Assert.True(Until(() => Host.Log.Contains("LoadLevelAdditive: Dolphin_MG"), 10));
		Host.Frame();
		Assert.True(m_bar.activeSelf);
		// An x scale of 1 is a full bar.
		Assert.Equal(1f, m_bar.transform.localScale.x);
		Assert.True(m_screen.activeSelf);

		// The game's server offers three themes: each button joins one, on the game's background.
		LoadingBar.SetMultiThemesInfo(new List<ThemeInfo> { new ThemeInfo("IG_Dolphin_01"), new ThemeInfo("IG_Dolphin_02"), new ThemeInfo("IG_Dolphin_03") }, "IG_Dolphin");
		Host.Frame();
		Assert.True(m_picker.activeSelf && m_dolphinBg.activeSelf && !m_fongShenBg.activeSelf);
		Assert.True(m_themes[2].activeSelf);
		// Three buttons are spread 280 apart around the centre.
		Assert.Equal(new[] { 280f, 0f, -280f }, System.Array.ConvertAll(m_themes, t => t.transform.localPosition.x));

		// SetGameReady clears the loading flag but leaves m_bInGame set.
		LoadingBar.SetGameReady();
		Host.Frame();
		Assert.False(m_screen.activeSelf);
		Assert.False(GameApp.m_bGameInLoading);
		Assert.True(GameApp.m_bInGame);
	}

	[Fact]
	public void TwoThemesShowTwoButtonsAndOneThemeShowsNone()
	{
		Start();
		LobbyGameDef.Instance.SetGameList("IG_FongShen");
		LoadingScene("FongShen");
		Host.Frames(3);
		// A single theme needs no choice, so the picker stays hidden.
		LoadingBar.SetMultiThemesInfo(new List<ThemeInfo> { new ThemeInfo("IG_FongShen_01") }, "IG_FongShen");
		Host.Frame();
		Assert.False(m_picker.activeSelf);

		LoadingBar.SetMultiThemesInfo(new List<ThemeInfo> { new ThemeInfo("IG_FongShen_01"), new ThemeInfo("IG_FongShen_02") }, "IG_FongShen");
		Host.Frame();
		Assert.True(m_picker.activeSelf && m_fongShenBg.activeSelf && !m_dolphinBg.activeSelf);
		Assert.False(m_themes[2].activeSelf);
		// With two themes, the third button hides and the other two sit at plus and minus 190.
		Assert.Equal(190f, m_themes[0].transform.localPosition.x);
		Assert.Equal(-190f, m_themes[1].transform.localPosition.x);
	}

	[Fact]
	public void AGameTheServerDoesNotOpenIsLockedAndConfirmGoesBackToTheLobby()
	{
		// The process id in the name keeps test processes that run side by side from sharing one
		// settings file.
		string settings = Path.Combine(Path.GetTempPath(), "LockedGames" + Environment.ProcessId + ".xml");
		// The server opens only IG_Roulette, so Dolphin_MG is locked.
		File.WriteAllText(settings, "<GameServer Port=\"0\"><Account Id=\"1001\" Name=\"player1\" Password=\"1234\" Money=\"500\" />" +
			"<Game Name=\"IG_Roulette\"><Theme>IG_Roulette_01</Theme></Game></GameServer>");
		// The server is stopped and the file deleted in finally, even when an assertion fails.
		GameServerStandIn.GameServer server = LogIn(settings);
		try
		{
			LoadingScene("Dolphin_MG");
			Host.Frames(3);
			Assert.Equal("Game locked. Please contact with the Customer Service for support.", Message);
			Press(Top.MessageUIConfirmButton);
			Assert.Equal("ExitGame", Application.loadedLevelName);
			Assert.False(GameApp.m_bInGame || GameApp.m_bGameInLoading);
			Assert.DoesNotContain("LoadLevelAdditive: Dolphin_MG", Host.Log);
			// The game list now comes from the server, which opens Roulette.
			Assert.True(LobbyGameDef.Instance.IsGameOpenedBySceneName("Roulette"));

			// A second visit, with the game list already set, is checked again.
			LoadingScene("Dolphin_MG");
			// Even on the second visit, the lock check runs again rather than trusting the list
			// that is already set.
			Host.Frames(3);
			Assert.Equal("Game locked. Please contact with the Customer Service for support.", Message);
			Assert.DoesNotContain("LoadLevelAdditive: Dolphin_MG", Host.Log);
		}
		finally
		{
			server.Stop();
			File.Delete(settings);
		}
	}
}
