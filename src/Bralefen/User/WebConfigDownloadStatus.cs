namespace Bralefen.User
{
	/// <summary>
	/// Where WebConfig's download of its config file stands.
	/// </summary>
	public enum WebConfigDownloadStatus
	{
		NOT_LOAD_YET,
		LOADING,
		LOADED_BY_DEFAULT,
		TIMEOUT,
		FAILED,
		LOADED
	}
}
