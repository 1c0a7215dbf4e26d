/*
 * Progress panel for an Android update package. DownloadFile stores the package names, opens the
 * panel and asks the LobbyDownloader to fetch the file. Update then shows the percentage and bar
 * and keeps the screen awake. When the downloader finishes, Update passes the saved file path and
 * the current Activity to an Android install helper through AndroidJavaObject. It then leaves for
 * the LobbyExit scene, either directly when the result is empty or through a message that shows
 * the returned text.
 */
using UnityEngine;



public class LobbyProgressBar : MonoBehaviour 
{
    bool m_bOpen;

    UILabel m_PercentLabel;
    GameObject m_LoadingBar;

    WWW m_WWW;
    bool m_bStartDownload;

    string m_sDownloadUrl = string.Empty;

    float m_fProgress;
    string m_sError = string.Empty;

    LobbyDownloader m_LobbyDownloader;

    string m_sAPKName = string.Empty;
    string m_sTargetAPKVersion = string.Empty;
    string m_sProductName = string.Empty;


	// Use this for initialization
	void Start () 
    {
        m_LobbyDownloader = gameObject.GetComponent<LobbyDownloader>();

        Transform t = gameObject.transform.Find("Percent");
        m_PercentLabel = t.gameObject.GetComponent<UILabel>();

        t = gameObject.transform.Find("LoadingBar");
        m_LoadingBar = t.gameObject;

        // Covers DownloadFile being called before Start, when the downloader was not yet cached.
        // In that case the stored names start the download here, once Open(true) has activated the
        // object.
        if (m_sAPKName.Length > 0) {
            m_LobbyDownloader.StartAPKDownload(m_sAPKName, m_sTargetAPKVersion, m_sProductName);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (m_bOpen && m_bStartDownload)
        {
            // The value is truncated to a whole percent. For example, 0.457 becomes 45, shown as
            // "45%" with an x scale of 0.45.
            m_fProgress = (int)(m_LobbyDownloader.GetProcess() * 100f);
            m_PercentLabel.text =  m_fProgress.ToString() + "%";
            m_LoadingBar.transform.localScale = new Vector3(1f * m_fProgress / 100, m_LoadingBar.transform.localScale.y, m_LoadingBar.transform.localScale.z);

            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            if (m_LobbyDownloader.IsDownloadFinished())
            {
                // This flag is cleared first, so the installer is invoked only once per download.
                m_bStartDownload = false;

                // The path depends on the product name given to DownloadFile:
                // persistentDataPath/<product>_Update.apk.
                string targetFile = Application.persistentDataPath + "/" + m_sProductName + "_Update.apk";
                Screen.sleepTimeout = SleepTimeout.NeverSleep;

                AndroidJavaObject  _InstallTool = null;
                var parameters = new object[] { targetFile, null };
                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivityObject = unity.GetStatic<AndroidJavaObject>("currentActivity");
                _InstallTool =new AndroidJavaObject("com.calculator.numberincreasing.InstallAPK");
                parameters[0] = targetFile;
                parameters[1] = currentActivityObject;

                m_sError = _InstallTool.Call<string>("Installer3", parameters); ;					
                // An empty result goes straight to Quit. Any other text is shown in a Yes/No
                // message, with Quit passed as its callback.
                if (m_sError.Length == 0)
                {
                    Quit();
                }
                else
                {
                    TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.YesNo, m_sError, Quit);
                }
            }
        }
	}

    /// <summary>
    /// Update advances the download only while m_bOpen is true, so closing the panel also pauses
    /// its progress display.
    /// </summary>
    public void Open(bool bOpen)
    {
        if(bOpen) 
        {
            m_bOpen = true;
            gameObject.SetActive(true);
        }
        else
        {
            m_bOpen = false;
            gameObject.SetActive(false);
        }
    }

    public void DownloadFile(string sAPKName, string sTargetVersion, string sProductName)
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Open(true);
        m_bStartDownload = true;

        m_sAPKName = sAPKName;
        m_sTargetAPKVersion = sTargetVersion;
        m_sProductName = sProductName;

        if (m_LobbyDownloader != null) {
            m_LobbyDownloader.StartAPKDownload(m_sAPKName, m_sTargetAPKVersion, m_sProductName);
        }
    }
    
    void Quit()
    {
        Application.LoadLevel("LobbyExit");
    }
}
