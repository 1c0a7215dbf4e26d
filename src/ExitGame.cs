/*
 * Runs on the exit screen. Start requests the version XML again and shows the loading background.
 * After a successful download, the Lobby scene loads additively with activation held back, and
 * Update drives the loading bar and re-checks server state and version. A closed server or a
 * version mismatch sets m_bCheckVersionFinished, which sends the player to the Login scene. A
 * network error instead shows a prompt whose confirm returns to login through the network client.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;
using lannelio;

public class ExitGame : MonoBehaviour
{
	#region constant
	public const float BAR_X = 1f;
	#endregion

	#region member 
	public AsyncOperation m_async;
	
	// game object
	
	public GameObject m_loadingBg;
	public GameObject m_loadingBar;
	public GameObject m_screen;

	public static float m_fProgress;

	private bool m_bLoadedVersionFile = false;
	private bool m_bCheckedVersion = false;
	private bool m_bCheckVersionFinished = false;
	
	// data
	private string		m_sUrl = string.Empty;
	private string		m_sVersionFromWeb = string.Empty;
	private string		m_sApkName = string.Empty;
	private string		m_sApkUrl = string.Empty;
	private string		m_sServerState = string.Empty;
	private string		m_sEnableDeviceLog = string.Empty;
    private bool net_state = true;
	#endregion

	#region enum
	#endregion

	#region function
	#region standard function
	private void Awake()
	{
		// Reset on every entry. Update waits for reRun_Grid to become true before it grows the
		// progress value.
		iG_IconControl.reRun_Grid = false;
		LobbyMachineIconScrollView.isLogintoLobby = false;
	}
	
	private void Start()
	{	
		StartCoroutine(LoadVersion());
		
		m_loadingBg.SetActive(true);
		m_loadingBar.SetActive(false);
		m_fProgress = 0.1f;
	}

	private IEnumerator LoadScene()
	{
		// Waiting one frame lets Update evaluate the freshly parsed file first, so a failed check
		// skips loading the Lobby.
		yield return null;

		if(!m_bCheckVersionFinished)
		{
			Resources.UnloadUnusedAssets();

			m_async = Application.LoadLevelAdditiveAsync( "Lobby" );
			// Activation is held back until UpdateProgressing runs with the loading bar present.
			m_async.allowSceneActivation = false;
			
			yield return m_async;
		}
	}

	private IEnumerator LoadVersion()
	{
		string sAssetbundleIP_Port = GameConfig_IG.instance.GetAssetbundleIP() + ":" + GameConfig_IG.instance.GetAssetbundlePort();
		string sAssetbundleFolder = GameConfig_IG.instance.GetAssetbundleFolder();
		m_sUrl = "http://" + sAssetbundleIP_Port + "/" + sAssetbundleFolder + "/IGLobbyMobileVersion2.xml";
		
		// The random number makes the URL differ between requests, so a cached copy is not reused.
		int iRandNum = UnityEngine.Random.Range(100000,999999);
		string request_url = m_sUrl + "?" + iRandNum.ToString();
		WWW www = new WWW(request_url);
		yield return www;

		try
		{
			if(www.error == null)
			{
				XmlDocument xml_root1 = new XmlDocument();
				xml_root1.XmlResolver = null;
				xml_root1.LoadXml(www.text);
				
				XmlNodeList elemList = xml_root1.GetElementsByTagName("IGGameConfig");
				if(elemList.Count > 0)
				{
					XmlNode xml_version_node = elemList[0].SelectSingleNode("Version");
					m_sVersionFromWeb = xml_version_node.InnerText;
					
					XmlNode xml_serverstate_node = elemList[0].SelectSingleNode("ServerState");
					m_sServerState = xml_serverstate_node.InnerText;

					m_bLoadedVersionFile = true;
				}
			}else{
                net_state = false;
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, GameErrorCode.instance.GetMsg(GameErrorCode.DISCONNECTED_NETWORK_FAILED), BacktoLogin);	
            }
		}
		catch(Exception ex)
		{
			// A parse failure is only logged. net_state stays true, so the Lobby still loads.
			Debug.LogError("Load IGLobbyMobileVersion2.xml is fail!!!!!: " + ex);
		}

        if (net_state)
        {
            yield return StartCoroutine(LoadScene());
        }
	}
	
	private void Update()
	{

        if (null != m_async)
		{
			float fProgress = m_async.progress;
			UpdateProgressing(fProgress);
		}

		if(iG_IconControl.reRun_Grid)
		{
			if(m_screen != null)
			{
				// Grows by a factor of 1/0.9 per frame: 0.1, 0.111, 0.123 and so on. It passes 1
				// after 22 frames, then resets to 0.1 and the screen object is destroyed.
				m_fProgress = m_fProgress * 1f / 0.9f;
				if(m_fProgress >= 1f)
				{
					m_fProgress = 0.1f;
					if(!m_bCheckVersionFinished)
					{
						Destroy(m_screen);
					}
                }
            }
		}
		
		if(!m_bCheckedVersion && m_bLoadedVersionFile)
		{
			m_bCheckedVersion = true;
			int nServerState = int.Parse( m_sServerState);
			if(nServerState >= 1)   
			{
                if (VersionEx.IS_CHECK_VERSION && (m_sVersionFromWeb != lannelio.Version.MB_VERSION))
				{
                    m_bCheckVersionFinished = true;
				}
			}
			else
			{
                m_bCheckVersionFinished = true;
			}
		}

        // Checked every frame, so LoadLevel is requested on each frame until the Login scene
        // replaces this one.
        if (m_bCheckVersionFinished)
        {
            Application.LoadLevel("Login");
        }
	}
	#endregion
	#region custom function
	private void UpdateProgressing(float fProgress)
	{
		if(m_loadingBg!=null)
			m_loadingBg.SetActive(true);
		
		if(m_loadingBar != null)
		{
			m_loadingBar.SetActive(true);
			
			// Positive values below 0.0396 are raised to that minimum. The bar's x scale comes
			// from the shared m_fProgress.
			if((m_fProgress > 0f) && (m_fProgress < 0.0396f))
			{
				m_fProgress = 0.0396f;
			}
			
			m_loadingBar.transform.localScale = new Vector3(m_fProgress, m_loadingBar.transform.localScale.y, m_loadingBar.transform.localScale.z);
			m_async.allowSceneActivation = true;
		}
	}
    private void BacktoLogin()
    {
        ClientNetwork.Instance.OnReturnLogin(); 
    }
	#endregion
	#endregion

	#region override function	
	#endregion
}
