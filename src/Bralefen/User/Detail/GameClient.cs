namespace Bralefen.User.Detail
{
	using Bralefen.Common;
	using Bralefen.Serialization;
	using Bralefen.Types;

	/// <summary>
	/// A game session on the user client's link: join a theme, send the game's commands, leave.
	/// </summary>
	public class GameClient : IGameClient
	{
		UserClient m_userClient;

		public GameClient(UserClient userClient)
		{
			m_userClient = userClient;
			leaveReason = LeaveGameReason.NONE;
		}

		public LeaveGameReason leaveReason { get; internal set; }

		public void Join(string themeName, ReleaseVersion version)
		{
			Command command = new Command(UserClient.JOIN_GAME);
			command.WriteString(themeName, StringType.WIDE_UTF8);
			command.WriteObject(version);
			m_userClient.Send(command);
		}

		public void Leave()
		{
			m_userClient.Send(new Command(UserClient.LEAVE_GAME));
		}

		public void SendCommand(Command command)
		{
			m_userClient.SendGameCommand(command);
		}
	}
}
