namespace Bralefen.User.Finance
{
	/// <summary>
	/// A prize; the scratch-card prizes add what they need.
	/// </summary>
	public class PrizeInfo
	{
	}
}
