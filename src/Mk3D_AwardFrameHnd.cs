/*
 * Fades out an award frame panel that holds a normal and a special award handler, then hides both
 * handlers and restores the panel's opacity. Awake finds or adds a TweenAlpha on the panel and
 * sets it up as a one-shot fade from 1 to 0 that calls onUnShowOK on this object when it finishes.
 * unShow stores an optional callback and restarts that tween. onUnShowOK deactivates both
 * handlers, sets alpha back to 1 and invokes the stored callback. init and clear forward to both
 * handlers and rewind the tween, which also stops a fade that is running.
 */
using UnityEngine;

public class Mk3D_AwardFrameHnd : MonoBehaviour 
{
	public UIPanel				m_panel;	// this panel
	public Mk3D_AwardNorHnd		m_norHnd;
	public Mk3D_AwardSplHnd		m_splHnd;

	private TweenAlpha			m_twAlpha;
	public	cbFunc				m_callback;
	
	private readonly float		DEF_UNSHOW_TIME			= 0.5f;
	
	//--------------------------------------------------------------------------------
	// Awake & Start 
	//--------------------------------------------------------------------------------
	void Awake()
	{
		if( m_panel == null )
			Debug.LogError( "請把包函報獎框的那個UIPanel拖進來" );

		if( m_norHnd == null )
			Debug.LogError( "Mk3D_AwardNorHnd拖進來" );

		if( m_splHnd == null )
			Debug.LogError( "Mk3D_AwardSplHnd拖進來" );

		m_twAlpha			= m_panel.gameObject.GetComponent<TweenAlpha>();
		if( m_twAlpha == null )
		{
			m_twAlpha							= m_panel.gameObject.AddComponent<TweenAlpha>();
		}

		// set fade out
		m_twAlpha.enabled	= false;
		// The fade-out length is DEF_UNSHOW_TIME, half a second.
		m_twAlpha.duration	= DEF_UNSHOW_TIME;
		m_twAlpha.style		= UITweener.Style.Once;
		m_twAlpha.from		= 1;
		m_twAlpha.to		= 0;
		// The tween reports completion by method name on this object, so renaming onUnShowOK would
		// silently break the callback.
		m_twAlpha.eventReceiver					= gameObject;
		m_twAlpha.callWhenFinished				= "onUnShowOK";
	}

	void Start()
	{
		enabled					= false;
	}

	//--------------------------------------------------------------------------------
	//	interface 
	//--------------------------------------------------------------------------------
	public void init()
	{
		m_norHnd.init();
		m_splHnd.init();
		m_twAlpha.enabled	= false;
		// Disabling before rewinding keeps the tween from advancing again until unShow enables it.
		m_twAlpha.ResetToBeginning();
	}

	public void clear()
	{
		m_norHnd.clear();
		m_splHnd.clear();
		m_twAlpha.enabled	= false;
		m_twAlpha.ResetToBeginning();
	}

	//--------------------------------------------------------------------------------
	public void unShow( cbFunc callback = null )
	{
		// This replaces any callback from an unShow whose fade has not finished yet, so only the
		// latest caller is notified.
		m_callback					= callback;
		m_twAlpha.ResetToBeginning();
		m_twAlpha.enabled			= true;
	}

	//--------------------------------------------------------------------------------
	//	callback 
	//--------------------------------------------------------------------------------
	public void onUnShowOK()
	{
		m_norHnd.gameObject.SetActive( false );
		m_splHnd.gameObject.SetActive( false );
		// Alpha is reset after the handlers are hidden, so the panel is fully opaque the next time
		// they are activated.
		m_panel.alpha				= 1;
		if( m_callback != null ) m_callback();
	}
	//--------------------------------------------------------------------------------
	public delegate void cbFunc();
}
