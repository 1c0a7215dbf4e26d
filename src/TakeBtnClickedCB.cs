/// <summary>
/// Called by IG_SlotBar when its Take button is clicked.
/// </summary>
public delegate void TakeBtnClickedCB();
