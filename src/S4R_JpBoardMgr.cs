/*
 * Shows four jackpot values that roll each frame toward targets set by SetJpValues, using the
 * shared rolling curve. Update scales the shown values by the first PJP level whose bet threshold
 * the current total bet meets, then passes them to every registered callback. UpdateJpMode
 * supplies that bet and SetJpLevel replaces the level table. The labels are written through the
 * Grand to Mini property setters.
 */
using UnityEngine;
using System.Collections.Generic;

public class S4R_JpBoardMgr : MonoBehaviour {
	public UILabel m_labGrand;
	public UILabel m_labMajor;
	public UILabel m_labMinor;
	public UILabel m_labMini;
	public List<JpBoardCB> m_vecCB;
	/// <summary>
	/// The rolling curve table is read from the rolling manager singleton when this component is
	/// constructed.
	/// </summary>
	public readonly float[,] ROLLING_TYPE_CUSTOM = iG_JpRollingMgr.Instance.ROLLING_TYPE_S4R;
	
	private int m_iTotalBetValue;
	private List<S4R_PJPLevel> m_vecPjpLevel;
	
	private int m_iGrand;
	private int m_iMajor;
	private int m_iMinor;
	private int m_iMini;
	private int m_iTagtGrand;
	private int m_iTagtMajor;
	private int m_iTagtMinor;
	private int m_iTagtMini;
	private float m_fRollingGrand;
	private float m_fRollingMajor;
	private float m_fRollingMinor;
	private float m_fRollingMini;

	public int Grand {
		get {return m_iGrand;}
		// Each setter also writes the label, so any assignment here changes what is displayed.
		set {
			m_labGrand.text = string.Empty + value;
			m_iGrand = value;
		}
	}

	public int Major {
		get {return m_iMajor;}
		set {
			m_labMajor.text = string.Empty + value;
			m_iMajor = value;
		}
	}

	public int Minor {
		get {return m_iMinor;}
		set {
			m_labMinor.text = string.Empty + value;
			m_iMinor = value;
		}
	}

	public int Mini {
		get {return m_iMini;}
		set {
			m_labMini.text = string.Empty + value;
			m_iMini = value;
		}
	}

	void Awake() {
		if(m_labGrand == null) {
			Debug.LogError("請把5000 MenuBar/5100 TapBarJpInfo/Grand/Label拖進來");
		}
		if(m_labMajor == null) {
			Debug.LogError("請把5000 MenuBar/5100 TapBarJpInfo/Major/Label拖進來");
		}
		if(m_labMinor == null) {
			Debug.LogError("請把5000 MenuBar/5100 TapBarJpInfo/Minor/Label拖進來");
		}
		if(m_labMini == null) {
			Debug.LogError("請把5000 MenuBar/5100 TapBarJpInfo/Mini/Label拖進來");
		}

		// 先把Pjp等級 給予預設值 這個值取決於 goaloption內的值
		m_vecPjpLevel = new List<S4R_PJPLevel>();
		S4R_PJPLevel pjpLevel = new S4R_PJPLevel();
		pjpLevel.m_iBet = 100 ;
		pjpLevel.m_iPercent = 100 ;
		m_vecPjpLevel.Add(pjpLevel);
		pjpLevel = new S4R_PJPLevel();
		pjpLevel.m_iBet = 50 ;
		pjpLevel.m_iPercent = 50 ;
		m_vecPjpLevel.Add(pjpLevel);

		// A new list is created here, so callbacks must be added after Awake.
		m_vecCB = new List<JpBoardCB>();
	}

	public void init() {
		Grand = 0;
		Major = 0;
		Minor = 0;
		Mini = 0;
	}

	void Update() {
		// Frame time is passed in whole milliseconds, truncated.
		int deltaTime = (int)(Time.deltaTime * 1000);
		// The rolling floats keep the unscaled progress; the PJP scaling below only changes the
		// properties and labels, so it does not feed back into the roll.
		Grand = (int)(m_fRollingGrand = iG_JpRollingMgr.Instance.GetRollingValue(m_fRollingGrand, m_iTagtGrand, ROLLING_TYPE_CUSTOM, deltaTime));
		Major = (int)(m_fRollingMajor = iG_JpRollingMgr.Instance.GetRollingValue(m_fRollingMajor, m_iTagtMajor, ROLLING_TYPE_CUSTOM, deltaTime));
		Minor = (int)(m_fRollingMinor = iG_JpRollingMgr.Instance.GetRollingValue(m_fRollingMinor, m_iTagtMinor, ROLLING_TYPE_CUSTOM, deltaTime));
		Mini = (int)(m_fRollingMini = iG_JpRollingMgr.Instance.GetRollingValue(m_fRollingMini, m_iTagtMini, ROLLING_TYPE_CUSTOM, deltaTime));
		
		bool getPjpEmptyLv = true ;
		
		// The first level that matches wins, so levels should run from highest bet to lowest. With
		// the default table, bet 60 skips 100, matches 50, and a Grand of 1000 shows 500.
		for(int idx=0, aCnt=m_vecPjpLevel.Count; idx<aCnt; idx++) {
			if(m_iTotalBetValue >= m_vecPjpLevel[idx].m_iBet) {
				Grand = Grand * m_vecPjpLevel[idx].m_iPercent / 100;
				Major = Major * m_vecPjpLevel[idx].m_iPercent / 100;
				Minor = Minor * m_vecPjpLevel[idx].m_iPercent / 100;
				Mini = Mini * m_vecPjpLevel[idx].m_iPercent / 100;
				getPjpEmptyLv = false;
				break;
			}
		}
		
		// A nonzero bet below every threshold shows all zeros; a bet of 0 leaves the values
		// unscaled when no level matches.
		if(m_iTotalBetValue != 0 && getPjpEmptyLv)
		{
			Grand = 0;
			Major = 0;
			Minor = 0;
			Mini = 0;
		}
		
		// Callbacks get the scaled values the labels show.
		for(int idx=0, aCnt=m_vecCB.Count; idx<aCnt;idx++) {
			m_vecCB[idx](Grand, Major, Minor, Mini);
		}
	}
	
	public void clear() {
		init();
	}
	
	public void UpdateJpMode(int betVal) {
		m_iTotalBetValue = betVal;
	}
	
	public void SetJpLevel(List<S4R_PJPLevel> pjpLevel) {
		// An empty table or one whose first entry has bet 0 is ignored. Otherwise the caller's
		// list itself is kept, so later changes to it take effect.
		if(pjpLevel.Count > 0 && pjpLevel[0].m_iBet != 0)
			m_vecPjpLevel = pjpLevel;
	}
	
	public void SetJpValues(List<int> vecJpValues, bool bForceUpdate = false) {
		// The list runs from Mini at index 0 to Grand at index 3; any other length is ignored.
		if(vecJpValues.Count == 4) {
			SetJpValues(vecJpValues[3], vecJpValues[2], vecJpValues[1], vecJpValues[0], bForceUpdate);
		}
	}

	public void SetJpValues(int grand, int major, int minor, int mini, bool bForceUpdate = false) {
		m_iTagtGrand = grand;
		m_iTagtMajor = major;
		m_iTagtMinor = minor;
		m_iTagtMini = mini;
		// Forcing snaps all four at once. Otherwise the else-if chain snaps at most one value
		// lying above its new target, checked in Grand, Major, Minor, Mini order.
		if(bForceUpdate) {
			m_fRollingGrand = m_iTagtGrand;
			m_fRollingMajor = m_iTagtMajor;
			m_fRollingMinor = m_iTagtMinor;
			m_fRollingMini = m_iTagtMini;
		}
		else if(m_fRollingGrand > m_iTagtGrand) {
			m_fRollingGrand = m_iTagtGrand;
		}
		else if(m_fRollingMajor > m_iTagtMajor) {
			m_fRollingMajor = m_iTagtMajor;
		}
		else if(m_fRollingMinor > m_iTagtMinor) {
			m_fRollingMinor = m_iTagtMinor;
		}
		else if(m_fRollingMini > m_iTagtMini) {
			m_fRollingMini = m_iTagtMini;
		}
	}
}
