/*
 * Data classes for the Bralefen.Serialization serializer: the reel lists for the main and free
 * games, theme bet settings, and a winning line. Each constructor creates its lists empty, so they
 * are not null after construction. Each GetObjectData is declared new, so it hides the base member
 * instead of overriding it, and passes every field of its class to info.AddValue as a lambda.
 */
using System;
using System.Collections.Generic;

using Bralefen.Serialization;


public class iG17_ReelInfo : Serializable
{
	public List<iG17_ReelData> m_vecMainGameReel;
	public List<iG17_ReelData> m_vecFreeGameReel;

	public iG17_ReelInfo()
	{
		m_vecMainGameReel = new List<iG17_ReelData>();
		m_vecFreeGameReel = new List<iG17_ReelData>();
	}

	public new void GetObjectData( SerializationInfo info )
	{
		info.AddValue( ( ) => m_vecMainGameReel );
		info.AddValue( ( ) => m_vecFreeGameReel );
	}
}

public class iG17_ThemeSetting: Serializable 
{
	public int m_iRatio;
	public int m_iMaxBet;
	public int m_iMinLineBet;
	public int m_iMaxLineBet;
	public int m_iMaxGate;
	public int m_iMinGate;
	public int m_iDoubleMaxBet;
	public List<short> m_vecLineBetRange;
	public List<S4R_PJPLevel> m_pjpLevel;

	public iG17_ThemeSetting()
	{
		m_vecLineBetRange = new List<short>();
		m_pjpLevel = new List<S4R_PJPLevel>();
	}

	public new void GetObjectData( SerializationInfo info )
	{
		info.AddValue( ( ) => m_iRatio );
		info.AddValue( ( ) => m_iMaxBet );
		info.AddValue( ( ) => m_iMinLineBet );
		info.AddValue( ( ) => m_iMaxLineBet );
		info.AddValue( ( ) => m_iMaxGate );
		info.AddValue( ( ) => m_iMinGate );
		info.AddValue( ( ) => m_iDoubleMaxBet );
		info.AddValue( ( ) => m_vecLineBetRange );
		info.AddValue( ( ) => m_pjpLevel );
	}

	/// <summary>
	/// Builds a readable text dump of the settings. The bet range is joined with a trailing
	/// separator, so {1, 5} gives "1, 5, ", and m_pjpLevel is not included.
	/// </summary>
	public string toString()
	{
		string strLine = String.Empty;
		for( int i = 0 ; i < m_vecLineBetRange.Count ; i++ )
		{
			strLine += ( m_vecLineBetRange[i] + ", " );
		}

		return String.Concat( 
							"\n===== ThemeSetting =====" +
							"\nm_iRatio = " , m_iRatio , 
							"\nm_iMaxBet = " , m_iMaxBet , "="+
							"\nm_iMinLineBet = " , m_iMinLineBet , 
							"\nm_iMaxLineBet = " , m_iMaxLineBet ,
							"\nm_iMaxGate = " , m_iMaxGate , 
							"\nm_iMinGate = " , m_iMinGate , 
							"\nm_iDoubleMaxBet = " , m_iDoubleMaxBet , 
							"\nm_vecLineBetRange = " , strLine );
	}
}

public class iG17_WinLine : Serializable
{
	public int m_iLineIndex;
	public int m_iLineWinValue;
	public List<byte> m_vecSymbolWin;

	public iG17_WinLine()
	{
		m_vecSymbolWin = new List<byte>();
	}

	public new void GetObjectData( SerializationInfo info )
	{
		info.AddValue( ( ) => m_iLineIndex );
		info.AddValue( ( ) => m_iLineWinValue );
		info.AddValue( ( ) => m_vecSymbolWin );
	}
};
