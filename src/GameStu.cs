/// <summary>
/// The stages of BRILALIN_MainGame.stu that BRILALIN_Join_Recv checks: 1 wait (idle between
/// rounds), 2 betting, 3 play (the lights run and the client waits for the resulting), 4 result.
/// </summary>
public enum GameStu
{
	IDLE			= 1,
	BETTING			= 2,
	WAIT_RESULTING	= 3,
	RESULT			= 4,
}
