// Plain stand-in for the Unity engine (Input: reports only what UnityStandIn.Host presses), written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Reports only keys and mouse buttons the host presses: a Tap reads as down and held in its
	/// frame and as up in the next. GetAxis gives 0 for every name, even ones Unity rejects with an
	/// exception, and there are never touches.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_releaseNext = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(ToKey(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(ToKey(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(ToKey(name)); }
		public static bool anyKey { get { return s_held.Count > 0; } }
		public static bool anyKeyDown { get { return s_down.Count > 0; } }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index), "no touches"); }
		public static float GetAxis(string axisName) { return 0f; }

		static KeyCode ToKey(string name)
		{
			string n = (name ?? "").Trim().ToLowerInvariant();
			if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
			switch (n)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.Return;
			}
			if (Enum.TryParse(n.Replace(" ", ""), true, out KeyCode k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		// host side (UnityStandIn.Host)
		internal static void Press(KeyCode k) { if (s_held.Add(k)) s_down.Add(k); s_releaseNext.Remove(k); }
		internal static void Release(KeyCode k) { if (s_held.Remove(k)) s_up.Add(k); s_releaseNext.Remove(k); }
		internal static void Tap(KeyCode k) { Press(k); s_releaseNext.Add(k); }
		internal static void EndFrame()
		{
			s_down.Clear();
			s_up.Clear();
			foreach (KeyCode k in new List<KeyCode>(s_releaseNext)) Release(k);
			s_releaseNext.Clear();
		}
		internal static void Reset() { s_held.Clear(); s_down.Clear(); s_up.Clear(); s_releaseNext.Clear(); mousePosition = Vector3.zero; }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	/// <summary>
	/// Holds only part of Unity's key codes, at Unity's numbers, so a name missing here, such as
	/// caps lock, makes ToKey throw where Unity accepts it.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
	}
}
