/*
 * Holds saved state: a status code, main and free reel faces as sbyte lists, and the current
 * free-game count, bet and wins. The constructor starts both face lists empty, and GetObjectData
 * passes all eight fields to AddValue in declaration order.
 */
using System;
using System.Collections.Generic;
using Bralefen.Serialization;
using UnityEngine;

public class iG11_RecoverData : Serializable
{
	public int m_status;
	public List<sbyte> m_mainReelFace;
	public int m_curFreeTimes;
	public int m_curFreeTotalWin;
	public int m_curFreeBet;
	public int m_curMainGameWin;
	public int m_curSelectLine;
	public List<sbyte> m_freeReelFace;

	public iG11_RecoverData()
	{
		m_mainReelFace = new List<sbyte>();
		m_freeReelFace = new List<sbyte>();
	}

	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue(() => m_status);
		info.AddValue(() => m_mainReelFace);
		info.AddValue(() => m_curFreeTimes);
		info.AddValue(() => m_curFreeTotalWin);
		info.AddValue(() => m_curFreeBet);
		info.AddValue(() => m_curMainGameWin);
		info.AddValue(() => m_curSelectLine);
		info.AddValue(() => m_freeReelFace);
	}

	/// <summary>
	/// The summary prints the six int fields only; neither reel face list is included.
	/// </summary>
	public string toString()
	{
		string str = "\n===== RecoverData =====" +
					 "\nm_status = " + m_status +
					 "\nm_curFreeTimes = " + m_curFreeTimes +
					 "\nm_curFreeTotalWin = " + m_curFreeTotalWin +
					 "\nm_curFreeBet = " + m_curFreeBet +
					 "\nm_curMainGameWin = " + m_curMainGameWin +
					 "\nm_curSelectLine = " + m_curSelectLine;

		return str;
	}
}
