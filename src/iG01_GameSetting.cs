using System;
using System.Collections.Generic;

/// <summary>
/// Dolphin's game settings from the join reply: the odds of the bonus chest symbols and the
/// level odds of the bonus stages.
/// </summary>
[Serializable]
public class iG01_GameSetting : Bralefen.Serialization.Serializable {
	public List<int> m_vecBonusSymbolOdds;
	public List<int> m_vecBonusLevelOdds;

	public iG01_GameSetting()
	{
		m_vecBonusSymbolOdds = new List<int>();
		m_vecBonusLevelOdds = new List<int>();
	}

	public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
	{
		info.AddValue(() => m_vecBonusSymbolOdds);
		info.AddValue(() => m_vecBonusLevelOdds);
	}
}
