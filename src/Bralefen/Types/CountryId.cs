namespace Bralefen.Types
{
	/// <summary>
	/// The country (market) a release is built for.
	/// </summary>
	public enum CountryId : byte
	{
		Undefined,
		DEFAULT,
		Taiwan,
		CHINA,
		CHINA_ITALIAN,
		KOREA,
		INTERNATIONAL
	}
}
