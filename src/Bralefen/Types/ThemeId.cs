using System;
using Bralefen.Serialization;

namespace Bralefen.Types
{
	/// <summary>
	/// 主題編號, on the wire as a uint.
	/// </summary>
	public class ThemeId : Serializable
	{
		/// <summary>
		/// The default id is all bits set, the value INVALID uses.
		/// </summary>
		public ThemeId() : this(UInt32.MaxValue) { }
		public ThemeId(uint id)
		{
			this.id = id;
		}

		/// <summary>
		/// A new instance each time, since deserializing fills an id in place.
		/// </summary>
		public static ThemeId INVALID
		{
			get { return new ThemeId(); }
		}

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => id);
		}

		public uint id { get; private set; }
	}
}
