namespace CGZ
{
	/// <summary>
	/// What a state's wait step reports to GameStateManager each frame.
	/// </summary>
	public enum GameStateWaitStatus
	{
		GSWS_READY,
		GSWS_WAIT
	}
}
