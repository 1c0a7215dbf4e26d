namespace Bralefen.User
{
	/// <summary>
	/// 生涯統計 that the server sends when asked; the lobby shows none of it.
	/// </summary>
	public class CareerStats
	{
	}
}
