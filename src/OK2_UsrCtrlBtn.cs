using UnityEngine;

/// <summary>
/// 長按機制: the player's buttons. The auto button turns auto fire on and off; the bet button steps the bet; the special shoot
/// button fires the electric or drill barrel once it is won (with a countdown that fires it by
/// itself); the status says which of them can be used.
/// </summary>
public class OK2_UsrCtrlBtn : MonoBehaviour
{
	public enum Status
	{
		MAIN_GAME_NORMAL = 0,
		SPECIAL_SHOOT,
		SPECIAL_SHOOT_DISABLE,
		FIRE_LOCK,
	}

	public UIButton m_btnAuto;
	public UIButton m_btnShoot;
	public UIButton m_btnBetAdd;
	public OK2_ShootCDTimer m_ShootCDTimer;

	private const int DEF_SPECIAL_SHOOT_CD = 20;
	private Status m_status = Status.MAIN_GAME_NORMAL;

	public Status status
	{
		get { return m_status; }
	}

	void Awake()
	{
		if( m_btnAuto != null )
			UIEventListener.Get( m_btnAuto.gameObject ).onClick = _onAutoClick;
		if( m_btnShoot != null )
			UIEventListener.Get( m_btnShoot.gameObject ).onClick = _onShootClick;
		if( m_btnBetAdd != null )
			UIEventListener.Get( m_btnBetAdd.gameObject ).onClick = _onBetAddClick;
	}

	void Start()
	{
		enabled = false;
	}

	public void init()
	{
		setStatus( Status.MAIN_GAME_NORMAL );
	}

	public void clear()
	{
		setAutoShoot( false );
		if( m_ShootCDTimer != null )
			m_ShootCDTimer.StopCD();
	}

	public void setAutoShoot( bool bAuto )
	{
		OK2_GlobalResource.Instance.FortMgr.AutoShoot = bAuto && m_status == Status.MAIN_GAME_NORMAL;
	}

	public void setStatus( Status st )
	{
		m_status = st;
		if( st != Status.MAIN_GAME_NORMAL )
			setAutoShoot( false );
		if( m_btnAuto != null )
			m_btnAuto.isEnabled = ( st == Status.MAIN_GAME_NORMAL );
		if( m_btnShoot != null )
		{
			m_btnShoot.gameObject.SetActive( st == Status.SPECIAL_SHOOT || st == Status.SPECIAL_SHOOT_DISABLE );
			m_btnShoot.isEnabled = ( st == Status.SPECIAL_SHOOT );
		}
		if( st == Status.SPECIAL_SHOOT && m_ShootCDTimer != null )
			m_ShootCDTimer.StartCD( DEF_SPECIAL_SHOOT_CD, _onShootClickCD );
	}

	void _onAutoClick( GameObject go )
	{
		setAutoShoot( !OK2_GlobalResource.Instance.FortMgr.AutoShoot );
	}

	void _onShootClick( GameObject go )
	{
		OK2_GlobalResource.Instance.FortMgr.onShootBtn();
	}

	/// <summary>Steps the player's bet through the theme's bets, back to the lowest after the highest.</summary>
	void _onBetAddClick( GameObject go )
	{
		OK2_GlobalResource GlobalResource = OK2_GlobalResource.Instance;
		if( m_status != Status.MAIN_GAME_NORMAL || GlobalResource.FortMgr.myFort == null )
			return;
		System.Collections.Generic.List<int> range = OK2_GameData.Instance.m_sThemeSetting.m_vecCreditBetRange;
		OK2_FortCtrl fort = GlobalResource.FortMgr.myFort;
		int next = ( range.IndexOf( fort.Bet ) + 1 ) % range.Count;
		fort.Bet = range[next];
		GlobalResource.SndMgr.Play( next == range.Count - 1 ? GlobalResource.SndMgr.SE_BET_MAX : GlobalResource.SndMgr.SE_BET_BTN );
	}

	void _onShootClickCD()
	{
		OK2_GlobalResource.Instance.FortMgr.onShootBtn();
	}
}
