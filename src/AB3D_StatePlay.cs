/*
 * Runs the draw phase of one round as a per-frame state machine. Once enabled, Update dispatches
 * on m_sStu through INIT, ANALYSIS_RESULT, WAIT_PLAY_FINISH, SHOW_RESULT, WAIT_SEND_DRAW_ACK and
 * WAIT_RECV_RESULTING, and each handler advances the state itself. _analysisResult reads the prize
 * type from AnimalBand3D_GameData.m_prizeInfo and starts that prize's stage presentation; for
 * several special prizes it hands StopAnimalStageRotate or FreeGameFinish to the matching game
 * controller as a completion callback. _waitPlayFinish polls the stage rotate tools every frame
 * until the presentation is over. A delayed drawing acknowledgement is then sent, and the machine
 * stops at NEXT_STATE once the resulting callback has set m_bRecvResulting.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class AB3D_StatePlay : MonoBehaviour {
	// --- [ Enums ] ---
	// 狀態
	public enum State {
		/// <summary>
		/// Update has a case only for INIT through WAIT_RECV_RESULTING, so while the state is NONE,
		/// WAIT or NEXT_STATE each frame does nothing.
		/// </summary>
		NONE = 0					// 無動作(預設狀態)
		, WAIT						// 等待
		, INIT						// 初始化狀態
		, ANALYSIS_RESULT			// 解析結果
		, WAIT_PLAY_FINISH			// 等待表演結束
		, SHOW_RESULT				// 顯示結果
		, WAIT_SEND_DRAW_ACK		// 報送Draw_Ack
		, WAIT_RECV_RESULTING		// 等待Resulting
		, NEXT_STATE				// 下一個狀態
	}
    // --- [ Members ] ---
	// 狀態
	[HideInInspector]
	public State m_sStu;
	/// <summary>
	/// Every transition in this class first copies the outgoing m_sStu here, so this holds the
	/// state that was left most recently.
	/// </summary>
	[HideInInspector]
	public State m_sBefStu;
	// 參數
	private readonly float DEF_WAIT_TO_RESULTING = 6.0f; 

    // --- [ flag member ] ---
    private bool _bCanPlayWinColorVoice = false;       // 表演結束聲音隔離旗標
    /// <summary>
    /// These two one-shot flags are re-armed by _analysisResult. They let the per-frame polling in
    /// _waitPlayFinish play the colour voice and change the background once, even though the
    /// surrounding condition stays true over many frames.
    /// </summary>
    private bool _bCanChangeBackGroundColor = false;   // 換背景隔離旗標
	/// <summary>
	/// Set by _waitPlayFinish, or by FreeGameFinish for the free-light prize. It gates the move to
	/// SHOW_RESULT and is reset only by clear.
	/// </summary>
	private bool m_bShowResultOK = false;     // 顯示結果旗標
	private AB3D_GlobalResource GlobalResource = null;
	/// <summary>
	/// Set by the resulting callback, which is subscribed in Start and so can fire in any state.
	/// Only WAIT_RECV_RESULTING reads it, and clear resets it.
	/// </summary>
	private bool m_bRecvResulting = false;
	/// <summary>
	/// Holds the pending acknowledgement coroutine so that clear can stop it before it fires.
	/// </summary>
	private IEnumerator m_delay = null;

    #region [ Function member ]
    #region MonoBehaviour
	void Start () {
		GlobalResource = AB3D_GlobalResource.Instance;
		// The subscription is made once in Start and not in OnEnable, so the flag can be set even
		// while this component is disabled.
		AnimalBand3D_Join_Recv.Instance.dgResulting += onRecv_GAME_RESULTING;
		// Disabling the component here triggers OnDisable and therefore clear, which leaves the
		// state at NONE. The component then stays idle until something enables it.
		enabled = false;
	}
    
	void Update () {
		switch(m_sStu){
		case State.INIT				: _init() ; break;	// 初始化( 啟用 / 更新元件 /  恢復上一回合資訊(大小輪)... 等等
		case State.ANALYSIS_RESULT	: _analysisResult() ; break;// 解析結果
		case State.WAIT_PLAY_FINISH	: _waitPlayFinish() ; break;// 等待表演結束
		case State.SHOW_RESULT		: _showResult() ; break;// 顯示結果
		case State.WAIT_SEND_DRAW_ACK : _waitSendDrawAck() ; break; // 等待送 Drawing_Ack
		case State.WAIT_RECV_RESULTING	: _waitRecvResulting() ; break; // 等待接收 RESULT_RESULTING
		}
	}
    #endregion

    #region 共用Function

	/// <summary>
	/// Each enable starts a fresh pass. The INIT handler runs on the next Update.
	/// </summary>
	void OnEnable(){
		m_sStu = State.INIT;
	}

	void OnDisable(){
		clear();
	}

	// 清除狀態
	public void clear(){
		m_sBefStu = m_sStu;
		m_sStu = State.NONE;
		m_bRecvResulting = false;
		m_bShowResultOK = false;
		// Stopping the pending coroutine keeps a Drawing_Ack from being sent after the phase has
		// been left.
		if( m_delay != null ){
			StopCoroutine( m_delay );
			m_delay = null;
		}
		// This stops the countdown that _init starts.
		GlobalResource.TimeOutChk.Stop ();
	}

	// 初始化
	private void _init(){
        trace("### PlayState ###");
		// The state advances before the work is done, so _init runs for exactly one frame.
		m_sBefStu = m_sStu;
		m_sStu = State.ANALYSIS_RESULT;
        
		AB3D_BetBarBtnMgr obj = GlobalResource.BetPanelMgr.m_betBarMgr;
		// When the final bet failed, the bet total is zeroed and the bet result message is shown
		// with false. Otherwise the message is hidden.
		if( !AnimalBand3D_GameData.m_bFinalBetErr )
		{
			obj.unShowBetResultMsg();
		}
		else
		{
			obj.totalBet = 0;
			obj.showBetResultMsg(false);
		}
		// Starts the "SpinState" timeout countdown with 600 and DEF_DELAY_SPIN_WAIT_ADD; clear
		// stops it when the phase ends.
		GlobalResource.TimeOutChk.StartCD(600, GlobalResource.TimeOutChk.DEF_DELAY_SPIN_WAIT_ADD, "SpinState");
	}

    // 解析結果
	private void _analysisResult()
	{
        // These two calls run for every prize type, including an unrecognised one.
        GlobalResource._animalStageController.AllAnimalAnimOff ();
        GlobalResource._aB3D_WheelHnd.StartSpin();
        
		// Branches on prize types 1 to 6. Any other value only logs an error; _waitPlayFinish's
		// final else then sets m_bShowResultOK at once, so the round still moves on.
		if( AnimalBand3D_GameData.m_prizeInfo.m_prizeType == 1 )
        {//--- 一般獎 ---//
            trace( "********* 一般獎 !!!  m_resultAnimal = " + AnimalBand3D_GameData.m_prizeInfo.m_resultAnimal +
                                         " , m_resultColor = " + AnimalBand3D_GameData.m_prizeInfo.m_resultColor +
                                         " , m_arrowIndex = " + AnimalBand3D_GameData.m_prizeInfo.m_arrowIndex +
                                         " , m_animalPosOffset = " + AnimalBand3D_GameData.m_prizeInfo.m_animalPosOffset + " *********");
            
            GlobalResource._animalBand3D_SoundMgr.PlayStageRotateSound();        

            int offset = AnimalBand3D_GameData.m_prizeInfo.m_animalPosOffset;
            int index = AnimalBand3D_GameData.m_prizeInfo.m_arrowIndex;

			GlobalResource._stageBackGround.SetDrawing();
            // The offset becomes an angle at 15 per position. For example, an offset of 3 gives
            // 45.
            GlobalResource._animalStageController._animalRotateAngle = offset * 15;
            // The modulo is applied before the multiplication, so an arrow index of 0 gives 0
            // rather than a full turn. For example, with AnimalMaxNum of 24 and an index of 5, (24
            // - 5) % 24 * 15 = 285.
            GlobalResource._animalStageController._pointRotateAngle = ( AnimalBand3D_GameData.AnimalMaxNum - index ) % AnimalBand3D_GameData.AnimalMaxNum * 15;
            
			GlobalResource._animalStageController.StopBettingRce();
            // For the normal prize the stop is scheduled right away. Types 3, 5 and 6 instead pass
            // StopAnimalStageRotate as a completion callback to their game controller.
            StopAnimalStageRotate();
        }
        else if( AnimalBand3D_GameData.m_prizeInfo.m_prizeType == 2 )
        {//--- 顏色獎 ---//
            trace( "********* 顏色獎 !!! *********");
            GlobalResource._animalBand3D_SoundMgr.DelayPlay( GlobalResource._animalBand3D_SoundMgr._colorSpeaker , 0.5f );
            GlobalResource._animalBand3D_SoundMgr.DelayPlay( GlobalResource._animalBand3D_SoundMgr._colorGameBGM , 0.5f , true );

            int offset = AnimalBand3D_GameData.m_prizeInfo.m_animalPosOffset;
            int index = AnimalBand3D_GameData.m_prizeInfo.m_arrowIndex;

			GlobalResource._stageBackGround.SetDrawing();
            GlobalResource._animalStageController._animalRotateAngle = offset * 15;
            GlobalResource._animalStageController._pointRotateAngle = ( AnimalBand3D_GameData.AnimalMaxNum - index ) % AnimalBand3D_GameData.AnimalMaxNum * 15;
            
			GlobalResource._animalStageController.StopBettingRce();
            GlobalResource._animalStageController.SetColorGameFinishAnimalJump();
            
            GlobalResource._animalBand3D_ColorGame.RunColorGame();
            StopAnimalStageRotate();
        }
        else if(AnimalBand3D_GameData.m_prizeInfo.m_prizeType == 3 )
        {//--- 動物獎 ---//        
            trace( "********* 動物獎 !!! *********");    
            GlobalResource._animalBand3D_SoundMgr.DelayPlay( GlobalResource._animalBand3D_SoundMgr._thunderLighting , 0.5f );
            GlobalResource._animalBand3D_SoundMgr.DelayPlay( GlobalResource._animalBand3D_SoundMgr._animalGameBGM , 0.5f , true );

            int offset = AnimalBand3D_GameData.m_prizeInfo.m_animalPosOffset;
            int index = AnimalBand3D_GameData.m_prizeInfo.m_arrowIndex;

			GlobalResource._stageBackGround.SetDrawing();
            GlobalResource._animalStageController._animalRotateAngle = offset * 15;
            GlobalResource._animalStageController._pointRotateAngle = ( AnimalBand3D_GameData.AnimalMaxNum - index ) % AnimalBand3D_GameData.AnimalMaxNum * 15;
            
			GlobalResource._animalStageController.StopBettingRce();
            GlobalResource._animalStageController.SetAnimalGameFinishAnimalJump();
            
            // Plain assignment replaces any earlier callback instead of adding to it.
            GlobalResource._animalBand3D_AnimalGame.dgRunAnimalGameComplete = StopAnimalStageRotate;
            GlobalResource._animalBand3D_AnimalGame.RunAnimalGame();
        }
        else if(AnimalBand3D_GameData.m_prizeInfo.m_prizeType == 4 )
        {//--- 送燈獎 ---//
            trace( "********* 送燈獎 !!! *********");
            GlobalResource._animalBand3D_SoundMgr.DelayPlay( GlobalResource._animalBand3D_SoundMgr._drum , 0.5f );
            GlobalResource._animalBand3D_SoundMgr.DelayPlay( GlobalResource._animalBand3D_SoundMgr._freeGameBGM , 0.5f , true );
            
			GlobalResource._stageBackGround.SetDrawing();
			GlobalResource._animalStageController.StopBettingRce();
			
            // The free-light prize sets no rotate angles and schedules no wheel stop. The round
            // ends only when the free game calls FreeGameFinish.
            GlobalResource._animalBand3D_FreeGame.dgRunFreeGameComplete = FreeGameFinish;
            GlobalResource._animalBand3D_FreeGame.RunFreeGame();                       
        }
        else if(AnimalBand3D_GameData.m_prizeInfo.m_prizeType == 5 )
        {//--- 倍數獎 ---//    
            trace( "********* 倍數獎 !!!  m_resultAnimal = " + AnimalBand3D_GameData.m_prizeInfo.m_resultAnimal +
                                         " , m_resultColor = " + AnimalBand3D_GameData.m_prizeInfo.m_resultColor + 
                                         " , m_extraOddsPrizeOdds = " + AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_extraOddsPrizeOdds );
            GlobalResource._animalBand3D_SoundMgr.DelayPlay( GlobalResource._animalBand3D_SoundMgr._partyBall , 0.5f );
            GlobalResource._animalBand3D_SoundMgr.DelayPlay( GlobalResource._animalBand3D_SoundMgr._extraOddsGameBGM , 0.5f , true );

            int offset = AnimalBand3D_GameData.m_prizeInfo.m_animalPosOffset;
            int index = AnimalBand3D_GameData.m_prizeInfo.m_arrowIndex;

			GlobalResource._stageBackGround.SetDrawing();
            GlobalResource._animalStageController._animalRotateAngle = offset * 15;
            GlobalResource._animalStageController._pointRotateAngle = ( AnimalBand3D_GameData.AnimalMaxNum - index ) % AnimalBand3D_GameData.AnimalMaxNum * 15;
            
			GlobalResource._animalStageController.StopBettingRce();
            GlobalResource._extraOddsController.dgRunExtraOddsComplete = StopAnimalStageRotate;
            GlobalResource._extraOddsController.RunExtraOddsProcess();
        }
        else if( AnimalBand3D_GameData.m_prizeInfo.m_prizeType == 6 )
        {//--- bonus獎(幸運轉輪) ---//
            trace( "********* bonus獎(幸運轉輪) !!! *********");
            GlobalResource._animalBand3D_SoundMgr.DelayPlay( GlobalResource._animalBand3D_SoundMgr._luckyWheel , 0.5f );
            GlobalResource._animalBand3D_SoundMgr.DelayPlay( GlobalResource._animalBand3D_SoundMgr._bonusGameBGM , 0.5f , true );

            int offset = AnimalBand3D_GameData.m_prizeInfo.m_animalPosOffset;
            int index = AnimalBand3D_GameData.m_prizeInfo.m_arrowIndex;

			GlobalResource._stageBackGround.SetDrawing();
            GlobalResource._animalStageController._animalRotateAngle = offset * 15;
            GlobalResource._animalStageController._pointRotateAngle = ( AnimalBand3D_GameData.AnimalMaxNum - index ) % AnimalBand3D_GameData.AnimalMaxNum * 15;
            
			GlobalResource._animalStageController.StopBettingRce();
            GlobalResource._animalBand3D_BonusGame.dgRunBonusGameComplete = StopAnimalStageRotate;
            GlobalResource._animalBand3D_BonusGame.RunBonusGame();
        }
        else
        {
            trace("********* 錯誤獎項 !!! *********", true, DebugConsole.MessageType.ERROR );
        }
        
        // The one-shot flags are re-armed after the branch so that _waitPlayFinish can use them
        // once in this round.
        _bCanPlayWinColorVoice = true;
        _bCanChangeBackGroundColor = true;
        
		m_sBefStu = m_sStu;
		m_sStu = State.WAIT_PLAY_FINISH;
        trace("m_sStu = State.WAIT_PLAY_FINISH 等待停輪OK");
	}

    // 一般獎項( 開獎OK )
    private IEnumerator _normalWinStop( float delaytime )
    {
        yield return new WaitForSeconds( delaytime );
        
        // After waiting delaytime seconds, this runs the same stop sequence as
        // StopAnimalStageRotate.
        List<sbyte> _result = new List<sbyte>();
        _result.Add( AnimalBand3D_GameData.m_prizeInfo.m_pokerPrize );
        StartCoroutine( GlobalResource._aB3D_WheelHnd.StopSpin( 4.0f , _result , GlobalResource.PokerReelStopCB ) );
        
		GlobalResource._animalStageController._animalRotateTool.SetPlay( false );
        GlobalResource._animalStageController._pointRotateTool.SetPlay( false );
    }
    
    // 其他特殊獎項( 開獎OK )
    public void StopAnimalStageRotate()
    {
        // The wheel stop receives a one-element list holding m_pokerPrize, a duration of 4.0 and
        // PokerReelStopCB. The coroutine runs on this component.
        List<sbyte> _result = new List<sbyte>();
        _result.Add( AnimalBand3D_GameData.m_prizeInfo.m_pokerPrize );
        StartCoroutine( GlobalResource._aB3D_WheelHnd.StopSpin( 4.0f , _result , GlobalResource.PokerReelStopCB ) );

		// _waitPlayFinish waits for isPlay() on both of these tools to report false before it
		// finishes the presentation.
		GlobalResource._animalStageController._animalRotateTool.SetPlay( false );
        GlobalResource._animalStageController._pointRotateTool.SetPlay( false );
    }
    
    // 送燈獎 動畫表演結束
    public void FreeGameFinish()
    {
        // This is the only way the free-light prize sets the flag, because _waitPlayFinish has an
        // empty branch for type 4.
        m_bShowResultOK = true;
    }

    // 等待表演結束
	private void _waitPlayFinish()
	{
        // Called every frame in WAIT_PLAY_FINISH. Each prize branch first reacts to the arrow
        // stopping, then to both the arrow and the stage stopping.
        if( AnimalBand3D_GameData.m_prizeInfo.m_prizeType == 1 )
        {//--- 一般獎 ---//
            // While the arrow is stopped the dish flashes on each frame. The colour voice plays
            // only on the first such frame because the flag is then cleared.
            if( !GlobalResource._animalStageController._pointRotateTool.isPlay() )//箭頭停住後燈光閃爍
            {
                GlobalResource._animalStageController.LightDishFlash();//閃燈
                
                if( _bCanPlayWinColorVoice )
                {
                    GlobalResource.PlayWinColorVoice( AnimalBand3D_GameData.m_prizeInfo.m_resultColor );//顏色聲音
                    _bCanPlayWinColorVoice = false;
                }
            }

            if( !GlobalResource._animalStageController._animalRotateTool.isPlay()
                &&
                !GlobalResource._animalStageController._pointRotateTool.isPlay() )//轉輪和箭頭都停下來
            {
                // For this prize, setting the flag also moves the state at the end of this same
                // call, so this block runs only once.
                m_bShowResultOK = true;

                GlobalResource.PlayWinAnimalVoice( AnimalBand3D_GameData.m_prizeInfo.m_resultAnimal );//動物聲音
                GlobalResource.PlayWinAnimalBark( AnimalBand3D_GameData.m_prizeInfo.m_resultAnimal );
                GlobalResource._animalStageController.ReadyShowResult();//開始舞台變色、燈光變色、閃燈
                
                GlobalResource._animalStageController.LightDishFlash( true );
                GlobalResource._animalStageController.MoveWinAnimalIn();//動物舞台入位
                
                GlobalResource._stageBackGround.RotateStop();//背景變色
            }
        }
        else if( AnimalBand3D_GameData.m_prizeInfo.m_prizeType == 2 )
        {//--- 顏色獎 ---//
            if( !GlobalResource._animalStageController._pointRotateTool.isPlay() )//箭頭停住後燈光閃爍
            {
                GlobalResource._animalStageController.LightDishFlash();//閃燈
                
                if( _bCanPlayWinColorVoice )
                {
                    GlobalResource.PlayWinColorVoice( AnimalBand3D_GameData.m_prizeInfo.m_resultColor );//顏色聲音
                    _bCanPlayWinColorVoice = false;
                }
            }
            
            if( !GlobalResource._animalStageController._animalRotateTool.isPlay()
                &&
                !GlobalResource._animalStageController._pointRotateTool.isPlay() )//轉輪和箭頭都停下來
            {
                GlobalResource._animalStageController.LightDishFlash( true );
                
                // This block may repeat over several frames until ColorGameFinishAnimalJump
                // returns true, so the flag keeps the background change to a single call.
                if( _bCanChangeBackGroundColor )
                {
                    GlobalResource._stageBackGround.RotateStop( AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_colorPrizeColor );//背景變色
                    _bCanChangeBackGroundColor = false;
                }

                if( GlobalResource._animalStageController.ColorGameFinishAnimalJump() )
                {
                    m_bShowResultOK = true;
                }
            }
        }
        else if( AnimalBand3D_GameData.m_prizeInfo.m_prizeType == 3 )
        {//--- 動物獎 ---//
            if( !GlobalResource._animalStageController._pointRotateTool.isPlay() )//箭頭停住後燈光閃爍
            {
                GlobalResource._animalStageController.LightDishFlash();//閃燈
                
                if( _bCanPlayWinColorVoice )
                {
                    // The animal prize takes its colour from the stage controller and not from
                    // m_resultColor.
                    GlobalResource.PlayWinColorVoice( GlobalResource._animalStageController.GetAnimalGamePointColor() );//顏色聲音
                    _bCanPlayWinColorVoice = false;
                }
            }
            
            if( !GlobalResource._animalStageController._animalRotateTool.isPlay()
                &&
                !GlobalResource._animalStageController._pointRotateTool.isPlay() )//轉輪和箭頭都停下來
            {
                if( _bCanChangeBackGroundColor )
                {
                    GlobalResource._stageBackGround.RotateStop( GlobalResource._animalStageController.GetAnimalGamePointColor() );//背景變色
                    _bCanChangeBackGroundColor = false;
                }
                
                GlobalResource._animalStageController.LightDishFlash( true );
                
                // The state changes at the end of this call, so ChangeStageOut is started only
                // once.
                if( GlobalResource._animalStageController.AnimalGameFinishAnimalJump() )
                {
                    StartCoroutine(GlobalResource._animalBand3D_AnimalGame.ChangeStageOut( 1.0f ) );
                    m_bShowResultOK = true;
                }
            }
        }
        else if( AnimalBand3D_GameData.m_prizeInfo.m_prizeType == 4 )
        {//--- 送燈獎 ---// 
        }
        else if( AnimalBand3D_GameData.m_prizeInfo.m_prizeType == 5 )
        {//--- 倍數獎 ---//
            if( !GlobalResource._animalStageController._pointRotateTool.isPlay() )//箭頭停住後燈光閃爍
            {
                GlobalResource._animalStageController.LightDishFlash();//閃燈
                
                if( _bCanPlayWinColorVoice )
                {
                    GlobalResource.PlayWinColorVoice( AnimalBand3D_GameData.m_prizeInfo.m_resultColor );//顏色聲音
                    _bCanPlayWinColorVoice = false;
                }
            }

            if( !GlobalResource._animalStageController._animalRotateTool.isPlay()
                &&
                !GlobalResource._animalStageController._pointRotateTool.isPlay() )//轉輪和箭頭都停下來
            {
                m_bShowResultOK = true;

                GlobalResource.PlayWinAnimalVoice( AnimalBand3D_GameData.m_prizeInfo.m_resultAnimal );//動物聲音
                GlobalResource.PlayWinAnimalBark( AnimalBand3D_GameData.m_prizeInfo.m_resultAnimal );
                GlobalResource._animalStageController.ReadyShowResult();//開始舞台變色、燈光變色、閃燈
                
                GlobalResource._animalStageController.LightDishFlash( true );
                GlobalResource._animalStageController.MoveWinAnimalIn();//動物舞台入位
                
                GlobalResource._stageBackGround.RotateStop();//背景變色
            }
        }
        else if( AnimalBand3D_GameData.m_prizeInfo.m_prizeType == 6 )
        {//--- bonus獎(幸運轉輪) ---//
            if( !GlobalResource._animalStageController._pointRotateTool.isPlay() )//箭頭停住後燈光閃爍
            {
                GlobalResource._animalStageController.LightDishFlash();//閃燈
                
                if( _bCanPlayWinColorVoice )
                {
                    GlobalResource.PlayWinColorVoice( AnimalBand3D_GameData.m_prizeInfo.m_resultColor );//顏色聲音
                    _bCanPlayWinColorVoice = false;
                }
            }
            
            if( !GlobalResource._animalStageController._animalRotateTool.isPlay()
                &&
                !GlobalResource._animalStageController._pointRotateTool.isPlay() )//轉輪和箭頭都停下來
            {
                m_bShowResultOK = true;

                GlobalResource.PlayWinAnimalVoice( AnimalBand3D_GameData.m_prizeInfo.m_resultAnimal );//動物聲音
                GlobalResource.PlayWinAnimalBark( AnimalBand3D_GameData.m_prizeInfo.m_resultAnimal );
                GlobalResource._animalStageController.ReadyShowResult();//開始舞台變色、燈光變色、閃燈
                
                GlobalResource._animalStageController.LightDishFlash( true );
                GlobalResource._animalStageController.MoveWinAnimalIn();//動物舞台入位
                
                GlobalResource._stageBackGround.RotateStop();//背景變色
            }
        }
        else
        {
            // An unrecognised prize type skips the presentation and goes straight to showing the
            // result.
            m_bShowResultOK = true;            
        }

		if( m_bShowResultOK ) {
			m_sBefStu = m_sStu;
			m_sStu = State.SHOW_RESULT;
		}
	}

	// 顯示結果
	private void _showResult(){
		// _waitPlayFinish has already set the flag before entering this state, so this normally
		// passes through within one frame.
		if(m_bShowResultOK){
			m_sBefStu = m_sStu;
			m_sStu = State.WAIT_SEND_DRAW_ACK;
		}
	}

	// 等待送 Drawing_Ack
	private void _waitSendDrawAck(){
		m_sBefStu = m_sStu;
		// The state changes before the coroutine starts, so only one acknowledgement coroutine is
		// started per round.
		m_sStu = State.WAIT_RECV_RESULTING;
		m_delay = _waitToSendDrawAck();
		StartCoroutine( m_delay );
	}
	private IEnumerator _waitToSendDrawAck(){
		// The Drawing_Ack is sent only after DEF_WAIT_TO_RESULTING (6 seconds).
		yield return new WaitForSeconds(DEF_WAIT_TO_RESULTING);
		AnimalBand3D_Join_Send.Instance.Send_Drawing_Ack();
		StopCoroutine( m_delay );
		m_delay = null;
	}

	// 等待接收 RESULT_RESULTING
	private void _waitRecvResulting(){
		// Reaching NEXT_STATE depends only on the resulting packet, whether it arrived before this
		// state or during it.
		if (m_bRecvResulting) {
			m_sBefStu = m_sStu;
			m_sStu = State.NEXT_STATE;
		}
	}
    #endregion

    #region 共用Function

    // === 接收參數解析=== //
    // --- 接收開獎封包 ---
	public void onRecv_GAME_RESULTING(){
		m_bRecvResulting = true;
	}
    		
	#endregion
    
    #region 共用Function
	// 追蹤訊息
	private void trace(string msg,bool bShowTime=true, DebugConsole.MessageType msgType=DebugConsole.MessageType.NORMAL){
		// With bShowTime set, the local time is put in front of the message. The text goes both to
		// the Unity log as a warning and to DebugConsole at the given type.
		string _msg = (bShowTime?DateTime.Now+" ":string.Empty)+msg;
		Debug.LogWarning( _msg );
		DebugConsole.Log( _msg , msgType);
	}

    #endregion
    #endregion
}
