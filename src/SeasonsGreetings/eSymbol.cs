namespace SeasonsGreetings
{
	/// <summary>
	/// Reel symbol ids as the reel faces carry them; the values are SG_Define's SYMBOL_ constants.
	/// </summary>
	public enum eSymbol
	{
		Sym_Bonus = Define.SYMBOL_BONUS,
	}
}
