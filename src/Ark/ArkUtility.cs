/*
 * Formats a dictionary as braces around one "key: value" line per entry using ToString, trimming
 * the last separator; an empty dictionary gives "{}".
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ark
{
	public class ArkUtility : ArkSingletonBehavior<ArkUtility>
	{
		public static string GetDictionaryString<V1, V2>(Dictionary<V1, V2> dict)
		{
			string outStr = "{\n";
			foreach( KeyValuePair<V1, V2> pair in dict )
				outStr += pair.Key.ToString() + ": " + pair.Value.ToString() + ", \n";

			// remove the trailing separator
			outStr = outStr.TrimEnd( new char[]{' ', ',', '\n'} );
			outStr += "}";

			return outStr;
		}
	}
}
