using System;
using System.Collections.Generic;

/// <summary>
/// Dolphin's theme settings as the join reply carries them: the money gates the game checks before
/// a spin (a max gate of zero or below is unlimited) and the line bets the slot bar offers.
/// </summary>
[Serializable]
public class iG01_ThemeSetting : Bralefen.Serialization.Serializable {
	public int m_ratio;
	public int m_maxGate;
	public int m_minGate;
	public List<short> m_vecLineBetRange;

	public iG01_ThemeSetting()
	{
		m_vecLineBetRange = new List<short>();
	}

	public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
	{
		info.AddValue(() => m_ratio);
		info.AddValue(() => m_maxGate);
		info.AddValue(() => m_minGate);
		info.AddValue(() => m_vecLineBetRange);
	}
}
