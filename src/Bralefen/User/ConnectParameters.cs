namespace Bralefen.User
{
	/// <summary>
	/// What IUserClient.Connect logs in with: the account and the login server's address.
	/// </summary>
	public class ConnectParameters
	{
		public ConnectParameters(string userName, string password, string address, ushort port)
		{
			this.userName = userName;
			this.password = password;
			this.address = address;
			this.port = port;
		}

		public string userName { get; private set; }
		public string password { get; private set; }
		public string address { get; private set; }
		public ushort port { get; private set; }
	}
}
