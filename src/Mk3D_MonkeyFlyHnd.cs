using UnityEngine;

/// <summary>
/// The flying Wukong over the jail: each state shows its clip on m_sptMonkey; the one-shot states
/// (speed up, speed down, into battle) call back after DEF_ACTION_TIME and move on to the state
/// that follows them, the loops (normal, fast) keep showing until the next setShow.
/// </summary>
public class Mk3D_MonkeyFlyHnd : MonoBehaviour
{
	public enum FlyStu
	{
		NONE = -1,			// 元始狀態(未載入狀態)
		NORMAL,				// 一般飛行
		SPEED_UP,			// 加速中
		SPEED_UP_LOOP,		// 加速穩定飛行
		SPEED_DOWN,			// 降速
		INTO_BATTLE,		// 進入戰鬥
	}

	public delegate void cbFunc();

	public GameObject		m_goMonkey;			// 悟空
	public UISprite			m_sptMonkey;		// 悟空的動作圖
	public float			DEF_ACTION_TIME		= 1.0f;

	[HideInInspector]
	public FlyStu			m_fsStu				= FlyStu.NONE;
	public cbFunc			m_callback;

	void Awake()
	{
		if( m_goMonkey == null || m_sptMonkey == null )
			Debug.LogError( "請把飛行悟空的GameObject及UISprite拖進來" );
	}

	void Start()
	{
		enabled = false;
	}

	public void clear()
	{
		CancelInvoke( "onActionOK" );
		m_fsStu		= FlyStu.NONE;
		m_callback	= null;
		m_goMonkey.SetActive( false );
	}

	/// <summary>
	/// Asking for the state already shown does nothing.
	/// </summary>
	public void setShow( FlyStu stu, cbFunc callback = null )
	{
		if( stu == m_fsStu )
			return;
		if( stu == FlyStu.NONE )
		{
			clear();
			return;
		}
		CancelInvoke( "onActionOK" );
		m_fsStu					= stu;
		m_callback				= callback;
		m_sptMonkey.spriteName	= "Fly_" + stu;
		m_goMonkey.SetActive( true );
		if( _nextStu( stu ) != stu )
			Invoke( "onActionOK", DEF_ACTION_TIME );
	}

	/// <summary>
	/// The clip has played: the callback runs once, then the following state is shown.
	/// </summary>
	public void onActionOK()
	{
		cbFunc cb		= m_callback;
		m_callback		= null;
		setShow( _nextStu( m_fsStu ) );
		if( cb != null )
			cb();
	}

	private FlyStu _nextStu( FlyStu stu )
	{
		switch( stu )
		{
		case FlyStu.SPEED_UP:		return FlyStu.SPEED_UP_LOOP;
		case FlyStu.SPEED_DOWN:		return FlyStu.NORMAL;
		case FlyStu.INTO_BATTLE:	return FlyStu.NONE;
		default:					return stu;
		}
	}
}
