/*
 * Holds four odds values named for 2 to 5 symbols, each passed to AddValue as a lambda in
 * declaration order.
 */
using System;
using Bralefen.Serialization;
using UnityEngine;

public class iG11_SymOddsTable : Serializable
{
	public int m_i2SymOdds;
	public int m_i3SymOdds;
	public int m_i4SymOdds;
	public int m_i5SymOdds;

	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue(() => m_i2SymOdds);
		info.AddValue(() => m_i3SymOdds);
		info.AddValue(() => m_i4SymOdds);
		info.AddValue(() => m_i5SymOdds);
	}
}
