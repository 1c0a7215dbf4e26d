/// <summary>
/// Called by IG_SlotBar after its bet-up button changed the bet.
/// </summary>
public delegate void PositiveBtnClickedCB();
