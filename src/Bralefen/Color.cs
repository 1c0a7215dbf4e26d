namespace Bralefen
{
	using Bralefen.Serialization;

	/// <summary>
	/// The colour of a Proclaim's text, on the wire as one byte each of red, green and blue.
	/// </summary>
	public class Color : Serializable
	{
		/// <summary>
		/// A new instance each time, since deserializing fills a Color in place.
		/// </summary>
		public static Color WHITE
		{
			get { return new Color(0xff, 0xff, 0xff); }
		}

		public Color()
			: this(0, 0, 0)
		{
		}

		public Color(byte red, byte green, byte blue)
		{
			this.red = red;
			this.green = green;
			this.blue = blue;
		}

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<byte>(() => red);
			info.AddValue<byte>(() => green);
			info.AddValue<byte>(() => blue);
		}

		public byte red { get; private set; }
		public byte green { get; private set; }
		public byte blue { get; private set; }
	}
}
