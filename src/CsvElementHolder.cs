using UnityEngine;

namespace We5CsvReader
{
	/// <summary>
	/// A CSV table stored as an asset: a downloaded bundle's main asset, whose text CSVData parses.
	/// </summary>
	public class CsvElementHolder : ScriptableObject
	{
		public string content;
	}
}
