/*
 * Each handler is wired in the Inspector. Awake publishes the instance and logs any reference left
 * empty, and Start resets part of the handlers to their idle look.
 */
using UnityEngine;

/// <summary>
/// Scene-wide registry of the Monkey3D handlers. Other scripts reach them through Instance, which
/// is set in Awake; Start puts every handler in its first state.
/// </summary>
public class Mk3D_GlobalResource : MonoBehaviour
{
	/// <summary>
	/// Holds the last instance to run Awake and is null before that; Unity does not order Awake
	/// across objects, so read it from Start or later, as Mk3D_MerryLightHnd does.
	/// </summary>
	private static Mk3D_GlobalResource m_Instance;
	public static Mk3D_GlobalResource Instance
	{
		get { return m_Instance; }
	}

	public IG_TopBar					TopBar;
	public IG_SlotBar					SlotBar;
	public iG_ShowInfoHnd				InfoHnd;
	public GameObject					m_goWaitNextRound;

	public Mk3D_MerryLightHnd			MerryLightHnd;
	public Mk3D_BaccaratHnd				BaccaratHnd;
	public Mk3D_BetPanelMgr				BetPanelMgr;
	public Mk3D_WheelHnd				WheelHnd;
	public Mk3D_MonkeyFlyHnd			MonkeyFlyHnd;
	public Mk3D_AwardFrameHnd			AwardFrameHnd;
	public Mk3D_AwardShootMgr			AwardShootMgr;
	public Mk3D_AwardFullScrHnd			AwardFullScrHnd;
	public Mk3D_BackgroundHnd			BackgroundHnd;
	public Mk3D_FightMgr				FightMgr;
	public Mk3D_BonusNumHnd				BonusNumHnd;
	public Mk3D_ChgStageAniHnd			ChgStgAniHnd;
	public Monkey3D_SoundMgr			SndMgr;
	public Monkey3D_TimeOutChk			TimeOutChk;

	void Awake()
	{
		m_Instance = this;

		// These checks only log and play goes on, so a missing reference fails later where it is
		// used, for example in the calls in Start.
		if( TopBar == null )			Debug.LogError( "請將 IG_TopBar 拖進來" );
		if( SlotBar == null )			Debug.LogError( "請將 IG_SlotBar 拖進來" );
		if( InfoHnd == null )			Debug.LogError( "請將 iG_ShowInfoHnd 拖進來" );
		if( m_goWaitNextRound == null )	Debug.LogError( "請把負責顯示WaitForNextRound的GameObject拖進來" );
		if( MerryLightHnd == null )		Debug.LogError( "請把 Mk3D_MerryLightHnd 拖進來" );
		if( BaccaratHnd == null )		Debug.LogError( "請把 Mk3D_BaccaratHnd 拖進來" );
		if( BetPanelMgr == null )		Debug.LogError( "請把 Mk3D_BetPanelMgr 拖進來" );
		if( WheelHnd == null )			Debug.LogError( "請把 Mk3D_WheelHnd 拖進來" );
		if( MonkeyFlyHnd == null )		Debug.LogError( "請把 Mk3D_MonkeyFlyHnd 拖進來" );
		if( AwardFrameHnd == null )		Debug.LogError( "請把 Mk3D_AwardFrameHnd 拖進來" );
		if( AwardShootMgr == null )		Debug.LogError( "請把 Mk3D_AwardShootMgr 拖進來" );
		if( AwardFullScrHnd == null )	Debug.LogError( "請把 Mk3D_AwardFullScrHnd 拖進來" );
		if( BackgroundHnd == null )		Debug.LogError( "請把 Mk3D_BackgroundHnd 拖進來" );
		if( FightMgr == null )			Debug.LogError( "請把 Mk3D_FightMgr 拖進來" );
		if( BonusNumHnd == null )		Debug.LogError( "請把 Mk3D_BonusNumHnd 拖進來" );
		if( ChgStgAniHnd == null )		Debug.LogError( "請把 Mk3D_ChgStageAniHnd 拖進來" );
		if( SndMgr == null )			Debug.LogError( "請把 Monkey3D_SoundMgr 拖進來" );
		if( TimeOutChk == null )		Debug.LogError( "請把 Monkey3D_TimeOutChk 拖進來" );
	}

	/// <summary>
	/// Runs in Start, so every handler has built its tweens and lists in its own Awake first.
	/// </summary>
	void Start()
	{
		enabled = false;

		// Handlers not called here, such as Mk3D_FightMgr, Mk3D_AwardShootMgr and
		// Mk3D_AwardFullScrHnd, hide themselves in their own Start.
		InfoHnd.clear();
		m_goWaitNextRound.SetActive( false );
		// init only resets the lights and stops the ring; it does not use that handler's registry
		// reference, which the handler takes in its own Start on its first spin.
		MerryLightHnd.init();
		BaccaratHnd.init();
		BetPanelMgr.init();
		WheelHnd.clear();
		MonkeyFlyHnd.clear();
		AwardFrameHnd.init();
		// fadeOut serves as the reset here: it stops the number roll and hides the bonus object.
		BonusNumHnd.fadeOut();
		ChgStgAniHnd.clear();
	}
}
