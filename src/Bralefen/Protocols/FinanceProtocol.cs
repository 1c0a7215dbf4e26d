/*
 * Holds one integer constant, PAGE_ITEM_MAX, set to 7.
 */
using Bralefen.Serialization;

namespace Bralefen.Protocols
{
	public class FinanceProtocol
	{
		public const int PAGE_ITEM_MAX = 7;
	}
}
