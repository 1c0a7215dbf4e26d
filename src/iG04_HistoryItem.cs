/// <summary>
/// One past round, holding the main-game prize, the winning symbol, the light position, every lit
/// light and the baccarat result.
/// As iG23_HistoryItem.
/// </summary>
public class iG04_HistoryItem : iG23_HistoryItem
{
}
