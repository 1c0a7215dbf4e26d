/*
 * Converts between credits and cents by multiplying or dividing with a ratio. The instance methods
 * use the ratio passed in, or the shared Ratio when -1 is passed; -1 means the ratio is unset.
 */
using UnityEngine;

public class iG_RatioCtrl {
	private static iG_RatioCtrl m_Instance = new iG_RatioCtrl();

	public static iG_RatioCtrl Instance {
		get {
			return m_Instance;
		}
	}

	private int m_iRatio = -1;

	public int Ratio {
		get {
			return m_iRatio;
		}
		set {
			m_iRatio = value;
		}
	}

	public int CreditToCent(float _credit, int ratio=-1) {
		if (_credit == 0) {
			return 0;
		}
		
		if (ratio == -1) {
			if (m_iRatio == -1 ){
				// When neither ratio is set, the error is logged and -1 is used as the ratio.
				Debug.LogError("請先設定幣值比");
			} else {
				ratio = m_iRatio;
			}
		}
		
		// The cast truncates toward zero: ratio 100 and 1.239 credits give 123.9, which becomes
		// 123 cents.
		return (int)(ratio * _credit);
	}
	
	public int CentToCredit(float _cent, int ratio=-1) {
		if (_cent == 0) {
			return 0;
		}
		
		if (ratio == -1) {
			if (m_iRatio == -1 ){
				Debug.LogError("請先設定幣值比");
			} else {
				ratio = m_iRatio;
			}
		}
		
		return (int)(_cent / ratio);
	}

	/// <summary>
	/// The static forms take an explicit ratio and have no zero shortcut.
	/// </summary>
	public static int creditToCent(float _credit, int ratio) {
		return (int)(ratio * _credit);
	}
	
	public static int centToCredit(float _cent, int ratio) {
		return (int)(_cent / ratio);
	}
}
