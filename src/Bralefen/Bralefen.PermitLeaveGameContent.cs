/*
 * Carries the answer to a leave-game request: a rejected flag, a game index, and a theme id and
 * name, listed for the serializer in that order. There is only the parameterless constructor and
 * every setter is private, so values other than these defaults can arrive only through reflection.
 */
using System;
using System.Linq.Expressions;

namespace Bralefen
{
	using Bralefen.Types;
	using Bralefen.Serialization;

	public class PermitLeaveGameContent : Serializable
	{

		public PermitLeaveGameContent()
		{
			rejected = false;
			gameIndex = 0xffffffff;
			themeId = ThemeId.INVALID;
			themeName = string.Empty;
		}

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<bool>(() => rejected);
			info.AddValue<uint>(() => gameIndex);
			info.AddValue<ThemeId>(() => themeId);
			info.AddValue<string>(() => themeName, StringType.NARROW);
		}

		public bool rejected { get; private set; }
		public uint gameIndex { get; private set; }
		public ThemeId themeId { get; private set; }
		public string themeName { get; private set; }
	}
}
