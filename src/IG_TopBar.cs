/*
 * Runs the top bar of the lobby (m_iMode 0) and game (m_iMode 1) screens: the credit counter, the
 * home, info and speaker buttons, and the settings menu. The small IG_TopBarHomeBtn,
 * IG_TopBarInfoBtn and IG_TopBarSpeakerBtn scripts only raise static flags on click, and Update
 * consumes those flags on a later frame. Each Update also matches the NGUI buttons to the disable
 * flags that SetAllBtnsDisable and the other setters write. Start reads the config strings once,
 * and a value of "0" later hides the matching menu entry. Credit changes go to the
 * IG_NumberAnimation on the "Credit/Number" child.
 */
using UnityEngine;
using lannelio;
public class IG_TopBar : MonoBehaviour
{
    /// <summary>
    /// These static click flags are shared by every IG_TopBar instance. The first Update that sees
    /// a flag set clears it, so one click is handled once.
    /// </summary>
    public static bool m_bSpeakerClicked = false;
    public static bool m_bHomeClicked;
    public static bool m_bInfoClicked;
    GameObject m_Number;
    /// <summary>
    /// The mute state is static, so it carries over to later top bars. Start calls SetSpeakerState
    /// to apply it again to the sound and the button visuals.
    /// </summary>
    static bool m_bMusicMute;
    /// <summary>
    /// These config strings are filled in Start. The value "0" hides the password, customer service
    /// or social entry, or the plus button when it is ScoreWeb.
    /// </summary>
    private string Password = string.Empty;
    private string CustomerService = string.Empty;
    private string Social = string.Empty;

    private string ScoreWeb = string.Empty;

    UIButton m_HomeUIButton;
    UIButton m_InfoUIButton;
    UIButton m_SpeakerOnUIButton;
    UIButton m_SpeakerOffUIButton;
    /// <summary>
    /// These disable flags are only stored by the setters. Update turns them into button states on
    /// the next frame.
    /// </summary>
    bool m_bHomeBtnDisable = false;
    bool m_bInfoBtnDisable = false;
    bool m_bSpeakerBtnDisable = false;

    InfoBtnClickedCB m_InfoBtnClickedCB;
    HomeBtnClickedCB m_HomeBtnClickedCB;

	/// <summary>
	/// Settingclick opens the lobby menu for 0 and the game menu for 1. Any other value opens no
	/// menu. Start treats every value other than 0 like the game bar.
	/// </summary>
	public int m_iMode = 1;

	public GameObject m_lobby_up_bar;
	public GameObject m_game_up_bar;
	public GameObject m_social;
	public GameObject m_customerService;
	public GameObject m_systemnewbtn;
	public GameObject m_speaker;
	public GameObject m_history;
	public GameObject m_closebutton;
	public GameObject m_settingBtn;
	public GameObject m_plus;
	public GameObject m_record;
	public GameObject m_Password;

	UIButton m_Setting;

	bool m_bSettingDisable = false;

	public AudioClip s_Webview_open;
	public AudioClip s_close;

	// Use this for initialization
	void Start()
	{
		// This restores the static mute state before the buttons are used. It also caches the
		// speaker on and off buttons that Update needs.
		SetSpeakerState();

		Transform CreditTrans = this.gameObject.transform.Find("Credit");

		if (CreditTrans != null)
		{
			CreditTrans.gameObject.SetActive(true);
		}

		// In the lobby the info and home buttons are hidden, but their UIButton references are
		// still cached so Update can switch their enabled state.
		if (m_iMode == 0)
		{
			Transform Info = this.gameObject.transform.Find("InfoBtn");
			if (Info != null)
			{
				Info.gameObject.SetActive(false);

				if (m_InfoUIButton == null)
				{
					m_InfoUIButton = Info.gameObject.GetComponent<UIButton>();
				}
			}

			Transform Home = this.gameObject.transform.Find("HomeBtn");
			if (Home != null)
			{
				Home.gameObject.SetActive(false);

				if (m_HomeUIButton == null)
				{
					m_HomeUIButton = Home.gameObject.GetComponent<UIButton>();
				}
			}
		}
		else
		{
			Transform Info = this.gameObject.transform.Find("InfoBtn");
			if (Info != null)
			{
				Info.gameObject.SetActive(true);

				if (m_InfoUIButton == null)
				{
					m_InfoUIButton = Info.gameObject.GetComponent<UIButton>();
				}
			}

			Transform Home = this.gameObject.transform.Find("HomeBtn");
			if (Home != null)
			{
				Home.gameObject.SetActive(true);

				if (m_HomeUIButton == null)
				{
					m_HomeUIButton = Home.gameObject.GetComponent<UIButton>();
				}
			}

			Transform Setting = this.gameObject.transform.Find("Setting");
			if (Setting != null)
			{
				if (m_Setting == null)
				{
					m_Setting = Setting.gameObject.GetComponent<UIButton>();

				}

			}

			// The game bar hides m_systemnewbtn, while the lobby bar leaves it as set up in the
			// scene.
			m_systemnewbtn.SetActive(false);

		}


		m_speaker.SetActive (false);
		// The config values are read only here. Config changes after Start do not reach this top
		// bar.
		ScoreWeb = GameConfig_IG.instance.GetScoreWeb();
		Password = GameConfig_IG.instance.GetPassword();
		CustomerService = GameConfig_IG.instance.GetCustomerService();
		Social=GameConfig_IG.instance.GetSocial();
		if (m_iMode == 0)
		{

			// In the lobby, a ScoreWeb value of "0" hides the plus button and disables the credit
			// background button. In the game bar the plus button is always hidden.
			if ( ScoreWeb == "0")
			{
				m_plus.SetActive(false);

				GameObject hasScoreBtn = GameObject.Find ("Credit/CreditBg");
				hasScoreBtn.GetComponent<UIButton>().isEnabled = false;
			}
		}
		else
		{
			m_plus.SetActive(false);

		}
	}

	// Update is called once per frame
	void Update()
	{

		if (m_bSpeakerClicked)
		{
			// The flag is cleared before the disable check. A click made while the button is
			// disabled is dropped, not queued for later.
			m_bSpeakerClicked = false;
			if (!m_bSpeakerBtnDisable)
				OnSpeakerClicked();
		}

		if (m_bHomeClicked)
		{
			m_bHomeClicked = false;
			if (!m_bHomeBtnDisable)
				OnHomeBtnClicked();
		}

		if (m_bInfoClicked)
		{
			m_bInfoClicked = false;
			if (!m_bInfoBtnDisable)
				OnInfoBtnClicked();
		}
		// This runs every frame and sets each UIButton's enabled state from its disable flag.
		if (m_bHomeBtnDisable)
		{
			m_HomeUIButton.isEnabled = false;
		}
		else
		{
			// If the home button was never found, the method returns here, and the info and
			// speaker sync is skipped for this frame.
			if(m_HomeUIButton==null)
			{
				return;
			}
			if (!m_HomeUIButton.isEnabled)
			{
				m_HomeUIButton.isEnabled = true;
			}
		}

		if (m_bInfoBtnDisable)
		{
			m_InfoUIButton.isEnabled = false;
		}
		else
		{
			if (!m_InfoUIButton.isEnabled)
			{
				m_InfoUIButton.isEnabled = true;
			}
		}

		// The speaker buttons are shown as Disabled and their components are switched off, not
		// greyed through isEnabled. Re-enabling keys off the on button's state only.
		if (m_bSpeakerBtnDisable)
		{
			m_SpeakerOnUIButton.SetState(UIButtonColor.State.Disabled, true);
			m_SpeakerOffUIButton.SetState(UIButtonColor.State.Disabled, true);
			m_SpeakerOnUIButton.enabled = false;
			m_SpeakerOffUIButton.enabled = false;
		}
		else
		{
			if (!m_SpeakerOnUIButton.isEnabled)
			{
				m_SpeakerOnUIButton.SetState(UIButtonColor.State.Normal, true);
				m_SpeakerOffUIButton.SetState(UIButtonColor.State.Normal, true);
				m_SpeakerOnUIButton.enabled = true;
				m_SpeakerOffUIButton.enabled = true;
			}
		}
	}

	public void SetMoneyNow(int iMoney)
	{
		// The result is null when "Credit/Number" or its IG_NumberAnimation is missing. The Set
		// methods then do nothing.
		IG_NumberAnimation MoneyAnimation = GetMoneyAnimation();

		if (MoneyAnimation != null)
		{
			MoneyAnimation.SetTargetNumberNow((double)iMoney);
		}
	}

	public void SetMoney(int iMoney)
	{
		IG_NumberAnimation MoneyAnimation = GetMoneyAnimation();

		if (MoneyAnimation != null)
		{
			MoneyAnimation.SetTargetNumber((double)iMoney);
		}
	}

	public void SetMoneyRollingTime(double dRollingTime)
	{
		IG_NumberAnimation MoneyAnimation = GetMoneyAnimation();

		if (MoneyAnimation != null)
		{
			MoneyAnimation.SetRollingTime(dRollingTime);
		}
	}

	public void AddMoneyNow(int iAddMoney)
	{
		IG_NumberAnimation MoneyAnimation = GetMoneyAnimation();
		MoneyAnimation.AddTargetNumberNow((double)iAddMoney);
	}


	public void AddMoney(int iAddMoney)
	{
		IG_NumberAnimation MoneyAnimation = GetMoneyAnimation();
		MoneyAnimation.AddTargetNumber((double)iAddMoney);
	}

	public void SetFinishRollingCB(FinishRollingCB cb)
	{
		IG_NumberAnimation MoneyAnimation = GetMoneyAnimation();
		MoneyAnimation.SetFinishRollingCB(cb);
	}
	/// <summary>
	/// The "Credit/Number" object is looked up once and cached, but its component is fetched again
	/// on every call.
	/// </summary>
	IG_NumberAnimation GetMoneyAnimation()
	{
		IG_NumberAnimation IG_MoneyAnimation = null;

		if (m_Number == null)
		{
			Transform NumberTrans = this.gameObject.transform.Find("Credit/Number");

			if (NumberTrans != null)
			{
				m_Number = NumberTrans.gameObject;
			}
		}

		if (m_Number != null)
		{
			IG_MoneyAnimation = m_Number.GetComponent<IG_NumberAnimation>();
		}

		return IG_MoneyAnimation;
	}

	void OnSpeakerClicked()
	{
		// Flipping the static mute flag affects every top bar that is created afterwards.
		m_bMusicMute = !m_bMusicMute;


		SetSpeakerState();
	}

	void SetSpeakerState()
	{
			// Sound and music mute are pushed to SoundManager only when a ClientNetwork instance
			// exists, but the speaker visuals are updated either way.
			if (ClientNetwork.IsInstanceExist())
			{
				SoundManager.Instance().SetSoundMute(m_bMusicMute);
				SoundManager.Instance().SetMusicMute(m_bMusicMute);
			}
			Transform SpeakerTrans = this.gameObject.transform.Find("Setting/Speaker");
			if (SpeakerTrans != null)
			{
				GameObject SpeakerGameObject = SpeakerTrans.gameObject;
				SpeakerGameObject.SetActive(true);

				Transform SpeakerOnTrans = SpeakerGameObject.transform.Find("OnBtn");
				if (SpeakerOnTrans != null)
				{
					if (m_SpeakerOnUIButton == null)
					{
						m_SpeakerOnUIButton = SpeakerOnTrans.gameObject.GetComponent<UIButton>();
					}
					// Only one of OnBtn and OffBtn is active at a time. When muted, OffBtn is
					// shown.
					if (m_bMusicMute)
					{
						SpeakerOnTrans.gameObject.SetActive(false);
					}
					else
					{
						SpeakerOnTrans.gameObject.SetActive(true);
					}
				}

				Transform SpeakerOffTrans = SpeakerGameObject.transform.Find("OffBtn");
				if (SpeakerOffTrans != null)
				{
					if (m_SpeakerOffUIButton == null)
					{
						m_SpeakerOffUIButton = SpeakerOffTrans.gameObject.GetComponent<UIButton>();
					}
					if (m_bMusicMute)
					{
						SpeakerOffTrans.gameObject.SetActive(true);
					}
					else
					{
						SpeakerOffTrans.gameObject.SetActive(false);
					}
				}
		}
	}

	public void SetAllBtnsDisable(bool bDisable)
	{
		SetHomeBtnDisable(bDisable);
		SetInfoBtnDisable(bDisable);
		SetSpeakBtnDisable(bDisable);
		SetSettingDisable(bDisable);
	}
	public void SetHomeBtnDisable(bool bDisable)
	{
		// GameApp.m_bGameInProcessingByHomeBtn is written only when the home flag actually
		// changes, so it always mirrors m_bHomeBtnDisable.
		if (m_bHomeBtnDisable != bDisable)
		{
			m_bHomeBtnDisable = bDisable;
			GameApp.m_bGameInProcessingByHomeBtn = bDisable;
		}
	}

	public void SetInfoBtnDisable(bool bDisable)
	{
		m_bInfoBtnDisable = bDisable;
	}

	public void SetSpeakBtnDisable(bool bDisable)
	{
		m_bSpeakerBtnDisable = bDisable;
	}

	public void SetSettingDisable(bool bDisable)
	{

		// The Setting button is looked up lazily, because this may be called before Start (where
		// game mode caches it) or in lobby mode.
		if (m_Setting == null)
		{
			Transform SettingTrans = this.gameObject.transform.Find("Setting");
			if (SettingTrans != null)
			{
				m_Setting = SettingTrans.gameObject.GetComponent<UIButton>();
			}
		}

		if (m_Setting != null)
		{
			if (bDisable)
			{
				// Disabling the settings button also closes the game menu, whatever the mode.
				SettingGameMeun(false);
				m_Setting.isEnabled = false;
			}
			else
			{
				m_Setting.isEnabled = true;
			}
		}
	}
	void OnHomeBtnClicked()
	{
		if (m_HomeBtnClickedCB != null)
		{
			// The registered callback runs first, then the click sound plays, and then
			// ClientNetwork returns to game selection.
			m_HomeBtnClickedCB();
		}
		if (SoundManager.Instance() != null)
		{
			AudioClip tempAudio = SoundManager.Instance().GetSoundFromDic(IG_ResourceLoad.SOUND_SYSTEM_DEF_BTN_CLICKED);
			if (tempAudio != null)
			{
				SoundManager.Instance().PlaySoundByOrder(tempAudio);
			}
		}
		ClientNetwork.Instance.OnReturnSelectGame();
	}

	public void SetHomeBtnClickedCB(HomeBtnClickedCB cb)
	{
		m_HomeBtnClickedCB = cb;
	}

	void OnInfoBtnClicked()
	{
		if (m_InfoBtnClickedCB != null)
		{
			m_InfoBtnClickedCB();
		}
	}

	public void SetInfoBtnClickedCB(InfoBtnClickedCB cb)
	{
		m_InfoBtnClickedCB = cb;
	}

	public void SettingButton()
	{
		AudioClip tempAudio = SoundManager.Instance().GetSoundFromDic(IG_ResourceLoad.SOUND_SYSTEM_DEF_BTN_CLICKED);
		if (tempAudio != null)
		{
			SoundManager.Instance().PlaySoundByOrder(tempAudio);
		}
		//點去(true)、點回(false)
		Settingclick(true);
	}

	public void Settingclick(bool _tf)
	{
		// SettingButton always passes true to open the menu, and CloseButton passes false to close
		// it.
		switch (m_iMode)
		{
			case 0:
				SettingLobbyMeun(_tf);
				break;
			case 1:
				SettingGameMeun(_tf);
				break;
		}
	}

	void SettingLobbyMeun(bool _tf)
	{
		m_lobby_up_bar.SetActive(_tf);
		m_speaker.SetActive(_tf);
		// Entries whose config is "0" are only ever hidden here and never shown again. The other
		// entries follow _tf.
		if (CustomerService == "0")
		{
			m_customerService.SetActive(false);
		}
		if (Social == "0")
		{
			m_social.SetActive(false);
		}

		m_closebutton.SetActive(_tf);
		m_record.SetActive(_tf);
		// The settings button stays disabled while its menu is open, so the close button is the
		// only way back.
		m_settingBtn.GetComponent<UIButton>().isEnabled = !_tf;
		if (Password == "0")
		{
			m_Password.SetActive(false);
		}

	}

	void SettingGameMeun(bool _tf)
	{
		m_game_up_bar.SetActive(_tf);
		m_speaker.SetActive(_tf);
		m_history.SetActive(_tf);

		m_closebutton.SetActive(_tf);
		// As in the lobby menu, the settings button is disabled for as long as the game menu is
		// open.
		m_settingBtn.GetComponent<UIButton>().isEnabled = !_tf;
	}

	public void CloseButton()
	{

			if (s_close != null)
			{
				SoundManager.Instance().PlaySoundByOrder(s_close);
			}
			// Closing goes through Settingclick, so m_iMode picks whether the lobby or the game
			// menu is closed.
			Settingclick(false);
	}

	public void OpenGameHistory()
	{
		if (s_Webview_open != null)
		{
			SoundManager.Instance().PlaySoundByOrder(s_Webview_open);
		}
		CallWebview.Instance.GameHistoryWebview();
	}

	public void OpenLobbyHistory()
	{
		if (s_Webview_open != null)
		{
			SoundManager.Instance().PlaySoundByOrder(s_Webview_open);
		}
		CallWebview.Instance.LobbyHistoryWebview();
	}

	public void OpenURL()
	{
		// Only the lobby bar opens the external page. In game mode this does nothing.
		if (m_iMode == 0)
		{
			Application.OpenURL("https://mobile-casino.example/");
		}
	}
}
