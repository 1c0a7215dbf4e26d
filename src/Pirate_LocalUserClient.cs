using Bralefen.Common;
using Bralefen.Types;
using Bralefen.User;

/// <summary>
/// The player's account in local mode: the game reads the balance from
/// Pirate_Client.Instance.m_userClient.money, and with no login server Pirate_LocalServer gives the
/// client this account and keeps its balance. There is nothing to connect to: it is connected from
/// the start, and what would go to the base server goes nowhere.
/// </summary>
public class Pirate_LocalUserClient : IUserClient
{
    public Pirate_LocalUserClient(int money)
    {
        this.money = money;
    }

    /// <summary>The local server sets the balance as it takes bets and pays wins.</summary>
    public void SetMoney(int value)
    {
        money = value;
    }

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
    public UserDisconnectReason disconnectReason { get { return default(UserDisconnectReason); } }
    public string userName { get { return "local"; } }
    public AccountId accountId { get { return AccountId.INVALID; } }
    public int money { get; private set; }
    public string GameList { get { return string.Empty; } }
}
