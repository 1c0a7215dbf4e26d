// Plain stand-in for the Unity engine (Screen, SystemInfo, ScriptableObject, AssetBundle, Android bridge), written for this project.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		internal static void Reset() { width = 1280; height = 720; sleepTimeout = SleepTimeout.SystemSetting; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static string deviceModel { get { return "PC"; } }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	// Bundles carry no assets here: mainAsset is null.
	public sealed class AssetBundle : Object
	{
		public Object mainAsset { get { return null; } }
		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
		// A bundle file on disk, or null when there is none.
		public static AssetBundle CreateFromFile(string path) { return System.IO.File.Exists(path) ? new AssetBundle { name = System.IO.Path.GetFileNameWithoutExtension(path) } : null; }
	}

	// No Java here: calls do nothing and return default values.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}
	public sealed class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

