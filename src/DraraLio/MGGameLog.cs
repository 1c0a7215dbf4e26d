using UnityEngine;

namespace DraraLio
{
	/// <summary>
	/// A static front over the engine log shared by the whole game.
	/// </summary>
	internal class MGGameLog
	{
		public static void Log(string msg)
		{
			Debug.Log(msg);
		}
		public static void Warning(string msg)
		{
			Debug.LogWarning(msg);
		}
		public static void Error(string msg)
		{
			Debug.LogError(msg);
		}
	}
}
