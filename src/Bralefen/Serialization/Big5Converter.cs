/*
 * Converts between Big5 byte strings and .NET strings through two lookup tables keyed by 16-bit
 * code. Decoding reads a byte below 0x80 as ASCII. A byte of 0x80 or more is paired with the byte
 * after it. Encoding writes a mapped character as two bytes, high byte first, and writes any other
 * character through BinaryWriter.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Bralefen.Serialization
{
	public static class Big5Converter
	{
		const ushort BIG5_BEGIN = 0x8140;
		static Dictionary<ushort, ushort> m_big5ToUnicode = new Dictionary<ushort, ushort>();
		static Dictionary<ushort, ushort> m_unicodeToBig5 = new Dictionary<ushort, ushort>();

		public static string ToUnicode(byte[] big5String)
		{
			// A byte yields at most one character, so the input length is enough room for the
			// output.
			char[] result = new char[big5String.Length];
			int length = 0;
			for (int i = 0; i < big5String.Length; i++)
			{
				if (big5String[i] < 0x80)
				{
					result[length] = Convert.ToChar(big5String[i]);
					length++;
				}
				else
				{
					// A lead byte in the last position has no partner byte and becomes '?'.
					if (i + 1 == big5String.Length)
					{
						result[length] = '?';
						length++;
					}
					else
					{
						// The lead byte forms the high half, so bytes 0xA4,0x40 give 0xA440; the
						// i++ then skips the second byte, which has been used.
						ushort tempWord = (ushort)((big5String[i] << 8) + big5String[i + 1]);
						i++;
						// A pair below BIG5_BEGIN skips the table and becomes the character with
						// that code.
						if (tempWord < BIG5_BEGIN)
						{
							result[length] = Convert.ToChar(tempWord);
							length++;
						}
						else
						{
							ushort convertedWord = 0;
							if (m_big5ToUnicode.TryGetValue(tempWord, out convertedWord))
							{
								result[length] = Convert.ToChar(convertedWord);
								length++;
							}
							else
							{
								result[length] = '?';
								length++;
							}
						}
					}
				}
			}

			return new string(result, 0, length);
		}

		public static byte[] ToBig5(string unicodeString)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);

			char[] temp = unicodeString.ToCharArray();
			for (int i = 0; i < temp.Length; i++)
			{
				ushort currentWord = Convert.ToUInt16(temp[i]);
				if (m_unicodeToBig5.ContainsKey(currentWord))
				{
					// BinaryWriter writes a ushort low byte first, so the bytes are swapped
					// beforehand. For example, 0xA440 becomes 0x40A4, which comes out as A4 40.
					writer.Write(ToLittleEndian(m_unicodeToBig5[currentWord]));
				}
				else
				{
					// An unmapped character goes through the writer's default UTF-8 encoding, so
					// ASCII stays one byte.
					writer.Write(temp[i]);
				}
			}

			return stream.ToArray();
		}

		/// <summary>
		/// Swaps the two bytes, for example 0x1234 to 0x3412.
		/// </summary>
		static ushort ToLittleEndian(ushort value)
		{
			int temp1 = (value & 0xff00) >> 8;
			int temp2 = (value & 0x00ff) << 8;

			return (ushort)(temp2 + temp1);
		}
	}
}
