namespace Bralefen.User
{
	/// <summary>
	/// The web environment. DEVELOPMENT, TESTING and PRODUCTION index WebConfig's cells.
	/// </summary>
	public enum WebEnvironmentProductionType
	{
		DEVELOPMENT = 0,
		TESTING = 1,
		PRODUCTION = 2,
		UNKNOWN = -1
	}
}
