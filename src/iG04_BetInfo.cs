/// <summary>
/// Bets for one round, with one slot per bet id 0 to 14 from Monkey3D_Protocol.
/// As iG23_BetInfo.
/// </summary>
public class iG04_BetInfo : iG23_BetInfo
{
}
