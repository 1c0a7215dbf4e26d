/*
 * Holds the numeric command ids of the slot game's protocol: G2U ids for server-to-client replies
 * and U2G ids for client-to-server requests. Each request and its reply share a value, so only the
 * direction tells which one an id means. The join-lobby reply 0 has no request, and the client log
 * 51 has no reply. Ids group by feature: 1–9 for main, double, free and fever play, 21–24, 31–32
 * and 41–43 for the three bonuses, and 50 onward for debugging.
 */
namespace SeasonsGreetings
{
	public class Protocol
	{
		public const int SG_G2U_JOIN_LOBBY_COMPLETE			= 0;
		public const int SG_G2U_MAIN_SPIN_ACK				= 1;
		public const int SG_G2U_MAIN_SETTLE_ACK				= 2;
		public const int SG_G2U_DOUBLE_START_INFO_ACK		= 3;
		public const int SG_G2U_DOUBLE_SPIN_ACK				= 4;
		public const int SG_G2U_DOUBLE_SETTLE_ACK			= 5;
		public const int SG_G2U_FREE_SPIN_ACK				= 6;
		public const int SG_G2U_FREE_SETTLE_ACK				= 7;
		public const int SG_G2U_FEVER_SPIN_ACK				= 8;
		public const int SG_G2U_FEVER_SETTLE_ACK			= 9;
		public const int SG_G2U_BONUS_XMAS_ODDS_ACK			= 21;
		public const int SG_G2U_BONUS_XMAS_TIMES_ACK		= 22;
		public const int SG_G2U_BONUS_XMAS_SPIN_ACK			= 23;
		public const int SG_G2U_BONUS_XMAS_SETTLE_ACK		= 24;
		public const int SG_G2U_BONUS_KITCHEN_SPIN_ACK		= 31;
		public const int SG_G2U_BONUS_KITCHEN_SETTLE_ACK	= 32;
		public const int SG_G2U_BONUS_LION_START_INFO_ACK	= 41;
		public const int SG_G2U_BONUS_LION_SPIN_ACK			= 42;
		public const int SG_G2U_BONUS_LION_SETTLE_ACK		= 43;
		public const int SG_G2U_DEBUG_CHEAT_ACK				= 50;

		/// <summary>
		/// The local sender switches on these request ids and answers with the G2U id of the same
		/// number. Every value fits in the byte that SGCmdSender.SendCommand(byte, ...) takes.
		/// </summary>
		public const int SG_U2G_MAIN_SPIN_REQ				= 1;
		public const int SG_U2G_MAIN_SETTLE_REQ				= 2;
		public const int SG_U2G_DOUBLE_START_INFO_REQ		= 3;
		public const int SG_U2G_DOUBLE_SPIN_REQ				= 4;
		public const int SG_U2G_DOUBLE_SETTLE_REQ			= 5;
		public const int SG_U2G_FREE_SPIN_REQ				= 6;
		public const int SG_U2G_FREE_SETTLE_REQ				= 7;
		public const int SG_U2G_FEVER_SPIN_REQ				= 8;
		public const int SG_U2G_FEVER_SETTLE_REQ			= 9;
		public const int SG_U2G_BONUS_XMAS_ODDS_REQ			= 21;
		public const int SG_U2G_BONUS_XMAS_TIMES_REQ		= 22;
		public const int SG_U2G_BONUS_XMAS_SPIN_REQ			= 23;
		public const int SG_U2G_BONUS_XMAS_SETTLE_REQ		= 24;
		public const int SG_U2G_BONUS_KITCHEN_SPIN_REQ		= 31;
		public const int SG_U2G_BONUS_KITCHEN_SETTLE_REQ	= 32;
		/// <summary>
		/// Sent client-to-server, and it has the same value 41 as the matching reply.
		/// </summary>
		public const int SG_U2G_BONUS_LION_START_INFO_REQ	= 41;
		public const int SG_U2G_BONUS_LION_SPIN_REQ			= 42;
		public const int SG_U2G_BONUS_LION_SETTLE_REQ		= 43;
		public const int SG_U2G_DEBUG_CHEAT_REQ				= 50;
		public const int SG_U2G_DEBUG_CLIENT_LOG			= 51;
	}
}
