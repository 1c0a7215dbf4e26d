/*
 * Holds one spin's win data: a wild count, symbol lists from before and after wilds, two script
 * entries, per-line win entries, and a scatter odds value with its sbyte list. The constructor
 * creates every list and both script objects empty, and GetObjectData passes all nine fields to
 * AddValue in declaration order. toString writes each list as values followed by commas and
 * reports them one label per line.
 */
using System;
using System.Collections.Generic;
using Bralefen.Serialization;
using UnityEngine;

public class iG11_WinInfo : Serializable
{
	public int m_iWildNum;
	public List<sbyte> m_iSymPreWild;
	public List<sbyte> m_iSymFinalWild;
	public List<sbyte> m_cSymWinIs;
	public iG11_ScriptInfo m_iFirstScript;
	public iG11_ScriptInfo m_iSecondScript;
	public List<iG11_LineInfo> m_sLineInfo;
	public int m_iFreeScattorOdds;
	public List<sbyte> m_cFreeScattorIs;


	public iG11_WinInfo()
	{
		m_iSymPreWild = new List<sbyte>();
		m_iSymFinalWild = new List<sbyte>();
		m_cSymWinIs = new List<sbyte>();
		m_iFirstScript = new iG11_ScriptInfo();
		m_iSecondScript = new iG11_ScriptInfo();
		m_sLineInfo = new List<iG11_LineInfo>();
		m_cFreeScattorIs = new List<sbyte>();
	}

	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue(() => m_iWildNum);
		info.AddValue(() => m_iSymPreWild);
		info.AddValue(() => m_iSymFinalWild);
		info.AddValue(() => m_cSymWinIs);
		info.AddValue(() => m_iFirstScript);
		info.AddValue(() => m_iSecondScript);
		info.AddValue(() => m_sLineInfo);
		info.AddValue(() => m_iFreeScattorOdds);
		info.AddValue(() => m_cFreeScattorIs);
	}

	public string toString()
	{
		string str1 = string.Empty;
		for (int i = 0; i < m_iSymFinalWild.Count; i++) {
			str1 += m_iSymFinalWild [i] + ", ";
		}

		string str2 = string.Empty;
		for (int i = 0; i < m_iSymPreWild.Count; i++) {
			str2 += m_iSymPreWild [i] + ", ";
		}

		string str3 = string.Empty;
		// Reads exactly the first 15 entries of m_sLineInfo and puts each entry's symbols on its
		// own line, so the list must hold at least 15 entries or indexing throws.
		for (int i = 0; i < 15; i++) {
			for (int j = 0; j < m_sLineInfo[i].m_cLSymWinIs.Count; j++) {
				str3 += m_sLineInfo [i].m_cLSymWinIs [j] + ", ";
			}
			str3 += "\n";
		}

		string str5 = string.Empty;
		// Unlike the loop above, this one covers every line entry and shows only each entry's int.
		for (int i = 0; i < m_sLineInfo.Count; i++) {
			str5 += m_sLineInfo [i].m_iLWinIs + ", ";
		}
		
		string str4 = string.Empty;
		for (int i = 0; i < m_cSymWinIs.Count; i++) {
			str4 += m_cSymWinIs [i] + ", ";
		}

		string str6 = string.Empty;
		for (int i = 0; i < m_cFreeScattorIs.Count; i++) {
			str6 += m_cFreeScattorIs [i] + ", ";
		}

		string str7 = string.Empty;
		for (int i = 0; i < m_iSymFinalWild.Count; i++) {
			str7 += m_iSymFinalWild [i] + ", ";
		}

		return 	"\nm_cSymWinIs = " + str4 +
				"\nm_sLineInfo = " + str5 + 
				"\nm_cLSymWinIs = " + str3 +
				"\nm_iFreeScattorOdds= " + m_iFreeScattorOdds +
				"\nm_cFreeScattorIs= " + str6 +
				"\nm_cWildScattorIs= " + str7;
	}
}
