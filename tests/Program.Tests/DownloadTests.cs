/*
 * Tests the lobby's game-download path: a fake asset server holds an LZF-packed version file
 * listing CRCs and split, reversed parts of a random bundle. With bundles switched on, clicking a
 * game button fetches the parts and checks each CRC. It then writes the rebuilt bundle and an info
 * file and loads the LoadingGame scene. Each test starts from a fresh world with no Downloads
 * folder and the downloading flag cleared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static AppWorld;

public class DownloadTests : IDisposable
{
	/// <summary>
	/// Deleted before every test, so no earlier run's files can make a bundle look already
	/// downloaded.
	/// </summary>
	static readonly string Downloads = Application.dataPath + "/Downloads";
	readonly byte[] m_bundle = new byte[3000];

	public DownloadTests()
	{
		Start();
		GameApp.m_bGameDownloading = false;
		if (Directory.Exists(Downloads))
		{
			Directory.Delete(Downloads, true);
		}
		// Seed 5 gives the same 3000 bytes on every run, so CRCs and file contents compare
		// reproducibly.
		new System.Random(5).NextBytes(m_bundle);
	}

	public void Dispose()
	{
		// Turns the bundle switch back off, which the download tests turn on.
		SetConfig("/GameConfig/Assetbundle/IsUse", "0");
	}

	/// <summary>
	/// What the asset server holds for a game: the LZF-packed version file naming the split parts
	/// and their CRCs, and the parts, each one a chunk of the bundle stored back to front.
	/// </summary>
	void ServeGame(string scene, int parts, int corruptPart = -1)
	{
		string dir = TestWeb.Folder + lannelio.Version.MB_VERSION + "/";
		StringBuilder xml = new StringBuilder("<IGGameConfig><" + scene + " crc=\"" + Crc32.CountCrc(m_bundle) + "\">");
		// Integer division: 3000 bytes in 3 parts gives 1000 bytes each.
		int size = m_bundle.Length / parts;
		for (int i = 0; i < parts; i++)
		{
			byte[] part = m_bundle.Skip(i * size).Take(size).Reverse().ToArray();
			// The listed CRC is taken before any corruption, so the served bytes of corruptPart no
			// longer match the version file.
			xml.Append("<SplitFile file=\"" + scene + "_" + i + ".bin\" crc=\"" + Crc32.CountCrc(part) + "\"/>");
			if (i == corruptPart)
			{
				// Flipping the low bit of the first byte is enough to change that part's CRC.
				part[0] ^= 1;
			}
			TestWeb.Serve(dir + scene + "/" + scene + "_" + i + ".bin", part);
		}
		xml.Append("</" + scene + "></IGGameConfig>");
		TestWeb.Serve(dir + scene + "_version.bin", CLZF2.Compress(IG_StringConvert.GetBytes(xml.ToString())));
	}

	/// <summary>The lobby's game button with its progress bar, and the downloader it drives.</summary>
	static GameObject RouletteButton()
	{
		GameObject downloader = new GameObject("Downloader");
		downloader.AddComponent<LobbyDownloader>();
		GameObject button = new GameObject("RouletteBtn");
		Node(button, "LoadingBarBg");
		Node(button, "LoadingBar");
		button.AddComponent<LobbyRouletteBtn>().m_gameObject = downloader;
		// One frame lets the new components run their start-up before the test clicks.
		Host.Frame();
		return button;
	}

	[Fact]
	public void AGameWithBundlesIsDownloadedInPartsThenLoaded()
	{
		SetConfig("/GameConfig/Assetbundle/IsUse", "1");
		ServeGame("Roulette", 3);
		GameObject button = RouletteButton();
		Transform bar = button.transform.Find("LoadingBar");
		Assert.False(bar.gameObject.activeSelf);
		// Another game's button on the same downloader stays put when Roulette's download ends.
		GameObject other = new GameObject("MonkeyBtn");
		Node(other, "LoadingBarBg");
		Node(other, "LoadingBar");
		other.AddComponent<LobbyMonkey3DBtn>().m_gameObject = GameObject.Find("Downloader");

		Assert.True(UIStandIn.Click(button));
		Assert.True(bar.gameObject.activeSelf && button.transform.Find("LoadingBarBg").gameObject.activeSelf);
		List<float> widths = new List<float>();
		Assert.True(Until(() =>
		{
			if (bar != null) widths.Add(bar.localScale.x);
			return Application.loadedLevelName == "LoadingGame";
		}));

		Assert.Equal("Roulette", LoadingBar.m_sLoadingSceneName);
		// A width strictly between 0 and 1 shows progress was reported partway through, not only
		// at the start and end.
		Assert.Contains(widths, w => w > 0f && w < 1f);
		Assert.Equal(1f, widths.Last());
		Assert.False(GameApp.m_bGameDownloading);
		Assert.Equal(m_bundle, File.ReadAllBytes(Downloads + "/Roulette/Roulette.unity3d"));
		string info = IG_StringConvert.GetString(CLZF2.Decompress(File.ReadAllBytes(Downloads + "/Roulette/Roulette_info.bin")));
		// The info file's first line is skipped; the rest must be the bundle length and its CRC,
		// each ending in a newline.
		Assert.Equal(m_bundle.Length + "\n" + Crc32.CountCrc(m_bundle) + "\n", info.Substring(info.IndexOf('\n') + 1));
		// Three requests means exactly one per part.
		Assert.Equal(3, TestWeb.Requests.Count(r => r.Contains("/Roulette/Roulette_")));

		// The next visit finds the bundle on disk, checked against its info file, and loads it
		// without fetching the parts again.
		Host.ClearLog();
		UIStandIn.Click(RouletteButton());
		Assert.True(Until(() => Host.Log.Contains("LoadLevel: LoadingGame")));
		Assert.Equal(3, TestWeb.Requests.Count(r => r.Contains("/Roulette/Roulette_")));
	}

	[Fact]
	public void APartWithTheWrongCrcIsNotKeptAndTheGameDoesNotLoad()
	{
		SetConfig("/GameConfig/Assetbundle/IsUse", "1");
		ServeGame("Roulette", 3, 1);
		GameObject button = RouletteButton();
		UIStandIn.Click(button);
		// A 60 timeout is enough to show the game never loads once a part fails.
		Assert.False(Until(() => Application.loadedLevelName == "LoadingGame", 60));
		Assert.True(File.Exists(Downloads + "/Roulette/Roulette_0.bin"));
		// Part 0 passes its CRC and is kept on disk; part 1 fails and is never written.
		Assert.False(File.Exists(Downloads + "/Roulette/Roulette_1.bin"));

		// Another game's button waits while a download runs.
		GameObject other = new GameObject("MonkeyBtn");
		Node(other, "LoadingBarBg");
		Node(other, "LoadingBar");
		other.AddComponent<LobbyMonkey3DBtn>().m_gameObject = GameObject.Find("Downloader");
		Host.Frame();
		UIStandIn.Click(other);
		// The second game's click is turned away with this message instead of starting its own
		// download.
		Assert.Equal("Game is downloading...", Message);
	}

	[Fact]
	public void WithoutBundlesAGameButtonGoesStraightToLoading()
	{
		GameObject button = RouletteButton();
		UIStandIn.Click(button);
		Assert.False(button.transform.Find("LoadingBar").gameObject.activeSelf);
		Host.Frame();
		Assert.Equal("LoadingGame", Application.loadedLevelName);
		Assert.Equal("Roulette", LoadingBar.m_sLoadingSceneName);
		// No requests at all shows nothing is fetched when the bundle switch is off.
		Assert.Empty(TestWeb.Requests);
	}
}
