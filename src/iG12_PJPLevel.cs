/*
 * A pair of integers, m_bet and m_percent, registered for serialization. iG12_ThemeSetting holds a
 * list of them.
 */
using System.Runtime.Serialization;
using System;

[Serializable]
public class iG12_PJPLevel  : Bralefen.Serialization.Serializable {
	public int m_bet;		
    public int m_percent;
    public iG12_PJPLevel() { }
	public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
	{
        info.AddValue(() => m_bet);
        info.AddValue(() => m_percent);
    }
}
