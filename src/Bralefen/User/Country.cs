namespace Bralefen.User
{
	/// <summary>
	/// The user's country; the values are those of Bralefen.Types.CountryId.
	/// </summary>
	public enum Country : byte
	{
		TAIWAN = (byte)Bralefen.Types.CountryId.Taiwan
	}
}
