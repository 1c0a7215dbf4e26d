using System;
using UnityEngine;
using UnityStandIn;

/// <summary>
/// The start: does the host's part and no more. It creates the GameApp object as the first scene
/// would, runs frames until Application.Quit or the frame count given on the command line, and
/// prints the log as it goes.
/// </summary>
public static class Start
{
	public static int Main(string[] args)
	{
		int frames = (args.Length > 0) ? int.Parse(args[0]) : 300;
		Host.EchoLog = true;

		GameObject app = new GameObject("GameApp");
		app.AddComponent<GameApp>();

		for (int i = 0; i < frames && !Host.QuitRequested; i++)
		{
			Host.Frame();
		}
		Console.WriteLine(Host.QuitRequested ? "Application quit." : "Stopped after " + frames + " frames.");
		return 0;
	}
}
