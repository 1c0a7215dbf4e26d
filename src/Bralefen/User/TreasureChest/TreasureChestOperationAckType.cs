namespace Bralefen.User.TreasureChest
{
	/// <summary>
	/// The result of an operation on a treasure chest.
	/// </summary>
	public enum TreasureChestOperationAckType : byte
	{
		SUCCESS
	}
}
