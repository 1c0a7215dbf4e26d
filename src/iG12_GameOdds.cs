/*
 * Holds four integer odds values and registers them for serialization, from the five-symbol field
 * down to the two-symbol one. iG12_GameSetting keeps a list of these.
 */
using System.Runtime.Serialization;
using System;

[Serializable]
public class iG12_GameOdds : Bralefen.Serialization.Serializable {
	public int m_odds5Symbol;
    public int m_odds4Symbol;
    public int m_odds3Symbol;
    public int m_odds2Symbol;
	public iG12_GameOdds() { }
	public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
	{
        info.AddValue(() => m_odds5Symbol);
        info.AddValue(() => m_odds4Symbol);
        info.AddValue(() => m_odds3Symbol);
        info.AddValue(() => m_odds2Symbol);
    }
}
