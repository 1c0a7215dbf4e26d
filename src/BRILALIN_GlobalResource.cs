/*
 * Holds scene-wide references to the game's UI and effect handlers, and resets them together.
 * Awake publishes the object through the static Instance property and logs any unassigned
 * reference; other handlers, such as the countdown that plays sounds through SndMgr, reach shared
 * parts this way. Start turns off this component's per-frame updates and calls init on each
 * handler. OnDestroy calls clear on them.
 */
using UnityEngine;

public class BRILALIN_GlobalResource : MonoBehaviour {

	/// <summary>
	/// The m_ instance.
	/// </summary>
	private static BRILALIN_GlobalResource m_Instance;
	/// <summary>
	/// Returns whatever the last Awake stored; it is null before that and creates nothing.
	/// </summary>
	public static BRILALIN_GlobalResource Instance {
		get {
			return m_Instance;
		}
	}

	public IG_TopBar                  TopBar;
	public IG_SlotBar                 SlotBar;
	public iG_ShowInfoHnd             InfoHnd;
	public GameObject 		m_goWaitNextRound;

	public BRILALIN_MerryLightHnd          MerryLightHnd;
	public BRILALIN_BaccaratHnd            BaccaratHnd;
	public BRILALIN_BetPanelMgr            BetPanelMgr;
	public BRILALIN_WheelHnd               WheelHnd;
	public BRILALIN_MonkeyFlyHnd           MonkeyFlyHnd;
	public BRILALIN_AwardFrameHnd          AwardFrameHnd;
	public BRILALIN_AwardShootMgr          AwardShootMgr;
	public BRILALIN_AwardFullScrHnd        AwardFullScrHnd;
	public BRILALIN_BackgroundHnd          BackgroundHnd;
	public BRILALIN_FightMgr               FightMgr;
	public BRILALIN_BonusNumHnd            BonusNumHnd;
	public BRILALIN_ChgStageAniHnd         ChgStgAniHnd;
	public BRILALIN_SoundMgr               SndMgr;
	public BRILALIN_TimeOutChk             TimeOutChk;

    public UILabel m_txtRoundNo;

	void Awake() {
		// Assigned before the checks, so Instance is available even when references are missing.
		m_Instance = this;

		if(TopBar == null)
			Debug.LogError("請將 IG_TopBar 拖進來");
		if(SlotBar == null)
			Debug.LogError("請將 IG_SlotBar 拖進來");
		if(InfoHnd == null)
			Debug.LogError("請將 iG_ShowInfoHnd 拖進來");
		if(m_goWaitNextRound == null)
			Debug.LogError("請把負責顯示WaitForNextRound的GameObject拖進來");

		if(MerryLightHnd == null)
			Debug.LogError("請把 BRILALIN_MerryLightHnd 拖進來");
		if(BaccaratHnd == null)
			Debug.LogError("請把 BRILALIN_BaccaratHnd 拖進來");
		if(BetPanelMgr == null)
			Debug.LogError("請把 BRILALIN_BetPanelMgr 拖進來");
		if(WheelHnd == null)
			Debug.LogError("請把 BRILALIN_WheelHnd 拖進來");
		if(MonkeyFlyHnd == null)
			Debug.LogError("請把 BRILALIN_MonkeyFlyHnd 拖進來");
		if(AwardFrameHnd == null)
			Debug.LogError("請把 BRILALIN_AwardFrameHnd 拖進來");
		if(AwardShootMgr == null)
			Debug.LogError("請把 BRILALIN_AwardShootMgr 拖進來");
		if(AwardFullScrHnd == null)
			Debug.LogError("請把 BRILALIN_AwardFullScrHnd 拖進來");
		if(BackgroundHnd == null)
			Debug.LogError("請把 BRILALIN_BackgroundHnd 拖進來");
		if(FightMgr == null)
			Debug.LogError("請把 BRILALIN_FightMgr 拖進來");
		if(BonusNumHnd == null)
			Debug.LogError("請把 BRILALIN_BonusNumHnd 拖進來");
		if(ChgStgAniHnd == null)
			Debug.LogError("請把 BRILALIN_ChgStageAniHnd 拖進來");
		if(SndMgr == null)
			Debug.LogError("請把 BRILALIN_SoundMgr 拖進來");
		if(TimeOutChk == null)
			Debug.LogError("請把 BRILALIN_TimeOutChk 拖進來");
	}

	// Use this for initialization
	void Start () {
		// init runs in Start, after the Awake calls of objects active at scene load, because
		// handlers create in Awake the tweens that their init uses.
		this.enabled = false;
		init();
	}
	
	void OnDestroy() {
		clear();
	}

	public void init() {
		// InfoHnd is cleared rather than initialized; SndMgr and TimeOutChk get neither init nor
		// clear here.
		InfoHnd.clear();
		m_goWaitNextRound.SetActive(false);

		MerryLightHnd.init();
		BaccaratHnd.init();
		BetPanelMgr.init();
		WheelHnd.init();
		MonkeyFlyHnd.init();
		AwardFrameHnd.init();
		AwardShootMgr.init();
		AwardFullScrHnd.init();
		BackgroundHnd.init();
		FightMgr.init();
		BonusNumHnd.init();
		ChgStgAniHnd.init();
	}

	public void clear() {
        // If any handler throws, the remaining handlers are skipped and the exception is logged
        // instead of rethrown.
        try {
            InfoHnd.clear();
            if(m_goWaitNextRound != null) {
                m_goWaitNextRound.SetActive(false);
            }

            MerryLightHnd.clear();
            BaccaratHnd.clear();
            BetPanelMgr.clear();
            WheelHnd.clear();
            MonkeyFlyHnd.clear();
            AwardFrameHnd.clear();
            AwardShootMgr.clear();
            AwardFullScrHnd.clear();
            BackgroundHnd.clear();
            FightMgr.clear();
            BonusNumHnd.clear();
            ChgStgAniHnd.clear();
        } catch(System.Exception e) {
            Debug.LogException(e);
        }
	}
}
