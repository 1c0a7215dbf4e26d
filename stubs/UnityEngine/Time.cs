// Plain stand-in for the Unity engine (Time: a clock driven by UnityStandIn.Host frames), written for this project.
namespace UnityEngine
{
	public static class Time
	{
		internal const float Tolerance = 1e-4f; // timers due within this are due now, so float sums of frame times don't cost a frame
		internal static float s_levelLoadTime;
		internal static bool s_inFixed;
		static float s_deltaTime, s_time, s_unscaledTime, s_unscaledDeltaTime, s_fixedTime;

		public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_deltaTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static float time { get { return s_inFixed ? s_fixedTime : s_time; } }
		public static float unscaledTime { get { return s_unscaledTime; } }
		public static float realtimeSinceStartup { get { return s_unscaledTime; } }
		public static float timeSinceLevelLoad { get { return s_time - s_levelLoadTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		internal static float maximumDeltaTime = 1f / 3f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			s_unscaledDeltaTime = dt;
			s_unscaledTime += dt;
			s_deltaTime = dt * timeScale;
			s_time += s_deltaTime;
		}

		internal static void AdvanceFixed() { s_fixedTime += fixedDeltaTime; }

		internal static void Reset()
		{
			s_deltaTime = s_time = s_unscaledTime = s_unscaledDeltaTime = s_fixedTime = s_levelLoadTime = 0;
			s_inFixed = false;
			fixedDeltaTime = 0.02f; maximumDeltaTime = 1f / 3f; timeScale = 1f; frameCount = 0;
		}
	}
}
