namespace Bralefen
{
	/// <summary>
	/// The web page an EncodeRequest asks for.
	/// </summary>
	public enum WebPageKind : byte
	{
	}
}
