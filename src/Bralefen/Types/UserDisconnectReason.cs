namespace Bralefen.Types
{
	/// <summary>
	/// Why the user connection closed.
	/// </summary>
	public enum UserDisconnectReason : byte
	{
		NONE,
		/// <summary>The master server kicked the user off (e.g. a login elsewhere).</summary>
		MASTER_KICKED
	}
}
