namespace DraraLio
{
	/// <summary>
	/// The play state a join reply restores (Cmd_JoinedLobbyComplete.m_playState) and the local
	/// server keeps, and the success code of the bonus replies.
	/// </summary>
	public enum eGAME_DEFINE
	{
		GAME_RESULT_SUCCESS = 0,
		GAME_PLAY_MAIN = 0,
		GAME_PLAY_FREE = 1,
		GAME_PLAY_BONUS1 = 2,
		GAME_PLAY_BONUS2 = 3,
		GAME_PLAY_BONUS3 = 4,
	}
}
