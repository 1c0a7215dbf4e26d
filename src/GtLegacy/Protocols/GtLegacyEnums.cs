/*
 * Wire codes for a legacy messaging, login and verification protocol, with one enum per message
 * family and direction. Several enums reuse the same numbers, so the direction of a message must
 * be known before its code can be mapped to a name.
 */
namespace GtLegacy.Protocols
{
    /// <summary>
    /// Byte-backed, so every code must fit in 0 to 255; the codes start at 200 and have gaps.
    /// </summary>
    public enum GtMessageServiceToUserCommandType : byte
    {
        PLAYER_LOGIN = 200,
        PLAYER_BASE_DATA = 201,
        GROUP_LIST = 202,
        FRIEND_LIST = 203,
        HAVE_MAIL = 205,
        FRIEND_MEMO_LIST = 206,
        PLAYER_LOGOUT = 207,
        ADD_FRIEND = 208,
        QUERY_ADD_FRIEND = 209,
        CREATE_GROUP = 210,
        DELETE_GROUP = 211,
        RENAME_GROUP = 212,
        MAINTAIN_GROUP_MEMBER = 213,
        CHANGE_RELATION = 214,
        WHISPER = 215,
        SEND_WHISPER = 216,
        SEND_MAIL = 217,
        GUILD_WHISPER = 218,
        SEND_BROADCAST = 220,
        CHANGE_STATE = 221,
        GET_FRIEND_SCORE = 222,
        CALL_GM = 224,
        SEND_MAIL_LIST = 228,
        SEND_MAIL_CONTENT = 229,
        SEND_MAIL_COUNT = 230,
        SEND_MAIL_NEW = 231,
        MAIL_ERROR = 232,
        MAIL_SUCCESS = 233
    }

    /// <summary>
    /// The same name can carry a different code in this direction, such as PLAYER_LOGOUT, which is
    /// 201 here and 207 server-to-user.
    /// </summary>
    public enum GtMessageUserToServiceCommandType : byte
    {
        PLAYER_LOGIN = 200,
        PLAYER_LOGOUT = 201,
        ADD_FRIEND = 202,
        REPLY_ADD_FRIEND = 203,
        CREATE_GROUP = 204,
        DELETE_GROUP = 205,
        RENAME_GROUP = 206,
        MAINTAIN_GROUP_MEMBER = 207,
        CHANGE_RELATION = 208,
        WHISPER = 209,
        MULTI_WHISPER = 210,
        GET_FRIEND_SCORE = 214,
        CALL_GM = 218,
        GET_MAIL_LIST = 221,
        GET_MAIL_CONTENT = 222,
        GET_MAIL_COUNT = 223,
        SEND_MAIL_READED = 224,
        SEND_MAIL_DELETE = 225,
        SEND_MAIL_NEW = 226
    }

    /// <summary>
    /// L2C and C2L members share the values 11, 30 and 31, so converting one of those numbers back
    /// to a name cannot tell the two directions apart.
    /// </summary>
    public enum LegacyLoginProtocol
    {
        L2C_CONNECTION_TRANSFER_ACK = 11,
        L2C_SERVER_STATUS = 15,
        L2C_PAYMENT_TYPE = 16,
        L2C_RESUME_PLAY_FAILURE = 30,
        L2C_PERMIT_TRANSFER = 31,
        C2L_CONNECTION_TRANSFER_BEGIN = 11,
        C2L_CONNECTION_TRANSFER_OK = 12,
        C2L_REQ_RESUME_PLAY = 30,
        C2L_REQUEST_TRANSFER = 31
    }

    public enum LegacyVerifyProtocol
    {
        /// <summary>
        /// Implicit numbering makes SUCCESS 12 and FAILED 13, while the client code reuses 11.
        /// </summary>
        HS_GAME2C_ENCODE_PIC = 11,
        HS_GAME2C_ENCODE_SUCCESS,
        HS_GAME2C_ENCODE_FAILED,
        HS_C2GAME_CLIENT_ENCODE = 11
    }

    /// <summary>
    /// Implicit numbering gives LOGIN 1 through IS_MSG_SERVER_ALIVE 6; the server enum runs from 1
    /// to 7.
    /// </summary>
    public enum PROTOCOL_CLIENT
    {
        LOGIN = 1,
        ALIVE,
        LOGOUT,
        READY,
        NMENCODE,
        IS_MSG_SERVER_ALIVE
    }

    public enum PROTOCOL_SERVER
    {
        ALLOW = 1,
        ALIVE,
        SYSTEM,
        LOGOUT,
        SYSTEM_MESSAGE,
        NMRETURN,
        IF_MSG_SERVER_ALIVE_ACK
    }

    /// <summary>
    /// Each value is a distinct bit, so values combine, for example ONLINE|PLAYING = 6; without
    /// [Flags], ToString on that prints "6".
    /// </summary>
    public enum UserState : byte
    {
        NONE = 0,
        MALE = 1,
        ONLINE = 2,
        PLAYING = 4,
        GM = 8
    }

    public enum UsuFructState
    {
        UFS_PAYMENT,
        UFS_FREE,
        UFS_DISABLE,
        UFS_SPECIAL
    }

    /// <summary>
    /// Only 0, 2 and 4 are defined, so a cast from 1 or 3 yields an unnamed value.
    /// </summary>
    public enum PaymentState
    {
        PAYS_POINT_HOUR = 0,
        PAYS_POINT_SEMIDIURNAL = 2,
        PAYS_MONTHLY = 4
    }
}
