/*
 * Treasure chest kinds, held in one byte; NONE is the sole member.
 */
namespace Bralefen.User.TreasureChest
{
	public enum TreasureChestKind : byte
	{
		NONE
	}
}
