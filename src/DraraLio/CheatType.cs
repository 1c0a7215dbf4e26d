namespace DraraLio
{
	/// <summary>
	/// The cheat panel's items. ShowLog stays on the device; the others go to the server as
	/// ST_CheatReq, and the local server forces the next spin's face by these numbers (MGCmdSender).
	/// </summary>
	public enum CheatType
	{
		ShowLog = 0,
		FreeGame = 1,
		Feature1 = 2,
		Feature2 = 3,
		JP1 = 4,
		JP2 = 5,
		JP3 = 6,
		FreeHitFree = (int)SynevelGameProtocol.STATE3_FREEX2,
		Bonus1 = 8,
		Bonus2 = 9,
		Bonus3 = 10,
		MainWin = 11,
		MainWinLine9 = 12,
		MainWinOddsx1000 = 13,
		MainWinOddsx2000 = 14,
		MainWinOddsx3000 = 15,
	}
}
