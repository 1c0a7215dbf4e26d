/*
 * Holds status, reel faces, bet, line and free-game values delivered in the join-lobby reply.
 * Aladdin_Join_Recv seeds Aladdin_GameData.m_mainReelFace from its main reel face. The constructor
 * creates both face lists empty.
 */
using System.Runtime.Serialization;
using System;
using System.Collections.Generic;

[Serializable]
public class iG12_RecoverData : Bralefen.Serialization.Serializable {
	public int m_status;
    public int m_NextStatus;
	public List< int > m_mainReelFace;
	public List< int > m_specialReelFace;
    public int m_curLineBet;
    public int m_curSelectLine;
    public int m_RemainFreeTimes;
    public int m_FreeSymbol;
    public int m_FreeMysteryWin;
    public int m_NowTotalWin;
    public int m_NowBet;
    public iG12_RecoverData() {
        m_mainReelFace = new List<int>();
        m_specialReelFace = new List<int>();
    }
    
    public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
	{
        info.AddValue(()=>m_status);
        info.AddValue(() => m_NextStatus);
        info.AddValue(()=>m_mainReelFace);
        info.AddValue(()=>m_specialReelFace);
        info.AddValue(() => m_curLineBet);
        info.AddValue(() => m_curSelectLine);
        info.AddValue(() => m_RemainFreeTimes);
        info.AddValue(() => m_FreeSymbol);
        info.AddValue(()=> m_FreeMysteryWin);
        info.AddValue(()=> m_NowTotalWin);
        info.AddValue(() => m_NowBet);

    }

    /// <summary>
    /// Debug text with only the status and the main reel face. Each value is followed by ", ", so a
    /// face of 3 and 7 prints "3, 7, ", and an empty face prints nothing after the label.
    /// </summary>
    public string toString()
    {
        string ms = string.Empty;
        for (int i = 0; i < this.m_mainReelFace.Count; i++)
        {
            ms += this.m_mainReelFace[i] + ", ";
        }

        return "===== RecoverData =====" + 
            "\nm_status = " + this.m_status +
            "\nm_mainReelFace = " + ms;
    }
}
