namespace lannelio
{
	/// <summary>
	/// Slot tile ids as the reel faces carry them (SeasonsGreetings' Utility reads these names;
	/// the ids are those of SG_Define's SYMBOL_ constants: 9 the jackpot "menu" symbol, 10 the wild).
	/// </summary>
	public enum STile
	{
		SLOT_SPCIAL_MENU = 9,
		SLOT_SCATTER_WILD = 10,
	}
}
