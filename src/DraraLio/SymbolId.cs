namespace DraraLio
{
	/// <summary>
	/// Symbol ids on the reels: 1 to 8 pay per line, 9 is the bonus symbol (three anywhere start
	/// bonus1), 10 to 12 are the feature and jackpot symbols.
	/// </summary>
	public enum SymbolId
	{
		sidBonus0 = 9,
	}
}
