/*
 * Converts between a string and the raw bytes of its char array, two bytes per char, by copying
 * memory with no text encoding step, so "ab" becomes 4 bytes.
 */
using UnityEngine;

/// <summary>
/// 字串與 byte[] 互轉 (直接複製字元記憶體).
/// </summary>
public static class IG_StringConvert {
	public static byte[] GetBytes(string str) {
		byte[] bytes = new byte[str.Length * 2];
		System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
		return bytes;
	}

	public static string GetString(byte[] bytes) {
		char[] chars = new char[bytes.Length / 2];
		System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
		return new string(chars);
	}
}
