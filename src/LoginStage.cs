using Bralefen.User;
using lannelio;

/// <summary>
/// Holds the account of the login in progress and starts it against the login server named in
/// config.xml. Reset lets the next DoStartLogin through; the account stays for a relogin.
/// </summary>
public class LoginStage
{
	public static string m_sUserName = string.Empty;
	public static string m_sPasswd = string.Empty;

	static bool m_bLoginStarted = false;

	public static void Reset()
	{
		m_bLoginStarted = false;
	}

	public static void DoStartLogin()
	{
		if (m_bLoginStarted)
		{
			return;
		}
		m_bLoginStarted = true;

		ushort port;
		ushort.TryParse(GameConfig_IG.instance.GetLoginServerPort(), out port);
		ConnectParameters paras = new ConnectParameters(m_sUserName, m_sPasswd,
			GameConfig_IG.instance.GetLoginServerIP(), port);
		ClientNetwork.Instance.DoLogin(paras, false);
	}
}
