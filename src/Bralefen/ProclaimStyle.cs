/*
 * An enum, backed by a byte, of Proclaim text styles; NORMAL is its one member.
 */
namespace Bralefen
{
	public enum ProclaimStyle : byte
	{
		NORMAL
	}
}
