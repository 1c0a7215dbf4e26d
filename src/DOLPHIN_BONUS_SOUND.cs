/// <summary>
/// The bonus sounds by their index in Dolphin_BonusSoundMgr's list, as Dolphin_BonusCtrl plays
/// them by number (0 bubbles, 1 and 2 the stage music, 3 and 4 the chest, 8 star, 10 shark, 11 next
/// stage, 12 dolphin out, 13 take, 14 relive, 15 happy, 16 result).
/// </summary>
public enum DOLPHIN_BONUS_SOUND
{
	bonus_bubble = 0,
	bonus_bgm_low,
	bonus_bgm_high,
	bonus_chest_open_a,
	bonus_chest_open_b,
	bonus_dolphin,
	bonus_lobster,
	bonus_largen,
	bonus_star,
	bonus_shark,
	bonus_die,
	bonus_next_stage,
	bonus_dolphin_out,
	bonus_take,
	bonus_relive,
	bonus_happy,
	bonus_result,
}
