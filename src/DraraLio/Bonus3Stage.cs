/*
 * Runs a bonus round in which the player, turn by turn, picks one of up to twelve slots; the
 * server decides whether each pick wins. StartStage launches the _Run coroutine, which lays out
 * the board, waits for the start button, then loops one turn at a time. Each turn flashes the
 * current odds row, cycles a focus highlight over the unpicked slots and sends the pick as a spin
 * request. It then waits for OnCommand to store the reply and set m_beRecvSpinAck. A loss, or a
 * win on the ninth turn, ends the loop and fades back to the main game with the final win amount.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace DraraLio
{
	public class Bonus3Stage : MonoBehaviour, BaseStage
	{
		public GameObject m_srcPanel;
		/// <summary>
		/// Board overlays that are switched on in the ready view and blinked against the winning
		/// odds row in _FlashWinOdds.
		/// </summary>
		[SerializeField]
		private GameObject[] m_boardDarkObjects;
		/// <summary>
		/// One row per turn, read through _getItemIndex; the ready view indexes it with a
		/// nine-entry mode row and turns reach index 8, so it must hold exactly nine items.
		/// </summary>
		[SerializeField]
		private B3OddsTableItem[] m_oddsItems;
		/// <summary>
		/// Slot buttons share their index with m_beDarted, m_boxFocus, m_winNumber and m_dartAnim,
		/// and the index is also the hit index sent to the server.
		/// </summary>
		[SerializeField]
		private B3SelectBtn[] m_selectBtns;
		[SerializeField]
		private MGSpriteAnimationEx m_magicanBox;
		[SerializeField]
		private GameObject[] m_boxFocus;
		[SerializeField]
		private GoAdaptorEx[] m_winNumber;
		[SerializeField]
		private UISprite[] m_dartSprite;

		/// <summary>
		/// Marks slots already picked and won; picked slots are hidden as buttons and shown as a
		/// finished dart instead.
		/// </summary>
		private bool[] m_beDarted = new bool[12];
		private bool m_beUseRecoverData;
		private bool m_beRecvStartAck;
		private bool m_beRecvSpinAck;
		private bool m_beUserClick;
		private int m_userSelectIndex;
		private int m_turnIndex;
		/// <summary>
		/// Unpicked slot indices in rotation order; the head is the focused slot and the one picked
		/// automatically on timeout, so it must not be empty while a turn runs.
		/// </summary>
		private List<int> m_btnFocusList = new List<int>();
		private SpriteAnimation[] m_dartAnim;
		private bool m_beStartBtnClick;
		private bool m_beEnterFinish;

		/// <summary>
		/// Rows are turn indices and columns are odds item indices; turns 0 to 2 switch on items 6
		/// to 8, turns 3 to 5 add items 3 to 5, and from turn 6 all nine are on.
		/// </summary>
		private static readonly bool[][] ODDS_TURN_SHOW_ODDS_MODE = new bool[][]
		{
			new bool[]{    false, false, false, false, false, false,  true, true, true },		//init
			new bool[]{    false, false, false, false, false, false,  true, true, true },		//1
			new bool[]{    false, false, false, false, false, false,  true, true, true },		//2
			new bool[]{    false, false, false,  true, true,  true,  true, true, true },		//3
			new bool[]{    false, false, false,  true, true,  true,  true, true, true },		//4
			new bool[]{    false, false, false,  true, true,  true,  true, true, true },		//5
			new bool[]{     true, true,   true,  true, true,  true,  true, true, true },		//6
			new bool[]{     true, true,   true,  true, true,  true,  true, true, true },		//7
			new bool[]{     true, true,   true,  true, true,  true,  true, true, true },		//8
		};

		private static string[] MAGICAN_BOX_SWING = new string[] { "box_002" };
		private static string[] MAGICAN_BOX_WIN = new string[] { "box_002", "box_003", "box_004", "box_005", "box_006", "box_007", "box_008", "box_009", "box_010", "box_011", "box_012" };
		private static string[] DART_WIN_FRAMES = new string[] {"kfcut_a_00","kfcut_a_01","kfcut_a_02","kfcut_a_03","kfcut_a_04","kfcut_a_99"};
		private static string[] DART_LOSE_FRAMES = new string[] {"kfcut_a_00","kfcut_a_01","kfcut_a_02","kfcut_a_03","kfcut_a_04","kfcut_a_05"
			,"kfcut_a_06","kfcut_a_07","kfcut_a_08","kfcut_a_09","kfcut_a_10","kfcut_a_11","kfcut_a_12","kfcut_a_13"};

		/// <summary>
		/// Turns map to odds items in reverse: turn 0 uses item 8 and turn 8 uses item 0.
		/// </summary>
		int _getItemIndex( int turnIndex )
		{
			return 8 - turnIndex;
		}

		/// <summary>
		/// Rebuilds the board for the turn held in m_turnIndex: every odds row goes dark except
		/// those of finished turns, and the mode row comes from the table. Only unpicked buttons
		/// are shown, in ready state but disabled, and picked slots show their dart.
		/// </summary>
		private void _SetReadyView( int turnIndex )
		{
			foreach( var num in m_winNumber )
			{
				num.gameObject.SetActive( false );
			}

			for( int i = 0; i < m_oddsItems.Length; ++i )
			{
				m_oddsItems[i].SetDark( true );
			}

			// Rows of finished turns stay lit, e.g. at turn 3 items 8, 7 and 6 are lit.
			for( int i = 0; i < m_turnIndex; ++i )
			{
				m_oddsItems[_getItemIndex( i )].SetDark( false );
			}

			var modes = ODDS_TURN_SHOW_ODDS_MODE[m_turnIndex];
			for( int i = 0; i < m_oddsItems.Length; ++i )
			{
				m_oddsItems[i].SetMode( modes[i] );
			}

			foreach( var obj in m_boardDarkObjects )
			{
				obj.SetActive( true );
			}

			for( int i = 0; i < m_selectBtns.Length; ++i )
			{
				m_selectBtns[i].gameObject.SetActive( !m_beDarted[i] );
				if( m_selectBtns[i].gameObject.activeSelf )
				{
					m_selectBtns[i].SetReady();
					m_selectBtns[i].SetBtnEnable( false );
				}
			}

			m_magicanBox.ResetAnimationFrames( MAGICAN_BOX_SWING );
			m_magicanBox.Show( true );

			foreach( var obj in m_boxFocus )
			{
				obj.SetActive( false );
			}

			foreach( var anim in m_dartAnim )
			{
				anim.goAdaptor.gameObject.SetActive( false );
			}

			// A picked slot shows the last win frame, paused, so it looks like a dart that has
			// already landed.
			for( int i = 0; i < m_dartAnim.Length; ++i )
			{
				if( m_beDarted[i] )
				{
					m_dartAnim[i].ResetAnimationFrames( DART_WIN_FRAMES );
					m_dartAnim[i].SetBeginIndex( m_dartAnim[i].frames - 1 );
					m_dartAnim[i].Pause();
					m_dartAnim[i].goAdaptor.gameObject.SetActive( true );
				}
			}
		}

		/// <summary>
		/// Lights the current turn's odds row, then toggles it every 700 ms until _Run removes the
		/// job.
		/// </summary>
		private IEnumerator _FlashOddsTableItem()
		{
			int itemIndex = _getItemIndex( m_turnIndex );
			m_oddsItems[itemIndex].SetDark( false );
			while( true )
			{
				yield return new waitTime( 700 );
				m_oddsItems[itemIndex].SetDark( !m_oddsItems[itemIndex].IsDark() );
			}
		}

		/// <summary>
		/// Highlights the head of m_btnFocusList, then moves it to the tail after 700 ms, so the
		/// focus cycles through the unpicked slots in order.
		/// </summary>
		private IEnumerator _MoveBtnFocus()
		{
			while( true )
			{
				foreach( var obj in m_boxFocus )
				{
					obj.SetActive( false );
				}
				m_boxFocus[ m_btnFocusList[0] ].gameObject.SetActive( true );
				foreach( var obj in m_selectBtns )
				{
					if( obj.gameObject.activeSelf )
					{
						obj.SetReady();
					}
				}
				m_selectBtns[ m_btnFocusList[0] ].SetFocus();
				SoundPlayer.Play( Sound.instance.SD_27Move_01 );
				yield return new waitTime( 700 );
				m_btnFocusList.Add( m_btnFocusList[0] );
				m_btnFocusList.RemoveAt( 0 );
			}
		}

		/// <summary>
		/// Disables the other visible buttons, then blinks the picked slot and its box focus six
		/// times at 90 ms.
		/// </summary>
		private IEnumerator _flashClickBtn()
		{
			foreach( var obj in m_boxFocus )
			{
				obj.SetActive( false );
			}
			foreach( var obj in m_selectBtns )
			{
				if( obj.gameObject.activeSelf )
				{
					obj.SetDisable();
				}
			}
			SoundPlayer.Play( Sound.instance.SD_46Start_01 );
			m_selectBtns[ m_userSelectIndex ].SetFocus();
			bool beFocus = true;
			// The flag flips after each pass, so passes 1, 3 and 5 show the slot and the sixth
			// pass leaves both the button and its focus hidden.
			for( int counts = 6; counts-->0; beFocus = !beFocus )
			{
				if( beFocus )
				{
					m_boxFocus[ m_userSelectIndex ].gameObject.SetActive( true );
					m_selectBtns[ m_userSelectIndex ].gameObject.SetActive( true );
				}
				else
				{
					m_boxFocus[ m_userSelectIndex ].gameObject.SetActive( false );
					m_selectBtns[ m_userSelectIndex ].gameObject.SetActive( false );
				}
				yield return new waitTime( 90 );
			}
		}

		/// <summary>
		/// Fifteen passes at 120 ms alternate the won row lit with the board overlays off, and dark
		/// with the overlays on; the odd count leaves it lit with the overlays off.
		/// </summary>
		private IEnumerator _FlashWinOdds()
		{
			bool beLight = true;
			int counts = 15;
			var item = m_oddsItems[ _getItemIndex( m_turnIndex ) ];
			for( ; counts-->0; beLight = !beLight )
			{
				item.SetDark( !beLight );
				foreach( var obj in m_boardDarkObjects )
				{
					obj.SetActive( !beLight );
				}
				yield return new waitTime( 120 );
			}
		}

		/// <summary>
		/// Only the first click of a turn counts; m_beUserClick blocks later ones until _Run clears
		/// it at the start of the next turn.
		/// </summary>
		private void _OnBtnClick( int index )
		{
			if( m_beUserClick )
			{
				return;
			}

			m_userSelectIndex = index;
			m_beUserClick = true;
			foreach( var obj in m_selectBtns )
			{
				obj.SetBtnEnable( false );
			}
		}

		/// <summary>
		/// After a win on turn 2 or 5, reveals the next three rows one by one with rising sounds,
		/// 350 ms apart, then darks them; e.g. at turn 2 it lights items 5, 4 and 3. For other
		/// turns it does nothing.
		/// </summary>
		private IEnumerator _ShowNewLevel()
		{
			if( m_turnIndex == 2 || m_turnIndex == 5 )
			{
				var item_shows = new List<B3OddsTableItem>();
				item_shows.Add( m_oddsItems[ _getItemIndex( m_turnIndex + 1 ) ] );
				item_shows.Add( m_oddsItems[ _getItemIndex( m_turnIndex + 2 ) ] );
				item_shows.Add( m_oddsItems[ _getItemIndex( m_turnIndex + 3 ) ] );
				var sounds = new AudioClip[] {
					Sound.instance.SD_02JPup1_01,
					Sound.instance.SD_02JPup2_01,
					Sound.instance.SD_02JPup3_01,
				};
				int playIndex = 0;

				while( playIndex < item_shows.Count )
				{
					foreach( var it in item_shows )
					{
						it.SetDark( true );
					}
					item_shows[playIndex].SetDark( false );
					item_shows[playIndex].SetMode( true );
					SoundPlayer.Play( sounds[playIndex] );
					yield return new waitTime( 350 );
					++playIndex;
				}

				foreach( var it in item_shows )
				{
					it.SetDark( true );
				}
			}
		}

		/// <summary>
		/// Makes the next _Run rebuild the board from the sword positions in the join-lobby reply
		/// instead of starting fresh; the flag is cleared once it is used.
		/// </summary>
		public void SetUseRecoverData()
		{
			m_beUseRecoverData = true;
		}

		/// <summary>
		/// _SetReadyView iterates m_dartAnim, so this must have run before _Run reaches it.
		/// </summary>
		void Start()
		{
			m_magicanBox.Init();
	        m_magicanBox.framesPerSecond = 8;

			m_dartAnim = new SpriteAnimation[m_dartSprite.Length];
			for( int i = 0; i < m_dartSprite.Length; ++i )
			{
				m_dartAnim[i] = new SpriteAnimation( m_dartSprite[i].gameObject, 12 );
			}
		}

		/// <summary>
		/// Entries map to odds items by position, so odds must not be longer than m_oddsItems.
		/// </summary>
		public void SetOdds( int[] odds )
		{
			for( int i = 0; i < odds.Length; ++i )
			{
				m_oddsItems[i].SetOddsValue( odds[i] );
			}
		}

		public void StartStage()
		{
			m_srcPanel.SetActive( true );
			psJob.AddJob( _Run(), true );
		}

		private IEnumerator _Run()
		{
			m_beEnterFinish = false;
			m_magicanBox.ResetAnimationFrames( MAGICAN_BOX_SWING );
			m_magicanBox.SetBeginIndex( 0 );
			m_magicanBox.Show( true );

			Call.instance.AddTimeUpdate( (it) => SoundPlayer.Play( Sound.instance.SD_57Bonus_01, true ), 1, 500 );
			// While the stage runs, the button bar drives it: the start callback releases the wait
			// below, and take is routed to the main game stage.
			MG_GameApp.instance.btnBarCtl.SetCallback(
				_OnSpinBtnClick,
				MG_GameApp.instance.mainGameStage.OnTakeBtnClick,
				_OnStartBtnClick,
				_OnInfoBtnClick,
				_OnHomeBtnClick,
				_OnAddBtnClick,
				_OnSubBtnClick,
				OnAutoModeChange
			);

			MG_GameApp.instance.btnBarCtl.SetState( BtnBarCtl.STATE_BONUS3_CLICL_TO_START );

			for( int i = 0; i < m_selectBtns.Length; ++i )
			{
				m_selectBtns[i].SetBtnCallback( i, _OnBtnClick );
			}
			if( m_beUseRecoverData )
			{
				m_beUseRecoverData = false;

				// The number of swords already placed is the number of turns already won, e.g.
				// three true entries resume at turn 3, using item 5.
				m_turnIndex = Utility.Count( MG_GameApp.instance.m_cmdJoinLobbyComplete.m_bonus3SwordPosition, true );

				for( int i = 0; i < m_beDarted.Length; ++i )
				{
					m_beDarted[i] = MG_GameApp.instance.m_cmdJoinLobbyComplete.m_bonus3SwordPosition[i];
				}

				for( int i = 0; i < m_beDarted.Length; ++i )
				{
					if( !m_beDarted[i] )
					{
						m_btnFocusList.Add( i );
					}
				}
			}
			else
			{
				m_turnIndex = 0;

				for( int i = 0; i < m_beDarted.Length; ++i )
				{
					m_beDarted[i] = false;
				}

				m_btnFocusList.Clear();
				for( int i = 0; i < m_selectBtns.Length; ++i )
				{
					m_btnFocusList.Add( i );
				}
			}

			_SetReadyView( m_turnIndex );

			yield return new waitTime( 1500 );
			m_beEnterFinish = true;

			// Cleared only after the 1500 ms entry delay, so a start click made during the entry
			// is ignored.
			m_beStartBtnClick = false;
			while( !m_beStartBtnClick )
			{
				yield return 0;
			}

			MG_GameApp.instance.btnBarCtl.SetState( BtnBarCtl.STATE_BONUS3_PLAY_MODE );

		    bool beExit = false;

		    while( !beExit )
		    {
		    	_SetReadyView( m_turnIndex );

		        psJob flashOddsJob;
		        psJob moveBtnFocusJob;

		        m_beUserClick = false;
		        flashOddsJob = psJob.AddJob( _FlashOddsTableItem(), true );
				moveBtnFocusJob = psJob.AddJob( _MoveBtnFocus(), true );

				foreach( var obj in m_selectBtns )
				{
					obj.SetBtnEnable( true );
				}

				// If nobody clicks within 10 seconds of frame time, the focused slot is picked
				// automatically; the value drops to zero or below once, so this fires at most
				// once.
				float countDownTime = 10.0f;

		        while( !m_beUserClick )
		        {
		            if( countDownTime > 0 )
		            {
		                countDownTime -= Time.deltaTime;
		                if( countDownTime <= 0 )
		                {
		                    _OnBtnClick( m_btnFocusList[0] );
		                }
		            }
		            yield return 0;
		        }

		        psJob.RemoveJob( flashOddsJob );
		        psJob.RemoveJob( moveBtnFocusJob );

				m_oddsItems[_getItemIndex( m_turnIndex )].SetDark( true );

				// Cleared before the request is sent so that a reply from an earlier turn cannot
				// end the wait below.
				m_beRecvSpinAck = false;
		        Cmd_Bonus3DartReq req = new Cmd_Bonus3DartReq();
		        req.m_hitIndex = m_userSelectIndex;
		        MGCmdSender.instance.SendCommand( (byte)MGProtocol.BONUS3_SPIN_REQUEST, req );
		        yield return psJob.AddJob( _flashClickBtn(), true );

		        // Removed after either result, so later turns never focus or auto-pick this slot.
		        m_btnFocusList.Remove( m_userSelectIndex );

		        while( !m_beRecvSpinAck )
		        {
		            yield return 0;
		        }

		        yield return new waitTime( 1000 );

		        // Any result other than 1 is a loss: the lose dart plays and the loop ends.
		        if( MG_GameApp.instance.m_cmdBonus3SpinAck.m_result != 1 )
		        {
		            SoundPlayer.Play( Sound.instance.SD_37EFX_01 );
		            SoundPlayer.Play( Sound.instance.SD_59Sword1_01 );

					m_dartAnim[m_userSelectIndex].ResetAnimationFrames( DART_LOSE_FRAMES );
					m_dartAnim[m_userSelectIndex].SetBeginIndex( 0 );
					m_dartAnim[m_userSelectIndex].goAdaptor.gameObject.SetActive( true );
					m_dartAnim[m_userSelectIndex].Play( 1 );

					var bePlaySound = true;
					while( m_dartAnim[m_userSelectIndex].isPlaying )
					{
						// The name check together with bePlaySound plays the strike sound once, at
						// the first frame where the animation reaches that frame.
						if( bePlaySound && m_dartAnim[m_userSelectIndex].curFrameName == "kfcut_a_04" )
						{
							bePlaySound = false;
							SoundPlayer.Play( Sound.instance.SD_59Sword3_01 );
						}
						yield return 0;
					}
					m_dartAnim[m_userSelectIndex].Show( false );

		            SoundPlayer.Play( Sound.instance.SD_29Lose_01 );
		            beExit = true;
		        }
		        else
		        {// win
		            SoundPlayer.Play( Sound.instance.SD_37EFX_01 );
		            SoundPlayer.Play( Sound.instance.SD_59Sword1_01 );

					m_dartAnim[m_userSelectIndex].ResetAnimationFrames( DART_WIN_FRAMES );
					m_dartAnim[m_userSelectIndex].SetBeginIndex( 0 );
					m_dartAnim[m_userSelectIndex].Show( true );
					m_dartAnim[m_userSelectIndex].Play( 1 );

					var bePlaySound = true;
					while( m_dartAnim[m_userSelectIndex].isPlaying )
					{
						// The second sound plays once, when the win animation reaches its
						// second-to-last frame.
						if( bePlaySound && m_dartAnim[m_userSelectIndex].curFrameIndex == ( m_dartAnim[m_userSelectIndex].frames - 2 ) )
						{
							bePlaySound = false;
							SoundPlayer.Play( Sound.instance.SD_59Sword2_01 );
						}
						yield return 0;
					}

					m_winNumber[m_userSelectIndex].gameObject.SetActive( true );
					m_winNumber[m_userSelectIndex].gameObject.GetComponent<UILabel>().text =
						(MG_GameApp.instance.m_cmdOddsListAck.m_bonus3Odds[ _getItemIndex( m_turnIndex ) ] * MG_GameApp.instance.mainGameStage.totalBet).ToString();
					var tw = TweenLine.Get( true );
					tw.Reset();
					tw.PushTween( 0, m_winNumber[m_userSelectIndex] , "y" , m_winNumber[m_userSelectIndex].y - 40, m_winNumber[m_userSelectIndex].y , 0, 250 , null , new double[][] {
						new double[] {0.65, 0.6},new double[] {0.8, 0.1},new double[] {0.9, 0.15}
					});
					tw.PushTween( 0, m_winNumber[m_userSelectIndex] , "alpha" , 0.2, 1f , 0, 250 , null , null );
					tw.PushEnd();
					tw.Start( null, 1 );

					m_winNumber[m_userSelectIndex].gameObject.SetActive( true );

					while( tw.isPlaying )
					{
						yield return 0;
					}

		            if( m_turnIndex == 8 )
		            {
		                SoundPlayer.Play( Sound.instance.SD_51finish_01 );
		            }
		            else
		            {
		                SoundPlayer.Play( Sound.instance.SD_40Win_01 );
		            }

		            psJob.RemoveJob( flashOddsJob );
		            yield return _FlashWinOdds();

		            // The slot bar gets only the difference from the previous turn's amount, so
		            // its total matches this turn's amount; e.g. odds 2 then 5 at bet 10 add 20,
		            // then 30.
		            int thisTurnWin = MG_GameApp.instance.m_cmdOddsListAck.m_bonus3Odds[ _getItemIndex( m_turnIndex ) ] * MG_GameApp.instance.mainGameStage.totalBet;
		            int preTurnWin = 0;
		            if( m_turnIndex > 0 )
		            {
		                preTurnWin = MG_GameApp.instance.m_cmdOddsListAck.m_bonus3Odds[ _getItemIndex( m_turnIndex - 1 ) ] * MG_GameApp.instance.mainGameStage.totalBet;
		            }

		            MG_GameApp.instance.btnBarCtl.AddSlotBarWinMoney( thisTurnWin - preTurnWin );
		            yield return new waitTime( 1200 );

					m_winNumber[m_userSelectIndex].gameObject.SetActive( false );
		            // Winning the ninth turn plays the box animation and ends the round;
		            // _ShowNewLevel then does nothing, since the turn is neither 2 nor 5.
		            if( m_turnIndex == 8 )
		            {
		                yield return new waitTime( 800 );
						foreach( var anim in m_dartAnim )
						{
							anim.Show( false );
						}

						m_magicanBox.ResetAnimationFrames( MAGICAN_BOX_WIN );
						m_magicanBox.SetBeginIndex( 0 );
						m_magicanBox.Show( true );
						m_magicanBox.Play( 1 );

						while( m_magicanBox.isPlaying )
						{
							yield return 0;
						}

		                beExit = true;
		            }

		            // The slot is marked and the turn advanced only after the reveal, so the next
		            // _SetReadyView hides this button and lights this row.
		            yield return _ShowNewLevel();

		            m_beDarted[m_userSelectIndex] = true;
		            ++m_turnIndex;
		        }
		    }

			// Hands the win from the last spin reply to the main game; the callback hides this
			// panel and stops all sound.
			yield return MG_GameApp.instance.mainGameStage.OtherGameBlackFadeInAndBackToMainGame(
				MG_GameApp.instance.m_cmdBonus3SpinAck.m_win ,
				() => {
					m_srcPanel.SetActive( false );
					SoundPlayer.StopSound();
				},
				true
			);
		}

		public void EndStage()
		{
		}

		public void UpdateStage()
		{
		}

		/// <summary>
		/// Spin replies are stored on MG_GameApp, where _Run reads the result, and flagged for its
		/// wait; jackpot broadcasts are passed to the main game stage.
		/// </summary>
		public void OnCommand( Bralefen.Common.Command cmd )
		{
		    switch( cmd.type )
		    {
		    case (byte)MGProtocol.BONUS3_START_RESPONSE:
		        m_beRecvStartAck = true;
		        Utility.Log( "recv bonus3 start ack" );
		        break;

		    case (byte)MGProtocol.BONUS3_SPIN_RESPONSE:
		        Cmd_Bonus3DartAck ack = new Cmd_Bonus3DartAck();
		        ack.Unserialize( cmd );
		        MG_GameApp.instance.m_cmdBonus3SpinAck = ack;
		        Utility.Log( "recv bonus3 spin ack" , ack );
				m_beRecvSpinAck = true;
		        break;

			case (byte)MGProtocol.BROADCAST_JP:
				MG_GameApp.instance.mainGameStage.OnRecvBroadcastJP( cmd );
				break;
		    }
		}

		void _OnSpinBtnClick( int totalBet )
		{
		}

		void _OnTakeBtnClick()
		{

		}

		/// <summary>
		/// Sets the flag that _Run polls before the first turn.
		/// </summary>
		void _OnStartBtnClick()
		{
			m_beStartBtnClick = true;
			SoundPlayer.Play( Sound.instance.SD_18_AutoON_01 );
		}

		void _OnInfoBtnClick()
		{

		}

		void _OnHomeBtnClick()
		{
		}


		void _OnAddBtnClick()
		{

		}

		void _OnSubBtnClick()
		{
		}

		void OnAutoModeChange( bool beAuto )
		{

		}
	}
}
