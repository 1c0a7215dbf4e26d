/*
 * Holds integer bet, line-bet, gate and ratio settings, plus a line-bet range list and a list of
 * iG12_PJPLevel entries. It is read from the join-lobby reply into
 * Aladdin_GameData.m_themeSetting. The constructor creates both lists empty, and GetObjectData
 * registers all nine fields in the order they are declared.
 */
using System.Runtime.Serialization;
using System;
using System.Collections.Generic;

[Serializable]
public class iG12_ThemeSetting : Bralefen.Serialization.Serializable {
	public int m_ratio;
	public int m_maxBet;
    public int m_minLineBet;
    public int m_maxLineBet;
    public int m_maxGate;
    public int m_minGate;
	public int m_doubleMaxBet;
    public List<int> m_vecLineBetRange;
    public List<iG12_PJPLevel> m_pjpLevel;
    
	public iG12_ThemeSetting()
    {
        m_vecLineBetRange = new List<int>();
        m_pjpLevel = new List<iG12_PJPLevel>();
    }
	public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
	{
		info.AddValue (()=>m_ratio);
		info.AddValue (()=>m_maxBet);
        info.AddValue(() => m_minLineBet);
        info.AddValue(() => m_maxLineBet);
        info.AddValue(() => m_maxGate);
        info.AddValue(() => m_minGate);
		info.AddValue (()=>m_doubleMaxBet);
        info.AddValue(() => m_vecLineBetRange);
		info.AddValue (()=>m_pjpLevel);
    }
	
	/// <summary>
	/// Prints every field except m_pjpLevel. Each range entry ends in ", ", so a range of 1 and 5
	/// prints "1, 5, ".
	/// </summary>
	public string toString()
	{
		string rangeDt = string.Empty;
		for (int i = 0; i < this.m_vecLineBetRange.Count; i++)
        {
			rangeDt += this.m_vecLineBetRange[i] + ", ";
		}
        
		return "\n===== ThemeSetting =====\n" + 
				"m_Ratio = " + m_ratio + "\n" +
				"m_maxBet = " + m_maxBet + "\n" +
                "m_minLineBet = " + m_minLineBet + "\n" +
                "m_maxLineBet = " + m_maxLineBet + "\n" +
                "m_maxGate = " + m_maxGate + "\n" +
                "m_minGate = " + m_minGate + "\n" +
				"m_doubleMaxBet = " + m_doubleMaxBet + "\n" +
				"m_vecLineBetRange = " + rangeDt;
	}
}
