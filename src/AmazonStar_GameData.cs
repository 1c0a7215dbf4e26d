/*
 * Holds the latest server data for the game in static fields that AmazonStar_Join_Recv replaces on
 * each successful reply. Creating an instance resets every field except the lobby flag to a new
 * object.
 */
using UnityEngine;

public class AmazonStar_GameData
{
    public static iG16_ThemeSetting m_ThemeSetting = null;
    public static iG16_GameSetting m_gameSetting;
    public static iG16_RecoverData m_recoverData;
    public static iG16_MainGameSpin m_MainGameSpin;
    public static iG16_FreeGame m_FreeGame;
    public static iG16_SunTemple m_SunTemple;
    public static bool m_bJoinLobbyComplete = false;
	public AmazonStar_GameData()
	{
        m_ThemeSetting = new iG16_ThemeSetting();
		m_gameSetting = new iG16_GameSetting();
        m_recoverData = new iG16_RecoverData();
        m_MainGameSpin = new iG16_MainGameSpin();
        m_FreeGame = new iG16_FreeGame();
        m_SunTemple = new iG16_SunTemple();
	}
}
