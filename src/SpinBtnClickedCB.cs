/// <summary>
/// Called by IG_SlotBar when a spin is made; the argument is the total bet (bet per line times lines).
/// </summary>
public delegate void SpinBtnClickedCB(int iTotalBet);
