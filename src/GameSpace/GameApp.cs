using UnityEngine;

#if true // family
using GameSpace;
using System;

using CGZ;
using lannelio;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Bralefen.User;
using System.Xml.Serialization;

using UnityEngine;

using DG;
using DG.Tweening;

using We5CsvReader;

#endif // family

public class GameApp : MonoBehaviour
{
    public bool openDebugConsole = false;
	//init necessary matter
    public static bool m_bGameInLoading = false;
    public static bool m_bGameInProcessingByHomeBtn = false;
    public static  bool m_bInGame = false;
	public static bool m_bGameDownloading = false;
	public static bool m_bEnableEscapeKey = true;

	private bool m_bQuit = false;
    public static bool m_bCheckNetwork = false;
    private double m_dRestCheckNetworkStateTime = 0;
    private bool m_bRestCheckNetworkStateTime = false;
    GameStateBase CreateGameState(GameState gameState)
    {
        switch (gameState)
        {
            case GameState.GS_LOGIN:
                return new LoginGameState();

            case GameState.GS_PLAY:
                return new PlayGameState();
                
            case GameState.GS_EXIT:
                return new ExitGameState();
            
            default:
                return null;
        }
    }
    
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start()
    {
		GameStateManager.CreateInstance();
		GameStateManager.Instance.createMethod += CreateGameState;
		GameStateManager.Instance.ForceGCOnStateInit = true;

		PoolObjectManager.CreateInstance();
		ClientNetwork.CreateInstance();

		ResourceManager.CreateInstance();

		GameStateManager.Instance.NextState = GameState.GS_LOGIN;
		DebugConsole.IsOpen = false;
		DebugConsole.RegisterCommand("Login", CallLoginFunction);
    }

	//add default login function
	public object CallLoginFunction (params string[] args) 
	{

		return true;
	}

    // Update is called once per frame
	void Update()
	{
		if (m_bQuit) return;

		GameStateManager.Instance.Update();
		ClientNetwork.Instance.Update();

		if (Input.GetKeyUp(KeyCode.Escape))
		{
            if (TopViewModel.Instance().IsShowMessageUI())
			{
				TopViewModel.Instance().ExecuteDefaultCB();
			}
            else if (m_bEnableEscapeKey && CheckVersion.m_bCheckVersionSuccess
                && ClientNetwork.Instance.m_iDoReconnect == 0)
            {
				if (m_bInGame)
				{
					if (m_bGameInLoading || m_bGameInProcessingByHomeBtn)
					{
						if(m_bGameInProcessingByHomeBtn)
						{
							TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, 
								TopViewModel.MessageUI_BtnType.OnlyConfirm, "Game in progress. You may return to lobby after the game.", _OnCloseMsgUI);
						}
					}
					else
					{
						OnReturnLobby();
					}
				}
				else
				{
                    string msg = lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.WANT_QUIT);
					TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                        TopViewModel.MessageUI_BtnType.YesNo, 
						msg, OnQuit, _OnCloseMsgUI);
				}
            }
        }

        if (m_bCheckNetwork)
        {
            m_bCheckNetwork = false;
            if (ClientNetwork.Instance.reLoginCount >= ClientNetwork.Instance.MAX_RECONNECT_TIMES)
            {
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
                    TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg
                    (lannelio.GameErrorCode.DISCONNECTED_NETWORK_FAILED), OnReturnLogin);

                IG_ErrorMessageUI.Instance().ShowUI(false);
                ClientNetwork.Instance.m_iDoReconnect = 0;
                ClientNetwork.Instance.reLoginCount = 0;
                ClientNetwork.Instance.m_bCheckNetwork = false;
			}
			else
			{
                ClientNetwork.Instance.m_iCheckNetworkState = 1;
				ClientNetwork.Instance.reLoginCount++;
                m_bRestCheckNetworkStateTime = true;
			}
        }

        if(m_bRestCheckNetworkStateTime)
        {
            m_dRestCheckNetworkStateTime += Time.deltaTime;
            if (m_dRestCheckNetworkStateTime >= ClientNetwork.Instance.DELAY_TIME_PER_RECONNECT)
            {
                m_dRestCheckNetworkStateTime = 0;
                m_bRestCheckNetworkStateTime = false;

                StartCoroutine(CheckNetwork());
            }
        }
	}

	private IEnumerator CheckNetwork()
	{
		int iRandNum = UnityEngine.Random.Range(100000, 999999);
		string sAssetbundleIP_Port = GameConfig_IG.instance.GetAssetbundleIP() + ":" + GameConfig_IG.instance.GetAssetbundlePort();
		string sAssetbundleFolder = GameConfig_IG.instance.GetAssetbundleFolder();
		string sUrl = "http://" + sAssetbundleIP_Port + "/" + sAssetbundleFolder + "/IGLobbyMobileVersion2.xml";
		string request_url = sUrl + "?" + iRandNum.ToString();
		var www = new WWW(request_url);
		yield return www;

		if(www.error != null)
		{
			ClientNetwork.Instance.m_iCheckNetworkState = 0;
		}
		else
		{
			ClientNetwork.Instance.m_iCheckNetworkState = 2;
		}
	}

	private void _OnCloseMsgUI()
	{
		GameEngine.Instance().checkAddMoneyMsg();
	}

	private void OnQuit()
	{
		m_bQuit = true;
		ClientNetwork.Instance.Disconnect();
		Application.LoadLevel("LobbyExit");
	}

	private void OnReturnLobby()
	{
		ClientNetwork.Instance.LeaveGame();
		ClientNetwork.Instance.OnReturnSelectGame();
	}

	public void OnReturnLogin()
	{
		ClientNetwork.Instance.OnReturnLogin();
	}
	
	void OnDestroy()
	{
		ClientNetwork.DestroyInstance();
		PoolObjectManager.DestroyInstance();
		GameStateManager.DestroyInstance();

		ResourceManager.DestroyInstance();
		CSVDataManager.DestroyInstance();
    }
};

class My
{
    public void ThreadTest()
    {
        MonoBehaviour.print("Run.. ");
    }
}

namespace GameSpace
{
    public class GameDefine
    {
        public static  readonly string GAME_NAME = "MobileLobby";
        public static  readonly string GAME_TITLE = "MobileLobby";
        public static  readonly short GAME_ID = 2;
        public static  readonly Bralefen.Types.ReleaseVersion RELEASE_VERSION = new Bralefen.Types.ReleaseVersion
            (Bralefen.Types.CountryId.CHINA, Bralefen.Types.ReleaseVersion.PhaseType.FORMAL, 8);
    }
}
