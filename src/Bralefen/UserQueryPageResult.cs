namespace Bralefen
{
	/// <summary>
	/// The result of an EncodeRequest; 0xff marks a reply not read yet.
	/// </summary>
	public enum UserQueryPageResult : byte
	{
	}
}
