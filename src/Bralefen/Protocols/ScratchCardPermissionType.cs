namespace Bralefen.Protocols
{
	/// <summary>
	/// The answer to a scratch-card claim.
	/// </summary>
	public enum ScratchCardPermissionType
	{
		CLAIM_OK
	}
}
