/*
 * Sets up the lobby scene. On start it checks the shared network client, and if the connection is
 * usable or a reconnect check is running, it shows the lobby panels, starts the lobby music, fills
 * in the top bar and agreement text, and sends a device log once per app run. Until that check
 * passes, both panels sit far off screen. Update then keeps the top-bar money in step with the
 * client and hands over the game list once it arrives. Static members keep the lobby page number
 * and the device-log flag across scene reloads.
 */
using UnityEngine;
using System;
using System.Collections;
using Bralefen.User;

public class LobbyController : MonoBehaviour
{
	public GameObject m_lobby_panel2;
	public GameObject m_agreement_page;
	public GameObject m_topBarLogo;
	public GameObject m_agreementMsg;
    
    /// <summary>
    /// Static so the chosen lobby page survives reloading the lobby scene; kept within 1 to 6 (the
    /// pages LobbyRightBtn flips through) by SetLobbyPageNumber.
    /// </summary>
    static int m_iCurrentLobbyPageNumber = 1;
    IUserClient m_userClient = null;
    static bool m_bInitBgMusic = false;
    AudioClip m_bgm = null;
    AudioClip m_bgmTmp = null;
    bool m_bFindAllUI = false;

    int m_iCurrentMoney = 0;

    static bool m_bDeviceLoged = false;
    string m_sDeviceSerial = string.Empty;
    int m_iDeviceLogAccountID = 0;
    string m_sDeviceLogUserName = string.Empty;

    IG_TopBar m_topBarScript = null;
    bool m_bInitGameList = false;


    void Awake()
    {
		// Awake runs before Start, so the agreement page is active from the first frame whatever
		// its saved state was.
		m_agreement_page.SetActive (true);
	}

    void Start()
	{
        iG_ScreenSleepCtrl.Instance.PopScreenLockPrevent();
		
        // _Init must come before any SetMoney call, because SetMoney uses the top-bar script that
        // _Init looks up.
        _Init();
		
		GameApp.m_bGameDownloading = false;

        Vector3 pos1 = this.gameObject.transform.localPosition;
        Vector3 pos2 = m_lobby_panel2.transform.localPosition;
        // Both panels move 10000 units along x, with y and z set to 0, so they stay out of view;
        // their saved positions come back only if the connection check passes.
        this.gameObject.transform.localPosition = new Vector3(pos1.x + 10000.0f, 0.0f, 0.0f);
        m_lobby_panel2.transform.localPosition = new Vector3(pos2.x + 10000.0f, 0.0f, 0.0f);

        m_userClient = ClientNetwork.Instance.m_userClient;
        bool bOK = false;
        // While a reconnect check is under way, the lobby shows without looking at the connection
        // at all.
        if (ClientNetwork.Instance.m_bCheckNetwork == false)
        {
            if (m_userClient == null || !m_userClient.IsConnected())
            {
                // A client dropped as MASTER_KICKED goes back to login; any other missing or
                // closed connection gets a critical message whose confirm button calls Quit.
                if (m_userClient != null && 
                    m_userClient.disconnectReason == Bralefen.Types.UserDisconnectReason.MASTER_KICKED)
                {
                    ReturnLoginScene();
                }
                else
                {
                    TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.DISCONNECTED_NETWORK_FAILED), this.Quit);
                }
            }
            else
            {
                bOK = true;
            }
        }
        else
        {
            bOK = true;
        }
        if (bOK)
        {
            // Restores the exact positions saved before the shift, undoing the off-screen move.
            this.gameObject.transform.localPosition = pos1;
            m_lobby_panel2.transform.localPosition = pos2;

            // start new background music
            m_bgm = (AudioClip)Resources.Load("Sounds/LobbyBg");
            m_bgmTmp = (AudioClip)Resources.Load("Sounds/background2");
            m_bInitBgMusic = true;

            if (GameEngine.Instance() != null)
            {
                GameEngine.Instance().SetSoundListener(Camera.mainCamera.GetComponent<AudioListener>());
            }
            // play new background music
            if (m_bgm != null && GameEngine.Instance() != null)
            {
                GameEngine.Instance().PlayMusic(m_bgm);
            }

            // set money
            SetMoney(m_iCurrentMoney);

            if (m_userClient != null)
            {
                // Once SendDeviceLog has got past its checks, later calls send nothing for the
                // rest of the run, because its flag is static and never cleared.
                SendDeviceLog((int)m_userClient.accountId.id, m_userClient.userName);
            }
        }
        
        // TopBar logo init
        if (m_topBarLogo != null)
        {
            Vector3 pos = m_topBarLogo.transform.localPosition;
            // Only x comes from config; y and z keep their scene values, and MakePixelPerfect then
            // sizes the texture to its pixel dimensions.
            int i_x = lannelio.GameConfig_IG.instance.GetLobbyTopBarLogoPosX();
            m_topBarLogo.transform.localPosition = new Vector3(i_x, pos.y, pos.z);

            UITexture tex = m_topBarLogo.GetComponent<UITexture>();
            tex.MakePixelPerfect();
        }

        // Agreement Title Init
        if (m_agreementMsg != null)
        {
        	UILabel label = m_agreementMsg.GetComponent<UILabel>();
        	// Replaces the %AgentName and %AgreementSpec placeholders with config values; text
        	// without them is left as it is.
        	label.text = label.text.Replace("%AgentName", lannelio.GameConfig_IG.instance.GetAgentName());
        	
        	string spec = lannelio.GameConfig_IG.instance.GetAgreementSpec();
        	label.text = label.text.Replace("%AgreementSpec", spec);
        }
    }

    // script fast access
    void _Init()
    {
        // top bar
        Transform top_bar_tran = gameObject.transform.Find("TopBarRoot/IG_TopBarPrefab");
        // Find is relative to this object and the path must exist, otherwise top_bar_tran is null
        // and this line throws.
        m_topBarScript = top_bar_tran.gameObject.GetComponent<IG_TopBar>();
    }


    private void OnDestroy()
    {
        if (GameEngine.Instance() != null)
        {
            // Stops the engine's music when the lobby object is destroyed, for example on leaving
            // the scene.
            GameEngine.Instance().RemoveMusic();
        }
    }

    private void Update()
    {
        // check money
        if (m_userClient != null && m_iCurrentMoney != m_userClient.money)
        {
            // Compared against the last value shown, so money going from 500 to 450 calls SetMoney
            // once, and later frames stay quiet until it changes again.
            m_iCurrentMoney = m_userClient.money;
            SetMoney(m_iCurrentMoney);
        }

        // Client download game list from webservice for the first time
        if (!m_bInitGameList &&
			m_userClient != null && m_userClient.GameList != string.Empty)
		{
			// Passed on only on the first frame the list is non-empty; later changes to GameList
			// are not picked up, because m_bInitGameList stays true.
			LobbyGameDef.Instance.SetGameList(m_userClient.GameList);
			m_bInitGameList = true;
		}
    }


	void SetMoney(int iMoney)
	{
		m_topBarScript.SetMoneyNow(iMoney);
	}


    void Quit()
    {
        ClientNetwork.Instance.OnQuit();
    }
    void ReturnLoginScene()
    {
        ClientNetwork.Instance.OnReturnLogin();
    }

    // Device Log
    public void SendDeviceLog(int iAccountID, string sUserName)
    {
        // Device Logger
        if (CheckVersion.IsEnableDeviceLog() && m_bDeviceLoged == false)
        {
            // Set before any work, so a second call from this or a reloaded lobby sends nothing.
            m_bDeviceLoged = true;

            try {
                // Reads the static Build.SERIAL through the Java bridge; where that fails, the
                // exception is swallowed and the serial keeps its previous value.
                AndroidJavaObject androidDevice = new AndroidJavaObject("android.os.Build");
                if (androidDevice != null)
                {
                    m_sDeviceSerial = androidDevice.GetStatic<string>("SERIAL");
                }
		    }
            catch(Exception) {

            }

            m_iDeviceLogAccountID = iAccountID;
            m_sDeviceLogUserName = sUserName;

            StartCoroutine(_SendDeviceLog());
        }
    }

    /// <summary>
    /// Builds a query string of account, user name and device details, encodes it as UTF-8 Base64,
    /// then URL-escapes it so '+', '/' and '=' survive as one param value. It sends a GET to
    /// DeviceLog.ashx on the configured trace-log host and folder; the response is awaited but not
    /// read.
    /// </summary>
    IEnumerator _SendDeviceLog()
    {
        string sDeviceModel = SystemInfo.deviceModel;
        string sOSName = SystemInfo.operatingSystem;
        int iMemorySize = SystemInfo.systemMemorySize;
        string sMacAddress = string.Empty;
        string serial = m_sDeviceSerial;

        string sParam = "accountid=" + m_iDeviceLogAccountID.ToString() +
            "&username=" + m_sDeviceLogUserName +
            "&device=" + sDeviceModel +
            "&os=" + sOSName +
            "&mem=" + iMemorySize.ToString() +
            "&mac=" + sMacAddress + "&serial=" + serial;

        byte[] bytesToEncode = System.Text.Encoding.UTF8.GetBytes(sParam);
        string encodedText = System.Convert.ToBase64String(bytesToEncode);
        encodedText = System.Uri.EscapeDataString(encodedText);

        string sTraceLogIP_Port = lannelio.GameConfig_IG.instance.GetTraceLogIP() + ":" + lannelio.GameConfig_IG.instance.GetTraceLogPort();
        string sAssetbundleFolder = lannelio.GameConfig_IG.instance.GetAssetbundleFolder();
        string sDeviceLogUrl = "http://" + sTraceLogIP_Port + "/" + sAssetbundleFolder + "/DeviceLog.ashx?param=" + encodedText;

        WWW www = new WWW(sDeviceLogUrl);
        yield return www;
    }



    /// <summary>
    /// Returns the UTF-8 Base64 of sText, the same encoding _SendDeviceLog applies before escaping;
    /// for example "ab" gives "YWI=".
    /// </summary>
    public string Base64Encoding(string sText)
    {
        byte[] bytesToEncode = System.Text.Encoding.UTF8.GetBytes(sText);
        string encodedText = System.Convert.ToBase64String(bytesToEncode);
        return encodedText;
    }

	static public void ResetLobbyPageNumber()
	{
		// Goes through the range check in SetLobbyPageNumber like any other value.
		SetLobbyPageNumber(1);
	}

    static public void SetLobbyPageNumber(int iTargetLobbyPageNumber)
    {
		// Values outside 1 to 6 are ignored and the current page is kept.
		if (iTargetLobbyPageNumber > 0 && iTargetLobbyPageNumber <= 6)
		{
			m_iCurrentLobbyPageNumber = iTargetLobbyPageNumber;
		}
    }

    static public int GetLobbyPageNumber()
    {
        return m_iCurrentLobbyPageNumber;
    }
}//end of class
