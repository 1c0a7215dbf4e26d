using Bralefen.Common;
using Bralefen.Types;
using Bralefen.User;

/// <summary>
/// The user's connection as a game sees it in local mode: the game's local server hands it to the
/// game client at the local join (as ClientNetwork.RegistGameClient hands over the real one), so
/// the game reads the local balance from m_userClient.money. There is no server behind it.
/// </summary>
public class LocalUserClient : IUserClient
{
	private int m_iMoney;

	public LocalUserClient(int money)
	{
		m_iMoney = money;
	}

	/// <summary>
	/// The local server moves the balance (bet taken at spin, win paid at settle) and reports the
	/// change to the game client, when one is given, as the base server does.
	/// </summary>
	public void SetMoney(int money, IGameClientCallbacks gameClient)
	{
		m_iMoney = money;
		if (gameClient != null) {
			gameClient.OnMoneyChanged(money);
		}
	}

	public int money { get { return m_iMoney; } }

	public void SetGameNameAndID(string gameName, int gameId) { }
	public bool DirectlyConnectToBase { get; set; }
	public void Connect(ConnectParameters parameters) { }
	public void Disconnect() { }
	public bool IsConnected() { return true; }
	public bool IsDisconnected() { return false; }
	public void MainProcess() { }
	public void SendCommandToBase(Command command) { }
	public void FindThemes(string gameName) { }
	public IGameClient CreateGameClient(IGameClientCallbacks callbacks) { return null; }
	public AccessDenyReason accessDenyReason { get { return AccessDenyReason.NONE; } }
	public UserDisconnectReason disconnectReason { get { return UserDisconnectReason.NONE; } }
	public string userName { get { return "local"; } }
	public AccountId accountId { get { return AccountId.INVALID; } }
	public string GameList { get { return string.Empty; } }
}
