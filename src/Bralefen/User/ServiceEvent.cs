namespace Bralefen.User
{
	/// <summary>
	/// An event the service pushes to the user (e.g. a notice); the lobby handles none.
	/// </summary>
	public class ServiceEvent
	{
	}
}
