// Plain stand-in for the Unity engine (Debug: writes to UnityStandIn.Host's log), written for this project.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { UnityStandIn.Host.Write(Text(message)); }
		/// <summary>
		/// The context is ignored; Unity uses it to highlight that object when the message is
		/// selected.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { UnityStandIn.Host.Write("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { UnityStandIn.Host.Write("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { UnityStandIn.Host.Write("Exception: " + exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void Break() { UnityStandIn.Host.Write("Debug.Break"); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
