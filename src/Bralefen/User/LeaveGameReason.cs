namespace Bralefen.User
{
	/// <summary>
	/// Why the game connection ended; NONE for a leave the player asked for.
	/// </summary>
	public enum LeaveGameReason : byte
	{
		NONE,
		LEAVE_GAME_GAME_SERVER_SHUTDOWN,
		MASTER_KICK
	}
}
