namespace Bralefen.Serialization
{
	/// <summary>
	/// An object Jsonlization turns into JSON and back, member by member as GetObjectData names them.
	/// </summary>
	public interface Jsonlizable
	{
		void GetObjectData(JsonlizationInfo info);
	}
}
