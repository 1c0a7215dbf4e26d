/*
 * Tests the account pages: the game and lobby history web views, the change-password dialog with
 * its SOAP post, and sound options kept in option.cfg. Each test starts from LogIn or Start,
 * builds the objects it needs by hand, and drives them with presses and host frames. It then
 * checks what a user would see: label text, active flags, and the web view's url and visibility.
 * The password tests share m_chpwBtn and m_dialog, which ChangePasswordScene sets, so it must run
 * before Submit or Shown. Each of them also installs a TestWeb.OnPost handler before submitting,
 * so the handler supplies the server's reply.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Kogarasi.WebView;
using lannelio;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static AppWorld;

public class AccountPagesTests
{
	/// <summary>The page the web view was last given; there is no web view on this platform.</summary>
	class ShownWebView : Ark.ArkWebview
	{
		/// <summary>
		/// Reads the static webview held by Ark.ArkWebview and casts it to WebViewNull; the cast
		/// throws if any other kind of web view is in place.
		/// </summary>
		public static WebViewNull Current { get { return (WebViewNull)webview; } }
	}

	[Fact]
	public void TheHistoryButtonsOpenTheLogPagesWithTheAccountAndAToken()
	{
		LogIn();
		// The loading scene name is set before the pages open; the game log URL checked below
		// carries gameID=3802 with this name in place.
		LoadingBar.m_sLoadingSceneName = "Roulette";
		GameObject go = Off(new GameObject("RecordView"));
		CallWebview record = go.AddComponent<CallWebview>();
		record.recordMask = Node(go, "Mask");
		UISprite close = Add<UISprite>(go, "CloseBtn");
		close.width = close.height = 60;
		// The close press reaches CallWebview only through this EventDelegate, which names
		// onRecordCloseBtnClick; the button has no other link to the view.
		close.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(record, "onRecordCloseBtnClick"));
		record.recordCloseBtn = close.gameObject;
		go.SetActive(true);

		CallWebview.Instance.GameHistoryWebview();
		Assert.True(record.recordMask.activeSelf && close.gameObject.activeSelf && ShownWebView.Current.visible);
		// The token must be six digits with no leading zero, so 123456 passes but 012345 does not,
		// and the URL must end with the language.
		Assert.Matches(@"/GameLog\.aspx\?lobby=1&account=player1&token=[1-9][0-9]{5}&gameID=3802&lang=en-us$", ShownWebView.Current.url);
		// The query must follow the configured game-log URL directly after a "?".
		Assert.StartsWith(GameConfig_IG.instance.GetIGGameLogURL() + "?", ShownWebView.Current.url);
		Assert.Equal(new Vector3(516, 277, 0), close.transform.localPosition);

		Press(close.GetComponent<UIButton>());
		// One close press hides the mask, the close button and the web view together, and blanks
		// the page.
		Assert.False(record.recordMask.activeSelf || close.gameObject.activeSelf || ShownWebView.Current.visible);
		Assert.Equal("about:blank", ShownWebView.Current.url);

		CallWebview.Instance.LobbyHistoryWebview();
		// The lobby page uses TransLog and carries no gameID.
		Assert.Matches(@"/TransLog\.aspx\?lobby=1&account=player1&token=[1-9][0-9]{5}&lang=en-us$", ShownWebView.Current.url);
		Assert.True(ShownWebView.Current.visible);

		// A board opened without a callback keeps the page's callback.
		Ark.ArkWebview.WebviewJsCallback page = raw => { };
		Ark.ArkWebview.Inst.LoadUrl("http://127.0.0.1/page", page);
		Ark.ArkWebview.Inst.LoadBoard("http://127.0.0.1/board");
		Assert.Equal("http://127.0.0.1/board/", ShownWebView.Current.url);
		Assert.Same(page, Ark.ArkWebview.Inst.GameJsCallback);
	}

	/// <summary>
	/// xUnit makes a new instance for each test, so these never carry over between tests.
	/// </summary>
	UIButton m_chpwBtn;
	IG_ChangePW m_dialog;

	/// <summary>The top bar's change-password button and the dialog it makes from its prefab.</summary>
	void ChangePasswordScene()
	{
		GameObject prefab = Node(Off(new GameObject("Prefabs")), "ChangePW");
		IG_ChangePW dialog = prefab.AddComponent<IG_ChangePW>();
		dialog.CloseBtn = Add<UIButton>(prefab, "CloseBtn");
		dialog.SubmitBtn = Add<UIButton>(prefab, "SubmitBtn");
		dialog.MainView = Node(prefab, "Main");
		dialog.MainMsg = Add<UILabel>(dialog.MainView, "Msg");
		dialog.SuccessView = Node(prefab, "Success");
		dialog.PWInput_Current = Add<UIInput>(dialog.MainView, "Current");
		dialog.PWInput_New = Add<UIInput>(dialog.MainView, "New");
		dialog.PWInput_NewConfirm = Add<UIInput>(dialog.MainView, "Confirm");

		GameObject top = Off(new GameObject("ChangePWTop"));
		IG_ChangePW_Top chpw = top.AddComponent<IG_ChangePW_Top>();
		chpw.ChpwPrefab = prefab;
		chpw.ChpwBtn = m_chpwBtn = Add<UIButton>(top, "ChpwBtn");
		top.SetActive(true);
		Host.Frames(2);
		// Index 0 throws if no dialog has been made under top after the two frames. The one found
		// is the top bar's copy, because the prefab sits under "Prefabs", not under top.
		m_dialog = top.GetComponentsInChildren<IG_ChangePW>(true)[0];
		Assert.False(m_dialog.gameObject.activeSelf);
	}

	/// <summary>
	/// This is the label's raw text, so the expected strings include codes such as "[b]".
	/// </summary>
	string Shown { get { return m_dialog.MainMsg.text; } }

	void Submit(string current, string next, string confirm)
	{
		Press(m_chpwBtn);
		// A click on Submit must report false while the three fields are still empty.
		Assert.False(UIStandIn.Click(m_dialog.SubmitBtn));
		m_dialog.PWInput_Current.value = current;
		m_dialog.PWInput_New.value = next;
		m_dialog.PWInput_NewConfirm.value = confirm;
		Press(m_dialog.SubmitBtn);
	}

	/// <summary>The password service's SOAP reply: a result code (0 is success) and a message.</summary>
	static string Reply(int result, string message)
	{
		// The code and message go in as raw text. For example, Reply(2, "Wrong password") is
		// expected to be shown as "[b]Wrong password (2)".
		return "<soap:Envelope xmlns:soap=\"http://www.w3.org/2003/05/soap-envelope\"><soap:Body><ChangePlayerPasswordFor7PKResponse xmlns=\"http://tempuri.org/\">" +
			"<ChangePlayerPasswordFor7PKResult>" + result + "</ChangePlayerPasswordFor7PKResult><sMsgContent>" + message + "</sMsgContent></ChangePlayerPasswordFor7PKResponse></soap:Body></soap:Envelope>";
	}

	[Fact]
	public void ChangingThePasswordPostsTheSoapRequestAndASuccessReturnsToLogin()
	{
		LogIn();
		ChangePasswordScene();
		string request = null;
		TestWeb.OnPost(body => { request = body; return Reply(0, "Done"); });
		// The new password "a<b" checks escaping: the request must carry a&lt;b.
		Submit("1234", "a<b", "a<b");
		// The processing text is shown at once, before any frame lets the reply arrive.
		Assert.StartsWith("[b]Processing", Shown);
		Assert.True(Until(() => m_dialog.SuccessView.activeSelf && m_dialog.CloseBtn.isEnabled, 60));
		// Whitespace is removed first, so the element layout of the request does not matter.
		Assert.Contains("<sPlayerAccount>player1</sPlayerAccount><sOldPassword>1234</sOldPassword><sNewPassword1>a&lt;b</sNewPassword1>", Regex.Replace(request, @"\s", ""));
		Assert.Contains("POST /ChangePW.asmx", TestWeb.Requests);

		Press(m_dialog.CloseBtn);
		// Closing after a success leaves for the Login scene and drops the user client.
		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Null(ClientNetwork.Instance.m_userClient);
	}

	[Fact]
	public void ARefusalShowsTheServersMessageAndBadInputOrNoServiceSaySoAtOnce()
	{
		LogIn();
		ChangePasswordScene();
		TestWeb.OnPost(body => Reply(2, "Wrong password"));
		Submit("0000", "abcd", "abcd");
		Assert.True(Until(() => Shown == "[b]Wrong password (2)", 60));
		// Ten more frames make sure the refusal message stays in place.
		Host.Frames(10);
		Assert.Equal("[b]Wrong password (2)", Shown);
		Assert.True(m_dialog.CloseBtn.isEnabled && m_dialog.SubmitBtn.isEnabled && !m_dialog.SuccessView.activeSelf);

		// A reply that is no SOAP result fails the same way.
		TestWeb.OnPost(body => "Service Unavailable");
		Press(m_dialog.SubmitBtn);
		Assert.True(Until(() => Shown == "[b]ChpwResultXml Can't be load!" && m_dialog.SubmitBtn.isEnabled, 60));

		m_dialog.PWInput_NewConfirm.value = "abce";
		Press(m_dialog.SubmitBtn);
		// Mismatch and same-password checks are shown without any frame passing, so they run
		// within the press itself.
		Assert.Equal("[b]New password doesn't match the confirm password.", Shown);
		m_dialog.PWInput_New.value = m_dialog.PWInput_NewConfirm.value = "0000";
		Press(m_dialog.SubmitBtn);
		Assert.Equal("[b]New password cannot be same as the old password.", Shown);

		string url = GameConfig_IG.instance.GetChangePWURL();
		SetConfig("/GameConfig/ChangePW/AsmxURL", "");
		try
		{
			m_dialog.PWInput_New.value = m_dialog.PWInput_NewConfirm.value = "abcd";
			Press(m_dialog.SubmitBtn);
			Host.Frames(10);
			Assert.Equal("[b]Sorry, Change password URL/Host is not exist!", Shown);
			Assert.True(m_dialog.CloseBtn.isEnabled && m_dialog.SubmitBtn.isEnabled);
		}
		finally
		{
			// The URL is restored in finally, so a failed assert does not leave the empty URL in
			// the config.
			SetConfig("/GameConfig/ChangePW/AsmxURL", url);
		}
		Press(m_dialog.CloseBtn);
		Assert.False(m_dialog.gameObject.activeSelf);
		// Closing after a failure returns to Lobby, unlike the success case, which goes to Login.
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void SoundOptionsAreAppliedAtStartSavedToOptionCfgAndReadBackNextRun()
	{
		string file = Application.dataPath + "/option.cfg";
		Start();
		OptionItem item = OptionSetting.instance.GetOptionItem();
		item.m_fMusicVolume = 0.25f;
		item.m_bSoundMute = true;
		// One frame applies the directly changed option item to the sound manager.
		Host.Frame();
		Assert.Equal(0.25f, SoundManager.Instance().GetMusicVolume());
		Assert.True(SoundManager.Instance().GetSoundIsMute());

		// The options the player sets are written when the top frame is told to keep them.
		SoundManager.Instance().SetSoundVolume(0.75f);
		SoundManager.Instance().SetSoundMute(false);
		SoundManager.Instance().SetMusicMute(true);
		Top.SendMessage("UpdateOptionSetting");
		using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
		{
			// The file holds music volume, sound volume, music mute and sound mute, then one more
			// boolean that is false here.
			Assert.Equal(new object[] { 0.25f, 0.75f, true, false, false },
				new object[] { reader.ReadSingle(), reader.ReadSingle(), reader.ReadBoolean(), reader.ReadBoolean(), reader.ReadBoolean() });
			// Two 4-byte floats and three 1-byte booleans make 11 bytes, with nothing after them.
			Assert.Equal(reader.BaseStream.Length, reader.BaseStream.Position);
		}

		// A fresh OptionSetting, made through a possibly non-public constructor, reads the file
		// back as the next run would.
		OptionItem next = ((OptionSetting)Activator.CreateInstance(typeof(OptionSetting), true)).GetOptionItem();
		Assert.Equal(new object[] { 0.25f, 0.75f, true, false }, new object[] { next.m_fMusicVolume, next.m_fSoundVolume, next.m_bMusicMute, next.m_bSoundMute });

		// A damaged file gives the defaults.
		File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
		next = ((OptionSetting)Activator.CreateInstance(typeof(OptionSetting), true)).GetOptionItem();
		Assert.Equal(new object[] { 0.5f, 0.5f, false, false }, new object[] { next.m_fMusicVolume, next.m_fSoundVolume, next.m_bMusicMute, next.m_bSoundMute });
		File.Delete(file);
		// The music mute set above is turned back off.
		SoundManager.Instance().SetMusicMute(false);
	}
}
