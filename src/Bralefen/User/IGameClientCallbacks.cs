namespace Bralefen.User
{
	using Bralefen.Common;

	/// <summary>
	/// A game's client (XX_Client): ClientNetwork registers it and drives it, and its IGameClient
	/// reports to it.
	/// </summary>
	public interface IGameClientCallbacks
	{
		void OnInit(IUserClient userClient, string sGameName);
		/// <summary>Called every frame; the first call after OnInit asks for the themes.</summary>
		void OnUpdate();
		string GetGameName();
		void Join(string themeName);
		void Leave();
		void SendCommand(Command command);

		void OnJoined();
		void OnJoinFailed();
		void OnLeft();
		void OnCommand(Command command);
		void OnReconnectNotify();

		void OnMoneyChanged(int money);
		void OnMoneyAdded(int money, int addMoney);
		void OnLiveMoneyAdded(int money, int addMoney);
	}
}
