using System.Collections.Generic;
using CGZ;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class StartTests
{
	static void StartApp()
	{
		// Each test begins from a reset host, because the assertions read the shared log, the
		// loaded level and the quit flag.
		Host.Reset();
		new GameObject("GameApp").AddComponent<GameApp>();
	}

	[Fact]
	public void StartEntersLoginAfterTheSplash()
	{
		StartApp();
		Host.Frames(5);
		Assert.Equal("Prepare", Application.loadedLevelName);
		Assert.Contains(Host.Log, l => l.StartsWith("Prepare: "));
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Login: "));

		// This makes 20 frames in total, by which point the login state has logged.
		Host.Frames(15);
		Assert.Contains(Host.Log, l => l.StartsWith("Login: "));
	}

	[Fact]
	public void ExitStateClosesTheEngine()
	{
		StartApp();
		Host.Frames(20);
		Assert.False(Host.QuitRequested);

		// Once NextState is GS_EXIT, a quit must be requested within three frames.
		GameStateManager.Instance.NextState = GameState.GS_EXIT;
		Host.Frames(3);
		Assert.True(Host.QuitRequested);
	}

	class RecordingState : GameStateBase
	{
		public List<string> calls;
		public string name;
		public int waits;

		void Add(string call) { calls.Add(name + "." + call); }
		public override void OnInit() { Add("Init"); }
		public override GameStateWaitStatus OnWaitLocalReady()
		{
			Add("WaitLocal");
			// With waits = 1, the first call drops it to 0 and returns WAIT, and the second call
			// drops it to -1 and returns READY, so each state logs WaitLocal twice.
			return (--waits < 0) ? GameStateWaitStatus.GSWS_READY : GameStateWaitStatus.GSWS_WAIT;
		}
		public override void OnLocalReady() { Add("LocalReady"); }
		public override GameStateWaitStatus OnWaitRemoteReady() { Add("WaitRemote"); return GameStateWaitStatus.GSWS_READY; }
		public override void OnRemoteReady() { Add("RemoteReady"); }
		public override void OnRunEnter() { Add("RunEnter"); }
		public override void OnUpdate() { Add("Update"); }
		public override void OnPreShutdown() { Add("PreShutdown"); }
		public override GameStateWaitStatus OnWaitShutdown() { Add("WaitShutdown"); return GameStateWaitStatus.GSWS_READY; }
		public override void OnShutdown() { Add("Shutdown"); }
	}

	[Fact]
	public void StatesRunThroughTheirPhasesAndTheOldOneShutsDownFirst()
	{
		List<string> calls = new List<string>();
		// Destroying and recreating the manager gives this test its own instance, so the hook
		// added below does not reach other tests.
		GameStateManager.DestroyInstance();
		GameStateManager.CreateInstance();
		GameStateManager manager = GameStateManager.Instance;
		// Each state's object is a RecordingState named after its GameState value, and all of them
		// write to the same calls list.
		manager.createMethod += s => new RecordingState { calls = calls, name = s.ToString(), waits = 1 };

		manager.NextState = GameState.GS_LOGIN;
		// The four updates together must produce the eight calls asserted below, in that order.
		manager.Update();
		manager.Update();
		manager.Update();
		manager.Update();
		Assert.Equal(new[] { "GS_LOGIN.Init", "GS_LOGIN.WaitLocal", "GS_LOGIN.WaitLocal", "GS_LOGIN.LocalReady",
			"GS_LOGIN.WaitRemote", "GS_LOGIN.RemoteReady", "GS_LOGIN.RunEnter", "GS_LOGIN.Update" }, calls);

		calls.Clear();
		manager.NextState = GameState.GS_PLAY;
		// A single update must finish every shutdown phase of GS_LOGIN before GS_PLAY initialises,
		// since WaitShutdown returns READY at once.
		manager.Update();
		Assert.Equal(new[] { "GS_LOGIN.PreShutdown", "GS_LOGIN.WaitShutdown", "GS_LOGIN.Shutdown", "GS_PLAY.Init" }, calls);
		GameStateManager.DestroyInstance();
	}
}
