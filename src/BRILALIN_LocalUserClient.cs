using Bralefen.Common;
using Bralefen.Serialization;
using Bralefen.Types;
using Bralefen.User;

/// <summary>
/// The player's user client in local mode, given to BRILALIN_Client by BRILALIN_LocalSever when it
/// opens a session: the balance is the local server's. There is no login or base server in local
/// mode, so connecting and server requests do nothing and no game server can be joined.
/// </summary>
public class BRILALIN_LocalUserClient : IUserClient
{
	/// <summary>
	/// Like the real user client at login, it sets the session's string encoding when none is set
	/// yet, so the game's client logs can be written.
	/// </summary>
	public BRILALIN_LocalUserClient()
	{
		if( Serializer.stringEncoding == SerializationStringEncoding.NONE )
			Serializer.stringEncoding = SerializationStringEncoding.BIG5;
	}

	public void SetGameNameAndID( string gameName, int gameId ) { }
	public bool DirectlyConnectToBase { get; set; }
	public void Connect( ConnectParameters parameters ) { }
	public void Disconnect() { }
	public bool IsConnected() { return true; }
	public bool IsDisconnected() { return false; }
	public void MainProcess() { }
	public void SendCommandToBase( Command command ) { }
	public void FindThemes( string gameName ) { }

	public IGameClient CreateGameClient( IGameClientCallbacks callbacks )
	{
		throw new System.NotSupportedException( "local mode: the game plays against BRILALIN_LocalSever" );
	}

	public AccessDenyReason accessDenyReason { get { return default( AccessDenyReason ); } }
	public UserDisconnectReason disconnectReason { get { return default( UserDisconnectReason ); } }
	public string userName { get { return "local"; } }
	public AccountId accountId { get { return null; } }
	public int money { get { return BRILALIN_LocalSever.Instance.money; } }
	public string GameList { get { return string.Empty; } }
}
