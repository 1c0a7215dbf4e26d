using System.Collections;
using System.Text;

namespace We5CsvReader
{
	/// <summary>
	/// Splits one CSV line into its fields. A field may be quoted; inside quotes a comma is kept and
	/// a doubled quote stands for one quote.
	/// </summary>
	public static class CsvReader
	{
		public static ArrayList CSVParser(string line)
		{
			ArrayList values = new ArrayList();
			StringBuilder field = new StringBuilder();
			bool bInQuotes = false;

			for (int i = 0; i < line.Length; ++i)
			{
				char c = line[i];
				if (bInQuotes)
				{
					if (c != '"')
					{
						field.Append(c);
					}
					else if (i + 1 < line.Length && line[i + 1] == '"')
					{
						field.Append('"');
						++i;
					}
					else
					{
						bInQuotes = false;
					}
				}
				else if (c == '"')
				{
					bInQuotes = true;
				}
				else if (c == ',')
				{
					values.Add(field.ToString());
					field.Length = 0;
				}
				else
				{
					field.Append(c);
				}
			}
			values.Add(field.ToString());
			return values;
		}
	}
}
