namespace Bralefen
{
	/// <summary>
	/// The kind part of a ServerId; its name is what ServerId.FormatedString prints.
	/// </summary>
	public enum ServerType : byte
	{
		UNKNOWN,
		GAME
	}
}
