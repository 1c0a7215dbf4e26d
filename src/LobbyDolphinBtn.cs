/*
 * Button that opens Dolphin_MG through the LoadingGame scene. When asset bundles are in use and
 * this game is not marked as downloaded, a click shows a loading bar, flags a global download and
 * keeps the screen awake. Update then starts the download through the LobbyDownloader on
 * m_gameObject, scales the bar by its progress and, once the downloader reports finished, clears
 * those flags and loads the game. Otherwise the click loads the game directly.
 */
using UnityEngine;

public class LobbyDolphinBtn: MonoBehaviour {

	public GameObject m_gameObject;
	bool m_bDownloadFile = false;
    bool m_bStartDownloadDolphinMGFile = false;
	bool m_bStartRunDownloadDolphinBGFile = false;
	bool m_bAllFilesDownloaded = false;
	int m_iAllFileDownloadedDelayCount = 0;
    WWW m_Dolphin_MG_Download = null;
	WWW m_Dolphin_BG_Download = null;
	static bool m_bDownloaded = false;
	GameObject m_LoadingBar;
	GameObject m_LoadingBarBg;
	float m_fProgress = 0;

	LobbyDownloader m_lobbyDownloader = null;

	void Start()
	{
		if (m_gameObject != null)
		{
			m_lobbyDownloader = m_gameObject.GetComponent<LobbyDownloader>();
		}

		m_fProgress = 0.0f;
		m_iAllFileDownloadedDelayCount = 0;
		// The children LoadingBarBg and LoadingBar must exist under this button; both stay hidden
		// until a download begins.
		Transform tmp_tran = gameObject.transform.Find("LoadingBarBg");
		m_LoadingBarBg = tmp_tran.gameObject;
		m_LoadingBarBg.SetActive(false);
		tmp_tran = gameObject.transform.Find("LoadingBar");
		m_LoadingBar = tmp_tran.gameObject;
		m_LoadingBar.SetActive(false);
	}

	void Update () {

		//ongoing process for download
		if (m_bDownloadFile)
		{
            if (m_bStartDownloadDolphinMGFile)
            {
                // Cleared first, so the download is requested only once even though this block
                // runs every frame.
                m_bStartDownloadDolphinMGFile = false;
                m_lobbyDownloader.StartAssetbundleDownload("Dolphin_MG");                
            }

			m_fProgress = 0;
			// Progress is read fresh each frame and used directly as the bar's x scale; a value of
			// 0.5 gives a scale of 0.5.
			m_fProgress += m_lobbyDownloader.GetProcess() * 1;
			m_LoadingBar.transform.localScale = new Vector3(1 * m_fProgress, m_LoadingBar.transform.localScale.y, m_LoadingBar.transform.localScale.z);
		}

		// Checked every frame only while a download started by this button is running.
		if(m_bDownloadFile && m_lobbyDownloader.IsDownloadFinished())
		{
			// The count starts at 0 and only goes up, so the check below passes on the first
			// finished frame.
			m_iAllFileDownloadedDelayCount++;
			m_LoadingBar.transform.localScale = new Vector3(1 * m_fProgress, m_LoadingBar.transform.localScale.y, m_LoadingBar.transform.localScale.z);
			if (m_iAllFileDownloadedDelayCount >= 1)
			{
				// Pops the screen-lock prevention pushed in OnClick and clears the global flag, so
				// other buttons can start downloads again.
				iG_ScreenSleepCtrl.Instance.PopScreenLockPrevent();
				m_bAllFilesDownloaded = false;
				GameApp.m_bGameDownloading = false;
				
				// Load Game List
				LoadingBar.m_sLoadingSceneName = "Dolphin_MG";
                TopViewModel.Instance().ShowHideMessageUI(false);
				Application.LoadLevel("LoadingGame");
			}//if
		}
	}//end of func
	

	//Auto call function by the framework in NGUI
	void OnClick()
	{
		// Any game download in progress, from this button or another, blocks the click with a
		// message.
		if (GameApp.m_bGameDownloading)
		{
			TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, "Game is downloading...");
			return;
		}
		if(lannelio.GameConfig_IG.instance.IsUseAssetbundle() && m_bDownloaded == false )
		{
			// The download itself begins on the next Update, not here; m_bDownloadFile keeps it
			// from being restarted.
			if (!m_bDownloadFile)
			{
                m_LoadingBarBg.SetActive(true);
                m_LoadingBar.SetActive(true);
				m_bDownloadFile = true;
                m_bStartDownloadDolphinMGFile = true;
				GameApp.m_bGameDownloading = true;
				iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();
			}
		}
		else
		{
			//use normal route to go game
			LoadingBar.m_sLoadingSceneName = "Dolphin_MG";
			Application.LoadLevel("LoadingGame");
		}
	}//end of func

}//end of class
