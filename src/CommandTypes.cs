/// <summary>
/// The game server's message numbers that BRILALIN_MainGame.OnCommand switches on (game to
/// player), the BRILALIN_G2U_* codes of BRILALIN_Protocol.
/// </summary>
public class CommandTypes
{
	public const uint CommandTypes_JOIN_LOBBY_COMPLETE	= BRILALIN_Protocol.BRILALIN_G2U_JOIN_LOBBY_COMPLETE;
	public const uint CommandTypes_JOIN_ROOM_ACK		= BRILALIN_Protocol.BRILALIN_G2U_JOIN_ROOM_ACK;
	public const uint CommandTypes_GAME_BETTING			= BRILALIN_Protocol.BRILALIN_G2U_GAME_BETTING;
	public const uint CommandTypes_GAME_STOP_BETTING	= BRILALIN_Protocol.BRILALIN_G2U_GAME_STOP_BETTING;
	public const uint CommandTypes_GAME_DRAWING			= BRILALIN_Protocol.BRILALIN_G2U_GAME_DRAWING;
	public const uint CommandTypes_GAME_RESULTING		= BRILALIN_Protocol.BRILALIN_G2U_GAME_RESULTING;
	public const uint CommandTypes_BET_ACK				= BRILALIN_Protocol.BRILALIN_G2U_BET_ACK;
}
