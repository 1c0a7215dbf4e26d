/*
 * Maps numeric error codes to the English message shown to the player, through one shared instance
 * that is built when the class is first used. The private constructor fills a dictionary once, and
 * GetMsg looks a code up in it, falling back to a generic text that carries the code. Constants
 * kept private still act as keys in the table, but outside code can only pass their raw numbers.
 */
using System.Collections.Generic;

namespace lannelio
{
    /// <summary>
    /// Error codes and the message shown to the player for each. Codes 1 to 7 are the login
    /// server's access-deny reasons (Bralefen AccessDenyReason, in its order), so ClientNetwork
    /// can pass the reason as a byte. BET_ERROR_MAX_BET and BET_ERROR_MIN_BET hold one "%s" that
    /// the callers replace with the limit.
    /// </summary>
    public class GameErrorCode
    {
        // Access denied by the login server (AccessDenyReason values).
        private const int ACCESSDENY_USER_NAME_NOT_FOUND = 1;
        private const int ACCESSDENY_DUPLICATE_LOGIN = 2;
        private const int ACCESSDENY_PASSWORD_INCORRECT = 3;
        /// <summary>
        /// Of the access-deny codes, only 4 is public, so outside code can name it. The others are
        /// reached by number, such as the byte ClientNetwork passes.
        /// </summary>
        public const int INVALID_PROTOCOL_VERSION = 4;
        private const int ACCESSDENY_L1_REJECT = 5;
        private const int ACCESSDENY_NO_BASE = 6;
        private const int ACCESSDENY_USER_NAME_IS_EMPTY = 7;

        /// <summary>
        /// Each group takes its own block of ten: 100s for disconnects, 110s for joining, 120s for
        /// leaving, and so on up to 200. A new code can fit in the gap of its group without
        /// clashing with another group.
        /// </summary>
        public const int DISCONNECTED_NETWORK_FAILED = 100;
        public const int DISCONNECTED_MASTER_KICKED = 101;
        public const int DISCONNECTED_GAME_SERVER_DISCONNECT = 102;

        public const int JOINGAME_MONEY_IS_BELOW_MINIMUM = 110;
        public const int JOINGAME_MONEY_IS_ABOVE_MAXIMUM = 111;
        public const int JOINGAME_THEME_NOT_ACTIVE = 112;

        public const int LEAVEGAME_GAME_SERVER_SHUTDOWN = 120;
        public const int LEAVEGAME_COMMAND_ERROR = 121;

        public const int ERRORID_COIN_NOT_ENOUGH = 130;
        public const int ERRORID_THIS_ROOM_ID_IS_INVALID = 131;
        public const int ERRORID_THIS_ROOM_IS_FULL = 132;
        public const int ERRORID_PLAYER_ALREADY_IN_ROOM = 133;
        public const int ERRORID_ALL_ROOMS_ARE_FULL = 134;

        public const int BET_ERROR = 140;
        public const int BET_ERROR_DATA = 141;
        public const int BET_ERROR_MAX_BET = 142;     // message holds one %s: the maximum bet
        public const int BET_ERROR_MIN_BET = 143;     // message holds one %s: the minimum bet

        public const int SERVER_RESPONSE_ERROR = 150;
        public const int SERVER_RESPONSE_DATA_ERROR = 151;
        public const int SERVER_DATA_ERROR_MAINGAME_SPIN_ACK = 152;
        public const int SERVER_TOOLONG_NOT_RESPONSE_CLIENT = 153;

        public const int CLIENT_IDLE_TOO_LONG_CLOSED = 160;

        public const int EXPIRE_MAX_CREDIT = 170;

        /// <summary>
        /// Not an error: its text is a quit question, yet it comes from the same table.
        /// </summary>
        public const int WANT_QUIT = 180;

        // The generic login failure; ClientNetwork passes 190 for deny reasons it does not list.
        public const int LOGINFAILED_LOGIN_FAILED = 190;

        // The games pass 200 when their state machine meets a state it cannot go on from.
        private const int GAME_STATE_ERROR = 200;

        /// <summary>
        /// Keys are uint while the constants are int. Each constant is a non-negative compile-time
        /// value, so it converts implicitly when added.
        /// </summary>
        private Dictionary<uint, string> m_dicMsg = new Dictionary<uint, string>();

        /// <summary>
        /// Private, so s_instance is the only instance.
        /// </summary>
        private GameErrorCode()
        {
            // Dictionary.Add throws on a duplicate key. Giving two constants the same number would
            // make this constructor, and with it the static initialiser, fail on first use of the
            // class.
            m_dicMsg.Add(ACCESSDENY_USER_NAME_NOT_FOUND, "Login failed: the user name was not found.");
            m_dicMsg.Add(ACCESSDENY_DUPLICATE_LOGIN, "Login failed: this account is already logged in.");
            m_dicMsg.Add(ACCESSDENY_PASSWORD_INCORRECT, "Login failed: the password is incorrect.");
            m_dicMsg.Add(INVALID_PROTOCOL_VERSION, "This version is out of date. Please update the game.");
            m_dicMsg.Add(ACCESSDENY_L1_REJECT, "Login failed: access was refused by the server.");
            m_dicMsg.Add(ACCESSDENY_NO_BASE, "Login failed: this account is not assigned to a site.");
            m_dicMsg.Add(ACCESSDENY_USER_NAME_IS_EMPTY, "Login failed: please enter a user name.");

            m_dicMsg.Add(DISCONNECTED_NETWORK_FAILED, "Network connection failed. Please check your network and try again.");
            m_dicMsg.Add(DISCONNECTED_MASTER_KICKED, "You have been disconnected by the server.");
            m_dicMsg.Add(DISCONNECTED_GAME_SERVER_DISCONNECT, "The connection to the game server was lost.");

            m_dicMsg.Add(JOINGAME_MONEY_IS_BELOW_MINIMUM, "Your credit is below the minimum for this game.");
            m_dicMsg.Add(JOINGAME_MONEY_IS_ABOVE_MAXIMUM, "Your credit is above the maximum for this game.");
            m_dicMsg.Add(JOINGAME_THEME_NOT_ACTIVE, "This game is not available right now. Please try again later.");

            m_dicMsg.Add(LEAVEGAME_GAME_SERVER_SHUTDOWN, "The game server is shutting down. You have left the game.");
            m_dicMsg.Add(LEAVEGAME_COMMAND_ERROR, "Invalid game data. You have left the game.");

            m_dicMsg.Add(ERRORID_COIN_NOT_ENOUGH, "Not enough credit.");
            m_dicMsg.Add(ERRORID_THIS_ROOM_ID_IS_INVALID, "This room does not exist.");
            m_dicMsg.Add(ERRORID_THIS_ROOM_IS_FULL, "This room is full.");
            m_dicMsg.Add(ERRORID_PLAYER_ALREADY_IN_ROOM, "You are already in a room.");
            m_dicMsg.Add(ERRORID_ALL_ROOMS_ARE_FULL, "All rooms are full. Please try again later.");

            m_dicMsg.Add(BET_ERROR, "The bet could not be placed.");
            m_dicMsg.Add(BET_ERROR_DATA, "The bet data is invalid.");
            // The text is stored with %s unreplaced, and GetMsg returns it that way.
            m_dicMsg.Add(BET_ERROR_MAX_BET, "The total bet cannot be more than %s.");
            m_dicMsg.Add(BET_ERROR_MIN_BET, "The total bet cannot be less than %s.");

            m_dicMsg.Add(SERVER_RESPONSE_ERROR, "The server reported an error.");
            m_dicMsg.Add(SERVER_RESPONSE_DATA_ERROR, "The server sent invalid data.");
            m_dicMsg.Add(SERVER_DATA_ERROR_MAINGAME_SPIN_ACK, "The server sent an invalid spin result.");
            m_dicMsg.Add(SERVER_TOOLONG_NOT_RESPONSE_CLIENT, "The server did not respond in time.");

            m_dicMsg.Add(CLIENT_IDLE_TOO_LONG_CLOSED, "You have been idle too long. The game will close.");

            m_dicMsg.Add(EXPIRE_MAX_CREDIT, "Your credit has reached the maximum for this game.");

            m_dicMsg.Add(WANT_QUIT, "Do you want to quit?");

            m_dicMsg.Add(LOGINFAILED_LOGIN_FAILED, "Login failed. Please try again.");

            m_dicMsg.Add(GAME_STATE_ERROR, "A game error occurred. Returning to the lobby.");
        }

        /// <summary>
        /// Set by the static field initialiser, so the table is filled once and shared by every
        /// caller. Nothing writes to it after the constructor.
        /// </summary>
        private static readonly GameErrorCode s_instance = new GameErrorCode();
        public static GameErrorCode instance { get { return s_instance; } }

        /// <summary>
        /// The message for the code; a code without one gives "Unknown error (code)".
        /// </summary>
        public string GetMsg(uint code)
        {
            string msg;
            // TryGetValue finds and fetches in one lookup. For example, GetMsg(142) returns the
            // max-bet text with %s still in it, and GetMsg(999) falls through to the line below.
            if (m_dicMsg.TryGetValue(code, out msg))
            {
                return msg;
            }

            // The code is appended in decimal, so an unlisted number still shows in the message,
            // for example "Unknown error (999)".
            return "Unknown error (" + code + ")";
        }
    }
}
