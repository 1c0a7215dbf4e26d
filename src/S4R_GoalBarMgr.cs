/*
 * Draws a goal bar whose marker and power level are placed by linear interpolation between y
 * positions per level in m_vecGoalY. setGoal records the new goal value and shifts the old one
 * into m_iBefGoalValue, and getGoalY maps any score between those two values onto the current
 * level's y span. setPower then moves the power handler along that span. Jackpot labels and the
 * current-value counter are number animations updated directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class S4R_GoalBarMgr : MonoBehaviour {
	public S4R_PowerHnd m_pwrHnd;
	public S4R_GoalArrowHnd m_GlArrwHnd;
	public GameObject m_goAwardFrame;
	public UILabel m_txtGoal;
	public UILabel m_txtGoalS;
	public IG_NumberAnimation m_numAniNowValue;
	public List<IG_NumberAnimation> m_vecNumAniJpScore;
	public List<int> m_vecGoalY;

	private int m_iNowLevel;
	private int m_iNowGoalValue;
	private int m_iBefGoalValue;

	void Awake() {
		if(m_pwrHnd == null) {
			Debug.LogError("m_pwrHnd is null");
		}
		if(m_GlArrwHnd == null) {
			Debug.LogError("m_GlArrwHnd is null");
		}
		if(m_goAwardFrame == null) {
			Debug.LogError("m_goAwardFrame is null");
		}
		// The counter starts at 0 and later rolls over one second per change.
		m_numAniNowValue.SetTargetNumberNow(0.0);
		m_numAniNowValue.SetRollingTime(1.0);
	}

	// Use this for initialization
	void Start () {
		this.enabled = false;
	}

	public void init() {
		m_iNowGoalValue = 0;
		m_iBefGoalValue = 0;
		m_numAniNowValue.SetTargetNumberNow(0.0);
		m_goAwardFrame.SetActive(false);

		m_pwrHnd.init();
		m_GlArrwHnd.init();
		// With both goal values 0 and level 0, getGoalY returns 0, so marker and power start at
		// the bottom.
		setGoal(0, 0, true);
		setPower(0, true);
	}

	public void clear() {
		m_pwrHnd.clear();
		m_GlArrwHnd.clear();
	}

	public float getGoalY(int GoalValue) {
		float rY = 0;
		// Level 0 starts from y = 0; level n starts where level n-1 ends, so m_vecGoalY needs an
		// entry for every level used.
		float btfY = m_iNowLevel == 0 ? 0 : m_vecGoalY[m_iNowLevel-1];
		float tagY = m_vecGoalY[m_iNowLevel];

		// A zero-height span, a zero goal range or a score equal to the previous goal all return
		// the span's start, which also avoids dividing by zero.
		if(tagY-btfY == 0 || m_iNowGoalValue-m_iBefGoalValue == 0 || GoalValue-m_iBefGoalValue == 0) {
			rY = btfY;
		}
		else {
			// Example: start 100, end 200, goals 1000 to 3000, score 2000: 100 + 100 / 2000 * 1000
			// = 150. The division is float because the y values are float.
			rY = btfY + (tagY-btfY) / (m_iNowGoalValue-m_iBefGoalValue) * (GoalValue-m_iBefGoalValue);
		}

		return rY;
	}

	public void setPower(int GoalValue, bool bRightNow = false) {
		float tY = getGoalY(GoalValue);

		// The top is capped at entry 3, so m_vecGoalY needs at least four entries.
		if(tY >= m_vecGoalY[3]) {
			tY = m_vecGoalY[3];
		}

		if(bRightNow) {
			m_pwrHnd.setPowerPos(tY);
		}
		else {
			m_pwrHnd.setPowerTo(tY);
		}
	}

	public void setGoal(int GoalValue, int nowLevel, bool bRightNow = false) {
		int tG = iG_RatioCtrl.Instance.CreditToCent(GoalValue, -1);
		m_txtGoal.text = "/"+tG;
		m_txtGoalS.text = tG+"";

		m_iNowLevel = nowLevel;
		// This shift must run before getGoalY, and it changes the range every later setPower call
		// interpolates over.
		m_iBefGoalValue = m_iNowGoalValue;
		m_iNowGoalValue = GoalValue;
		float tY = getGoalY(GoalValue);
		if(bRightNow) {
			m_GlArrwHnd.setGoalPos(tY);
		}
		else {
			m_GlArrwHnd.setGoalTo(tY);
		}
	}

	public void rollGoalValue(int value, FinishRollingCB cb) {
		// The callback is set before the target so it is already in place when this roll ends.
		m_numAniNowValue.SetFinishRollingCB(cb);
		m_numAniNowValue.SetTargetNumber(iG_RatioCtrl.Instance.CreditToCent(value, -1));
	}

	public void updJpValue(List<int> vecJpValue, int rollingTime, bool bHalfValue = false) {
		for(int idx=0, aCnt=m_vecNumAniJpScore.Count; idx<aCnt; idx++) {
			// A rolling update always targets the full value; bHalfValue is only applied on an
			// instant update, truncated to int (e.g. 1001 becomes 500). vecJpValue needs at least
			// as many entries as m_vecNumAniJpScore.
			if(rollingTime > 0) {
				m_vecNumAniJpScore[idx].SetRollingTime(rollingTime);
				m_vecNumAniJpScore[idx].SetTargetNumber(vecJpValue[idx]);
			}
			else {
				int tVal = (int)(vecJpValue[idx]*(bHalfValue ? 0.5f : 1.0f));
				m_vecNumAniJpScore[idx].SetTargetNumberNow(tVal);
			}
		}
	}

	public void updJpValue(int Grand, int Major, int Minor, int Mini) {
		// Index 0 holds Mini and index 3 Grand; with fewer than four animations nothing is set.
		if(m_vecNumAniJpScore.Count < 4) {
			return;
		}
		m_vecNumAniJpScore[3].SetTargetNumberNow(Grand);
		m_vecNumAniJpScore[2].SetTargetNumberNow(Major);
		m_vecNumAniJpScore[1].SetTargetNumberNow(Minor);
		m_vecNumAniJpScore[0].SetTargetNumberNow(Mini);
	}
}
