/*
 * Lobby button that enters the ThreeKingdomsMainGame scene. When asset bundles are in use and the
 * static m_bDownloaded is false, a click shows the child loading bar, sets the shared
 * GameApp.m_bGameDownloading flag and pushes a screen-lock prevention. Update then requests the
 * bundle once and draws the download progress. When the download finishes, Update pops the lock,
 * clears the flag and loads LoadingGame with this scene as its target. Clicks made while any
 * download holds the shared flag only show a message.
 */
using UnityEngine;

public class LobbyThreeKingdomsBtn : MonoBehaviour {

    public GameObject m_gameObject;

    private bool m_bDownloadFile;
    private bool m_bStartDownloadThreekingdomsMGFile;
    private bool m_bAllFilesDownloaded;
    private int m_iAllFileDownloadedDelayCount;

    private WWW m_Threekingdoms_Download;

    private GameObject m_LoadingBar;
    private GameObject m_LoadingBarBg;

    private float m_fProgress;

    private LobbyDownloader m_lobbyDownloader;

    static bool m_bDownloaded = false;

	void Start ()
	{
        // m_lobbyDownloader stays null when m_gameObject is unassigned, and Update uses it as soon
        // as a download is started.
        if (m_gameObject != null) 
        {
            m_lobbyDownloader = m_gameObject.GetComponent<LobbyDownloader>();
        }

        m_fProgress = 0f;
        m_iAllFileDownloadedDelayCount = 0;

        // loading bar
        Transform t = gameObject.transform.Find("LoadingBarBg"); 
        // The LoadingBarBg and LoadingBar children must exist, otherwise t is null and this line
        // throws.
        m_LoadingBarBg = t.gameObject;
        m_LoadingBarBg.SetActive(false);

        t = gameObject.transform.Find("LoadingBar"); 
        m_LoadingBar = t.gameObject;
        m_LoadingBar.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
        // 開始下載
        if (m_bDownloadFile)
        {
            // The flag is cleared before the request, so the bundle download is started only once
            // per click.
            if (m_bStartDownloadThreekingdomsMGFile)
            {
                m_bStartDownloadThreekingdomsMGFile = false;
                m_lobbyDownloader.StartAssetbundleDownload("ThreeKingdomsMainGame");
            }
            
            m_fProgress = 0f;
            // The downloader's progress becomes the bar's x scale. For example, 0.25 draws a
            // quarter-width bar.
            m_fProgress += m_lobbyDownloader.GetProcess() * 1f;
            m_LoadingBar.transform.localScale = new Vector3(1f * m_fProgress, m_LoadingBar.transform.localScale.y, m_LoadingBar.transform.localScale.z);
        }

        // Checked every frame only while a download started by this button is running.
        if (m_bDownloadFile && m_lobbyDownloader.IsDownloadFinished())
        {
            m_iAllFileDownloadedDelayCount++;

            m_LoadingBar.transform.localScale = new Vector3(1f * m_fProgress, m_LoadingBar.transform.localScale.y, m_LoadingBar.transform.localScale.z);

            // The count is 1 on the first finished frame, so the scene change is not delayed any
            // further.
            if (m_iAllFileDownloadedDelayCount >= 1)
            {
                // Pops the lock pushed when the download was started in OnClick.
                iG_ScreenSleepCtrl.Instance.PopScreenLockPrevent();

                m_bAllFilesDownloaded = false;
                GameApp.m_bGameDownloading = false;

                LoadingBar.m_sLoadingSceneName = "ThreeKingdomsMainGame";
                TopViewModel.Instance().ShowHideMessageUI(false);
                Application.LoadLevel("LoadingGame");
            }
        }
	}

    void OnClick()
    {
        if (GameApp.m_bGameDownloading)
        {
            TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, "Game is downloading...");
            return;
        }

        // The static m_bDownloaded is shared by every instance of this button. When it is set, or
        // bundles are off, the click skips the download and loads directly.
        if (lannelio.GameConfig_IG.instance.IsUseAssetbundle() && !m_bDownloaded)
        {
            if (!m_bDownloadFile)
            {
                m_LoadingBarBg.SetActive(true);
                m_LoadingBar.SetActive(true);

                m_bDownloadFile = true;
                m_bStartDownloadThreekingdomsMGFile = true;
                GameApp.m_bGameDownloading = true;

                iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();
            }
        }
        else
        {
            LoadingBar.m_sLoadingSceneName = "ThreeKingdomsMainGame";
            Application.LoadLevel("LoadingGame");
        }
    }
}
