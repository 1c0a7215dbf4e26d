using System;
using System.Collections.Generic;

/// <summary>
/// What Dolphin resumes from at join: the status the last round stopped in (0 main game, 1 fever,
/// 2 bonus), the face, the fever symbol and the bonus round's bet, level, times and win.
/// </summary>
[Serializable]
public class iG01_RecoverData : Bralefen.Serialization.Serializable {
	public int m_status;
	public List<int> m_mainReelFace;
	public int m_feverSymbol;
	public int m_curLineBet;
	public int m_curSelectLine;
	public int m_bonusGameLevel;
	public int m_remainingBonusGameTimes;
	public int m_bonusGameTotalWin;

	public iG01_RecoverData()
	{
		m_mainReelFace = new List<int>();
	}

	public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
	{
		info.AddValue(() => m_status);
		info.AddValue(() => m_mainReelFace);
		info.AddValue(() => m_feverSymbol);
		info.AddValue(() => m_curLineBet);
		info.AddValue(() => m_curSelectLine);
		info.AddValue(() => m_bonusGameLevel);
		info.AddValue(() => m_remainingBonusGameTimes);
		info.AddValue(() => m_bonusGameTotalWin);
	}
}
