/*
 * Holds four odds values named for 2 to 5 lines, each passed to SerializationInfo.AddValue as a
 * lambda in declaration order.
 */
using System;
using Bralefen.Serialization;
using UnityEngine;

public class iG11_GameOdds : Serializable
{
	public int m_odds2Line;
	public int m_odds3Line;
	public int m_odds4Line;
	public int m_odds5Line;

	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue(() => m_odds2Line);
		info.AddValue(() => m_odds3Line);
		info.AddValue(() => m_odds4Line);
		info.AddValue(() => m_odds5Line);
	}
}
