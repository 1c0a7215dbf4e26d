using UnityEngine;

/// <summary>
/// The big-win panel of FongShen: shows the round's win rolling up from 0 on m_NumberAnimation
/// (the label under the panel) and calls back once the number has reached it.
/// </summary>
public class FS_BigWinNumberCtrl : MonoBehaviour {

	public delegate void cbFunc();

	public GameObject goObject;						// 大獎面板
	public IG_NumberAnimation m_NumberAnimation;	// 大獎數字

	private cbFunc m_cbFinish;

	/// <summary>
	/// true shows the panel and rolls the number from 0 to nScore, then calls cb; false hides the
	/// panel and drops any pending callback.
	/// </summary>
	public void setBigNumActive(bool bActive, int nScore, cbFunc cb)
	{
		m_cbFinish = bActive ? cb : null;
		goObject.SetActive(bActive);
		if (!bActive) {
			return;
		}
		m_NumberAnimation.SetFinishRollingCB(_onRollingEnd);
		m_NumberAnimation.SetTargetNumberNow(0);
		m_NumberAnimation.SetTargetNumber(nScore);
	}

	private void _onRollingEnd()
	{
		cbFunc cb = m_cbFinish;
		m_cbFinish = null;
		if (cb != null) {
			cb();
		}
	}
}
