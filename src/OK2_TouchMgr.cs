using UnityEngine;

/// <summary>
/// Turns the touch (mouse) position into the game's screen space: centred on the origin, 1136 by
/// 640, y up, whatever the device's resolution.
/// </summary>
public class OK2_TouchMgr
{
	private static OK2_TouchMgr m_Instance = new OK2_TouchMgr();
	public static OK2_TouchMgr Instance
	{
		get { return m_Instance; }
	}

	public Vector3 getMouseWorldPos()
	{
		OK2_GameData GameData = OK2_GameData.Instance;
		Vector3 m = Input.mousePosition;
		float w = Screen.width > 0 ? Screen.width : GameData.DEF_SCREEN_WIDTH;
		float h = Screen.height > 0 ? Screen.height : GameData.DEF_SCREEN_HEIGHT;
		return new Vector3( ( m.x / w - 0.5f ) * GameData.DEF_SCREEN_WIDTH, ( m.y / h - 0.5f ) * GameData.DEF_SCREEN_HEIGHT, 0f );
	}
}
