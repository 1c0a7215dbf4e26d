/// <summary>
/// CRC-32 of downloaded files, checked against the value in the version file.
/// </summary>
public static class Crc32
{
	public static uint CountCrc(byte[] buffer)
	{
		return System.IO.Hashing.Crc32.HashToUInt32(buffer);
	}
}
