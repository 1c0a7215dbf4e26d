/*
 * Two lists of iG12_ReelData, one for the main game and one for the free game, both created empty.
 * Aladdin_Join_Recv reads this object last from the join-lobby reply.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class iG12_ReelInfo  : Bralefen.Serialization.Serializable {
    public List<iG12_ReelData> m_vecMainGameReel;
    public List<iG12_ReelData> m_vecFreeGameReel;
    public iG12_ReelInfo() {
        m_vecMainGameReel = new List<iG12_ReelData>();
        m_vecFreeGameReel = new List<iG12_ReelData>();
    }

    public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
    {
        info.AddValue(() => m_vecMainGameReel);
        info.AddValue(() => m_vecFreeGameReel);
    }
}
