namespace Bralefen.Serialization
{
	/// <summary>
	/// An object the Serializer writes and reads field by field, in the order GetObjectData
	/// registers them.
	/// </summary>
	public interface Serializable
	{
		void GetObjectData(SerializationInfo info);
	}
}
