/// <summary>
/// Called by IG_TopBar when its Home button is clicked, before it returns to game selection.
/// </summary>
public delegate void HomeBtnClickedCB();
