/*
 * Drives the game loading screen for the scene named in the static m_sLoadingSceneName. Start
 * picks one of two background and bar pairs by that scene's game name and resets the static theme
 * state. On its first Update, the script makes sure the lobby game list is set. If the game is
 * opened, it starts an additive async load with activation held back; otherwise it shows a locked
 * message leading back to game selection. Later frames map load progress onto the bar, release
 * activation when the bar is full, and hide the screen once SetGameReady has also been called.
 * Theme data passed to SetMultiThemesInfo shows a theme picker once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Bralefen;
using lannelio;

public class LoadingBar : MonoBehaviour
{
    public GameObject m_ThemeSelectedPanel;
    public GameObject m_DolphinBG;
    public GameObject m_ThreekingdomsBG;
    public GameObject m_FongShenBG;
    public GameObject m_Classic;
    public GameObject m_HighRoller;
    public GameObject m_SuperRoller;

    public GameObject m_oceanking_loadingBg;
    public GameObject m_oceanking_loadingBar;
    public GameObject m_org_loadingBg;
    public GameObject m_org_loadingBar;
    public GameObject m_org_loadingText;

    GameObject m_loadingBg = null;
    GameObject m_loadingBar = null;

    GameObject m_screen;
    public AsyncOperation m_async = null;

    private float m_fProgress;

    const float BAR_X = 1.0f;

    /// <summary>
    /// Set by other code before this screen starts; for example, LobbyAnimalBandBtn sets
    /// AnimalBand3D.
    /// </summary>
    public static string m_sLoadingSceneName = string.Empty;

    /// <summary>
    /// Cleared in Start and set by SetGameReady; together with released activation, it ends the
    /// loading screen.
    /// </summary>
    public static bool m_bGameReady = false;
    private bool m_bLoaded;
    private bool m_bInitGameList;
    private bool m_bStartLoadScene;
    private bool m_bGameOpened;

    /// <summary>
    /// These fields are static so SetMultiThemesInfo can run without an instance. Start resets
    /// them, so theme data only takes effect if it is set after this screen starts.
    /// </summary>
    private static bool m_bMultiThemes = false;
    private static List<ThemeInfo> m_themes = null;
    private static int m_iGameID = 0;

    void Start()
    {
        m_bGameReady = false;

        m_bMultiThemes = false;
        m_themes = null;
        m_iGameID = 0;

        m_org_loadingBg.SetActive(false);
        m_org_loadingBar.SetActive(false);
        m_org_loadingText.SetActive(false);

        m_oceanking_loadingBg.SetActive(false);
        m_oceanking_loadingBar.SetActive(false);

        string sGameName = LobbyGameDef.Instance.GetGameNameBySceneName(m_sLoadingSceneName);
        if (sGameName == "IG_OceanKing2")
        {
            m_loadingBg = m_oceanking_loadingBg;
            m_loadingBar = m_oceanking_loadingBar;
        }
        else
        {
            m_loadingBg = m_org_loadingBg;
            m_loadingBar = m_org_loadingBar;
            m_org_loadingText.SetActive(true);
        }

        m_loadingBg.SetActive(true);
        m_loadingBar.SetActive(false);
        // Initial value only: UpdateProgressing overwrites it from real progress, and the bar
        // stays hidden until then.
        m_fProgress = 0.1f; // starch from 10%

        if (GameConfig_IG.instance.IsSupportMultiTheme())
        {
            m_ThemeSelectedPanel.SetActive(false);
            m_DolphinBG.SetActive(false);
            m_ThreekingdomsBG.SetActive(false);
            m_FongShenBG.SetActive(false);
            m_Classic.SetActive(false);
            m_HighRoller.SetActive(false);
            m_SuperRoller.SetActive(false);
        }

        GameApp.m_bInGame = true;
        GameApp.m_bGameInLoading = true;
    }

    IEnumerator LoadScene()
    {
        // With activation disabled, Unity holds the async load at 0.9 progress until
        // UpdateProgressing allows activation.
        yield return new WaitForEndOfFrame();
        m_async = Application.LoadLevelAdditiveAsync(m_sLoadingSceneName);

        m_async.allowSceneActivation = false;
        yield return m_async;
    }

    void Update()
    {
        // The loading screen root is looked up by name each frame until found; UpdateProgressing
        // hides it when loading completes.
        if (m_screen == null)
        {
            m_screen = GameObject.Find("UIRoot_GameLoadingScreen");
        }

        // The bar only moves for an opened game whose load has started.
        if (m_async != null && m_bGameOpened)
        {
            float fLoading = m_async.progress * BAR_X;

            UpdateProgressing(fLoading);
        }

        // Runs once. If the game list is already set, it is reused and this scene is still
        // checked for being opened.
        if (!m_bInitGameList)
        {
            if (!LobbyGameDef.Instance.IsInitGameList())
            {
                LobbyGameDef.Instance.SetGameList(ClientNetwork.Instance.m_userClient.GameList);

                if (LobbyGameDef.Instance.IsGameOpenedBySceneName(m_sLoadingSceneName))
                {
                    m_bGameOpened = true;
                }
            }
            else if (LobbyGameDef.Instance.IsGameOpenedBySceneName(m_sLoadingSceneName))
            {
                m_bGameOpened = true;
            }

            m_bInitGameList = true;

            if (m_bGameOpened)
            {
                StartCoroutine(LoadScene());
            }
            else
            {
                // A locked game never starts loading, and confirming the message calls
                // OnReturnLobby.
                TopViewModel.Instance().ShowMessageUI(
                  TopViewModel.MessageUI_Priority.Critical,
                  TopViewModel.MessageUI_BtnType.OnlyConfirm,
                  "Game locked. Please contact with the Customer Service for support.",
                  OnReturnLobby,
                  null,
                  0,
                  null
                );
            }
        }

        if (GameConfig_IG.instance.IsSupportMultiTheme())
        {
            if (m_bMultiThemes)
            {
                // The flag is cleared before showing the panel, so the panel is built once for
                // each SetMultiThemesInfo call that sets it.
                m_bMultiThemes = false;

                _ShowMultiThemesPanel();
            }
        }
    }

    private void UpdateProgressing(float fProgress)
    {
        if (m_bLoaded)
        {
            return;
        }

        if (m_loadingBg != null)
        {
            m_loadingBg.SetActive(true);
        }

        if (m_loadingBar != null)
        {
            m_loadingBar.SetActive(true);

            // Progress tops out at 0.9 while activation is held, so 0 to 0.9 is stretched to 0 to
            // 1; for example, 0.45 gives 0.5. Values above 0.9 keep the last scale.
            if (fProgress <= 0.9f)
            {
                m_fProgress = (fProgress * BAR_X) / 0.9f;
            }

            // Any small nonzero value is raised to 0.0396 so the bar is visibly wider than
            // nothing; exactly 0 stays 0.
            if (m_fProgress > 0 && m_fProgress < 0.0396f)
            {
                m_fProgress = 0.0396f;
            }

            m_loadingBar.transform.localScale = new Vector3(m_fProgress, m_loadingBar.transform.localScale.y, m_loadingBar.transform.localScale.z);

            // This check runs before activation is released below, so the screen hides at the
            // earliest on the frame after the bar fills, and only once SetGameReady has been
            // called.
            if (m_bGameReady && m_async.allowSceneActivation)
            {
                m_screen.SetActive(false);
                m_bLoaded = true;
            }

            // When progress reaches 0.9, the stretched value reaches BAR_X, and this releases
            // scene activation.
            if (m_fProgress >= BAR_X)
            {
                m_async.allowSceneActivation = true;
            }
        }
    }

    /// <summary>
    /// Called from outside once the loaded game is ready; it also clears the global in-loading
    /// flag.
    /// </summary>
    public static void SetGameReady()
    {
        m_bGameReady = true;
        GameApp.m_bGameInLoading = false;
    }

    /// <summary>
    /// Clears both global flags before asking the network client to return to game selection.
    /// </summary>
    void OnReturnLobby()
    {
        GameApp.m_bInGame = false;
        GameApp.m_bGameInLoading = false;

        ClientNetwork.Instance.OnReturnSelectGame();
    }

    public static void SetMultiThemesInfo(List<ThemeInfo> themes, string sGameName)
    {
        if (!GameConfig_IG.instance.IsSupportMultiTheme())
        {
            return;
        }

        m_themes = themes;
        // Only more than one theme triggers the picker, and only then is the game ID looked up to
        // choose the background.
        if (m_themes.Count > 1)
        {
            m_bMultiThemes = true;
            m_iGameID = LobbyGameDef.Instance.GetGameIDByGameName(sGameName);
        }
    }

    void _ShowMultiThemesPanel()
    {
        if (!GameConfig_IG.instance.IsSupportMultiTheme())
        {
            return;
        }

        if (m_ThemeSelectedPanel != null)
        {
            m_ThemeSelectedPanel.SetActive(true);
            m_Classic.SetActive(true);
            m_HighRoller.SetActive(true);
            m_SuperRoller.SetActive(true);

            LobbyThemeSelectedBtn Classic = m_Classic.GetComponent<LobbyThemeSelectedBtn>();
            LobbyThemeSelectedBtn HighRoller = m_HighRoller.GetComponent<LobbyThemeSelectedBtn>();
            LobbyThemeSelectedBtn SuperRoller = m_SuperRoller.GetComponent<LobbyThemeSelectedBtn>();
            // Exactly two themes use two buttons at 190 and -190. Otherwise the first three themes
            // fill buttons at 280, 0 and -280, and any further themes are not shown.
            if (m_themes.Count == 2)
            {
                Classic.SetThemeName(m_themes[0].themeName);
                HighRoller.SetThemeName(m_themes[1].themeName);
                m_Classic.transform.localPosition = new Vector3(190, m_Classic.transform.localPosition.y, m_Classic.transform.localPosition.z);
                m_HighRoller.transform.localPosition = new Vector3(-190, m_HighRoller.transform.localPosition.y, m_HighRoller.transform.localPosition.z);
                m_SuperRoller.SetActive(false);
            }
            else
            {
                Classic.SetThemeName(m_themes[0].themeName);
                HighRoller.SetThemeName(m_themes[1].themeName);
                SuperRoller.SetThemeName(m_themes[2].themeName);
                m_Classic.transform.localPosition = new Vector3(280, m_Classic.transform.localPosition.y, m_Classic.transform.localPosition.z);
                m_HighRoller.transform.localPosition = new Vector3(0, m_HighRoller.transform.localPosition.y, m_HighRoller.transform.localPosition.z);
                m_SuperRoller.transform.localPosition = new Vector3(-280, m_SuperRoller.transform.localPosition.y, m_SuperRoller.transform.localPosition.z);
            }

            // Two specific game IDs each select their own background; every other ID gets the
            // third background.
            if (m_iGameID == 3206)
            {
                m_DolphinBG.SetActive(true);
            }
            else if (m_iGameID == 3203)
            {
                m_ThreekingdomsBG.SetActive(true);
            }
            else
            {
                m_FongShenBG.SetActive(true);
            }
        }
    }
}
