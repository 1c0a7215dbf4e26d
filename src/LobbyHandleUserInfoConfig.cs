using UnityEngine;

/// <summary>
/// Keeps the last user id and password that logged in, in PlayerPrefs. The Login scene reads them
/// on start so AutoLogin can use them.
/// </summary>
public class LobbyHandleUserInfoConfig : MonoBehaviour
{
	const string KEY_USER_NAME = "UserName";
	const string KEY_PASSWD = "Passwd";

	static string m_sUserName = string.Empty;
	static string m_sPasswd = string.Empty;

	bool m_bReadFinished = false;

	void Start()
	{
		m_sUserName = PlayerPrefs.GetString(KEY_USER_NAME, string.Empty);
		m_sPasswd = PlayerPrefs.GetString(KEY_PASSWD, string.Empty);
		m_bReadFinished = true;
	}

	public bool IsReadFinished()
	{
		return m_bReadFinished;
	}

	/// <summary>
	/// Saves the name and password the current login used.
	/// </summary>
	public static void SaveUserID()
	{
		m_sUserName = LoginStage.m_sUserName;
		m_sPasswd = LoginStage.m_sPasswd;
		PlayerPrefs.SetString(KEY_USER_NAME, m_sUserName);
		PlayerPrefs.SetString(KEY_PASSWD, m_sPasswd);
		PlayerPrefs.Save();
	}

	public static string GetUserName()
	{
		return m_sUserName;
	}

	public static string GetPasswd()
	{
		return m_sPasswd;
	}
}
