/*
 * Holds theme settings and writes them into a SerializationInfo in a fixed order. These are the
 * bet ratio, the maximum bet, the gate bounds and the credit bet range, plus minimum and maximum
 * odds tables for small and big fish. The constructor creates every list empty, so a fresh
 * instance can be serialized or dumped by toString without null lists.
 */
using System;
using System.Collections.Generic;
using Bralefen.Serialization;

/// <summary>
/// 程式中的主題設定值 (控制端和解碼端皆會用到)
/// </summary>
public class iG06_ThemeSettings : Serializable
{
    /// <summary>
    /// 押注比例
    /// </summary>
    public int m_iRatio;

    /// <summary>
    /// 最大押注量
    /// </summary>
    public int m_iMaxBet;

    /// <summary>
    /// 管
    /// </summary>
    public int m_iMaxGate;
    /// <summary>
    /// This is the lower gate bound paired with m_iMaxGate; nothing in this class checks that the
    /// minimum stays at or below the maximum.
    /// </summary>
    public int m_iMinGate;

    /// <summary>
    /// 押注額度 : Min ~ Max
    /// </summary>
    public List<int> m_vecCreditBetRange;

    /// <summary>
    /// 小魚：賠率min
    /// </summary>
    public List<int> m_vecFishOddsTableSmallMin;

    /// <summary>
    /// 小魚：賠率Max
    /// </summary>
    public List<int> m_vecFishOddsTableSmallMax;

    /// <summary>
    /// 大魚：賠率Min
    /// </summary>
    public List<int> m_vecFishOddsTableBigMin;

    /// <summary>
    /// 大魚：賠率Max
    /// </summary>
    public List<int> m_vecFishOddsTableBigMax;

	/// <summary>
	/// A fresh instance therefore has five empty lists rather than null ones.
	/// </summary>
	public iG06_ThemeSettings() {
		this.m_vecCreditBetRange = new System.Collections.Generic.List<int>();
		this.m_vecFishOddsTableSmallMin = new System.Collections.Generic.List<int>();
		this.m_vecFishOddsTableSmallMax = new System.Collections.Generic.List<int>();
		this.m_vecFishOddsTableBigMin = new System.Collections.Generic.List<int>();
		this.m_vecFishOddsTableBigMax = new System.Collections.Generic.List<int>();
	}


    /// <summary>
    /// Adds the four integers first and then the five lists, in the same order as the fields are
    /// declared; changing the order changes where each value sits in the output.
    /// </summary>
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_iRatio);
        info.AddValue(() => m_iMaxBet);
        info.AddValue(() => m_iMaxGate);
        info.AddValue(() => m_iMinGate);
        info.AddValue(()=> m_vecCreditBetRange);
        info.AddValue(() => m_vecFishOddsTableSmallMin);
        info.AddValue(() => m_vecFishOddsTableSmallMax);
        info.AddValue(() => m_vecFishOddsTableBigMin);
        info.AddValue(() => m_vecFishOddsTableBigMax);
    }

    //===== Debug =====
    /// <summary>
    /// 調式用字串
    /// </summary>
    public string toString()
    {
        // Each list is copied with ToArray before it is passed to iG_ArrayToString, so an empty
        // list still prints, but a list set to null after construction throws at that call.
        return "\n===== ThemeSetting =====" +
            "\nm_iRatio = " + m_iRatio +
            "\nm_iMaxBet = " + m_iMaxBet +
            "\nm_iMaxGate = " + m_iMaxGate +
            "\nm_iMinGate = " + m_iMinGate +
            "\nm_vecCreditBetRange = " + iG_ArrayToString.toString(m_vecCreditBetRange.ToArray()) +
            "\nm_vecFishOddsTableSmallMin = " + iG_ArrayToString.toString(m_vecFishOddsTableSmallMin.ToArray()) +
            "\nm_vecFishOddsTableSmallMax = " + iG_ArrayToString.toString(m_vecFishOddsTableSmallMax.ToArray()) +
            "\nm_vecFishOddsTableBigMin = " + iG_ArrayToString.toString(m_vecFishOddsTableBigMin.ToArray()) +
            "\nm_vecFishOddsTableBigMax = " + iG_ArrayToString.toString(m_vecFishOddsTableBigMax.ToArray());
    }
}
