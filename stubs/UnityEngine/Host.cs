// Plain stand-in for the Unity engine: the frame driver the start program and the tests use (not a Unity API), written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UnityStandIn
{
	public static class Host
	{
		static readonly List<string> s_log = new List<string>();
		static readonly object s_logLock = new object();
		static string s_resourcesRoot, s_persistent;
		static float s_fixedAccumulator;

		public static bool EchoLog { get; set; }
		public static IReadOnlyList<string> Log { get { lock (s_logLock) return s_log.ToArray(); } }
		public static void ClearLog() { lock (s_logLock) s_log.Clear(); }
		internal static void Write(string line)
		{
			lock (s_logLock) s_log.Add(line);
			if (EchoLog) Console.WriteLine(line);
		}

		public static bool QuitRequested { get { return Application.s_quit; } }

		public static string ResourcesRoot
		{
			get { return s_resourcesRoot ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { s_resourcesRoot = value; Resources.ClearCache(); }
		}

		/// <summary>
		/// A new folder per process in this stub, so saved files do not survive to the next run;
		/// Unity's persistentDataPath stays the same between runs.
		/// </summary>
		public static string PersistentDataPath
		{
			get
			{
				if (s_persistent == null)
				{
					s_persistent = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);
					Directory.CreateDirectory(s_persistent);
				}
				return s_persistent;
			}
			set { s_persistent = value; if (value != null) Directory.CreateDirectory(value); PlayerPrefs.Unload(); }
		}

		// The device's HTTP proxy: WWW's http:// requests go through it (null: straight out, as the system says).
		public static Uri HttpProxy { get; set; }

		public static void PressKey(KeyCode key) { Input.Press(key); }
		public static void ReleaseKey(KeyCode key) { Input.Release(key); }
		public static void TapKey(KeyCode key) { Input.Tap(key); }

		public static void Frame(float deltaTime = 1f / 30f)
		{
			Time.Advance(deltaTime);
			WWW.WaitInFlight();
			Application.RunAsyncLoads();
			Scene.RunStarts();
			s_fixedAccumulator += Math.Min(deltaTime, Time.maximumDeltaTime) * Time.timeScale;
			while (Time.fixedDeltaTime > 0 && s_fixedAccumulator >= Time.fixedDeltaTime)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.AdvanceFixed();
				Time.s_inFixed = true;
				try
				{
					Scene.RunMessage("FixedUpdate");
					Coroutines.Resume(Coroutine.Wait.Fixed);
				}
				finally { Time.s_inFixed = false; }
			}
			Scene.RunMessage("Update");
			Coroutines.Resume(Coroutine.Wait.NextFrame);
			Invokes.Run();
			Scene.RunMessage("LateUpdate");
			Coroutines.Resume(Coroutine.Wait.EndOfFrame);
			Scene.ProcessDestroys();
			Application.RunPendingLoads();
			Input.EndFrame();
		}

		public static void Frames(int n, float dt = 1f / 30f)
		{
			for (int i = 0; i < n && !QuitRequested; i++) Frame(dt);
		}

		public static bool RunUntil(Func<bool> cond, int maxFrames, float dt = 1f / 30f)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (cond()) return true;
				if (QuitRequested) return false;
				Frame(dt);
			}
			return cond();
		}

		public static void Reset()
		{
			Scene.Clear();
			Coroutines.Clear();
			Invokes.Clear();
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Resources.ClearCache();
			Screen.Reset();
			AudioListener.volume = 1f;
			AudioListener.pause = false;
			s_fixedAccumulator = 0;
			HttpProxy = null;
			ClearLog();
		}
	}
}
