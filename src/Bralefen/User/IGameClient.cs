namespace Bralefen.User
{
	using Bralefen.Common;
	using Bralefen.Types;

	/// <summary>
	/// The connection to one game server, made by IUserClient.CreateGameClient; its events go to
	/// the IGameClientCallbacks given there.
	/// </summary>
	public interface IGameClient
	{
		void Join(string themeName, ReleaseVersion version);
		void Leave();
		void SendCommand(Command command);
		/// <summary>Why the game was left; read in OnLeft.</summary>
		LeaveGameReason leaveReason { get; }
	}
}
