namespace Bralefen
{
	/// <summary>
	/// The result of an LcEncodeRequest; 0xff marks a reply not read yet.
	/// </summary>
	public enum UserQueryLcEncodeResult : byte
	{
	}
}
