/*
 * Holds the reply to a transfer request: an overall result plus an address and port to move to,
 * listed for the serializer in that order. Only the parameterless constructor exists, and it
 * starts from UNDEF, an empty address and port 0.
 */
using System;
using System.Linq.Expressions;

namespace Bralefen.Protocols
{
	using Bralefen.Serialization;

	public class PermitTransferContent : Serializable
	{
		public PermitTransferContent()
		{
			result = TransferResult.UNDEF;
			baseAddress = string.Empty;
			basePort = 0;
		}

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<TransferResult>(() => result);	// 整体结果
			info.AddValue<string>(() => baseAddress, StringType.NARROW);		// 跳转地址
			info.AddValue<ushort>(() => basePort);			// 跳转端口
		}

		public TransferResult result { get; private set; }
		public string baseAddress { get; private set; }
		public ushort basePort { get; private set; }
	}
}
