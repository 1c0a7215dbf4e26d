/*
 * Describes an announcement: its message, colour, scope, scope parameter and style, listed for the
 * serializer with the message as a WIDE string. The constructors take only the message; every
 * other member starts from a fixed default.
 */
using System;
using System.Linq.Expressions;

namespace Bralefen
{
	using Bralefen.Types;
	using Bralefen.Serialization;

	public class Proclaim : Serializable
	{
		public Proclaim()
			: this(string.Empty)
		{
		}

		public Proclaim(string message)
		{
			this.message = message;
			color = Color.WHITE;
			scope = ProclaimScope.GAME;
			// scopeParameter is a plain uint, so it stores the id held inside ThemeId.INVALID
			// rather than the ThemeId itself.
			scopeParameter = ThemeId.INVALID.id;
			style = ProclaimStyle.NORMAL;
		}

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<string>(() => message, StringType.WIDE);
			info.AddValue<Color>(() => color);
			info.AddValue<ProclaimScope>(() => scope);
			info.AddValue<uint>(() => scopeParameter);
			info.AddValue<ProclaimStyle>(() => style);
		}


		public string message { get; private set; }
		public Color color { get; private set; }
		public ProclaimScope scope { get; private set; }
		public uint scopeParameter { get; private set; }
		public ProclaimStyle style { get; private set; }
	}
}
