namespace Bralefen.Serialization
{
	/// <summary>
	/// A legacy GT structure: laid out like a C struct, with fields aligned and strings of fixed
	/// length, and no lists.
	/// </summary>
	public interface GtSerializable
	{
		void GetObjectData(SerializationInfo info);
	}
}
