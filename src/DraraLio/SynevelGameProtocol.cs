namespace DraraLio
{
	/// <summary>
	/// The result codes of the spin replies (Cmd_MainSpinAck.m_result, Cmd_FreeSpinAck.m_result and
	/// the bonus spin replies). A free spin that wins more free spins answers 2; three bonus symbols
	/// answer STATE3_WILD (bonus1), STATE3_BONUS2 or STATE3_BONUS3.
	/// </summary>
	public enum SynevelGameProtocol
	{
		STATE3_NONE = 0,
		STATE3_WIN = 1,
		STATE3_BONUS2 = 3,
		STATE3_BONUS3 = 4,
		STATE3_WILD = 5,
		STATE3_BONUS_DART = 6,
		/// <summary>The free game; the FreeHitFree cheat sends this same number.</summary>
		STATE3_FREEX2 = 7,
		STATE3_MONEY_WHEEL = 8,
		/// <summary>Five jackpot symbols on a line: 0xA is JP1, 0xB JP2, 0xC JP3.</summary>
		STATE3_MULTIposIONLINE = 9,
		STATE3_MULTI2xONLINE = 10,
		STATE3_MULTI3xONLINE = 11,
		/// <summary>The prize type of a balloon that held nothing.</summary>
		SYM_NULL = 0xFF,
	}
}
