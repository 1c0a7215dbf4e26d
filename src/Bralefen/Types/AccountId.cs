using System;
using Bralefen.Serialization;

namespace Bralefen.Types
{
	/// <summary>
	/// 帳號編號, on the wire as a uint.
	/// </summary>
	public class AccountId : Serializable
	{
		/// <summary>
		/// The default id is all bits set, the value INVALID uses.
		/// </summary>
		public AccountId() : this(UInt32.MaxValue) { }
		public AccountId(uint id)
		{
			this.id = id;
		}

		/// <summary>
		/// A new instance each time, since deserializing fills an id in place.
		/// </summary>
		public static AccountId INVALID
		{
			get { return new AccountId(); }
		}

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => id);
		}

		public uint id { get; private set; }
	}
}
