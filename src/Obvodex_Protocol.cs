/// <summary>
/// Lists the numeric command types of the game protocol. G2U values tag server-to-client commands
/// and U2G values client-to-server ones. The two sets reuse the same numbers, so a value has
/// meaning only together with its direction; 10, for example, is both the roll request and the roll
/// reply.
/// </summary>
public class Obvodex_Protocol
{
	public const int OBVODEX_G2U_JOIN_LOBBY_COMPLETE		= 0;
	public const int OBVODEX_G2U_BROADCAST_JP				= 1;

	public const int OBVODEX_G2U_ROLL_ACK					= 10;
	public const int OBVODEX_G2U_CHARGE_FAILED			= 11;
	public const int OBVODEX_G2U_SETTLE_ACK				= 13;
	public const int OBVODEX_G2U_FREEGAME_ROLL_ACK		= 20;
	public const int OBVODEX_G2U_FREEGAME_RESULT_ACK		= 21;
	public const int OBVODEX_G2U_CHEAT_ACK				= 100;
	public const int OBVODEX_G2U_ALIVE_REQ                = 101;


	public const int OBVODEX_U2G_ROLL_REQ					= 10;
	public const int OBVODEX_U2G_SETTLE_REQ				= 13;
	public const int OBVODEX_U2G_FREEGAME_ROLL_REQ		= 20;
	public const int OBVODEX_U2G_FREEGAME_RESULT_REQ		= 21;
	public const int OBVODEX_U2G_CHEAT_REQ				= 100;
	public const int OBVODEX_U2G_ALIVE_ACK                = 101;

	
}
