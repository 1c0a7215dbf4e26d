/// <summary>
/// Called by IG_SlotBar when its Start button is clicked.
/// </summary>
public delegate void StartBtnClickedCB();
