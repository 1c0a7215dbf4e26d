namespace Bralefen.User
{
	/// <summary>
	/// Handed to OnConnectFailed: the parameters the failed connect used, to try again with.
	/// </summary>
	public class ReconnectParameters
	{
		public ReconnectParameters(ConnectParameters connectParameters)
		{
			this.connectParameters = connectParameters;
		}

		public ConnectParameters connectParameters { get; private set; }
	}
}
