/*
 * Groups game settings: free-game count and multiplier, main and free odds tables, main and free
 * reel strips, and bet levels. The constructor creates every list and reel object empty, so none
 * is null before data arrives. GetObjectData hands each field to AddValue in declaration order,
 * and toString prints the two scalars plus a bet-level summary.
 */
using System;
using System.Collections.Generic;
using Bralefen.Serialization;
using UnityEngine;

public class iG11_GameSetting : Serializable
{
	public int m_freeGameTimes;
	public List<iG11_GameOdds> m_mainGameOddsTable;
	public List<iG11_GameOdds> m_freeGameOddsTable;
	public int m_freeGameMultiplier;
	public iG11_ReelBet m_mainReelBet;
	public iG11_ReelBet m_freeReelBet;
	public List<ushort> m_betLevel;

	public iG11_GameSetting()
	{
		m_mainGameOddsTable = new List<iG11_GameOdds>();
		m_freeGameOddsTable = new List<iG11_GameOdds>();
		m_mainReelBet = new iG11_ReelBet();
		m_freeReelBet = new iG11_ReelBet();
		m_betLevel = new List<ushort>();
	}

	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue(() => m_freeGameTimes);
		info.AddValue(() => m_mainGameOddsTable);
		info.AddValue(() => m_freeGameOddsTable);
		info.AddValue(() => m_freeGameMultiplier);
		info.AddValue(() => m_mainReelBet);
		info.AddValue(() => m_freeReelBet);
		info.AddValue(() => m_betLevel);
	}

	public string toString()
	{
		string str = "\n===== GameSetting =====" +
					 "\nm_freeGameTimes = " + m_freeGameTimes +
					 "\nm_freeGameMultiplier = " + m_freeGameMultiplier +
					 "\nm_betLevel = " + (m_betLevel.Count > 5 ? m_betLevel[5].ToString() : "") + m_betLevel.Count;

		return str;
	}
}
