/*
 * Pairs one int with a list of sbyte values; the constructor starts the list empty, and
 * GetObjectData passes both fields to AddValue.
 */
using System;
using System.Collections.Generic;
using Bralefen.Serialization;
using UnityEngine;

public class iG11_LineInfo : Serializable
{
	public int m_iLWinIs;
	public List<sbyte> m_cLSymWinIs;


	public iG11_LineInfo()
	{
		m_cLSymWinIs = new List<sbyte>();
	}

	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue(() => m_iLWinIs);
		info.AddValue(() => m_cLSymWinIs);
	}
}
