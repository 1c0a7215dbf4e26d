/*
 * Holds bet limits, a ratio, gate bounds and a list of level entries. The constructor starts
 * m_pjpLevel empty, GetObjectData passes all eight fields to AddValue in declaration order, and
 * toString builds a summary with one field per line.
 */
using System;
using System.Collections.Generic;
using Bralefen.Serialization;
using UnityEngine;

public class iG11_ThemeSetting : Serializable
{
	public int m_Ratio;
	public int m_maxBet;
	public int m_minLineBet;
	public int m_maxLineBet;
	public int m_maxGate;
	public int m_minGate;
	public int m_doubleMaxBet;
	public List<iG11_PJPLevel> m_pjpLevel;

	public iG11_ThemeSetting()
	{
		m_pjpLevel = new List<iG11_PJPLevel>();
	}

	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue(() => m_Ratio);
		info.AddValue(() => m_maxBet);
		info.AddValue(() => m_minLineBet);
		info.AddValue(() => m_maxLineBet);
		info.AddValue(() => m_maxGate);
		info.AddValue(() => m_minGate);
		info.AddValue(() => m_doubleMaxBet);
		info.AddValue(() => m_pjpLevel);
	}

	public string toString()
	{
		string str=string.Empty;
		// Entries are appended as bet,percent with nothing between entries, so bets 10 and 20 with
		// percents 5 and 3 give 10,520,3.
		for(int i=0; i<m_pjpLevel.Count; i++)
		{
			str += m_pjpLevel[i].m_bet + "," + m_pjpLevel[i].m_percent;
		}

		return "\n===== ThemeSetting =====" +
					 "\nm_Ratio = " + m_Ratio +
					 "\nm_maxBet = " + m_maxBet +
					 "\nm_minLineBet = " + m_minLineBet +
					 "\nm_maxLineBet = " + m_maxLineBet +
					 "\nm_maxGate = " + m_maxGate +
					 "\nm_minGate = " + m_minGate +
					 "\nm_doubleMaxBet = " + m_doubleMaxBet +
					 "\nm_pjp = " + str;
	}
}
