/*
 * Plays the animated sequences of a two-sided fight scene. Public triggers such as FightIn, Fire
 * or Win only append a ScheduleKind to m_PlayScheduleList, and nothing plays until Play sets
 * bPlayActive. Update first runs a one-time setup: it adds FightResourceManager, State_Manager and
 * RiftControl, waits for the resource manager to finish, then builds shared states, helper objects
 * and one holder GameObject per kind. After that, each frame in which the State_Manager is idle
 * takes the front kind and lets its Schedule_ method attach newly configured State_ components and
 * queue them with m_SM.AddState. It then calls m_SM.NewGame and drops the entry, and when the list
 * runs dry bPlayActive is cleared. Growing, Rotate, Shock and Rock skip the list and add states to
 * m_SM directly.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BRILALIN
{
    /// <summary>
    /// Instance only returns this component when it is on a scene object named FightScript.
    /// </summary>
    public class FightGameFlow : MonoBehaviour
    {
        /// <summary>
        /// Each kind owns the holder GameObject at index (int)kind in m_ScriptBase, and that holder
        /// is named after the member. Members must therefore keep their order, with Total last as
        /// the count. A new kind also needs a public trigger, a Schedule_ method and a case in
        /// Update.
        /// </summary>
        public enum ScheduleKind
        {
            FightIn,
            Ice,
            Normal,
            EnemyNormal,
            ThreeWind,
            Wind,
            Fire,
            SpiderPoison,
            Fight,
            Lose,
            EnemyHit,
            MonkeyHit,
            MonkeyLose,
            Win,
            StickMore,
            Gray,
            MonkeyGray,
            MonkeyMad,
            MonkeyMadRewind,
            MonkeyScratchR,
            MonkeyScratchL,
            Total,
        }

        /// <summary>
        /// Setup phases that Update steps through once, one phase per frame at the fastest, ending
        /// in Finish. Instance returns null before Finish.
        /// </summary>
        private enum WorkStatus
        {
            Initial,
            AddScript,
            WaitScript,
            Finish,
        }

        /// <summary>
        /// Selects the enemy used in several places: the object opened in FightIn, the name handed
        /// to the EnemyFlash enable state in Normal, and both the lose sound and the LoseInit
        /// target in Lose.
        /// </summary>
        public State_OpenGameObject.ObjectName ShowEnemyName = State_OpenGameObject.ObjectName.Spider;
        /// <summary>
        /// Inspector-assigned curves handed to the State_ components. Each Schedule_ method reads
        /// them when it builds its states, so a curve left unassigned reaches those states as null.
        /// </summary>
        public AnimationCurve FadeIn_Curve = null;
        public AnimationCurve VS_Scale_Curve = null;
        public AnimationCurve VS_FadeInAlpha_Curve = null;
        public AnimationCurve VS_FadeOutAlpha_Curve = null;
        public AnimationCurve MoveIn_Curve = null;
        public AnimationCurve MoveStandby_Curve = null;
        public AnimationCurve StickEffectFadeOut_Curve = null;
        public AnimationCurve StickFadeOut_Curve = null;
        public AnimationCurve PoisonScale_Curve = null;
        public AnimationCurve PoisonMove_Curve = null;
        public AnimationCurve PoisonFadeOut_Curve = null;
        public AnimationCurve PoisonChnageColor_Curve = null;
        public AnimationCurve WindScale_Curve = null;
        public AnimationCurve WindFadeIn_Curve = null;
        public AnimationCurve WindMoveIn_Curve = null;
        public AnimationCurve WindFadeOut_Curve = null;
        public AnimationCurve Rock_Curve = null;
        public AnimationCurve Shock_Curve = null;
        public AnimationCurve Rotate_Curve = null;
        public AnimationCurve Lose_Curve = null;
        public AnimationCurve LoseScale_Curve = null;
        public AnimationCurve LoseMove_Curve = null;
        public AnimationCurve PoisonEffectMove_Curve = null;
        public AnimationCurve PoisonEffectScale_Curve = null;
        public AnimationCurve PoisonEffectFade_Curve = null;
        public AnimationCurve FireScale_Curve = null;
        public AnimationCurve FireMove_Curve = null;
        public AnimationCurve FireFade_Curve = null;
        public AnimationCurve StickRotate_Curve = null;
        public AnimationCurve HitEnemyMove_Curve = null;
        public AnimationCurve HitCollision_Curve = null;
        public AnimationCurve HitEnemyBack_Curve = null;
        public AnimationCurve HitMonkey_Curve = null;
        public AnimationCurve ThreeWindMove_Curve = null;
        public AnimationCurve ThreeWindScale_Curve = null;
        public AnimationCurve ThreeWindFade_Curve = null;
        public AnimationCurve Flash_Curve = null;
        public AnimationCurve NormalFight_Curve = null;
        public AnimationCurve NormalFightEffectFadeOut_Curve = null;

        /// <summary>
        /// Seconds spent in the WaitScript phase; only used by the finish log and the 10 second
        /// error log.
        /// </summary>
        private float m_ScriptWorkTimeCount = 0.0f;
        /// <summary>
        /// Added in the AddScript phase; WaitScript polls its IsFinish before building anything
        /// that looks up UI objects.
        /// </summary>
        private FightResourceManager rc = null;
        /// <summary>
        /// Plays the queued State_ components. It is null until the AddScript phase, and Growing,
        /// Rotate, Shock and Rock call it directly, so they need setup to have run first.
        /// </summary>
        private State_Manager m_SM = null;
        /// <summary>
        /// These five move states are built once in WaitScript and reused on every run: the move-in
        /// and standby pairs by FightIn, the poison move by SpiderPoison.
        /// </summary>
        private State_Move m_EnemyMoveSprite = null;
        private State_Move m_MonkeyMoveSprite = null;
        private State_Move m_EnemyStandbySprite = null;
        private State_Move m_MonkeyStandbySprite = null;
        private State_Move m_PoisonFightSprite = null;
        /// <summary>
        /// One shared instance, built in setup and queued both by Growing and by
        /// Schedule_SpiderPoison.
        /// </summary>
        private State_Growing m_Growing = null;

        /// <summary>
        /// FlashTool components added to the EnemyFlash and MonkeyFlash UI objects in setup;
        /// Schedule_ThreeWind plays the monkey one through a State_ScriptControl.
        /// </summary>
        private FlashTool m_EnemyFlashScript = null;
        private FlashTool m_MonkeyFlashScript = null;

        /// <summary>
        /// Built in setup by CreateZeroObject from the enemy and monkey UI objects. The Lose
        /// sequences show these copies, hide the originals and animate only the copies.
        /// </summary>
        private GameObject m_Enemymodification = null;
        private GameObject m_Monkeymodification = null;

        /// <summary>
        /// PlaySound indexes this array with the integer value of State_Sound.eSoundKind, so clip
        /// order has to follow that enum.
        /// </summary>
        public AudioClip[] AudioMusic = null;

        /// <summary>
        /// Cached by Instance and cleared in Awake together with holder and m_WorkStatus.
        /// </summary>
        static FightGameFlow thisScript = null;
        /// <summary>
        /// Static, so every FightGameFlow shares one setup phase; a new instance's Awake resets it
        /// to Initial for all of them.
        /// </summary>
        static private WorkStatus m_WorkStatus;

        /// <summary>
        /// First-in, first-out queue of requested sequences: the trigger methods append and Update
        /// removes index 0 after building it.
        /// </summary>
        public List<ScheduleKind> m_PlayScheduleList;

        /// <summary>
        /// Set by Play and cleared by Update when the queue is empty; queued kinds only start while
        /// it is true.
        /// </summary>
        private bool bPlayActive = false;

        /// <summary>
        /// Built once in setup and queued again at the start of both stick sequences, so each stick
        /// run reuses this same component.
        /// </summary>
        private State_StickInit m_State_StickInitScript = null;

        /// <summary>
        /// IcePanel child of the Base UI object and its IceScript, looked up once at the end of
        /// setup for Schedule_Ice.
        /// </summary>
        private GameObject m_IcePanel = null;
        private IceScript m_IceScript = null;

        /// <summary>
        /// Holder objects that receive the State_ components of each kind; every run of a kind adds
        /// a fresh set of components to its holder.
        /// </summary>
        private GameObject[] m_ScriptBase = null;

        /// <summary>
        /// Scene object named FightScript, found lazily by Instance and cleared in Awake.
        /// </summary>
        private static GameObject holder = null;

        /// <summary>
        /// Returns null while setup is unfinished or when no object named FightScript exists.
        /// Otherwise it finds and caches that object and its FightGameFlow component; if the
        /// component is missing, the cached value stays null and the next call looks again.
        /// </summary>
        public static FightGameFlow Instance()
        {
            if (m_WorkStatus == WorkStatus.Finish)
            {
                if (holder == null) holder = GameObject.Find("FightScript");

                if (holder != null)
                {
                    if (thisScript == null) thisScript = holder.GetComponent<FightGameFlow>();

                    return thisScript;
                }
            }

            return null;
        }

        /// <summary>
        /// Clears the State_Manager's flow and hides the MonkeyMad and Base UI objects. It does
        /// nothing before the AddScript phase, and it leaves m_PlayScheduleList and bPlayActive as
        /// they are.
        /// </summary>
        public void Stop()
        {
            if(m_SM != null)
            {
                m_SM.ClearAllGameFlow();

                _GetUI(UIObjList.MonkeyMad).SetActive(false);
                _GetUI(UIObjList.Base).SetActive(false);
            }
        }

        /// <summary>
        /// Null until the AddScript phase has run.
        /// </summary>
        public State_Manager GetState_Manager()
        {
            return m_SM;
        }

        /// <summary>
        /// Resets the statics, so a new instance starts setup from Initial and does not reuse a
        /// holder or component cached by an earlier one.
        /// </summary>
        void Awake()
        {
            holder = null;
            thisScript = null;
            m_WorkStatus = WorkStatus.Initial;
        }

        void Start()
        {
        }

        /// <summary>
        /// True from Play until Update finds the schedule list empty.
        /// </summary>
        public bool IsPlay()
        {
            return bPlayActive;
        }

        /// <summary>
        /// Like every trigger here, this only queues the kind; Update builds the states later,
        /// while bPlayActive is set and m_SM is idle.
        /// </summary>
        public void Win()
        {
            m_PlayScheduleList.Add(ScheduleKind.Win);
        }

        /// <summary>
        /// Moves the monkey by -150, hides it, then shows and turns the WinPanel. The panel stays
        /// shown until the next FightIn disables it.
        /// </summary>
        void Schedule_Win()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.Win];

            #region 創建State

            // Two separate State_Enable components are needed because each holds its own target
            // and on/off value.
            State_Move l_Move = l_gameObject.AddComponent<State_Move>();
            State_Enable l_Disable = l_gameObject.AddComponent<State_Enable>();
            State_Enable l_Enable = l_gameObject.AddComponent<State_Enable>();
            State_Turn l_Turn = l_gameObject.AddComponent<State_Turn>();

            #endregion

            #region 設定State數值

            l_Move.SetInitialData(_GetUI(UIObjList.Monkey), ThreeWindMove_Curve, -150, true);
            l_Disable.SetInitialData(_GetUI(UIObjList.Monkey), false);
            l_Enable.SetInitialData(_GetUI(UIObjList.WinPanel), true);
            l_Turn.SetInitialData(_GetUI(UIObjList.WinPanel), Rotate_Curve, 3, 0, State_Turn.RotateKind.Forward);

            #endregion

            #region 設定State順序

            m_SM.AddState(l_Move);
            m_SM.AddState(l_Disable);
            m_SM.AddState(l_Enable);
            m_SM.AddState(l_Turn);

            #endregion
        }

        /// <summary>
        /// Queues the monkey's normal attack; the states are built by Schedule_EnemyNormal.
        /// </summary>
        public void EnemyNormal()
        {
            m_PlayScheduleList.Add(ScheduleKind.EnemyNormal);
        }

        /// <summary>
        /// Seven passes, one per effect from Normal1 to Normal7. Each pass places and shows one
        /// effect, shows MonkeyFlash, scales the effect while fading the flash, then hides the
        /// effect.
        /// </summary>
        void Schedule_EnemyNormal()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.EnemyNormal];

            #region 創建State

            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            State_Init l_Init_R = null;
            State_Enable l_Enable_R = null;
            State_Enable l_Enable_Effect_R = null;
            State_Multi l_Multi = null;
            State_Scale l_Scale = null;
            State_FadeIn l_FadeIn = null;
            State_Enable l_Disable_Effect_R = null;

            #endregion

            #region 設定State數值

            l_SE.SetInitialData(State_Sound.eSoundKind.Normal);
            m_SM.AddState(l_SE);

            // Relies on Normal1 to Normal7 being consecutive UIObjList members; for example pass i
            // = 3 reads the value Normal1 + 3, which must be Normal4.
            for (int i = 0; i < 7; ++i)
            {
                l_Init_R = l_gameObject.AddComponent<State_Init>();
                // The position argument is the effect's own current localPosition, read at build
                // time.
                l_Init_R.SetInitialData(_GetUI((UIObjList)((int)UIObjList.Normal1 + i)), _GetUI((UIObjList)((int)UIObjList.Normal1 + i)).transform.localPosition, NormalFight_Curve, 1.0f);
                m_SM.AddState(l_Init_R);

                l_Enable_R = l_gameObject.AddComponent<State_Enable>();
                l_Enable_R.SetInitialData(_GetUI((UIObjList)((int)UIObjList.Normal1 + i)), true);
                m_SM.AddState(l_Enable_R);

                //特效
                l_Enable_Effect_R = l_gameObject.AddComponent<State_Enable>();
                // MonkeyFlash is enabled again on every pass, while the effect changes with i.
                l_Enable_Effect_R.SetInitialData(_GetUI(UIObjList.MonkeyFlash), true);
                m_SM.AddState(l_Enable_Effect_R);

                l_Scale = l_gameObject.AddComponent<State_Scale>();
                l_Scale.SetInitialData(_GetUI((UIObjList)((int)UIObjList.Normal1 + i)), NormalFight_Curve, 1.0f);

                l_FadeIn = l_gameObject.AddComponent<State_FadeIn>();
                l_FadeIn.SetInitialData(_GetUI(UIObjList.MonkeyFlash), NormalFight_Curve);

                // The scale and the flash fade are grouped into one State_Multi, which is queued
                // as a single step of the sequence.
                l_Multi = l_gameObject.AddComponent<State_Multi>();
                l_Multi.AddState(l_Scale);
                l_Multi.AddState(l_FadeIn);
                m_SM.AddState(l_Multi);

                // Only the numbered effect is disabled; nothing in this sequence switches
                // MonkeyFlash off again.
                l_Disable_Effect_R = l_gameObject.AddComponent<State_Enable>();
                l_Disable_Effect_R.SetInitialData(_GetUI((UIObjList)((int)UIObjList.Normal1 + i)), false);
                m_SM.AddState(l_Disable_Effect_R);
            }

            #endregion
        }

        /// <summary>
        /// Queues the enemy's normal attack; the states are built by Schedule_Normal.
        /// </summary>
        public void Normal()
        {
            m_PlayScheduleList.Add(ScheduleKind.Normal);
        }

        /// <summary>
        /// Enemy-side counterpart of Schedule_EnemyNormal: six passes over EffectNormal1 to
        /// EffectNormal6, flashing EnemyFlash. The EnemyFlash enable step also carries the
        /// per-enemy name chosen below.
        /// </summary>
        void Schedule_Normal()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.Normal];

            #region 創建State

            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            State_Init l_Init = null;
            State_Enable l_Enable = null;
            State_Multi l_Multi = null;
            State_Scale l_Scale = null;
            State_FadeIn l_FadeIn = null;
            State_Enable l_Disable_Effect = null;

            #endregion

            #region 設定State數值

            l_SE.SetInitialData(State_Sound.eSoundKind.Normal);
            m_SM.AddState(l_SE);

            string l_EnemyName = string.Empty;
            // Maps ShowEnemyName to the name passed to the EnemyFlash enable state; an enemy not
            // listed leaves it at string.Empty.
            switch (ShowEnemyName)
            {
                case State_OpenGameObject.ObjectName.Dragon:
                    l_EnemyName = "people_04c";
                    break;
                case State_OpenGameObject.ObjectName.Spider:
                    l_EnemyName = "people_03c";
                    break;
                case State_OpenGameObject.ObjectName.Princess:
                    l_EnemyName = "people_05c";
                    break;
                case State_OpenGameObject.ObjectName.ThreeEye:
                    l_EnemyName = "people_02c";
                    break;
            }
            // Same consecutive-member rule as EnemyNormal: EffectNormal1 + i for i = 0 to 5 must
            // be EffectNormal1 to EffectNormal6.
            for (int i = 0; i < 6; ++i)
            {
                l_Init = l_gameObject.AddComponent<State_Init>();
                l_Init.SetInitialData(_GetUI((UIObjList)((int)UIObjList.EffectNormal1 + i)), _GetUI((UIObjList)((int)UIObjList.EffectNormal1 + i)).transform.localPosition, NormalFight_Curve, 1.0f);
                m_SM.AddState(l_Init);

                l_Enable = l_gameObject.AddComponent<State_Enable>();
                l_Enable.SetInitialData(_GetUI((UIObjList)((int)UIObjList.EffectNormal1 + i)), true);
                m_SM.AddState(l_Enable);

                // Reassigning l_Enable creates a second component; the first is already queued and
                // is not affected.
                l_Enable = l_gameObject.AddComponent<State_Enable>();
                l_Enable.SetInitialData(_GetUI(UIObjList.EnemyFlash), true, l_EnemyName);
                m_SM.AddState(l_Enable);

                l_Scale = l_gameObject.AddComponent<State_Scale>();
                l_Scale.SetInitialData(_GetUI((UIObjList)((int)UIObjList.EffectNormal1 + i)), NormalFight_Curve, 1.0f);

                l_FadeIn = l_gameObject.AddComponent<State_FadeIn>();
                l_FadeIn.SetInitialData(_GetUI(UIObjList.EnemyFlash), NormalFight_Curve);

                l_Multi = l_gameObject.AddComponent<State_Multi>();
                l_Multi.AddState(l_Scale);
                l_Multi.AddState(l_FadeIn);
                m_SM.AddState(l_Multi);

                l_Disable_Effect = l_gameObject.AddComponent<State_Enable>();
                l_Disable_Effect.SetInitialData(_GetUI((UIObjList)((int)UIObjList.EffectNormal1 + i)), false);
                m_SM.AddState(l_Disable_Effect);
            }

            #endregion
        }

        /// <summary>
        /// Queues the MonkeyMad sequence.
        /// </summary>
        public void MonkeyMad()
        {
            m_PlayScheduleList.Add(ScheduleKind.MonkeyMad);
        }

        /// <summary>
        /// Plays the mad sound, shows the MonkeyMad sprite and runs its sprite animation. The
        /// sprite is left visible; Schedule_MonkeyMadRewind and Stop hide it.
        /// </summary>
        void Schedule_MonkeyMad()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.MonkeyMad];

            #region 創建State

            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            State_Enable l_Enable = l_gameObject.AddComponent<State_Enable>();
            State_SpriteAni l_Ani = l_gameObject.AddComponent<State_SpriteAni>();

            #endregion

            #region 設定State數值

            GameObject l_mad = _GetUI(UIObjList.MonkeyMad);

            l_SE.SetInitialData(State_Sound.eSoundKind.MonkeyMad);
            l_Enable.SetInitialData(l_mad, true);
            // The animation state is given false and 0 here; the rewind sequence passes true and
            // 0.
            l_Ani.SetInitialData(l_mad.GetComponent<iG_UISpriteAnimation>(), false, 0);

            m_SM.AddState(l_SE);
            m_SM.AddState(l_Enable);
            m_SM.AddState(l_Ani);

            #endregion
        }

        /// <summary>
        /// Queues the reverse of the mad sequence.
        /// </summary>
        public void MonkeyMadRewind()
        {
            m_PlayScheduleList.Add(ScheduleKind.MonkeyMadRewind);
        }

        /// <summary>
        /// Same steps as Schedule_MonkeyMad but with true as the animation's second argument, and
        /// it queues a final step that hides the MonkeyMad object.
        /// </summary>
        void Schedule_MonkeyMadRewind()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.MonkeyMadRewind];

            #region 創建State

            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            State_Enable l_Enable = l_gameObject.AddComponent<State_Enable>();
            State_SpriteAni l_Ani = l_gameObject.AddComponent<State_SpriteAni>();
            State_Enable l_Disable = l_gameObject.AddComponent<State_Enable>();
            #endregion

            #region 設定State數值

            GameObject l_mad = _GetUI(UIObjList.MonkeyMad);

            l_SE.SetInitialData(State_Sound.eSoundKind.MonkeyMadRewind);
            l_Enable.SetInitialData(l_mad, true);
            l_Ani.SetInitialData(l_mad.GetComponent<iG_UISpriteAnimation>(), true, 0);
            l_Disable.SetInitialData(l_mad, false);

            m_SM.AddState(l_SE);
            m_SM.AddState(l_Enable);
            m_SM.AddState(l_Ani);
            m_SM.AddState(l_Disable);

            #endregion
        }

        /// <summary>
        /// Queues the scratch on the MonkeyScratch1 sprite.
        /// </summary>
        public void MonkeyScratchR()
        {
            m_PlayScheduleList.Add(ScheduleKind.MonkeyScratchR);
        }

        /// <summary>
        /// Plays the voice and scratch sounds and shows the MonkeyScratch1 sprite. It then shakes
        /// the enemy on Rock_Curve, shows EnemyFlash, runs the sprite animation and hides
        /// EnemyFlash again.
        /// </summary>
        void Schedule_MonkeyScratchR()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.MonkeyScratchR];

            #region 創建State

            State_Sound l_SE_Play = l_gameObject.AddComponent<State_Sound>();
            State_Sound l_SE_Scratch = l_gameObject.AddComponent<State_Sound>();
            State_Enable l_Enable = l_gameObject.AddComponent<State_Enable>();
            // A State_SpriteAni already on this holder is reused if there is one, so repeated
            // scratches reconfigure one animation state instead of adding another.
            State_SpriteAni l_Ani = l_gameObject.GetComponent<State_SpriteAni>();
            if (l_Ani == null)
            {
                l_Ani = l_gameObject.AddComponent<State_SpriteAni>();
            }
            
            State_Scale l_Scale = l_gameObject.AddComponent<State_Scale>();
            State_Enable l_EnableFlash = l_gameObject.AddComponent<State_Enable>();
            State_Enable l_DisableFlash = l_gameObject.AddComponent<State_Enable>();
            #endregion

            #region 設定State數值

            GameObject l_r = _GetUI(UIObjList.MonkeyScratch1);

            l_SE_Play.SetInitialData(State_Sound.eSoundKind.MonkeyScratchVoice);
            l_SE_Scratch.SetInitialData(State_Sound.eSoundKind.MonkeyScratch);
            l_Enable.SetInitialData(l_r, true);
            // This variant passes 6 as the animation's third argument, while the L variant passes
            // 0.
            l_Ani.SetInitialData(l_r.GetComponent<iG_UISpriteAnimation>(), false, 6);
            l_Scale.SetInitialData(_GetUI(UIObjList.Enemy), Rock_Curve, 0.0f);
            l_EnableFlash.SetInitialData(_GetUI(UIObjList.EnemyFlash), true);
            l_DisableFlash.SetInitialData(_GetUI(UIObjList.EnemyFlash), false);

            // Sounds are queued first, and the flash is enabled before the animation step and
            // disabled after it.
            m_SM.AddState(l_SE_Play);
            m_SM.AddState(l_SE_Scratch);
            m_SM.AddState(l_Enable);
            m_SM.AddState(l_Scale);
            m_SM.AddState(l_EnableFlash);
            m_SM.AddState(l_Ani);
            m_SM.AddState(l_DisableFlash);
            #endregion
        }

        /// <summary>
        /// Queues the scratch on the MonkeyScratch2 sprite.
        /// </summary>
        public void MonkeyScratchL()
        {
            m_PlayScheduleList.Add(ScheduleKind.MonkeyScratchL);
        }

        /// <summary>
        /// Same steps as Schedule_MonkeyScratchR, on the MonkeyScratch2 sprite with 0 as the
        /// animation's third argument.
        /// </summary>
        void Schedule_MonkeyScratchL()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.MonkeyScratchL];

            #region 創建State

            State_Sound l_SE_Play = l_gameObject.AddComponent<State_Sound>();
            State_Sound l_SE_Scratch = l_gameObject.AddComponent<State_Sound>();
            State_Enable l_Enable = l_gameObject.AddComponent<State_Enable>();
            State_SpriteAni l_Ani = l_gameObject.GetComponent<State_SpriteAni>();
            if (l_Ani == null)
            {
                l_Ani = l_gameObject.AddComponent<State_SpriteAni>();
            }
            
            State_Scale l_Scale = l_gameObject.AddComponent<State_Scale>();
            State_Enable l_EnableFlash = l_gameObject.AddComponent<State_Enable>();
            State_Enable l_DisableFlash = l_gameObject.AddComponent<State_Enable>();
            #endregion

            #region 設定State數值

            GameObject l_l = _GetUI(UIObjList.MonkeyScratch2);

            l_SE_Play.SetInitialData(State_Sound.eSoundKind.MonkeyScratchVoice);
            l_SE_Scratch.SetInitialData(State_Sound.eSoundKind.MonkeyScratch);
            l_Enable.SetInitialData(l_l, true);
            l_Ani.SetInitialData(l_l.GetComponent<iG_UISpriteAnimation>(), false, 0);
            l_Scale.SetInitialData(_GetUI(UIObjList.Enemy), Rock_Curve, 0.0f);
            l_EnableFlash.SetInitialData(_GetUI(UIObjList.EnemyFlash), true);
            l_DisableFlash.SetInitialData(_GetUI(UIObjList.EnemyFlash), false);

            m_SM.AddState(l_SE_Play);
            m_SM.AddState(l_SE_Scratch);
            m_SM.AddState(l_Enable);
            m_SM.AddState(l_Scale);
            m_SM.AddState(l_EnableFlash);
            m_SM.AddState(l_Ani);
            m_SM.AddState(l_DisableFlash);
            #endregion
        }

        /// <summary>
        /// Queues the three-wind attack.
        /// </summary>
        public void ThreeWind()
        {
            m_PlayScheduleList.Add(ScheduleKind.ThreeWind);
        }

        /// <summary>
        /// Plays the sound and initialises ThreeWindPanel with (-460, 0, 0). It then shows the
        /// panel, moves it by 460 while scaling it, shows and plays the monkey flash, and fades the
        /// panel on ThreeWindFade_Curve.
        /// </summary>
        void Schedule_ThreeWind()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.ThreeWind];

            #region 創建State

            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            State_Enable l_Enable = l_gameObject.AddComponent<State_Enable>();
            State_Init l_Init = l_gameObject.AddComponent<State_Init>();
            State_Multi l_Multi = l_gameObject.AddComponent<State_Multi>();
            State_Move l_Move = l_gameObject.AddComponent<State_Move>();
            State_Scale l_Scale = l_gameObject.AddComponent<State_Scale>();
            // These three components are added to this gameObject rather than to the ThreeWind
            // holder.
            State_FadeIn l_FadeIn = gameObject.AddComponent<State_FadeIn>();
            State_ScriptControl l_Script = gameObject.AddComponent<State_ScriptControl>();
            State_Enable l_Flash = gameObject.AddComponent<State_Enable>();

            #endregion

            #region 設定State數值

            l_SE.SetInitialData(State_Sound.eSoundKind.ThreeWind);

            l_Init.SetInitialData(_GetUI(UIObjList.ThreeWindPanel), new Vector3(-460.0f, 0.0f, 0.0f), ThreeWindScale_Curve, 0.0f);
            l_Enable.SetInitialData(_GetUI(UIObjList.ThreeWindPanel), true);
            l_Move.SetInitialData(_GetUI(UIObjList.ThreeWindPanel), ThreeWindMove_Curve, 460, true);
            l_Scale.SetInitialData(_GetUI(UIObjList.ThreeWindPanel), ThreeWindScale_Curve, 0.0f);
            l_Multi.AddState(l_Move);
            l_Multi.AddState(l_Scale);
            l_FadeIn.SetInitialData(_GetUI(UIObjList.ThreeWindPanel), ThreeWindFade_Curve);
            l_Flash.SetInitialData(_GetUI(UIObjList.MonkeyFlash), true);
            l_Script.SetInititalData(m_MonkeyFlashScript, State_ScriptControl.WorkKind.Play);
            // Runs at build time, not as a queued step, so the flash's stop time is set as soon as
            // this kind is built.
            m_MonkeyFlashScript.SetStopTime(2.0f);

            m_SM.AddState(l_SE);
            m_SM.AddState(l_Init);
            m_SM.AddState(l_Enable);
            m_SM.AddState(l_Multi);
            m_SM.AddState(l_Flash);
            m_SM.AddState(l_Script);
            m_SM.AddState(l_FadeIn);

            #endregion
        }

        /// <summary>
        /// Queues the enemy-hit sequence.
        /// </summary>
        public void EnemyHit()
        {
            m_PlayScheduleList.Add(ScheduleKind.EnemyHit);
        }

        /// <summary>
        /// The enemy moves 100 on HitEnemyMove_Curve and the monkey's collision effect is shown.
        /// Then, as one grouped step, the collision fades, the enemy moves back 100 on
        /// HitEnemyBack_Curve and the monkey moves 30. The same State_HitInit component is queued
        /// both before the first move and after the grouped step.
        /// </summary>
        void Schedule_EnemyHit()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.MonkeyHit];

            #region 創建State

            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            State_HitInit l_Init = l_gameObject.AddComponent<State_HitInit>();
            State_Move l_Move_1 = l_gameObject.AddComponent<State_Move>();
            State_Enable l_Collision_Enable = l_gameObject.AddComponent<State_Enable>();
            State_FadeIn l_Collision_FadeIn = l_gameObject.AddComponent<State_FadeIn>();
            State_Multi l_Multi_1 = l_gameObject.AddComponent<State_Multi>();
            State_Move l_Move_2 = l_gameObject.AddComponent<State_Move>();
            State_Move l_Move_3 = l_gameObject.AddComponent<State_Move>();
            State_Enable l_Collision_Disable = l_gameObject.AddComponent<State_Enable>();
            #endregion

            #region 設定State數值

            l_SE.SetInitialData(State_Sound.eSoundKind.EnemyHit);
            l_Move_1.SetInitialData(_GetUI(UIObjList.Enemy), HitEnemyMove_Curve, 100, true);
            l_Collision_Enable.SetInitialData(_GetUI(UIObjList.MonkeyCollision), true);
            l_Collision_FadeIn.SetInitialData(_GetUI(UIObjList.MonkeyCollision), HitCollision_Curve);
            l_Move_2.SetInitialData(_GetUI(UIObjList.Enemy), HitEnemyBack_Curve, 100, true);
            l_Move_2.m_MoveKind = State_Move.MoveKind.Left;
            l_Move_3.SetInitialData(_GetUI(UIObjList.Monkey), HitMonkey_Curve, 30, true);
            l_Move_2.m_MoveKind = State_Move.MoveKind.Left;
            l_Collision_Disable.SetInitialData(_GetUI(UIObjList.MonkeyCollision), false);
            // The collision fade and the two return moves are grouped into one State_Multi step.
            l_Multi_1.AddState(l_Collision_FadeIn);
            l_Multi_1.AddState(l_Move_2);
            l_Multi_1.AddState(l_Move_3);

            m_SM.AddState(l_SE);
            m_SM.AddState(l_Init);
            m_SM.AddState(l_Move_1);
            m_SM.AddState(l_Collision_Enable);
            m_SM.AddState(l_Multi_1);
            m_SM.AddState(l_Init);
            m_SM.AddState(l_Collision_Disable);
            #endregion
        }

        /// <summary>
        /// Queues the monkey-hit sequence.
        /// </summary>
        public void MonkeyHit()
        {
            m_PlayScheduleList.Add(ScheduleKind.MonkeyHit);
        }

        /// <summary>
        /// Counterpart of Schedule_EnemyHit with the roles swapped and negative distances: the
        /// monkey moves -100 and the enemy is pushed -30, with EnemyCollision as the effect.
        /// </summary>
        void Schedule_MonkeyHit()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.MonkeyHit];

            #region 創建State

            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            State_HitInit l_Init = l_gameObject.AddComponent<State_HitInit>();
            State_Move l_Move_1 = l_gameObject.AddComponent<State_Move>();
            State_Enable l_Collision_Enable = l_gameObject.AddComponent<State_Enable>();
            State_FadeIn l_Collision_FadeIn = l_gameObject.AddComponent<State_FadeIn>();
            State_Multi l_Multi_1 = l_gameObject.AddComponent<State_Multi>();
            State_Move l_Move_2 = l_gameObject.AddComponent<State_Move>();
            State_Move l_Move_3 = l_gameObject.AddComponent<State_Move>();
            State_Enable l_Collision_Disable = l_gameObject.AddComponent<State_Enable>();
            #endregion

            #region 設定State數值

            l_SE.SetInitialData(State_Sound.eSoundKind.MonkeyHit);
            l_Move_1.SetInitialData(_GetUI(UIObjList.Monkey), HitEnemyMove_Curve, -100, true);
            l_Collision_Enable.SetInitialData(_GetUI(UIObjList.EnemyCollision), true);
            // This enable step is added to m_SM here, so it is queued ahead of the sound and every
            // other step of the sequence.
            m_SM.AddState(l_Collision_Enable);
            l_Collision_FadeIn.SetInitialData(_GetUI(UIObjList.EnemyCollision), HitCollision_Curve);
            l_Move_2.SetInitialData(_GetUI(UIObjList.Monkey), HitEnemyBack_Curve, -100, true);
            l_Move_2.m_MoveKind = State_Move.MoveKind.Left;
            l_Move_3.SetInitialData(_GetUI(UIObjList.Enemy), HitMonkey_Curve, -30, true);
            l_Move_2.m_MoveKind = State_Move.MoveKind.Left;
            l_Collision_Disable.SetInitialData(_GetUI(UIObjList.EnemyCollision), false);
            l_Multi_1.AddState(l_Collision_FadeIn);
            l_Multi_1.AddState(l_Move_2);
            l_Multi_1.AddState(l_Move_3);

            m_SM.AddState(l_SE);
            m_SM.AddState(l_Init);
            m_SM.AddState(l_Move_1);
            m_SM.AddState(l_Multi_1);
            m_SM.AddState(l_Init);
            m_SM.AddState(l_Collision_Disable);
            #endregion
        }

        /// <summary>
        /// Queues the ice attack.
        /// </summary>
        public void Ice()
        {
            m_PlayScheduleList.Add(ScheduleKind.Ice);
        }

        /// <summary>
        /// Plays the ice sound, shows m_IcePanel and starts its IceScript; nothing in this sequence
        /// hides the panel again.
        /// </summary>
        void Schedule_Ice()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.Ice];

            #region 創建State

            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            State_Enable l_Enable = l_gameObject.AddComponent<State_Enable>();
            State_ScriptControl l_Script = l_gameObject.AddComponent<State_ScriptControl>();

            #endregion

            #region 設定State數值

            l_SE.SetInitialData(State_Sound.eSoundKind.Ice);

            l_Enable.SetInitialData(m_IcePanel, true);

            l_Script.SetInititalData(m_IceScript, State_ScriptControl.WorkKind.Play);


            m_SM.AddState(l_SE);
            m_SM.AddState(l_Enable);
            m_SM.AddState(l_Script);
            #endregion
        }

        /// <summary>
        /// Starts draining the schedule list. The flag can be set before setup is done; the list is
        /// then processed as soon as the Finish phase is reached.
        /// </summary>
        public void Play()
        {
            bPlayActive = true;
        }

        /// <summary>
        /// Queues the fire attack.
        /// </summary>
        public void Fire()
        {
            m_PlayScheduleList.Add(ScheduleKind.Fire);
        }

        /// <summary>
        /// Starts the FireScript and places the fire object with (-504, 30, 0). It then shows the
        /// fire, scales it while moving it 400, fades it on FireFade_Curve and finally stops the
        /// FireScript.
        /// </summary>
        void Schedule_Fire()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.Fire];

            #region 創建State

            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            State_ScriptControl l_Script_Work = l_gameObject.AddComponent<State_ScriptControl>();
            State_Init l_Init = l_gameObject.AddComponent<State_Init>();
            State_Scale l_Scale = l_gameObject.AddComponent<State_Scale>();
            State_Enable l_Enable = l_gameObject.AddComponent<State_Enable>();
            State_Move l_Move = l_gameObject.AddComponent<State_Move>();
            State_Multi l_Multi = l_gameObject.AddComponent<State_Multi>();
            State_FadeIn l_FadeIn = l_gameObject.AddComponent<State_FadeIn>();
            State_ScriptControl l_Script_Rewind = l_gameObject.AddComponent<State_ScriptControl>();

            #endregion

            #region 設定State數值

            l_SE.SetInitialData(State_Sound.eSoundKind.Fire);

            FireScript l_fireScript = (_GetUI(UIObjList.Fire)).GetComponent<FireScript>();
            l_Script_Work.SetInititalData(l_fireScript, State_ScriptControl.WorkKind.Play);

            // Runs at build time: when the manager's Game_Flow list is empty, Base and Monkey are
            // switched on directly instead of through a queued state.
            if (m_SM.Game_Flow.Count == 0)
            {
                _GetUI(UIObjList.Base).SetActive(true);
                _GetUI(UIObjList.Monkey).SetActive(true);
            }

            l_Init.SetInitialData(_GetUI(UIObjList.Fire), new Vector3(-504, 30, 0), FireScale_Curve, 0.0f);

            GameObject l_fire = _GetUI(UIObjList.Fire);

            l_Scale.SetInitialData(l_fire, FireScale_Curve, 0.0f);
            l_Enable.SetInitialData(l_fire, true);
            l_Move.SetInitialData(_GetUI(UIObjList.Fire), FireMove_Curve, 400, true);
            l_FadeIn.SetInitialData(_GetUI(UIObjList.Fire), FireFade_Curve);
            l_Script_Rewind.SetInititalData(l_fireScript, State_ScriptControl.WorkKind.Stop);
            l_Multi.AddState(l_Scale);
            l_Multi.AddState(l_Move);

            m_SM.AddState(l_SE);
            m_SM.AddState(l_Script_Work);
            m_SM.AddState(l_Init);
            m_SM.AddState(l_Enable);
            m_SM.AddState(l_Multi);
            m_SM.AddState(l_FadeIn);
            m_SM.AddState(l_Script_Rewind);
            #endregion
        }

        /// <summary>
        /// Queues the monkey gray effect.
        /// </summary>
        public void MonkeyGray()
        {
            m_PlayScheduleList.Add(ScheduleKind.MonkeyGray);
        }

        /// <summary>
        /// Queues a single gray-shader state for the monkey. It has no IsPlay check of its own, and
        /// it attaches the state to the Gray holder that Schedule_EnemyGray also uses.
        /// </summary>
        void Schedule_MonkeyGray()
        {
            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.Gray];

            #region 創建State

            State_Shader l_FadeOut = l_gameObject.AddComponent<State_Shader>();
            #endregion

            #region 設定State數值

            l_FadeOut.SetInitialData(_GetUI(UIObjList.Monkey), State_Shader.ShowKind.Gray);

            m_SM.AddState(l_FadeOut);
            #endregion
        }

        /// <summary>
        /// Queues ScheduleKind.Gray, which Update routes to Schedule_EnemyGray.
        /// </summary>
        public void EnemyGray()
        {
            m_PlayScheduleList.Add(ScheduleKind.Gray);
        }

        /// <summary>
        /// Queues a single gray-shader state for the enemy on the shared Gray holder; like the
        /// monkey version, it has no IsPlay check.
        /// </summary>
        void Schedule_EnemyGray()
        {
            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.Gray];

            #region 創建State

            State_Shader l_FadeOut = l_gameObject.AddComponent<State_Shader>();
            #endregion

            #region 設定State數值

            l_FadeOut.SetInitialData(_GetUI(UIObjList.Enemy), State_Shader.ShowKind.Gray);

            m_SM.AddState(l_FadeOut);
            #endregion
        }

        /// <summary>
        /// Skips the schedule list entirely. It switches Base and Poison on at once and adds the
        /// shared m_Growing straight to m_SM, with no IsPlay check and no NewGame call. It needs
        /// setup to be complete, because m_SM and m_Growing are created there.
        /// </summary>
        public void Growing()
        {
            _GetUI(UIObjList.Base).SetActive(true);
            _GetUI(UIObjList.Poison).SetActive(true);

            m_SM.AddState(m_Growing);
        }

        /// <summary>
        /// Queues the monkey's defeat.
        /// </summary>
        public void MonkeyLose()
        {
            m_PlayScheduleList.Add(ScheduleKind.MonkeyLose);
        }

        /// <summary>
        /// Replaces the monkey with its m_Monkeymodification copy and animates only the copy. The
        /// sound, init, show-copy and hide-original steps come first, then a forward turn, then
        /// scale, upward turn and a +182 move as one grouped step.
        /// </summary>
        void Schedule_MonkeyLose()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.MonkeyLose];

            #region 創建State

            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            State_LoseInit l_Init = l_gameObject.AddComponent<State_LoseInit>();
            State_Turn l_Turn_2 = l_gameObject.AddComponent<State_Turn>();
            State_Enable l_Enable = l_gameObject.AddComponent<State_Enable>();
            State_Enable l_Disable = l_gameObject.AddComponent<State_Enable>();
            State_Turn l_Turn_1 = l_gameObject.AddComponent<State_Turn>();
            State_Scale l_Scale = l_gameObject.AddComponent<State_Scale>();
            State_Multi l_Multi = l_gameObject.AddComponent<State_Multi>();
            State_Move l_Move = l_gameObject.AddComponent<State_Move>();
            #endregion

            #region 設定State數值

            l_SE.SetInitialData(State_Sound.eSoundKind.LoseM);

            // 128 is the same value setup passed to CreateZeroObject when it built
            // m_Monkeymodification.
            l_Init.SetInitialData(_GetUI(UIObjList.Monkey), m_Monkeymodification, State_OpenGameObject.ObjectName.Monkey, 128);

            l_Enable.SetInitialData(m_Monkeymodification, true);
            l_Disable.SetInitialData(_GetUI(UIObjList.Monkey), false);

            l_Turn_1.SetInitialData(m_Monkeymodification, Rotate_Curve, 3, 0, State_Turn.RotateKind.Forward);
            l_Turn_2.SetInitialData(m_Monkeymodification, Lose_Curve, 10, 0, State_Turn.RotateKind.Up);

            l_Scale.SetInitialData(m_Monkeymodification, LoseScale_Curve, 0.0f);
            l_Move.SetInitialData(m_Monkeymodification, LoseMove_Curve, 182, true);
            l_Multi.AddState(l_Scale);
            l_Multi.AddState(l_Turn_2);
            l_Multi.AddState(l_Move);

            m_SM.AddState(l_SE);
            m_SM.AddState(l_Init);
            m_SM.AddState(l_Enable);
            m_SM.AddState(l_Disable);
            m_SM.AddState(l_Turn_1);
            m_SM.AddState(l_Multi);
            #endregion
        }

        /// <summary>
        /// Queues the enemy's defeat.
        /// </summary>
        public void Lose()
        {
            m_PlayScheduleList.Add(ScheduleKind.Lose);
        }

        /// <summary>
        /// Enemy version of Schedule_MonkeyLose, using m_Enemymodification and moving -182 instead
        /// of +182.
        /// </summary>
        void Schedule_Lose()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.Lose];

            #region 創建State

            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            State_LoseInit l_Init = l_gameObject.AddComponent<State_LoseInit>();
            State_Turn l_Turn_2 = l_gameObject.AddComponent<State_Turn>();
            State_Enable l_Enable = l_gameObject.AddComponent<State_Enable>();
            State_Enable l_Disable = l_gameObject.AddComponent<State_Enable>();
            State_Turn l_Turn_1 = l_gameObject.AddComponent<State_Turn>();
            State_Scale l_Scale = l_gameObject.AddComponent<State_Scale>();
            State_Multi l_Multi = l_gameObject.AddComponent<State_Multi>();
            State_Move l_Move = l_gameObject.AddComponent<State_Move>();
            #endregion

            #region 設定State數值
            // The lose sound depends on the enemy; an enemy not listed leaves the sound state
            // without SetInitialData.
            switch(ShowEnemyName)
            {
                case State_OpenGameObject.ObjectName.Dragon:
                    l_SE.SetInitialData(State_Sound.eSoundKind.LoseD);
                    break;
                case State_OpenGameObject.ObjectName.ThreeEye:
                    l_SE.SetInitialData(State_Sound.eSoundKind.LoseT);
                    break;
                case State_OpenGameObject.ObjectName.Princess:
                    l_SE.SetInitialData(State_Sound.eSoundKind.LoseP);
                    break;
                case State_OpenGameObject.ObjectName.Spider:
                    l_SE.SetInitialData(State_Sound.eSoundKind.LoseS);
                    break;
            }

            // Unlike the monkey version, the object kind passed here is ShowEnemyName.
            l_Init.SetInitialData(_GetUI(UIObjList.Enemy), m_Enemymodification, ShowEnemyName, 128);

            l_Enable.SetInitialData(m_Enemymodification, true);
            l_Disable.SetInitialData(_GetUI(UIObjList.Enemy), false);

            l_Turn_1.SetInitialData(m_Enemymodification, Rotate_Curve, 3, 0, State_Turn.RotateKind.Forward);
            l_Turn_2.SetInitialData(m_Enemymodification, Lose_Curve, 10, 0, State_Turn.RotateKind.Up);

            l_Scale.SetInitialData(m_Enemymodification, LoseScale_Curve, 0.0f);
            l_Move.SetInitialData(m_Enemymodification, LoseMove_Curve, -182, true);
            l_Multi.AddState(l_Scale);
            l_Multi.AddState(l_Turn_2);
            l_Multi.AddState(l_Move);

            m_SM.AddState(l_SE);
            m_SM.AddState(l_Init);
            m_SM.AddState(l_Enable);
            m_SM.AddState(l_Disable);
            m_SM.AddState(l_Turn_1);
            m_SM.AddState(l_Multi);
            #endregion
        }

        /// <summary>
        /// Immediate, unqueued turn of the enemy, with loop passed to SetLoop. Each call adds a new
        /// State_Turn to this gameObject, and the call does nothing while m_SM is playing.
        /// </summary>
        public void Rotate(bool loop)
        {
            if (m_SM.IsPlay()) return;

            State_Turn l_Turn = gameObject.AddComponent<State_Turn>();

            // The fourth argument is 128 here, while the turns in the Win and Lose sequences pass
            // 0.
            l_Turn.SetInitialData(_GetUI(UIObjList.Enemy), Rotate_Curve, 3, 128, State_Turn.RotateKind.Forward);
            l_Turn.SetLoop(loop);

            m_SM.AddState(l_Turn);
        }

        /// <summary>
        /// Immediate, unqueued scale shake of the enemy on Rock_Curve, skipped while m_SM is
        /// playing.
        /// </summary>
        public void Shock()
        {
            if (m_SM.IsPlay()) return;

            State_Scale l_Scale = gameObject.AddComponent<State_Scale>();

            l_Scale.SetInitialData(_GetUI(UIObjList.Enemy), Rock_Curve, 0.0f);

            m_SM.AddState(l_Scale);
        }

        /// <summary>
        /// Immediate, unqueued move of the enemy by 10 on Shock_Curve, skipped while m_SM is
        /// playing.
        /// </summary>
        public void Rock()
        {
            if (m_SM.IsPlay()) return;

            State_Move l_Move = gameObject.AddComponent<State_Move>();

            l_Move.SetInitialData(_GetUI(UIObjList.Enemy), Shock_Curve, 10, true);

            m_SM.AddState(l_Move);
        }

        /// <summary>
        /// Queues the wind attack.
        /// </summary>
        public void Wind()
        {
            m_PlayScheduleList.Add(ScheduleKind.Wind);
        }

        /// <summary>
        /// Runs the wind init, then opens, scales and fades in the Wind object as one grouped step.
        /// After that the wind moves 400, fades on WindFadeOut_Curve and is disabled.
        /// </summary>
        void Schedule_Wind()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.Wind];

            #region 創建State

            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            State_InititalWind l_Init = l_gameObject.AddComponent<State_InititalWind>();
            State_OpenGameObject l_Open = l_gameObject.AddComponent<State_OpenGameObject>();
            State_Scale l_Scale = l_gameObject.AddComponent<State_Scale>();
            State_Multi l_Multi = l_gameObject.AddComponent<State_Multi>();
            State_FadeIn l_FadeIn_1 = l_gameObject.AddComponent<State_FadeIn>();
            State_Move l_Move = l_gameObject.AddComponent<State_Move>();
            State_FadeIn l_FadeIn_2 = l_gameObject.AddComponent<State_FadeIn>();
            State_Enable l_Enable = l_gameObject.AddComponent<State_Enable>();
            #endregion

            #region 設定State數值

            l_SE.SetInitialData(State_Sound.eSoundKind.Wind);

            l_Open.m_TargetObject = _GetUI(UIObjList.Wind);
            l_Scale.SetInitialData(_GetUI(UIObjList.Wind), WindScale_Curve, 0.0f);
            l_FadeIn_1.SetInitialData(_GetUI(UIObjList.Wind), WindFadeIn_Curve);

            l_Move.SetInitialData(_GetUI(UIObjList.Wind), WindMoveIn_Curve, 400, true);
            l_FadeIn_2.SetInitialData(_GetUI(UIObjList.Wind), WindFadeOut_Curve);
            l_Enable.SetInitialData(_GetUI(UIObjList.Wind), false);

            l_Multi.AddState(l_Open);
            l_Multi.AddState(l_Scale);
            l_Multi.AddState(l_FadeIn_1);

            m_SM.AddState(l_SE);
            m_SM.AddState(l_Init);
            m_SM.AddState(l_Multi);

            m_SM.AddState(l_Move);
            m_SM.AddState(l_FadeIn_2);
            m_SM.AddState(l_Enable);
            #endregion
        }

        /// <summary>
        /// Queues the spider poison attack.
        /// </summary>
        public void SpiderPoison()
        {
            m_PlayScheduleList.Add(ScheduleKind.SpiderPoison);
        }

        /// <summary>
        /// Plays the sound and runs the spider init. The poison then scales, travels on the shared
        /// m_PoisonFightSprite and opens as one grouped step, and the shared m_Growing runs next.
        /// Last, the poison fades while the monkey's colour changes on PoisonChnageColor_Curve.
        /// </summary>
        void Schedule_SpiderPoison()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.SpiderPoison];

            #region 創建State

            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            State_InitialSpider l_Init = l_gameObject.AddComponent<State_InitialSpider>();
            State_OpenGameObject l_Open = l_gameObject.AddComponent<State_OpenGameObject>();
            State_Scale l_Scale = l_gameObject.AddComponent<State_Scale>();
            // l_Move is a State_Multi grouping the scale, the shared poison move and the open
            // step.
            State_Multi l_Move = l_gameObject.AddComponent<State_Multi>();
            State_FadeIn l_FadeIn = l_gameObject.AddComponent<State_FadeIn>();
            State_Multi l_Multi = l_gameObject.AddComponent<State_Multi>();
            State_ChangeColor l_ChangeColor = l_gameObject.AddComponent<State_ChangeColor>();
            #endregion

            #region 設定State數值

            l_SE.SetInitialData(State_Sound.eSoundKind.SpeiderPosison);
            l_Open.m_TargetObject = _GetUI(UIObjList.Poison);

            l_Scale.SetInitialData(_GetUI(UIObjList.Poison), PoisonScale_Curve, 0.0f);
            l_FadeIn.SetInitialData(_GetUI(UIObjList.Poison), PoisonFadeOut_Curve);

            l_ChangeColor.SetInitialData(_GetUI(UIObjList.Monkey), PoisonChnageColor_Curve);

            l_Move.AddState(l_Scale);
            l_Move.AddState(m_PoisonFightSprite);
            l_Move.AddState(l_Open);

            l_Multi.AddState(l_FadeIn);
            l_Multi.AddState(l_ChangeColor);

            m_SM.AddState(l_SE);
            m_SM.AddState(l_Init);
            m_SM.AddState(l_Move);
            m_SM.AddState(m_Growing);
            m_SM.AddState(l_Multi);
            #endregion
        }

        /// <summary>
        /// Queues the staggered stick attack.
        /// </summary>
        public void MonkeyStickMore()
        {
            m_PlayScheduleList.Add(ScheduleKind.StickMore);
        }

        /// <summary>
        /// Stick variant that queues all seven sticks as State_List entries inside one State_Multi,
        /// each starting with a wait of 0.4 * i seconds. For example, stick 1 waits 0 s, stick 4
        /// waits 1.2 s and stick 7 waits 2.4 s. It is public, so a direct call also builds states
        /// without going through the queue.
        /// </summary>
        public void Schedule_MonkeyStickMore()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.Fight];

            #region 創建State

            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            // The shared StickInit instance from setup is queued, not a new component.
            State_StickInit l_Init = m_State_StickInitScript;
            State_Multi l_Multi = l_gameObject.AddComponent<State_Multi>();
            #endregion

            #region 設定State數值

            l_SE.SetInitialData(State_Sound.eSoundKind.Stick);
            m_SM.AddState(l_SE);
            m_SM.AddState(l_Init);
            for (int i = 0; i < 7; ++i)
            {
                State_List l_List = l_gameObject.AddComponent<State_List>();

                State_WaitTime l_Wait = l_gameObject.AddComponent<State_WaitTime>();
                l_Wait.m_SetTime = 0.4f * i;

                State_OpenGameObject l_Open = l_gameObject.AddComponent<State_OpenGameObject>();

                State_StickRotate l_Runk = l_gameObject.AddComponent<State_StickRotate>();

                State_Enable l_Enable = l_gameObject.AddComponent<State_Enable>();

                State_Scale l_Scale = l_gameObject.AddComponent<State_Scale>();

                State_FadeIn l_FadeIn = l_gameObject.AddComponent<State_FadeIn>();

                #region 

                // Sticks are found by child name Stick1 to Stick7 under StickPanel, and each needs
                // an Effect child.
                GameObject l_enemy = FightResourceManager.Instance.FindChild(_GetUI(UIObjList.StickPanel), "Stick" + (i + 1).ToString());

                // Sets the panel's z rotation to -120 at build time, on every pass, before any
                // queued state runs.
                _GetUI(UIObjList.StickPanel).transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -120));
                GameObject l_effect = FightResourceManager.Instance.FindChild(l_enemy, "Effect");

                l_Open.m_TargetObject = l_enemy;
                l_Runk.SetInitialData(_GetUI(UIObjList.StickPanel), StickRotate_Curve);

                l_Enable.SetInitialData(l_effect, true);
                l_Scale.SetInitialData(_GetUI(UIObjList.Enemy), Rock_Curve, 0.0f);
                l_FadeIn.SetInitialData(l_enemy, StickFadeOut_Curve);

                // Each stick's list runs wait, open, panel rotation, effect on, enemy shake and
                // stick fade.
                l_List.AddState(l_Wait);
                l_List.AddState(l_Open);
                l_List.AddState(l_Runk);
                l_List.AddState(l_Enable);
                l_List.AddState(l_Scale);
                l_List.AddState(l_FadeIn);

                l_Multi.AddState(l_List);
                #endregion
            }


            m_SM.AddState(l_Multi);
            #endregion
            // StickPanel is activated at build time, not as a queued step.
            _GetUI(UIObjList.StickPanel).SetActive(true);
        }

        /// <summary>
        /// Queues the sequential stick attack under ScheduleKind.Fight.
        /// </summary>
        public void MonkeyStick()
        {
            m_PlayScheduleList.Add(ScheduleKind.Fight);
        }

        /// <summary>
        /// Sequential stick variant. For each of the seven sticks it queues open, panel rotation
        /// and effect on. It then queues the enemy shake and effect fade as one grouped step,
        /// followed by the stick's own fade, so a stick only starts after the previous one's steps
        /// are queued.
        /// </summary>
        void Schedule_MonkeyStick()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.Fight];

            #region 創建State

            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            State_StickInit l_Init = m_State_StickInitScript;

            #endregion

            #region 設定State數值

            l_SE.SetInitialData(State_Sound.eSoundKind.Stick);
            m_SM.AddState(l_SE);
            m_SM.AddState(l_Init);

            for (int i = 0; i < 7; ++i)
            {
                GameObject l_enemy = FightResourceManager.Instance.FindChild(_GetUI(UIObjList.StickPanel), "Stick" + (i + 1).ToString());

                // As in the staggered variant, the panel rotation is set to z -120 immediately, on
                // each pass.
                _GetUI(UIObjList.StickPanel).transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -120));
                GameObject l_effect = FightResourceManager.Instance.FindChild(l_enemy, "Effect");

                State_OpenGameObject l_Open = l_gameObject.AddComponent<State_OpenGameObject>();
                l_Open.m_TargetObject = l_enemy;
                m_SM.AddState(l_Open);

                State_StickRotate l_Runk = l_gameObject.AddComponent<State_StickRotate>();
                l_Runk.SetInitialData(_GetUI(UIObjList.StickPanel), StickRotate_Curve);
                m_SM.AddState(l_Runk);

                State_Enable l_Enable = l_gameObject.AddComponent<State_Enable>();
                l_Enable.SetInitialData(l_effect, true);
                m_SM.AddState(l_Enable);

                State_FadeIn l_FadeIn_2 = l_gameObject.AddComponent<State_FadeIn>();
                l_FadeIn_2.SetInitialData(l_effect, StickEffectFadeOut_Curve);
                
                State_Scale l_Scale = l_gameObject.AddComponent<State_Scale>();
                l_Scale.SetInitialData(_GetUI(UIObjList.Enemy), Rock_Curve, 0.0f);

                State_Multi l_Sbake_Multi = l_gameObject.AddComponent<State_Multi>();
                l_Sbake_Multi.AddState(l_Scale);
                l_Sbake_Multi.AddState(l_FadeIn_2);
                m_SM.AddState(l_Sbake_Multi);

                State_FadeIn l_FadeIn_1 = l_gameObject.AddComponent<State_FadeIn>();
                l_FadeIn_1.SetInitialData(l_enemy, StickFadeOut_Curve);
                m_SM.AddState(l_FadeIn_1);
            }
            #endregion

            _GetUI(UIObjList.StickPanel).SetActive(true);
        }

        /// <summary>
        /// Opening sequence: hides the WinPanel, plays the fight-in sound, resets both shaders to
        /// Normal and shows Base. It then runs State_Initial, opens the enemy and monkey, and moves
        /// both in together. Next VS fades, scales and opens, and finally both move to standby
        /// while VS fades out.
        /// </summary>
        void Schedule_FightIn()
        {
            if (m_SM.IsPlay()) return;

            GameObject l_gameObject = m_ScriptBase[(int)ScheduleKind.FightIn];

            #region 創建State

            State_Shader l_Shader_Eney = l_gameObject.AddComponent<State_Shader>();
            State_Shader l_Shader_Monkey = l_gameObject.AddComponent<State_Shader>();
            State_Enable l_VS_Disable = l_gameObject.AddComponent<State_Enable>();
            State_Sound l_SE = l_gameObject.AddComponent<State_Sound>();
            State_Enable l_Enable = l_gameObject.AddComponent<State_Enable>();
            State_Initial l_Init = l_gameObject.AddComponent<State_Initial>();
            State_OpenGameObject l_Open_Enemy = l_gameObject.AddComponent<State_OpenGameObject>();
            State_OpenGameObject l_Open_Monkey = l_gameObject.AddComponent<State_OpenGameObject>();
            State_OpenGameObject l_Open_VS = l_gameObject.AddComponent<State_OpenGameObject>();
            
            State_Multi l_Move = l_gameObject.AddComponent<State_Multi>();
            State_Scale l_Scale = l_gameObject.AddComponent<State_Scale>();
            State_Multi l_VSIn = l_gameObject.AddComponent<State_Multi>();
            State_FadeIn l_VS_FadeIn = l_gameObject.AddComponent<State_FadeIn>();

            State_Multi l_VSOutMulti = l_gameObject.AddComponent<State_Multi>();
            State_FadeIn l_VSFadeOut = l_gameObject.AddComponent<State_FadeIn>();
            #endregion


            #region 設定State數值

            // Queued before the sound, so a WinPanel left shown by an earlier Win sequence is
            // hidden first.
            l_VS_Disable.SetInitialData(_GetUI(UIObjList.WinPanel), false);
            m_SM.AddState(l_VS_Disable);

            l_SE.SetInitialData(State_Sound.eSoundKind.FightIn);

            l_Enable.SetInitialData(_GetUI(UIObjList.Base), true);

            // The enemy opened is the one set in ShowEnemyName; the monkey and VS use fixed names.
            l_Open_Enemy.m_ObjectName = ShowEnemyName;
            l_Open_Monkey.m_ObjectName = State_OpenGameObject.ObjectName.Monkey;
            l_Open_VS.m_ObjectName = State_OpenGameObject.ObjectName.VS;
            
            // These are the shared move-in states from setup, so every FightIn reuses the same two
            // components, and likewise the two standby states below.
            l_Move.AddState(m_EnemyMoveSprite);
            l_Move.AddState(m_MonkeyMoveSprite);

            l_VS_FadeIn.SetInitialData(_GetUI(UIObjList.VS), VS_FadeInAlpha_Curve);
            l_Scale.SetInitialData(_GetUI(UIObjList.VS), VS_Scale_Curve, 0.0f);

            l_VSIn.AddState(l_VS_FadeIn);
            l_VSIn.AddState(l_Scale);
            l_VSIn.AddState(l_Open_VS);

            l_VSOutMulti.AddState(m_EnemyStandbySprite);
            l_VSOutMulti.AddState(m_MonkeyStandbySprite);

            l_VSFadeOut.SetInitialData(_GetUI(UIObjList.VS), VS_FadeOutAlpha_Curve);

            l_VSOutMulti.AddState(l_VSFadeOut);

            m_SM.AddState(l_SE);
            
            // Both shaders go back to Normal, which undoes a gray effect left from an earlier
            // sequence.
            l_Shader_Eney.SetInitialData(_GetUI(UIObjList.Enemy),State_Shader.ShowKind.Normal);
            l_Shader_Monkey.SetInitialData(_GetUI(UIObjList.Monkey), State_Shader.ShowKind.Normal);

            m_SM.AddState(l_Shader_Eney);
            m_SM.AddState(l_Shader_Monkey);

            m_SM.AddState(l_Enable);

            m_SM.AddState(l_Init);
            m_SM.AddState(l_Open_Enemy);
            m_SM.AddState(l_Open_Monkey);

            m_SM.AddState(l_Move);

            m_SM.AddState(l_VSIn);
            m_SM.AddState(l_VSOutMulti);

            #endregion
        }

        /// <summary>
        /// Queues the opening sequence.
        /// </summary>
        public void FightIn()
        {
            m_PlayScheduleList.Add(ScheduleKind.FightIn);
        }

        /// <summary>
        /// Negative or out-of-range indices are ignored; for example, a kind whose integer value
        /// equals AudioMusic.Length plays nothing.
        /// </summary>
        public void PlaySound(State_Sound.eSoundKind kind)
        {
            int l_index = (int)kind;

            if (l_index < AudioMusic.Length && l_index >= 0)
                BRILALIN_GlobalResource.Instance.SndMgr.Play(AudioMusic[l_index]);
        }

        /// <summary>
        /// Every UI lookup goes through FightResourceManager.Instance; setup waits for that
        /// manager's IsFinish before its first lookup.
        /// </summary>
        GameObject _GetUI(UIObjList UIObject)
        {
            return FightResourceManager.Instance.GetUIGameObject(UIObject);
        }

        /// <summary>
        /// Advances setup by at most one phase per frame, then in Finish builds at most one queued
        /// sequence per frame.
        /// </summary>
        void Update()
        {
            switch (m_WorkStatus)
            {
                case WorkStatus.Initial:
                    DebugConsole.Log("Initial");
                    m_WorkStatus = WorkStatus.AddScript;
                    break;

                // The resource manager, State_Manager and RiftControl are all added in this one
                // frame; polling starts next frame.
                case WorkStatus.AddScript:
                    DebugConsole.Log("AddScript");
                    rc = gameObject.AddComponent<FightResourceManager>();
                    m_SM = gameObject.AddComponent<State_Manager>();
                    gameObject.AddComponent<RiftControl>();
                    m_WorkStatus = WorkStatus.WaitScript;
                    break;

                // Repeats every frame until the resource manager reports finished. The block below
                // then builds the shared states and objects that the Schedule_ methods use
                // directly.
                case WorkStatus.WaitScript:
                    m_ScriptWorkTimeCount += Time.deltaTime;

                    if (rc.IsFinish())
                    {
                        DebugConsole.Log("Finish:" + m_ScriptWorkTimeCount);

                        m_EnemyMoveSprite = gameObject.AddComponent<State_Move>();
                        m_EnemyMoveSprite.SetInitialData(_GetUI(UIObjList.Enemy), MoveIn_Curve, 182, false);

                        m_MonkeyMoveSprite = gameObject.AddComponent<State_Move>();
                        m_MonkeyMoveSprite.SetInitialData(_GetUI(UIObjList.Monkey), MoveIn_Curve, 182, false);
                        // Only the monkey's move-in kind is set to Left; the enemy's is not set.
                        m_MonkeyMoveSprite.m_MoveKind = State_Move.MoveKind.Left;

                        // Start x positions for both fighters come from FightGameDefine.
                        m_EnemyMoveSprite.SetPosX(FightGameDefine.EnemyFightInPos);
                        m_MonkeyMoveSprite.SetPosX(FightGameDefine.MonkeyFightInPos);

                        m_EnemyStandbySprite = gameObject.AddComponent<State_Move>();
                        m_EnemyStandbySprite.SetInitialData(_GetUI(UIObjList.Enemy), MoveStandby_Curve, 100, false);

                        m_MonkeyStandbySprite = gameObject.AddComponent<State_Move>();
                        m_MonkeyStandbySprite.SetInitialData(_GetUI(UIObjList.Monkey), MoveStandby_Curve, 100, false);
                        m_EnemyStandbySprite.m_MoveKind = State_Move.MoveKind.Left;
                        // The standby moves go in opposite directions: the enemy moves Left and
                        // the monkey Right.
                        m_MonkeyStandbySprite.m_MoveKind = State_Move.MoveKind.Right;

                        m_PoisonFightSprite = gameObject.AddComponent<State_Move>();
                        m_PoisonFightSprite.SetInitialData(_GetUI(UIObjList.Poison), PoisonMove_Curve, 182, false);

                        // Built once and shared by Growing and Schedule_SpiderPoison.
                        m_Growing = gameObject.AddComponent<State_Growing>();
                        m_Growing.SetInitialData(_GetUI(UIObjList.Poison), PoisonEffectMove_Curve, PoisonEffectScale_Curve, PoisonEffectFade_Curve);

                        GameObject l_WindPanel = _GetUI(UIObjList.ThreeWindPanel);
                        Transform l_WindPanelTransform = l_WindPanel.GetComponent<Transform>();
                        // Iterating a Transform visits its direct children; each child of
                        // ThreeWindPanel gets a TurnTool with Speed 5.
                        foreach (Transform l_wind in l_WindPanelTransform)
                        {
                            TurnTool l_Turn = ((GameObject)l_wind.gameObject).AddComponent<TurnTool>();
                            l_Turn.Speed = 5.0f;
                        }

                        // The flash tools are added to the UI objects themselves, and both use
                        // Flash_Curve.
                        m_EnemyFlashScript = _GetUI(UIObjList.EnemyFlash).AddComponent<FlashTool>();
                        m_MonkeyFlashScript = _GetUI(UIObjList.MonkeyFlash).AddComponent<FlashTool>();

                        m_EnemyFlashScript.m_Curve = Flash_Curve;
                        m_MonkeyFlashScript.m_Curve = Flash_Curve;

                        GameObject l_Enemy = _GetUI(UIObjList.Enemy);
                        // Copies used only by the Lose sequences; the LoseInit states there pass
                        // the same 128.
                        m_Enemymodification = FightResourceManager.Instance.CreateZeroObject(l_Enemy, 128);
                        GameObject l_Monkey = _GetUI(UIObjList.Monkey);
                        m_Monkeymodification = FightResourceManager.Instance.CreateZeroObject(l_Monkey, 128);

                        m_State_StickInitScript = gameObject.AddComponent<State_StickInit>();
                        m_State_StickInitScript.SetInitialData(_GetUI(UIObjList.StickPanel));

                        // Holders are parented under this gameObject. i runs from 0 to Total - 1
                        // and FightIn is 0, so each name is the matching member; for example index
                        // 8 is named Fight.
                        m_ScriptBase = new GameObject[(int)ScheduleKind.Total];
                        for (int i = 0; i < (int)ScheduleKind.Total; ++i)
                        {
                            m_ScriptBase[i] = new GameObject();
                            m_ScriptBase[i].name = ((ScheduleKind)((int)ScheduleKind.FightIn + i)).ToString();
                            m_ScriptBase[i].transform.parent = gameObject.transform;
                        }

                        GameObject l_base = _GetUI(UIObjList.Base);
                        // Setup needs an IcePanel child under Base, since GetComponent is called
                        // on the result at once.
                        m_IcePanel = FightResourceManager.Instance.FindChild(l_base, "IcePanel");
                        m_IceScript = m_IcePanel.GetComponent<IceScript>();

                        // Set only in the frame in which IsFinish returns true; until then this
                        // case repeats.
                        m_WorkStatus = WorkStatus.Finish;
                    }
                    
                    // After 10 seconds this logs an error on every further frame while it keeps
                    // waiting; setup is never abandoned.
                    if (m_ScriptWorkTimeCount >= 10)
                    {
                        DebugConsole.Log("FightResourceManager Error");
                    }
                    break;

                case WorkStatus.Finish:
                    // Only one sequence is built per idle frame; the next entry waits until m_SM
                    // has finished playing the current one.
                    if (bPlayActive && !m_SM.IsPlay())
                    {
                        if (m_PlayScheduleList.Count > 0)
                        {
                            // Every kind except Total has a case; a Total entry would build
                            // nothing but would still be removed below.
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
                                case ScheduleKind.MonkeyMad:
                                    Schedule_MonkeyMad();
                                    break;
                                case ScheduleKind.MonkeyMadRewind:
                                    Schedule_MonkeyMadRewind();
                                    break;
                                case ScheduleKind.MonkeyScratchR:
                                    Schedule_MonkeyScratchR();
                                    break;
                                case ScheduleKind.MonkeyScratchL:
                                    Schedule_MonkeyScratchL();
                                    break;
                            }

                            // Called after the chosen method has queued its states and before the
                            // entry is removed.
                            m_SM.NewGame();

                            // The entry stays at index 0 until its sequence has been built, and is
                            // removed right after.
                            m_PlayScheduleList.RemoveAt(0);
                        }
                        else
                        {
                            // An empty list ends playback; kinds appended later need another Play
                            // call before they run.
                            bPlayActive = false;
                        }

                    }
                break;
            }
        }
    }
}
