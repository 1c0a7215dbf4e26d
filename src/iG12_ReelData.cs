/*
 * One reel's data as a byte list, created empty and registered for serialization. iG12_ReelInfo
 * holds lists of these.
 */
using System.Runtime.Serialization;
using System;
using System.Collections.Generic;

[Serializable]
public class iG12_ReelData  : Bralefen.Serialization.Serializable {
	public List<byte> m_reelData;
    public iG12_ReelData()
    {
        m_reelData = new List<byte>();
    }
	public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
	{
        info.AddValue(() => m_reelData);
    }
}
