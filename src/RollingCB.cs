/// <summary>
/// Called by IG_NumberAnimation on every frame the rolling number changes.
/// </summary>
public delegate void RollingCB();
