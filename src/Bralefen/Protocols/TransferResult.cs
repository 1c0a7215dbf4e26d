namespace Bralefen.Protocols
{
	/// <summary>
	/// 整體結果 of a transfer request; UNDEF until the server's reply is read.
	/// </summary>
	public enum TransferResult : byte
	{
		UNDEF
	}
}
