// Plain stand-in for the Unity engine (Application: levels, paths, platform, quit), written for this project.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static readonly List<string> s_levelNames = new List<string> { "" };
		static readonly List<Action> s_pendingLoads = new List<Action>();
		static readonly List<Action> s_nextFrameLoads = new List<Action>();
		internal static bool s_quit;

		// The host plays the project as the editor does: settings come from streamingAssetsPath, and
		// dataPath (downloads, option.cfg) is a Data folder under the persistent data path.
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxEditor; } }
		public static bool isEditor { get { return true; } }
		public static bool isPlaying { get { return true; } }
		public static bool isWebPlayer { get { return false; } }
		public static string dataPath { get { return Directory.CreateDirectory(Path.Combine(UnityStandIn.Host.PersistentDataPath, "Data")).FullName.Replace('\\', '/'); } }
		public static string persistentDataPath { get { return UnityStandIn.Host.PersistentDataPath.Replace('\\', '/'); } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets").Replace('\\', '/'); } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get; private set; } = "";

		/// <summary>
		/// Unlike Unity, which ignores Quit in the editor, this records the request in s_quit even
		/// though isEditor reports true.
		/// </summary>
		public static void Quit() { s_quit = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// Nothing is opened and only a log line is written; Unity opens the address in the system
		/// browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		// Level names get indices in the order they are first loaded (index 0 is the first scene).
		static int IndexOf(string name)
		{
			int i = s_levelNames.IndexOf(name);
			if (i < 0) { s_levelNames.Add(name); i = s_levelNames.Count - 1; }
			return i;
		}
		/// <summary>
		/// An index beyond the known names gets an invented name here, while Unity takes names from
		/// the build settings and refuses a level not listed there.
		/// </summary>
		static string NameOf(int index)
		{
			while (s_levelNames.Count <= index) s_levelNames.Add("Level" + s_levelNames.Count);
			return s_levelNames[index];
		}

		public static void LoadLevel(string name) { s_pendingLoads.Add(() => Load(name, IndexOf(name), false)); }
		public static void LoadLevel(int index) { s_pendingLoads.Add(() => Load(NameOf(index), index, false)); }
		public static void LoadLevelAdditive(string name) { s_pendingLoads.Add(() => Load(name, IndexOf(name), true)); }
		public static void LoadLevelAdditive(int index) { s_pendingLoads.Add(() => Load(NameOf(index), index, true)); }
		public static AsyncOperation LoadLevelAsync(string name) { return LoadAsync(name, IndexOf(name), false); }
		public static AsyncOperation LoadLevelAsync(int index) { return LoadAsync(NameOf(index), index, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return LoadAsync(name, IndexOf(name), true); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return LoadAsync(NameOf(index), index, true); }

		/// <summary>
		/// Progress jumps straight to 0.9 on the next frame, then to 1 on activation, with no
		/// gradual loading as in Unity.
		/// </summary>
		static AsyncOperation LoadAsync(string name, int index, bool additive)
		{
			var op = new AsyncOperation();
			s_nextFrameLoads.Add(() =>
			{
				op.m_progress = 0.9f;
				op.m_activate = () => { Load(name, index, additive); op.m_progress = 1f; op.m_done = true; };
				if (op.allowSceneActivation) { Action a = op.m_activate; op.m_activate = null; a(); }
			});
			return op;
		}

		static void Load(string name, int index, bool additive)
		{
			Debug.Log((additive ? "LoadLevelAdditive: " : "LoadLevel: ") + name);
			if (!additive)
				foreach (GameObject go in Scene.objects.ToArray())
					if (!go.m_destroyed && go.transform.m_parent == null && !go.m_dontDestroy) Scene.DestroyNow(go);
			loadedLevel = index;
			loadedLevelName = name;
			if (!additive) Time.s_levelLoadTime = Time.time;
			foreach (MonoBehaviour mb in Scene.behaviours.ToArray())
				if (!mb.m_destroyed && mb.gameObject.activeInHierarchy) Messages.CallWith(mb, "OnLevelWasLoaded", index);
		}

		// Loads asked for during a frame happen at its end; async loads finish on the next frame.
		internal static void RunPendingLoads()
		{
			while (s_pendingLoads.Count > 0)
			{
				Action a = s_pendingLoads[0];
				s_pendingLoads.RemoveAt(0);
				a();
			}
		}
		internal static void RunAsyncLoads()
		{
			Action[] loads = s_nextFrameLoads.ToArray();
			s_nextFrameLoads.Clear();
			foreach (Action a in loads) a();
		}

		internal static void Reset()
		{
			s_levelNames.Clear(); s_levelNames.Add("");
			s_pendingLoads.Clear(); s_nextFrameLoads.Clear();
			s_quit = false; loadedLevel = 0; loadedLevelName = ""; targetFrameRate = -1; runInBackground = false;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11, NaCl = 12, LinuxPlayer = 13,
		FlashPlayer = 15, LinuxEditor = 16, WebGLPlayer = 17, MetroPlayerX86 = 18, WP8Player = 20, BlackBerryPlayer = 22,
	}
}
