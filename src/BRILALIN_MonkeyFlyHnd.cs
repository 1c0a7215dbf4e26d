using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hero animation. Each flight state plays a clip and then moves to its configured next state.
/// </summary>
public class BRILALIN_MonkeyFlyHnd : MonoBehaviour
{
	#region FlyStu Class
	/// <summary>
	/// 悟空飛行狀態資訊
	/// </summary>
	[System.Serializable]
	public class FlyStuInfo
	{
		/// <summary>
		/// 飛行狀態
		/// </summary>
		public FlyStu m_fsStu;

		/// <summary>
		/// 動畫顯示的圖片名稱
		/// </summary>
		public string m_szName;

		/// <summary>
		/// 載入完成後切換的飛行狀態(會loop切換直到下一個飛行狀態非自己)
		/// </summary>
		public FlyStu m_fsNextStu;

		/// <summary>
		/// 是否需要提醒漫畫悟空影子
		/// </summary>
		public bool m_bShadow;
	}
	#endregion

	#region enum
	/// <summary>
	/// 悟空飛行狀態
	/// </summary>
	public enum FlyStu
	{
		/// <summary>
		/// 元始狀態(未載入狀態)
		/// </summary>
		NONE = -1,

		/// <summary>
		/// 一般飛行
		/// </summary>
		NORMAL,

		/// <summary>
		/// 加速中
		/// </summary>
		SPEED_UP,

		/// <summary>
		/// 加速穩定飛行(可省略)
		/// </summary>
		SPEED_UP_LOOP,

		/// <summary>
		/// 降速
		/// </summary>
		SPEED_DOWN,

		/// <summary>
		/// 進入主頁中
		/// </summary>
		INTO_BATTLE,
	}
	#endregion

	#region Delegate functions
	/// <summary>
	/// 執行圖片完成時呼叫(等同uisprite animation isFinished的callback)
	/// </summary>
	public delegate void cbFunc();
	#endregion

	#region Variable
	/// <summary>
	/// 悟空動畫Control
	/// </summary>
	public iG_UISpriteAnimation m_aniMonkey;

	/// <summary>
	/// 加速時悟空出現的影子
	/// </summary>
	public BRILALIN_MonkeyFlyShadow m_shadow;

	/// <summary>
	/// 悟空飛行路線及動作等基本資訊
	/// </summary>
	public List<FlyStuInfo> m_vecFlyStuInfo;

	#region 私有
	/// <summary>
	/// 悟空顯示自體
	/// </summary>
	GameObject m_goMonkey;

	/// <summary>
	/// 飛行資訊
	/// </summary>
	Dictionary<int,FlyStuInfo> m_dicStu;

	/// <summary>
	/// 悟空飛行狀態
	/// </summary>
	FlyStu m_fsStu = FlyStu.NONE;

	/// <summary>
	/// 悟空飛行進入時的移動
	/// </summary>
	TweenPosition m_twPosition;

	/// <summary>
	/// 開始進入主頁時的x軸座標
	/// </summary>
	readonly float DEF_START_X = 380;

	/// <summary>
	/// 進入主頁移動時間
	/// </summary>
	readonly float DEF_INTO_TIME = 2f;
	#endregion

	#region flag
	/// <summary>
	/// 載入最後一張動畫的callback
	/// </summary>
	public cbFunc m_callback;
	#endregion
	#endregion

	#region MonoBehaviour functions
	void Awake()
	{
		#region Client必顯示ERR
		//悟空控制
		if( m_aniMonkey == null )
		{
			Debug.LogError( "請把悟空iG_UISpriteAnimation拖進來" );
		}
		
		//漫畫悟空控制
		if( m_shadow == null )
		{
			Debug.LogError( "請把悟空加速時的影子MSP_MonkeyFlyShadow拖進來" );
		}
		
		//悟空飛行狀態
		if( m_vecFlyStuInfo.Count == 0 )
		{
			Debug.LogError( "請設定悟空飛行各個動作的相關資訊" );
		}
		#endregion

		#region 紀錄悟空飛行的基本資訊
		m_dicStu = new Dictionary<int, FlyStuInfo>();
		foreach( FlyStuInfo fi in m_vecFlyStuInfo )
		{
			// If a state is listed twice, only the first entry is kept.
			if( !m_dicStu.ContainsKey( (int)fi.m_fsStu ) )
			{
				m_dicStu.Add( (int)fi.m_fsStu , fi );
			}
		}

		m_goMonkey = m_aniMonkey.gameObject;
		#endregion
		
		#region Tweet Component
		if( m_twPosition == null )
		{
			m_twPosition = m_goMonkey.GetComponent<TweenPosition>();
			if( m_twPosition == null )
			{
				m_twPosition = m_goMonkey.AddComponent<TweenPosition>();
			}
			m_twPosition.enabled = false;
			m_twPosition.duration = DEF_INTO_TIME;
			m_twPosition.style = UITweener.Style.Once;
			Vector3 v = m_goMonkey.transform.localPosition;
			m_twPosition.to = v;
			// The entry tween runs from x = 380 to the position set in the scene, over 2 seconds.
			v.x = DEF_START_X;
			m_twPosition.from = v;
		}
		#endregion
	}
	
	void Start()
	{
		enabled = false;
	}
	#endregion

	#region Public function
	/// <summary>
	/// 初始化
	/// </summary>
	public void init()
	{
		_monKeyInit();

		//初始化漫畫悟空
		m_shadow.init();
	}

	/// <summary>
	/// 清空
	/// </summary>
	public void clear()
	{
		_monKeyInit();
		
		//清除漫畫悟空
		m_shadow.clear();
	}

	/// <summary>
	/// 設定悟空顯示狀態
	/// </summary>
	/// <param name="stu">要顯示的飛行狀態</param>
	/// <param name="callback">播完當前這個飛行狀態時的CallBack</param>
	public void setShow( FlyStu stu , cbFunc callback=null )
	{
		// Asking for the current state does nothing, which is how a state whose next state is
		// itself keeps looping.
		if( stu == m_fsStu )
			return;

		// Leaving NONE always plays the entry move first.
		if( m_fsStu == FlyStu.NONE )
		{
			_showIntoStage();
		}

		m_fsStu = stu;
		m_callback = callback;

		if( stu == FlyStu.NONE )
		{
			clear();
			return;
		}

		// Any state other than NONE must be configured, or this lookup throws.
		FlyStuInfo fi = m_dicStu[ (int)stu ];
		m_aniMonkey.loop = ( fi.m_fsNextStu == stu );
		// A looping state with no callback needs no finish event. Otherwise onActionOK fires at
		// each clip end.
		m_aniMonkey.callWhenFinished = ( m_aniMonkey.loop && callback == null ) ? null : new iG_UISpriteAnimation.cbFunc( onActionOK );
		m_aniMonkey.namePrefix = fi.m_szName;
		m_aniMonkey.ResetToBeginning( false );
		m_aniMonkey.enabled = true;
		
		if( fi.m_bShadow )
		{
			m_shadow.play();
		}
		else
		{
			m_shadow.clear();
		}
	}
	#endregion

	#region Privat functions
	/// <summary>
	/// 飛悟空初始化
	/// </summary>
	void _monKeyInit()
	{
		m_goMonkey.SetActive( false );
		m_aniMonkey.enabled = false;
		m_fsStu = FlyStu.NONE;
		m_twPosition.enabled = false;
		m_twPosition.ResetToBeginning();
	}

	/// <summary>
	/// 開始動畫移動悟空進入畫面
	/// </summary>
	void _showIntoStage()
	{
		if( !m_goMonkey.activeInHierarchy )
			m_goMonkey.SetActive( true );
		m_twPosition.ResetToBeginning();
		m_twPosition.enabled = true;
	}
	#endregion

	#region CallBack functions
	/// <summary>
	/// 動畫播放完成後執行
	/// </summary>
	public void onActionOK()
	{
		Debug.LogWarning( "MonkeyFlyHnd: (onActionOK) stu = " + m_fsStu );
		if( m_callback != null )
		{
			m_callback();
		}

		// The callback runs before moving on. setShow then replaces it with null, so it fires only
		// once.
		setShow( m_dicStu[(int)m_fsStu].m_fsNextStu );
	}
	#endregion
}
