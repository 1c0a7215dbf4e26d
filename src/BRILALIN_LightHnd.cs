/*
 * One lamp of the running-light ring. Its brightness comes from a dark overlay sprite whose alpha
 * is 0 for lit and 1 for dark, and lit lamps are drawn at higher depths. showHit flashes the lamp
 * by repeatedly invoking _doFlash. showIsResult tints the background with the chosen colour and
 * can start an endless 1 to 1.2 scale pulse, in which _ScaleToBig and _ScaleToSmall hand off to
 * each other through the tween's finish callback. setLightLvAndInit, reached through init and
 * clear, stops that pulse and restores scale, white tint and shine.
 */
using UnityEngine;

public class BRILALIN_LightHnd : MonoBehaviour
{
	#region enum
	public enum LightBgColor
	{
		Red = 0 ,
		Green ,
		Yellow ,
	}

	/// <summary>
	/// The flash turns of a hit light by its result: a normal stop flashes 4 turns.
	/// </summary>
	public enum Result
	{
		NOMAL = 4 ,
	}
	#endregion

	#region Delegate functions
	public delegate void cbFunc();
	#endregion

	#region Variable
	/// <summary>
	/// 背景
	/// </summary>
	public UISprite m_sptBg;

	/// <summary>
	/// 人物
	/// </summary>
	public UISprite m_sptPeople;

	/// <summary>
	/// 光澤
	/// </summary>
	public GameObject m_goShine;
	
	/// <summary>
	/// 質高介面上的背景上面有一層黑壓壓的圖片來控制明暗度
	/// </summary>
	public UISprite m_sptAlphaLight;

	/// <summary>
	/// 背景顏色(顯示的顏色)
	/// </summary>
	public LightBgColor m_BgColor;

	/// <summary>
	/// 顯示的顏色實際值(要由BgColor那邊轉過來)
	/// </summary>
	protected Color m_color;

	/// <summary>
	/// 亮燈記錄
	/// </summary>
	protected bool m_bFlashShow;

	/// <summary>
	/// 判斷是不是已經執行中
	/// </summary>
	protected bool m_bScaleNow;
	
	/// <summary>
	/// 已經亮跳過幾次了
	/// </summary>
	protected int m_iNowTimes;
	
	/// <summary>
	/// 要亮幾次
	/// </summary>
	protected int m_iFlashTimes;

	protected TweenScale m_twnScale;
	protected Vector3 m_v3;

	public cbFunc m_callback;
	#endregion

	#region MonoBehaviour functions
	void Awake()
	{
		if( m_sptBg == null )
		{
			Debug.LogError( "請先把瑪莉燈的顏色背景拖進來!(ColorBg)" );
		}
		
		if( m_sptPeople == null )
		{
			Debug.LogError( "請先把瑪莉燈的人物拖進來!(People)" );
		}
		
		if( m_goShine == null )
		{
			Debug.LogError( "請先把瑪莉燈的光澤顯示拖進來!(Shine)" );
		}
		
		if( m_sptAlphaLight == null )
		{
			Debug.LogError( "請先把瑪莉燈控制明暗的押黑燈拖進來!(AlphaLight)" );
		}

		// m_color is resolved from m_BgColor once here, so changing m_BgColor later does not
		// change the result tint.
		m_color = new Color();
		_setColor();

		if( m_twnScale == null )
		{
			m_twnScale = gameObject.GetComponent<TweenScale>();
			if( m_twnScale == null )
				m_twnScale = gameObject.AddComponent<TweenScale>();

			m_v3 = new Vector3();
			m_v3.x = m_v3.y = m_v3.z = 1;
			m_twnScale.from = m_v3;
			m_v3.x = m_v3.y = 1.2f;
			m_twnScale.to = m_v3;
			m_twnScale.duration = 0.4f;
			m_twnScale.style = UITweener.Style.Once;
			// The tween finishes by calling the method named in callWhenFinished on this object,
			// which is how the scale pulse chains.
			m_twnScale.eventReceiver = gameObject;
			m_twnScale.enabled = false;
		}
	}
	
	void Start ()
	{
		// Start disables the component, so the key test in Update only runs if something enables
		// it again.
		enabled = false;

		init();
	}
	
	void Update ()
	{
		//確認效果用
		if( Input.GetKeyUp( KeyCode.F ) )
		{
			Debug.LogWarning( "showHit" );
			showHit( 4 , null );
		}
	}
	#endregion
	
	#region Public Methods
	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="bLight">亮或暗,0為亮,1為暗</param>
	public void init( bool bLight = true )
	{
		setLightLvAndInit( ( bLight ) ? 0 : 1 );
	}

	/// <summary>
	/// 初始化
	/// </summary>
	public void clear()
	{
		init();
	}

	/// <summary>
	/// 設置亮度(用於抽象化,之後有額外的燈時要繼承修改此函式)
	/// </summary>
	/// <param name="level">亮度,0為亮,1為暗</param>
	public void setLightLv( float level )
	{
		m_sptAlphaLight.alpha = level;
		
		// Only an exact 0 raises the depths; tail levels such as 0.1 count as dark for drawing
		// order.
		if( level == 0 )
		{
			if( m_sptBg != null )
				m_sptBg.depth = 11;
			m_sptPeople.depth = 12;
		}
		else
		{
			if( m_sptBg != null )
				m_sptBg.depth = 1;
			m_sptPeople.depth = 2;
		}
	}
	
	/// <summary>
	/// 設置亮度及初始化(用於抽象化,之後有額外的燈時要繼承修改此函式)
	/// </summary>
	/// <param name="level">亮度,0為亮,1為暗</param>
	public virtual void setLightLvAndInit( float level )
	{
		// Without the scale tween set up in Awake nothing is reset.
		if( m_twnScale == null )
			return;

		if( m_goShine != null )
			m_goShine.SetActive( true );

		setLightLv( level );
		m_sptBg.color = Color.white;
		if( m_twnScale != null )
			m_twnScale.enabled = false;
		// Clearing m_bScaleNow lets the next showIsResult start the pulse again.
		m_bScaleNow = false;
		m_v3.x = m_v3.y = m_v3.z = 1;
		m_twnScale.value = m_v3;
	}

	public virtual void showHit( int flashTurn,cbFunc callback )
	{
		if( flashTurn <= 0 )
		{
			if( callback != null )
			{
				callback();
			}
			return;
		}
		
		m_callback = callback;
		// Each turn is one dark and one lit step: 4 turns give 8 _doFlash calls, the first 0.1 s
		// after this call and then every 0.15 s.
		m_iFlashTimes = flashTurn << 1;
		m_bFlashShow = false;
		m_iNowTimes = 0;
		InvokeRepeating( "_doFlash",0.1f,0.15f );
	}
	
	public virtual void showIsResult( bool bScale=true )
	{
		m_goShine.SetActive( false );
		setLightLv( 0 );
		m_sptBg.color = m_color;

		// With bScale false, or a pulse already running, only the tint and brightness change.
		if( !bScale || m_bScaleNow )
			return;

		m_bScaleNow = true;
		_ScaleToBig();
	}
	#endregion
	
	#region Private Methods
	protected void _ScaleToBig()
	{
		// While enlarged, depths 21/22 keep the lamp above lamps lit at 11/12.
		m_sptBg.depth = 21;
		m_sptPeople.depth = 22;
		m_v3.x = m_v3.y = m_v3.z = 1;
		m_twnScale.value = m_v3;
		m_twnScale.from = m_v3;
		m_twnScale.ResetToBeginning();

		m_v3.x = m_v3.y = 1.2f;
		m_twnScale.to = m_v3;
		m_twnScale.callWhenFinished = "_ScaleToSmall";
		m_twnScale.enabled = true;
	}
	
	protected void _ScaleToSmall()
	{
		m_sptBg.depth = 11;
		m_sptPeople.depth = 12;
		m_v3.x = m_v3.y = 1.2f;
		m_v3.z = 1;
		m_twnScale.value = m_v3;
		m_twnScale.from = m_v3;
		m_twnScale.ResetToBeginning();
		
		m_v3.x = m_v3.y = 1;
		m_twnScale.to = m_v3;
		m_twnScale.callWhenFinished = "_ScaleToBig";
		m_twnScale.enabled = true;
	}

	/// <summary>
	/// 把enum轉成實際顏色
	/// </summary>
	protected void _setColor()
	{
		switch( m_BgColor )
		{
		case LightBgColor.Red:
			m_color = Color.red;
			break;
		case LightBgColor.Green:
			m_color = Color.green;
			break;
		case LightBgColor.Yellow:
			m_color = Color.yellow;
			break;
		}
	}

	protected void _doFlash()
	{
		// The first call darkens because m_bFlashShow starts false, so an even count such as 8
		// ends on lit.
		setLightLv( ( m_bFlashShow ) ? 0 : 1 );
		m_bFlashShow = !m_bFlashShow;
		m_iNowTimes ++;
		if( m_iNowTimes >= m_iFlashTimes )
		{
			// The repeat is cancelled before the callback runs, so a callback that calls showHit
			// again starts a fresh repeat that is not cancelled here.
			CancelInvoke( "_doFlash" );
			if( m_callback != null )
			{
				m_callback();
			}
		}
	}
	#endregion
}
