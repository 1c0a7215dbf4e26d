/// <summary>
/// Called by a cheat menu item with the key it was added with.
/// </summary>
public delegate void CheatItemBtnClickedCB(string sCBKey);
