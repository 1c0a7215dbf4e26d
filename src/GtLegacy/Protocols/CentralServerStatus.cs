namespace GtLegacy.Protocols
{
	/// <summary>
	/// The central server's status as the GT1 login reports it.
	/// </summary>
	public class CentralServerStatus
	{
	}
}
