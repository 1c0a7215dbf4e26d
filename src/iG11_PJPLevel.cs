/*
 * Holds a bet and a percent, both passed to AddValue in that order.
 */
using System;
using Bralefen.Serialization;
using UnityEngine;

public class iG11_PJPLevel : Serializable
{
	public int m_bet;
	public int m_percent;

	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue(() => m_bet);
		info.AddValue(() => m_percent);
	}
}
