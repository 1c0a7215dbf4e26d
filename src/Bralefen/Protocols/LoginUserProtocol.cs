/*
 * Holds a single ushort constant, DEFAULT_LOGIN_SERVER_USER_PORT, one below LoginProtocol's.
 */
namespace Bralefen.Protocols
{
	using Serialization;

	public class LoginUserProtocol
	{
		public const ushort DEFAULT_LOGIN_SERVER_USER_PORT = 2593;
	}
}
