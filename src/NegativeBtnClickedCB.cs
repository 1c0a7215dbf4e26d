/// <summary>
/// Called by IG_SlotBar after its bet-down button changed the bet.
/// </summary>
public delegate void NegativeBtnClickedCB();
