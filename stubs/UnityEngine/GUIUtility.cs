// Plain stand-in for the Unity engine (immediate-mode GUI helpers: nothing is drawn, so the GUI matrix is only kept), written for this project.
namespace UnityEngine
{
	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}
}
