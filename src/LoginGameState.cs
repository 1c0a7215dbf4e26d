using UnityEngine;

using CGZ;
using GameSpace;

/// <summary>
/// Loads the Prepare scene and holds local readiness for a short splash delay.
/// </summary>
public class LoginGameState : CGZ.GameStateBase
{
	const float m_SplashScreenTime = 0.5f;
	float m_SplashTimeStamp;

	public override void OnInit()
	{
		base.OnInit();
		Application.LoadLevel("Prepare");
		DebugConsole.Log("Prepare: " + Time.realtimeSinceStartup);
	}

	public override CGZ.GameStateWaitStatus OnWaitLocalReady()
	{
		m_SplashTimeStamp += Time.deltaTime;

		// The delta time accumulates each frame, so the state becomes ready after just over 0.5 s,
		// once config.xml has been read; it is parsed then, before the Login scene reads it.
		if (m_SplashTimeStamp > m_SplashScreenTime && lannelio.GameConfig_IG.instance.xml_file.isDone)
		{
			lannelio.GameConfig_IG.instance.OnConfigLoaded();
            return CGZ.GameStateWaitStatus.GSWS_READY;
		}

        return CGZ.GameStateWaitStatus.GSWS_WAIT;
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
		DebugConsole.Log("Login: " + Time.realtimeSinceStartup);
    }

	public override void OnUpdate()
	{
	}

	public override void OnPreShutdown()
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
