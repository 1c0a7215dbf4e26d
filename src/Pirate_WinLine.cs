/*
 * Describes one winning line: its index, winning symbol, win value and a byte list. GetObjectData
 * registers these with the Bralefen serializer, and toString formats them for logging.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Bralefen.Serialization;

public class Pirate_WinLine : Serializable
{
	public	int			m_iLineIndex;
	public	int			m_iWinSymbol;
	public	int			m_iLineWinValue;
	public	List<byte>	m_vecSymbolWin;
	
	public Pirate_WinLine()
	{
		m_vecSymbolWin = new List<byte>();
	}
	
	public void GetObjectData( SerializationInfo info )
	{
		info.AddValue( ()=>m_iLineIndex );
		info.AddValue( ()=>m_iWinSymbol );
		info.AddValue( ()=>m_iLineWinValue );
		info.AddValue( ()=>m_vecSymbolWin );
	}
	
	public string toString()
	{
		// Joins the bytes with ", " and adds no trailing separator, so [1, 0, 1] gives "1, 0, 1"
		// and an empty list gives "".
		string sz = string.Empty;
		int len=m_vecSymbolWin.Count;
		for ( int idx = 0; idx < len; idx++ )
			sz += m_vecSymbolWin[idx]+(idx==len-1? string.Empty:", ");

		return	"\n"+
				" ========== WinLine ==========\n"+
				" 贏線的編號 = "+m_iLineIndex+"\n"+
				" Symbol Win = "+m_iWinSymbol+"\n"+
				" 此線的winvalue = "+m_iLineWinValue+"\n"+
				" 此線牌面哪些為Win = "+sz+"\n"+
				" ==============================="; 
	}
}
