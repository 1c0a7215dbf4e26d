/*
 * Game state that exists only to close the game engine. Every wait step reports ready immediately,
 * so the state machine passes straight through to run, where GameEngine is closed.
 */
using UnityEngine;

public class ExitGameState : CGZ.GameStateBase
{
	public override void OnInit()
	{
		base.OnInit();
	}

	public override CGZ.GameStateWaitStatus OnWaitLocalReady()
	{
        return CGZ.GameStateWaitStatus.GSWS_READY;
	}

	public override void OnLocalReady()
	{
		// This state is only for exiting a game 
	}

    public override CGZ.GameStateWaitStatus OnWaitRemoteReady()
	{
        return CGZ.GameStateWaitStatus.GSWS_READY;
	}

	public override void OnRemoteReady()
	{
	}

    /// <summary>
    /// GameEngine is closed on entering the run phase, after the ready checks have passed.
    /// </summary>
    public override void OnRunEnter()
    {
        GameEngine.Instance().Close();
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
