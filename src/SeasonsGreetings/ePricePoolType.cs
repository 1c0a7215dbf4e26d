namespace SeasonsGreetings
{
	/// <summary>
	/// The prize type of a main spin (CMD_MainSpinAck.m_prizeType); the values are SG_Define's PRIZE_ constants.
	/// </summary>
	public enum ePricePoolType
	{
		ePricePoolType_NoWin = Define.PRIZE_NOWIN,
		ePricePoolType_Normal = Define.PRIZE_WIN,
		ePricePoolType_Fever = Define.PRIZE_FEVER_GAME,
		ePricePoolType_XmasBonus = Define.PRIZE_BONUS_XMAS,
		ePricePoolType_LionBonus = Define.PRIZE_BONUS_LION,
		ePricePoolType_KitchenBonus = Define.PRIZE_BONUS_KITCHEN,
	}
}
