using System;

namespace Ishtar
{
	/// <summary>
	/// Writes warnings and errors to the console.
	/// </summary>
	public static class Tracer
	{
		public static void WriteWarn(string message)
		{
			Console.WriteLine("[Warn] " + message);
		}

		public static void WriteError(string message)
		{
			Console.Error.WriteLine("[Error] " + message);
		}
	}
}
