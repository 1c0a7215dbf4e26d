namespace Bralefen
{
	using Bralefen.Serialization;

	/// <summary>
	/// A theme (room) of a game that a game server hosts, as FindThemes reports it.
	/// </summary>
	public class ThemeInfo : Serializable
	{
		public ThemeInfo()
			: this(string.Empty)
		{
		}

		public ThemeInfo(string themeName)
		{
			this.themeName = themeName;
		}

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<string>(() => themeName, StringType.NARROW);
		}

		public string themeName { get; private set; }
	}
}
