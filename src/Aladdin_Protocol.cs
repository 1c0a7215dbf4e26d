/*
 * Command type values for this game, in two groups by direction: server-to-client replies read by
 * Aladdin_Join_Recv and client-to-server requests built by Aladdin_Join_Send. The groups reuse the
 * same numbers, so a value only has meaning together with its direction.
 */
using UnityEngine;
public class Aladdin_Protocol : MonoBehaviour {

		// 服務器 2 客戶端
		public const int ALADDIN_G2U_JOIN_LOBBY_COMPLETE = 0;
        public const int ALADDIN_G2U_SPIN_ACK = 10;
        public const int ALADDIN_G2U_CHARGE_FAILED = 11;
        public const int ALADDIN_G2U_SPIN_SETTLE_ACK = 13;
        public const int ALADDIN_G2U_FREEGAME_START_ACK = 20;
        public const int ALADDIN_G2U_FREEGAME_SPIN_ACK = 21;
        public const int ALADDIN_G2U_FREEGAME_SETTLE_ACK = 22;
        public const int ALADDIN_G2U_CHEAT_ACK = 100;
		// 客戶端 2 服務器
		public const int ALADDIN_U2G_SPIN_REQ = 10;
        public const int ALADDIN_U2G_SETTLE_REQ = 13;
        public const int ALADDIN_U2G_FREEGAME_START_REQ = 20;
        public const int ALADDIN_U2G_FREEGAME_SPIN_REQ = 21;
        public const int ALADDIN_U2G_FREEGAME_SETTLE_REQ = 22;
        public const int ALADDIN_U2G_CHEAT_REQ = 100;

}
