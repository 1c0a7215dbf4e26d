/*
 * Queues and plays a fight cutscene built from small timed State_* components. Public methods such
 * as FightIn, Normal, Fire or Win only append a ScheduleKind to m_PlayScheduleList. Once Play sets
 * bPlayActive, Update waits until the State_Manager is idle, takes the head of that list and calls
 * the matching Schedule_ method. That method attaches and configures State_* components, adds them
 * to the manager one after another, and uses State_Multi to group states that run together; Update
 * then calls NewGame and drops the entry. Before any of that, Update walks a one-time setup: it
 * adds FightResourceManager and State_Manager, waits until the resources report finished, and
 * builds the reusable states and one holder object per kind. Instance returns this component only
 * after that setup is done.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightGameFlow : MonoBehaviour
{
	#region Game flow
	/// <summary>
	/// Each member's int value indexes m_ScriptBase and names the holder object made for it, and
	/// Total sizes that array. A new kind must therefore sit before Total and needs its own case in
	/// Update's switch, which at present covers every member except Total.
	/// </summary>
	public enum ScheduleKind			//	因為有 Wait 存在，所以呼叫函數序,最好是對照
	{
		FightIn,						//	開始時登場 (勝負者到柱子下)
		Ice,							//	結冰
		Normal,							//	一般 RGB 完成時
		EnemyNormal,					//	有點不同
		ThreeWind,						//	猴子三風
		Wind,							//	一般風
		Fire,							//	火
		SpiderPoison,					//	蜘蛛毒  
		Fight,							//	戰鬥 七枝柱子
		Lose,							//	王戰到柱子下左邊
		EnemyHit,						//	敵人被打
		MonkeyHit,						//	猴子被打
		MonkeyLose,						//	王戰到柱子下右邊
		Win,							//	猴子轉圈圈
		StickMore,						//	多重棒子
		Gray,							//	王 灰階
		MonkeyGray,						//	猴子 灰階
		Total,
	}

	/// <summary>
	/// Setup phases stepped by Update, at most one per frame. Initial moves on to AddScript, which
	/// adds the helper components; WaitScript polls until resources are ready; Finish is where
	/// queued schedules are played. The value lives in a static field, so Awake resets it and
	/// Instance reads it.
	/// </summary>
	enum WorkStatus
	{
		Initial,
		AddScript,
		WaitScript,
		Finish,
	}

	/// <summary>
	/// Timing curves set in the Inspector and handed to the State_* components. Several are shared
	/// across schedules: ThreeWindMove_Curve also moves the monkey in Win, Rotate_Curve drives the
	/// spins in Win, both lose sequences and Rotate, and NormalFight_Curve feeds the init, scale
	/// and flash fade of every Normal and EnemyNormal step.
	/// </summary>
	public AnimationCurve FadeIn_Curve;
	public AnimationCurve VS_Scale_Curve;
	public AnimationCurve VS_FadeInAlpha_Curve;
	public AnimationCurve VS_FadeOutAlpha_Curve;
	public AnimationCurve MoveIn_Curve;
	public AnimationCurve MoveStandby_Curve;
	public AnimationCurve StickEffectFadeOut_Curve;
	public AnimationCurve StickFadeOut_Curve;
	public AnimationCurve PoisonScale_Curve;
	public AnimationCurve PoisonMove_Curve;
	public AnimationCurve PoisonFadeOut_Curve;
	public AnimationCurve PoisonChnageColor_Curve;
	public AnimationCurve WindScale_Curve;
	public AnimationCurve WindFadeIn_Curve;
	public AnimationCurve WindMoveIn_Curve;
	public AnimationCurve WindFadeOut_Curve;
	public AnimationCurve Rock_Curve;
	public AnimationCurve Shock_Curve;
	public AnimationCurve Rotate_Curve;
	public AnimationCurve Lose_Curve;
	public AnimationCurve LoseScale_Curve;
	public AnimationCurve LoseMove_Curve;
	public AnimationCurve PoisonEffectMove_Curve;
	public AnimationCurve PoisonEffectScale_Curve;
	public AnimationCurve PoisonEffectFade_Curve;
	public AnimationCurve FireScale_Curve;
	public AnimationCurve FireMove_Curve;
	public AnimationCurve FireFade_Curve;
	public AnimationCurve StickRotate_Curve;
	public AnimationCurve HitEnemyMove_Curve;
	public AnimationCurve HitCollision_Curve;
	public AnimationCurve HitEnemyBack_Curve;
	public AnimationCurve HitMonkey_Curve;
	public AnimationCurve ThreeWindMove_Curve;
	public AnimationCurve ThreeWindScale_Curve;
	public AnimationCurve ThreeWindFade_Curve;
	public AnimationCurve Flash_Curve;
	public AnimationCurve NormalFight_Curve;
	public AnimationCurve NormalFightEffectFadeOut_Curve;

	/// <summary>
	/// Indexed by the int value of State_Sound.eSoundKind in PlaySound, so its order must match
	/// that enum; kinds beyond its length are skipped rather than played.
	/// </summary>
	public AudioClip[] AudioMusic;

	/// <summary>
	/// Static cache for Instance. holder is found by name and thisScript is read from it on the
	/// first successful call. Awake clears both so a reloaded scene does not keep references from
	/// before.
	/// </summary>
	static FightGameFlow thisScript;
	static WorkStatus m_WorkStatus;
	static GameObject holder = null;
	/// <summary>
	/// Pending cutscene steps, handled first in, first out: Update reads only index 0 and removes
	/// it after scheduling, one entry each time the State_Manager is idle. Adding the same kind
	/// twice plays it twice.
	/// </summary>
	public List<ScheduleKind> m_PlayScheduleList = new List<ScheduleKind>();

	/// <summary>
	/// Seconds spent in WaitScript, used only for the finish log and the 10 second warning.
	/// </summary>
	float m_ScriptWorkTimeCount = 0;
	FightResourceManager rc;
	State_Manager m_SM;			//	狀態管理器
	/// <summary>
	/// Set by Play and cleared by Update once the queue is empty while the manager is idle; while
	/// it is false, queued entries just wait.
	/// </summary>
	bool bPlayActive = false;

	/// <summary>
	/// Reusable states built once in WaitScript on this GameObject. Every FightIn run reuses the
	/// move and standby ones, SpiderPoison reuses the poison move and m_Growing (which Growing also
	/// uses), and both stick schedules reuse m_State_StickInitScript.
	/// </summary>
	State_Move m_EnemyStandbySprite;
	State_Move m_MonkeyStandbySprite;
	State_Move m_PoisonFightSprite;
	State_Move m_EnemyMoveSprite;
	State_Move m_MonkeyMoveSprite;
	State_Growing m_Growing;
	State_StickInit m_State_StickInitScript;

	/// <summary>
	/// Flash controllers attached to the EnemyFlash and MonkeyFlash objects during setup; ThreeWind
	/// starts the monkey one through State_ScriptControl.
	/// </summary>
	FlashTool m_EnemyFlashScript;
	FlashTool m_MonkeyFlashScript;

	/// <summary>
	/// Objects made by CreateZeroObject from the enemy and the monkey with 128f. The lose schedules
	/// show, spin, shrink and throw these objects instead of the real ones, which they hide.
	/// </summary>
	GameObject m_Enemymodification;
	GameObject m_Monkeymodification;
	/// <summary>
	/// Child named IcePanel under Base and its IceScript, looked up once in WaitScript and used by
	/// Schedule_Ice.
	/// </summary>
	GameObject m_IcePanel;
	IceScript m_IceScript;

	/// <summary>
	/// Empty holder GameObjects, one per ScheduleKind, parented under this object. Schedules attach
	/// their new State_* components to one of these holders, picked by casting a kind to int.
	/// </summary>
	GameObject[] m_ScriptBase;

	/// <summary>
	/// Chooses which enemy State_OpenGameObject opens in FightIn, the flash sound name in Normal,
	/// the lose sound in Lose and the object type passed to State_LoseInit.
	/// </summary>
	public State_OpenGameObject.ObjectName ShowEnemyName = State_OpenGameObject.ObjectName.Spider;

	/// <summary>
	/// Returns null until Update has reached Finish, so callers must null-check during the first
	/// frames. After that it finds the FightScript object by name and caches its FightGameFlow. If
	/// no FightScript object exists it also returns null, and the search runs again on the next
	/// call.
	/// </summary>
	public static FightGameFlow Instance()
	{
		if (m_WorkStatus == WorkStatus.Finish)
		{
			if (holder == null)
			{
				holder = GameObject.Find("FightScript");
			}
			if (holder == null)
			{
				return null;
			}

			if (thisScript == null)
			{
				thisScript = holder.GetComponent<FightGameFlow>();
			}

			return thisScript;
		}

		return null;
	}

	/// <summary>
	/// Acts only after setup has created m_SM. It clears the manager's flow and hides Base, but
	/// leaves m_PlayScheduleList and bPlayActive untouched, so while play is still active Update
	/// can go on to the next queued entry.
	/// </summary>
	public void Stop()
	{
		if (m_SM != null)
		{
			m_SM.ClearAllGameFlow();
			FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Base).SetActive(false);
		}
	}

	public State_Manager GetState_Manager()
	{
		return m_SM;
	}

	/// <summary>
	/// Clears the static state before any Update runs, so Instance returns null and setup starts
	/// again from Initial for this component.
	/// </summary>
	void Awake()
	{
		holder = null;
		thisScript = null;
		m_WorkStatus = WorkStatus.Initial;
	}

	// Use this for initialization
	void Start()
	{

	}

	/// <summary>
	/// True from Play until Update finds the queue empty while the manager is idle, so it stays
	/// true while the last schedule is still animating.
	/// </summary>
	public bool IsPlay()
	{
		return bPlayActive;
	}

	/// <summary>
	/// Can be called before setup finishes; queued entries simply wait until Update reaches Finish.
	/// </summary>
	public void Play()
	{
		bPlayActive = true;
	}

	/// <summary>
	/// Like every public method here that names a ScheduleKind, this only appends to the queue. The
	/// states are built later, by Schedule_Win, when the entry reaches the front.
	/// </summary>
	public void Win()
	{
		m_PlayScheduleList.Add(ScheduleKind.Win);
	}

	/// <summary>
	/// Four states in this order: move the monkey by -150 along ThreeWindMove_Curve, hide the
	/// monkey, show WinPanel, then turn WinPanel with Rotate_Curve.
	/// </summary>
	void Schedule_Win()
	{
		//	掌管成功...
		if (m_SM.IsPlay() == true)
		{
			// Update already checks IsPlay just before calling, so this return does not happen on
			// that path; if it did, Update would still call NewGame and drop the queue entry.
			return;
		}
		
		GameObject WinPanelScript = m_ScriptBase[(int)ScheduleKind.Win];
		State_Move StateMove = WinPanelScript.AddComponent<State_Move>();
		State_Enable StateEnable = WinPanelScript.AddComponent<State_Enable>();
		State_Enable StateEnable2 = WinPanelScript.AddComponent<State_Enable>();
		State_Turn m_State_Turn = WinPanelScript.AddComponent<State_Turn>();
		StateMove.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey),
			 ThreeWindMove_Curve, -150f, true);
		StateEnable.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey),
			false);
		StateEnable2.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.WinPanel),
			true);

		m_State_Turn.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.WinPanel), Rotate_Curve,
		3, 0, State_Turn.RotateKind.Forward);

		m_SM.AddState(StateMove);
		m_SM.AddState(StateEnable);
		m_SM.AddState(StateEnable2);
		m_SM.AddState(m_State_Turn);
	}

	public void EnemyNormal()
	{
		m_PlayScheduleList.Add(ScheduleKind.EnemyNormal);
	}

	/// <summary>
	/// Plays the sound once. Then, for each of seven objects starting at EnemyLoop1, it adds five
	/// steps: reset the object to its current position, show it, show MonkeyFlash, scale it while
	/// fading MonkeyFlash in, and hide it again. The loop objects are handled in turn.
	/// </summary>
	void Schedule_EnemyNormal()
	{
		//	適當時機移出...
		if (m_SM.IsPlay() == true)
		{
			return;
		}
		{
			GameObject FightInScriptObject = m_ScriptBase[(int)ScheduleKind.EnemyNormal];
			State_Sound StateSound = FightInScriptObject.AddComponent<State_Sound>();
			StateSound.SetInitialData(State_Sound.eSoundKind.Normal);
			m_SM.AddState(StateSound);
		}

		// Seven is tied to the enum: EnemyLoop1 + i assumes UIObjectList has seven consecutive
		// members from EnemyLoop1, for example i = 6 reaching EnemyLoop1 + 6.
		for (int i = 0; i < 7; ++i)
		{
			//	設定原始位置
			GameObject FightInScriptObject = m_ScriptBase[(int)ScheduleKind.EnemyNormal];
			State_Init StateInit = FightInScriptObject.AddComponent<State_Init>();
			// The position is read now, while scheduling, so State_Init receives the localPosition
			// the object has before this run, not one reached during the animation.
			StateInit.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyLoop1 + i),
										FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyLoop1 + i).transform.localPosition,
										NormalFight_Curve,
										1f);
			m_SM.AddState(StateInit);


			//	打開, 準備運作
			FightInScriptObject = m_ScriptBase[(int)ScheduleKind.EnemyNormal];
			State_Enable StateEnable = FightInScriptObject.AddComponent<State_Enable>();
			StateEnable.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyLoop1 + i),
										true);
			m_SM.AddState(StateEnable);

			State_Enable StateEnable2 = FightInScriptObject.AddComponent<State_Enable>();
			StateEnable2.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyFlash),
										true);
			m_SM.AddState(StateEnable2);

			//	多個 Sprite 同時運作
			FightInScriptObject = m_ScriptBase[(int)ScheduleKind.EnemyNormal];
			State_Scale StateScale = FightInScriptObject.AddComponent<State_Scale>();
			StateScale.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyLoop1 + i),
										NormalFight_Curve,
										1f);

			State_FadeIn StateFadeIn = FightInScriptObject.AddComponent<State_FadeIn>();
			StateFadeIn.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyFlash),
									NormalFight_Curve);

			State_Multi StateMulti = FightInScriptObject.AddComponent<State_Multi>();
			StateMulti.AddState(StateScale);
			StateMulti.AddState(StateFadeIn);
			m_SM.AddState(StateMulti);

			FightInScriptObject = m_ScriptBase[(int)ScheduleKind.EnemyNormal];
			State_Enable StateEnableFalse = FightInScriptObject.AddComponent<State_Enable>();
			StateEnableFalse.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyLoop1 + i),
										false);

			m_SM.AddState(StateEnableFalse);
		}
	}

	public void Normal()
	{
		m_PlayScheduleList.Add(ScheduleKind.Normal);
	}

	/// <summary>
	/// Same shape as Schedule_EnemyNormal but over six objects, Loop1 to Loop1 + 5. It shows
	/// EnemyFlash instead of MonkeyFlash and passes a per-enemy sound name when EnemyFlash is
	/// shown.
	/// </summary>
	void Schedule_Normal()
	{
		//	適當時機移出...
		if (m_SM.IsPlay() == true)
		{
			return;
		}

		{
			GameObject FightInScriptObject = m_ScriptBase[(int)ScheduleKind.Normal];
			State_Sound StateSound = FightInScriptObject.AddComponent<State_Sound>();
			StateSound.SetInitialData(State_Sound.eSoundKind.Normal);
			m_SM.AddState(StateSound);
		}

		// Six consecutive UIObjectList members from Loop1 are assumed; i = 5 reaches Loop1 + 5.
		for (int i = 0; i < 6; ++i)
		{
			//	設定原始位置
			GameObject FightInScriptObject = m_ScriptBase[(int)ScheduleKind.Normal];
			State_Init StateInit = FightInScriptObject.AddComponent<State_Init>();
			StateInit.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Loop1 + i),
										FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Loop1 + i).transform.localPosition,
										NormalFight_Curve,
										1f);
			m_SM.AddState(StateInit);


			//	打開, 準備運作
			FightInScriptObject = m_ScriptBase[(int)ScheduleKind.Normal];
			State_Enable StateEnable = FightInScriptObject.AddComponent<State_Enable>();
			StateEnable.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Loop1 + i),
										true);
			m_SM.AddState(StateEnable);

			// For an enemy the switch does not list, for example Monkey or VS, the name stays
			// string.Empty and is passed on as is.
			string SoundName = string.Empty;
			switch (ShowEnemyName)
			{
				case State_OpenGameObject.ObjectName.Dragon:
					SoundName = "people_04c";
					break;
				case State_OpenGameObject.ObjectName.Spider:
					SoundName = "people_03c";
					break;
				case State_OpenGameObject.ObjectName.Princess:
					SoundName = "people_05c";
					break;
				case State_OpenGameObject.ObjectName.ThreeEye:
					SoundName = "people_02c";
					break;
			}

			State_Enable StateEnable2 = FightInScriptObject.AddComponent<State_Enable>();
			StateEnable2.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyFlash),
										true, SoundName);
			m_SM.AddState(StateEnable2);


			//	多個 Sprite 同時運作
			FightInScriptObject = m_ScriptBase[(int)ScheduleKind.Normal];
			State_Scale StateScale = FightInScriptObject.AddComponent<State_Scale>();
			StateScale.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Loop1 + i),
										NormalFight_Curve,
										1f);

			State_FadeIn StateFadeIn = FightInScriptObject.AddComponent<State_FadeIn>();
			StateFadeIn.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyFlash),
									NormalFight_Curve);

			State_Multi StateMulti = FightInScriptObject.AddComponent<State_Multi>();
			StateMulti.AddState(StateScale);
			StateMulti.AddState(StateFadeIn);
			m_SM.AddState(StateMulti);

			FightInScriptObject = m_ScriptBase[(int)ScheduleKind.Normal];
			State_Enable StateEnableFalse = FightInScriptObject.AddComponent<State_Enable>();
			StateEnableFalse.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Loop1 + i),
										false);

			m_SM.AddState(StateEnableFalse);
		}
	}

	public void ThreeWind()
	{
		m_PlayScheduleList.Add(ScheduleKind.ThreeWind);
	}

	/// <summary>
	/// Order of play: sound, put ThreeWindPanel at (-460, 0, 0) and show it, move it by 460 while
	/// scaling it, show MonkeyFlash, start the monkey flash script, and finally fade the panel.
	/// </summary>
	void Schedule_ThreeWind()
	{
		//	適當時機移出...
		if (m_SM.IsPlay() == true)
		{
			return;
		}
		GameObject ThreeWindScriptBase = m_ScriptBase[(int)ScheduleKind.ThreeWind];
		State_Sound StateSound = ThreeWindScriptBase.AddComponent<State_Sound>();
		State_Enable StateEnable = ThreeWindScriptBase.AddComponent<State_Enable>();
		State_Init StateInit = ThreeWindScriptBase.AddComponent<State_Init>();
		State_Multi StateMulti = ThreeWindScriptBase.AddComponent<State_Multi>();
		State_Move StateMove = ThreeWindScriptBase.AddComponent<State_Move>();
		State_Scale StateScale = ThreeWindScriptBase.AddComponent<State_Scale>();
		State_FadeIn StateFadeIn = gameObject.AddComponent<State_FadeIn>();
		State_ScriptControl StateScriptControl = gameObject.AddComponent<State_ScriptControl>();
		State_Enable StateEnable2 = gameObject.AddComponent<State_Enable>();

		StateSound.SetInitialData(State_Sound.eSoundKind.ThreeWind);
		StateInit.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.ThreeWindPanel),
									new Vector3(-460, 0, 0),
									ThreeWindScale_Curve,
									0f);

		StateEnable.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.ThreeWindPanel),
									true);
		StateMove.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.ThreeWindPanel),
									ThreeWindMove_Curve,
									460,
									true);
		StateScale.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.ThreeWindPanel),
									ThreeWindScale_Curve,
									0f);
		StateMulti.AddState(StateMove);
		StateMulti.AddState(StateScale);
		StateFadeIn.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.ThreeWindPanel),
									ThreeWindFade_Curve);

		StateEnable2.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyFlash),
									true);

		StateScriptControl.SetInititalData(m_MonkeyFlashScript, State_ScriptControl.WorkKind.Play);
		// SetStopTime runs immediately, at scheduling time, not as a queued state.
		m_MonkeyFlashScript.SetStopTime(2f);

		m_SM.AddState(StateSound);
		m_SM.AddState(StateInit);
		m_SM.AddState(StateEnable);
		m_SM.AddState(StateMulti);
		m_SM.AddState(StateEnable2);
		m_SM.AddState(StateScriptControl);
		m_SM.AddState(StateFadeIn);
	}

	public void EnemyHit()
	{
		m_PlayScheduleList.Add(ScheduleKind.EnemyHit);
	}

	/// <summary>
	/// Order of play: sound, hit init, push the enemy 100 along HitEnemyMove_Curve, and show
	/// MonkeyCollision. Then, together, the collision fades, the enemy moves back and the monkey is
	/// moved 30. Last, after the hit init state again, the collision is hidden.
	/// </summary>
	void Schedule_EnemyHit()
	{
		//	掌管敵人被打
		if (m_SM.IsPlay() == true)
		{
			return;
		}
		GameObject HitScriptBase = m_ScriptBase[(int)ScheduleKind.MonkeyHit];
		State_Sound StateSound = HitScriptBase.AddComponent<State_Sound>();
		State_HitInit StateHitInit = HitScriptBase.AddComponent<State_HitInit>();
		State_Move StateMove = HitScriptBase.AddComponent<State_Move>();
		State_Enable StateEnable = HitScriptBase.AddComponent<State_Enable>();
		State_FadeIn StateFadeIn = HitScriptBase.AddComponent<State_FadeIn>();
		State_Multi StateMulti = HitScriptBase.AddComponent<State_Multi>();
		State_Move StateMove2 = HitScriptBase.AddComponent<State_Move>();
		State_Move MonkyGoBackState = HitScriptBase.AddComponent<State_Move>();
		State_Enable StateEnable2 = HitScriptBase.AddComponent<State_Enable>();


		StateSound.SetInitialData(State_Sound.eSoundKind.EnemyHit);

		StateMove.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy),
									HitEnemyMove_Curve,
									100,
									true);

		StateEnable.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyCollision),
									true);
		StateFadeIn.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyCollision),
									HitCollision_Curve);

		StateMove2.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy),
									HitEnemyBack_Curve,
									100,
									true);
		StateMove2.m_MoveKind = State_Move.MoveKind.Left;
		MonkyGoBackState.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey),
									HitMonkey_Curve,
									30f,
									true);
		StateMove2.m_MoveKind = State_Move.MoveKind.Left;

		StateEnable2.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyCollision),
									false);

		StateMulti.AddState(StateFadeIn);
		StateMulti.AddState(StateMove2);
		StateMulti.AddState(MonkyGoBackState);

		m_SM.AddState(StateSound);
		m_SM.AddState(StateHitInit);
		m_SM.AddState(StateMove);
		m_SM.AddState(StateEnable);
		m_SM.AddState(StateMulti);
		m_SM.AddState(StateHitInit);
		m_SM.AddState(StateEnable2);
	}

	public void MonkeyHit()
	{
		m_PlayScheduleList.Add(ScheduleKind.MonkeyHit);
	}

	/// <summary>
	/// Mirror of Schedule_EnemyHit with the roles swapped: the monkey is pushed -100, the enemy is
	/// moved -30, and EnemyCollision is shown and hidden instead of MonkeyCollision.
	/// </summary>
	void Schedule_MonkeyHit()
	{
		//	掌管猴子被打
		if (m_SM.IsPlay() == true)
		{
			return;
		}
		GameObject HitScriptBase = m_ScriptBase[(int)ScheduleKind.MonkeyHit];
		State_Sound StateSound = HitScriptBase.AddComponent<State_Sound>();
		State_HitInit StateHitInit = HitScriptBase.AddComponent<State_HitInit>();
		State_Move StateMove = HitScriptBase.AddComponent<State_Move>();
		State_Enable StateEnable = HitScriptBase.AddComponent<State_Enable>();
		State_FadeIn StateFadeIn = HitScriptBase.AddComponent<State_FadeIn>();
		State_Multi StateMulti = HitScriptBase.AddComponent<State_Multi>();
		State_Move StateMove2 = HitScriptBase.AddComponent<State_Move>();
		State_Move MonkyGoBackState = HitScriptBase.AddComponent<State_Move>();
		State_Enable StateEnable2 = HitScriptBase.AddComponent<State_Enable>();

		StateSound.SetInitialData(State_Sound.eSoundKind.MonkeyHit);
		StateMove.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey),
									HitEnemyMove_Curve,
									-100,
									true);
		StateEnable.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyCollision),
									true);
		// Added to the manager as soon as it is configured, so showing EnemyCollision is the first
		// state of this schedule, ahead of the sound.
		m_SM.AddState(StateEnable);

		StateFadeIn.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyCollision),
									HitCollision_Curve);

		StateMove2.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey),
									HitEnemyBack_Curve,
									-100,
									true);
		StateMove2.m_MoveKind = State_Move.MoveKind.Left;
		MonkyGoBackState.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy),
									HitMonkey_Curve,
									-30,
									true);
		StateMove2.m_MoveKind = State_Move.MoveKind.Left;

		StateEnable2.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyCollision),
									false);
		StateMulti.AddState(StateFadeIn);
		StateMulti.AddState(StateMove2);
		StateMulti.AddState(MonkyGoBackState);

		m_SM.AddState(StateSound);
		m_SM.AddState(StateHitInit);
		m_SM.AddState(StateMove);
		m_SM.AddState(StateMulti);
		m_SM.AddState(StateHitInit);
		m_SM.AddState(StateEnable2);
	}

	public void Ice()
	{
		m_PlayScheduleList.Add(ScheduleKind.Ice);
	}

	/// <summary>
	/// Three states: the ice sound, show the IcePanel found during setup, then start its IceScript.
	/// </summary>
	void Schedule_Ice()
	{
		//	掌管結冰
		if (m_SM.IsPlay() == true)
		{
			return;
		}
		GameObject IceScriptBase = m_ScriptBase[(int)ScheduleKind.Ice];
		State_Sound stateSound = IceScriptBase.AddComponent<State_Sound>();
		State_Enable stateEnable = IceScriptBase.AddComponent<State_Enable>();
		State_ScriptControl stateScriptControl = IceScriptBase.AddComponent<State_ScriptControl>();

		stateSound.SetInitialData(State_Sound.eSoundKind.Ice);
		stateEnable.SetInitialData(m_IcePanel,
									true);
		stateScriptControl.SetInititalData(m_IceScript, State_ScriptControl.WorkKind.Play);
		
		m_SM.AddState(stateSound);
		m_SM.AddState(stateEnable);
		m_SM.AddState(stateScriptControl);
	}

	#region 火

	public void Fire()
	{
		m_PlayScheduleList.Add(ScheduleKind.Fire);
	}

	/// <summary>
	/// Order of play: sound, start FireScript, place Fire at (-504, 30, 0), show it, scale it and
	/// move it 400 together, fade it, then stop FireScript. The FireScript is read from the Fire
	/// object on every call.
	/// </summary>
	void Schedule_Fire()
	{
		//	掌管火
		if (m_SM.IsPlay() == true)
		{
			return;
		}
		GameObject FireScriptBase = m_ScriptBase[(int)ScheduleKind.Fire];
		State_Sound StateSound = FireScriptBase.AddComponent<State_Sound>();
		State_ScriptControl FirePlayControl = FireScriptBase.AddComponent<State_ScriptControl>();
		State_Init StateInit = FireScriptBase.AddComponent<State_Init>();
		State_Scale StateScale = FireScriptBase.AddComponent<State_Scale>();
		State_Enable StateEnable = FireScriptBase.AddComponent<State_Enable>();
		State_Move StateMove = FireScriptBase.AddComponent<State_Move>();
		State_Multi StateMulti = FireScriptBase.AddComponent<State_Multi>();
		State_FadeIn StateFadeIn = FireScriptBase.AddComponent<State_FadeIn>();
		State_ScriptControl FireStopControl = FireScriptBase.AddComponent<State_ScriptControl>();

		//	音效
		StateSound.SetInitialData(State_Sound.eSoundKind.Fire);

		FireScript fireScript = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Fire).GetComponent<FireScript>();
		FirePlayControl.SetInititalData(fireScript, State_ScriptControl.WorkKind.Play);

		// Checked before this method's own AddState calls, so the count reflects only states
		// already in the manager. When it is zero, Base and Monkey are switched on immediately
		// rather than as queued states.
		if (m_SM.Game_Flow.Count == 0)
		{
			FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Base).SetActive(true);
			FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey).SetActive(true);
		}

		StateInit.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Fire),
									new Vector3(-504, 30, 0),
									FireScale_Curve,
									0f);

		GameObject FireObject = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Fire);
		StateScale.SetInitialData(FireObject,
									FireScale_Curve,
									0f);
		StateEnable.SetInitialData(FireObject,
									true);

		StateMove.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Fire),
									FireMove_Curve,
									400,
									true);
		StateFadeIn.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Fire),
									FireFade_Curve);

		FireStopControl.SetInititalData(fireScript, State_ScriptControl.WorkKind.Stop);

		StateMulti.AddState(StateScale);
		StateMulti.AddState(StateMove);

		m_SM.AddState(StateSound);
		m_SM.AddState(FirePlayControl);
		m_SM.AddState(StateInit);
		m_SM.AddState(StateEnable);
		m_SM.AddState(StateMulti);
		m_SM.AddState(StateFadeIn);
		m_SM.AddState(FireStopControl);
	}

	#endregion

	#region 鎖國聲

	/// <summary>
	/// Example: with three clips, kind value 2 plays AudioMusic[2], while value 3 or a negative
	/// cast value is ignored without error.
	/// </summary>
	public void PlaySound(State_Sound.eSoundKind kind)
	{
		int index = (int)kind;
		if (index < AudioMusic.Length && index >= 0)
			Mk3D_GlobalResource.Instance.SndMgr.Play(AudioMusic[index], false);
	}

	#endregion

	#region 開場

	/// <summary>
	/// Builds the opening. WinPanel is hidden first, then come the sound, both shaders set back to
	/// Normal, Base shown, State_Initial, and enemy and monkey opened. Both sides then move in
	/// together, VS fades, scales and opens together, and finally both sides hold on standby while
	/// VS fades out.
	/// </summary>
	void Schedule_FightIn()
	{
		//	掌管 開場
		if (m_SM.IsPlay() == true)
		{
			return;
		}
		GameObject FightInScriptBase = m_ScriptBase[(int)ScheduleKind.FightIn];
		State_Shader EnemyShader = FightInScriptBase.AddComponent<State_Shader>();
		State_Shader MonkeyShader = FightInScriptBase.AddComponent<State_Shader>();
		State_Enable WinPanelEnable = FightInScriptBase.AddComponent<State_Enable>();
		State_Sound StateSound = FightInScriptBase.AddComponent<State_Sound>();
		State_Enable BaseEnable = FightInScriptBase.AddComponent<State_Enable>();
		State_Initial StateInitial = FightInScriptBase.AddComponent<State_Initial>();
		State_OpenGameObject OpenEnemy = FightInScriptBase.AddComponent<State_OpenGameObject>();
		State_OpenGameObject OpenMonkey = FightInScriptBase.AddComponent<State_OpenGameObject>();
		State_OpenGameObject OpenVS = FightInScriptBase.AddComponent<State_OpenGameObject>();
		State_Multi MoveInMulti = FightInScriptBase.AddComponent<State_Multi>();
		State_Scale VSScale = FightInScriptBase.AddComponent<State_Scale>();
		State_Multi VSMulti = FightInScriptBase.AddComponent<State_Multi>();
		State_FadeIn VSFadeIn = FightInScriptBase.AddComponent<State_FadeIn>();
		State_Multi StandbyMulti = FightInScriptBase.AddComponent<State_Multi>();
		State_FadeIn VSFadeOut = FightInScriptBase.AddComponent<State_FadeIn>();

		//	關閉勝利畫面
		WinPanelEnable.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.WinPanel),
									false);
		// Added ahead of every other state, so a win panel left from an earlier round is hidden
		// before the opening sound.
		m_SM.AddState(WinPanelEnable);

		//	音效
		StateSound.SetInitialData(State_Sound.eSoundKind.FightIn);

		BaseEnable.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Base),
									true);

		OpenEnemy.m_ObjectName = ShowEnemyName;
		OpenMonkey.m_ObjectName = State_OpenGameObject.ObjectName.Monkey;
		OpenVS.m_ObjectName = State_OpenGameObject.ObjectName.VS;

		//	敵我登場
		MoveInMulti.AddState(m_EnemyMoveSprite);
		MoveInMulti.AddState(m_MonkeyMoveSprite);

		//	VS 出現
		VSScale.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.VS),
									VS_Scale_Curve,
									0f);
		VSFadeIn.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.VS),
									VS_FadeInAlpha_Curve);
		VSMulti.AddState(VSFadeIn);
		VSMulti.AddState(VSScale);
		VSMulti.AddState(OpenVS);

		//	敵我停留, VS 消失
		StandbyMulti.AddState(m_EnemyStandbySprite);
		StandbyMulti.AddState(m_MonkeyStandbySprite);
		VSFadeOut.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.VS),
									VS_FadeOutAlpha_Curve);
		StandbyMulti.AddState(VSFadeOut);

		//	還原顏色
		EnemyShader.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy),
									State_Shader.ShowKind.Normal);
		MonkeyShader.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey),
									State_Shader.ShowKind.Normal);

		m_SM.AddState(StateSound);
		m_SM.AddState(EnemyShader);
		m_SM.AddState(MonkeyShader);
		m_SM.AddState(BaseEnable);
		m_SM.AddState(StateInitial);
		m_SM.AddState(OpenEnemy);
		m_SM.AddState(OpenMonkey);
		m_SM.AddState(MoveInMulti);
		m_SM.AddState(VSMulti);
		m_SM.AddState(StandbyMulti);
	}

	public void FightIn()
	{
		m_PlayScheduleList.Add(ScheduleKind.FightIn);
	}
	#endregion

	// Update is called once per frame
	void Update()
	{
		// Only one phase runs per frame, so setup takes at least three frames (Initial, AddScript,
		// then one or more WaitScript frames) before anything queued can play.
		switch (m_WorkStatus)
		{
			case WorkStatus.Initial:
				DebugConsole.Log("Initial");

				m_WorkStatus = WorkStatus.AddScript;
				break;
			case WorkStatus.AddScript:
				{
					DebugConsole.Log("AddScript");

					// Its readiness is polled through IsFinish in WaitScript. The rest of setup
					// reads FightResourceManager.Instance, so that code waits for IsFinish to
					// return true.
					rc = gameObject.AddComponent<FightResourceManager>();

					m_SM = gameObject.AddComponent<State_Manager>();

					gameObject.AddComponent<RiftControl>();

					m_WorkStatus = WorkStatus.WaitScript;
					break;
				}
			case WorkStatus.WaitScript:
				{
					m_ScriptWorkTimeCount += Time.deltaTime;
					if (rc.IsFinish() == true)
					{
						DebugConsole.Log("Finish:" + m_ScriptWorkTimeCount.ToString());

						//	掌管位置 / 時間的 Script

						//	敵我的移動
						m_EnemyMoveSprite = gameObject.AddComponent<State_Move>();
						m_EnemyMoveSprite.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy),
														MoveIn_Curve,
														182,
														false);
						m_MonkeyMoveSprite = gameObject.AddComponent<State_Move>();
						m_MonkeyMoveSprite.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey),
														MoveIn_Curve,
														182,
														false);
						m_MonkeyMoveSprite.m_MoveKind = State_Move.MoveKind.Left;

						m_EnemyMoveSprite.SetPosX(FightGameDefine.EnemyFightInPos);
						m_MonkeyMoveSprite.SetPosX(FightGameDefine.MonkeyFightInPos);

						//	敵我的停留
						m_EnemyStandbySprite = gameObject.AddComponent<State_Move>();
						m_EnemyStandbySprite.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy),
															MoveStandby_Curve,
															100,
															false);

						m_MonkeyStandbySprite = gameObject.AddComponent<State_Move>();
						m_MonkeyStandbySprite.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey),
															MoveStandby_Curve,
															100,
															false);
						m_EnemyStandbySprite.m_MoveKind = State_Move.MoveKind.Left;
						m_MonkeyStandbySprite.m_MoveKind = State_Move.MoveKind.Right;

						//	毒霧移動
						m_PoisonFightSprite = gameObject.AddComponent<State_Move>();
						m_PoisonFightSprite.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Poison),
														PoisonMove_Curve,
														182,
														false);

						m_Growing = gameObject.AddComponent<State_Growing>();
						m_Growing.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Poison),
												PoisonEffectMove_Curve,
												PoisonEffectScale_Curve,
												PoisonEffectFade_Curve);

						//	多重旋轉
						GameObject windPanel = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.ThreeWindPanel);
						Transform FindResult = windPanel.GetComponent<Transform>();
						// Enumerating a Transform visits only its direct children, so each
						// immediate child of ThreeWindPanel gets a TurnTool with Speed 5 and
						// deeper descendants get none.
						foreach (Transform re in FindResult)
						{
							TurnTool toolScript = re.gameObject.AddComponent<TurnTool>();
							toolScript.Speed = 5;
						}

						//	閃爍
						m_EnemyFlashScript = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyFlash).AddComponent<FlashTool>();
						m_MonkeyFlashScript = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyFlash).AddComponent<FlashTool>();
						m_EnemyFlashScript.m_Curve = Flash_Curve;
						m_MonkeyFlashScript.m_Curve = Flash_Curve;

						//	離開動畫前復原
						GameObject monsterScript = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy);
						// CreateZeroObject with 128f builds the objects that the lose schedules
						// animate; the same 128f is passed to State_LoseInit there.
						m_Enemymodification = FightResourceManager.Instance.CreateZeroObject(monsterScript, 128f);

						GameObject monkeyScript = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey);
						m_Monkeymodification = FightResourceManager.Instance.CreateZeroObject(monkeyScript, 128f);

						//	初始化柱子的 Script
						m_State_StickInitScript = gameObject.AddComponent<State_StickInit>();
						m_State_StickInitScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel));

						//	建立所有功能的 Script Base
						m_ScriptBase = new GameObject[(int)ScheduleKind.Total];
						for (int i = 0; i < (int)ScheduleKind.Total; ++i)
						{
							m_ScriptBase[i] = new GameObject();
							m_ScriptBase[i].name = ((ScheduleKind)((int)ScheduleKind.FightIn + i)).ToString();
							m_ScriptBase[i].transform.parent = gameObject.transform;
						}

						GameObject baseScript = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Base);
						m_IcePanel = FightResourceManager.Instance.FindChild(baseScript, "IcePanel");
						m_IceScript = m_IcePanel.GetComponent<IceScript>();

						//	工作完成

						m_WorkStatus = WorkStatus.Finish;
					}

					// This only logs. It repeats every frame once 10 seconds pass without
					// IsFinish, and setup keeps waiting rather than giving up.
					if (m_ScriptWorkTimeCount >= 10f)
					{
						DebugConsole.Log("FightResourceManager Error");
					}

					break;
				}
			case WorkStatus.Finish:
				{
					// Play must be active and the previous schedule must be fully done, so at most
					// one queued entry is turned into states each time the manager goes idle.
					if (bPlayActive == true
						&& m_SM.IsPlay() == false)
					{
						if (m_PlayScheduleList.Count > 0)
						{
							//	掌管需要順序的
							switch (m_PlayScheduleList[0])
							{
								case ScheduleKind.FightIn:
									Schedule_FightIn();
									break;
								case ScheduleKind.EnemyHit:
									Schedule_EnemyHit();
									break;
								case ScheduleKind.Fight:
									Schedule_MonkeyStick();
									break;
								case ScheduleKind.Fire:
									Schedule_Fire();
									break;
								case ScheduleKind.Ice:
									Schedule_Ice();
									break;
								case ScheduleKind.Lose:
									Schedule_Lose();
									break;
								case ScheduleKind.MonkeyHit:
									Schedule_MonkeyHit();
									break;
								case ScheduleKind.Normal:
									Schedule_Normal();
									break;
								case ScheduleKind.SpiderPoison:
									Schedule_SpiderPoison();
									break;
								case ScheduleKind.ThreeWind:
									Schedule_ThreeWind();
									break;
								case ScheduleKind.Wind:
									Schedule_Wind();
									break;
								case ScheduleKind.EnemyNormal:
									Schedule_EnemyNormal();
									break;
								case ScheduleKind.MonkeyLose:
									Schedule_MonkeyLose();
									break;
								case ScheduleKind.Win:
									Schedule_Win();
									break;
								case ScheduleKind.StickMore:
									Schedule_MonkeyStickMore();
									break;
								case ScheduleKind.Gray:
									Schedule_EnemyGray();
									break;
								case ScheduleKind.MonkeyGray:
									Schedule_MonkeyGray();
									break;
							}

							//	開始運作
							m_SM.NewGame();

							//	刪掉運作中的情況
							m_PlayScheduleList.RemoveAt(0);
						}
						else
						{
							// Reached only when the manager is idle and the queue is empty;
							// entries queued after this wait for another Play.
							bPlayActive = false;
						}
					}
					break;
				}
		}
	}

	#region Gray
	public void MonkeyGray()
	{
		m_PlayScheduleList.Add(ScheduleKind.MonkeyGray);
	}

	/// <summary>
	/// Has no IsPlay check. A single State_Shader, attached to the Gray holder, turns the monkey
	/// gray.
	/// </summary>
	void Schedule_MonkeyGray()
	{
		GameObject MonkeyGrayScriptBase = m_ScriptBase[(int)ScheduleKind.Gray];
		State_Shader MonkeyGrayScript = MonkeyGrayScriptBase.AddComponent<State_Shader>();
		MonkeyGrayScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey),
										State_Shader.ShowKind.Gray);
		m_SM.AddState(MonkeyGrayScript);
	}
	public void EnemyGray()
	{
		m_PlayScheduleList.Add(ScheduleKind.Gray);
	}
	/// <summary>
	/// Has no IsPlay check. A single State_Shader turns the enemy gray.
	/// </summary>
	void Schedule_EnemyGray()
	{
		GameObject EnemyGrayScriptBase = m_ScriptBase[(int)ScheduleKind.Gray];
		State_Shader EnemyGrayScript = EnemyGrayScriptBase.AddComponent<State_Shader>();
		EnemyGrayScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy),
										State_Shader.ShowKind.Gray);
		m_SM.AddState(EnemyGrayScript);
	}
	#endregion

	#region 成長
	/// <summary>
	/// Bypasses the queue. Base and Poison are switched on immediately and the shared m_Growing is
	/// added straight to the manager, with no IsPlay check and no NewGame call here.
	/// </summary>
	public void Growing()
	{
		FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Base).SetActive(true);
		FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Poison).SetActive(true);
		m_SM.AddState(m_Growing);
	}
	#endregion

	#region 燃料執行

	public void MonkeyLose()
	{
		m_PlayScheduleList.Add(ScheduleKind.MonkeyLose);
	}

	/// <summary>
	/// Order of play: sound, and State_LoseInit pairing Monkey with its CreateZeroObject copy. Then
	/// the copy is shown, Monkey is hidden and the copy spins forward. Last, the copy shrinks,
	/// turns on the Up axis and is thrown 182, all at once.
	/// </summary>
	void Schedule_MonkeyLose()
	{
		//	掌管猴子輸
		if (m_SM.IsPlay() == true)
		{
			return;
		}
		GameObject LoseScriptBase = m_ScriptBase[(int)ScheduleKind.MonkeyLose];
		State_Sound StateSound = LoseScriptBase.AddComponent<State_Sound>();
		State_LoseInit StateLoseInit = LoseScriptBase.AddComponent<State_LoseInit>();
		State_Turn StateCrazy_CurveControl = LoseScriptBase.AddComponent<State_Turn>();
		State_Enable StateEnable = LoseScriptBase.AddComponent<State_Enable>();
		State_Enable StateEnable2 = LoseScriptBase.AddComponent<State_Enable>();
		State_Turn StateCrazy_CurveControl2 = LoseScriptBase.AddComponent<State_Turn>();
		State_Scale StateScale = LoseScriptBase.AddComponent<State_Scale>();
		State_Multi StateMulti = LoseScriptBase.AddComponent<State_Multi>();
		State_Move StateMove = LoseScriptBase.AddComponent<State_Move>();

		//	音效
		StateSound.SetInitialData(State_Sound.eSoundKind.LoseM);

		//	準備工作
		StateLoseInit.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey),
									m_Monkeymodification,
									State_OpenGameObject.ObjectName.Monkey,
									128f);
		//	開啟對應怪物
		StateEnable.SetInitialData(m_Monkeymodification,
									true);
		//	關閉猴子
		StateEnable2.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey),
									false);

		//	自轉
		StateCrazy_CurveControl2.SetInitialData(m_Monkeymodification,
											Rotate_Curve,
											3,
											0,
											State_Turn.RotateKind.Forward);

		//	旋轉
		StateCrazy_CurveControl.SetInitialData(m_Monkeymodification,
											Lose_Curve,
											10,
											0,
											State_Turn.RotateKind.Up);
		//	縮小
		StateScale.SetInitialData(m_Monkeymodification,
									LoseScale_Curve,
									0f);

		//	丟出去
		StateMove.SetInitialData(m_Monkeymodification,
								LoseMove_Curve,
								182,
								true);

		StateMulti.AddState(StateScale);
		StateMulti.AddState(StateCrazy_CurveControl);
		StateMulti.AddState(StateMove);

		m_SM.AddState(StateSound);
		m_SM.AddState(StateLoseInit);
		m_SM.AddState(StateEnable);
		m_SM.AddState(StateEnable2);
		m_SM.AddState(StateCrazy_CurveControl2);
		m_SM.AddState(StateMulti);
	}
	
	public void Lose()
	{
		m_PlayScheduleList.Add(ScheduleKind.Lose);
	}

	/// <summary>
	/// Mirrors Schedule_MonkeyLose for the enemy. The sound is picked by ShowEnemyName, and the
	/// throw is -182, against the monkey's 182.
	/// </summary>
	void Schedule_Lose()
	{
		//	掌管敵人輸
		if (m_SM.IsPlay() == true)
		{
			return;
		}
		GameObject LoseScriptBase = m_ScriptBase[(int)ScheduleKind.Lose];
		State_Sound StateSound = LoseScriptBase.AddComponent<State_Sound>();
		State_LoseInit StateLoseInit = LoseScriptBase.AddComponent<State_LoseInit>();
		State_Turn StateCrazy_CurveControl = LoseScriptBase.AddComponent<State_Turn>();
		State_Enable StateEnable = LoseScriptBase.AddComponent<State_Enable>();
		State_Enable StateEnable2 = LoseScriptBase.AddComponent<State_Enable>();
		State_Turn StateCrazy_CurveControl2 = LoseScriptBase.AddComponent<State_Turn>();
		State_Scale StateScale = LoseScriptBase.AddComponent<State_Scale>();
		State_Multi StateMulti = LoseScriptBase.AddComponent<State_Multi>();
		State_Move StateMove = LoseScriptBase.AddComponent<State_Move>();

		//	音效
		switch (ShowEnemyName)
		{
			case State_OpenGameObject.ObjectName.Dragon:
				StateSound.SetInitialData(State_Sound.eSoundKind.LoseD);
				break;
			case State_OpenGameObject.ObjectName.ThreeEye:
				StateSound.SetInitialData(State_Sound.eSoundKind.LoseT);
				break;
			case State_OpenGameObject.ObjectName.Princess:
				StateSound.SetInitialData(State_Sound.eSoundKind.LoseP);
				break;
			case State_OpenGameObject.ObjectName.Spider:
				StateSound.SetInitialData(State_Sound.eSoundKind.LoseS);
				break;
		}

		//	準備工作
		StateLoseInit.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy),
									m_Enemymodification,
									ShowEnemyName,
									128f);
		//	開啟對應怪物
		StateEnable.SetInitialData(m_Enemymodification,
									true);
		//	關閉敵人
		StateEnable2.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy),
									false);

		//	自轉
		StateCrazy_CurveControl2.SetInitialData(m_Enemymodification,
											Rotate_Curve,
											3,
											0,
											State_Turn.RotateKind.Forward);

		//	旋轉
		StateCrazy_CurveControl.SetInitialData(m_Enemymodification,
											Lose_Curve,
											10,
											0,
											State_Turn.RotateKind.Up);
		//	縮小
		StateScale.SetInitialData(m_Enemymodification,
									LoseScale_Curve,
									0f);

		//	丟出去
		StateMove.SetInitialData(m_Enemymodification,
								LoseMove_Curve,
								-182,
								true);

		StateMulti.AddState(StateScale);
		StateMulti.AddState(StateCrazy_CurveControl);
		StateMulti.AddState(StateMove);

		m_SM.AddState(StateSound);
		m_SM.AddState(StateLoseInit);
		m_SM.AddState(StateEnable);
		m_SM.AddState(StateEnable2);
		m_SM.AddState(StateCrazy_CurveControl2);
		m_SM.AddState(StateMulti);
	}
	#endregion

	#region 旋轉

	/// <summary>
	/// Like Shock and Rock, this skips the queue. If the manager is idle it adds one state,
	/// attached to this GameObject, directly. A call made while the manager is busy is dropped, not
	/// deferred.
	/// </summary>
	public void Rotate(bool loop)
	{
		//	適當時機移出...
		if (m_SM.IsPlay() == true)
		{
			return;
		}

		State_Turn stateScript = gameObject.AddComponent<State_Turn>();
		stateScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy),
			Rotate_Curve,
			3,
			128,
			State_Turn.RotateKind.Forward);
		stateScript.SetLoop(loop);

		m_SM.AddState(stateScript);
	}

	/// <summary>
	/// Adds a single state that scales the enemy along Rock_Curve, only when the manager is idle.
	/// </summary>
	public void Shock()
	{
		if (m_SM.IsPlay() == true)
		{
			return;
		}

		State_Scale stateScale = gameObject.AddComponent<State_Scale>();
		stateScale.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy),
									Rock_Curve,
									0f);

		m_SM.AddState(stateScale);
	}

	/// <summary>
	/// Adds a single state that moves the enemy by 10 along Shock_Curve, only when the manager is
	/// idle.
	/// </summary>
	public void Rock()
	{
		if (m_SM.IsPlay() == true)
		{
			return;
		}

		State_Move stateMove = gameObject.AddComponent<State_Move>();
		stateMove.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy),
									Shock_Curve,
									10,
									true);

		m_SM.AddState(stateMove);
	}
	#endregion

	#region 風的執行 

	public void Wind()
	{
		m_PlayScheduleList.Add(ScheduleKind.Wind);
	}

	/// <summary>
	/// Order of play: sound, and State_InititalWind. Then Wind opens, scales and fades in together,
	/// moves 400, fades out with WindFadeOut_Curve, and is hidden.
	/// </summary>
	void Schedule_Wind()
	{
		//	掌管....
		if (m_SM.IsPlay() == true)
		{
			return;
		}
		GameObject LoseScriptBase = m_ScriptBase[(int)ScheduleKind.Wind];
		State_Sound StateSound = LoseScriptBase.AddComponent<State_Sound>();
		State_InititalWind stateInitailWind = LoseScriptBase.AddComponent< State_InititalWind>();
		State_OpenGameObject stateOpenGameObject = LoseScriptBase.AddComponent<State_OpenGameObject>();
		State_Scale StateScale = LoseScriptBase.AddComponent<State_Scale>();
		State_Multi StateMulti = LoseScriptBase.AddComponent<State_Multi>();
		State_FadeIn StateFadeIn = LoseScriptBase.AddComponent<State_FadeIn>();
		State_Move StateMove = LoseScriptBase.AddComponent<State_Move>();
		State_FadeIn StateFadeOut = LoseScriptBase.AddComponent<State_FadeIn>();
		State_Enable StateEnable = LoseScriptBase.AddComponent<State_Enable>();

		//	音效
		StateSound.SetInitialData(State_Sound.eSoundKind.Wind);

		//	準備旗子
		stateOpenGameObject.m_TargetObject
			= FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Wind);

		//	縮放
		StateScale.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Wind),
									WindScale_Curve,
									0f);

		//	淡入
		StateFadeIn.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Wind),
									WindFadeIn_Curve);

		//	移開
		StateMove.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Wind),
									WindMoveIn_Curve,
									400,
									true);

		//	淡出
		StateFadeOut.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Wind),
									WindFadeOut_Curve);

		//	關閉
		StateEnable.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Wind),
									false);

		StateMulti.AddState(stateOpenGameObject);
		StateMulti.AddState(StateScale);
		StateMulti.AddState(StateFadeIn);

		m_SM.AddState(StateSound);
		m_SM.AddState(stateInitailWind);
		m_SM.AddState(StateMulti);
		m_SM.AddState(StateMove);
		m_SM.AddState(StateFadeOut);
		//	關閉 Wind
		m_SM.AddState(StateEnable);
	}

	public void SpiderPoison()
	{
		m_PlayScheduleList.Add(ScheduleKind.SpiderPoison);
	}

	/// <summary>
	/// Order of play: sound, and spider init. Then Poison scales while the shared poison move runs
	/// and Poison opens. The shared m_Growing follows. Last, Poison fades with PoisonFadeOut_Curve
	/// while the monkey's color changes.
	/// </summary>
	void Schedule_SpiderPoison()
	{
		//	掌管....
		if (m_SM.IsPlay() == true)
		{
			return;
		}
		GameObject LoseScriptBase = m_ScriptBase[(int)ScheduleKind.SpiderPoison];
		State_Sound StateSound = LoseScriptBase.AddComponent<State_Sound>();
		State_InitialSpider stateInitialSpider = LoseScriptBase.AddComponent<State_InitialSpider>();
		State_OpenGameObject stateOpenGameObject = LoseScriptBase.AddComponent<State_OpenGameObject>();
		State_Scale StateScale = LoseScriptBase.AddComponent<State_Scale>();
		State_Multi StateMulti = LoseScriptBase.AddComponent<State_Multi>();
		State_FadeIn StateFadeIn = LoseScriptBase.AddComponent<State_FadeIn>();
		State_Multi StateMulti2 = LoseScriptBase.AddComponent<State_Multi>();
		State_ChangeColor StateChangeColor = LoseScriptBase.AddComponent<State_ChangeColor>();

		//	音效
		StateSound.SetInitialData(State_Sound.eSoundKind.SpeiderPosison);

		//	準備旗子
		stateOpenGameObject.m_TargetObject = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Poison);

		//	縮放
		StateScale.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Poison),
									PoisonScale_Curve,
									0f);
		StateFadeIn.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Poison),
									PoisonFadeOut_Curve);
		StateChangeColor.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey),
										PoisonChnageColor_Curve);

		StateMulti.AddState(StateScale);
		StateMulti.AddState(m_PoisonFightSprite);
		StateMulti.AddState(stateOpenGameObject);

		StateMulti2.AddState(StateFadeIn);
		StateMulti2.AddState(StateChangeColor);

		m_SM.AddState(StateSound);
		m_SM.AddState(stateInitialSpider);
		m_SM.AddState(StateMulti);
		m_SM.AddState(m_Growing);
		m_SM.AddState(StateMulti2);
	}
	#endregion

	#region 猴子打
	public void MonkeyStickMore()
	{
		m_PlayScheduleList.Add(ScheduleKind.StickMore);
	}
	/// <summary>
	/// Unlike Schedule_MonkeyStick, the seven sticks overlap. Each stick gets a State_List of wait,
	/// open, panel rotate, effect on, enemy rock and stick fade, and all seven lists go into one
	/// State_Multi.
	/// </summary>
	public void Schedule_MonkeyStickMore()
	{
		//	掌管....
		if (m_SM.IsPlay() == true)
		{
			return;
		}
		GameObject LoseScriptBase = m_ScriptBase[(int)ScheduleKind.Fight];
		State_Sound StateSound = LoseScriptBase.AddComponent<State_Sound>();
		StateSound.SetInitialData(State_Sound.eSoundKind.Stick);

		//	初始設定
		m_SM.AddState(StateSound);
		m_SM.AddState(m_State_StickInitScript);

		State_Multi multi = LoseScriptBase.AddComponent<State_Multi>();

		//	旋轉設定
		for (int i = 0; i < 7; ++i)
		{
			State_List list = LoseScriptBase.AddComponent<State_List>();
			State_WaitTime waitTime = LoseScriptBase.AddComponent<State_WaitTime>();
			// Start offsets run 0, 0.4, 0.8 and so on up to 6 * 0.4 = 2.4 seconds for Stick7.
			waitTime.m_SetTime = i * 0.4f;

			State_OpenGameObject stateOpenGameObject = LoseScriptBase.AddComponent<State_OpenGameObject>();
			State_StickRotate StickRotateState = LoseScriptBase.AddComponent<State_StickRotate>();
			State_Enable EffectEnable = LoseScriptBase.AddComponent<State_Enable>();
			State_Scale RockShow = LoseScriptBase.AddComponent<State_Scale>();
			State_FadeIn fadeOut = LoseScriptBase.AddComponent<State_FadeIn>();

			//	動態取物件
			GameObject Stick = FightResourceManager.Instance.FindChild(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel), "Stick" + (i + 1).ToString());

			//	設法讓它變更
			FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel).transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -120f));
			GameObject Effect = FightResourceManager.Instance.FindChild(Stick, "Effect");

			stateOpenGameObject.m_TargetObject = Stick;

			StickRotateState.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel),
											StickRotate_Curve);

			EffectEnable.SetInitialData(Effect,
										true);

			RockShow.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy),
									Rock_Curve,
									0f);
			fadeOut.SetInitialData(Stick,
									StickFadeOut_Curve);

			list.AddState(waitTime);
			list.AddState(stateOpenGameObject);
			list.AddState(StickRotateState);
			list.AddState(EffectEnable);
			list.AddState(RockShow);
			list.AddState(fadeOut);
			multi.AddState(list);
		}
		m_SM.AddState(multi);

		// StickPanel is activated now, at scheduling time, not as a state.
		FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel).SetActive(true);
	}

	public void MonkeyStick()
	{
		m_PlayScheduleList.Add(ScheduleKind.Fight);
	}

	/// <summary>
	/// Sequential version. After the sound and the shared stick init, each stick in turn is opened,
	/// the panel is rotated and its Effect is shown. The enemy then rocks while the effect fades,
	/// and last the stick fades; each is a separate manager state.
	/// </summary>
	void Schedule_MonkeyStick()
	{
		//	掌管....
		if (m_SM.IsPlay() == true)
		{
			return;
		}
		GameObject LoseScriptBase = m_ScriptBase[(int)ScheduleKind.Fight];
		State_Sound StateSound = LoseScriptBase.AddComponent<State_Sound>();
		StateSound.SetInitialData(State_Sound.eSoundKind.Stick);

		//	初始設定
		m_SM.AddState(StateSound);
		// The same m_State_StickInitScript instance is added on every run of either stick
		// schedule.
		m_SM.AddState(m_State_StickInitScript);

		//	旋轉設定
		for (int i = 0; i < 7; ++i)
		{
			//	動態取物件
			GameObject Stick = FightResourceManager.Instance.FindChild(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel), "Stick" + (i + 1).ToString());

			//	設法讓它變更
			FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel).transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -120f));
			GameObject Effect = FightResourceManager.Instance.FindChild(Stick, "Effect");


			State_OpenGameObject stateOpenGameObject = LoseScriptBase.AddComponent<State_OpenGameObject>();

			stateOpenGameObject.m_TargetObject = Stick;

			m_SM.AddState(stateOpenGameObject);

			State_StickRotate StickRotateState = LoseScriptBase.AddComponent<State_StickRotate>();
			StickRotateState.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel),
											StickRotate_Curve);
			
			m_SM.AddState(StickRotateState);

			State_Enable EffectEnable = LoseScriptBase.AddComponent<State_Enable>();
			EffectEnable.SetInitialData(Effect,
										true);
			m_SM.AddState(EffectEnable);

			State_FadeIn fadeInDark = LoseScriptBase.AddComponent<State_FadeIn>();
			fadeInDark.SetInitialData(Effect,
									StickEffectFadeOut_Curve);

			State_Scale RockShow = LoseScriptBase.AddComponent<State_Scale>();
			RockShow.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy),
									Rock_Curve,
									0f);

			State_Multi Multi = LoseScriptBase.AddComponent<State_Multi>();
			Multi.AddState(RockShow);
			Multi.AddState(fadeInDark);
			m_SM.AddState(Multi);

			State_FadeIn fadeInLight = LoseScriptBase.AddComponent<State_FadeIn>();
			fadeInLight.SetInitialData(Stick,
										StickFadeOut_Curve);
			m_SM.AddState(fadeInLight);
		}

		// As in Schedule_MonkeyStickMore, StickPanel is switched on right away rather than through
		// a state.
		FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel).SetActive(true);
	}
	#endregion
	#endregion
}
