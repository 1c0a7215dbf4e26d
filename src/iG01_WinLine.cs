using System.Collections.Generic;
using Bralefen.Serialization;

/// <summary>
/// One winning line of a Dolphin spin: the line index, its win and one flag per reel (1 = the
/// cell on this line wins).
/// </summary>
public class iG01_WinLine : Serializable
{
	public int m_lineIndex;
	public int m_lineWin;
	public List<sbyte> m_isSymbolWin;

	public iG01_WinLine()
	{
		m_isSymbolWin = new List<sbyte>();
	}

	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue(() => m_lineIndex);
		info.AddValue(() => m_lineWin);
		info.AddValue(() => m_isSymbolWin);
	}
}
