/*
 * Runs one bonus round as a coroutine that StartStage schedules, waiting first for the start
 * button and then looping through retry requests until a take happens. OnCommand receives the
 * server responses. It sets the ack flags that _Run polls each frame, and it stores the spin
 * result in MG_GameApp.instance.m_cmdBonus2SpinAck. That result picks the symbol shown, the odds
 * row flashed and the win number. A type 0 result or a set m_beStop flag ends the loop at once;
 * any other result offers take or retry with a ten-second countdown. At the end the bonus win is
 * added to the main game's total and control fades back to the main game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bralefen.Common;
using DG.Tweening;
using UnityEngine;

namespace DraraLio
{
    public class Bonus2Stage : MonoBehaviour, BaseStage
    {
        /// <summary>
        /// Root panel for the round, activated by StartStage and deactivated only in the fade
        /// callback at the end of _Run.
        /// </summary>
        public GameObject m_srcPanel;
        [SerializeField] private B2OddsTable m_oddsTable;
        [SerializeField] private B2TakeOrRetry m_takeRetry;
        [SerializeField] private B2PlayStick m_playPoints;
        [SerializeField] private MGSpriteAnimationEx m_magicanAction;
        [SerializeField] private MGSpriteAnimationEx m_girlAction;
        [SerializeField] private MGSpriteAnimationEx m_symbolMoney;
        [SerializeField] private MGSpriteAnimationEx m_cloth;
        [SerializeField] private UISprite[] m_symbols;
        [SerializeField] private GoAdaptorEx m_winNumber;

        /// <summary>
        /// These flags are set by OnCommand or _OnStartBtnClick and polled by _Run; each is cleared
        /// just before its request goes out, so a response from an earlier request cannot end a
        /// later wait.
        /// </summary>
        private bool m_beRecvStartAck;
        private bool m_beRecvSpinAck;
        private bool m_beStartBtnClick;
        private bool m_beRecvTakeAck;
        private int m_preWin;
        /// <summary>
        /// Both flags are set together by SetUseRecover and each is cleared after its single use
        /// inside _Run.
        /// </summary>
        private bool m_beUseRecover;
        private bool m_beSkipSendStartReq;
        /// <summary>
        /// Filled in Start with every animated object, every symbol sprite and the win label, so
        /// _HideAllAboutMagican can reset the whole scene in one pass.
        /// </summary>
        private List<GameObject> m_objList = new List<GameObject>();
        /// <summary>
        /// Cloth x and y captured in Start; both cloth coroutines snap back to it before tweening,
        /// so repeated rounds start from the same place.
        /// </summary>
        private float[] m_clothOriginalPos;
        /// <summary>
        /// Vertical distance in UI units between the lowered cloth at its resting y and its raised
        /// position above.
        /// </summary>
        private const int CLOTH_OFFSET_Y = 400;
        private const int CLOTH_MOVE_TIME = 280;
        /// <summary>
        /// Handle to the looping win pose job; it is reset to null at the start of each _Run and
        /// set only in the type 0 branch.
        /// </summary>
        private psJob m_playGirlWinPosJob = null;
        /// <summary>
        /// One tween line shared by _ClothDown and _ClothUp, reset before each use.
        /// </summary>
        private TweenLine m_clothTw = new TweenLine( true );

        public B2OddsTable oddsTable
        {
            get
            {
                return m_oddsTable;
            }
        }

        /// <summary>
        /// Called at the top of every loop pass so the previous result's number is gone while the
        /// next one is pending.
        /// </summary>
        public void HideWinNumber()
        {
            m_winNumber.gameObject.SetActive( false );
        }

        /// <summary>
        /// Does nothing until Start has filled m_objList.
        /// </summary>
        private void _HideAllAboutMagican()
        {
            foreach( var ui in m_objList )
                ui.SetActive( false );
        }

        /// <summary>
        /// Shows the first turn-back frame without playing it; a negative id, such as the -1 _Run
        /// passes when not recovering, shows no symbol, while any other value must be a valid
        /// m_symbols index.
        /// </summary>
        public void PlayMagicanReadyState( int defaultPrizeId )
        {
            _HideAllAboutMagican();

            m_magicanAction.ResetAnimationFrames( MAGICAN_ACTION_TURN_BACK );
            m_magicanAction.SetBeginIndex( 0 );
            m_magicanAction.Show( true );

            if( defaultPrizeId >= 0 )
                m_symbols[defaultPrizeId].gameObject.SetActive( true );
        }

        /// <summary>
        /// Lowers the cloth: frames are sorted by name and reversed, the cloth is held on its first
        /// frame while it slides down, and its frames play once only after the slide ends; the
        /// coroutine returns after both finish.
        /// </summary>
        private IEnumerator _ClothDown()
        {
            SoundPlayer.Play( Sound.instance.SD_49DOWN_01, false );

            string[] frameNames = m_cloth.frameNames;
            Array.Sort( frameNames, ( a, b ) => { return string.Compare( a, b ); } );
            Array.Reverse( frameNames );
            m_cloth.ResetAnimationFrames( frameNames );
            m_cloth.gameObject.SetActive( true );
            m_cloth.SetBeginIndex( 0 );
            m_cloth.Pause();

            var go = m_cloth.GetComponent<GoAdaptorEx>();
            go.x = m_clothOriginalPos[0];
            go.y = m_clothOriginalPos[1];
            m_clothTw.Reset();
            // If the resting y is 100, the cloth slides from 500 down to 100.
            m_clothTw.PushTween( 0, go, "y", go.y + CLOTH_OFFSET_Y, go.y, 0, CLOTH_MOVE_TIME );
            m_clothTw.PushEnd();
            m_clothTw.Start( null, 1 );

            while( m_clothTw.isPlaying )
                yield return 0;

            m_cloth.Play( 1 );
            while( m_cloth.isPlaying )
                yield return 0;
        }

        /// <summary>
        /// Raises the cloth in the reverse order of _ClothDown: frames play in ascending name order
        /// at the resting position, then the cloth slides up and is deactivated in the tween's
        /// completion callback.
        /// </summary>
        private IEnumerator _ClothUp()
        {
            SoundPlayer.Play( Sound.instance.SD_48UP_01, false );

            string[] frameNames = m_cloth.frameNames;
            Array.Sort( frameNames, ( a, b ) => { return string.Compare( a, b ); } );
            m_cloth.ResetAnimationFrames( frameNames );

            m_clothTw.Reset();

            var go = m_cloth.GetComponent<GoAdaptorEx>();
            go.x = m_clothOriginalPos[0];
            go.y = m_clothOriginalPos[1];

            m_cloth.SetBeginIndex( 0 );
            m_cloth.Play( 1 );
            m_cloth.gameObject.SetActive( true );

            while( m_cloth.isPlaying )
                yield return 0;

            m_clothTw.Reset();
            m_clothTw.PushTween( 0, go, "y", go.y, go.y + CLOTH_OFFSET_Y, 0, CLOTH_MOVE_TIME );
            m_clothTw.PushEnd();
            m_clothTw.Start( ()=> { m_cloth.gameObject.SetActive( false ); }, 1 );

            // Returns one frame after starting the slide, so callers go on while the cloth is
            // still rising; this is why _Run waits after each call.
            yield return 0;
        }

        /// <summary>
        /// Win shown is the bonus2 odds for the spin's type times the main stage's total bet; for
        /// example, odds 5 and a bet of 20 show 100.
        /// </summary>
        private IEnumerator _ShowWinNumber()
        {
            m_winNumber.gameObject.SetActive( true );
            m_winNumber.gameObject.GetComponent<UILabel>().text = (MG_GameApp.instance.m_cmdOddsListAck.m_bonus2Odds[MG_GameApp.instance.m_cmdBonus2SpinAck.m_type] * MG_GameApp.instance.mainGameStage.totalBet).ToString();

            TweenLine tw = TweenLine.Get( true );
            tw.Reset();
            // Label rises 70 units into its resting y while its alpha goes from 0.2 to 1, both in
            // one tween line that the coroutine waits on.
            tw.PushTween( 0, m_winNumber, "y", m_winNumber.y - 70, m_winNumber.y, 0, 250, null, new double[][] { 
                new double[] { 0.65, 0.6 }, new double[] { 0.8, 0.1 }, new double[] { 0.9, 0.15 } } );
            tw.PushTween( 0, m_winNumber, "alpha", 0.2, 1, 0, 250 );
            tw.PushEnd();
            tw.Start( null, 1 );

            m_winNumber.gameObject.SetActive( true );

            while( tw.isPlaying )
                yield return 0;
        }

        /// <summary>
        /// Frame sequences for the four magician phases in _Run; the turn-back frames also serve as
        /// the idle ready pose.
        /// </summary>
        private static readonly string[] MAGICAN_ACTION_TURN_BACK = new string[]
        {
            "magicanAction_030", "magicanAction_032", "magicanAction_034", "magicanAction_036" 
        };
        private static readonly string[] MAGICAN_ACTION_CALL_CLOTH_DOWN = new string[]
        {
            "magicanAction_038", "magicanAction_040", "magicanAction_042"
        };
        private static readonly string[] MAGICAN_ACTION_PLAY_MAGIC = new string[]
        {
            "magicanAction_044", "magicanAction_046", "magicanAction_048", "magicanAction_050", "magicanAction_052" 
        };
        private static readonly string[] MAGICAN_ACTION_END = new string[]
        {
            "magicanAction_054", "magicanAction_056", "magicanAction_058", "magicanAction_060" 
        };

        /// <summary>
        /// Played once in the type 0 branch before the take request is sent.
        /// </summary>
        private static readonly string[] GIRL_ACTION_END = new string[]
        {
            "woman_000", "woman_002", "woman_003", "woman_004", "woman_005", "woman_006", "woman_007", 
            "woman_011", "woman_015", "woman_017"
        };

        private static readonly string[] GIRL_ACTION_WIN_POSE = new string[]
        {
            "woman_019", "woman_021", "woman_022", "woman_023"
        };
        /// <summary>
        /// Loops forever and stops only when _Run removes its job through psJob.RemoveJob.
        /// </summary>
        private IEnumerator _PlayGirlWinPose()
        {
            while( true )
            {
                m_girlAction.ResetAnimationFrames( GIRL_ACTION_WIN_POSE );
                m_girlAction.SetBeginIndex( 0 );
                m_girlAction.Show( true );
                m_girlAction.Play( 1 );

                bool bePlayAnima = true;
                while( m_girlAction.isPlaying )
                {
                    // The flag makes the money burst and its sound fire once per cycle, even if
                    // "woman_021" stays the current frame for several updates.
                    if( bePlayAnima && m_girlAction.curFrameName == "woman_021" )
                    {
                        bePlayAnima = false;
                        m_symbolMoney.gameObject.SetActive( true );
                        m_symbolMoney.SetBeginIndex( 0 );
                        m_symbolMoney.Play( 1, ()=> { m_symbolMoney.gameObject.SetActive( false ); } );
                        SoundPlayer.Play( Sound.instance.SD_37EFX_01, false );
                    }
                    yield return 0;
                }

                yield return new waitTime( 800 );
            }
        }

        /// <summary>
        /// Makes the next _Run resume a round already under way: it reads the saved symbol and
        /// rounds from the join-lobby data and skips the start request.
        /// </summary>
        public void SetUseRecover()
        {
            m_beUseRecover = true;
            m_beSkipSendStartReq = true;
        }

        /// <summary>
        /// The cloth position must be read here, before any tween moves it, because both cloth
        /// coroutines restore it.
        /// </summary>
        private void Start()
        {
            m_magicanAction.Init();
            m_girlAction.Init();
            m_magicanAction.framesPerSecond = 8;
            m_girlAction.framesPerSecond = 8;
            m_symbolMoney.Init();
            m_symbolMoney.framesPerSecond = 7;
            m_cloth.Init();
            m_cloth.framesPerSecond = 28;
            m_clothOriginalPos = new float[] { m_cloth.GetComponent<GoAdaptorEx>().x, m_cloth.GetComponent<GoAdaptorEx>().y };
            m_objList.Add( m_magicanAction.gameObject );
            m_objList.Add( m_girlAction.gameObject );
            m_objList.Add( m_symbolMoney.gameObject );
            m_objList.Add( m_cloth.gameObject );
            foreach( var ui in m_symbols )
                m_objList.Add( ui.gameObject );
            m_objList.Add( m_winNumber.gameObject );
        }

        /// <summary>
        /// Shows the panel and hands the round to psJob; _Run does the rest.
        /// </summary>
        public void StartStage()
        {
            m_srcPanel.SetActive( true );
            psJob.AddJob( _Run(), true );
        }

        private IEnumerator _Run()
        {
            // Queues the looping bonus music through the Call timer rather than starting it at
            // once.
            Call.instance.AddTimeUpdate( ( ICallItem it ) => { SoundPlayer.Play( Sound.instance.SD_45Bonus_01, true ); }, 1, 600 );

            int defaultSymbol = -1;
            int defaultTurns = 3;
            if( m_beUseRecover )
            {
                m_beUseRecover = false;
                defaultSymbol = MG_GameApp.instance.m_cmdJoinLobbyComplete.m_bonus2Symbol;
                // Rounds already played are taken from the three allowed; with one played, two
                // points are shown.
                defaultTurns = 3 - MG_GameApp.instance.m_cmdJoinLobbyComplete.m_bonus2Rounds;
            }

            m_playGirlWinPosJob = null;

            // 等开始按键被按下
            m_beStartBtnClick = false;
            // Rebinds the button bar to this stage; take still goes to the main stage, and of the
            // handlers here only the start handler has any effect.
            MG_GameApp.instance.btnBarCtl.SetCallback( _OnSpinBtnClick, MG_GameApp.instance.mainGameStage.OnTakeBtnClick, 
                _OnStartBtnClick, _OnInfoBtnClick, _OnHomeBtnClick, 
                _OnAddBtnClick, _OnSubBtnClick, OnAutoModeChange );
            MG_GameApp.instance.btnBarCtl.SetState( BtnBarCtl.STATE_BONUS2_CLICL_TO_START, false );
            PlayMagicanReadyState( defaultSymbol );
            m_oddsTable.PlayReadyState();
            m_takeRetry.gameObject.SetActive( false );
            m_playPoints.PlayReadyState( defaultTurns );
            m_preWin = MG_GameApp.instance.m_cmdMainSpinAck.m_win;
            while( !m_beStartBtnClick )
                yield return 0;

            MG_GameApp.instance.btnBarCtl.SetState( BtnBarCtl.STATE_BONUS2_PLAY_MODE, false );

            // When resuming, the start request was already sent, so the flag is cleared and the
            // wait is skipped.
            if( !m_beSkipSendStartReq )
            {
                // 发送开始信号
                m_beRecvStartAck = false;
                MGCmdSender.instance.SendCommand( (byte)MGProtocol.BONUS2_START_REQUEST, null );
                while( !m_beRecvStartAck )
                    yield return 0;
            }
            else
                m_beSkipSendStartReq = false;

            bool beTake = false;
            beTake = false;
            bool beUserAck;
            // Each pass is one retry: request, dropped play point, spin ack, magician and cloth
            // animations, then the result branch.
            do
            {
                HideWinNumber();

                // 先发送spin点击
                m_beRecvSpinAck = false;
                MGCmdSender.instance.SendCommand( (byte)MGProtocol.BONUS2_RETRY_REQUEST, null );
                SoundPlayer.Play( Sound.instance.SD_02JPup3_01, false );
                // The play-point drop runs before the ack wait, so the animation overlaps the
                // server round trip.
                yield return m_playPoints.PlayDropOne();
                while( !m_beRecvSpinAck )
                    yield return 0;

                // 播放魔术师翻面的动画
                m_magicanAction.ResetAnimationFrames( MAGICAN_ACTION_TURN_BACK );
                m_magicanAction.SetBeginIndex( 0 );
                m_magicanAction.Show( true );
                m_magicanAction.Play( 1 );
                while( m_magicanAction.isPlaying )
                    yield return 0;

                // 下幕布
                m_magicanAction.ResetAnimationFrames( MAGICAN_ACTION_CALL_CLOTH_DOWN );
                m_magicanAction.SetBeginIndex( 0 );
                m_magicanAction.Show( true );
                m_magicanAction.Play( 1 );
                while( m_magicanAction.isPlaying )
                    yield return 0;
                yield return _ClothDown();

                // 等待200ms
                yield return new waitTime( 200 );

                // 显示魔术师抽签动作
                m_magicanAction.ResetAnimationFrames( MAGICAN_ACTION_PLAY_MAGIC );
                m_magicanAction.SetBeginIndex( 0 );
                m_magicanAction.Show( true );
                m_magicanAction.Play( 1 );

                bool bePlaySound = true;
                while( m_magicanAction.isPlaying )
                {
                    if( bePlaySound && m_magicanAction.curFrameName == "magicanAction_048" )
                    {
                        bePlaySound = false;
                        SoundPlayer.Play( Sound.instance.SD_37EFX_01, false );
                    }
                    yield return 0;
                }

                // 等待200ms
                yield return new waitTime( 200 );

                // 显示中奖符号
                foreach( var s in m_symbols )
                    s.gameObject.SetActive( false );
                // The spin type indexes both m_symbols and the odds list, so it must be valid in
                // both.
                m_symbols[MG_GameApp.instance.m_cmdBonus2SpinAck.m_type].gameObject.SetActive( true );

                // 判断中了什么结果
                if( MG_GameApp.instance.m_cmdBonus2SpinAck.m_type == 0 )
                {
                    // 卷幕布
                    yield return _ClothUp();

                    // 等待秀出符号后等幕布升起才播放数字跳动
                    yield return new waitTime( CLOTH_OFFSET_Y );

                    SoundPlayer.Play( Sound.instance.SD_51finish_01, false );
                    m_oddsTable.PlayFlash( MG_GameApp.instance.m_cmdBonus2SpinAck.m_type );

                    // 显示中奖数字
                    yield return _ShowWinNumber();
                    yield return new waitTime( CLOTH_OFFSET_Y );

                    // 播放女郎退场动画
                    m_magicanAction.Show( false );
                    m_girlAction.ResetAnimationFrames( GIRL_ACTION_END );
                    m_girlAction.SetBeginIndex( 0 );
                    m_girlAction.Show( true );
                    m_girlAction.Play( 1 );
                    while( m_girlAction.isPlaying )
                        yield return 0;

                    // 收线
                    m_beRecvTakeAck = false;
                    MGCmdSender.instance.SendCommand( (byte)MGProtocol.BONUS2_TAKE_REQUEST, null );
                    yield return new waitTime( 300 );

                    // 女郎摆出胜利姿势
                    m_playGirlWinPosJob = psJob.AddJob( _PlayGirlWinPose(), true );
                    yield return new waitTime( 1500 );

                    // 结束
                    beTake = true;
                    // beTake is already true, so the loop ends once the take ack arrives.
                    while( !m_beRecvTakeAck )
                        yield return 0;
                }
                else
                {
                    // 魔术师结束动画
                    m_magicanAction.ResetAnimationFrames( MAGICAN_ACTION_END );
                    m_magicanAction.SetBeginIndex( 0 );
                    m_magicanAction.Show( true );
                    // When the end animation finishes, the callback leaves the magician on the
                    // turn-back frames, ready for the next pass.
                    m_magicanAction.Play( 1, () =>
                    {
                        m_magicanAction.ResetAnimationFrames( MAGICAN_ACTION_TURN_BACK );
                        m_magicanAction.SetBeginIndex( 0 );
                        m_magicanAction.Show( true );
                    } );

                    // 卷幕布
                    yield return _ClothUp();

                    // 等幕布升起才播放数字跳动
                    yield return new waitTime( 600 );

                    SoundPlayer.Play( Sound.instance.SD_40Win_01, false );
                    // 显示中奖数字
                    yield return _ShowWinNumber();

                    // 调出所有中奖符号
                    m_oddsTable.PlayFlash( MG_GameApp.instance.m_cmdBonus2SpinAck.m_type );

                    // 等待1.4秒
                    yield return new waitTime( 1400 );

                    // 如果没有频繁，才弹出重玩/领取界面
                    if( !MG_GameApp.instance.m_cmdBonus2SpinAck.m_beStop )
                    {
	                    // 弹出重玩/领取界面
	                    yield return m_takeRetry.PlayShowBoard();
	                    beUserAck = false;
	                    beUserAck = false;
	                    // Only the first selection counts; later calls return early, so a click
	                    // and ForceTake cannot both change beTake.
	                    m_takeRetry.PlayWaitSelect( ( bool beTakeClick ) =>
	                    {
	                        if( beUserAck )
	                            return;
	                        beUserAck = true;
	                        beTake = beTakeClick;
	                    }, ( MG_GameApp.instance.m_cmdBonus2SpinAck.m_type == 4 ), false );
	                    // Ten-second countdown measured with Time.deltaTime; ForceTake is called
	                    // once when it crosses zero, but the loop still ends only when the
	                    // selection callback sets beUserAck.
	                    float countDownTime = 10;
	                    while( !beUserAck  )
	                    {
	                        // 做倒计时
	                        if( countDownTime > 0 )
	                        {
	                            countDownTime -= Time.deltaTime;
	                            // 倒计时结束，自动收线
	                            if( countDownTime <= 0 )
	                                m_takeRetry.ForceTake();
	                        }
	                            
	                        yield return 0;
	                    }

	                    if( beTake )
	                    {
	                        // The take request goes out before the board hides, so the round trip
	                        // overlaps the hide animation and the 900 ms wait.
	                        m_beRecvTakeAck = false;
	                        MGCmdSender.instance.SendCommand( (byte)MGProtocol.BONUS2_TAKE_REQUEST, null );
	                    }
	                    yield return m_takeRetry.PlayHideBoard();
	                    yield return new waitTime( 900 );

	                    if( beTake )
	                    {
	                        while( !m_beRecvTakeAck )
	                            yield return 0;
	                    }
                	}
                	else // 频繁
                	{
                		// The loop ends after a one-second pause.
                		beTake = true;

                		// 等1秒再收线
                		yield return new waitTime( 1000 );
                	}
                }
            } while( !beTake );

            // Same product as the displayed number; for example, odds 5 and a bet of 20 give 100,
            // and a main-game total of 40 makes totalWin 140.
            int bonusWin = MG_GameApp.instance.m_cmdOddsListAck.m_bonus2Odds[MG_GameApp.instance.m_cmdBonus2SpinAck.m_type] * MG_GameApp.instance.mainGameStage.totalBet;
            int totalWin = bonusWin + MG_GameApp.instance.mainGameStage.totalWin;

            MG_GameApp.instance.btnBarCtl.AddSlotBarWinMoney( bonusWin, false );

            yield return new waitTime( 2000 );

            // m_playGirlWinPosJob holds a job only if the type 0 branch ran in this call;
            // otherwise it is still null from the reset at the start of _Run.
            psJob.RemoveJob( m_playGirlWinPosJob );

            // The panel is hidden inside the fade callback, so it stays visible until the fade
            // covers it.
            yield return MG_GameApp.instance.mainGameStage.OtherGameBlackFadeInAndBackToMainGame( totalWin, ()=> 
            { 
                m_srcPanel.SetActive( false );
            }, true );
        }

        /// <summary>
        /// Both hooks are empty; the round is driven by the _Run job, not by per-frame stage
        /// updates.
        /// </summary>
        public void EndStage()
        {
        }

        public void UpdateStage()
        {
        }

        /// <summary>
        /// Maps server responses to flags polled by _Run; unlisted command types are ignored.
        /// </summary>
        public void OnCommand( Command cmd )
        {
            switch( (MGProtocol)cmd.type )
            {
                case MGProtocol.BONUS2_START_RESPONSE:
                    {
                        m_beRecvStartAck = true;
                        Utility.Log( "recv bonus2 start ack" );
                    }
                    break;
                case MGProtocol.BONUS2_RETRY_RESPONSE:
                    {
                        var a = new Cmd_Bonus2SpinAck();
                        a.Unserialize( cmd );
                        // The result is stored before the ack flag is set, so _Run reads the new
                        // spin data when it resumes.
                        MG_GameApp.instance.m_cmdBonus2SpinAck = a;
                        Utility.Log( "recv bonus2 spin ack", a );
						UnityEngine.Debug.Log("bonus2 spin ack, data: " + TraceLog.toStr(a));
                        m_beRecvSpinAck = true;
                    }
                    break;
                case MGProtocol.BONUS2_TAKE_RESPONSE:
                    {
                        Utility.Log( "recv bonus2 take ack" );
                        m_beRecvTakeAck = true;
                    }
                    break;
                case MGProtocol.BROADCAST_JP:
                    {
                        // Jackpot broadcasts are handled by the main stage even while the bonus
                        // runs.
                        MG_GameApp.instance.mainGameStage.OnRecvBroadcastJP( cmd );
                    }
                    break;
            }
        }

        /// <summary>
        /// Bound in _Run as bar callbacks, so these buttons do nothing during the bonus.
        /// </summary>
        private void _OnSpinBtnClick( int totalBet )
        {
        }

        private void _OnTakeBtnClick() { }

        /// <summary>
        /// Only handler here with an effect; it releases the start wait in _Run.
        /// </summary>
        private void _OnStartBtnClick()
        {
            m_beStartBtnClick = true;
        }

        private void _OnInfoBtnClick() { }
        private void _OnHomeBtnClick() { }
        private void _OnAddBtnClick() { }
        private void _OnSubBtnClick() { }

        /// <summary>
        /// Auto mode changes are ignored during the bonus round.
        /// </summary>
        private void OnAutoModeChange( bool beAuto )
        {

        }
    }
}
