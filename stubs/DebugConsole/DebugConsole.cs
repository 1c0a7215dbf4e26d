// Plain stand-in for the third-party DebugConsole script, written for this project.
// It keeps the lines it is given in its own list and passes each one on to UnityEngine.Debug,
// so the engine stand-in's host log shows them. It draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class DebugConsole : MonoBehaviour
{
	public enum MessageType { NORMAL, WARNING, ERROR, INPUT, OUTPUT }

	public delegate object DebugCommand(params string[] args);

	const int MaxLines = 1000;
	static readonly object sLock = new object();
	static readonly List<string> sLines = new List<string>();
	static readonly Dictionary<string, DebugCommand> sCommands = new Dictionary<string, DebugCommand>();

	public static bool IsOpen { get; set; }

	public static void Log(object message) { Log(message, MessageType.NORMAL); }

	public static void Log(object message, Color color) { Log(message, MessageType.NORMAL); }

	public static void Log(object message, MessageType type)
	{
		string line = message == null ? "null" : message.ToString();
		lock (sLock)
		{
			sLines.Add(line);
			if (sLines.Count > MaxLines) sLines.RemoveAt(0);
		}
		switch (type)
		{
			case MessageType.WARNING: Debug.LogWarning(line); break;
			case MessageType.ERROR: Debug.LogError(line); break;
			default: Debug.Log(line); break;
		}
	}

	public static void LogWarning(object message) { Log(message, MessageType.WARNING); }

	public static void LogError(object message) { Log(message, MessageType.ERROR); }

	public static void Clear()
	{
		lock (sLock) sLines.Clear();
	}

	public static void RegisterCommand(string commandString, DebugCommand commandCallback)
	{
		lock (sLock) sCommands[commandString.ToLowerInvariant()] = commandCallback;
	}
}
