namespace Bralefen
{
	/// <summary>
	/// Who a Proclaim reaches; its scopeParameter names the theme for GAME.
	/// </summary>
	public enum ProclaimScope : byte
	{
		GAME
	}
}
