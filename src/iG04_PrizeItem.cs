/// <summary>
/// One winning light, holding its position, its person, its colour and its payout odds.
/// As iG23_PrizeItem.
/// </summary>
public class iG04_PrizeItem : iG23_PrizeItem
{
}
