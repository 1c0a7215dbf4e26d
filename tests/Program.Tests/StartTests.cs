using System.Linq;
using CGZ;
using UnityEngine;
using UnityStandIn;
using Xunit;

[Collection("Engine")]
public class StartTests
{
	GameApp StartApp()
	{
		Host.Reset();
		GameObject go = new GameObject("GameApp");
		return go.AddComponent<GameApp>();
	}

	[Fact]
	public void StartEntersLoginAfterTheSplash()
	{
		StartApp();
		Host.Frames(5);
		Assert.Equal("Prepare", Application.loadedLevelName);
		Assert.Contains(Host.Log, l => l.StartsWith("Prepare: "));
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Login: "));

		Host.Frames(15);
		Assert.Contains(Host.Log, l => l.StartsWith("Login: "));
	}

	[Fact]
	public void ExitStateShutsDownLoginAndClosesTheEngine()
	{
		StartApp();
		Host.Frames(20);
		Assert.False(Host.QuitRequested);

		GameStateManager.Instance.NextState = GameState.GS_EXIT;
		Host.Frame();
		Assert.True(Host.QuitRequested);
	}
}
