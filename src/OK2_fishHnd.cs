/*
 * Drives one pooled fish sprite through its life: fade-in on spawn, swimming, hit flashes, then
 * one of several deaths that pays out and returns the object to the pool. Calling init reuses an
 * instance: it cancels leftover coroutines and invokes, sets the special effect for the fish kind,
 * and starts the swim animation and a fade-in. Die, WindToDie, showLightingEfft and fadeOut each
 * clear m_bLife at once, so a later death call does nothing. Death paths show the score, play the
 * get animation, and set m_bCanDel by timer or animation end. clear then stops every tween and
 * pays any unpaid score before the pool takes the object back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OK2_fishHnd : MonoBehaviour
{
	/// <summary>
	/// Settings for one sprite animation clip, copied into the animator by _setAniInfo.
	/// </summary>
	[System.Serializable]
	public class aniInfo
	{
		public string Prefix;
		public bool beLoop;
		public bool beSnap;
		public int FPS = 6;
		public int StartIndex;
		public int EndIndex;
		public bool beHideWhenEnd;
		public bool beIgnoreTimeScale;
	}
	
	/// <summary>
	/// Animator whose sprite carries this fish's depth, tint, alpha and frame size; Awake reads it
	/// without checking it again, so it must be assigned.
	/// </summary>
	public iG_UISpriteAnimation m_AniScript;
	
	public UIAtlas m_atlas_swim;
	public aniInfo m_aniInfo_Swim;
	public UIAtlas m_atlas_toBig;
	public aniInfo m_aniInfo_ToBig;
	public UIAtlas m_atlas_get;
	public aniInfo m_aniInfo_Get;

	public GameObject m_goWindEfft;
	public TweenScale m_twScaleLightning;

	/// <summary>
	/// Hit-box size in pixels; Awake uses the full atlas frame when this is 0 or larger than the
	/// frame.
	/// </summary>
	public float m_Width;
	public float m_Height;
	public bool m_bDieRotate;
	
	public bool m_bLife;
	public bool m_bCanDel;
	
	protected bool m_bHit;
	
	protected Transform m_tf;
	
	protected float m_fScaleX;
	protected float m_fScaleY;
	protected Rect m_Rect;
	
	protected int m_iDepth;
	
	protected iG_UISpriteAnimation m_aniLightning;
	protected TweenPosition m_twPos;
	protected TweenAlpha m_twA;
	protected TweenRotation m_twRot;
	protected TweenColor m_twColor;
	
	/// <summary>
	/// Resting tint; beHit flashes to white and revertHit tweens back to this value.
	/// </summary>
	protected Color DEF_NORMAL_TINT = new Color(0.6666667f, 0.6666667f, 0.6666667f);
	protected string DEF_LIGHTNING_SHOW_PREFIX = "Eball_GReen_";
	protected string DEF_LIGHTNING_FINISH_PREFIX = "Eline_hit_";
	protected float DEF_SHOW_ALPHA_TIME = 0.4f;
	protected float DEF_FADE_OUT_ALPHA_TIME = 3.0f;
	protected float DEF_SHOW_GET_TIME = 1.5f;
	protected float DEF_GET_TO_PLAYER_TIME = 2.0f;
	protected float DEF_DIE_FISH_ROT_TIME = 4.0f;
	protected float DEF_TO_HIT_TIME = 0.2f;
	protected float DEF_HIT_TIME = 0.5f;
	protected float DEF_WIND_TO_PLAYER_TIME = 7.0f;
	protected float DEF_WIND_TO_PLAYER_DIE_TIME = 6.0f;
	
	/// <summary>
	/// Draw depth for an ordinary death; wind and lightning deaths use the higher wind depth, so
	/// they draw above it.
	/// </summary>
	protected int DEF_FISH_DIE_DEPTH = 149;
	protected int DEF_WIND_DIE_DEPTH = 170;
	
	/// <summary>
	/// Stays -1 until init supplies an id.
	/// </summary>
	protected int m_iMainScriptID = -1;
	
	public delegate void cbFunc();
	protected cbFunc m_cbDie;
	
	public struct scoreInfo
	{
		public int Score;
		public int Odds;
		
		public int BarrelID;
		
		public Vector3 v3ToPos;
		public Vector3 v3ToGetten;
		
		public OK2_FortCtrl hitFort;
	};
	[HideInInspector]
	public List<int> m_vecAwardMsgID;
	[HideInInspector]
	public scoreInfo m_scoreInfo = new scoreInfo();
	
	/// <summary>
	/// A two-turn spin used by the looping get animation when m_bDieRotate is set.
	/// </summary>
	protected Vector3 m_v3RotZ;
	
	public UISprite sprite {
		get { return m_AniScript.sprite; }
	}
	
	public int MainScriptID {
		get { return m_iMainScriptID; }
	}
	
	public bool isLife {
		get { return m_bLife; }
		set { m_bLife = value; }
	}
	
	public bool isHit {
		get { return m_bHit; }
		set { m_bHit = value; }
	}
	
	/// <summary>
	/// Longer side of the current hit box, truncated to an int.
	/// </summary>
	public int size {
		get {
			Rect tempRect = rect;
			return tempRect.width > tempRect.height ? (int)tempRect.width : (int)tempRect.height;
		}
	}

	/// <summary>
	/// Hit box in a y-down space: x is measured from the left edge and y is the negated local y
	/// minus half the height. Example: a 100x40 frame at pixel size 1, scale 1, position (10, 20),
	/// z = 90: size swaps to 40x100, so x = 10 - 20 = -10, y = -20 - 50 = -70. The returned value
	/// is the shared m_Rect field, which is overwritten on each read.
	/// </summary>
	public Rect rect {
		get {
			UISpriteData atlasInfo = sprite.GetAtlasSprite();
			float pixelSize = sprite.atlas.pixelSize;
			float w = atlasInfo.width * pixelSize;
			float h = atlasInfo.height * pixelSize;
			
			float tw = w;
			float th = h;
			
			float tsx = m_fScaleX;
			float tsy = m_fScaleY;
			
			float tRotateZ = transform.localEulerAngles.z;
			// Within a quarter turn of 90 or 270 degrees the sprite lies sideways, so width,
			// height and their scales trade places.
			if(
				tRotateZ >= 45f && tRotateZ < 135f ||
				tRotateZ >= -135f && tRotateZ < -45f ||
				tRotateZ >= -315f && tRotateZ < -225f ||
				tRotateZ >= 225f && tRotateZ < 315f
			)
			{
				tw = h;
				th = w;
				
				tsx = m_fScaleY;
				tsy = m_fScaleX;
			}
			
			m_Rect.x = m_tf.localPosition.x - tw * 0.5f * tsx;
			m_Rect.y = -m_tf.localPosition.y - th * 0.5f * tsy;
			m_Rect.width = tw * tsx;
			m_Rect.height = th * tsy;
			
			return m_Rect;
		}
	}
	
	public float LightningR{
		get{
			// Radius of the lightning ball, half its sprite width; it needs m_twScaleLightning,
			// because m_aniLightning is only found through it.
			return m_aniLightning.sprite.localSize.x * 0.5f;
		}
	}
	
	protected virtual void Awake() {
		if (m_AniScript == null)
		{
			Debug.LogError("m_AniScript null");
		}
		m_tf = transform;
		m_iDepth = m_AniScript.sprite.depth;

		UISpriteData atlasInfo = sprite.GetAtlasSprite();
		float pixelSize = sprite.atlas.pixelSize;
		float w = atlasInfo.width * pixelSize;
		float h = atlasInfo.height * pixelSize;
		// Example: a 200 px frame with m_Width 150 gives scale 0.75; with 300 or 0 it gives 200
		// and scale 1.
		m_Width = m_Width == 0f || m_Width > w ? w : m_Width;
		m_Height = m_Height == 0f || m_Height > h ? h : m_Height;
		m_fScaleX = m_Width / w;
		m_fScaleY = m_Height / h;
		m_Rect = new Rect(m_tf.localPosition.x - m_Width * 0.5f, -m_tf.localPosition.y - m_Height * 0.5f, m_Width, m_Height);
		
		if(m_bDieRotate)
		{
			m_twRot = gameObject.AddComponent<TweenRotation>();
			m_twRot.enabled = false;
			m_twRot.style = UITweener.Style.Loop;
			m_twRot.duration = DEF_DIE_FISH_ROT_TIME;
			m_twRot.ignoreTimeScale = true;
			
			// Spin tweens only exist when m_bDieRotate is set; the death paths create one on
			// demand otherwise.
			m_v3RotZ = new Vector3(0f, 0f, 720f);
		}
		
		m_AniScript.sprite.color = DEF_NORMAL_TINT;
		// The fish starts invisible; init fades it in.
		m_AniScript.sprite.alpha = 0.0f;
		
		if (m_twScaleLightning != null)
		{
			m_aniLightning = m_twScaleLightning.GetComponent<iG_UISpriteAnimation>();
		}
		m_vecAwardMsgID = new List<int>();
	}
	
	void Start()
	{
		this.enabled = false;
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	
	public virtual void init(int iMainScriptID, int FishKind, bool dontDel = false)
	{
		// Stops any fade, wait or wind coroutine and any pending setCanClear left from the
		// object's previous life, so they can't change flags on the reused fish.
		StopAllCoroutines();
		CancelInvoke("setCanClear");
		
		m_iMainScriptID = iMainScriptID;
		
		m_bDontDel = dontDel;
		
		// Kind 3 turns on the wind effect and kind 2 the lightning ball, shown at its full scale
		// with its scale tween off; any other kind hides both.
		if(FishKind == 3)
		{
			if(m_goWindEfft != null)
				m_goWindEfft.SetActive(true);
			else
				Debug.LogError("fish init: set Wind, but goWindEfft is null!");
		}else if(FishKind == 2)
		{
			if(m_twScaleLightning != null)
			{
				m_aniLightning.namePrefix = DEF_LIGHTNING_SHOW_PREFIX;
				m_twScaleLightning.value = m_twScaleLightning.to;
				m_twScaleLightning.enabled = false;
				m_twScaleLightning.gameObject.SetActive(true);
			}
			else
				Debug.LogError("fish init: set Lightning, but goWindEfft is null!");
		}
		else
		{
			if(m_goWindEfft != null && m_goWindEfft.activeInHierarchy)
				m_goWindEfft.SetActive(false);
			if(m_twScaleLightning != null && m_twScaleLightning.gameObject.activeInHierarchy)
				m_twScaleLightning.gameObject.SetActive(false);
		}

		// The fish cannot die until _onFadeInOK sets m_bLife after the fade-in time, because Die
		// and WindToDie return early while it is false.
		m_bLife = false;
		m_bCanDel = false;
		m_bHit = false;
		
		m_AniScript.sprite.depth = m_iDepth;
		
		m_vecAwardMsgID.Clear();
		// Clearing the handle lets _showWinScore create a new score display for this life.
		m_winScoreHnd = null;
		
		Swim();
		
		m_AniScript.sprite.color = DEF_NORMAL_TINT;
		
		if(m_twA != null)
		{
			m_twA.enabled = false;
			m_twA.ResetToBeginning();
		}
		m_AniScript.sprite.alpha = 0.0f;
		m_twA = TweenAlpha.Begin(gameObject, DEF_SHOW_ALPHA_TIME, 1.0f);
		StartCoroutine(_onFadeInOK());
	}
	
	public virtual void setCanClear()
	{
		m_bCanDel = true;
	}
	
	public void clear(float delayTime = 0.3f)
	{
		if(m_twA != null)
			m_twA.enabled = false;
		
		if(m_twPos != null)
			m_twPos.enabled = false;
		
		if(m_twRot != null)
			m_twRot.enabled = false;
		
		if(m_twColor != null)
			m_twColor.enabled = false;
		
		if(m_winScoreHnd != null)
		{
			m_winScoreHnd.clear();
			m_winScoreHnd = null;
		}
		
		if(m_goWindEfft != null && m_goWindEfft.activeInHierarchy)
			m_goWindEfft.SetActive(false);
		
		if(m_twScaleLightning != null)
		{
			m_twScaleLightning.enabled = false;
			m_twScaleLightning.ResetToBeginning();
			m_twScaleLightning.gameObject.SetActive(false);
		}
		
		int tAwardMsgSize = m_vecAwardMsgID.Count;
		int tAwardMsgID = 0;
		for(int i = 0; i < tAwardMsgSize; i++)
		{
			tAwardMsgID = m_vecAwardMsgID[i];
			m_scoreInfo.hitFort.AwardMsgCtrl.cdToDel(tAwardMsgID, delayTime);
			if(m_scoreInfo.hitFort.m_arrMsgInx[5] == tAwardMsgID)
			{
				m_scoreInfo.hitFort.m_arrMsgInx[5] = -1;
			}
		}
		m_vecAwardMsgID.Clear();
		
		if(m_scoreInfo.Score > 0)
		{
			OK2_GlobalResource.Instance.WinShowCtrl.showCoin(position, m_scoreInfo.Odds, m_scoreInfo.v3ToPos, m_scoreInfo.hitFort.isMyFort, m_cbDie);
			m_scoreInfo.Score = 0;
		}
		
		if(m_aniCoinEfft != null)
		{
			OK2_PoolMgr.Instance.ClearCoinEfft(m_aniCoinEfft.transform, 0f);
			m_aniCoinEfft = null;
		}
		
		OK2_PoolMgr.Instance.ClearFish(m_tf, delayTime);
		
		if(m_cbDie != null)
			m_cbDie = null;
	}
	
	/// <summary>
	/// Faces the fish along the segment and places it at the start point with z forced to 0.
	/// Example: moving right (tx 1, ty 0) gives atan2(0, -1) = 180, so z = 90; moving up gives 270
	/// - 90 = 180.
	/// </summary>
	public void setPosition(Vector3 v3St, Vector3 v3Next)
	{
		float tx = v3Next.x - v3St.x;
		float ty = v3Next.y - v3St.y;
		
		Vector3 tv3 = Vector3.zero;
		
		//set Rotation
		tv3.z = 270f - Mathf.Atan2(ty, -tx) * Mathf.Rad2Deg;
		
		m_tf.localEulerAngles = tv3;
		
		//set Position
		v3St.z = 0;
		m_tf.localPosition = v3St;
	}
	
	//for fish lightning
	public Vector3 position {
		get { return m_tf.localPosition; }
		// Only a dead fish can be moved from outside; a living one keeps its own motion.
		set {
			if(!m_bLife)
				m_tf.localPosition = value;
        }
    }
	
	public virtual void Swim()
	{
		// With no swim atlas the animator is turned off and the current frame stays.
		if(m_atlas_swim == null)
		{
			m_AniScript.enabled = false;
			return;
		}
		
		_setAniInfo(m_atlas_swim, m_aniInfo_Swim);
	}
	
	/// <summary>
	/// Stores the callback, raises the depth, shows the score and starts the get sequence. Then it
	/// takes one of two paths. A looping get animation, or a wind fish, spawns a pooled coin
	/// effect. Unless the death is immediate, a wind fish or one of the three SuperGod ids, the
	/// fish also slides to the collect point and is deletable after 2 + 1.5 = 3.5 s. Any other fish
	/// spins three turns per 4 s loop instead.
	/// </summary>
	public virtual void Die(cbFunc callback = null, bool dieRightNow = false)
	{
		if(!m_bLife)
			return;
		
		m_cbDie = callback;
		
		m_bLife = false;
		
		m_AniScript.sprite.depth = DEF_FISH_DIE_DEPTH;
		
		_showWinScore(dieRightNow);
		
		_beGotten(dieRightNow);
		
		if(m_aniInfo_Get.beLoop || m_fishInfo.FishKind == (int)Enum_FishKind.kWind)
		{
			Transform tCoinEfft = OK2_PoolMgr.Instance.CreateCoinEfft();
			tCoinEfft.localPosition = m_tf.localPosition;
			m_aniCoinEfft = tCoinEfft.GetComponent<iG_UISpriteAnimation>();
			m_aniCoinEfft.ResetToBeginning(false);
			m_aniCoinEfft.callWhenFinished = _onCoinEfftOK;
			m_aniCoinEfft.enabled = true;
			
			if(!dieRightNow && 
				m_fishInfo.FishKind != (int)Enum_FishKind.kWind && 
				m_fishInfo.ID != (int)Enum_FishinNameInx.kSuperGod1 && 
				m_fishInfo.ID != (int)Enum_FishinNameInx.kSuperGod2 && 
				m_fishInfo.ID != (int)Enum_FishinNameInx.kSuperGod3)
			{
				m_twPos = TweenPosition.Begin(gameObject, DEF_GET_TO_PLAYER_TIME, m_scoreInfo.v3ToGetten);
				StartCoroutine(_waitGottenOK(DEF_GET_TO_PLAYER_TIME + DEF_SHOW_GET_TIME));
			}
		}
		else
		{
			// With no get atlas the swim animation keeps playing, sped up to 30 fps.
			if(m_atlas_get == null)
				m_AniScript.m_FPS = 30;
			
			if(m_twRot == null)
			{
				m_twRot = gameObject.AddComponent<TweenRotation>();
				m_twRot.enabled = false;
				m_twRot.style = UITweener.Style.Loop;
				m_twRot.duration = DEF_DIE_FISH_ROT_TIME;
				m_twRot.ignoreTimeScale = true;
			}
			
			Vector3 tv3 = m_tf.localEulerAngles;
			m_twRot.from = tv3;
			tv3.z = tv3.z + 360f * 3f;
			m_twRot.to = tv3;
			// A three-turn spin looping over DEF_DIE_FISH_ROT_TIME.
			m_twRot.enabled = true;
		}
	}
	
	/// <summary>
	/// Kills the fish by wind: a white flash, six turns per 4 s loop, and a 7 s slide to the
	/// collect point. After 6 s, setWindToGetten cuts the slide short and pays out.
	/// </summary>
	public void WindToDie()
	{
		if(!m_bLife)
			return;
		
		m_bLife = false;
		m_bHit = true;
		m_twColor = TweenColor.Begin(m_AniScript.gameObject, DEF_TO_HIT_TIME, Color.white);
		
		m_AniScript.sprite.depth = DEF_WIND_DIE_DEPTH;
		
		m_AniScript.m_FPS = 30;
		
		if(m_twRot == null)
		{
			m_twRot = gameObject.AddComponent<TweenRotation>();
			m_twRot.enabled = false;
			m_twRot.style = UITweener.Style.Loop;
			m_twRot.duration = DEF_DIE_FISH_ROT_TIME;
			m_twRot.ignoreTimeScale = true;
		}
		
		Vector3 tv3 = m_tf.localEulerAngles;
		m_twRot.from = tv3;
		tv3.z = tv3.z + 360f * 6f;
		m_twRot.to = tv3;
		m_twRot.enabled = true;
		
		m_twPos = TweenPosition.Begin(gameObject, DEF_WIND_TO_PLAYER_TIME, m_scoreInfo.v3ToGetten);
		
		m_delay = waitWindToGetten(DEF_WIND_TO_PLAYER_DIE_TIME);
		StartCoroutine(m_delay);
	}
	
	/// <summary>
	/// Finishes a wind death now or from the timer. It stops the pending timer so the payout is not
	/// run a second time, then freezes the slide where it is.
	/// </summary>
	public void setWindToGetten()
	{
		if(m_delay != null)
		{
			StopCoroutine(m_delay);
			m_delay = null;
		}
		
		if(m_twPos != null && m_twPos.enabled)
		{
			m_twPos.enabled = false;
		}
		
		_showWinScore(true);
		
		_beGotten(true);
	}
	
	//for Lightning
	public void showLightingEfft()
	{
		//OK2 shut down fish bas on Lightning - wind
		m_bLife = false;
		
		m_AniScript.sprite.depth = DEF_WIND_DIE_DEPTH;
		
		if(m_twRot == null)
		{
			m_twRot = gameObject.AddComponent<TweenRotation>();
			m_twRot.enabled = false;
			m_twRot.style = UITweener.Style.Loop;
			m_twRot.duration = DEF_GET_TO_PLAYER_TIME;
			m_twRot.ignoreTimeScale = true;
		}
		
		Vector3 tv3 = m_tf.localEulerAngles;
		m_twRot.from = tv3;
		tv3.z = tv3.z + 360f * 1f;
		m_twRot.to = tv3;
		m_twRot.enabled = true;
		
		//show Lightning Efft
		if(m_twScaleLightning != null)
		{
			m_aniLightning.namePrefix = DEF_LIGHTNING_SHOW_PREFIX;
			m_twScaleLightning.ResetToBeginning();
			m_twScaleLightning.enabled = true;
			m_twScaleLightning.gameObject.SetActive(true);
		}
	}
	public void showChainOKLightning()
	{
		m_aniLightning.namePrefix = DEF_LIGHTNING_FINISH_PREFIX;
	}
	public void showChainFishDie()
	{
		_showWinScore(true);
		_beGotten(true);
	}
	
	public void beHit()
	{
		// Cancelling the pending revert makes repeated hits extend the white flash instead of
		// cutting it short.
		CancelInvoke("revertHit");
		
		m_bHit = true;
		m_twColor = TweenColor.Begin(m_AniScript.gameObject, DEF_TO_HIT_TIME, Color.white);
		Invoke("revertHit", DEF_HIT_TIME);
	}
	
	/// <summary>
	/// Assumes beHit has already set m_twColor.
	/// </summary>
	public void revertHit()
	{
		m_twColor.enabled = false;
		m_twColor = TweenColor.Begin(m_AniScript.gameObject, DEF_TO_HIT_TIME, DEF_NORMAL_TINT);
		m_bHit = false;
	}
	
	/// <summary>
	/// Fades from full alpha to 0 over 3 s without any payout, then allows deletion.
	/// </summary>
	public void fadeOut()
	{
		m_bLife = false;
		if(m_twA != null)
		{
			m_twA.enabled = false;
			m_twA.ResetToBeginning();
		}
		m_AniScript.sprite.alpha = 1.0f;
		m_twA = TweenAlpha.Begin(gameObject, DEF_FADE_OUT_ALPHA_TIME, 0.0f);
		StartCoroutine(_onFadeOutOK());
	}
	
	protected virtual void _beGotten(bool dieRightNow = false)
	{
		// A fallback: the fish becomes deletable after 10 s even if nothing below sets the flag.
		Invoke("setCanClear", 10f);
		
		if(m_atlas_get == null)
		{
			// StartCoroutine cannot run on an inactive object, so an inactive fish relies on the
			// 10 s fallback.
			if(gameObject.activeInHierarchy)
				StartCoroutine(_waitGottenOK(1f));
			return;
		}
		
		_setAniInfo(m_atlas_get, m_aniInfo_Get);
		
		// A one-shot animation, or any immediate death, becomes deletable when its animation
		// finishes; a looping one waits for the Die timer or the fallback.
		if(!m_aniInfo_Get.beLoop || dieRightNow)
		{
			m_AniScript.callWhenFinished = setCanClear;
		}
		else
		{
			if(m_bDieRotate)
			{
				Vector3 tCurrRot = m_tf.localEulerAngles;
				// The spin starts 720 degrees behind the current angle when z is non-negative and
				// ends 720 ahead of its start, so each loop returns to the current angle.
				Vector3 tFrom = tCurrRot.z >= 0f ? tCurrRot - m_v3RotZ : tCurrRot;
				Vector3 tTo = tFrom + m_v3RotZ;
				
				m_twRot.from = tFrom;
				m_twRot.to = tTo;
				m_twRot.enabled = true;
			}
			else
			{
				Vector3 tv3 = Vector3.zero;
				tv3.z = 180f;
				// Without a spin the fish is shown upside down at a fixed 180 degrees.
				m_tf.localEulerAngles = tv3;
			}
		}
	}
	
	/// <summary>
	/// The callback is set even when there is no grow atlas, so it then fires when the current clip
	/// ends.
	/// </summary>
	protected virtual void _ToBig(iG_UISpriteAnimation.cbFunc callback = null)
	{
		if(m_atlas_toBig == null)
		{
			if(callback != null)
				m_AniScript.callWhenFinished = callback;
			return;
		}
		
		_setAniInfo(m_atlas_toBig, m_aniInfo_ToBig);
		
		if(callback != null)
			m_AniScript.callWhenFinished = callback;
	}
	
	protected virtual void _setAniInfo(UIAtlas atlas, aniInfo info)
	{
		// The animator is turned off while its settings change, then reset to the first frame and
		// turned back on.
		m_AniScript.enabled = false;
		
		if(m_AniScript.atlas != atlas)
		{
			m_AniScript.atlas = atlas;
			// The draw calls are rebuilt at once after an atlas change.
			NGUITools.ImmediatelyCreateDrawCalls(m_AniScript.gameObject);
		}

		m_AniScript.m_FPS = info.FPS;
		m_AniScript.namePrefix = info.Prefix;
		m_AniScript.loop = info.beLoop;
		m_AniScript.m_Snap = info.beSnap;
		
		m_AniScript.m_iStartIndex = info.StartIndex;
		m_AniScript.m_iEndIndex = info.EndIndex;
		m_AniScript.m_bHideWhenEnd = info.beHideWhenEnd;
		m_AniScript.m_bIgnoreTimeScale = info.beIgnoreTimeScale;
		m_AniScript.ResetToBeginning(true);
		m_AniScript.enabled = true;
	}
	
	protected void _showWinScore(bool dieRightNow)
	{
		// Shown only once per life; init and clear reset the handle.
		if(m_winScoreHnd == null)
		{
			m_winScoreHnd = OK2_GlobalResource.Instance.WinShowCtrl.showScore
				(
					position,
					m_scoreInfo.Score,
					m_scoreInfo.Odds,
					m_scoreInfo.BarrelID,
					m_scoreInfo.v3ToGetten,
					m_scoreInfo.hitFort.isMyFort,
					(m_atlas_get != null && m_aniInfo_Get.beLoop && !dieRightNow)
				);
		}
	}
	
	protected void _onCoinEfftOK()
	{
		// Returns the finished coin effect to the pool and drops the reference, so clear does not
		// release it again.
		OK2_PoolMgr.Instance.ClearCoinEfft(m_aniCoinEfft.transform, 0f);
		
		m_aniCoinEfft = null;
	}
	
	protected IEnumerator _onFadeInOK()
	{
		yield return new WaitForSeconds(DEF_SHOW_ALPHA_TIME);
		m_bLife = true;
	}
	
	protected IEnumerator _onFadeOutOK()
	{
		yield return new WaitForSeconds(DEF_FADE_OUT_ALPHA_TIME);
		m_bCanDel = true;
	}
	
	protected IEnumerator _waitGottenOK(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		m_bCanDel = true;
	}
	
	protected OK2_winScoreHnd m_winScoreHnd;
	
	public ControlManager.sFishStatus m_fishInfo;
	public float m_fBefUpdTime;
	
	protected iG_UISpriteAnimation m_aniCoinEfft;
	
	[HideInInspector]
	public bool m_bDontDel;
    private IEnumerator m_delay;

	/// <summary>
	/// The wind-death timer; WindToDie stores it in m_delay so setWindToGetten can stop it.
	/// </summary>
	public IEnumerator waitWindToGetten (float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		setWindToGetten();
	}
}
