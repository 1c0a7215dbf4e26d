namespace Bralefen
{
	/// <summary>
	/// How an EncodeRequest asks the page to be encoded; 0xff marks a request not filled in.
	/// </summary>
	public enum EncodeMode : byte
	{
	}
}
