/*
 * Plays the feature cutscene as a chain of sprite animations and tweens, each step started by a
 * timer or by the finish callback of the step before. Aladdin runs in and throws, the bag flies,
 * money bursts, the total win counts up and a final effect plays. That effect's finish runs _init,
 * which calls the callback given to Play only when _Effect has set m_bEnd, then rewinds, disables
 * and hides every part. Start also calls _init, so all parts begin hidden without firing any
 * callback.
 */
using UnityEngine;
using System.Collections;

public class Aladdin_Feature : MonoBehaviour 
{
	public TweenPosition Aladdin_FeatureAladdin;
	public iG_UISpriteAnimation m_SpriteAniAladdinRun;
	public iG_UISpriteAnimation m_SpriteAniAladdinThrow;
	public iG_UISpriteAnimation m_SpriteAniAladdinGo;
	public iG_UISpriteAnimation m_SpriteAniThiefRun;
	public iG_UISpriteAnimation m_SpriteAniMoney;
	public iG_UISpriteAnimation m_SpriteAniEffect;
	public IG_NumberAnimation m_numAniWin;
	public TweenPosition m_TwPosBagX;
	TweenPosition m_TwPosBagY;
	TweenScale m_TwScaleBag;
	TweenPosition m_TwPosCredit;
	TweenScale m_TwScaleCredit;
	public iG_UISpriteAnimation m_SpriteAniBag;
	/// <summary>
	/// Set by Play and kept after _init; a later _init call does not run it again, because m_bEnd
	/// is false until another sequence reaches _Effect.
	/// </summary>
	iG_UISpriteAnimation.cbFunc m_callback;
	Aladdin_GlobalResource GlobalResource;
	Aladdin_SoundMgr SoundMgr;
	bool m_bEnd;
	// Use this for initialization
	void Start () 
	{
		GlobalResource = Aladdin_GlobalResource.Instance;
		SoundMgr = GlobalResource.SoundMgr;
		m_TwPosBagY = m_SpriteAniBag.GetComponent<TweenPosition>();
		m_TwScaleBag = m_SpriteAniBag.GetComponent<TweenScale>();
		m_TwPosCredit = m_numAniWin.GetComponent<TweenPosition>();
		m_TwScaleCredit = m_numAniWin.GetComponent<TweenScale>();
		_init();
	}
	
	public void Play(iG_UISpriteAnimation.cbFunc cb)
	{
		m_callback = cb;
		StartCoroutine(AladdinStart());
	}
	
	IEnumerator AladdinStart()
	{
		// After one second the sound starts, and Aladdin's tween, his run animation and the thief
		// animation begin together.
		yield return new WaitForSeconds(1f);
		SoundMgr.Play(SoundMgr.VOICE_FEATURE_BG,false);
		Aladdin_FeatureAladdin.gameObject.SetActive(true);
		Aladdin_FeatureAladdin.ResetToBeginning();
		Aladdin_FeatureAladdin.enabled = true;
		StartCoroutine(AladdinCome());
		ThiefStart();
	}
	
	IEnumerator AladdinCome()
	{
		m_SpriteAniAladdinRun.enabled =true;
		m_SpriteAniAladdinRun.gameObject.SetActive(true);
		m_SpriteAniAladdinRun.ResetToBeginning(false);
		// The throw starts 1.2 s into the run; the run sprite is hidden 0.01 s after the throw
		// sprite is shown.
		yield return new WaitForSeconds(1.2f);
		StartCoroutine(AladdinThrow());
		SoundMgr.Play(SoundMgr.VOICE_FEATURE_BAG,false);
		yield return new WaitForSeconds(0.01f);
		m_SpriteAniAladdinRun.gameObject.SetActive(false);
	}
	
	void ThiefStart()
	{
		m_SpriteAniThiefRun.ResetToBeginning(false);
		m_SpriteAniThiefRun.enabled =true;
	}
	
	IEnumerator AladdinThrow()
	{
		m_SpriteAniAladdinThrow.enabled =true;
		m_SpriteAniAladdinThrow.gameObject.SetActive(true);
		m_SpriteAniAladdinThrow.ResetToBeginning(false);
		// When the throw animation ends Aladdin leaves; separately, the bag is launched 0.4 s into
		// the throw.
		m_SpriteAniAladdinThrow.callWhenFinished = _AladdinLeave;
		yield return new WaitForSeconds(0.4f);
		_Bag();
	}
	
	void _AladdinLeave()
	{
		m_SpriteAniAladdinGo.enabled =true;
		m_SpriteAniAladdinGo.gameObject.SetActive(true);
		m_SpriteAniAladdinGo.ResetToBeginning(false);
		m_SpriteAniAladdinThrow.gameObject.SetActive(false);
	}
	
	void _Bag()
	{
		// The bag moves by separate X and Y position tweens plus a scale tween; the finish of its
		// sprite animation starts the money step.
		m_TwPosBagX.gameObject.SetActive(true);
		m_TwPosBagX.ResetToBeginning();
		m_TwPosBagX.enabled = true;
		m_TwPosBagY.enabled = true;
		m_TwScaleBag.enabled = true;
		m_SpriteAniBag.gameObject.SetActive(true);
		m_SpriteAniBag.ResetToBeginning(false);
		m_SpriteAniBag.enabled = true;
		m_SpriteAniBag.callWhenFinished = _Money;
	}
	
	void _Money()
	{
		StartCoroutine(Money());
	}
	
	IEnumerator Money()
	{
		m_SpriteAniMoney.gameObject.SetActive(true);
		m_SpriteAniMoney.ResetToBeginning(false);
		m_SpriteAniMoney.enabled = true;
		SoundMgr.Play(SoundMgr.VOICE_FEATURE_MONEY,false);
		m_SpriteAniMoney.callWhenFinished = _Effect;
		// The win count starts 0.4 s into the money animation; the money finish later runs
		// _Effect, which hides the count again.
		yield return new WaitForSeconds(0.4f);
		_Credit();
	}
	
	void _Credit()
	{
		m_numAniWin.gameObject.SetActive(true);
		m_TwPosCredit.enabled = true;
		m_TwScaleCredit.enabled = true;
		// Counts up to m_totalWin, starting from the 0 target that _init left.
		m_numAniWin.SetTargetNumberNow(Aladdin_GameData.m_totalWin);
	}
	
	void _Effect()
	{
		m_numAniWin.gameObject.SetActive(false);
		m_SpriteAniEffect.gameObject.SetActive(true);
		m_SpriteAniEffect.ResetToBeginning(false);
		m_SpriteAniEffect.enabled = true;
		SoundMgr.Play(SoundMgr.VOICE_FEATURE_WOW,false);
		m_SpriteAniEffect.callWhenFinished = _init;
		// The slot bar gets the total win as the counter is hidden, and m_bEnd marks the sequence
		// complete for _init.
		GlobalResource.SlotBar.SetWinMoneyNow(Aladdin_GameData.m_totalWin);
		m_bEnd = true;
	}
	
	void _init()
	{
		// Runs the callback only at the end of a full sequence, not on the startup call from
		// Start.
		if(m_callback != null && m_bEnd)
		{
			m_callback();
		}
		m_SpriteAniAladdinRun.m_iStartIndex = 0;
		m_SpriteAniBag.m_iStartIndex = 0;
		m_SpriteAniMoney.ResetToBeginning(true);
		m_SpriteAniEffect.ResetToBeginning(true);
		m_TwPosBagX.ResetToBeginning();
		m_TwPosBagY.ResetToBeginning();
		m_TwScaleBag.ResetToBeginning();
		m_SpriteAniBag.ResetToBeginning(true);
		m_SpriteAniThiefRun.ResetToBeginning(true);
		m_SpriteAniAladdinRun.ResetToBeginning(true);
		Aladdin_FeatureAladdin.ResetToBeginning();
		Aladdin_FeatureAladdin.enabled = false;
		m_TwPosBagX.enabled = false;
		m_TwPosBagY.enabled = false;
		m_TwScaleBag.enabled = false;
		m_SpriteAniAladdinRun.enabled = false;
		m_SpriteAniAladdinThrow.enabled = false;
		m_SpriteAniAladdinGo.enabled = false;
		m_SpriteAniAladdinGo.ResetToBeginning(true);
		m_SpriteAniAladdinThrow.ResetToBeginning(true);
		m_SpriteAniAladdinRun.ResetToBeginning(true);
		m_SpriteAniThiefRun.enabled = false;
		m_SpriteAniMoney.enabled = false;
		m_SpriteAniEffect.enabled = false;
		m_SpriteAniBag.enabled = false;
		m_bEnd = false;
		enabled =false;
		Aladdin_FeatureAladdin.gameObject.SetActive(false);
		m_SpriteAniAladdinRun.gameObject.SetActive(false);
		m_SpriteAniAladdinGo.gameObject.SetActive(false);
		m_SpriteAniAladdinThrow.gameObject.SetActive(false);
		m_TwPosBagX.gameObject.SetActive(false);
		m_SpriteAniMoney.gameObject.SetActive(false);
		m_SpriteAniEffect.gameObject.SetActive(false);
		m_SpriteAniBag.gameObject.SetActive(false);
		m_numAniWin.gameObject.SetActive(false);
		m_numAniWin.SetTargetNumber(0);
		m_TwPosCredit.ResetToBeginning();
		m_TwScaleCredit.ResetToBeginning();
	}
}
