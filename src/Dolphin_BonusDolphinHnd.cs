/*
 * Drives the dolphin sprite: a looping swim animation, a one-shot happy animation that falls back
 * to swimming, and alpha fades for dying (1 to 0 over 2 s) and reviving (0 to 1 over 1 s). All
 * three of doHappy, doDie and doRelive store their argument in the single dgCallback field, so a
 * newer call replaces any callback still waiting from an earlier one. That callback runs once the
 * animation or fade ends.
 */
using UnityEngine;

public class Dolphin_BonusDolphinHnd : MonoBehaviour {

	public delegate void dgEventHnd();
	public dgEventHnd dgCallback;

	// type 名稱 定義
	private string	m_szNameSwin 	= "bonus_dolphin_swin_";
	private string	m_szNameHappy	= "bonus_dolphin_happy_";

	private UIWidget				m_widget;
	private iG_UISpriteAnimation	m_sptAni;
	private TweenAlpha				m_tweenAlpha;

	// Use this for initialization
	void Awake() 
	{
		m_widget 	= GetComponent<UIWidget>();
		m_sptAni 	= GetComponent<iG_UISpriteAnimation>();
		m_tweenAlpha= GetComponent<TweenAlpha>();
	}

	void Start()
	{
		m_tweenAlpha.enabled = false;
		// Routes the tween's finish message to this object, so the method named in
		// callWhenFinished by doDie and doRelive is found here.
		m_tweenAlpha.eventReceiver = gameObject;
		m_widget.alpha = 1.0f;
	}
	
	/****************************
	 * public method
	 */

	// 舞動
	public void doSwin()
	{
		m_sptAni.ResetToBeginning( false );
		m_sptAni.namePrefix = m_szNameSwin;
		m_sptAni.loop = true;
		m_sptAni.callWhenFinished = null;
		if( ! m_sptAni.enabled ){
			m_sptAni.enabled = true;
		}
	}

	// 歡呼
	public void doHappy( dgEventHnd callback = null )
	{
		dgCallback = callback;
		// Turned off while prefix, loop and finish callback change, then on again, so the happy
		// frames replay from the start.
		m_sptAni.enabled 		 = false;
		m_sptAni.ResetToBeginning( false );
		m_sptAni.namePrefix 	 = m_szNameHappy;
		m_sptAni.loop 			 = false;
		m_sptAni.callWhenFinished= onHappyEnd;
		m_sptAni.enabled		 = true;
		Dolphin_BonusSoundMgr.Instance.Play( 15 );
	}

	// 死翹翹
	public void doDie( dgEventHnd callback = null )
	{
		dgCallback = callback;
		m_tweenAlpha.value = 1.0f;
		m_tweenAlpha.from  = 1.0f;
		m_tweenAlpha.ResetToBeginning();
		m_tweenAlpha.to    = 0.0f;
		m_tweenAlpha.duration = 2.0f;
		// Called by name when the fade ends; a null callback just ends the fade silently.
		m_tweenAlpha.callWhenFinished = "onTweenAlphaOK";
		m_tweenAlpha.enabled = true;
	}

	// 復原
	public void doRelive( dgEventHnd callback = null )
	{
		dgCallback = callback;
		m_tweenAlpha.value = 0.0f;
		m_tweenAlpha.from  = 0.0f;
		m_tweenAlpha.ResetToBeginning();
		m_tweenAlpha.to    = 1.0f;
		m_tweenAlpha.duration = 1.0f;
		m_tweenAlpha.callWhenFinished = "onTweenAlphaOK";
		m_tweenAlpha.enabled = true;
	}

	/**************************
	 * callback
	 */
	public void onHappyEnd()
	{
		// Goes back to the looping swim before notifying the caller.
		doSwin();
		if( dgCallback != null ){
			dgCallback();
		}
	}
	public void onTweenAlphaOK()
	{
		if( dgCallback != null ){
			dgCallback();
		}
	}
}
