/*
 * Holds the numeric command codes for client–server messages, with acknowledgements and requests
 * in two separate blocks.
 */
namespace DraraLio
{
  // global protocol
  public class Protocol
  {
    // COMMON MESSAGE BEGIN
    public const int MAG_G2U_JOIN_LOBBY_COMPLETE = 0;
    /// <summary>
    /// Codes are listed out of numeric order (7 comes before 3), so look them up by name, not
    /// position.
    /// </summary>
    public const int MAG_U2G_BET_LEVEL_ACK = 7;
    public const int MAG_G2U_JOIN_ROOM_ACK = 3;
    public const int MAG_G2U_MAIN_SPIN_ACK = 10;
    public const int MAG_G2U_MAIN_SETTLE_ACK = 15;
    public const int MAG_G2U_FREEGAME_SPIN_ACK = 25;
    public const int MAG_G2U_BONUS_DART_START_ACK = 45;
    public const int MAG_G2U_BONUS_DARTING_ACK = 50;
    public const int MAG_G2U_BONUS_SHOOT_START_ACK = 55;
    public const int MAG_G2U_BONUS_SHOOTING_ACK = 60;
    public const int MAG_G2U_BONUS_THE_SECRET_START_ACK = 65;
    public const int MAG_G2U_BONUS_THE_SECRET_RETRY_ACK = 70;
    public const int MAG_G2U_BONUS_THE_SECRET_TAKE_ACK = 75;
    /// <summary>
    /// Like 0 and 255, this code has no request with the same number.
    /// </summary>
    public const int MAG_G2U_BROADCAST_3JP = 80;
    public const int MAG_G2U_ODDS_LIST_ACK = 205;
    public const int MAG_G2U_CHEAT_MAINGAME_ACK = 250;
    public const int MAG_G2U_CHEAT_FREEGAME_ACK = 251;
    public const int MAG_G2U_CHEAT_DOUBLEUP_FOCEPASS_ACK = 252;
    public const int MAG_G2U_CHEAT_BONUS_SECRET_FOCEPASS_ACK = 253;
    public const int MAG_G2U_CHEAT_BONUS_DART_FOCEPASS_ACK = 254;
    public const int MAG_B2G_CHARGE_ACK = 255;

    /// <summary>
    /// Every request shares its number with the matching acknowledgement; MAIN_SPIN, for example,
    /// is 10 in both blocks. The code alone doesn't tell the direction, so which constant is used
    /// matters.
    /// </summary>
    public const int MAG_U2G_JOIN_ROOM_REQ = 3;
    public const int MAG_U2G_BET_LEVEL_REQ = 7;
    public const int MAG_U2G_MAIN_SPIN_REQ = 10;
    public const int MAG_U2G_MAIN_SETTLE_REQ = 15;
    public const int MAG_U2G_FREEGAME_SPIN_REQ = 25;
    public const int MAG_U2G_BONUS_DART_START_REQ = 45;
    public const int MAG_U2G_BONUS_DARTING_REQ = 50;
    public const int MAG_U2G_BONUS_SHOOT_START_REQ = 55;
    public const int MAG_U2G_BONUS_SHOOTING_REQ = 60;
    public const int MAG_U2G_BONUS_THE_SECRET_START_REQ = 65;
    public const int MAG_U2G_BONUS_THE_SECRET_RETRY_REQ = 70;
    public const int MAG_U2G_BONUS_THE_SECRET_TAKE_REQ = 75;
    public const int MAG_U2G_ODDS_LIST_REQ = 205;
    public const int MAG_U2G_CHEAT_MAINGAME_REQ = 250;
    public const int MAG_U2G_CHEAT_FREEGAME_REQ = 251;
    public const int MAG_U2G_CHEAT_DOUBLEUP_FOCEPASS_REQ = 252;
    public const int MAG_U2G_CHEAT_BONUS_SECRET_FOCEPASS_REQ = 253;
    public const int MAG_U2G_CHEAT_BONUS_DART_FOCEPASS_REQ = 254;
    // COMMON MESSAGE END
  }
}
