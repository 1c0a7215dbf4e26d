/// <summary>
/// Called by IG_TopBar when its Info button is clicked.
/// </summary>
public delegate void InfoBtnClickedCB();
