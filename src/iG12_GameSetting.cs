/*
 * Holds a list of iG12_GameOdds entries and a list of plain integer odds. Both lists are created
 * empty and registered for serialization in that order.
 */
using System.Runtime.Serialization;
using System;
using System.Collections.Generic;

[Serializable]
public class iG12_GameSetting : Bralefen.Serialization.Serializable {
	public List < iG12_GameOdds > m_vecMainSymbolOdds;
    public List <int> m_vecDoubleSymbolOdds;
	public iG12_GameSetting()
    {
		m_vecMainSymbolOdds = new List<iG12_GameOdds>();
        m_vecDoubleSymbolOdds = new List<int>();
    }
	public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
	{
		info.AddValue(() => m_vecMainSymbolOdds);
		info.AddValue(() => m_vecDoubleSymbolOdds);
	}
}
