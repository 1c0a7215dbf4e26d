/*
 * Drives a Unity bonus "luck wheel" sequence. RunBonusGame loads the prize list from
 * AnimalBand3D_GameData into BonusGameInstance, spawns a particle effect and, 0.6 s later, moves
 * the state machine to SetBaseStageIn. FixedUpdate then advances three things: the scrolling bonus
 * number, NewLuckWheelWork (throttled to about every 20.5 ms), and the win-effect blinker. The
 * state machine plays the stage-in animations and spins the wheel so it stops on a slot matching
 * the current prize. ShowLuckWheelWinEffect flips the state to CheckNext, which repeats one spin
 * per prize plus a final spin onto an Exit slot, then plays the exit animations and calls
 * dgRunBonusGameComplete. ClearResource aborts the sequence and puts the stage back.
 */
#region Using Directives

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#endregion

public class AnimalBand3D_BonusGame : MonoBehaviour
{
        public Camera MainCamera;

        public UILabel BonusNumber;
        public UISprite BonusNumberBG;
        /// <summary>
        /// While true, UpDateBonusNumber replaces the label with random numbers every 0.2 s.
        /// SetBetting turns it on; SetBaseStageIn and Start turn it off.
        /// </summary>
        private bool m_bShowBonusRunNumberChange = false;
        private float m_fBonusShowCountTime = 0.0f;
        /// <summary>
        /// Cycles through 0..BonusNum-1. The value plus one is the digit count of the next random
        /// number.
        /// </summary>
        private int m_BonusNumberLoopCount = 0;
        private GameObject mJPWheelParticle;
        AB3D_GlobalResource GlobalResource;

        //Callback Response
        public delegate void dgCallback();
        /// <summary>
        /// Called once from WaitStageOut when the exit animation finishes. ClearResource sets it to
        /// null, so an aborted game never calls it.
        /// </summary>
        public dgCallback dgRunBonusGameComplete;




        #region ---  LuckWhell ---




        //逾時保護
        float _fixedUpdateCounter = 0.0f;

        /// <summary>
        /// False only from RunBonusGame until the stage-out animation ends or ClearResource runs.
        /// BonusGameFinish reports it.
        /// </summary>
        private bool m_bonusGameFinish = true;

        //狀態
        enum eLuckWheelStatus { None = 0, Initial = 1, SetBaseStageIn, WaitBaseStageIn, SetAnimalIn, Wait, WaitAnimalPlayGo, WaitAnimalEvent, WaitWheelStop, WaitWinEffect, CheckNext, SetExit, WaitExit, WaitStageOut, SetStartTurnWheel, WaitTurnStop, WaitYouPanelIn };


        /// <summary>
        /// Initial is handled once, after m_BaseStage is available, and then parks the machine in
        /// None until RunBonusGame's coroutine sets SetBaseStageIn.
        /// </summary>
        private eLuckWheelStatus LuckWheelStatus = eLuckWheelStatus.Initial;

        //設定出現時間
        public float fLuckWheelShowTime = 12.0f;

        //目前舞台等級
        private int m_NowStageLevel = 1;

        //預設轉動速度
        private float fLuckMoveSpeed = 9f;
        private float m_fLuckWheelPointerShake = 10f;

        //獎項結構
        public struct BonusGameStruct
        {
            //列表
            public List<int> listBonus;

            //加總
            public int TotalBonus;




            //權重
            public int Level;

            //動物
            public eWheelAni Ani;

            //現在獎項
            public int uShowCount;

            public int StageLevel;


            //加獎項
            public void ADD(int Odd)
            {
                // Appends a prize and keeps TotalBonus equal to the sum of the raw list values, so
                // a level-up counts as 50 here. If Initial was never called, the prize is dropped
                // with only a log.
                if (listBonus != null)
                {
                    listBonus.Add(Odd);
                    TotalBonus += Odd;
                }
                else
                    Debug.Log("listBonus Initial Error");
            }

            //初始
            public void Initial()
            {
                // Must run before ADD or Clear, because Clear calls listBonus.Clear() without a
                // null check. Awake calls it once.
                listBonus = new List<int>();
                TotalBonus = 0;
                StageLevel = 1;
            }


            //清除
            public void Clear()
            {
                Level = 0;
                TotalBonus = 0;
                uShowCount = 0;
                StageLevel = 1;
                // Ani is not reset here, so it keeps its value until SetNetData overwrites it.
                listBonus.Clear();
            }
            public bool HaveGame()
            { return TotalBonus > 0; }

            public bool IsOver()
            {
                // uShowCount ranges from 0 to listBonus.Count. Equality means every prize has been
                // shown and the current spin is the exit spin.
                return uShowCount == listBonus.Count;
            }
            public int GetShowBonus()
            {
                // Past the end it returns -1, which equals WheelBonusKind.Exit. The spin after the
                // last prize therefore lands on an Exit slot, and an empty list makes the very
                // first spin an exit.
                if (uShowCount < listBonus.Count)
                    return listBonus[uShowCount];
                else return -1;
            }

            public int GetTotalWinBonus()
            {
                int WinTotalMulti = 0;
                // Each 50 (level-up) entry is paid as the next value of this table in order.
                // Example: [2, 50, 10, 50] gives 2 + 50 + 10 + 100 = 162.
                var LuckWheelLevlMulti = new int[] { 50, 100, 150, 200, 300 };
                int idx = 0;

                for (int i = 0; i < listBonus.Count; i++)
                {
                    if (listBonus[i] == 50)
                    {
                        WinTotalMulti += LuckWheelLevlMulti[idx];
                        idx++;
                    }
                    else
                    {
                        WinTotalMulti += listBonus[i];
                    }
                }
                return WinTotalMulti;
            }

            public int GetShowTotalWinBonus()
            {
                int WinTotalMulti = 0;
                var LuckWheelLevlMulti = new int[] { 50, 100, 150, 200, 300 };
                int idx = 0;
                for (int i = 0; i < listBonus.Count; i++)
                {
                    // Uses the same table but sums only entries up to and including uShowCount, so
                    // the prize that just landed is counted. With [2, 50, 10] and uShowCount 1 the
                    // result is 52. On the exit spin uShowCount equals Count, so the whole list is
                    // counted.
                    if (i <= uShowCount)
                    {
                        if (listBonus[i] == 50)
                        {
                            WinTotalMulti += LuckWheelLevlMulti[idx];
                            idx++;
                        }
                        else
                        {
                            WinTotalMulti += listBonus[i];
                        }
                    }
                }
                return WinTotalMulti;
            }

            public bool Next()
            {
                // Moves to the next prize and reports whether the list is now exhausted. CheckNext
                // ignores the return value and tests IsOver on its next visit.
                uShowCount++;
                return IsOver();
            }
            //增加舞台
            public bool AddStageLevel()
            {
                // The stage can rise at most once per 50 entry in the list, so the cap is 1 plus
                // that count. Example: [50, 5, 50] allows StageLevel 1 → 2 → 3, and a further call
                // returns false without changing it.
                int MaxStageLevl = 1;
                for (int i = 0; i < listBonus.Count; i++)
                {
                    if (listBonus[i] == 50)
                        MaxStageLevl++;
                }
                if (StageLevel < MaxStageLevl)
                {
                    StageLevel++;
                    return true;
                }
                else
                    return false;
            }
            //是否能再升舞台
            public bool FullStage()
            {
                // True only at exactly level 5.
                if (StageLevel == 5)
                    return true;
                else
                    return false;

            }
        }

        //獎項列表
        private eWheelAni[] LuckWheelLevelAnimal = new eWheelAni[] { eWheelAni.Raccoon, eWheelAni.Penguin, eWheelAni.Zebra, eWheelAni.Lion, eWheelAni.Lion };
        /// <summary>
        /// Number of distinct digit counts (1 to 4) that the scrolling bonus number cycles through.
        /// </summary>
        static int BonusNum = 4;
        /// <summary>
        /// There are 24 slots, each covering 15° of the runner. A slot's index times 15 is the
        /// angle WaitAnimalEvent aims for. LevelUp appears only at index 11 (165°), and Exit
        /// appears at indexes 7, 14 and 22.
        /// </summary>
        public static WheelBonusKind[] RightWheelBonusList = new WheelBonusKind[] { WheelBonusKind.Two, WheelBonusKind.Five, WheelBonusKind.Ten, WheelBonusKind.Twenty, WheelBonusKind.Two, WheelBonusKind.Five, WheelBonusKind.One, WheelBonusKind.Exit, WheelBonusKind.Two, WheelBonusKind.Ten, WheelBonusKind.One, WheelBonusKind.LevelUp, WheelBonusKind.Two, WheelBonusKind.One, WheelBonusKind.Exit, WheelBonusKind.One, WheelBonusKind.Two, WheelBonusKind.Five, WheelBonusKind.Ten, WheelBonusKind.Twenty, WheelBonusKind.Two, WheelBonusKind.Five, WheelBonusKind.Exit, WheelBonusKind.One };

        //現在獎項
        public BonusGameStruct BonusGameInstance = new BonusGameStruct();

        /// <summary>
        /// The values equal the prize values produced by SetNetData (and -1 from GetShowBonus).
        /// This is what lets WaitAnimalEvent match a prize against RightWheelBonusList by casting
        /// to int.
        /// </summary>
        public enum WheelBonusKind
        {
            One = 1,
            Two = 2,
            Five = 5,
            Ten = 10,
            Twenty = 20,
            LevelUp = 50,
            Exit = -1,
        }


        public float m_ShowLWWTime = 2.0f;

        //動物動作列表
        public enum eNetAni { None = 0, Lion, Zebra, Penguin, Raccoon }

        //動物動作列表
        public enum eWheelAni { None = -1, Lion, Zebra, Penguin, Raccoon, AnimalTotal }

        //BaseStage
        public GameObject m_BaseStage;

        //轉輪
        public GameObject LuckWheel;
        //提示燈
        public GameObject Lion;
        public GameObject Horse;
        public GameObject Penguin;
        public GameObject Squirrel;

        //轉輪速度曲線
        public AnimationCurve pointCurve;

        //舞台
        public GameObject StageBaseImage;
        //遮蓋
        public GameObject ShadowPlan;
        //轉輪底
        public GameObject SmalStageRGY_gold;
        //公園地板
        public GameObject SPLinght;
        public GameObject Light_Line;
        public GameObject _2DRunLight;

        public GameObject Event06_Gear;
        public GameObject HaloLight;
        public GameObject anRoot;

        //舞台基底位置
        public GameObject StageRoot;
        //喇叭
        GameObject m_Shine;
        //轉輪箭頭
        GameObject m_LuckWheelPointer;
        /// <summary>
        /// Captured in NewLuckWheelResetObjectTool and restored before each spin, so pointer
        /// deflection never accumulates across spins.
        /// </summary>
        Quaternion LastLuckWheelPointerQuaternion;
        //轉輪加級證
        GameObject m_LuckWheel_ShowStageNum;
        //轉輪主體
        GameObject m_Runner;
        //跑燈
        GameObject m_RunLlight;
        //轉輪倍率動畫
        GameObject m_LuckWheel_Multiple;
        /// <summary>
        /// The rest rotation of anRoot. StageImmediatelyGoBack snaps back to it when an animation
        /// is cut short.
        /// </summary>
        Quaternion m_anRootRotation = new Quaternion();

        //一個Unity FixedUpdate的單位時間
        float fFixedDeltaTime;

        /// <summary>
        /// The total angle the runner turns during one decelerating spin: 9 + 8.9 + … + 0.1 ≈
        /// 409.5°. WaitAnimalEvent pre-rotates by this minus the target angle so the spin ends
        /// exactly on the chosen slot.
        /// </summary>
        float m_StopNeedRotateAngle = 0.0f;

        //顯示中獎
        GameObject gShowWinObjectLarge;
        GameObject gShowWinObjectSmall;

        //是否進入Bouns
        bool m_bStageIn = false;

        //轉輪總共轉了幾度
        float m_fLickWheelRotateAngle = 0.0f;

        //轉輪箭頭轉動角度
        float m_fLuckWheelPointerAngle = 0.0f;

        //玩家
        GameObject m_LuckWheelPlayAnimal;

        float m_fAnimalPlayLuckWheelCount = 0.0f;

        //轉輪的上下指標
        bool m_bPointerInUpKind = true;

        float fWinEffectCountingTime = 0.0f;

        bool m_bLuckWheelPointerKind = false;

        //是否隨著轉盤一起移動
        bool m_ShowLuckWheelWinEffect = false;

        GameObject m_Exposing;

        GameObject m_HelixBase;

        bool m_bWinEffectShowKind = false;

        float m_ShowLuckWheelWinEffectCountTime = 0.0f;

        void Awake()
        {
            // Stored before any animation plays, so it is the stage's rest rotation.
            m_anRootRotation = anRoot.transform.rotation;
            fFixedDeltaTime = Time.fixedDeltaTime;
            //Bonus初始設定
            BonusGameInstance.Initial();

            BonusNumberBG.spriteName = "bonus_frame";
        }

        // Use this for initialization
        void Start()
        {
            // The sound manager is fetched here rather than in Awake, so its singleton has had its
            // own Awake. The state is forced back to Initial.
            GlobalResource = AB3D_GlobalResource.Instance;
            m_bShowBonusRunNumberChange = false;
            m_bonusGameFinish = true;
            SetBonusNumber(0);
            LuckWheelStatus = eLuckWheelStatus.Initial;
        }

        // Update is called once per frame
        void Update()
        {

        }

        void FixedUpdate()
        {
            UpDateBonusNumber();

            _fixedUpdateCounter += Time.fixedDeltaTime;
            // Accumulates fixed time and steps the state machine roughly every 20.5 ms. With a
            // 0.02 s fixed step the counter reaches 0.04 on the second step, so NewLuckWheelWork
            // runs on every other FixedUpdate.
            if (_fixedUpdateCounter >= 0.0205f) //20.5 ms
            {
                NewLuckWheelWork();
                _fixedUpdateCounter = 0.0f;
            }

            // Runs on every fixed step, unthrottled. It is the only place that moves the state
            // from WaitWinEffect to CheckNext.
            ShowLuckWheelWinEffect();
        }

        #region Public Functions

        //取得資料
        public void SetNetData()
        {
            //資料

            BonusGameInstance.Clear();


            // Rebuilds the prize list from the server result. Each m_bonusPrizeType is an index
            // into the value table, and types of 6 or more are skipped.
            for (int i = 0; i < AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_bonusPrizeItem.Count; i++)
            {
                int iPrizeKind = AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_bonusPrizeItem[i].m_bonusPrizeType;
                // Index-to-value table: type 0 → 1, type 3 → 10, type 5 → 50 (a level-up).
                int[] LuckWheelLevel = new int[6] { 1, 2, 5, 10, 20, 50 };
                if (iPrizeKind < LuckWheelLevel.Length)
                    BonusGameInstance.ADD(LuckWheelLevel[iPrizeKind]);
            }

            // The server's animal numbering starts at Lion = 1, while eWheelAni starts at Lion =
            // 0, so the value is converted by name.
            BonusGameInstance.Ani = ChangeNetAnimal((eNetAni)AnimalBand3D_GameData.m_prizeInfo.m_resultAnimal);
        }

        public void SetBetting()
        {
            // Starts the random scrolling on the bonus label and restores the normal frame after
            // SetBaseStageIn switched it to red.
            m_bShowBonusRunNumberChange = true;
            BonusNumberBG.spriteName = "bonus_frame";
        }

        private void UpDateBonusNumber()
        {
            if (!m_bShowBonusRunNumberChange)
                return;

            // Called from FixedUpdate, where Time.deltaTime is the fixed step, so this counts
            // fixed-step time.
            m_fBonusShowCountTime += Time.deltaTime;
            if (m_fBonusShowCountTime > 0.2f)
            {
                m_fBonusShowCountTime = 0.0f;
                m_BonusNumberLoopCount++;
                // The counter advances before use, so from 0 the digit counts go 2, 3, 4, 1, 2, ….
                m_BonusNumberLoopCount = m_BonusNumberLoopCount % BonusNum;
                string strBuildBonus = string.Empty;
                for (int i = 0; i < m_BonusNumberLoopCount + 1; i++)
                {
                    // The integer form of Random.Range excludes its upper bound, so each digit is
                    // 0–8.
                    int iRnadNum = Random.Range(0, 9);
                    strBuildBonus += iRnadNum.ToString();

                }
                int iShwoBonus = int.Parse(strBuildBonus);
                // Leading zeros vanish on parsing ("0734" → 734). Results above 1500 are redrawn
                // in 1000–1499, and results below 6 in 6–8, so the label never shows 0–5.
                if (iShwoBonus > 1500)
                    iShwoBonus = Random.Range(1000, 1500);
                if (iShwoBonus < 6)
                    iShwoBonus = Random.Range(6, 9);
                SetBonusNumber(iShwoBonus);
            }

        }


        public void ClearResource()
        {
            // Aborts a running bonus game. The callback is dropped, the win blink and particle are
            // stopped, and the state goes to None, which NewLuckWheelWork ignores.
            m_bonusGameFinish = true;

            dgRunBonusGameComplete = null;
            m_ShowLuckWheelWinEffect = false;
            m_ShowLuckWheelWinEffectCountTime = 0.0f;
            if (mJPWheelParticle != null)
                Destroy(mJPWheelParticle);
            mJPWheelParticle = null;
            LuckWheelStatus = eLuckWheelStatus.None;
            StageImmediatelyGoBack();
            BonusGameInstance.Clear();
            // Cancels a pending ChangeBonusGameScene, which would otherwise restart the state
            // machine 0.6 s after RunBonusGame.
            StopAllCoroutines();
        }

        void StageImmediatelyGoBack()
        {
            anRoot.animation.Stop();
            // Stopping the animation leaves anRoot wherever it was, so the saved rest rotation is
            // reapplied.
            anRoot.transform.rotation = m_anRootRotation;
        }

        public void SetBonusNumber(int nBonus)
        {
            // Shown with a leading asterisk, e.g. 162 → "*162".
            BonusNumber.text = "*" + nBonus.ToString();
        }

        public void RunBonusGame()
        {
            // The prize list is filled synchronously. The state machine only starts once
            // ChangeBonusGameScene fires 0.6 s later, 0.1 s after the particle appears at 0.5 s.
            m_bonusGameFinish = false;
            SetNetData();

            StartCoroutine(PlayChangeStageEffect());
            StartCoroutine(ChangeBonusGameScene());
        }

        #region Change Scene
        IEnumerator PlayChangeStageEffect()
        {
            yield return new WaitForSeconds(0.5f);
            GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._luckyWheelShow, false);
			// Parented under StageRoot so the local position is relative to the stage.
			mJPWheelParticle = Instantiate(Resources.Load("JPWheelParticle")) as GameObject;
            mJPWheelParticle.transform.parent = StageRoot.transform;
            mJPWheelParticle.transform.localPosition = new Vector3(0.0f, 0.6819789f, 0.9415941f);
            
            if (mJPWheelParticle != null)
            {
                mJPWheelParticle.SetActive(true);
                StartCoroutine(DestroyChangeStageEffect());
            }
        }
        IEnumerator DestroyChangeStageEffect()
        {
            yield return new WaitForSeconds(6f);
            if (mJPWheelParticle != null)
                Destroy(mJPWheelParticle); mJPWheelParticle = null;
        }

        IEnumerator ChangeBonusGameScene()
        {
            yield return new WaitForSeconds(0.6f);
            // Hands control to NewLuckWheelWork, which plays the stage-in animations.
            LuckWheelStatus = eLuckWheelStatus.SetBaseStageIn;
        }

        void DestoryExposingEffect()
        {
            // Scheduled by CheckNext with a 3 s delay after a level-up. It removes both the flash
            // effect and the helix base.
            if (m_Exposing != null)
            {
                Destroy(m_Exposing);
                m_Exposing = null;
            }
            if (m_HelixBase != null)
            {
                Destroy(m_HelixBase);
                m_HelixBase = null;
            }
        }

        #endregion

        //轉換動畫表示

        private eWheelAni ChangeNetAnimal(eNetAni ani)
        {
            // eNetAni.None and any unlisted value map to eWheelAni.None.
            switch (ani)
            {
                case eNetAni.Lion:
                    return eWheelAni.Lion;
                case eNetAni.Zebra:
                    return eWheelAni.Zebra;
                case eNetAni.Penguin:
                    return eWheelAni.Penguin;
                case eNetAni.Raccoon:
                    return eWheelAni.Raccoon;
            }
            return eWheelAni.None;
        }

        #endregion

        #region ----- New LuckWheel -----
        void NewLuckWheelWork()
        {
            // None is the idle state between games and after ClearResource.
            if (LuckWheelStatus == eLuckWheelStatus.None) return;
            switch (LuckWheelStatus)
            {
                case eLuckWheelStatus.Initial:
                    // Until m_BaseStage is assigned, the state stays Initial and this setup is
                    // retried on every step. It locates the runner, pointer and win objects, hides
                    // them, and then idles in None.
                    if (m_BaseStage != null)
                    {
                        NewLuckWheelResetObjectTool();
                        LuckWheel.SetActive(true);
                        Lion.transform.localScale = new Vector3(2, 2, 2);
                        Lion.animation.playAutomatically = false;

                        Horse.transform.localScale = new Vector3(2, 2, 2);
                        Horse.animation.playAutomatically = false;

                        Penguin.transform.localScale = new Vector3(2, 2, 2);
                        Penguin.animation.playAutomatically = false;

                        Squirrel.transform.localScale = new Vector3(2, 2, 2);
                        Squirrel.animation.playAutomatically = false;

                        float fValue = 0.0f;
                        float f = 0.0f;
                        int iCount = (int)(fLuckWheelShowTime / fFixedDeltaTime);
                        for (int i = 0; i < iCount; i++)
                        {
                            f += pointCurve.Evaluate(fValue);
                            fValue += fFixedDeltaTime;
                        }

                        // Same 0.1-per-step deceleration as WaitWheelStop, so the sum equals the
                        // runner's travel over one full spin.
                        for (float fSpeed = fLuckMoveSpeed; fSpeed > 0.0f; fSpeed -= 0.1f)
                            m_StopNeedRotateAngle += fSpeed;

                        gShowWinObjectLarge = FindChild(m_Runner, "X01_Large");
                        gShowWinObjectSmall = FindChild(m_Runner, "X02_Small");

                        if (gShowWinObjectLarge != null)
                            gShowWinObjectLarge.SetActive(false);

                        if (gShowWinObjectSmall != null)
                            gShowWinObjectSmall.SetActive(false);
                        LuckWheel.SetActive(false);

                        LuckWheelStatus = eLuckWheelStatus.None;
                    }
                    if (anRoot == null)
                    {
                        Debug.LogError("anRoot == null !!");
                    }
                    break;
                case eLuckWheelStatus.SetBaseStageIn:
                    NewLuckWheelResetObjectTool();
                    Event06_Gear.SetActive(false);
                    HaloLight.SetActive(false);

                    anRoot.animation["anRoot_New_To"].wrapMode = WrapMode.Once;
                    anRoot.animation.Play("anRoot_New_To");
                    m_bStageIn = false;

                    m_bShowBonusRunNumberChange = false;
                    BonusNumberBG.spriteName = "bonus_red";
                    SetBonusNumber(0);
                    m_RunLlight.SetActive(false);

                    LuckWheel.SetActive(true);
                    StageBaseImage.SetActive(true);
                    ShadowPlan.SetActive(true);

                    //重設轉輪角度
                    m_Runner.transform.Rotate(Vector3.up * m_fLickWheelRotateAngle);
                    gShowWinObjectLarge.transform.Rotate(-Vector3.up * m_fLickWheelRotateAngle);
                    gShowWinObjectSmall.transform.Rotate(-Vector3.up * m_fLickWheelRotateAngle);
                    m_fLickWheelRotateAngle = 0.0f;

                    // Rewinding to time 0 makes the camera move replay from the start even if it
                    // last stopped partway.
                    MainCamera.animation["camara_StageBase"].time = 0.0f;
                    MainCamera.animation["camara_StageBase"].speed = 1.0f;
                    MainCamera.animation.Play("camara_StageBase");

                    // The pointer is reset to its captured rest rotation, together with the angle
                    // the pointer code tracks.
                    m_LuckWheelPointer.transform.localRotation = LastLuckWheelPointerQuaternion;
                    m_fLuckWheelPointerAngle = 0.0f;
                    LuckWheelStatus = eLuckWheelStatus.WaitBaseStageIn;

                    break;
                case eLuckWheelStatus.WaitBaseStageIn:
                    // Waits for the stage animation, then SetAnimalIn also waits for the camera
                    // animation.
                    if (anRoot.animation.isPlaying == false)
                        LuckWheelStatus = eLuckWheelStatus.SetAnimalIn;
                    break;
                case eLuckWheelStatus.SetAnimalIn:
                    // The names are in the same order as eWheelAni (Lion, Zebra, Penguin,
                    // Raccoon). Level 1's animal, Raccoon = 3, therefore selects "Squirrel". Only
                    // that child stays active.
                    if (MainCamera.animation.isPlaying == false)
                    {
                        string[] AniName = new string[4]{"Lion","Horse","Penguin","Squirrel"};

                        for (int i = 0; i < 4; i++)
                        {
                            GameObject Ani = FindChild(SmalStageRGY_gold, AniName[i]);
                            if ((int)LuckWheelLevelAnimal[0] == i)
                            {
                                SmalStageRGY_gold.SetActive(true);
                                m_LuckWheelPlayAnimal = Ani;

                                if (Ani != null)
                                {
                                    Ani.SetActive(true);
                                    Ani.animation["Wait"].wrapMode = WrapMode.Loop;
                                    Ani.animation.Play("Wait");
                                }

                            }
                            else
                                Ani.SetActive(false);
                        }
                        LuckWheelStatus = eLuckWheelStatus.WaitAnimalPlayGo;
                    }
                    break;
                case eLuckWheelStatus.WaitAnimalPlayGo:
                    // Re-entered once per prize from CheckNext, so each spin starts with the
                    // spotlights and running light off and the animal in its Ready pose.
                    GameObject spotlight_LuckWheel1 = FindChild(LuckWheel.transform.parent.gameObject, "spotlight_LuckWheel1");
                    if (spotlight_LuckWheel1 != null) spotlight_LuckWheel1.SetActive(false);

                    GameObject spotlight_LuckWheel2 = FindChild(LuckWheel.transform.parent.gameObject, "spotlight_LuckWheel2");
                    if (spotlight_LuckWheel2 != null) spotlight_LuckWheel2.SetActive(false);

                    m_RunLlight.SetActive(false);

                    m_LuckWheelPlayAnimal.animation.CrossFade("Ready");
                    LuckWheelStatus = eLuckWheelStatus.WaitAnimalEvent;
                    break;
                case eLuckWheelStatus.WaitAnimalEvent:
                    // This runs every other fixed step but adds one step's time. With a 0.02 s
                    // step it needs 26 calls, about 1 s of game time, before the wheel starts.
                    m_fAnimalPlayLuckWheelCount += Time.deltaTime;
                    if (m_fAnimalPlayLuckWheelCount > 0.5f)
                    {
                        GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._luckyWheelRotate, false);
                        
                        m_fAnimalPlayLuckWheelCount = 0.0f;

                        fLuckMoveSpeed = 9f;
                        // Collects every slot whose value equals the current prize and picks one
                        // at random. A 10 prize chooses among indexes 2, 9 and 18, i.e. 30°, 135°
                        // or 270°.
                        int BonusKind = BonusGameInstance.GetShowBonus();
                        List<int> OKList = new List<int>();
                        for (int i = 0; i < RightWheelBonusList.Length; i++)
                        {
                            if ((int)RightWheelBonusList[i] == BonusKind)
                            {
                                OKList.Add(i);
                            }
                        }

                        int RightAngle = 15 * OKList[UnityEngine.Random.Range(0, OKList.Count)];
                        // The added m_fLickWheelRotateAngle undoes the previous spin. The runner
                        // is then turned forward by (StopNeed − target) so that the coming
                        // backward spin of StopNeed degrees leaves it at −target. The win objects
                        // receive the mirror rotation.
                        m_Runner.transform.Rotate(Vector3.up * ((m_StopNeedRotateAngle - RightAngle) + m_fLickWheelRotateAngle));
                        gShowWinObjectLarge.transform.Rotate(-Vector3.up * ((m_StopNeedRotateAngle - RightAngle) + m_fLickWheelRotateAngle));
                        gShowWinObjectSmall.transform.Rotate(-Vector3.up * ((m_StopNeedRotateAngle - RightAngle) + m_fLickWheelRotateAngle));
                        m_fLickWheelRotateAngle = 0.0f;

                        // m_fLickWheelRotateAngle was zeroed just above, so this is −(StopNeed −
                        // target). After the spin adds StopNeed, it ends at the target angle,
                        // which is exactly the runner's offset from slot 0.
                        m_fLickWheelRotateAngle = -((m_StopNeedRotateAngle - RightAngle) + m_fLickWheelRotateAngle);

                        m_LuckWheelPointer.transform.localRotation = LastLuckWheelPointerQuaternion;
                        m_fLuckWheelPointerAngle = 0.0f;
                        LuckWheelStatus = eLuckWheelStatus.WaitWheelStop;
                    }


                    break;
                case eLuckWheelStatus.WaitWheelStop:

                    // Once Ready (or Jackpot) finishes, the animal loops back to its Wait pose
                    // while the wheel still turns.
                    if (m_LuckWheelPlayAnimal.animation.isPlaying == false)
                    {
                        m_LuckWheelPlayAnimal.animation.CrossFade("Wait");
                    }

                    // The runner turns backward by the current speed, the win objects turn
                    // forward, and the travel is added to the accumulated angle.
                    m_Runner.transform.Rotate(-Vector3.up * fLuckMoveSpeed);
                    gShowWinObjectLarge.transform.Rotate(Vector3.up * fLuckMoveSpeed);
                    gShowWinObjectSmall.transform.Rotate(Vector3.up * fLuckMoveSpeed);
                    m_fLickWheelRotateAngle += fLuckMoveSpeed;

                    const float fR2j = 15f;
                    const float fDefAngle = 45;
                    const float fPointerSpeed = 7.5f;
                    if (m_LuckWheelPointer != null)
                    {
                        // One slot spans 15°. C# % keeps the dividend's sign and the accumulated
                        // angle starts negative, so the remainder is made positive to get the
                        // position within the current slot.
                        float fr2j = m_fLickWheelRotateAngle % fR2j;
                        if (fr2j < 0)
                            fr2j = -fr2j;
                        if (fr2j < fPointerSpeed)
                        {
                            m_bPointerInUpKind = true;
                            // In the first half of a slot the pointer bends in proportion, up to
                            // 45° at 7.5°. Example: 5° into a slot gives 5 × 45 / 7.5 = 30°. Only
                            // the difference from the tracked angle is applied.
                            float fNowAngle = (fr2j * fDefAngle) / fPointerSpeed;
                            float fNowNeedAngle = 0.0f;
                            fNowNeedAngle = fNowAngle - m_fLuckWheelPointerAngle;
                            m_LuckWheelPointer.transform.Rotate(Vector3.up * fNowNeedAngle);

                            m_fLuckWheelPointerAngle += fNowNeedAngle;
                        }
                        else
                        {
                            // The first step in the second half of a slot snaps the pointer
                            // straight back; later steps in that half leave it alone.
                            if (m_bPointerInUpKind)
                            {
                                m_bPointerInUpKind = false;

                                m_LuckWheelPointer.transform.Rotate(-Vector3.up * m_fLuckWheelPointerAngle);
                                m_fLuckWheelPointerAngle = 0.0f;
                                m_fLuckWheelPointerShake = 10;
                                m_bLuckWheelPointerKind = false;
                            }
                            else
                            {

                            }

                        }
                    }
                    // Speed drops 0.1 per step from 9, so about 90 steps of travel. Reaching zero
                    // triggers the lights, the running total on the label, and the win blink.
                    fLuckMoveSpeed -= 0.1f;
                    if (fLuckMoveSpeed <= 0.0f)
                    {
                        SPLinght.SetActive(true);
                        SPLinght.animation.Play("SPLinght");
                        Light_Line.SetActive(true);
                        _2DRunLight.SetActive(true);
                        Light_Line.animation.Play();
                        m_RunLlight.SetActive(true);
                        SetBonusNumber(BonusGameInstance.GetShowTotalWinBonus());
                        fLuckMoveSpeed = 0.0f;
                        m_Shine.SetActive(true);
                        m_ShowLuckWheelWinEffect = true;

                        LuckWheelStatus = eLuckWheelStatus.WaitWinEffect;

                        if (m_RunLlight != null)
                            m_RunLlight.animation.Play();

                        // Being over here means this spin was the trailing Exit spin, so the exit
                        // sound plays instead of the win sound and Jackpot animation.
                        if (BonusGameInstance.IsOver())
                        {
                            m_LuckWheelPlayAnimal.animation.CrossFade("Wait");
                            GlobalResource._animalBand3D_SoundMgr.StopSound();
                            GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._luckyWheelExit, false);
                        }
                        else
                        {
                            GlobalResource._animalBand3D_SoundMgr.StopSound();
                            GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._luckyWheelWin, false);
                            m_LuckWheelPlayAnimal.animation.CrossFade("Jackpot");
                        }
                    }
                    break;
                // Reached from ShowLuckWheelWinEffect after the blink. It turns off the win lights
                // and decides whether to exit, level up, or spin for the next prize.
                case eLuckWheelStatus.CheckNext:

                    SPLinght.SetActive(false);
                    Light_Line.SetActive(false);
                    _2DRunLight.SetActive(false);

                    if (BonusGameInstance.IsOver())
                    {
                        SmalStageRGY_gold.SetActive(false);

                        LuckWheelStatus = eLuckWheelStatus.SetExit;
                    }
                    else if (BonusGameInstance.GetShowBonus() == 50)
                    {
                        // The current prize is a level-up. The flash effect replaces any earlier
                        // one and is removed 3 s later; the helix base is removed at the same
                        // time.
                        GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._luckyWheelLevelUp, false);

                        if (m_Exposing != null)
                        {
                            Destroy(m_Exposing);
                            m_Exposing = null;
                        }
                        m_Exposing = Instantiate(Resources.Load("Exposing_w")) as GameObject;
                        m_Exposing.transform.parent = StageRoot.transform;
                        m_Exposing.transform.localPosition = new Vector3(-0.009744851f, 0.1449758f, 0.2518536f);
                        Invoke("DestoryExposingEffect", 3f);

                        m_HelixBase = Instantiate(Resources.Load("HelixBase_W 1")) as GameObject;
                        m_HelixBase.transform.parent = StageRoot.transform;
                        m_HelixBase.transform.localPosition = new Vector3(-0.7175422f, -0.09574795f, 0.2687373f);

                        //增加舞台
                        BonusGameInstance.AddStageLevel();
                        // AddStageLevel never goes past 1 plus the number of 50s in the list, so
                        // these checks only fail with more than four level-ups.
                        if (BonusGameInstance.StageLevel <= 5)
                            Invoke("SayNextStage", 0.3f);
                        //轉動畫放大

                        if (BonusGameInstance.StageLevel <= 5)
                        {
                            string[] AniName = new string[4] { "Lion", "Horse", "Penguin", "Squirrel" };

                            for (int i = 0; i < 4; i++)
                            {
                                GameObject Ani = FindChild(SmalStageRGY_gold, AniName[i]);
                                // The new level's animal replaces the old one. Level 2 → Penguin =
                                // 2 → "Penguin"; levels 4 and 5 both use "Lion".
                                if ((int)LuckWheelLevelAnimal[BonusGameInstance.StageLevel - 1] == i)
                                {
                                    SmalStageRGY_gold.SetActive(true);
                                    m_LuckWheelPlayAnimal = Ani;
									m_LuckWheelPlayAnimal.SetActive(true);
                                }
                                else
                                    Ani.SetActive(false);
                            }
                            m_LuckWheel_Multiple = FindChild(m_Runner, "LuckWheel_Multiple");
							MeshRenderer LuckWheelMultipleMeshRenderer = m_LuckWheel_Multiple.GetComponent<MeshRenderer>();
                            // m_NowStageLevel is always 1 here, so the offsets are 1 − 0.2 × level
                            // and 0.2 × level. Level 2 gives 0.6 and 0.4; level 1 would give the
                            // 0.8 and 0.2 set at reset.
                            LuckWheelMultipleMeshRenderer.material.SetTextureOffset("_MainTex", new Vector2(0, m_NowStageLevel * (1.0f - 0.2f * BonusGameInstance.StageLevel)));
							MeshRenderer LuckWheel_ShowStageNumMeshRenderer = m_LuckWheel_ShowStageNum.GetComponent<MeshRenderer>();
                            LuckWheel_ShowStageNumMeshRenderer.material.SetTextureOffset("_MainTex", new Vector2(m_NowStageLevel * 0.2f * BonusGameInstance.StageLevel, 0));
                        }
                        // Both branches advance exactly one prize and return to WaitAnimalPlayGo
                        // for the next spin.
                        BonusGameInstance.Next();

                        LuckWheelStatus = eLuckWheelStatus.WaitAnimalPlayGo;
                    }
                    else
                    {
                        BonusGameInstance.Next();

                        LuckWheelStatus = eLuckWheelStatus.WaitAnimalPlayGo;
                    }
                    break;
                case eLuckWheelStatus.SetExit:
                    // Starts the reverse stage and camera animations. WaitStageOut waits for
                    // anRoot only.
                    LuckWheelStatus = eLuckWheelStatus.WaitStageOut;
                    anRoot.animation.Play("anRoot_New_Back");
                    m_bStageIn = true;

                    MainCamera.animation.Play("camara_StageBase_back");
                    break;
                case eLuckWheelStatus.WaitStageOut:
                    // Completion is reported here, once the stage is back. The finish flag is set
                    // before the callback runs.
                    if (anRoot.animation.isPlaying == false)
                    {
                        LuckWheelStatus = eLuckWheelStatus.SetStartTurnWheel;
                        Event06_Gear.SetActive(true);
                        HaloLight.SetActive(true);

                        m_bonusGameFinish = true;
                        if (dgRunBonusGameComplete != null)
                            dgRunBonusGameComplete();
                    }
                    break;
                case eLuckWheelStatus.SetStartTurnWheel:
                    // Hides the animal and moves to WaitTurnStop, which has no case, so the
                    // machine idles until the next SetBaseStageIn.
                    if (m_LuckWheelPlayAnimal != null)
                        m_LuckWheelPlayAnimal.SetActive(false);
                    LuckWheelStatus = eLuckWheelStatus.WaitTurnStop;
                    break;
                // No work is done in this state.
                case eLuckWheelStatus.WaitYouPanelIn:
                    break;
            }
        }

        void NewLuckWheelResetObjectTool()
        {
            // The pointer, stage-number and multiplier references are re-found on each call. They
            // must exist under LuckWheel and m_BaseStage, otherwise the GetComponent calls below
            // fail on null.
            m_NowStageLevel = 1;
            GameObject LuckWheelPointer = FindChild(LuckWheel, "Pointer0");
            m_LuckWheelPointer = FindChild(LuckWheelPointer, "Pointer1");
            // The rest rotation of the inner pointer, restored before each spin.
            LastLuckWheelPointerQuaternion = m_LuckWheelPointer.transform.localRotation;

            GameObject LuckWheel_STAGE = FindChild(LuckWheel, "LuckWheel_STAGE");
            m_LuckWheel_ShowStageNum = FindChild(LuckWheel_STAGE, "LuckWheel_12345");
			MeshRenderer LuckWheel_ShowStageNumMeshRenderer = m_LuckWheel_ShowStageNum.GetComponent<MeshRenderer>();
            // Level 1 stage-number offset, the same value CheckNext's formula gives for level 1.
            LuckWheel_ShowStageNumMeshRenderer.material.SetTextureOffset("_MainTex", new Vector2(m_NowStageLevel * 0.2f, 0));

            // Found under m_BaseStage rather than LuckWheel.
            m_Runner = FindChild(m_BaseStage, "LuckWheel_Runner");
            m_RunLlight = FindChild(m_BaseStage, "RunLlight");
            m_Shine = FindChild(LuckWheel, "LuckWheel_Shine");

            m_LuckWheel_Multiple = FindChild(m_Runner, "LuckWheel_Multiple");
            if (m_LuckWheel_Multiple != null)
            {
				MeshRenderer LuckWheelMultipleMeshRenderer = m_LuckWheel_Multiple.GetComponent<MeshRenderer>();
                // Level 1 multiplier offset, the same value CheckNext's formula gives for level 1.
                LuckWheelMultipleMeshRenderer.material.SetTextureOffset("_MainTex", new Vector2(0, m_NowStageLevel * 0.8f));
            }

        }

        #endregion

        public bool BonusGameFinish()
        {
            // Lets callers poll instead of using dgRunBonusGameComplete.
            return m_bonusGameFinish;
        }

        void SayNextStage()
        {
            // Invoked 0.3 s after a level-up so the announcement follows the level-up sound.
            GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._nextStage, false);
            Debug.Log("--- NextStage !! ---");
        }

        private void ShowLuckWheelWinEffect()
        {
            if (m_ShowLuckWheelWinEffect)
            {
                // Both win objects toggle every 0.5 s. After m_ShowLWWTime (2 s) in total, they
                // are hidden and the state machine resumes at CheckNext.
                fWinEffectCountingTime += Time.deltaTime;
                if (fWinEffectCountingTime > 0.5f)
                {
                    m_bWinEffectShowKind = !m_bWinEffectShowKind;
                    fWinEffectCountingTime = 0.0f;
                }
                // Called without a null check, unlike the hide calls below, so both objects must
                // have been found during Initial.
                gShowWinObjectLarge.SetActive(m_bWinEffectShowKind);
                gShowWinObjectSmall.SetActive(m_bWinEffectShowKind);

                m_ShowLuckWheelWinEffectCountTime += Time.deltaTime;
                if (m_ShowLuckWheelWinEffectCountTime > m_ShowLWWTime)
                {
                    m_ShowLuckWheelWinEffect = false;
                    m_ShowLuckWheelWinEffectCountTime = 0.0f;

                    if (gShowWinObjectLarge != null)
                        gShowWinObjectLarge.SetActive(false);

                    if (gShowWinObjectSmall != null)
                        gShowWinObjectSmall.SetActive(false);

                    // Overwrites whatever state the machine is in, so this must only be armed
                    // while it waits in WaitWinEffect.
                    LuckWheelStatus = eLuckWheelStatus.CheckNext;
                }
            }
        }

        #region - Tool -
        private GameObject FindChild(string pRoot, string pName)
        {
            if (pRoot == null) return null;
            // Looks up the root by name in the scene, then checks only its direct children and
            // returns the first whose name matches.
            Transform tRoot = GameObject.Find(pRoot).GetComponent<Transform>();
            foreach (Transform child in tRoot)
                if (child.gameObject.name == pName)
                    return child.gameObject;
            return null;
        }

        private GameObject FindChild(GameObject pRoot, string pName)
        {
            if (pRoot == null) return null;

            // Checks only direct children, not deeper descendants, and returns the first match or
            // null.
            Transform tRoot = pRoot.GetComponent<Transform>();
            foreach (Transform child in tRoot)
                if (child.gameObject.name == pName)
                    return child.gameObject;
            return null;
        }
        #endregion

        #endregion
}
