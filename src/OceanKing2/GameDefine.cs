namespace OceanKing2
{
	/// <summary>
	/// OceanKing2's numbers for barrels, bullet types and special fish kinds. Bullet types are the
	/// numbers sent as cBulletType and match iG06_CommonDefineInfo.GUN_INDEX.
	/// </summary>
	public class GameDefine
	{
		public enum BarrelID
		{
			NORMAL = 0,
			SPEED_UP = 1,
			TARGETED = 2,
			ELEC = 3,
			DRILL = 4,
			FIRE = 7,
		}

		public enum BulletTypeID
		{
			NORMAL = 0,
			SPEED_UP = 1,
			TARGETED = 2,
			ELEC = 3,
			DRILL = 4,
			DRILL_EXPLO = 5,
			DRILL_GOING_EXPLO = 6,
			FIRE = 7,
			WIND = 8,
			LIGHTING = 9,
			BOMB = 10,
		}

		public enum SpecialFishKind
		{
			Normal = 0,
			Chain = 2,
			Wind = 3,
		}
	}
}
