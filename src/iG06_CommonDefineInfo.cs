/// <summary>
/// 共用定義 (控制端和解碼端皆會用到): the gun / bullet property numbers both ends use. A blast
/// result's bullet property and player state are one of these.
/// </summary>
public class iG06_CommonDefineInfo
{
	public enum GUN_INDEX
	{
		NORMAL_SHOT = 0,
		SPEED_UP_SHOT = 1,
		TARGETED_SHOT = 2,
		ELEC_SHOT = 3,
		DRILL_SHOT = 4,
		DRILL_SHOT_BULLET = 5,
		DRILL_SHOT_HIT = 6,
		FIRE_SHOT = 7,
		WIND_SHOT = 8,
		CHAIN_SHOT = 9,
		BOMB_SHOT = 10,
	}
}
