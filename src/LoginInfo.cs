/// <summary>
/// Lobby values kept across scene loads: where the machine menu was scrolled to and the step the
/// progress points last showed.
/// </summary>
public class LoginInfo
{
	public static float s_fRecordMachineMenuPanelX = 0f;
	public static float s_fRecordMachineMenuObjX = 0f;
	public static int s_mNowStep = 0;
}
