/*
 * Defines plain scratch-card data holders with public getters and setters; none of them implements
 * Serializable or Jsonlizable. The holders nest: the next-card and permission holders point to a
 * ScratchCardInfo, and the claim-all holder carries a list of ScratchCardCategory, each of which
 * is a prize with a count.
 */
using System.Collections.Generic;
using Bralefen.User.Finance;

namespace Bralefen.Protocols
{
	public class ScratchCardInfo
	{
		public ScratchCardInfo()
		{
			// firstVisit is text rather than a flag and starts as "NO"; hintMessage is left null.
			firstVisit = "NO";
			totalCards = 0;
		}

		public string firstVisit { get; set; }
		public uint totalCards { get; set; }
		public string hintMessage { get; set; }
	}

	public class ScratchCardPrize : PrizeInfo
	{
		public ScratchCardPrize()
		{
			isRare = false;
		}

		public bool isRare { get; set; }
	}

	public class ScratchCardNextCard
	{
		public ScratchCardNextCard()
		{
		}

		/// <summary>
		/// The constructor sets nothing, so info, prize and email stay null until they are
		/// assigned.
		/// </summary>
		public ScratchCardInfo info { get; set; }
		public ScratchCardPrize prize { get; set; }
		public string email { get; set; }
	}

	public class ScratchCardClaimNextPermission
	{
		public ScratchCardClaimNextPermission()
		{
			result = ScratchCardPermissionType.CLAIM_OK;
		}

		public ScratchCardPermissionType result { get; set; }
		public ScratchCardInfo info { get; set; }
	}

	public class ScratchCardCategory : ScratchCardPrize
	{
		public ScratchCardCategory()
		{
			total = 0;
		}

		public int total { get; set; }
	}

	public class ScratchCardClaimAllPermission
	{
		public ScratchCardClaimAllPermission()
		{
			result = ScratchCardPermissionType.CLAIM_OK;
		}

		public ScratchCardPermissionType result { get; set; }
		public ScratchCardInfo rest { get; set; }
		/// <summary>
		/// Left null by the constructor, so a list must be assigned before anything is added.
		/// </summary>
		public List<ScratchCardCategory> prizeList { get; set; }
	}

	public class ScratchCardWebPrizeAgreement
	{
		public ScratchCardWebPrizeAgreement()
		{
			exchangeIcoin = false;
		}

		public bool exchangeIcoin { get; set; }
		public string email { get; set; }
	}
}
