/*
 * Defines two small records that describe themselves to the serializer: a target user made of a
 * nickname and an account id, and a server id made of a server type and a number. Each one lists
 * its members through GetObjectData in a fixed order. Private setters mean that only the
 * constructors, or reflection such as ReflectionHelper.SetField, can assign them. ServerId also
 * builds a text form and compares two instances by content through its operators.
 */
using System;
using System.Linq.Expressions;


namespace Bralefen
{
	using Bralefen.Types;
	using Bralefen.Serialization;

	/// <summary>
	/// 目标用户
	/// </summary>
	public class TargetUser : Serializable
	{
		public TargetUser()
			: this(string.Empty, AccountId.INVALID)
		{
		}

		public TargetUser(string nickname, AccountId accountId)
		{
			this.nickname = nickname;
			this.accountId = accountId;
		}

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<string>(() => nickname, StringType.NARROW);
			info.AddValue<AccountId>(() => accountId);
		}

		public string nickname { get; private set; }
		public AccountId accountId { get; private set; }
	}

	/// <summary>
	/// 服务器编号
	/// </summary>
	public class ServerId : Serializable
	{
		public ServerId()
			: this(ServerType.UNKNOWN, 0)
		{
		}


		public ServerId(ServerType type, uint value)
		{
			this.type = type;
			this.value = value;
		}

		public string FormatedString()
		{
			// The type is written by its enum name, so a default ServerId formats as "UNKNOWN,0".
			return string.Format("{0},{1}", type.ToString("G"), value);
		}

		public override bool Equals(object obj)
		{ 
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<ServerType>(() => type);
			info.AddValue<uint>(() => value);
		}

		public ServerType type { get; private set; }
		public uint value { get; private set; }

		public static bool operator ==(ServerId lhs, ServerId rhs)
		{
			// ReferenceEquals is used here because writing lhs == null would call back into this
			// same operator. Two nulls are equal and one null is unequal; otherwise, for example,
			// (T,5) and (T,5) match.
			if (object.ReferenceEquals(null, lhs) && object.ReferenceEquals(null, rhs))
			{
				return true;
			}

			if (object.ReferenceEquals(null, lhs) || object.ReferenceEquals(null, rhs))
			{
				return false;
			}

			return (lhs.type == rhs.type && lhs.value == rhs.value);
		}

		public static bool operator !=(ServerId lhs, ServerId rhs)
		{
			return !(lhs == rhs);
		}
	}
}
