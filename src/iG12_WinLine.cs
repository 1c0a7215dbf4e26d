/*
 * Serializable record of one paid line: its index, its win and one flag per symbol, written in
 * field order and printable with toString.
 */
using System;
using System.Collections.Generic;

using Bralefen.Common;
using Bralefen.Serialization;

public class iG12_WinLine : Serializable
{
	public int m_lineIndex;				//Line index
	public int m_lineWin;					//Win points of this line
	public List<sbyte> m_isSymbolWin;

	// Constructor
	public iG12_WinLine()
	{
		m_isSymbolWin = new List<sbyte>();
	}

	/// Serialize ///
	public void GetObjectData( SerializationInfo info)
	{
		// The AddValue order sets the wire order, so the reading side must follow it.
		info.AddValue(() => m_lineIndex);
		info.AddValue(() => m_lineWin);
		info.AddValue(() => m_isSymbolWin);
	}

	public String toString()
	{
		String seg="";
		for(int i=0,len=m_isSymbolWin.Count;i<len;i++)
			seg += m_isSymbolWin[i] + ", ";

		return "===== WinLine =====\nlineIndex = " + m_lineIndex + 
				"\nm_lineWin = " + m_lineWin + 
				"\nm_isSymbolWin = " + seg;
	}
}
