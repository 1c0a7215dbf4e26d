/// <summary>
/// Listener of the jackpot board: S4R_JpBoardMgr calls each one every frame with the four values it
/// shows, already scaled by the bet tier.
/// </summary>
public delegate void JpBoardCB(int Grand, int Major, int Minor, int Mini);
