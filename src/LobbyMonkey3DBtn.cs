/*
 * Lobby button that enters the Monkey3D game. When asset bundles are in use and m_bDownloaded is
 * false, a click starts a download, and Update draws its progress on the child loading bar. Once
 * the downloader reports the download finished, Update clears the shared downloading flag and
 * loads the LoadingGame scene with Monkey3D as its target. Otherwise the click loads that scene at
 * once. GameApp.m_bGameDownloading is shared with the other game buttons, so while it is set, a
 * click here only shows a message.
 */
using UnityEngine;

public class LobbyMonkey3DBtn : MonoBehaviour {

    public GameObject m_gameObject;

    private bool m_bDownloadFile;
    private bool m_bStartDownloadMonkey3DFile;
    private bool m_bAllFilesDownloaded;
    private int m_iAllFileDownloadedDelayCount;

    private WWW m_Monkey3D_Download;

    private GameObject m_LoadingBar;
    private GameObject m_LoadingBarBg;

    private float m_fProgress;

    private LobbyDownloader m_lobbyDownloader;

    static bool m_bDownloaded = false;

    // Use this for initialization
    void Start()
    {
        // m_gameObject must carry a LobbyDownloader before a download click, because Update calls
        // it without a null check.
        if (m_gameObject != null) {
            m_lobbyDownloader = m_gameObject.GetComponent<LobbyDownloader>();
        }

        m_fProgress = 0f;
        m_iAllFileDownloadedDelayCount = 0;

        // loading bar
        Transform t = gameObject.transform.Find("LoadingBarBg");
        // Both children must exist under this object. If one is missing, t is null and the
        // t.gameObject access throws.
        m_LoadingBarBg = t.gameObject;
        m_LoadingBarBg.SetActive(false);

        t = gameObject.transform.Find("LoadingBar");
        m_LoadingBar = t.gameObject;
        m_LoadingBar.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // 開始下載
        if (m_bDownloadFile)
        {
            // The start flag is cleared before the call, so StartAssetbundleDownload runs once per
            // click rather than every frame.
            if (m_bStartDownloadMonkey3DFile)
            {
                m_bStartDownloadMonkey3DFile = false;
                m_lobbyDownloader.StartAssetbundleDownload("Monkey3D");
            }
            
            m_fProgress = 0f;
            // The downloader's progress is used directly as the bar's x scale, so 0.4 draws the
            // bar at 40% width.
            m_fProgress += m_lobbyDownloader.GetProcess() * 1f;
            m_LoadingBar.transform.localScale = new Vector3(1f * m_fProgress, m_LoadingBar.transform.localScale.y, m_LoadingBar.transform.localScale.z);
        }

        // 下載完畢
        if (m_bDownloadFile && m_lobbyDownloader.IsDownloadFinished())
        {
            m_iAllFileDownloadedDelayCount++;

            m_LoadingBar.transform.localScale = new Vector3(1f * m_fProgress, m_LoadingBar.transform.localScale.y, m_LoadingBar.transform.localScale.z);

            // The counter reaches 1 on the first finished frame, so the scene change happens on
            // that same frame.
            if (m_iAllFileDownloadedDelayCount >= 1)
            {
                // Pops the screen-lock prevention pushed in OnClick.
                iG_ScreenSleepCtrl.Instance.PopScreenLockPrevent();

                m_bAllFilesDownloaded = false;
                GameApp.m_bGameDownloading = false;

                LoadingBar.m_sLoadingSceneName = "Monkey3D";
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

        // m_bDownloaded is static, so its value is shared by every instance of this button.
        if (lannelio.GameConfig_IG.instance.IsUseAssetbundle() && !m_bDownloaded)
        {
            if (!m_bDownloadFile)
            {
                m_LoadingBarBg.SetActive(true);
                m_LoadingBar.SetActive(true);

                m_bDownloadFile = true;
                m_bStartDownloadMonkey3DFile = true;
                GameApp.m_bGameDownloading = true;

                iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();
            }
        }
        else
        {
            LoadingBar.m_sLoadingSceneName = "Monkey3D";
            Application.LoadLevel("LoadingGame");
        }
    }
}
