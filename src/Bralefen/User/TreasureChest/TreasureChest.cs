/*
 * Defines the data objects for treasure chests: prizes, chests and chest keys, plus response and
 * update objects. The three Serializable classes write their properties into a SerializationInfo
 * through GetObjectData, in a fixed order, with strings written as wide strings. That call order
 * is the layout of the written data, so adding or moving an AddValue call changes it.
 * TreasureChestResponse and TreasureChestUpdate do not implement Serializable here and only carry
 * values.
 */
using System;
using Bralefen.Serialization;

namespace Bralefen.User.TreasureChest
{
	/// <summary>
	/// 獎品。
	/// </summary>
	public class TreasureChestPrize : Serializable
	{
		public TreasureChestPrize()
		{
			this.chestIndex = 0;
			this.itemName = string.Empty;
			this.amount = 0;
		}

		public uint chestIndex
		{
			get;
			set;
		}

		public string itemName
		{
			get;
			set;
		}

		public uint amount
		{
			get;
			set;
		}

		/// <summary>
		/// Writes chestIndex, then itemName as a wide string, then amount.
		/// </summary>
		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => this.chestIndex);
			info.AddValue(() => this.itemName, StringType.WIDE);
			info.AddValue(() => this.amount);
		}
	}

	/// <summary>
	/// 寶箱。
	/// </summary>
	public class TreasureChest : Serializable
	{
		public TreasureChest()
		{
			this.index = 0;
			this.kind = TreasureChestKind.NONE;
			this.sellCost = 0;
			this.tradeTimes = 0;
			this.isUsed = false;
			this.isLightening = false;
			this.isOnTrading = false;
			this.source = string.Empty;
			this.endTime = DateTime.MinValue;
			this.gridDeadline = DateTime.MinValue;
			this.isExpired = false;
		}

		/// <summary>
		/// 取得/設定 欄位索引。
		/// </summary>
		public uint index
		{
			get;
			set;
		}

		public TreasureChestKind kind
		{
			get;
			set;
		}

		public uint sellCost
		{
			get;
			set;
		}

		public byte tradeTimes
		{
			get;
			set;
		}

		public bool isUsed
		{
			get;
			set;
		}

		public bool isLightening
		{
			get;
			set;
		}

		public bool isOnTrading
		{
			get;
			set;
		}

		public string source
		{
			get;
			set;
		}

		public DateTime endTime
		{
			get;
			set;
		}

		public DateTime gridDeadline
		{
			get;
			set;
		}

		public bool isExpired
		{
			get;
			set;
		}

		/// <summary>
		/// Writes all eleven properties in declaration order. source is the only string and is
		/// written wide, while kind and both DateTime values are handed to AddValue as they are.
		/// </summary>
		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => this.index);
			info.AddValue(() => this.kind);
			info.AddValue(() => this.sellCost);
			info.AddValue(() => this.tradeTimes);
			info.AddValue(() => this.isUsed);
			info.AddValue(() => this.isLightening);
			info.AddValue(() => this.isOnTrading);
			info.AddValue(() => this.source, StringType.WIDE);
			info.AddValue(() => this.endTime);
			info.AddValue(() => this.gridDeadline);
			info.AddValue(() => this.isExpired);
		}
	}

	public class ChestKey : Serializable
	{
		public ChestKey()
		{
			this.kind = ChestKeyKind.NONE;
			this.amount = 0;
		}

		public ChestKeyKind kind
		{
			get;
			set;
		}

		public uint amount
		{
			get;
			set;
		}

		/// <summary>
		/// Writes kind first, then amount.
		/// </summary>
		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => this.kind);
			info.AddValue(() => this.amount);
		}
	}

	/// <summary>
	/// 寶箱操作的回應。
	/// </summary>
	public class TreasureChestResponse
	{
		public TreasureChestResponse()
		{
			// With no arguments, result defaults to SUCCESS rather than a failure value.
			this.result = TreasureChestOperationAckType.SUCCESS;
			this.light = false;
			// prize stays null unless the three-argument constructor supplies one, so readers must
			// check it before use.
			this.prize = null;
		}

		public TreasureChestResponse(TreasureChestOperationAckType result)
		{
			this.result = result;
			this.light = false;
			this.prize = null;
		}

		public TreasureChestResponse(TreasureChestOperationAckType result, TreasureChestPrize prize, bool light)
		{
			this.result = result;
			this.prize = prize;
			this.light = light;
		}

		public TreasureChestOperationAckType result
		{
			get;
			set;
		}

		public TreasureChestPrize prize
		{
			get;
			set;
		}

		/// <summary>
		/// 取得/設定 寶箱是否發光。
		/// </summary>
		public bool light
		{
			get;
			set;
		}
	}

	/// <summary>
	/// 寶箱「新增或替換」後需要告知的資訊。
	/// </summary>
	public class TreasureChestUpdate
	{
		public TreasureChestUpdate()
		{
			this.index = 0;
			// Unlike the other kind defaults, this one is uint.MaxValue, not zero, and the
			// property is a uint rather than a kind enum.
			this.kind = uint.MaxValue;
		}

		public TreasureChestUpdate(uint index, uint kind)
		{
			this.index = index;
			this.kind = kind;
		}

		/// <summary>
		/// 取得/設定 欄位索引。
		/// </summary>
		public uint index
		{
			get;
			set;
		}

		/// <summary>
		/// 取得/設定 替換後的類別。
		/// </summary>
		public uint kind
		{
			get;
			set;
		}
	}
}
