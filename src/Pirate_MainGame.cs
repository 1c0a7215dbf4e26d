/*
 * Runs the main slot game as a per-frame state machine. Update dispatches on m_sStu, and each
 * state method polls flags that the network and UI callbacks set, then moves to the next state. A
 * round runs from the join wait through INIT, the spin click, the spin request and ack, the reel
 * stop, and the settle request and ack. It then shows the paylines and branches to a win
 * animation, the bonus, the jackpot game or money rolling before returning to INIT. The join, spin
 * and settle receive callbacks only set booleans, and _initFlag clears those flags at every INIT.
 */
using UnityEngine;
using System.Collections;
using lannelio;

using Pirate;

public class Pirate_MainGame : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, so it points at whichever instance woke last.
	/// </summary>
	private static Pirate_MainGame m_Instance;
	public UILabel m_txtLines;
	
	// Local State
	private enum State {
		NONE = -1,
		/// <summary>
		/// WAIT has no handler in Update; states switch to it first so they do nothing on later
		/// frames until a new state is chosen.
		/// </summary>
		WAIT = 0,
		WAIT_JOIN_LOBBY_COMPLETE,
		INIT,
		WAIT_SPIN_CLICK,
		WAIT_SPIN_ACK,
		DO_STOP,
		SEND_SETTLE,
		WAIT_SETTLE_ACK,
		SHOW_RESULT,
		INTO_BONUS,
		CHECK_BONUS_END,
		INTO_JP,
		CHECK_JP_END,
		SHOW_YOU_WIN,
		WAIT_MONEY_ROLLING
	};
	
	private string m_szBefMsg = string.Empty;
	/// <summary>
	/// Starts at NONE so Update does nothing until Start moves it to WAIT_JOIN_LOBBY_COMPLETE.
	/// </summary>
	private State m_sStu = State.NONE;
	
	// Local Flags
	private bool m_bJoinComplete = false;
	/// <summary>
	/// Set by _onRecvSpinAck and _onRecvSettleAck from the receive layer, read by _waitSpinAck and
	/// _waitSettleAck, and cleared by _initFlag.
	/// </summary>
	private bool m_bRecvSpinAck = false;
	private bool m_bRecvSettleAck = false;
	/// <summary>
	/// Captured in onSpinClick; it sets the spin request amount and is the divisor for the win
	/// scale in _showResult.
	/// </summary>
	private int m_iTotalBet;
	private bool m_bAutoSpin = false;
	private bool m_bSpinStartClick = false;
	private bool m_bSpinStopClick = false;
	private bool m_bStopOK = false;
	private bool m_bLineResultShow = false;
	private bool m_bLoopResultShow = false;
	private bool m_bMoneyRolling = false;
	/// <summary>
	/// Written through the out parameter of SlotBar.SetMoney; onSpinClick refuses a spin while it
	/// is false.
	/// </summary>
	private bool m_bCanSpinNext = false;
	/// <summary>
	/// Holds a pending top-up until _addUsrMoney applies it; for live money this waits for the user
	/// to confirm the message box.
	/// </summary>
	private int m_iAddMoney = 0;
	/// <summary>
	/// Set true when a spin starts and reset to the auto-spin flag once money rolling ends; it is
	/// passed to every SlotBar.SetMoney call.
	/// </summary>
	private bool m_bIgnoreCheckBtn = false;

	// Local Ref
	private Pirate_UIMgr GlobalResource;
	private Pirate_SlotBtnMgr SlotBtnMgr;
	private Pirate_WheelMgr WheelMgr;
	private Pirate_SoundMgr SndMgr;
	private Pirate_GameData GameData;
	
	//--------------------------------------------------------------//

	public static Pirate_MainGame Instance{
		get{ return m_Instance; }
	}
	
	void Awake(){
		m_Instance = this;
	}
	
	// Use this for initialization
	void Start() {
		// Caches the singletons; the wheel and sound managers are taken from the UI manager rather
		// than their own instances.
		GlobalResource = Pirate_UIMgr.Instance;
		SlotBtnMgr = Pirate_SlotBtnMgr.Instance;
		WheelMgr = GlobalResource.WheelMgr;
		SndMgr = GlobalResource.SndMgr;
		GameData = Pirate_GameData.Instance;

		// Registers the receive callbacks before any join command can arrive, so the join reply
		// always finds _onRecvJoinLobbyComplete.
		_setCbFunc();
		
		// Local mode sends commands to the local receive handler and joins after a one-second
		// delay. Otherwise the game client is registered with the network and its commands are
		// routed to the same handler.
		if(iG_cmdSender.Instance.isLocalMode){
			iG_cmdSender.Instance.setRecvFunc (Pirate_JoinRecv.Instance.OnCommand);
			m_bJoinComplete = false;
			StartCoroutine( _delayToJoinLocal() );
		}else{
			iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();
			ClientNetwork.Instance.RegistGameClient(Pirate_Client.Instance, 3211, "IG_Pirate");
			m_bJoinComplete = false;
			Pirate_Client.Instance.dgOnCommand = new Pirate_Client.delegateRecvCmd( Pirate_JoinRecv.Instance.OnCommand );
		}
		
		GlobalResource.TopBar.SetFinishRollingCB(onMoneyAniOK);
		GlobalResource.TopBar.SetAllBtnsDisable(true);
		GlobalResource.TopBar.SetHomeBtnClickedCB(onBtnHomeClick);
		GlobalResource.TopBar.SetInfoBtnClickedCB(onInfoClick);
		
		GlobalResource.SlotBar.SetSpinBtnClickedCB(onSpinClick);
		GlobalResource.SlotBar.SetChangeAutoSpinStateCB(onAutoSpinStateChg);
		// Both bet buttons go to onNegativeBtnClick, which refreshes the jackpot mode for the new
		// total bet whichever way the bet changed.
		GlobalResource.SlotBar.SetPositiveBtnClickedCB(onNegativeBtnClick);
		GlobalResource.SlotBar.SetNegativeBtnClickedCB(onNegativeBtnClick);

		Pirate_Client.Instance.dgOnMoneyAdded = this.onMoneyAdded;
		Pirate_Client.Instance.dgOnMoneyChange = this.onMoneyChange;
		Pirate_Client.Instance.dgOnLiveMoneyAdded = this.onLiveMoneyAdded;
		Pirate_Client.Instance.dgOnReconnectNotify = this.onReconnectNotify;
		Pirate_Client.Instance.m_dgExitThemeCB = new Pirate_Client.dgExitThemeCB(OnExitThemeCB);
		iG_ScreenSleepCtrl.Instance.PushScreenLockPrevent();
		// The state is set last, so Update starts the join wait only after every callback is
		// wired.
		m_sStu = State.WAIT_JOIN_LOBBY_COMPLETE;

	}
	
	// Update is called once per frame
	void Update () {
		switch(m_sStu){
            case State.WAIT_JOIN_LOBBY_COMPLETE:  _waitJoinLobbyComplete();   break;
            case State.INIT:                      _init();                    break;
            case State.WAIT_SPIN_CLICK:           _waitSpinClick();           break;
            case State.WAIT_SPIN_ACK:             _waitSpinAck();             break;
            case State.DO_STOP:                   _doStop();                  break;
            case State.SEND_SETTLE:               _sendSettle();              break;
            case State.WAIT_SETTLE_ACK:           _waitSettleAck();           break;
            case State.SHOW_RESULT:               _showResult();              break;
            case State.INTO_BONUS:                _intoBonus();               break;
            case State.CHECK_BONUS_END:           _checkBonusEnd();           break;
            case State.INTO_JP:                   _intoJp();                  break;
            case State.CHECK_JP_END:              _checkJpEnd();              break;
            case State.SHOW_YOU_WIN:              _showYouWin();              break;
            case State.WAIT_MONEY_ROLLING:        _waitMoneyRolling();        break;
		}
	}

	public void OnDestroy(){
	}

	//--------------------------------------------------------------//

	private void _waitJoinLobbyComplete(){
		if(m_bJoinComplete){
			trace("█ WAIT_JOIN_LOBBY_COMPLETE", true);
			m_sStu = State.WAIT;
			// The ratio must be set before the CreditToCent conversions below, which depend on it.
			iG_RatioCtrl.Instance.Ratio = Pirate_GameData.Instance.m_ThemeSetting.m_iRatio;
			// The line count is fixed at 20, matching the 20 lines sent with each spin request.
			m_txtLines.text = "20";
			GlobalResource.SlotBar.m_iLines = 20;
			WheelMgr.setReelView(GameData.m_ReelInfo.m_vecMainGameReel);
			WheelMgr.setInitReelPlate(GameData.m_vecMainReelFace);

			//半版、橫版 投注點
			int[] cBetArr;
			System.Collections.Generic.List<short> vecBetLevelSource;
			vecBetLevelSource = GameData.m_ThemeSetting.m_vecLineBetRange;
			
			// Converts each line-bet level from credits to cents for the slot bar.
			int count=vecBetLevelSource.Count;
			cBetArr = new int[count];
			for( int i=0; i<count; i++ ){
				cBetArr[i] = iG_RatioCtrl.Instance.CreditToCent(vecBetLevelSource[i]);
			}
			GlobalResource.SlotBar.SetBetLevel( cBetArr );
		
			_updUsrMoney(Pirate_Client.Instance.m_userClient.money, true);

			int iLastBet = GameData.m_RecoverData.m_iCurLineBet;
			// A recovered line bet of 0, as in a session with nothing to recover, is forced to 1.
			iLastBet = iLastBet==0 ? 1 : iLastBet;
			GlobalResource.SlotBar.SetBetForce(iLastBet);
			
			S4R_JpGameCtrl.Instance.m_JpBoardMgr.SetJpLevel(GameData.m_ThemeSetting.m_pjpLevel);
			// Runs after SetBetForce so the jackpot mode matches the restored bet.
			S4R_JpGameCtrl.Instance.m_JpBoardMgr.UpdateJpMode(GlobalResource.SlotBar.GetNowTotalBet());
			S4R_JpGameCtrl.Instance.m_JpBoardMgr.SetJpValues(GameData.m_curJPBoardValues, false);
			
			
			// A recovered status of 2 resumes straight into the bonus. Zeroing m_iNextStatus makes
			// _checkBonusEnd go to INIT instead of the jackpot afterwards.
			if(GameData.m_RecoverData.m_iStatus == 2){
				trace("--- recovery判斷 = Bonus", true);
				m_sStu = State.INTO_BONUS;
				GameData.m_iNextStatus = 0;
				SlotBtnMgr.setSlotBtnStu( Pirate_SlotBtnMgr.Status.DISABLE, m_bAutoSpin );

			}else{
				m_sStu = State.INIT;
			}
            Pirate_Client.Instance.SetLoadingBarReady();
		}
	}

	private void _init(){
		// Passes false so that, if the previous message repeats, the line is skipped.
		trace("[init]判斷接下來可以繼續SPIN m_bCanSpinNext = " + m_bCanSpinNext, false);
		m_sStu = State.WAIT;
		trace("█████ ===== INIT ===== █████", true);
		// Wait Spin Status Change

		_initFlag();
		GlobalResource.SlotBar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
		
		// In auto-spin both button rows stay disabled; otherwise the player is allowed to spin and
		// use the top bar.
		if(m_bAutoSpin){
			SlotBtnMgr.setSlotBtnStu( Pirate_SlotBtnMgr.Status.DISABLE, m_bAutoSpin );
			GlobalResource.TopBar.SetAllBtnsDisable(true);
			
		}else{
			SlotBtnMgr.setSlotBtnStu( Pirate_SlotBtnMgr.Status.WAIT_TO_SPIN, m_bAutoSpin );
			GlobalResource.TopBar.SetAllBtnsDisable(false);
		}

		m_sStu = State.WAIT_SPIN_CLICK;
		
	}
	
	private void _waitSpinClick(){
		if(m_bSpinStartClick){
			// The state changes first so this block runs once per click. The reels start spinning
			// before the server answers.
			m_sStu = State.WAIT_SPIN_ACK;
			trace("█ WaitSpinClick Spin按鈕已點擊 to WaitSpinAck" ,true );
			_initShow();

			WheelMgr.clear(true);
			WheelMgr.StartSpin();
		
			SlotBtnMgr.setSlotBtnStu( Pirate_SlotBtnMgr.Status.DISABLE, m_bAutoSpin );
			GlobalResource.TopBar.SetAllBtnsDisable(true);
			
		   	m_bIgnoreCheckBtn = true;

			// Sends the per-line bet for 20 lines: total bet times 0.05, truncated, so a total bet
			// of 400 sends 20.
			Pirate_JoinSend.Instance.Send_SpinReq((int)(m_iTotalBet*0.05f),20);

			SndMgr.Play(SndMgr.SE_BTN_SPIN, false, -1f, -1, 0f);
			
			SndMgr.PlayWheelBGM();
		}
	}

	private void _waitSpinAck(){
		
		// Both the spin ack and the wheel's readiness to stop are needed. The final faces are only
		// known after the ack, so the stop plates are registered here, with onWheelStopOK as the
		// completion callback.
		if(m_bRecvSpinAck && WheelMgr.canStopNow()){
			trace("█ WaitSpinAck OK" , true);
			m_sStu = State.WAIT;
			
			_updUsrMoney(Pirate_Client.Instance.m_userClient.money, true);
			
			// 在收到進來的最終圖騰後再設定回傳函式
			WheelMgr.registerStopPlates(GameData.m_vecFirstReelFace , GameData.m_vecMainReelFace , GameData.m_vecWinLines, new Pirate_WheelMgr.cbFunc(onWheelStopOK));
			
			SlotBtnMgr.setSlotBtnStu( Pirate_SlotBtnMgr.Status.WAIT_TO_STOP, m_bAutoSpin );
			m_sStu = State.DO_STOP;
			
		}
		
	}
	
	private void _doStop(){
		// The stop click is consumed once. If stopNow returns false the stop button stays
		// available, so the player can press it again.
		if(m_bSpinStopClick){
			m_bSpinStopClick = false;
			// When the next status is bonus (2), the stop is requested immediately.
			bool rightNow = GameData.m_iNextStatus == 2;		// Bonus包括在內
			if(WheelMgr.stopNow(rightNow)){
				SlotBtnMgr.setSlotBtnStu( Pirate_SlotBtnMgr.Status.DISABLE, m_bAutoSpin );
			}else{
				SlotBtnMgr.setSlotBtnStu( Pirate_SlotBtnMgr.Status.WAIT_TO_STOP, m_bAutoSpin );
			}
			
			
			trace("⊙⊙⊙ DoStop 點擊了即停按鈕 ⊙⊙⊙", true);
		}
		
		// m_bStopOK is set by onWheelStopOK once every reel has stopped; a stop request and the
		// completion can both be handled in the same frame.
		if(m_bStopOK){
			// Spin全部停下後
			SlotBtnMgr.setSlotBtnStu( Pirate_SlotBtnMgr.Status.DISABLE, m_bAutoSpin );
			SndMgr.StopWheelBGM();

			m_sStu = State.SEND_SETTLE;
			trace("█ DoStop to SEND_SETTLE" ,true);
		}
	}
	
	private void _sendSettle(){
		// The state changes before the send, so the settle request goes out only once.
		m_sStu = State.WAIT_SETTLE_ACK;
		Pirate_JoinSend.Instance.Send_SpinSettleReq();
		trace("█ SendSettle to WAIT_SETTLE_ACK" ,true);
	}

	private void _waitSettleAck(){
		if(m_bRecvSettleAck){
			// Applies the settled faces. With no win and no bonus, m_bLineResultShow is set so
			// _showResult goes on without waiting for a payline animation.
			WheelMgr.setFinalReelPlate( GameData.m_vecMainReelFace );
			
			// 要開始顯示連線訊息
			if(GameData.m_iTotalWin > 0 || GameData.m_iNextStatus == 2 ){		// Bonus包括在內
				// 特別XX，所以得動畫良久
				WheelMgr.PaylineCrl.showWinLine( GameData.m_iNextStatus == 2 );
			}else{
				m_bLineResultShow = true;
			}
			
			GlobalResource.SlotBar.SetWinMoneyNow( GameData.m_iTotalWin );
			
			m_sStu = State.SHOW_RESULT;
			trace("█ WaitSettleAck to SHOW_RESULT", true);
		}
	}

	private void _showResult(){
		// Proceeds when the payline animation finishes or when no animation was started.
		if(WheelMgr.PaylineCrl.IsLineShowFinish || m_bLineResultShow){
			m_sStu = State.WAIT;
			trace("█ ShowResult", true);
			
			// The animated SetMoney here ends by calling onMoneyAniOK, which releases
			// _waitMoneyRolling.
			GlobalResource.TopBar.SetMoney(Pirate_Client.Instance.m_userClient.money);
			
			int iWinMoney = GameData.m_iTotalWin;
			
			// Next status 0 is a normal result, 2 enters the bonus and 4 the jackpot game. Any
			// other value leaves the machine in WAIT.
			switch(GameData.m_iNextStatus){
                case 0:
                    // Integer division happens before the float conversion. With a total bet of
                    // 100, a win of 2999 gives 29 and shows You Win; 3000 gives 30 and shows Big
                    // Win; under 10 times the bet goes straight to money rolling.
                    float winScale = iWinMoney/m_iTotalBet;
                    if(winScale >= 10f){
                        // 特別XX方面的動畫開始
                        if(winScale >= 50f){
                            // Mega Win
                            GlobalResource.WinMgr.showMegaWin(iWinMoney);
                        }else if(winScale >= 30f){
                            // Big Win
                            GlobalResource.WinMgr.showBigWin( iWinMoney );
                        }else{
                            GlobalResource.WinMgr.showYouWin( iWinMoney );
                        }
                        m_sStu = State.SHOW_YOU_WIN;
                        trace("___ ShowResult to SHOW_YOU_WIN", true);
                    }else{
                        trace("█ ShowResult to WAIT_MONEY_ROLLING", true);		
                        m_sStu = State.WAIT_MONEY_ROLLING;		// 一般的狀況沒有B特別Xx                    
                    }
                    break;
                case 2:
                    m_sStu = State.INTO_BONUS;
                    trace("___ ShowResult to INTO_BONUS", true);
                    break;
                case 4:
                    m_sStu = State.INTO_JP;
                    trace("___ ShowResult to INTO_JP", true);
                    break;
			}
		}
	}

	/// <summary>
	/// Runs for one frame only: it starts the bonus, then hands polling to _checkBonusEnd.
	/// </summary>
	private void _intoBonus(){
		SlotBtnMgr.setSlotBtnStu(Pirate_SlotBtnMgr.Status.DISABLE, m_bAutoSpin);
		GlobalResource.BonusCtrl.BonusStart();
		m_sStu = State.CHECK_BONUS_END;
	}
	
	private void _checkBonusEnd(){
		if(GlobalResource.BonusCtrl.IsBonusFinish){
			// A bonus can be followed by the jackpot game when the next status is 4.
			if(GameData.m_iNextStatus == 4){
				m_sStu = State.INTO_JP;
				trace("(ChkBonusEnd) OK! to JP", true);
			}else{
				m_sStu = State.INIT;
				trace("(ChkBonusEnd) OK! to INIT", true);
			}
			
			_initShow();
			// Forces a garbage collection after the bonus ends, before the next round.
			System.GC.Collect();
			
			_updUsrMoney(Pirate_Client.Instance.m_userClient.money, true);
			GlobalResource.TopBar.SetFinishRollingCB(onMoneyAniOK);
		}
	}

	private void _intoJp(){
  		SlotBtnMgr.setSlotBtnStu( Pirate_SlotBtnMgr.Status.DISABLE, m_bAutoSpin );
		// The jackpot game receives the round's total bet.
		S4R_JpGameCtrl.Instance.Spin4RichStart(m_iTotalBet);
		m_sStu = State.CHECK_JP_END;
	}
	
	private void _checkJpEnd(){
		if(S4R_JpGameCtrl.Instance.IsJpGameFinish){
			m_sStu = State.INIT;
			_initShow();
			System.GC.Collect();
			
			_updUsrMoney(Pirate_Client.Instance.m_userClient.money, true);
			GlobalResource.TopBar.SetFinishRollingCB(onMoneyAniOK);
			trace("(ChkJpEnd) OK! to INIT", true);
		}
		
	}

	private void _showYouWin(){
		// Waits for the win animation from _showResult to complete.
		if(GlobalResource.WinMgr.m_bIsCompleted){
			trace("█ SHOW_YOU_WIN", true);
			m_sStu = State.WAIT_MONEY_ROLLING;

			trace("_showYouWin  to WAIT_MONEY_ROLLING", true);
		}
	}

	private void _waitMoneyRolling(){
		// With no win, nothing triggers the money animation, so a total win of 0 passes straight
		// through.
		if(m_bMoneyRolling || GameData.m_iTotalWin == 0){
			m_sStu = State.INIT;
			m_bIgnoreCheckBtn = m_bAutoSpin;
			// Refreshes m_bCanSpinNext against the final balance before the next INIT.
			GlobalResource.SlotBar.SetMoney(Pirate_Client.Instance.m_userClient.money, out m_bCanSpinNext, m_bIgnoreCheckBtn);
		}
	}

	//--------------------------------------------------------------//
	
	private IEnumerator _delayToJoinLocal(){
		yield return new WaitForSeconds( 1f );
		Pirate_LocalServer.Instance.JoinLocalServer();
	}

	//--------------------------------------------------------------//
	
	private void _setCbFunc(){
		Pirate_JoinRecv.Instance.cbJoinLobbyComplete = new Pirate_JoinRecv.cbCallback( _onRecvJoinLobbyComplete );
		Pirate_JoinRecv.Instance.cbSpinAck = new Pirate_JoinRecv.cbCallback( _onRecvSpinAck );
		Pirate_JoinRecv.Instance.cbSettleAck = new Pirate_JoinRecv.cbCallback( _onRecvSettleAck );
		
		Pirate_JoinRecv.Instance.cbJpStartAck = new Pirate_JoinRecv.cbCallback( S4R_JpGameCtrl.Instance.onRecvStartAck );
		Pirate_JoinRecv.Instance.cbJpSpinAck = new Pirate_JoinRecv.cbCallback( S4R_JpGameCtrl.Instance.onRecvSpinAck );
		Pirate_JoinRecv.Instance.cbJpSettleAck = new Pirate_JoinRecv.cbCallback( S4R_JpGameCtrl.Instance.onRecvSettleAck);
		
		Pirate_JoinRecv.Instance.cbBroadcastJpAck = new Pirate_JoinRecv.cbCallback( S4R_JpGameCtrl.Instance.onBroadcastJpAck );
		
		S4R_JpGameCtrl.Instance.m_sendStartReq = new S4R_JpGameCtrl.cbFunc( Pirate_JoinSend.Instance.Send_JpStartReq );
		S4R_JpGameCtrl.Instance.m_sendSpinReq = new S4R_JpGameCtrl.cbFuncSpin( Pirate_JoinSend.Instance.Send_JpSpinReq );
		S4R_JpGameCtrl.Instance.m_sendSettleReq = new S4R_JpGameCtrl.cbFunc( Pirate_JoinSend.Instance.Send_JpSettleReq );
		
	}
	
	//--------------------------------------------------------------//
	
	private void _updUsrMoney(int money, bool rightNow){
		trace("(_updUsrMoney)", true);
		if(rightNow) GlobalResource.TopBar.SetMoneyNow(money);
		else         GlobalResource.TopBar.SetMoney(money);
		
		GlobalResource.SlotBar.SetMoney(money, out m_bCanSpinNext, m_bIgnoreCheckBtn);
	}

	private void _initFlag(){
		// Also clears the join flag; it was already consumed when the game left the join wait.
		m_bJoinComplete = false;
		m_bRecvSpinAck = false;
		m_bRecvSettleAck = false;
		m_bSpinStartClick = false;
		m_bSpinStopClick = false;
		m_bStopOK = false;			// Wheel的全部Stop Action跑完
		m_bLineResultShow = false;	// 沒有中獎的情況下會設定成 true || 有中獎時，Wheel會設定 true
		m_bLoopResultShow = false;	// 跑分發生這情況(只有跑分才會發生)
		m_bMoneyRolling = false;	// 增加money的結束動畫
	}

	private void _initShow(){
		trace("(initShow)", true);
		WheelMgr.clear(false);
		GlobalResource.SlotBar.SetWinMoneyNow(0);
		GlobalResource.WinMgr.clear();
		SndMgr.StopMusic();
		
		DebugConsole.Clear();
	}
	
	/// <summary>
	/// Checks the balance, converted from cents to credits, against the theme's gates. Credit below
	/// MinGate fails. If MaxGate is above 0, credit equal to or above it also fails, so a MaxGate
	/// of 1000 rejects a balance of exactly 1000. When bShowMsg is set, it disables the buttons and
	/// shows a message whose close re-enables them through _onMsgBoxEnd.
	/// </summary>
	private bool _chkMaxMinGate(bool bShowMsg = true){
		Pirate_ThemeSettings theme = Pirate_GameData.Instance.m_ThemeSetting;
		int cent = Pirate_Client.Instance.m_userClient.money;
		int credit = iG_RatioCtrl.Instance.CentToCredit(cent);
		
		// 是否低於玩家單次限注
		if(credit < theme.m_iMinGate){
			if(bShowMsg){
				SlotBtnMgr.setSlotBtnStu( Pirate_SlotBtnMgr.Status.DISABLE, m_bAutoSpin );
				TopViewModel.Instance().ShowMessageUI( TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm,
				                                      GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_MONEY_IS_BELOW_MINIMUM), _onMsgBoxEnd );
			}
			return false;
		}
		if(theme.m_iMaxGate > 0){		// MaxGate沒有設定時，表示不限制
			// 是否大於玩家單次限注
			if(credit >= theme.m_iMaxGate){
				if(bShowMsg){
					SlotBtnMgr.setSlotBtnStu( Pirate_SlotBtnMgr.Status.DISABLE, m_bAutoSpin );
					TopViewModel.Instance().ShowMessageUI( TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm,
					                                      GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_MONEY_IS_ABOVE_MAXIMUM), _onMsgBoxEnd );
				}
				return false;
			}
		}
		return true;
	}
	
	private void _onMsgBoxEnd(){
		SlotBtnMgr.setSlotBtnStu( Pirate_SlotBtnMgr.Status.WAIT_TO_SPIN, m_bAutoSpin );
	}
	
	private void trace(string msg, bool bPrintSame = true){
		// Skips a message only when repeats are turned off and it equals m_szBefMsg; every logged
		// line is prefixed with the current time.
		if(m_szBefMsg == msg && !bPrintSame) return;
		
		DebugConsole.Log( "[" + System.DateTime.Now + "] " + msg , Color.white);
	}

	//--------------------------------------------------------------//
	// Callback 
	//--------------------------------------------------------------//
	public void onSpinClick(int totalbet){
		// The same button both spins and stops; the state decides which. The top bar is disabled
		// immediately and re-enabled only if the spin is refused. In any other state the click
		// does nothing more.
		GlobalResource.InfoHnd.clear();
		GlobalResource.TopBar.SetAllBtnsDisable(true);
		
		if(m_sStu == State.WAIT_SPIN_CLICK){
			// Refuses the spin when the last money update ruled it out or the balance is outside
			// the gates.
			if(!m_bCanSpinNext || !_chkMaxMinGate(true)){
				GlobalResource.TopBar.SetAllBtnsDisable(false);
				return;
			}
			
			m_iTotalBet = totalbet;
			m_bSpinStartClick = true;
			trace("(回回回 onSpinClick - SPIN 回回回)");
		}

		if(m_sStu == State.DO_STOP){
			m_bSpinStopClick = true;
			trace("(回回回 onSpinClick - STOP 回回回)");
		}
	}

	public void onAutoSpinStateChg(bool bInAutoSpin){
		trace("(onAutoSpinStateChg) bInAutoSpin = " + bInAutoSpin);
		
		// Read by every button-state update and copied into m_bIgnoreCheckBtn when a round ends.
		m_bAutoSpin = bInAutoSpin;
		
		GlobalResource.SlotBar.SetAutoSpinBtnActive( bInAutoSpin );
		
		if(bInAutoSpin) SndMgr.Play(SndMgr.SE_AUTO_START, false, -1f, -1, 0f);
		else            SndMgr.Play(SndMgr.SE_AUTO_END, false, -1f, -1, 0f);

	}
	
	public  void onBtnHomeClick(){
        // Leaves the game before returning to game selection.
        Pirate_Client.Instance.Leave();
		Pirate_Client.Instance.OnReturnSelectGame();
	}
	
	// use CallBack End;
	private void OnExitThemeCB()
	{
		m_bJoinComplete = false;
		if( GlobalResource.SndMgr != null )
		{
			GlobalResource.SndMgr.StopMusic();
			GlobalResource.SndMgr.StopSound();
			System.GC.Collect();
			Debug.LogError("OnExitThemeCB");
		}
	}
	
	// 下注減少
	public void onNegativeBtnClick(){
		// Resets the display and the jackpot mode only while waiting for a spin; the bet sound
		// plays in every state.
		if(m_sStu == State.WAIT_SPIN_CLICK){
			_initShow();
			GlobalResource.InfoHnd.clear();

			S4R_JpGameCtrl.Instance.m_JpBoardMgr.UpdateJpMode(GlobalResource.SlotBar.GetNowTotalBet());
			
		}
		SoundManager.Instance().PlaySoundByOrder( SndMgr.SE_BTN_BET);
	}

	public void onInfoClick(){
		// Toggles the info panel by whether it is currently active.
		if(!GlobalResource.InfoHnd.m_goInfo.activeInHierarchy){
			GlobalResource.InfoHnd.show();
		}else{
			GlobalResource.InfoHnd.clear();
		}
		if (SndMgr.SE_INFO_PAGE!=null) {
			SndMgr.Play(SndMgr.SE_INFO_PAGE, false, -1f, -1, 0f);
		}
	}

	public void onWheelStopOK(){
		m_bStopOK = true;
	}

	public void onMoneyAniOK(){
		m_bMoneyRolling = true;
	}
	
	public void onReconnectNotify(){
		// Re-registers the client and sends the machine back to the join wait, so
		// _waitJoinLobbyComplete re-runs setup and recovery.
		m_bJoinComplete = false;
        ClientNetwork.Instance.RegistGameClient(Pirate_Client.Instance, 3211, "IG_Pirate");
		m_sStu = State.WAIT_JOIN_LOBBY_COMPLETE;
	}
	
	//--------------------------------------------------------------//
	private void _onRecvJoinLobbyComplete(){
		m_bJoinComplete = true;
	}
	
	private void _onRecvSpinAck(){
		m_bRecvSpinAck = true;
	}
	
	private void _onRecvSettleAck(){
		m_bRecvSettleAck = true;
	}
	
	//--------------------------------------------------------------//

	public void onMoneyChange(int money){
	}
	
	/// <summary>
	/// Applied at once, unlike live money below.
	/// </summary>
	public void onMoneyAdded(int money, int addMoney){
		m_iAddMoney = addMoney;
		
		_addUsrMoney();
	}

	/// <summary>
	/// The amount is only added when the player confirms the message box, through _addUsrMoney.
	/// </summary>
	public void onLiveMoneyAdded(int money, int addMoney){
		m_iAddMoney = addMoney;
		
		// 20140730 加入get live按下獲得money的確認介面
		TopViewModel.Instance().ShowMessageUI( TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm,
					 "LiveMoneyAdded : " + addMoney, _addUsrMoney );
	}

	private void _addUsrMoney(){
		// The pending amount is zeroed after it is applied, so a second call adds nothing.
		GlobalResource.TopBar.AddMoney(m_iAddMoney);
		m_iAddMoney = 0;

		GlobalResource.SlotBar.SetMoney(Pirate_Client.Instance.m_userClient.money, out m_bCanSpinNext, m_bIgnoreCheckBtn);
	}

}
