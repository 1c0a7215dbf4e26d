namespace Bralefen.Serialization
{
	/// <summary>
	/// How a string goes on the wire.
	/// </summary>
	public enum StringType
	{
		NONE,
		/// <summary>One or two bytes a character in the default encoding (Serializer.stringEncoding).</summary>
		NARROW,
		/// <summary>UTF-16, two bytes a character.</summary>
		WIDE,
		WIDE_UTF8,
		/// <summary>The low byte of each character.</summary>
		CHAR_ARRAY
	}
}
