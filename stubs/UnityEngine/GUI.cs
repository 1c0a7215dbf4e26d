// Plain stand-in for the Unity engine (immediate-mode GUI: nothing is drawn, nothing is clicked), written for this project.
namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
		public static bool Button(Rect position, string text) { return false; }
		public static string TextArea(Rect position, string text, GUIStyle style) { return text; }
	}

	public static class GUILayout
	{
		public static void Label(string text) { }
		public static void Space(float pixels) { }
	}

	public sealed class GUIStyle
	{
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { if (other != null) { wordWrap = other.wordWrap; alignment = other.alignment; } }
		public bool wordWrap { get; set; }
		public TextAnchor alignment { get; set; }
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle textArea { get; set; } = new GUIStyle();
	}

	public sealed class Event
	{
		/// <summary>
		/// Never null here; in Unity, Event.current is null outside OnGUI calls.
		/// </summary>
		public static Event current { get; } = new Event();
		public Vector2 mousePosition { get { return Input.mousePosition; } }
	}
}
