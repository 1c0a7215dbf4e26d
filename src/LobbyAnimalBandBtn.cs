/*
 * Launches AnimalBand3D from a lobby button. When asset bundles are in use and m_bDownloaded is
 * false, a click starts a download through the LobbyDownloader on the linked object. It shows a
 * bar scaled by the download's progress, sets the global downloading flag and pushes a
 * screen-sleep lock. Once the downloader reports finished, the lock is popped and the LoadingGame
 * scene is loaded with AnimalBand3D as its target. Otherwise the click loads LoadingGame straight
 * away.
 */
using UnityEngine;
using lannelio;

public class LobbyAnimalBandBtn : MonoBehaviour
{
    private static bool m_bDownloaded = false;

    public GameObject m_gameObject;
    private LobbyDownloader m_lobbyDownloader;
    private bool m_bDownloadFile;
    private bool m_bStartDownloadAnimalBandFile;
    private bool m_bStartRunDownloadDolphinBGFile;
    private bool m_bAllFilesDownloaded;
    private int m_iAllFileDownloadedDelayCount;

    private WWW m_Dolphin_MG_Download;
    private WWW m_Dolphin_BG_Download;

    private GameObject m_LoadingBar;
    private GameObject m_LoadingBarBg;

    private float m_fProgress;

    void Start()
    {
        if (m_gameObject != null)
        {
            m_lobbyDownloader = m_gameObject.GetComponent<LobbyDownloader>();
        }

        m_fProgress = 0;
        m_iAllFileDownloadedDelayCount = 0;

        Transform temp;
        temp = gameObject.transform.Find("LoadingBarBg");
        m_LoadingBarBg = temp.gameObject;
        m_LoadingBarBg.SetActive(false);
        temp = gameObject.transform.Find("LoadingBar");
        m_LoadingBar = temp.gameObject;
        m_LoadingBar.SetActive(false);
    }

    void Update()
    {
        if (m_bDownloadFile)
        {
            // The start flag makes the download request fire once, on the first frame after the
            // click.
            if (m_bStartDownloadAnimalBandFile)
            {
                m_bStartDownloadAnimalBandFile = false;
                m_lobbyDownloader.StartAssetbundleDownload("AnimalBand3D");
            }

            // The bar width is the downloader's current progress each frame; for example, 0.25
            // gives a quarter-width bar.
            m_fProgress = 0;
            m_fProgress += m_lobbyDownloader.GetProcess() * 1.0f;
            m_LoadingBar.transform.localScale = new Vector3(1.0f * m_fProgress, m_LoadingBar.transform.localScale.y, m_LoadingBar.transform.localScale.z);
        }

        // Checked every frame only while a download started by this button is running.
        if (m_bDownloadFile && m_lobbyDownloader.IsDownloadFinished())
        {
            m_iAllFileDownloadedDelayCount++;
            m_LoadingBar.transform.localScale = new Vector3(1.0f * m_fProgress, m_LoadingBar.transform.localScale.y, m_LoadingBar.transform.localScale.z);
            // The counter reaches 1 on the first finished frame, so this runs at once and pops the
            // lock pushed in OnClick.
            if (m_iAllFileDownloadedDelayCount >= 1)
            {
                iG_ScreenSleepCtrl.Instance.PopScreenLockPrevent();
                m_bAllFilesDownloaded = false;

                GameApp.m_bGameDownloading = false;
                // The static target name is set before the scene load so that loading code can
                // read it.
                LoadingBar.m_sLoadingSceneName = "AnimalBand3D";
                TopViewModel.Instance().ShowHideMessageUI(false);
                Application.LoadLevel("LoadingGame");
            }
        }
    }

    void OnClick()
    {
        // The global flag blocks any button from starting a second download while one is running.
        if (GameApp.m_bGameDownloading)
        {
            TopViewModel.Instance().ShowMessageUI(
              TopViewModel.MessageUI_Priority.Critical,
              TopViewModel.MessageUI_BtnType.OnlyConfirm,
              "Game is downloading...",
              null,
              null,
              0,
              null
            );

            return;
        }

        if (GameConfig_IG.instance.IsUseAssetbundle() && !m_bDownloaded)
        {
            if (!m_bDownloadFile)
            {
                m_LoadingBarBg.SetActive(true);
                m_LoadingBar.SetActive(true);
                m_bDownloadFile = true;
                m_bStartDownloadAnimalBandFile = true;
                GameApp.m_bGameDownloading = true;
                iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();
            }
        }
        else
        {
            LoadingBar.m_sLoadingSceneName = "AnimalBand3D";
            Application.LoadLevel("LoadingGame");
        }
    }
}
