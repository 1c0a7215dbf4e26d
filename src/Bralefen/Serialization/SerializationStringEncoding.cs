namespace Bralefen.Serialization
{
	/// <summary>
	/// The encoding of NARROW strings; NONE until the game sets one.
	/// </summary>
	public enum SerializationStringEncoding
	{
		NONE,
		BIG5,
		GB2312
	}
}
