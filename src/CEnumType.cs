namespace igaming
{
    /// <summary>
    /// AnimalBand's server enums as the join/recv code names them: the message types the client
    /// sends (numbered as AnimalBandProtocol's U2G codes), the join and bet error codes, and the
    /// game states, which are compared with AnimalBand3D_MainGame.stu and so are int stage numbers.
    /// </summary>
    public class CEnumType
    {
        public enum MT
        {
            ANIMAL_U2G_JOIN_ROOM_REQ = AnimalBandProtocol.ANIMAL_U2G_JOIN_ROOM_REQ,
            ANIMAL_U2G_GAME_DRAWING_ACK = AnimalBandProtocol.ANIMAL_U2G_GAME_DRAWING_ACK,
            ANIMAL_U2G_GAME_RESULTING_ACK = AnimalBandProtocol.ANIMAL_U2G_GAME_RESULTING_ACK,
            ANIMAL_U2G_BET_REQ = AnimalBandProtocol.ANIMAL_U2G_BET_REQ,
            ANIMAL_U2G_CHEAT_REQ = AnimalBandProtocol.ANIMAL_U2G_CHEAT_REQ,
            ANIMAL_U2G_CLIENT_LOG = AnimalBandProtocol.ANIMAL_U2G_CLIENT_LOG,
        }

        public enum EM_PLAYER_ENTERGAME_ERROR
        {
            ERR_NO_ERR = 0,
        }

        public enum EM_PLAYER_JOINROOM_ERROR
        {
            ERR_NO_ERR = 0,
        }

        /// <summary>
        /// Bet ack results: 0 taken, 1 refused but the player may bet again (a bet the table
        /// cannot take), 2 refused because betting has stopped.
        /// </summary>
        public enum EM_BET_ANIMAL_ERROR
        {
            ERR_NO_ERR = 0,
            ERR_INCORRECT_BETTING_INFOS,
            ERR_GAME_STATUS_STOPED,
        }

        /// <summary>
        /// The stage AnimalBand3D_MainGame.stu holds: 1 waiting, 2 betting (the drawing comes
        /// then), 3 the draw's show, when the result is awaited, 4 settling, when the next
        /// betting comes.
        /// </summary>
        public static class EM_GAME_STATE
        {
            public const int GAME_STATE_WAIT = 1;
            public const int GAME_STATE_BET = 2;
            public const int GAME_STATE_RESULT = 3;
            public const int GAME_STATE_SETTLE = 4;
        }
    }
}
