/// <summary>
/// Called by IG_SlotBarSpinNumBtn with the auto-spin count the button stands for.
/// </summary>
public delegate void SpinNumberBtnClickedCB(int iSpinNumber);
