/*
 * Opens the game-history and lobby-transaction pages in the shared ArkWebview overlay and closes
 * it from an on-screen button. Each open shows the mask and close button and builds a URL from a
 * configured base plus lobby, account, a fresh token, language and, for game history, the game id.
 * It then disposes the current native web view so ArkWebview.Inst creates a new one, loads the
 * URL, sets margins that leave room for the close button, and shows it. Instance holds whichever
 * component ran Awake last.
 */
using System;
using UnityEngine;
using Ark;
public class CallWebview : MonoBehaviour
{
	private static CallWebview m_Instance;


    //設定網址Server
	private string GameLogURL = string.Empty;
	private string TransLogURL = string.Empty;

    //先存User名稱
	private string sUserName = string.Empty;
	private string Lobby = "?lobby=1";

    //設定語言
    //zh-cn 中文簡體
    //zh-tw 中文繁體
    //en-us 英文
	private string lang = "&lang=en-us";

    public GameObject recordMask;
    public GameObject recordCloseBtn;

    private float screenWidth;
    private float screenHeight = 640f;
    private float xMargin;
    private float yMargin;

    public AudioClip s_Webview_close;


    public static CallWebview Instance
    {
        get
        {
            return m_Instance;
        }
    }

	void Awake() {
        m_Instance = this;
	}

    void Start()
    {
	}



	public void GameHistoryWebview ()
	{
        //先把遊戲紀錄mask效果打開
        setRecordMaskVisible(true);

        //呼叫抓遊戲紀錄的Server網址
        GameLogURL = lannelio.GameConfig_IG.instance.GetIGGameLogURL();
        //抓使用者名稱
        sUserName = ClientNetwork.Instance.m_userClient.userName;

		//載入遊戲場景名稱
		string sceneName = LoadingBar.m_sLoadingSceneName;

        //取得遊戲ID
		int gameId = LobbyGameDef.Instance.GetGameIDBySceneName(sceneName);
		// With base B, user u, token 123456 and game id 7, the final URL is
		// B?lobby=1&account=u&token=123456&gameID=7&lang=en-us.
		string gameID = "&gameID=" + gameId;
		string account = "&account=" + sUserName;

        //持續變動動態驗證碼
		int randomNum = nextToken();
		string token = "&token=" + randomNum;

        //把網址串在一起
		string sURL = GameLogURL + Lobby + account + token + gameID + lang;

        //載入Webview遊戲紀錄
		Ark.ArkWebview.DisposeByStatic();
		Ark.ArkWebview.Inst.LoadUrl (sURL);
        // The top margin converts the close button's height from the 640-unit layout to pixels: on
        // a 1080-pixel screen a 64-unit sprite gives 21.6 + 108, cast to 129.
        Ark.ArkWebview.Inst.SetMargins((int)(Screen.width * 0.02f),
            (int)(Screen.height * 0.02f + recordCloseBtn.GetComponent<UISprite>().height / screenHeight * Screen.height),
            (int)(Screen.width * 0.02f),
            (int)(Screen.height * 0.02f));
		Ark.ArkWebview.Inst.Show ();
	}

    //以下與上面相同
	public void LobbyHistoryWebview ()
	{
        setRecordMaskVisible(true);
		TransLogURL = lannelio.GameConfig_IG.instance.GetIGTransLogURL();
		sUserName = ClientNetwork.Instance.m_userClient.userName;


		string account = "&account=" + sUserName;
		int randomNum = nextToken();
		string token = "&token=" + randomNum;

		string sURL = TransLogURL + Lobby + account + token + lang;

		Ark.ArkWebview.DisposeByStatic();
		Ark.ArkWebview.Inst.LoadUrl (sURL);
        Ark.ArkWebview.Inst.SetMargins((int)(Screen.width * 0.02f),
             (int)(Screen.height * 0.02f + recordCloseBtn.GetComponent<UISprite>().height / screenHeight * Screen.height),
             (int)(Screen.width * 0.02f),
             (int)(Screen.height * 0.02f));
        Ark.ArkWebview.Inst.Show ();
	}

    //產生 100000 ~ 999998 的驗證碼
    private static int nextToken()
    {
        byte[] bytes = new byte[4];
        System.Security.Cryptography.RandomNumberGenerator.Create().GetBytes(bytes);
        // For example, a random value of 900000 leaves remainder 1, giving token 100001.
        return 100000 + (int)(BitConverter.ToUInt32(bytes, 0) % 899999u);
    }

    /// <summary>
    /// 外部Btn
    /// Webview右上角X按鈕
    /// </summary>
    public void onRecordCloseBtnClick()
    {
        //關閉webview會有音樂聲
        if (s_Webview_close != null)
        {
            lannelio.SoundManager.Instance().PlaySoundByOrder(s_Webview_close, 0);
        }

        //把遊戲紀錄mask效果關閉
        setRecordMaskVisible(false);
        //關閉webview
        Ark.ArkWebview.Inst.Hide();

    }

    //初始化，配營幕並定Grid位置
    //進來是於高度跟寬度的比例對位
    private void setRecordMaskVisible(bool isVisible)
    {
        recordMask.SetActive(isVisible);
        recordCloseBtn.SetActive(isVisible);

        if (isVisible)
        {
            screenHeight = 640f;
            // Layout width follows the camera aspect, e.g. 640 × 16/9 ≈ 1137.8 units.
            screenWidth = screenHeight * iG_CameraAspect.Instance.camera.aspect;

            //marginLayout uses pixel
            xMargin = screenWidth * 0.02f;
            yMargin = screenHeight * 0.02f;

            // Offsets the button from the center to the top-right corner: with width 1137.8, a
            // 64-unit sprite and a 22.76 margin, x = 568.9 − 32 − 22.76 ≈ 514.
            float newX = (screenWidth / 2.0f - recordCloseBtn.GetComponent<UISprite>().width / 2- xMargin);
            float newY = (screenHeight / 2.0f -recordCloseBtn.GetComponent<UISprite>().height / 2- yMargin);
            recordCloseBtn.transform.localPosition = new Vector3((int)newX, (int)newY, 0f);
        }

    }
}
