/*
 * Serializable pair of bet and percent, written field by field through SerializationInfo.AddValue.
 */
using UnityEngine;
using Bralefen.Serialization;

public class S4R_PJPLevel : Serializable
{
    public int m_iBet;
	public int m_iPercent;

    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_iBet);
        info.AddValue(() => m_iPercent);
    }
}
