using UnityEngine;
/// <summary>
/// Dolphin's command codes. Server-to-client and client-to-server codes share values, so a number
/// only makes sense with its direction. The bonus acks are 40 and 41, the codes Aladdin_Join_Recv
/// hands to Dolphin_Join_Recv.
/// </summary>
public class Dolphin_Protocol : MonoBehaviour {

	// 服務器 2 客戶端
	public const int DOLPHIN_G2U_JOIN_LOBBY_COMPLETE = 0;
	public const int DOLPHIN_G2U_SPIN_ACK = 10;
	public const int DOLPHIN_G2U_CHARGE_FAILED = 11;
	public const int DOLPHIN_G2U_SPIN_SETTLE_ACK = 13;
	public const int DOLPHIN_G2U_FEVER_SPIN_ACK = 20;
	public const int DOLPHIN_G2U_FEVER_SETTLE_ACK = 21;
	public const int DOLPHIN_G2U_BONUS_SPIN_ACK = 40;
	public const int DOLPHIN_G2U_BONUS_SETTLE_ACK = 41;
	public const int DOLPHIN_G2U_CHEAT_ACK = 100;
	// 客戶端 2 服務器
	public const int DOLPHIN_U2G_SPIN_REQ = 10;
	public const int DOLPHIN_U2G_SETTLE_REQ = 13;
	public const int DOLPHIN_U2G_FEVER_SPIN_REQ = 20;
	public const int DOLPHIN_U2G_FEVER_SETTLE_REQ = 21;
	public const int DOLPHIN_U2G_BONUS_SPIN_REQ = 40;
	public const int DOLPHIN_U2G_BONUS_SETTLE_REQ = 41;
	public const int DOLPHIN_U2G_CHEAT_REQ = 100;
}
