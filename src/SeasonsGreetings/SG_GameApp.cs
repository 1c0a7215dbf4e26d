/*
 * Drives one slot theme. Start registers the static instance, hooks server commands and the exit
 * callback, builds an FSM with six stages, creates the ack command objects, collects the main-game
 * panel layers and cheat panel, swaps the global volumes for its own, then starts the FSM in the
 * login stage and enables itself. Each Update then advances the FSM, jobs and timed calls, keeps
 * the money bars in step with the client and reasserts the volumes. Money events from the game
 * client reach the top bar through delegates bound in OnEnable, and OnExitThemeCB shuts everything
 * down and restores the saved volumes.
 */
namespace SeasonsGreetings
{
    using Bralefen.Common;
    using lannelio;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    internal class SG_GameApp : MonoBehaviour
    {
        [HideInInspector]
        public CMD_JoinLobbyComplete m_cmdJoinLobbyComplete;
        /// <summary>
        /// Each ack object is created once in Start and is reachable from other code through
        /// instance.
        /// </summary>
        public CMD_MainSpinAck m_cmdMainSpinAck;
        public CMD_DoubleStartInfoAck m_cmdDoubleStartInfoAck;
        public CMD_DoubleSpinAck m_cmdDoubleSpinAck;
        public CMD_FreeSpinAck m_cmdFreeSpinAck;
        public CMD_FeverSpinAck m_cmdFeverSpinAck;
        public CMD_BonusXmasOddsAck m_cmdBonusXMasOddsAck;
        public CMD_BonusXmasTimeAck m_cmdBonusXmasTimeAck;
        public CMD_BonusXmasSpinAck m_cmdBonusXmasSpinAck;
        public CMD_BonusKitchenSpinAck m_cmdBonusKitchenSpinAck;
        public CMD_BonusLionStartInfoAck m_cmdBonusLionStartInfoAck;
        public CMD_BonusLionSpinAck m_cmdBonusLioinSpinAck;
        /// <summary>
        /// Set in Start before m_beEnable becomes true; OnCommand checks it for null, while Update
        /// relies on m_beEnable alone.
        /// </summary>
        private FSM m_fsm;
        private LoginStage m_stageLogin;
        private MainGameStage m_stageMainGame;
        private FeverGameStage m_stageFeverGame;
        private BonusXmasStage m_stageBonusXmas;
        private BonusLionStage m_stageLion;
        private BonusKitchenStage m_stageKitchen;
        private static SG_GameApp m_instance = null;
        private bool m_beInitFinish;
        /// <summary>
        /// Last amount handed to OnMoneyAdded or OnLiveMoneyAdded; each call overwrites it rather
        /// than adding to it, and _AddUserMoney applies it and resets it to zero.
        /// </summary>
        private int m_addedMoney;
        /// <summary>
        /// While true, SynncMoneyUI leaves both money bars untouched; it is set from outside
        /// through lockSyncMoney.
        /// </summary>
        private bool m_beLockSyncMoney;
        private bool m_beBonusAutoPlay;
        /// <summary>
        /// Gate for Update and OnCommand: true only from the end of Start until OnExitThemeCB.
        /// </summary>
        private bool m_beEnable;
        private GameObject[] m_panelLayers;
        private static string[] MAIN_GAME_LAYER_NAMES = new string[] { "Panel01_Background", "Panel10_Symbols", "Panel20_FrameBorder", "Panel30_FrameBox", "Panel240_ListenFrame", "Panel50_Lines", "Panel60_Bulbs" };
        /// <summary>
        /// Requested theme volumes, applied in Start and reapplied by Update whenever the global
        /// value drifts from them.
        /// </summary>
        [SerializeField]
        private float m_reqMusicVolumn = 0.85f;
        [SerializeField]
        private float m_reqSoundVolumn = 0.85f;
        /// <summary>
        /// Global volumes read in Start before the theme's own are applied and written back by
        /// OnExitThemeCB; the 0.5 defaults matter only if exit comes before Start.
        /// </summary>
        private float m_originalGlobalSoundVolumn = 0.5f;
        private float m_originalGlobalMusicVolumn = 0.5f;
        private int m_localMoney = 17;

        /// <summary>
        /// Applies the pending added amount to the top bar without the rolling flag, clears it,
        /// then sets the slot bar to the client's current money, discarding the out flag.
        /// </summary>
        private void _AddUserMoney()
        {
            this.btnBarCtl.AddTopBarMoney(this.m_addedMoney, false);
            this.m_addedMoney = 0;
            bool flag = false;
            this.btnBarCtl.SetSlotBarUserMoney(instance.userMoney, out flag, false);
        }

        private void _InitializeCheatPanel()
        {
            // Release builds hide the panel and add no items. Both branches need an active object
            // named IG_CheatPanelPrefab, because GameObject.Find only sees active objects and its
            // result is used unchecked.
            if (VersionEx.IS_RELEASE_VERSION)
            {
                IG_CheatPanel component = GameObject.Find("IG_CheatPanelPrefab").GetComponent<IG_CheatPanel>();
                component.gameObject.SetActive(false);
            }
            else
            {
                IG_CheatPanel panel2 = GameObject.Find("IG_CheatPanelPrefab").GetComponent<IG_CheatPanel>();
                // Each item's second string is the id passed back to _OnCheckBtnClick when its
                // button is pressed.
                panel2.AddItem("version 1.4", "version 1.4");
                panel2.AddItem("S/H Log", Convert.ToString(Define.SHOW_HIDE_LOG_WINDOW));
                // A text id rather than a number, matched by name in _OnCheckBtnClick before the
                // numeric fallback.
                panel2.AddItem("On/Off AutoBonus", "ON_OFF_AUTO_BONUS");
                panel2.AddItem("Bonus1", Convert.ToString(Define.CHEAT_BONUS_XMAS));
                panel2.AddItem("Bonus2", Convert.ToString(Define.CHEAT_BONUS_LION));
                panel2.AddItem("Bonus3", Convert.ToString(Define.CHEAT_BONUS_KITCHEN));
                panel2.AddItem("Main Slot Win", Convert.ToString(Define.CHEAT_MAIN_SLOT_WIN));
                panel2.AddItem("Fever Lamp", Convert.ToString(Define.CHEAT_FEVER_LAMP));
                panel2.AddItem("Fever Love", Convert.ToString(Define.CHEAT_FEVER_LOVE));
                panel2.AddItem("Fever Mask", Convert.ToString(Define.CHEAT_FEVER_MASK));
                panel2.AddItem("Fever Chicken", Convert.ToString(Define.CHEAT_FEVER_CHICKEN));
                panel2.AddItem("Fever Bull", Convert.ToString(Define.CHEAT_FEVER_BULL));
                panel2.AddItem("Fever Xmas", Convert.ToString(Define.CHEAT_FEVER_XMAS));
                panel2.AddItem("Fever Lion", Convert.ToString(Define.CHEAT_FEVER_LION));
                panel2.SetCheatItemBtnClickedCB(new CheatItemBtnClickedCB(this._OnCheckBtnClick));
            }
        }

        private void _InitializePanelLayer()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (string str2 in MAIN_GAME_LAYER_NAMES)
            {
                GameObject item = GameObject.Find(str2);
                // A missing object is logged but still added as null, so the array keeps one entry
                // per name in the same order for ShowMainLayer.
                if (item == null)
                {
                    Debug.LogError("init layer error - null obj: " + str2);
                }
                list.Add(item);
            }
            this.m_panelLayers = list.ToArray();
        }

        private void _OnCheckBtnClick(string cheatId)
        {
            // Text ids are matched first; any other id is treated as a server cheat number.
            if (cheatId == Convert.ToString(Define.SHOW_HIDE_LOG_WINDOW))
            {
                DebugConsole.IsOpen = !DebugConsole.IsOpen;
            }
            else if (cheatId == "ON_OFF_AUTO_BONUS")
            {
                this.m_beBonusAutoPlay = !this.m_beBonusAutoPlay;
            }
            else if (cheatId == "DEBUG_TEST_DEPOSITE_MONEY")
            {
                // Simulates a deposit of 500; OnMoneyAdded ignores its first argument and only
                // records the 500 and rolls it onto the top bar.
                this.OnMoneyAdded(this.userMoney, 500);
            }
            else
            {
                CMD_DebugCheatReq req = new CMD_DebugCheatReq();
                // Ids reaching here must be numeric text, since Convert.ToInt32 throws
                // FormatException otherwise.
                req.m_cheatType = Convert.ToInt32(cheatId);
                SGCmdSender.instance.SendCommand(50, req);
            }
        }

        /// <summary>
        /// Pushes the client's money into both bars unless locked or no user client exists yet.
        /// With beNow false, as Update passes each frame, a bar whose roll is running is left
        /// alone; beNow true overwrites both at once.
        /// </summary>
        public void SynncMoneyUI(bool beNow)
        {
            if (!this.m_beLockSyncMoney)
            {
                if (SGGameClient.Instance.m_userClient != null)
                {
                    if (beNow || !this.btnBarCtl.beTopBarMoneyRolling)
                    {
                        this.btnBarCtl.SetTopBarMoney(instance.userMoney, true);
                    }
                    if (beNow || !this.btnBarCtl.beSlotBarWinMoneyRolling)
                    {
                        bool flag;
                        this.btnBarCtl.SetSlotBarUserMoney(instance.userMoney, out flag, false);
                    }
                }
            }
        }

        private void OnCommand(Command cmd)
        {
            // Commands are dropped before Start finishes and after OnExitThemeCB, so the FSM never
            // sees them while the theme is inactive.
            if (this.m_beEnable && (this.m_fsm != null))
            {
                this.m_fsm.OnCommand(cmd);
            }
        }

        public void OnExitThemeCB()
        {
            // Cleared first so Update and OnCommand stop touching the FSM and jobs while teardown
            // runs.
            this.m_beEnable = false;
            Call.instance.RemoveAll();
            psJob.RemoveAllJob();
            SoundPlayer.StopMusic();
            SoundPlayer.StopSound();
            lannelio.SoundPlayer.StopAll();
            Call.instance.RemoveAll();
            // Restores the volumes captured in Start, undoing the theme's own levels.
            lannelio.SoundManager.Instance().SetSoundVolume(this.m_originalGlobalSoundVolumn);
            lannelio.SoundManager.Instance().SetMusicVolume(this.m_originalGlobalMusicVolumn);
        }

        public void OnLiveMoneyAdded(int money, int addMoney)
        {
            // Stores the amount, replacing any earlier one, and adds it to the top bar with the
            // rolling flag set; the money argument is not used.
            this.m_addedMoney = addMoney;
            instance.btnBarCtl.AddTopBarMoney(addMoney, true);
        }

        public void OnMoneyAdded(int money, int addMoney)
        {
            this.m_addedMoney = addMoney;
            instance.btnBarCtl.AddTopBarMoney(addMoney, true);
        }

        public void OnMoneyChange(int money)
        {
        }

        private void OnDisable()
        {
            // Removes the handlers bound in OnEnable so the client stops calling into this object
            // once it is disabled.
            SGGameClient.Instance.dgOnMoneyAdded -= new SGGameClient.dgMoneyAdd(this.OnMoneyAdded);
            SGGameClient.Instance.dgOnMoneyChange -= new SGGameClient.dgMoneyChange(this.OnMoneyChange);
            SGGameClient.Instance.dgOnLiveMoneyAdded -= new SGGameClient.dgMoneyAdd(this.OnLiveMoneyAdded);
        }

        private void OnEnable()
        {
            // Plain assignment replaces any handlers already on these delegates instead of adding
            // to them. OnEnable runs before Start, so SGGameClient.Instance must already exist.
            SGGameClient.Instance.dgOnMoneyAdded = new SGGameClient.dgMoneyAdd(this.OnMoneyAdded);
            SGGameClient.Instance.dgOnMoneyChange = new SGGameClient.dgMoneyChange(this.OnMoneyChange);
            SGGameClient.Instance.dgOnLiveMoneyAdded = new SGGameClient.dgMoneyAdd(this.OnLiveMoneyAdded);
        }

        public void ShowMainLayer(bool beShow)
        {
            foreach (GameObject obj2 in this.m_panelLayers)
            {
                obj2.SetActive(beShow);
            }
        }

        private void Start()
        {
            m_instance = this;
            lannelio.SoundPlayer.Initialize(base.gameObject);
            SGCmdSender.instance.SetOnCommandCb(new Action<Command>(this.OnCommand));
            SGGameClient.Instance.m_dgExitThemeCB += new SGGameClient.dgExitThemeCB(this.OnExitThemeCB);
            if (iG_ScreenSleepCtrl.Instance)
            {
                iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();
            }
            this.m_fsm = new FSM();
            this.m_stageLogin = new LoginStage();
            this.m_stageMainGame = new MainGameStage();
            this.m_stageFeverGame = new FeverGameStage();
            this.m_stageBonusXmas = new BonusXmasStage();
            this.m_stageLion = new BonusLionStage();
            this.m_stageKitchen = new BonusKitchenStage();
            this.m_cmdJoinLobbyComplete = new CMD_JoinLobbyComplete();
            this.m_cmdMainSpinAck = new CMD_MainSpinAck();
            this.m_cmdDoubleStartInfoAck = new CMD_DoubleStartInfoAck();
            this.m_cmdDoubleSpinAck = new CMD_DoubleSpinAck();
            this.m_cmdFreeSpinAck = new CMD_FreeSpinAck();
            this.m_cmdFeverSpinAck = new CMD_FeverSpinAck();
            this.m_cmdBonusXMasOddsAck = new CMD_BonusXmasOddsAck();
            this.m_cmdBonusXmasTimeAck = new CMD_BonusXmasTimeAck();
            this.m_cmdBonusXmasSpinAck = new CMD_BonusXmasSpinAck();
            this.m_cmdBonusKitchenSpinAck = new CMD_BonusKitchenSpinAck();
            this.m_cmdBonusLionStartInfoAck = new CMD_BonusLionStartInfoAck();
            this.m_cmdBonusLioinSpinAck = new CMD_BonusLionSpinAck();
            this._InitializePanelLayer();
            this._InitializeCheatPanel();
            // The global volumes are saved before being overwritten so OnExitThemeCB can restore
            // them.
            this.m_originalGlobalMusicVolumn = SoundManager.Instance().GetMusicVolume();
            this.m_originalGlobalSoundVolumn = SoundManager.Instance().GetSoundVolume();
            SoundManager.Instance().SetMusicVolume(this.m_reqMusicVolumn);
            SoundManager.Instance().SetSoundVolume(this.m_reqSoundVolumn);
            // Starts only after all stages, ack objects, layers and the cheat panel exist;
            // m_beEnable follows, so Update works only on a started FSM.
            this.m_fsm.Start(this.m_stageLogin);
            this.m_beInitFinish = true;
            this.m_beEnable = true;
        }

        private void Update()
        {
            // Returns early only while Start is unfinished and a Sound exists; otherwise
            // m_beEnable is still false then, so nothing runs.
            if (!this.m_beInitFinish && (Sound.instance != null))
            {
                return;
            }
            if (this.m_beEnable)
            {
                this.m_fsm.Update();
                psJob.UpdateJobs();
                // Frame time in milliseconds, capped at 30: a 16.6 ms frame gives 17, while a 50
                // ms hitch reaches timed calls as 30.
                int deltaTime = Convert.ToInt32((float)(Time.deltaTime * 1000f));
                if (deltaTime >= 30)
                {
                    deltaTime = 30;
                }
                Call.instance.CallItemUpdate(deltaTime);
                instance.SynncMoneyUI(false);
                // Compared every frame, so any outside change to the global volumes is undone
                // while the theme runs.
                if (SoundManager.Instance().GetSoundVolume() != this.m_reqSoundVolumn)
                {
                    SoundManager.Instance().SetSoundVolume(this.m_reqSoundVolumn);
                }
                if (SoundManager.Instance().GetMusicVolume() != this.m_reqMusicVolumn)
                {
                    SoundManager.Instance().SetMusicVolume(this.m_reqMusicVolumn);
                }
            }
        }

        public static SG_GameApp instance
        {
            // Null until a SG_GameApp has run Start; the latest one to start replaces any earlier
            // one.
            get
            {
                return m_instance;
            }
        }

        public FSM fsm
        {
            get
            {
                return this.m_fsm;
            }
        }

        public LoginStage loginStage
        {
            get
            {
                return this.m_stageLogin;
            }
        }

        public MainGameStage mainGameStage
        {
            get
            {
                return this.m_stageMainGame;
            }
        }

        public FeverGameStage feverGameStage
        {
            get
            {
                return this.m_stageFeverGame;
            }
        }

        public BonusXmasStage bonusXmasStage
        {
            get
            {
                return this.m_stageBonusXmas;
            }
        }

        public BonusLionStage bonusLionStage
        {
            get
            {
                return this.m_stageLion;
            }
        }

        public BonusKitchenStage bonusKitchenStage
        {
            get
            {
                return this.m_stageKitchen;
            }
        }

        public BtnBarCtl btnBarCtl
        {
            // Reached through the main-game stage, so it works only after Start has created that
            // stage.
            get
            {
                return this.m_stageMainGame.m_btnBarCtrl;
            }
        }

        public bool lockSyncMoney
        {
            get
            {
                return this.m_beLockSyncMoney;
            }
            set
            {
                this.m_beLockSyncMoney = value;
            }
        }

        public bool beBonusAutoPlay
        {
            get
            {
                return this.m_beBonusAutoPlay;
            }
        }

        public int userMoney
        {
            // Needs SGGameClient.Instance.m_userClient to be set; SynncMoneyUI checks it before
            // reading this.
            get
            {
                return SGGameClient.Instance.m_userClient.money;
            }
        }

        public int localCustomMoney
        {
            get
            {
                return this.m_localMoney;
            }
            set
            {
                this.m_localMoney = value;
            }
        }
    }
}
