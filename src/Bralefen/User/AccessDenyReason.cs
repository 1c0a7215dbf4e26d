namespace Bralefen.User
{
	/// <summary>
	/// Why the login was refused. The values are the access-deny message codes of GameErrorCode.
	/// </summary>
	public enum AccessDenyReason : byte
	{
		NONE = 0,
		USER_NAME_NOT_FOUND = 1,
		DUPLICATE_LOGIN = 2,
		PASSWORD_INCORRECT = 3,
		INVALID_PROTOCOL_VERSION = 4,
		L1_REJECT = 5,
		NO_BASE = 6,
		USER_NAME_IS_EMPTY = 7
	}
}
