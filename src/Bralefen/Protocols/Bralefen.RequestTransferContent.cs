/*
 * Carries a transfer request made of a base id and a game name, which the serializer receives in
 * that order, with the name as a NARROW string.
 */
using System;
using System.Linq.Expressions;

namespace Bralefen.Protocols
{
	using Bralefen.Serialization;

	public class RequestTransferContent : Serializable
	{
		public RequestTransferContent()
			: this(0xffffffff, string.Empty)
		{
		}

		public RequestTransferContent(uint baseId, string gameName)
		{
			this.baseId = baseId;
			this.gameName = gameName;
		}

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<uint>(() => baseId);
			info.AddValue<string>(() => gameName, StringType. NARROW);
		}

		public uint baseId { get; private set; }
		public string gameName { get; private set; }
	}
}
