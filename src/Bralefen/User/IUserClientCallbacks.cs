namespace Bralefen.User
{
	using System.Collections.Generic;

	/// <summary>
	/// What an IUserClient tells its owner (ClientNetwork).
	/// </summary>
	public interface IUserClientCallbacks
	{
		void OnConnected();
		void OnConnectFailed(ReconnectParameters parameters);
		/// <summary>The reason is the client's accessDenyReason.</summary>
		void OnAccessDenied();
		/// <summary>The reason is the client's disconnectReason.</summary>
		void OnDisconnected();

		void OnFoundThemes(List<ThemeInfo> themes);

		/// <summary>What the game client's server link reports: join, leave and game commands.</summary>
		void OnJoined();
		void OnJoinFailed();
		void OnLeaveGame(LeaveGameReason reason);
		void OnCommand(Bralefen.Common.Command command);

		void OnReplyWebPage(string url, WebPageKind kind);
		void OnReplyLcEncode(string lc, WebPageKind kind, bool isWebFrame);
		void OnReplyCareerStats(CareerStats status);
		void OnServiceEvent(ServiceEvent serviceEvent);

		void OnMoneyChanged(int money);
		void OnMoneyAdded(int money, int addMoney);
		void OnLiveMoneyAdded(int money, int addMoney);
		/// <summary>A base-server command the client does not handle itself.</summary>
		void OnOtherCmd(uint protocol, string args);
	}
}
