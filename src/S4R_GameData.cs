/*
 * Holds jackpot-round state as public fields on one shared instance, built by the static
 * initializer and read or written directly through Instance.
 */
using System.Collections.Generic;

public class S4R_GameData {
	private static S4R_GameData m_Instance = new S4R_GameData();
	public static S4R_GameData Instance {
		get { return m_Instance; }
	}

	public int m_iNextStatus;
	public int m_iCurLvRemainingJPTimes;
	public int m_iJPTargetScores;
	public List<int> m_vecJPValueList;
	public int m_iCurJPLevel;
	public int m_iThisJPScores;
	public int m_iCurLvAccumulateJPScores;
	public List<int> m_vecCurLvJPScoresMap;
	public int m_iFinalWinJPType;
	public int m_iFinalJPWin;

	public List<int> m_vecJPValues;

	public S4R_GameData() {
		// The static initializer runs this while m_Instance is still null, so only the shared
		// instance gets its lists; any later instance leaves them null.
		if(m_Instance == null) {
			m_vecJPValueList = new List<int>();
			m_vecCurLvJPScoresMap = new List<int>();
			m_vecJPValues = new List<int>();
		}
	}

	public void clear() {
	}
}
