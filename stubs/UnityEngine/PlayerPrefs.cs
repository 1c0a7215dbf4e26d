// Plain stand-in for the Unity engine (PlayerPrefs kept in a file under Application.persistentDataPath), written for this project.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;
		static readonly object s_lock = new object();

		static string FilePath { get { return Path.Combine(UnityStandIn.Host.PersistentDataPath, "PlayerPrefs.txt"); } }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key) is int v ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key) is float v ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Get(key) is string v ? v : defaultValue; }
		public static bool HasKey(string key) { lock (s_lock) return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (s_lock) { if (Values.Remove(key)) Write(); } }
		public static void DeleteAll() { lock (s_lock) { Values.Clear(); Write(); } }
		public static void Save() { lock (s_lock) Write(); }

		static object Get(string key) { lock (s_lock) return Values.TryGetValue(key, out object v) ? v : null; }
		static void Set(string key, object value) { lock (s_lock) { Values[key] = value; Write(); } }

		internal static void Unload() { lock (s_lock) s_values = null; }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return s_values;
				foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string key = Unescape(p[1]), val = Unescape(p[2]);
					if (p[0] == "i") s_values[key] = int.Parse(val, CultureInfo.InvariantCulture);
					else if (p[0] == "f") s_values[key] = float.Parse(val, CultureInfo.InvariantCulture);
					else s_values[key] = val;
				}
				return s_values;
			}
		}

		static void Write()
		{
			var sb = new StringBuilder();
			foreach (var kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string val = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
