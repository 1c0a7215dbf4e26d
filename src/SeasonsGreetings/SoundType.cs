namespace lannelio
{
	/// <summary>
	/// Keys of the sounds played through lannelio.SoundPlayer under a key, so the same key can stop them.
	/// </summary>
	public enum SoundType
	{
		SpinTurn = 1,
	}
}
