using Bralefen.Serialization;

namespace Bralefen.Types
{
	/// <summary>
	/// The client's release: country, phase and version number. A game client joins with it and
	/// the server checks it.
	/// </summary>
	public class ReleaseVersion : Serializable
	{
		public enum PhaseType : byte
		{
			Beta,
			RELEASE,
			FORMAL,
			FINAL
		}

		public ReleaseVersion()
			: this(CountryId.Undefined, PhaseType.Beta, 0)
		{
		}

		public ReleaseVersion(CountryId country, PhaseType phase, uint version)
		{
			this.country = country;
			this.phase = phase;
			this.version = version;
		}

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<CountryId>(() => country);
			info.AddValue<PhaseType>(() => phase);
			info.AddValue<uint>(() => version);
		}

		public CountryId country { get; private set; }
		public PhaseType phase { get; private set; }
		public uint version { get; private set; }
	}
}
