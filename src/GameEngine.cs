using UnityEngine;

/// <summary>
/// The app's engine object: it lives for the whole run, keeps the player's money as the servers
/// report it, plays the lobby's music and sounds through SoundManager and closes the app. It is
/// created the first time it is asked for.
/// </summary>
public class GameEngine : MonoBehaviour
{
	static GameEngine m_instance = null;

	public int m_iMoney = 0;
	public int m_iServerMoney = 0;

	bool m_bClientMoneyMode = false;
	bool m_bVIPMode = false;
	bool m_bDebugMode = false;
	bool m_bConnected = false;
	int m_iAddMoney = 0;
	AudioListener m_soundListener = null;

	public static GameEngine Instance()
	{
		if (m_instance == null)
		{
			GameObject go = new GameObject("GameEngine");
			DontDestroyOnLoad(go);
			m_instance = go.AddComponent<GameEngine>();
		}
		return m_instance;
	}

	public void SetSoundListener(AudioListener listener)
	{
		m_soundListener = listener;
	}

	public void SetDebugMode(bool bDebugMode)
	{
		m_bDebugMode = bDebugMode;
	}

	public bool IsVIPMode()
	{
		return m_bVIPMode;
	}

	public bool IsClientMoneyMode()
	{
		return m_bClientMoneyMode;
	}

	public void PlayMusic(AudioClip clip)
	{
		lannelio.SoundManager.Instance().PlayMusic(clip);
	}

	public void RemoveMusic()
	{
		lannelio.SoundManager.Instance().RemoveMusic();
	}

	public void PlaySound(AudioClip clip)
	{
		lannelio.SoundManager.Instance().PlaySound(clip);
	}

	public void OnConnected()
	{
		m_bConnected = true;
	}

	/// <summary>
	/// Takes the money the user client holds after a login.
	/// </summary>
	public void getLobbyClientMoney()
	{
		m_iMoney = ClientNetwork.Instance.m_userClient.money;
	}

	public void OnMoneyChanged(int money)
	{
		m_iMoney = money;
	}

	public void OnServerMoneyChanged(int money)
	{
		m_iServerMoney = money;
	}

	/// <summary>
	/// Credit put on the account from outside: the new balance is kept and the player is told how
	/// much came in, once no other message is open.
	/// </summary>
	public void OnMoneyAdded(int money, int addMoney)
	{
		m_iMoney = money;
		m_iAddMoney += addMoney;
		checkAddMoneyMsg();
	}

	public void OnLiveMoneyAdded(int money, int addMoney)
	{
		m_iMoney = money;
	}

	public void checkAddMoneyMsg()
	{
		TopViewModel topView = TopViewModel.Instance();
		if (m_iAddMoney <= 0 || topView == null || topView.IsShowMessageUI())
		{
			return;
		}
		string msg = "Credit added: " + m_iAddMoney;
		m_iAddMoney = 0;
		topView.ShowMessageUI(TopViewModel.MessageUI_Priority.Common, TopViewModel.MessageUI_BtnType.OnlyConfirm, msg);
	}

	public void OnOtherCmd(uint protocol, string args)
	{
		DebugConsole.Log("GameEngine::OnOtherCmd " + protocol + " " + args);
	}

	/// <summary>
	/// Ends the run: the connection is dropped and the application quits.
	/// </summary>
	public void Close()
	{
		m_bConnected = false;
		if (ClientNetwork.IsInstanceExist())
		{
			ClientNetwork.Instance.Disconnect();
		}
		Application.Quit();
	}
}
