/*
 * Lobby button that enters the Roulette game. When asset bundles are in use and the static
 * m_bDownloaded is false, a click shows the loading bar, raises the shared
 * GameApp.m_bGameDownloading flag and pushes a screen-lock prevention. Update then starts the
 * Roulette bundle download once and scales the bar by its progress. When the download finishes,
 * Update pops the lock, clears the shared flag and loads LoadingGame with Roulette as the target
 * scene. Any click while the shared flag is set only shows a message.
 */
using UnityEngine;

public class LobbyRouletteBtn : MonoBehaviour {

    public GameObject m_gameObject;

    private bool m_bDownloadFile;
    private bool m_bStartDownloadRouletteFile;
    private bool m_bStartRunDownloadDolphinBGFile;

    private bool m_bAllFilesDownloaded;
    private int m_iAllFileDownloadedDelayCount;

    private GameObject m_LoadingBar;
    private GameObject m_LoadingBarBg;

    private float m_fProgress;

    private LobbyDownloader m_lobbyDownloader;

    static bool m_bDownloaded = false;

    // Use this for initialization
    void Start () {

        // Without a LobbyDownloader on m_gameObject, a later download click makes Update call
        // through a null reference.
        if (m_gameObject != null) 
        {
            m_lobbyDownloader = m_gameObject.GetComponent<LobbyDownloader>();
        } 
        
        m_fProgress = 0f;
        m_iAllFileDownloadedDelayCount = 0;

        // loading bar
        Transform t = gameObject.transform.Find("LoadingBarBg"); 
        // Find returns null for a missing child, and t.gameObject then throws, so both bar
        // children are required.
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
            // This runs on the first frame after the click, and the flag is cleared so the
            // download is requested only once.
            if (m_bStartDownloadRouletteFile)
            {
                 m_bStartDownloadRouletteFile = false;
                 m_lobbyDownloader.StartAssetbundleDownload("Roulette");
            }

            m_fProgress = 0f;
            // Progress becomes the bar's x scale directly. For example, 0.75 gives three-quarter
            // width.
            m_fProgress += m_lobbyDownloader.GetProcess() * 1f;
            m_LoadingBar.transform.localScale = new Vector3(1f * m_fProgress, m_LoadingBar.transform.localScale.y, m_LoadingBar.transform.localScale.z);
        }

        // 下載完畢
        if (m_bDownloadFile && m_lobbyDownloader.IsDownloadFinished())
        {
            m_iAllFileDownloadedDelayCount++;

            m_LoadingBar.transform.localScale = new Vector3(1f * m_fProgress, m_LoadingBar.transform.localScale.y, m_LoadingBar.transform.localScale.z);

            // This is true on the first frame IsDownloadFinished returns true, so the scene loads
            // right away.
            if (m_iAllFileDownloadedDelayCount >= 1)
            {
                // Balances the PushScreenLockPrevent made in OnClick.
                iG_ScreenSleepCtrl.Instance.PopScreenLockPrevent();

                m_bAllFilesDownloaded = false;
                GameApp.m_bGameDownloading = false;

                LoadingBar.m_sLoadingSceneName = "Roulette";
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

        // With asset bundles off, or m_bDownloaded set, the click skips the download and goes
        // straight to the loading scene.
        if (lannelio.GameConfig_IG.instance.IsUseAssetbundle() && !m_bDownloaded)
        {
            if (!m_bDownloadFile)
            {
                m_LoadingBarBg.SetActive(true);
                m_LoadingBar.SetActive(true);

                m_bDownloadFile = true;
                m_bStartDownloadRouletteFile = true;
                GameApp.m_bGameDownloading = true;

                iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();
            }
        }
        else
        {
            LoadingBar.m_sLoadingSceneName = "Roulette";
            Application.LoadLevel("LoadingGame");
        }
    }
}
