namespace GtLegacy.Network
{
	/// <summary>
	/// The permission a GT legacy server grants or refuses.
	/// </summary>
	public enum PERMISSION_TYPE
	{
	}
}
