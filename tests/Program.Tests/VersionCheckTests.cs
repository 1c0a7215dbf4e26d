/*
 * Tests the version check on the Prepare scene against the TestWeb server. PrepareScene builds the
 * labels CheckVersion uses, clears its static success flag and adds the component. Each test then
 * sets what the server returns and waits with Until, until either the success flag is set or a
 * message box appears, and checks its text, its buttons and the level that is loaded next.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;
using static AppWorld;

public class VersionCheckTests
{
	/// <summary>The Prepare scene: the version label, the (hidden) update panel and CheckVersion.</summary>
	static UILabel PrepareScene(out UILabel title)
	{
		Start();
		// The success flag is static, so it is cleared here to keep one test's result from
		// reaching the next.
		CheckVersion.m_bCheckVersionSuccess = false;
		GameObject panel = Chain("Scene1/Camera/Anchor/Panel");
		title = Add<UILabel>(Node(panel, "ProgressPanel"), "Title");
		// The %AgentName placeholder is what the check is expected to replace, with "Local" in the
		// passing test.
		title.text = "Update %AgentName";
		UILabel version = Add<UILabel>(panel, "version_text");
		new GameObject("CheckVersion").AddComponent<CheckVersion>();
		return version;
	}

	[Fact]
	public void TheCurrentVersionPassesAndShowsTheVersionLabel()
	{
		UILabel version = PrepareScene(out UILabel title);
		// The version served is the build's own MB_VERSION, together with the value 1; the second
		// test shows that 0 with the same version gives a login failure.
		TestWeb.ServeVersion(lannelio.Version.MB_VERSION, 1);

		Assert.True(Until(() => CheckVersion.m_bCheckVersionSuccess, 60));
		Assert.StartsWith("v" + lannelio.Version.MB_VERSION + "_", version.text);
		Assert.Equal("Update Local", title.text);
		Assert.Null(Message);
		Assert.Contains(TestWeb.Requests, r => r.StartsWith("GET /IGLobbyMobile/IGLobbyMobileVersion2.xml?"));
	}

	[Fact]
	public void AnOlderVersionAsksToUpdateAndAServerDownSaysSo()
	{
		PrepareScene(out _);
		// An older version gives an update prompt with OK and NO buttons; NO goes to LobbyExit and
		// leaves the flag false.
		TestWeb.ServeVersion("2.15.001", 1);
		Assert.True(Until(() => Message != null, 60));
		Assert.Equal("The latest version is detected. Please get the lastest version.", Message);
		Assert.True(Shows(Top.MessageUIOKButton) && Shows(Top.MessageUINOButton));
		Press(Top.MessageUINOButton);
		Assert.Equal("LobbyExit", Application.loadedLevelName);
		Assert.False(CheckVersion.m_bCheckVersionSuccess);

		PrepareScene(out _);
		TestWeb.ServeVersion(lannelio.Version.MB_VERSION, 0);
		Assert.True(Until(() => Message != null, 60));
		Assert.Equal("Login failed. Please try again.", Message);
		Assert.True(Shows(Top.MessageUIConfirmButton));
		Assert.False(CheckVersion.m_bCheckVersionSuccess);
	}

	[Fact]
	public void WithNoServerItKeepsRetryingThenSaysTheNetworkFailed()
	{
		try
		{
			PrepareScene(out _);
			TestWeb.Stop();
			// With the server stopped, the failure message takes far more Until steps than the
			// other cases.
			Assert.True(Until(() => Message != null, 600));
			Assert.Equal("Network connection failed. Please check your network and try again.", Message);
			Press(Top.MessageUIConfirmButton);
			Assert.Equal("LobbyExit", Application.loadedLevelName);
		}
		finally
		{
			// The server is restarted even if an assertion fails, so later tests can still reach
			// it.
			TestWeb.Start();
		}
	}
}
