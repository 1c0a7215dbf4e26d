/*
 * Holds a single ushort constant, DEFAULT_LOGIN_SERVER_GT_USER_PORT.
 */
namespace Bralefen.Protocols
{
	using Bralefen.Serialization;

	public class LoginProtocol
	{
		public const ushort DEFAULT_LOGIN_SERVER_GT_USER_PORT = 2594;
	}
}
