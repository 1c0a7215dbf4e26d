using UnityEngine;

/// <summary>
/// One bet spot of the panel (m_iBetIndex: 0-11 people x colour, 12 draw, 13 banker, 14 player):
/// its press goes to m_cbOnBtnPressed, its label shows the bet on it, its odds label the spot's
/// odds, and its shine the spot that won.
/// </summary>
public class BRILALIN_BetBtnHnd : MonoBehaviour
{
	public enum Status
	{
		CAN_CLICK,				// 可押注
		LOCK_BRIGHT,			// 鎖住, 維持亮的
		LOCK_DARK,				// 鎖住, 變暗 (停止押注)
	}

	public delegate void cbBtnPressed( BRILALIN_BetBtnHnd btnHnd );

	public int						m_iBetIndex;
	public BRILALIN_UIBetBtn			m_btn;
	public UILabel					m_txtBet;			// 押注數
	public UILabel					m_txtOdds;			// 賠率
	public BRILALIN_BetShineEfftHnd		m_shineHnd;			// 中獎效果
	public cbBtnPressed				m_cbOnBtnPressed;

	[HideInInspector]
	public Status					m_status			= Status.LOCK_DARK;
	int								m_iBet;

	void Awake()
	{
		if( m_btn == null || m_txtBet == null || m_txtOdds == null || m_shineHnd == null )
			Debug.LogError( "請把押注按鈕, 押注數, 賠率及中獎效果拖進來" );
		m_btn.onClick.Add( new EventDelegate( _onPressed ) );
	}

	void Start()
	{
		enabled = false;
	}

	/// <summary>The bet on this spot (credit); the label is blank with no bet.</summary>
	public int Bet
	{
		get { return m_iBet; }
		set
		{
			m_iBet			= value;
			m_txtBet.text	= value > 0 ? value.ToString() : string.Empty;
		}
	}

	public void setOdds( int iOdds )
	{
		m_txtOdds.text = "x" + iOdds;
	}

	public void setStatus( Status status )
	{
		m_status			= status;
		m_btn.isEnabled		= status == Status.CAN_CLICK;
		m_txtBet.alpha		= status == Status.LOCK_DARK ? 0.5f : 1.0f;
	}

	void _onPressed()
	{
		if( m_status == Status.CAN_CLICK && m_cbOnBtnPressed != null )
			m_cbOnBtnPressed( this );
	}
}
