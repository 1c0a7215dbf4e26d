/*
 * Holds one player's state inside a room and writes it into a SerializationInfo as an ordered list
 * of values. The constructor picks BIG5 as the shared string encoding if none is set yet, and
 * toString builds a labelled multi-line debug dump.
 */
using System;
using UnityEngine;
using Bralefen.Serialization;

/// <summary>
/// 房間裡面的玩家資訊 (控制端和解碼端皆會用到)
/// </summary>
public class iG06_PlayerInfo : Serializable
{
    public sbyte m_cPlayerID;
    public string m_vUserName;
    public sbyte m_cGunID;
    public int m_iBet;
    public sbyte m_cSetLastFishID;
    public double m_dMoney;
    public int m_iCredit;
    public int m_iWinTotal;
    public int m_iRushTotalOdds;

    public iG06_PlayerInfo()
    {
        // Serializer.stringEncoding is static, so this choice affects every later serialization;
        // it is only set while still NONE, so an encoding chosen earlier is kept.
        if (Serializer.stringEncoding == SerializationStringEncoding.NONE)
        {
            Serializer.stringEncoding = SerializationStringEncoding.BIG5;
        }

        // Starts as an empty string rather than null, so the name holds a string even before it is
        // assigned.
        m_vUserName = string.Empty;
    }

    /// <summary>
    /// 轉換成 byte[]
    /// </summary>
    /// <param name="info">byte資料</param>
    public void GetObjectData(SerializationInfo info)
    {
        // The values are added in this fixed order, so moving a line here changes the position of
        // every later field in the output.
        info.AddValue(() => m_cPlayerID);
        info.AddValue(() => m_vUserName, StringType.NARROW);
        info.AddValue(() => m_cGunID);
        info.AddValue(() => m_iBet);
        info.AddValue(() => m_cSetLastFishID);
        info.AddValue(() => m_dMoney);
        info.AddValue(() => m_iCredit);
        info.AddValue(() => m_iWinTotal);
        info.AddValue(() => m_iRushTotalOdds);
    }

    public string toString()
    {
        return "\n===== 房間裡面玩家資訊 =====" +
                "\n玩家位置ID = " + m_cPlayerID +
                "\n玩家的帳號名稱 = " + m_vUserName +
                "\n砲管ID = " + m_cGunID +
                "\n押注金額 = " + m_iBet +
                "\n設定最後一次魚的ID = " + m_cSetLastFishID +
                "\n玩家目前Money = " + m_dMoney +
                "\n玩家目前Credit = " + m_iCredit +
                "\n用在特殊獎目前累加的Win = " + m_iWinTotal +
                "\n用在烈焰風暴目前累加的Odds = " + m_iRushTotalOdds;
    }
}
