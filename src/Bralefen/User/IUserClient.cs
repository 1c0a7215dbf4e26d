namespace Bralefen.User
{
	using Bralefen.Common;
	using Bralefen.Types;

	/// <summary>
	/// 使用者客戶端: the user's connection to the login and base servers. Made by
	/// UserClientFactory; its events go to the IUserClientCallbacks given there, from MainProcess.
	/// </summary>
	public interface IUserClient
	{
		/// <summary>Name and id of the client program (the lobby), sent when logging in.</summary>
		void SetGameNameAndID(string gameName, int gameId);
		/// <summary>Skip the login server and connect to the base server at once.</summary>
		bool DirectlyConnectToBase { get; set; }

		void Connect(ConnectParameters parameters);
		void Disconnect();
		bool IsConnected();
		bool IsDisconnected();
		/// <summary>Runs the connection once a frame: sends, receives and calls the callbacks.</summary>
		void MainProcess();

		void SendCommandToBase(Command command);
		/// <summary>Asks for the themes of a game; the answer comes to OnFoundThemes.</summary>
		void FindThemes(string gameName);
		IGameClient CreateGameClient(IGameClientCallbacks callbacks);

		AccessDenyReason accessDenyReason { get; }
		UserDisconnectReason disconnectReason { get; }
		string userName { get; }
		AccountId accountId { get; }
		int money { get; }
		/// <summary>The game list text for LobbyGameDef.SetGameList; empty until it has come.</summary>
		string GameList { get; }
	}
}
