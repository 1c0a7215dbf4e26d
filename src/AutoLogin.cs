/*
 * Waits until the version check and the saved-login read both report finished. It then either logs
 * in once with the stored user name and password or restores the login screen for manual entry.
 * m_bFinished makes the decision once per component, and the static m_bAutoLogin makes the
 * automatic attempt happen once across instances.
 */
using UnityEngine;

public class AutoLogin : MonoBehaviour
{
	public GameObject m_loginBtn;
	public static bool m_bAutoLogin = true;

	private CheckVersion m_checkVersionScript;
	private LobbyHandleUserInfoConfig m_lobbyHandleUserInfoConfigScript;
	private LobbyLoginBtn m_lobbyLoginBtnScript;
	public GameObject m_preLoginBg;

	private Vector3 m_orgPosition;

	private bool m_bFinished;

	// Use this for initialization
	void Start ()
	{
		// Unity skips Update while the component is disabled, so polling starts only when the
		// component is enabled again.
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_bFinished)
			return;
		if(m_checkVersionScript.IsCheckVersionFinished() && m_lobbyHandleUserInfoConfigScript.IsReadFinished()){
            if (CheckVersion.m_bCheckVersionSuccess)
            {
                string szUserName = LobbyHandleUserInfoConfig.GetUserName();
                string szPasswd = LobbyHandleUserInfoConfig.GetPasswd();
                if (szUserName.Length == 0 || szPasswd.Length == 0)
                {
                    _OnResetLoginScenePosition();
                }
                else
                {
					if(AutoLogin.m_bAutoLogin){
						// Cleared before logging in, so any later pass through this code falls
						// back to the manual login screen.
						m_bAutoLogin = false;
						m_lobbyLoginBtnScript.Login( szUserName, szPasswd);
					}
					else{
						_OnResetLoginScenePosition();
					}
                }
            }
            else
            {
                _OnResetLoginScenePosition();
            }

			m_bFinished = true;
		}
	}

	void FixedUpdate ()
	{
	}

	private void OnResetLoginScenePosition(bool bLoginSuccess)
	{
		if(!bLoginSuccess)
		{
			_OnResetLoginScenePosition();
		}
	}

	private void _OnResetLoginScenePosition()
	{
		gameObject.transform.localPosition = m_orgPosition;
		// Moves the pre-login background far to the right, out of view.
		m_preLoginBg.transform.localPosition = new Vector3( 10000f, 0f, 0f);
	}
}
