using System.IO;

namespace Bralefen.Serialization
{
	/// <summary>
	/// An object that writes and reads its own bytes.
	/// </summary>
	public interface CustomizeSerializable
	{
		void Serialize(Stream stream);
		void Deserialize(Stream stream);
	}
}
