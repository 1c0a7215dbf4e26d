/*
 * Reports an action outcome for one user: a reserved word, the user's nickname and account id, and
 * a one-byte result. The three-argument constructor fills reserved with 0. GetObjectData lists the
 * members with the nickname as a WIDE string, whereas TargetUser registers its nickname as NARROW.
 */
using System;

namespace Bralefen.Protocols
{
	using Bralefen.Serialization;
	using Bralefen.Types;

	public sealed class UserActionNotify : Serializable
	{
		public UserActionNotify()
			: this(0, string.Empty, AccountId.INVALID, 0)
		{
		}

		public UserActionNotify(string nickname, AccountId accountId, byte result)
			: this(0, nickname, accountId, result)
		{
		}

		public UserActionNotify(uint reserved, string nickname, AccountId accountId, byte result)
		{
			this.reserved = reserved;
			this.nickname = nickname;
			this.accountId = accountId;
			this.result = result;
		}

		public uint reserved { get; private set; }
		public string nickname { get; private set; }
		public AccountId accountId { get; private set; }
		public byte result { get; private set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<uint>(() => reserved);
			info.AddValue<string>(() => nickname, StringType.WIDE);
			info.AddValue<AccountId>(() => accountId);
			info.AddValue<byte>(() => result);
		}
	}
}
