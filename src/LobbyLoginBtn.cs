/*
 * Login button handler: after a successful version check, it reads the name label and password
 * input, optionally prefixes the name for special logins and passes both to Login. Login trims the
 * credentials, stores them on LoginStage and starts the login. It also pushes a screen-lock
 * prevention, which OnLoginFinished pops when the login-finished callback fires.
 */
using UnityEngine;

public class LobbyLoginBtn : MonoBehaviour {

    public GameObject m_UserIDLabel;    //帳號
    public GameObject m_PasswdIDInput;  //密碼

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

    void OnClick()
    {
        if (CheckVersion.m_bCheckVersionSuccess)
        {
            Debug.Log("Clicked Login Button.");
            UILabel userName = m_UserIDLabel.GetComponent<UILabel>();
            UIInput userPassword = m_PasswdIDInput.GetComponent<UIInput>();

            string sLoginName = userName.text;
            // 登入時，判斷是否為特殊的使用者登入
            if (lannelio.GameConfig_IG.instance.GetSpecialLoginFlag() == 1 && sLoginName.Length > 0)
            {
                if (sLoginName.Substring(0, 1) == "0")
                    sLoginName = "sc_6" + sLoginName;
                else
                    sLoginName = "sc_8" + sLoginName;
            }
            Login(sLoginName, userPassword.text);
        }
    }

    public void Login(string sUserName, string sPasswd) 
    {
        iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();

        ClientNetwork.Instance.m_handleLoginFinishedCB += OnLoginFinished;

        // Names over 20 characters keep only their first 20, and passwords over 15 keep only their
        // first 15.
        if (sUserName.Length > 20)
        {
            sUserName = sUserName.Substring(0, 20);
        }

        if (sPasswd.Length > 15)
        {
            sPasswd = sPasswd.Substring(0, 15);
        }

        LoginStage.m_sUserName = sUserName;
        LoginStage.m_sPasswd = sPasswd;
        
        LoginStage.DoStartLogin();
        LobbyLoading.SetEnable(true);
        GameEngine.Instance().SetDebugMode(true);
    }

    void OnLoginFinished(bool bLoginSuccess)
    {
        iG_ScreenSleepCtrl.Instance.PopScreenLockPrevent();
    }
}
