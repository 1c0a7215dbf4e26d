// Plain stand-in for the third-party CLZF2 script (the LZF compressor), written for this project
// from the LZF format: a control byte below 32 starts a run of control+1 literal bytes; any other
// control byte is a back reference whose top three bits give the length less two (7 means a
// further length byte follows) and whose low five bits, with the next byte, give the distance
// less one.
using System;
using System.Collections.Generic;

public static class CLZF2
{
	const int MAX_LITERAL = 32;
	const int MAX_OFFSET = 8192;
	const int MAX_REF = 264;

	public static byte[] Compress(byte[] input)
	{
		List<byte> output = new List<byte>(input.Length + input.Length / 16 + 8);
		Dictionary<int, int> table = new Dictionary<int, int>();
		List<byte> literals = new List<byte>();
		int i = 0;

		while (i < input.Length)
		{
			int match = -1;
			if (i + 2 < input.Length)
			{
				int key = (input[i] << 16) | (input[i + 1] << 8) | input[i + 2];
				int prev;
				if (table.TryGetValue(key, out prev) && i - prev <= MAX_OFFSET)
				{
					match = prev;
				}
				table[key] = i;
			}

			if (match < 0)
			{
				literals.Add(input[i++]);
				if (literals.Count == MAX_LITERAL)
				{
					FlushLiterals(output, literals);
				}
				continue;
			}

			int len = 3;
			while (len < MAX_REF && i + len < input.Length && input[match + len] == input[i + len])
			{
				len++;
			}
			FlushLiterals(output, literals);
			int off = i - match - 1;
			int lenCode = len - 2;
			if (lenCode < 7)
			{
				output.Add((byte)((lenCode << 5) | (off >> 8)));
			}
			else
			{
				output.Add((byte)((7 << 5) | (off >> 8)));
				output.Add((byte)(lenCode - 7));
			}
			output.Add((byte)off);
			i += len;
		}
		FlushLiterals(output, literals);
		return output.ToArray();
	}

	static void FlushLiterals(List<byte> output, List<byte> literals)
	{
		if (literals.Count == 0)
		{
			return;
		}
		output.Add((byte)(literals.Count - 1));
		output.AddRange(literals);
		literals.Clear();
	}

	public static byte[] Decompress(byte[] input)
	{
		List<byte> output = new List<byte>(input.Length * 2);
		int i = 0;
		while (i < input.Length)
		{
			int ctrl = input[i++];
			if (ctrl < MAX_LITERAL)
			{
				int count = ctrl + 1;
				if (i + count > input.Length)
				{
					throw new ArgumentException("CLZF2: literal run past the end of the data");
				}
				for (int k = 0; k < count; k++)
				{
					output.Add(input[i++]);
				}
				continue;
			}

			int len = ctrl >> 5;
			if (len == 7)
			{
				len += input[i++];
			}
			len += 2;
			int back = ((ctrl & 0x1f) << 8) + input[i++] + 1;
			int from = output.Count - back;
			if (from < 0)
			{
				throw new ArgumentException("CLZF2: back reference before the start of the data");
			}
			for (int k = 0; k < len; k++)
			{
				output.Add(output[from + k]);
			}
		}
		return output.ToArray();
	}
}
