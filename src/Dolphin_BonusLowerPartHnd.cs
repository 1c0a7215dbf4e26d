/*
 * Fills the lower bar of the bonus screen from the stored total bet, locks the bet buttons and
 * sets the win counter to zero.
 */
using UnityEngine;

public class Dolphin_BonusLowerPartHnd : MonoBehaviour {

	public float				m_iRollingTime 	= 2.0f;			// 數字跑動時間
	public UILabel				m_txtBet;						// 現在線注
	public UIButton				m_btnBetI;						// 線注 + 按鈕
	public UIButton				m_btnBetD;						// 線注 - 按鈕
	public UILabel				m_txtTotalBet;					// 現在總注
	public IG_NumberAnimation	m_numaniWin;					// 目前Win分數

	// Use this for initialization
	void Awake() 
	{
	}

	void Start()
	{
		enabled = false;
	}

	/******************************
	 * public method
	 */

	// 初始設定
	public void init()
	{
		// Integer division by 9 gives the line bet, e.g. 450 → 50, 100 → 11.
		m_txtBet.text = ( Dolphin_GameData.m_iTotalBet / 9 ).ToString();
		m_btnBetI.isEnabled = false;
		m_btnBetD.isEnabled = false;
		m_txtTotalBet.text = Dolphin_GameData.m_iTotalBet.ToString();
		m_numaniWin.SetTargetNumberNow( 0 );
		m_numaniWin.SetRollingTime( m_iRollingTime );
	}
}
