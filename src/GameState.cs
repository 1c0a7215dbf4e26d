namespace CGZ
{
	/// <summary>
	/// The app's top-level states, created by GameApp.CreateGameState.
	/// </summary>
	public enum GameState
	{
		GS_LOGIN,
		GS_PLAY,
		GS_EXIT
	}
}
