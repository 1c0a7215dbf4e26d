using UnityEngine;

/// <summary>
/// The bar under the bet spots: rebet, clear and confirm buttons (their presses go to m_cbReBet,
/// m_cbClear, m_cbConfirm), the total bet, the bet unit one press adds, and the bet result
/// message.
/// </summary>
public class BRILALIN_BetBarBtnMgr : MonoBehaviour
{
	public enum Status
	{
		REBET,			// 可重複上局押注
		UNREBET,		// 無可重複的押注
		CLEAR,			// 已押注: 可清除及確認
		SPIN,			// 已送出押注
		UNABLE,			// 全部不能按
	}

	public delegate void cbFunc();

	public UIButton			m_btnReBet;
	public UIButton			m_btnClear;
	public UIButton			m_btnConfirm;
	public UILabel			m_txtTotalBet;			// 總押注
	public GameObject		m_goMsg;				// 押注結果訊息
	public UILabel			m_txtMsg;

	public cbFunc			m_cbReBet;
	public cbFunc			m_cbClear;
	public cbFunc			m_cbConfirm;

	[HideInInspector]
	public Status			m_status				= Status.UNABLE;
	int						m_iTotalBet;
	int						m_iBetUnit				= 1;

	public readonly string	DEF_MSG_SUCCESS			= "BET SUCCESS";
	public readonly string	DEF_MSG_FAIL			= "BET FAILED";
	public readonly string	DEF_MSG_FAIL_REBET		= "BET FAILED, PLEASE BET AGAIN";

	void Awake()
	{
		if( m_btnReBet == null || m_btnClear == null || m_btnConfirm == null || m_txtTotalBet == null || m_goMsg == null || m_txtMsg == null )
			Debug.LogError( "請把押注bar的按鈕, 總押注及訊息拖進來" );
		m_btnReBet.onClick.Add( new EventDelegate( _onReBet ) );
		m_btnClear.onClick.Add( new EventDelegate( _onClear ) );
		m_btnConfirm.onClick.Add( new EventDelegate( _onConfirm ) );
	}

	void Start()
	{
		enabled = false;
	}

	public void init()
	{
		totalBet = 0;
		setStatus( Status.UNABLE );
		unShowBetResultMsg();
	}

	public void clear()
	{
		init();
	}

	/// <summary>The credits one press on a bet spot adds.</summary>
	public int BetUnit
	{
		get { return m_iBetUnit; }
		set { m_iBetUnit = value; }
	}

	public int totalBet
	{
		get { return m_iTotalBet; }
		set
		{
			m_iTotalBet			= value;
			m_txtTotalBet.text	= value.ToString();
		}
	}

	public void setStatus( Status status )
	{
		m_status				= status;
		m_btnReBet.isEnabled	= status == Status.REBET;
		m_btnClear.isEnabled	= status == Status.CLEAR;
		m_btnConfirm.isEnabled	= status == Status.CLEAR;
	}

	/// <summary>bReBet: the bet failed but may be placed again while the countdown runs.</summary>
	public void showBetResultMsg( bool bSuccess, bool bReBet = false )
	{
		m_txtMsg.text = bSuccess ? DEF_MSG_SUCCESS : ( bReBet ? DEF_MSG_FAIL_REBET : DEF_MSG_FAIL );
		m_goMsg.SetActive( true );
	}

	public void unShowBetResultMsg()
	{
		m_goMsg.SetActive( false );
	}

	void _onReBet()		{ if( m_cbReBet != null ) m_cbReBet(); }
	void _onClear()		{ if( m_cbClear != null ) m_cbClear(); }
	void _onConfirm()	{ if( m_cbConfirm != null ) m_cbConfirm(); }
}
