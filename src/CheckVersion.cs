/*
 * Downloads the version XML from the asset-bundle server, records its fields, and decides once
 * whether the client may continue. Start launches the LoadVersion coroutine, Update evaluates the
 * parsed server state and version, and FixedUpdate retries failed downloads. m_iCheckVersionState
 * links them: it is 1 while a request is in flight, 2 after a successful parse, and 3 after a
 * failure or when no asset-bundle address is configured. Other scripts poll IsCheckVersionFinished
 * and read the static m_bCheckVersionSuccess, BroadCastOpen and IsEnableDeviceLog.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections;
using lannelio;

public class CheckVersion : MonoBehaviour
{
	public GameObject m_progressPanel;

    private bool m_bLoadedVersionFile;
    private bool m_bCheckedVersion;
	private int m_iCheckVersionState;
	private int m_iDelayCount;

    private int m_iErrorTimes;
    public static bool m_bCheckVersionSuccess;


    private bool m_bCheckVersionFinished;
    private static string m_sEnableDeviceLog = "0";
	public static string BroadCastOpen = string.Empty;

	// Use this for initialization
	void Start ()
	{
        m_iCheckVersionState = 0;
		if(m_progressPanel != null)
		{
			m_progressPanel.SetActive(false);
		}
        if (GameConfig_IG.instance.GetAssetbundleIP() != string.Empty)
		{
			StartCoroutine( LoadVersion());
		}
		else
		{
			m_iCheckVersionState = 3;
		}
        
		// Update keeps calling InitVersionText every frame until the label object is found.
		if (m_version == null) {
			InitVersionText ();
		}

		IG_ResourceLoad.LoadSound();
	}

	IEnumerator LoadVersion()
	{
		string sAssetbundleIP_Port = GameConfig_IG.instance.GetAssetbundleIP() + ":" + GameConfig_IG.instance.GetAssetbundlePort();
		string sAssetbundleFolder = GameConfig_IG.instance.GetAssetbundleFolder();
		m_sUrl = "http://" + sAssetbundleIP_Port + "/" + sAssetbundleFolder + "/IGLobbyMobileVersion2.xml";
		
        m_iCheckVersionState = 1;
		
		// The tick count makes each request URL unique, so an HTTP cache cannot return an earlier
		// copy of the file.
		string request_url = m_sUrl + "?" + DateTime.Now.Ticks;
		WWW www = new WWW(request_url);
		yield return www;
		try
		{
			if(www.error == null)
			{
				XmlDocument xml_root1 = new XmlDocument();
				// With no resolver, LoadXml does not fetch external DTDs or entities that the
				// document references.
				xml_root1.XmlResolver = null;
				xml_root1.LoadXml(www.text);
				
				XmlNodeList elemList = xml_root1.GetElementsByTagName("IGGameConfig");
				if(elemList.Count > 0)
				{
					// Version, ApkName, ServerState and DeviceLog are read without a null check,
					// so a missing element throws and the catch below counts it as a failure.
					// ApkUrl and IPAUrl are optional.
					XmlNode xml_version_node = elemList[0].SelectSingleNode("Version");
					m_sVersionFromWeb = xml_version_node.InnerText;
					
					XmlNode xml_apkname_node = elemList[0].SelectSingleNode("ApkName");
					m_sApkName = xml_apkname_node.InnerText;

					XmlNode xml_apkurl_node = elemList[0].SelectSingleNode("ApkUrl");
					if(xml_apkurl_node != null)
					{
						m_sApkUrl = xml_apkurl_node.InnerText;
					}

					XmlNode xml_ipaurl_node = elemList[0].SelectSingleNode("IPAUrl");
					if(xml_ipaurl_node != null)
					{
						m_sIPAUrl = xml_ipaurl_node.InnerText;
					}
					
					XmlNode xml_serverstate_node = elemList[0].SelectSingleNode("ServerState");
					m_sServerState = xml_serverstate_node.InnerText;
					
                    XmlNode xml_devicelog_node = elemList[0].SelectSingleNode("DeviceLog");
                    m_sEnableDeviceLog = xml_devicelog_node.InnerText;

					XmlNode xml_agreement_node = elemList[0].SelectSingleNode("AgreementPage");
					// The flag is reset first, so the agreement page shows on its next Awake
					// unless the file sets AgreementPage to 0.
					AgreementPageControl.Reset();
					if(xml_agreement_node != null){
						if(xml_agreement_node.InnerText == "0"){
							AgreementPageControl.Disable();
						}
					}

					XmlNode subnode = elemList[0].SelectSingleNode("TopViewBroadCast");
					if( subnode != null)
					{
						if( subnode.InnerText == "1")
						{
							BroadCastOpen = "1";
						}
						else if( subnode.InnerText == "0")
						{
							BroadCastOpen = "0";
						}
					}

					m_bLoadedVersionFile = true;

                    GameApp.m_bGameDownloading = false;

                    m_iCheckVersionState = 2;
				}
			}
			else
			{
                m_iErrorTimes++;

                m_iCheckVersionState = 3;
			}
		}
		catch(Exception)
		{
            m_iErrorTimes++;
            m_iCheckVersionState = 3;
		}
	}
	
	void Update()
	{
		if(m_progressPanel == null)
		{
			m_progressPanel = GameObject.Find("Scene1/Camera/Anchor/Panel/ProgressPanel");
			if(m_progressPanel != null)
			{
				m_progressPanel.SetActive(false);
			}
		}


		// Runs once, on the first frame after LoadVersion has parsed the file.
		if(!m_bCheckedVersion && m_bLoadedVersionFile)
		{
			m_bCheckedVersion = true;

			if(m_progressPanel == null)
			{
				// Without the progress panel, only a quit prompt is shown, and
				// IsCheckVersionFinished keeps returning false.
				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
				                                      TopViewModel.MessageUI_BtnType.OnlyConfirm,
				                                      "Oops! Patch is failure. Please fix and rebuild APK ASAP.",
				                                      Quit,
				                                      null);
			}
			else
			{
				_ChangeProgressPanelTitleText();

				int nServerState = int.Parse( m_sServerState);

				// A ServerState of 1 or more lets the client continue. A value of 0 or below shows
				// the login-failure message and quits on confirm.
				if(nServerState >= 1)   
				{
                    // Any textual difference from the built-in version counts as outdated; for
                    // example, "1.2" on the web against "1.2.0" locally. Yes starts the update and
                    // No quits.
                    if (VersionEx.IS_CHECK_VERSION && (m_sVersionFromWeb != lannelio.Version.MB_VERSION))
					{
						TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
						                                      TopViewModel.MessageUI_BtnType.YesNo,
						                                      "The latest version is detected. Please get the lastest version.",
						                                      OpenBrowserToGetNewApp,
						                                      Quit);
					}
					else
					{
						m_bCheckVersionSuccess = true;
					}
				}
				else  
				{
					TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
					                                      TopViewModel.MessageUI_BtnType.OnlyConfirm,
					                                      GameErrorCode.instance.GetMsg(GameErrorCode.LOGINFAILED_LOGIN_FAILED),
					                                      Quit,
					                                      null);
				}

                // Set after every outcome here, including prompts, so AutoLogin stops waiting.
                // Only m_bCheckVersionSuccess tells whether login may proceed.
                m_bCheckVersionFinished = true;
			}
		}

		if (m_version == null) {
			InitVersionText();
		}
	}

	void FixedUpdate ()
	{
        // After a failure, the counter climbs by one per physics step. At 5, another LoadVersion
        // starts, which sets the state back to 1 and pauses counting. After the fifth failed
        // download, the next step has a count of 1, so it reaches the else branch and shows the
        // network error.
        if (m_iCheckVersionState == 3)
        {
            m_iDelayCount++;
			//disable为-1
            if (m_iDelayCount >= 5 && m_iErrorTimes != -1)
            {
                if (GameConfig_IG.instance.GetAssetbundleIP() != string.Empty)
				{
	                StartCoroutine(LoadVersion());
				}
                m_iDelayCount = 0;
            }
            else if (m_iErrorTimes >= 5)
            {
                // A value of -1 fails both conditions on later steps, so neither the retry nor the
                // message repeats.
                m_iErrorTimes = -1;
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                                                      TopViewModel.MessageUI_BtnType.OnlyConfirm,
                                                      GameErrorCode.instance.GetMsg(GameErrorCode.DISCONNECTED_NETWORK_FAILED),
                                                      Quit,
                                                      null);
                m_bCheckVersionFinished = true;
            }
        }
    }

    private void OpenBrowserToGetNewApp()
    {
        // Android
        if (Application.platform == RuntimePlatform.Android 
		    || Application.platform == RuntimePlatform.WindowsEditor)
        {
			// Android and the Windows editor download the new package through the progress panel.
			// The package is named from the APK name and web version; for example, "Game" and
			// "1.3" give "Game_1.3".
			if(m_progressPanel != null)
			{
				LobbyProgressBar progressBar = m_progressPanel.GetComponent<LobbyProgressBar>();


				progressBar.DownloadFile(m_sApkName + "_" + m_sVersionFromWeb, m_sVersionFromWeb, m_sApkName);
			}
		}
        // iOS and OSX
        else if (Application.platform == RuntimePlatform.IPhonePlayer
		         || Application.platform == RuntimePlatform.OSXEditor
		         || Application.platform == RuntimePlatform.OSXPlayer)
        {
			// On iOS and macOS, an itms-services install link built from IPAUrl is handed to the
			// system, and then the exit scene loads.
			string url = "itms-services://?action=download-manifest&url=" + m_sIPAUrl + "?" + DateTime.Now.Ticks;
			Application.OpenURL(url);

            Quit();
        }
    }

	private void Quit()
	{
		Application.LoadLevel ("LobbyExit");
	}
	
	private void InitVersionText()
	{
		if(m_version == null)
		{
			m_version = GameObject.Find ("Scene1/Camera/Anchor/Panel/version_text");
		}
		
		if(m_version != null)
		{
			UILabel comp_version = m_version.GetComponent<UILabel>();
			if(comp_version)
			{
                string sServerType = " ";
                // Known login server addresses map to a short label. The four addresses in the
                // default branch map to an empty label, and any other address keeps a single
                // space.
                switch (GameConfig_IG.instance.GetLoginServerIP())
                {
                    case "192.168.121.101":
                        sServerType = "101";
                        break;
                    case "192.168.5.36":
                        sServerType = "5.36";
                        break;
                    case "203.0.113.1":
                        sServerType = "ig";
                        break;
                    case "203.0.113.2":
                        sServerType = "MIS2";
                        break;
					case "192.168.121.130":
						sServerType = "130";
						break;
					case "203.0.113.3":
						sServerType = "demo";
						break;
					case "192.168.5.33":
						sServerType = "FCTest";
						break;
                    default:
						if( 
							GameConfig_IG.instance.GetLoginServerIP() == "203.0.113.4" ||
							GameConfig_IG.instance.GetLoginServerIP() == "203.0.113.5" ||
							GameConfig_IG.instance.GetLoginServerIP() == "203.0.113.6" ||
							GameConfig_IG.instance.GetLoginServerIP() == "203.0.113.7"
							)
						{
							sServerType = string.Empty;
						}
						break;
                }
				if(sServerType == " ")
				{
					// Clearing m_version makes Update call this again every frame when the server
					// is not recognised.
					m_version = null;
				}
                // Example: label "101" in a release build gives "v" + version + "_101_r", and an
                // empty label gives "v" + version + "_r".
                if (sServerType.Length == 0)
                {
                    sServerType += VersionEx.IS_RELEASE_VERSION ? "r" : "d";
                }
                else
                {
                    sServerType += "_" + (VersionEx.IS_RELEASE_VERSION ? "r" : "d");
                }
                comp_version.text = "v" + lannelio.Version.MB_VERSION + "_" + sServerType;
			}
		}
	}	
	
    public bool IsCheckVersionFinished()
    {
        return m_bCheckVersionFinished;
    }

    public static bool IsEnableDeviceLog()
    {
        // True only when the last parsed DeviceLog text is exactly "1". The static default "0"
        // means off until a file is read.
        return m_sEnableDeviceLog == "1" ? true : false; 
    }

	private void _ChangeProgressPanelTitleText()
	{
		GameObject obj = m_progressPanel.transform.Find("Title").gameObject;
		UILabel uiLabel = obj.GetComponent<UILabel>();
		// Fills the %AgentName placeholder in the panel title.
		uiLabel.text = uiLabel.text.Replace("%AgentName",GameConfig_IG.instance.GetAgentName());
	}
	
	// data
	private string		m_sUrl = string.Empty;
	private string		m_sVersionFromWeb = string.Empty;
	private string		m_sApkName = string.Empty;
	private string		m_sApkUrl = string.Empty;
	private string		m_sIPAUrl = string.Empty;
	private string		m_sServerState = string.Empty;
    private string m_sDeviceSerial = string.Empty;

	// for device log	
	private static WWW	m_wwwDeviceLog;

    // version related
    private GameObject  m_version;
}
