/*
 * Holds five reel strips as sbyte lists, all created empty by the constructor and passed to
 * AddValue in order from reel1 to reel5. toString copies each strip to an array and renders it
 * through iG_ArrayToString, one strip per line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Bralefen.Serialization;

public class iG11_ReelBet : Serializable
{
	public List<sbyte> m_reel1;
	public List<sbyte> m_reel2;
	public List<sbyte> m_reel3;
	public List<sbyte> m_reel4;
	public List<sbyte> m_reel5;

	public iG11_ReelBet()
	{
		m_reel1 = new List<sbyte>();
		m_reel2 = new List<sbyte>();
		m_reel3 = new List<sbyte>();
		m_reel4 = new List<sbyte>();
		m_reel5 = new List<sbyte>();
	}

	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue(() => m_reel1);
		info.AddValue(() => m_reel2);
		info.AddValue(() => m_reel3);
		info.AddValue(() => m_reel4);
		info.AddValue(() => m_reel5);
	}

	public string toString()
	{
		string str= "\n===== GameSetting =====" +
					 "\nm_reel1 = " + iG_ArrayToString.toString(m_reel1.ToArray()) +
					 "\nm_reel2 = " + iG_ArrayToString.toString(m_reel2.ToArray()) +
					 "\nm_reel3 = " + iG_ArrayToString.toString(m_reel3.ToArray()) +
					 "\nm_reel4 = " + iG_ArrayToString.toString(m_reel4.ToArray()) +
					 "\nm_reel5 = " + iG_ArrayToString.toString(m_reel5.ToArray());
	
		return str;
	}
}
