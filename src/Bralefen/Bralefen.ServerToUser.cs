namespace Bralefen
{
	using Bralefen.Serialization;

	public class Protocol
	{
		/// <summary>
		/// Protocol numbering starts at this value.
		/// </summary>
		public const uint BRALEFEN_PROTOCOL_BEGIN = 0x10;
		
		/// <summary>
		/// 命令内容的最大字节数
		/// </summary>
		public const uint MAX_COMMAND_CONTENT_LENGTH = 2048;	// 2KB
		/// <summary>
		/// 广播内容的最大字节数
		/// </summary>
		public const uint MAX_BROADCAST_CONTENT_LENGTH = 1024;	// 1KB
	}
}
