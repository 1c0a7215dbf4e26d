/// <summary>
/// Called by IG_SlotBar when auto-spin turns on (true) or off (false).
/// </summary>
public delegate void ChangeAutoSpinStateCB(bool bInAutoSpin);
