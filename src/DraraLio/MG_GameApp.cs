/*
 * Root component of the theme. Start registers the static instance, hooks the command sender and
 * the exit callback, creates the reusable acknowledgement objects, sets up the cheat panel, saves
 * the global volumes and then overrides them, and starts the FSM at the login stage. Each frame,
 * Update steps the FSM, the psJob coroutines and the Call items with a capped delta, then
 * refreshes the money bars. Incoming commands reach the FSM only while the component is enabled.
 * On theme exit it disables itself, clears jobs and timers, stops sounds and restores the saved
 * volumes.
 */
using UnityEngine;
using lannelio;
using Bralefen.Common;

namespace DraraLio
{
	internal class MG_GameApp : MonoBehaviour
	{
		/// <summary>
		/// Assigned only in Start, so code that reads instance before Start has run gets null.
		/// </summary>
		private static MG_GameApp m_instance = null;
		public static MG_GameApp instance
		{ 
			get{ return m_instance; }
		}
		/// <summary>
		/// Created in Start. Utility reads its m_themeSetting for the money gate and for
		/// cent/credit conversion.
		/// </summary>
		[HideInInspector]public Cmd_JoinedLobbyComplete m_cmdJoinLobbyComplete;
		// normal
		public Cmd_MainSpinAck m_cmdMainSpinAck;
		public Cmd_MainSettleAck m_cmdMainSettleAck;
		public Cmd_FreeSpinAck m_cmdFreeSpinAck;
		// bonus 1
		public Cmd_Bonus1StartAck m_cmdBonus1StartAck;
		public Cmd_Bonus1SpinAck m_cmdBonus1SpinAck;
		
		// bonus 2
		public Cmd_Bonus2StartAck m_cmdBonus2StartAck;
		public Cmd_Bonus2SpinAck m_cmdBonus2SpinAck;
		// bonus 3
		public Cmd_Bonus3StartAck m_cmdBonus3StartAck;
		public Cmd_Bonus3DartAck m_cmdBonus3SpinAck;
		
		public Cmd_BroadcastJP m_broadcastJpAck;

		// 
		public Cmd_OddsListAck m_cmdOddsListAck;
		
		/// <summary>
		/// Unlike the other acknowledgement fields, this one is not created in Start.
		/// </summary>
		public Cmd_MainBetLevel m_cmdMainBetLevelAck;
		
		private FSM m_fsm;
		// resources
		[SerializeField] private LoginStage m_stageLogin;
		[SerializeField] private MainGameStage m_stageMainGame;
		
		[SerializeField] private Bonus1Stage m_stageBonus1;
		[SerializeField] private Bonus2Stage m_stageBonus2;
		[SerializeField] private Bonus3Stage m_stageBonus3;
		
		[SerializeField] private FreeGameStage m_stageFreeGame;

		public FSM fsm
		{ 
			get{ return m_fsm; }
		}
		public LoginStage loginStage
		{ 
			get{ return m_stageLogin; }
		}
		public MainGameStage mainGameStage
		{ 
			get{ return m_stageMainGame; }
		}
		public Bonus1Stage bonus1Stage
		{ 
			get{ return m_stageBonus1; }
		}
		public Bonus2Stage bonus2Stage
		{ 
			get{ return m_stageBonus2; }
		}
		public Bonus3Stage bonus3Stage
		{ 
			get{ return m_stageBonus3; }
		}
		public FreeGameStage freeGameStage
		{ 
			get{ return m_stageFreeGame; }
		}
		//
		private bool m_beInitFinish;
		//
		private int m_addedMoney;
		/// <summary>
		/// While true, SynncMoneyUI returns without touching either money bar.
		/// </summary>
		private bool m_beLockSyncMoney;
		
		private bool m_beBonusAutoPlay;
		public bool lockSyncMoney
		{ 
			get{ return m_beLockSyncMoney; }
			set{ m_beLockSyncMoney = value; }
		}
		public bool beBonusAutoPlay
		{ 
			get{ return m_beBonusAutoPlay; }
		}
		
		public BtnBarCtl btnBarCtl
		{ 
			get{ return m_stageMainGame.btnBarCtl; }
		}
		
		public int curLineBet
		{ 
			get{ return m_stageMainGame.lineBet; }
		}
		
		// 
		private void Start()
		{
			// Set first, so callbacks triggered during the rest of initialisation can already
			// reach instance.
			m_instance = this;	
			//
			lannelio.SoundPlayer.Initialize( gameObject );
			//
			MGCmdSender.instance.SetOnCommandCb( OnCommand );
			
			MGGameClient.Instance.m_dgExitThemeCB += OnExitThemeCB;
			
			if (iG_ScreenSleepCtrl.Instance)
			{
				iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();
			}

				
			// do initialize
			m_fsm = new FSM();
			// 
			m_cmdJoinLobbyComplete = new Cmd_JoinedLobbyComplete();
			//
			m_cmdMainSpinAck = new Cmd_MainSpinAck();
			
			m_cmdMainSettleAck = new Cmd_MainSettleAck();
			
			m_cmdFreeSpinAck = new Cmd_FreeSpinAck();
			// 
			m_cmdBonus1StartAck = new Cmd_Bonus1StartAck();
			
			m_cmdBonus1SpinAck = new Cmd_Bonus1SpinAck();
			// 
			m_cmdBonus2StartAck = new Cmd_Bonus2StartAck();
			
			m_cmdBonus2SpinAck = new Cmd_Bonus2SpinAck();
			// 
			m_cmdBonus3StartAck = new Cmd_Bonus3StartAck();
			
			m_cmdBonus3SpinAck = new Cmd_Bonus3DartAck();
			// 
			m_broadcastJpAck = new Cmd_BroadcastJP();
			// 
			m_cmdOddsListAck = new Cmd_OddsListAck();
			// 
			_InitializeCheatPanel();

			// set volume
			m_originalGlobalMusicVolumn = lannelio.SoundManager.Instance().GetMusicVolume();
			m_originalGlobalSoundVolumn = lannelio.SoundManager.Instance().GetSoundVolume();

			// The original global volumes were read just above these calls so that OnExitThemeCB
			// can restore them; the requested levels default to 0.85.
			lannelio.SoundManager.Instance().SetMusicVolume(m_reqMusicVolumn);
			lannelio.SoundManager.Instance().SetSoundVolume(m_reqSoundVolumn);

			// 
			m_fsm.Start( m_stageLogin ); //must be m_stageLogin !!!!
			//
			m_beInitFinish = true;
			// m_beEnable gates both Update and OnCommand, so commands that arrive before this
			// point are dropped.
			m_beEnable = true;
		}
		[SerializeField] float m_reqMusicVolumn = 0.85f;
		[SerializeField] float m_reqSoundVolumn = 0.85f;
		float m_originalGlobalSoundVolumn = 0.5f;
		float m_originalGlobalMusicVolumn = 0.5f;
		private bool m_beEnable;
		//
		private void Update()
		{	//直到游戏启动时再执行update
			// Before Start finishes, m_beEnable is still false, so even when this check passes the
			// next one returns early.
			if( m_beInitFinish == false && (UnityEngine.Object)Sound.instance != null )
			{	return;
			}
			//
			if( !m_beEnable )
			{
				return;
			}
			
			m_fsm.Update();
			psJob.UpdateJobs();



			// Converts seconds to milliseconds and caps the value at 30. A 0.05 s frame gives 50,
			// which becomes 30, so Call items never advance more than 30 ms in one frame.
			int deltaMilliSeconds = System.Convert.ToInt32( Time.deltaTime * 1000.0f );
			if( deltaMilliSeconds >= 30 ){
				deltaMilliSeconds = 30;
			}
			Call.instance.CallItemUpdate( deltaMilliSeconds );
			
			// Passing false refreshes only the bars whose rolling animation is not running.
			SynncMoneyUI( false );
		}
		
		private void OnCommand( Command cmd )
		{
			if (m_beEnable == false)
			{
				return;
			}
			
			//
			if( m_fsm != null )
			{
				m_fsm.OnCommand( cmd );
			}
		}
		
		
		/// <summary>
		/// Clearing m_beEnable first stops Update and OnCommand before jobs, timers and sounds are
		/// torn down and the saved volumes are restored.
		/// </summary>
		public void OnExitThemeCB()
		{
			m_beEnable = false;
			Call.instance.RemoveAll();
			psJob.RemoveAllJob();
			SoundPlayer.StopMusic(); //for bonus stage
			SoundPlayer.StopSound();
			lannelio.SoundPlayer.StopAll(); //for bonus stage
			Call.instance.RemoveAll();			
			lannelio.SoundManager.Instance().SetSoundVolume(m_originalGlobalSoundVolumn);
			lannelio.SoundManager.Instance().SetMusicVolume(m_originalGlobalMusicVolumn);
		}
		
		public int userMoney
		{
			get{ return MGGameClient.Instance.m_userClient.money; }
		}

		private int m_localMoney = 50000;
		public int localCustomMoney
		{ 
			set { m_localMoney = value; }
			get { return m_localMoney; } 
		}
		
		/// <summary>
		/// When beNow is true, both bars are set at once. Otherwise each bar is set only when its
		/// own rolling animation is idle. The adjustment flag from SetSlotBarUserMoney is
		/// discarded.
		/// </summary>
		public void SynncMoneyUI( bool beNow )
		{	
			if( m_beLockSyncMoney )
			{
				return;
			}
			if( MGGameClient.Instance.m_userClient == null )
			{
				return;
			}
			// 
			if( beNow || !btnBarCtl.beTopBarMoneyRolling )
			{
				btnBarCtl.SetTopBarMoney( instance.userMoney, true );
			}
			if( beNow || !btnBarCtl.beSlotBarWinMoneyRolling )
			{
				bool beAdj;
				btnBarCtl.SetSlotBarUserMoney( instance.userMoney, out beAdj, false );
			}
		}

		public void OnMoneyChange( int money )
		{
		}

		/// <summary>
		/// Stores addMoney for _AddUserMoney and starts the top-bar add with true. OnLiveMoneyAdded
		/// below does the same.
		/// </summary>
		public void OnMoneyAdded( int money, int addMoney )
		{
			m_addedMoney = addMoney;
			instance.btnBarCtl.AddTopBarMoney( addMoney, true );
		}
		
		public void OnLiveMoneyAdded( int money, int addMoney )
		{
			m_addedMoney = addMoney;
			instance.btnBarCtl.AddTopBarMoney( addMoney, true );
		}
		
		//
		private void _AddUserMoney()
		{
			// Applies the amount saved by the last OnMoneyAdded or OnLiveMoneyAdded again, this
			// time with false, then zeroes it so that a second call adds nothing.
			btnBarCtl.AddTopBarMoney( m_addedMoney, false );
			m_addedMoney = 0;
			//
			bool beAdj;
			btnBarCtl.SetSlotBarUserMoney( instance.userMoney, out beAdj, false );
		}
		
		/// <summary>
		/// Plain assignment replaces any handlers already on these delegates. OnDisable removes
		/// them with -=.
		/// </summary>
		private void OnEnable()
		{
			MGGameClient.Instance.dgOnMoneyAdded = OnMoneyAdded;
			MGGameClient.Instance.dgOnMoneyChange = OnMoneyChange;
			MGGameClient.Instance.dgOnLiveMoneyAdded = OnLiveMoneyAdded;
		}
	
		private void OnDisable()
		{
			MGGameClient.Instance.dgOnMoneyAdded -= OnMoneyAdded;
			MGGameClient.Instance.dgOnMoneyChange -= OnMoneyChange;
			MGGameClient.Instance.dgOnLiveMoneyAdded -= OnLiveMoneyAdded;
		}
		
		/// <summary>
		/// Both branches find the panel by object name. Release builds hide it. Other builds add
		/// one button per CheatType, using the enum value as a string id, and route clicks to
		/// _OnCheatBtnClick.
		/// </summary>
		private void _InitializeCheatPanel()
		{
			if( VersionEx.IS_RELEASE_VERSION )
			{
				IG_CheatPanel cheatPanel = GameObject.Find( "IG_CheatPanelPrefab" ).GetComponent<IG_CheatPanel>();
				cheatPanel.gameObject.SetActive( false );
			}
			else
			{
				IG_CheatPanel cheatPanel = GameObject.Find( "IG_CheatPanelPrefab" ).GetComponent<IG_CheatPanel>();
				cheatPanel.AddItem( "S/H Log", System.Convert.ToString( (int)CheatType.ShowLog ) );
				
				cheatPanel.AddItem( "FreeGame", System.Convert.ToString( (int)CheatType.FreeGame ) );
				cheatPanel.AddItem( "Feature1", System.Convert.ToString( (int)CheatType.Feature1 ) );
				cheatPanel.AddItem( "Feature2", System.Convert.ToString( (int)CheatType.Feature2 ) );
				
				cheatPanel.AddItem( "JP1", System.Convert.ToString( (int)CheatType.JP1 ) );
				cheatPanel.AddItem( "JP2", System.Convert.ToString( (int)CheatType.JP2 ) );
				cheatPanel.AddItem( "JP3", System.Convert.ToString( (int)CheatType.JP3 ) );

				cheatPanel.AddItem( "FreeHitFree", System.Convert.ToString( (int)CheatType.FreeHitFree ) );
				
				cheatPanel.AddItem( "Bonus1", System.Convert.ToString( (int)CheatType.Bonus1 ) );
				cheatPanel.AddItem( "Bonus2", System.Convert.ToString( (int)CheatType.Bonus2 ) );
				cheatPanel.AddItem( "Bonus3", System.Convert.ToString( (int)CheatType.Bonus3 ) );

				cheatPanel.AddItem( "MainWin", System.Convert.ToString( (int)CheatType.MainWin ) );
				cheatPanel.AddItem( "MainWinLine9", System.Convert.ToString( (int)CheatType.MainWinLine9 ) );

				cheatPanel.AddItem( "MainWinOddsx1000", System.Convert.ToString( (int)CheatType.MainWinOddsx1000 ) );
				cheatPanel.AddItem( "MainWinOddsx2000", System.Convert.ToString( (int)CheatType.MainWinOddsx2000 ) );
				cheatPanel.AddItem( "MainWinOddsx3000", System.Convert.ToString( (int)CheatType.MainWinOddsx3000 ) );

				cheatPanel.SetCheatItemBtnClickedCB( _OnCheatBtnClick );
			}
		}




		private void _OnCheatBtnClick( string cheatId )
		{
			// ShowLog only toggles the local debug console. Every other id is parsed back to its
			// integer and sent to the server as a CHEAT request.
			if( cheatId == System.Convert.ToString( (int)CheatType.ShowLog ) )
			{
				DebugConsole.IsOpen = !DebugConsole.IsOpen;
				return;
			}
			ST_CheatReq req = new ST_CheatReq();
			req.m_cheatType = System.Convert.ToInt32( cheatId );
			//
			MGCmdSender.instance.SendCommand( (byte)MGProtocol.CHEAT, req );
		}

	}//
}
