using UnityEngine;

/// <summary>
/// The You Win banner: showYouWin shows it and rolls m_numAniWin up to the win; whoever waits for
/// the end sets m_numAniWin's finish callback. clear hides it and resets the number.
/// </summary>
public class Dolphin_YouWinHnd : MonoBehaviour {

	public GameObject m_goYouWin;
	public IG_NumberAnimation m_numAniWin;
	public float m_fRollingTime = 2.0f;

	private bool m_bShow;
	public bool isShow { get { return m_bShow; } }

	public void showYouWin(int win)
	{
		m_bShow = true;
		m_goYouWin.SetActive(true);
		m_numAniWin.SetRollingTime(m_fRollingTime);
		// A target below the shown number lands at once and calls the finish callback; a win of 0
		// would not roll at all, so it lands from 1 and the waiting screen still goes on.
		m_numAniWin.SetTargetNumberNow(win > 0 ? 0 : 1);
		m_numAniWin.SetTargetNumber(win);
	}

	public void clear()
	{
		m_bShow = false;
		m_numAniWin.SetTargetNumberNow(0);
		m_goYouWin.SetActive(false);
	}
}
