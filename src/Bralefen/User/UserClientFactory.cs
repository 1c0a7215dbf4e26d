namespace Bralefen.User
{
	using Bralefen.User.Detail;

	/// <summary>
	/// 使用者客戶端的生產工廠。
	/// </summary>
	public static class UserClientFactory
	{
		/// <summary>
		/// 產生使用者客戶端。
		/// </summary>
		/// <param name="callbacks">用來回呼的函式。</param>
		/// <returns>使用者客戶端。</returns>
		public static IUserClient CreateUserClient(IUserClientCallbacks callbacks)
		{
			// Every call returns a new UserClient; callbacks is passed straight through.
			return new UserClient(callbacks);
		}
	}
}
