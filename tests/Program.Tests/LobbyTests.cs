/*
 * Builds the parts of the Lobby scene these tests touch, then checks what a logged-in user sees.
 * That covers the name and credit, the lobby music, the right button paging through six pages, the
 * banner cycling six pictures, and the agreement page. The agreement opens on the first visit, the
 * news button reopens it, and a later lobby load keeps it closed. LobbyScene resets static state
 * first, because the agreement's shown state and the page number would otherwise carry over from
 * earlier tests.
 */
using System;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static AppWorld;

public class LobbyTests
{
	GameObject m_agreement, m_news, m_confirm, m_right;
	UILabel m_money, m_name, m_agreementMsg;
	GameObject[] m_pages = new GameObject[6];
	UITexture[] m_pics = new UITexture[6];

	/// <summary>The Lobby scene as it holds the objects these jobs touch.</summary>
	void LobbyScene()
	{
		AgreementPageControl.Reset();
		LobbyController.ResetLobbyPageNumber();
		GameObject panel = Off(new GameObject("LobbyPanel"));
		LobbyController lobby = panel.AddComponent<LobbyController>();
		lobby.m_lobby_panel2 = new GameObject("LobbyPanel2");
		lobby.m_agreement_page = m_agreement = Off(new GameObject("AgreementPage"));
		m_agreement.AddComponent<AgreementPageControl>();
		Add<UIScrollView>(m_agreement, "Scroll View");
		m_agreementMsg = Add<UILabel>(m_agreement, "Msg");
		// The placeholders are filled in from the account and the agreement text, as asserted in
		// the second test.
		m_agreementMsg.text = "%AgentName: %AgreementSpec";
		lobby.m_agreementMsg = m_agreementMsg.gameObject;
		m_confirm = Node(m_agreement, "ConfirmBtn");
		m_confirm.AddComponent<AgreementConfirmBtn>().m_agreementPage = m_agreement;

		GameObject bar = Off(Node(Node(panel, "TopBarRoot"), "IG_TopBarPrefab"));
		IG_TopBar top = bar.AddComponent<IG_TopBar>();
		top.m_iMode = 0;
		m_money = Add<UILabel>(Node(bar, "Credit"), "Number");
		m_money.gameObject.AddComponent<IG_NumberAnimation>();
		Add<UIButton>(m_money.transform.parent.gameObject, "CreditBg");
		top.m_speaker = Node(bar, "Speaker");
		top.m_plus = Node(bar, "Plus");
		m_news = Node(bar, "SystemNewsBtn");
		m_news.AddComponent<SystemNewsBtn>().m_agreementPage = m_agreement;
		bar.SetActive(true);

		m_name = Add<UILabel>(panel, "UserName");
		m_name.fontSize = 20;
		m_name.gameObject.AddComponent<LobbyUserNamePosition>();

		m_right = Node(panel, "RightBtn");
		LobbyRightBtn right = m_right.AddComponent<LobbyRightBtn>();
		for (int i = 0; i < 6; i++)
		{
			m_pages[i] = Node(panel, "Page" + (i + 1));
			GameObject bg = Node(panel, "PageBg" + (i + 1));
			// Page 1 starts at x 0; every other page and its background is parked at 10000.
			m_pages[i].transform.localPosition = bg.transform.localPosition = new Vector3(i == 0 ? 0 : 10000, 0, 0);
			// The pages and their backgrounds are bound by the field names m_page1 to m_page6 and
			// m_changePageBg1 to m_changePageBg6.
			typeof(LobbyRightBtn).GetField("m_page" + (i + 1)).SetValue(right, m_pages[i]);
			typeof(LobbyRightBtn).GetField("m_changePageBg" + (i + 1)).SetValue(right, bg);
		}

		// The chain of names matches the path that GameObject.Find uses later in the first test.
		GameObject pics = Chain("UI Root (2D)/Camera/Anchor/Panel");
		for (int i = 0; i < 6; i++)
		{
			m_pics[i] = Add<UITexture>(pics, "Pic" + (i + 1));
			// Only the first picture starts visible.
			m_pics[i].alpha = i == 0 ? 1f : 0f;
		}
		Node(pics, "ShowPicBtn").AddComponent<LobbyShowPicBtn>();
		panel.SetActive(true);
		// Two frames let the activated components run their start-up.
		Host.Frames(2);
	}

	[Fact]
	public void TheLobbyShowsTheAccountPlaysItsMusicFlipsPagesAndCyclesTheBanner()
	{
		LogIn();
		LobbyScene();

		Assert.Equal("player1", m_name.text);
		Assert.Equal(-30f, m_name.transform.localPosition.x);
		// Expects 500000 with the current culture's group separators.
		Assert.Equal(500000.ToString("N0"), m_money.text);
		AudioSource music = GameObject.Find("SoundManager/musicAudioSource").GetComponent<AudioSource>();
		Assert.Equal("LobbyBg", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.True(LobbyGameDef.Instance.IsGameOpenedBySceneName("Roulette"));

		// The right button brings in the next of the six pages; on the last one it stays.
		for (int page = 2; page <= 7; page++)
		{
			UIStandIn.Click(m_right);
			// Clicks 2 to 7 ask for pages 2 to 7, but the number stops at 6. Page 1 stays parked
			// each time.
			int shown = Math.Min(page, 6);
			Assert.Equal(shown, LobbyController.GetLobbyPageNumber());
			Assert.Equal(0f, m_pages[shown - 1].transform.localPosition.x);
			Assert.Equal(10000f, m_pages[0].transform.localPosition.x);
		}

		// The banner button shows the next of the six pictures, wrapping after the last.
		GameObject showPic = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/ShowPicBtn");
		for (int click = 1; click <= 6; click++)
		{
			UIStandIn.Click(showPic);
			// Each click moves the single visible picture on by one; the sixth click gives 6 % 6,
			// which is 0, the first picture again.
			Assert.Equal(click % 6, Array.FindIndex(m_pics, p => p.alpha > 0f));
			Assert.Single(m_pics, p => p.alpha > 0f);
		}
	}

	[Fact]
	public void TheAgreementShowsOnTheFirstVisitAndTheNewsButtonOpensItAgain()
	{
		LogIn();
		LobbyScene();
		Assert.True(m_agreement.activeSelf);
		Assert.Equal("Local: CPU: 1.2GHz Minimum\nRAM: 2.0G Minimum", m_agreementMsg.text);
		UIStandIn.Click(m_confirm);
		Assert.False(m_agreement.activeSelf);
		UIStandIn.Click(m_news);
		Assert.True(m_agreement.activeSelf);
		UIStandIn.Click(m_confirm);
		Assert.False(m_agreement.activeSelf);

		// Back in the lobby later, the agreement stays closed.
		Application.LoadLevel("Lobby");
		Host.Frame();
		AgreementPageControl agreement = Off(new GameObject("AgreementPage2")).AddComponent<AgreementPageControl>();
		agreement.gameObject.SetActive(true);
		Assert.False(agreement.gameObject.activeSelf);
	}
}
