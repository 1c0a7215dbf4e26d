/*
 * Game state entered after a game connects. Every wait step reports ready immediately and each
 * hook does nothing, so it only marks the play phase and logs its entry time.
 */
using UnityEngine;

using CGZ;
using GameSpace;

public class PlayGameState : CGZ.GameStateBase
{
	const float m_SplashScreenTime = 0.5f;
	float m_SplashTimeStamp;

	public AsyncOperation async = null;
    
	/// <summary>
	/// The entry time is logged as real time since startup, matching the Prepare and Login
	/// timestamps.
	/// </summary>
	public override void OnInit()
	{
		base.OnInit();
		DebugConsole.Log("Play: " + Time.realtimeSinceStartup);
	}

	public override CGZ.GameStateWaitStatus OnWaitLocalReady()
	{
        return CGZ.GameStateWaitStatus.GSWS_READY;
    }

    public override void OnLocalReady()
	{
	}

	public override CGZ.GameStateWaitStatus OnWaitRemoteReady()
	{
        return CGZ.GameStateWaitStatus.GSWS_READY;
	}

	public override void OnRemoteReady()
	{
	}

    public override void OnRunEnter()
    {
    }

	public override void OnUpdate()
	{
	}

	public override void OnPreShutdown ()
	{
	}

    public override CGZ.GameStateWaitStatus OnWaitShutdown()
	{
        return CGZ.GameStateWaitStatus.GSWS_READY;
	}

	public override void OnShutdown()
	{
	}
}
