/*
 * Groups the fields of the join-lobby reply and registers them in the same order in which
 * Aladdin_Join_Recv reads them one by one. The constructor creates the theme, game and recover
 * objects, but m_reelInfo stays null until it is set.
 */
using System.Runtime.Serialization;
using System;
	
[Serializable]
public class iG12_JoinLobbyComplete : Bralefen.Serialization.Serializable {
	public int m_result;
	public iG12_ThemeSetting m_ThemeSetting;
	public iG12_GameSetting m_gameSetting;
	public iG12_RecoverData m_recoverData;
    public int m_curJPBoardValue;
    public iG12_ReelInfo m_reelInfo;
	public iG12_JoinLobbyComplete()
    {
		m_ThemeSetting = new iG12_ThemeSetting();
		m_gameSetting = new iG12_GameSetting();
		m_recoverData = new iG12_RecoverData();
    }
	public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
	{
		info.AddValue(() => m_result);
		info.AddValue(() => m_ThemeSetting);
		info.AddValue(() => m_gameSetting);
		info.AddValue(() => m_recoverData);
        info.AddValue(() => m_curJPBoardValue);
        info.AddValue(() => m_reelInfo);
	}
}
