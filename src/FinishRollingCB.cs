/// <summary>
/// Called by IG_NumberAnimation when the rolling number reaches its target.
/// </summary>
public delegate void FinishRollingCB();
