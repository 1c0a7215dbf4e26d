using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

#if UNITY_EDITOR
[RequireComponent(typeof(Dolphin_BonusInEd))]
[ExecuteInEditMode]
#endif

/************************************************************
 * -- 需注意 -- :
 * 
 * - 泡泡移動的coroutine中，不能再點按寶箱!!
 */
public class Dolphin_BonusCtrl : MonoBehaviour {

	// state : 狀態
	private enum BonusState {
		NONE = -1,
		WAIT,					// 等待
		UI_INIT,				// 用config的table建立UI
		INIT,					// 初始bonus畫面
		WAIT_CLICK,				// 等待玩家點擊寶箱
		WAIT_SPIN_ACK,			// 等待回傳寶箱(開寶箱要求)
		DO_OPEN,				// 執行開寶箱動畫、音效
		SEND_SETTLE,			// 送出settle要求
		WAIT_SETTLE_ACK,		// 等待settle的回覆
		CHANGE_STAGE,			// 換階段
		NEXT_STAGE,				// 過關!!
		RESULT,					// 秀出賠率
		EXIT,					// 回到lobby
		WAIT_JOIN_COMPLETE,		// 等待slot的joinComplete之後會收到的PlayerData，在繼續運作
	}
	private BonusState m_iStu = BonusState.NONE;
	private BonusState m_iBefStu = BonusState.NONE;

	/* Inspector - Variable */
	public int m_iMoneyRollingTime = 2;		// money 數字 跑的時間 (秒)
	public GameObject	m_goBonusAll;
	public TweenAlpha	m_tweenBK;
	public IG_TopBar	m_topBar;
	public Dolphin_BonusLowerPartHnd	m_barHnd;
	public GameObject	m_goBonusStart;
	public UIButton		m_btnStart;
	public UIButton		m_btnTake;
	public Dolphin_YouWinHnd 			m_youWinHnd;
	public Dolphin_BonusDolphinHnd		m_DolphinHnd;
	public List<Dolphin_BonusChestHnd>	m_vecChestHnd;
	public Dolphin_BonusStageAllHnd		m_stgAllHnd;
	public Dolphin_BonusWinSymbolAllHnd	m_winSymbolHnd;
	public Dolphin_BonusTimesAllHnd		m_timesHnd;
	public ParticleSystem m_psNextBubble;
	public ParticleSystem m_psChgBubble;

	/* Public Flag */
	public bool m_bBonusFinish = false;

	/* private Flag */
	private bool	m_bNetwork;				// 是否需要網路連線(flag)
	private bool	m_bStart;				// 是否已經開始bonus圖了(flag)
	private bool	m_bChestClick;			// 是否已點擊過寶箱(flag)
	private bool	m_bBonusSpinAck;		// 是否已經得到公司端送來的BonusSpinAck(flag)
	private bool	m_bBonusSettleAck;		// 是否已經得到公司端送來的BonusSettleAck(flag) 
	private bool	m_bChestOpened;
	private bool	m_bChestSymbolOK;
	private bool	m_bDolphinActionOK;
	private bool	m_bYouWinRollingOK;
	private bool	m_bUsrMoneyRollingOK;

	private int					m_iClickChestInx;		// 點擊的寶箱 index
	private int					m_iOpenNum;				// 已經點擊的寶箱數量
	private int					m_iNowMoney;			// 現在 user 的金額
	private List<int>			m_vecOpenNo;			// 紀錄開過的寶箱

	private Dolphin_BonusSoundMgr m_sndMgr;

	/**************************************************************************************
	 * Unity : Start-Until-Destroy or Disable --> Method 
	 */

	// Use this for initialization
	void Awake () 
	{
		if( m_goBonusAll == null ){ Debug.LogError("請將包含整個BonusGame的GameObject拖進來!"); }
		if( m_tweenBK == null ){ Debug.LogError("黑畫面沒拉進來!!"); }
		if( m_topBar == null ){ Debug.LogError("上方bar沒拉進來!!"); }
		if( m_vecChestHnd == null ){ Debug.LogError("Please set the ChestHnd into the List! --> 六個寶箱要拉進來!!"); }
		if( m_stgAllHnd == null ){ Debug.LogError("StageHnd 沒有拉進來!!(StageTable)"); }
		if( m_winSymbolHnd == null ){ Debug.LogError("winSymbolHnd 沒有拉進來!!(SymbolTable)"); }
		if( m_timesHnd == null ){ Debug.LogError("timesHnd 沒有拉進來!!(TimesTable)"); }
		m_vecOpenNo = new List<int>();
		_Clear();
	}

	void Start()
	{
		trace("█ Bonus Start █");
		m_sndMgr = Dolphin_BonusSoundMgr.Instance;
		m_bNetwork = (iG_cmdSender.Instance.isLocalMode) ? false : true;
		m_goBonusAll.SetActive( false );					// 執行期間 設為不顯示
		m_topBar.SetMoneyRollingTime( m_iMoneyRollingTime ); // 底下的計數器跑動的時間
		// 直接進入 UI_INIT 狀態
		m_iStu = BonusState.UI_INIT;
		enabled = false;
	}

	void Update()
	{
		switch( m_iStu )
		{
		case BonusState.UI_INIT:			uiInit();			break;
		case BonusState.INIT:				Init();				break;
		case BonusState.WAIT_CLICK:			WaitClick();		break;
		case BonusState.WAIT_SPIN_ACK:		WaitSpinAck();		break;
		case BonusState.DO_OPEN:			DoOpen();			break;
		case BonusState.SEND_SETTLE:		SendSettle();		break;
		case BonusState.WAIT_SETTLE_ACK:	WaitSettleAck();	break;
		case BonusState.CHANGE_STAGE:		ChgStage();			break;
		case BonusState.NEXT_STAGE:			NextStage();		break;
		case BonusState.RESULT:				ShowResult();		break;
		case BonusState.EXIT:				ExitBonus();		break;
		case BonusState.WAIT_JOIN_COMPLETE: WaitJoinComplete(); break;
		}
	}

	void OnEnable()
	{
		Dolphin_Join_Recv.Instance.dgBonusSpinAck += onRecvBonusSpinAck;
		Dolphin_Join_Recv.Instance.dgBonusSettleAck += onRecvBonusSettleAck;
	}

	void OnDisable()
	{
		Dolphin_Join_Recv.Instance.dgBonusSpinAck -= onRecvBonusSpinAck;
		Dolphin_Join_Recv.Instance.dgBonusSettleAck -= onRecvBonusSettleAck;
		StopAllCoroutines();
		_rmChestListener();
		m_sndMgr.StopAll();
		_Clear();
	}

	void OnDestroy()
	{
		Dolphin_Join_Recv.Instance.dgBonusSpinAck -= onRecvBonusSpinAck;
		Dolphin_Join_Recv.Instance.dgBonusSettleAck -= onRecvBonusSettleAck;
		_rmChestListener();
		m_sndMgr.StopAll();
		_Clear();
	}

	/**************************************************************************************
	 * 從外部 CALL 開啟 BonusGame
	 */

	public void StartIntoBonus()
	{
		m_iStu = BonusState.UI_INIT;		// 狀態設定
		m_bBonusFinish = false;

		// 切換到黑畫面狀態
		m_tweenBK.gameObject.SetActive( true );
		m_tweenBK.value = 1.0f;							// tween狀態到1(alpha)
		m_tweenBK.ResetToBeginning();					// 重置
												
		// 重置海豚表情
		m_DolphinHnd.doRelive();

		// 所有寶箱重新設定
		int tlen = m_vecChestHnd.Count;
		for( int i = 0; i < tlen; i++ ){
			m_vecChestHnd[ i ].Clear();		// 寶箱重置
		}
		m_iOpenNum = 0;
		m_vecOpenNo.Clear();
		m_btnStart.transform.parent.gameObject.SetActive( true );
		m_btnStart.gameObject.SetActive( false );
		m_goBonusStart.SetActive( true );						// 開始動畫顯示
		m_btnTake.isEnabled = false;							// 要等待數字跑完才能點擊
		m_youWinHnd.clear();									// 清空數字動畫

		m_goBonusAll.SetActive( true );

		// LobbyData
		if( m_bNetwork ){
			if( Dolphin_GameData.m_nextStatus == 2 ){
				Dolphin_GameData.m_level = 0;
			}
		}
		
		// 開啟update
		enabled = true;	
		

	}

	/***************************************************************************************
	 * 3. Update Handling
	 */

	// uiInit ******************************

	private void uiInit()
	{
		// - model table //
		m_iStu = BonusState.WAIT;							// 避免Update in Edit Mode時的運算
		Dolphin.DolphinClient.Instance.SetLoadingBarReady();

		// - ui setting //
		iG01_RecoverData tData;
		int				 tTotalBet;
		if( m_bNetwork ){
			m_winSymbolHnd.setInitValue( Dolphin_GameData.m_gameSetting.m_vecBonusSymbolOdds );
		} else {
			m_winSymbolHnd.setInitValue( new List<int>{ 1, 2, 5, 10, 20 } );
		}
		m_barHnd.init();
		m_topBar.SetHomeBtnDisable( true );
		m_topBar.SetInfoBtnDisable( true );
		m_topBar.SetHomeBtnClickedCB( onBtnHomeClick );
		if( m_bNetwork ) {
			if( Dolphin_GameData.m_nextStatus != 2 ){
				tData = Dolphin_GameData.m_recoverData;
				m_timesHnd.setInitShow( tData.m_remainingBonusGameTimes );
				m_barHnd.m_txtBet.text = tData.m_curLineBet.ToString();
				tTotalBet = tData.m_curLineBet * tData.m_curSelectLine;
				m_barHnd.m_txtTotalBet.text = tTotalBet.ToString();
				Dolphin_GameData.m_iTotalBet = tTotalBet;
				m_barHnd.m_numaniWin.SetTargetNumberNow( tData.m_bonusGameTotalWin );
			} else {
				m_timesHnd.setInitShow( Dolphin_GameData.m_remainingBonusGameTimes );
			}
			m_iNowMoney = Dolphin.DolphinClient.Instance.m_userClient.money;
			m_topBar.SetMoneyNow( m_iNowMoney );
		} else {
			m_timesHnd.setInitShow( 2 );
		}
		m_stgAllHnd.init();									// 盤面設定
		m_psNextBubble.Play();

		// - other - //
		m_sndMgr.Play( 0 );

		StartCoroutine( waitToShowBonusStart() );
	}

	// init ****************************

	private void Init()
	{
		// Click Button enable 
		m_iStu = BonusState.WAIT_CLICK;
		if( m_bNetwork ) {
			// 初始畫面
			int tlv = (Dolphin_GameData.m_nextStatus != 2) ? Dolphin_GameData.m_recoverData.m_bonusGameLevel : Dolphin_GameData.m_level;
			m_stgAllHnd.goStage( tlv, Dolphin_GameData.m_gameSetting.m_vecBonusLevelOdds );
			// For 背景音樂 //
			int musicToPlay, musicToStop;
			if( tlv < 5 ){
				musicToPlay = 1;
				musicToStop = 2;
			} else {
				musicToPlay = 2;
				musicToStop = 1;
			}
			if( m_sndMgr.getSound( musicToStop ).isPlaying ){
				m_sndMgr.Stop( musicToStop );
			}
			if( ! m_sndMgr.getSound( musicToPlay ).isPlaying ){
				m_sndMgr.PlayMusic( musicToPlay );
			}
		} else {
			m_stgAllHnd.goStage( 0, new List<int>{ 50, 100, 150, 200, 300, 400, 500, 600, 700, 1000, 0, 0, 0, 0, 0 } );
		}
		trace("█ Init 初始Bonus畫面OK，切換到 WAIT_CLICK");
	}

	// WaitClick ***********************

	private void WaitClick()
	{
		if( m_bChestClick ){
			m_iStu = BonusState.WAIT_SPIN_ACK;
			trace("█ WAIT_CLICK 寶箱已點擊 - 切換到WAIT_SPIN_ACK");
			Dolphin_Join_Send.Instance.Send_BonusSpinReq();
		}
	}

	// WaitSpinAck *********************

	private void WaitSpinAck()
	{
		if( m_bBonusSpinAck )
		{
			m_iStu = BonusState.DO_OPEN;
			m_iOpenNum ++;
			// 打開寶箱 + maybe發出symbol+維他命
			m_vecChestHnd[m_iClickChestInx].OpenChest( Dolphin_GameData.m_bonusSymbol, 
												  Dolphin_GameData.m_bonusOdds,
												  onOpenChestOK,
												  onChestSymbolOK
												  );
			m_sndMgr.Play( (UnityEngine.Random.Range(0,10)%2 == 1) ? 3 : 4 );
			// 聲音 - for海豚出來
			m_sndMgr.PlayDelay( 12, 0.5f );

			trace("█ WAIT_SPIN_ACK WaitSpinAck OK - 打開寶箱，切換到等待打開寶箱，m_iOpenNum = " + m_iOpenNum);
		}
	}

	// DoOpen ********************************

	private void DoOpen()
	{
		if( m_bChestOpened ){
			m_bChestOpened = false;
			trace("█ DO_OPEN 寶箱已打開" );
			// 寶箱動畫完成 - 海豚反應
			switch( Dolphin_GameData.m_bonusSymbol )
			{
			case 0:
				m_DolphinHnd.doDie( onDolphinActionOK );// 海豚 不通過
				m_sndMgr.Play( 10 );
				break;
			case 4:
				m_DolphinHnd.doHappy( onDolphinActionOK );  // 海豚 歡呼
				m_winSymbolHnd.showEffect( Dolphin_GameData.m_bonusSymbol ); // play symbol特效
				break;
			case 5:
				m_winSymbolHnd.showEffect( Dolphin_GameData.m_bonusSymbol ); // play symbol特效
				m_DolphinHnd.doHappy( onDolphinActionOK );  // 海豚 歡呼
				break;
			case 6:
				m_DolphinHnd.doHappy( onDolphinActionOK );  // 海豚 歡呼
				m_sndMgr.Play( 8 );
				break;
			default:
				m_DolphinHnd.doHappy( onDolphinActionOK );  // 海豚 歡呼
				m_winSymbolHnd.showEffect( Dolphin_GameData.m_bonusSymbol ); // play symbol特效
				break;
			}
		}
		if( m_bChestSymbolOK ){
			trace("█ DO_OPEN Symbol動畫結束，流程往下");
			m_iStu = BonusState.SEND_SETTLE;
		}
	}

	// SendSettle ************************

	private void SendSettle()
	{
		trace("█ SEND_SETTLE");
		m_iStu = BonusState.WAIT_SETTLE_ACK;
		m_barHnd.m_numaniWin.SetTargetNumberNow( Dolphin_GameData.m_totalWin ); // 底下bar的 win數字
		Dolphin_Join_Send.Instance.Send_BonusSettleReq();
	}

	// WaitSettleAck ********************

	private void WaitSettleAck()
	{
		if( m_bBonusSettleAck && m_bDolphinActionOK )
		{	// 正常!settleAck
			trace("█ WAIT_SETTLE_ACK settleAck OK");
			m_iStu = BonusState.WAIT;
			m_winSymbolHnd.stopEffect();
			// 取得user的money
			m_iNowMoney = Dolphin.DolphinClient.Instance.m_userClient.money;
			m_topBar.SetMoneyNow( m_iNowMoney );
			_Clear();
			switch( Dolphin_GameData.m_bonusSymbol ){ 
			case 0:		// 死亡定律
				if( Dolphin_GameData.m_nextStatus == 2 ){
					// 沒死透
					m_DolphinHnd.doRelive( null );
					m_sndMgr.Play( 14 );
					m_timesHnd.setTimesDecrease( Dolphin_GameData.m_remainingBonusGameTimes );
					if( _chkChestCanClick() ){
						trace("切換到 WAIT_CLICK 等待玩家開寶箱");
						_addChestListener();
						_setAllChestUpdateColor( true, true ); // 更新全部開啟
						m_iStu = BonusState.WAIT_CLICK;
					} else {
						trace("寶箱都開了，切換到 NEXT_STAGE");
						m_iStu = BonusState.CHANGE_STAGE;
					}
				} else {
					// 死翹翹
					m_timesHnd.setTimesDecrease( Dolphin_GameData.m_remainingBonusGameTimes );
					m_youWinHnd.m_numAniWin.SetFinishRollingCB( onYouWinRollingOK );
					m_youWinHnd.showYouWin( Dolphin_GameData.m_totalWin );
					m_sndMgr.StopAll();
					m_sndMgr.PlayMusic( 16 );
					m_iStu = BonusState.RESULT; // 切換到秀結果的狀態
					trace("沒命了，切換到 RESULT");
				}
				break;
			case 6:	// 過關!
				m_iStu = BonusState.NEXT_STAGE;
				trace("過關!! 切換到 NEXT_STAGE");
				break;
			default:			// 正常狀態換泡泡
				if( _chkChestCanClick() ){
					trace("切換到 WAIT_CLICK 等待玩家開寶箱");
					_addChestListener();
					_setAllChestUpdateColor( true, true );
					m_iStu = BonusState.WAIT_CLICK;
				} else {
					trace("寶箱都開了，切換到 NEXT_STAGE");
					m_iStu = BonusState.CHANGE_STAGE;
				}
				break;
			}
		}
	}

	// ChgPt **********************

	private void ChgStage()
	{
		m_stgAllHnd.init();
		m_psChgBubble.Play();
		m_iStu = BonusState.WAIT;
		m_sndMgr.Play( 0 );
		trace("█ NEXT_STAGE 等待泡泡往上後動作");
		StartCoroutine( onWaitBubbleMove( 3.0f, 2.0f ) );
	}

	// NextStage **********************

	private void NextStage()
	{
		m_stgAllHnd.init();
		// 玩play effect
		m_psNextBubble.Play();
		m_iStu = BonusState.WAIT;
		m_sndMgr.Play( 11 );
		trace("█ NEXT_STAGE 等待泡泡往上後動作");
		StartCoroutine( onWaitBubbleMove( 2.0f, 2.0f ) );
	}

	// showResult *********************

	private void ShowResult()
	{
		if( m_bYouWinRollingOK ){
			m_btnTake.isEnabled = true;
			m_iStu = BonusState.WAIT;
			trace("█ RESULT You Win 數字跑完，等待玩家點擊take");
		}
	}

	// ExitBonus ***********************

	private void ExitBonus()
	{
		if( m_bUsrMoneyRollingOK ){
			m_iStu = BonusState.WAIT;
			StartCoroutine( onWaitTakeFinishDelay() );
		}
	}

	// WaitJoinComplete ****************

	private void WaitJoinComplete()
	{
		if( Dolphin_GameData.m_bJoinLobbyComplete ){
			trace("WaitJoinComplete OK");
			m_iStu = m_iBefStu;
		}
	}


	// Coroutine ************************

	private IEnumerator waitToShowBonusStart()
	{
		yield return new WaitForSeconds( 1.0f );
		// 開始動畫
		m_goBonusStart.SetActive( true );
		// 黑畫面往下淡去
		m_tweenBK.from = 1.0f;
		m_tweenBK.to = 0.0f;
		m_tweenBK.enabled = true;
		// 寶箱準備
		m_iStu = BonusState.INIT;
		yield return new WaitForSeconds( 3.0f );
		// 玩家控制狀態
		m_tweenBK.gameObject.SetActive( false );
		m_goBonusStart.SetActive( false );
		m_btnStart.gameObject.SetActive( true );
	}

	private IEnumerator onWaitBubbleMove( float waitToShow, float waitToSet )
	{
		_rmChestListener();  // 泡泡動畫中，不能先觸發到寶箱來的事件!!!!!
		_setAllChestUpdateColor( false, true, true );
		_setAllChestCollider( false );
		yield return new WaitForSeconds( waitToShow );
		trace("寶箱重置");
		int len = m_vecChestHnd.Count;
		for( int i = 0; i < len; i++ ){
			m_vecChestHnd[ i ].Clear();		// 寶箱重置
		}
		m_iOpenNum = 0;
		m_vecOpenNo.Clear();
		m_iStu = BonusState.INIT;
		yield return new WaitForSeconds( waitToSet );
		// chest enable
		_addChestListener();
		_setAllChestCollider( true );
		_setAllChestUpdateColor( true, true );
	}

	private IEnumerator onWaitTakeFinishDelay()
	{
		yield return new WaitForSeconds( 1.0f );
		Dolphin_GameData.m_level = 0;
		m_topBar.SetAllBtnsDisable( false ); // 重新enable min, opt, +
		m_bBonusFinish = true;
		m_goBonusAll.SetActive( false );
		StopCoroutine( onWaitTakeFinishDelay() );
	}

	/**************************************************************************************
	 * 寶箱點選相關處理
	 */

	// 清除flag
	private void _Clear()
	{
		trace("(Clear) 重置旗標");
		m_bChestClick			= false;
		m_bBonusSpinAck			= false;
		m_bBonusSettleAck		= false;
		m_bChestOpened			= false;
		m_bChestSymbolOK		= false;
		m_bDolphinActionOK		= false;
		m_bYouWinRollingOK		= false;
		m_bUsrMoneyRollingOK	= false;
	}

	// 加入寶箱監聽者
	private void _addChestListener()
	{
		trace("(addChestListener)");
		int tlen = m_vecChestHnd.Count;
		for( int i = 0; i < tlen; i++ ){
			m_vecChestHnd[ i ].btnDgChest.dgOnEvent = onChestBtnClick;
		}
	}

	// 刪除寶箱監聽者
	private void _rmChestListener()
	{
		trace("(rmChestListener)");
		int tlen = m_vecChestHnd.Count;
		for( int i = 0; i < tlen; i++ ){
			m_vecChestHnd[ i ].btnDgChest.dgOnEvent -= onChestBtnClick;
		}
	}

	// 設定chest collider
	private void _setAllChestCollider( bool value )
	{
		trace("(setAllChestCollider) " + (value) );
		int tlen = m_vecChestHnd.Count;
		for( int i = 0; i < tlen; i++ ){
			m_vecChestHnd[ i ].btnChest.collider2D.enabled = value;
		}
	}

	// 設定chest Btn enable
	private void _setAllChestBtnEnabled( bool value )
	{
		trace("(setAllChestBtnEnabled) " + (value) );
		int tlen = m_vecChestHnd.Count;
		for( int i = 0; i < tlen; i++ ){
			m_vecChestHnd[ i ].btnChest.isEnabled = value;
		}
	}

	// 設定chest UpdateColor
	private void _setAllChestUpdateColor( bool value, bool bRightNow = false, bool foceSet = false )
	{
		trace("(setAllChestUpdateColor) " + (value) );
		int tlen = m_vecChestHnd.Count;
		for( int i = 0; i < tlen; i++ ){
			if( ! m_vecOpenNo.Contains(i) || foceSet ){
				m_vecChestHnd[ i ].btnChest.UpdateColor( value, bRightNow );
			}
		}
	}

	private bool _chkChestCanClick()
	{
		trace("(chkChestCanClick) : " + (m_iOpenNum < m_vecChestHnd.Count) + ", m_iOpenNum = " + m_iOpenNum);
		if( m_iOpenNum >= m_vecChestHnd.Count ){
			return false;
		}
		return true;
	}
	

	/****************************************
	 * Public - EventHandler
	 */

	// 開始按鈕
	public void onStartClick()
	{
		Debug.LogWarning("===== onStartClick =====");
		m_btnStart.gameObject.SetActive( false );
		_addChestListener();
		_setAllChestCollider( true );
		m_iOpenNum = 0;
		m_vecOpenNo.Clear();
	}

	// Take按鈕
	public void onTakeClick()
	{
		Debug.LogWarning("===== onTakeClick =====");
		m_btnTake.isEnabled = false;
		// 更改畫面userMoney
		int tAfterMoney = Dolphin.DolphinClient.Instance.m_userClient.money;
		if( tAfterMoney > m_iNowMoney ){
			m_topBar.SetFinishRollingCB( onUsrMoneyRollingOK );
			m_topBar.SetMoney( tAfterMoney );
		} else {
			m_bUsrMoneyRollingOK = true;
		}
		m_iStu = BonusState.EXIT;
		m_sndMgr.Play( 13 );
	}

	// Info按鈕
	public void onInfoBtnClick()
	{
	}

	// Home按鈕
	public void onBtnHomeClick()
	{
		Dolphin_GameData.m_bJoinLobbyComplete = false;
		Dolphin.DolphinClient.Instance.Leave();
		Dolphin.DolphinClient.Instance.OnReturnSelectGame();
	}

	// 點擊寶箱事件 Double check!!
	public void onChestBtnClick( GameObject target )
	{
		// double check
		if( m_iStu != BonusState.WAIT_CLICK ){
			return;
		}
		if( m_bChestClick ){  // 避免多重點擊
			return;
		}
		trace("@@@ 寶箱點擊按鈕事件 @@@");
		// 解除全部點擊監聽(防止過快按兩個)
		_rmChestListener();

		int tlen = m_vecChestHnd.Count;
		for( int i = 0; i < tlen; i++ ){
			if( m_vecChestHnd[ i ].m_aniChest.gameObject == target ){
				// 該寶箱click事件
				m_vecChestHnd[ i ].m_aniChest.collider2D.enabled = false;
				if( m_vecOpenNo.Contains( i ) )
				{	
					// 已經打開，重新監聽
					_addChestListener();
				}
				else
				{	// 打開
					m_iClickChestInx = i;
					m_vecOpenNo.Add( m_iClickChestInx );
					trace("----- 點擊寶箱 index = "+i+" -----");
					m_bChestClick = true;
					_setAllChestUpdateColor( false );
				}
				break;
			}
		}
	}

	/*****************************
	 * Other Callback
	 */
	public void onRecvBonusSpinAck()
	{
		Debug.LogWarning("===== onRecvBonusSpinAck =====");
		m_bBonusSpinAck = true;
	}

	public void onRecvBonusSettleAck()
	{
		Debug.LogWarning("===== onRecvBonusSettleAck =====");
		m_bBonusSettleAck = true;
	}

	public void onOpenChestOK()
	{
		m_bChestOpened = true;
	}
	public void onChestSymbolOK()
	{
		m_bChestSymbolOK = true;
	}
	public void onDolphinActionOK()
	{
		m_bDolphinActionOK = true;
	}

	public void onYouWinRollingOK()
	{
		m_bYouWinRollingOK = true;
	}

	public void onUsrMoneyRollingOK()
	{
		m_bUsrMoneyRollingOK = true;
	}

	public void onReconnectNotify()
	{
		trace( "斷線重連CB (onReconnectNotify): now state = " + m_iStu );
		m_iBefStu = m_iStu;
		m_iStu = BonusState.WAIT_JOIN_COMPLETE;
		Dolphin_GameData.m_bJoinLobbyComplete = false;
		
		ClientNetwork.Instance.RegistGameClient( Dolphin.DolphinClient.Instance, 3206, "IG_Dolphin" );
	}

	// ************************
	// **** Debug Function ****
	// ************************

	private void trace( string msg )
	{
		DebugConsole.Log( msg, Color.white );
		Debug.LogWarning( msg );
	}

	public void onForcePasstBtn()
	{
		Dolphin_Join_Send.Instance.Send_CheatReq( 102 );
	}

	public void onTestBtn()
	{
		trace("\n--- Chest Status ---");
		int tlen = m_vecChestHnd.Count;
		for( int i = 0; i < tlen; i++ )
		{
			if( DebugConsole.IsOpen ){
				DebugConsole.Log( "\nindex = " + i + ", collider.enable = " + m_vecChestHnd[ i ].m_aniChest.collider2D.enabled + 
								  ", eventListener = " + ( ( m_vecChestHnd[ i ].btnDgChest.dgOnEvent != null ) ? "true" : "null" ),
								  Color.yellow
								);
			} else {
				Debug.LogWarning("\nindex = " + i + ", collider.enable = " + m_vecChestHnd[ i ].m_aniChest.collider2D.enabled + 
								  ", eventListener = " + ( ( m_vecChestHnd[ i ].btnDgChest.dgOnEvent != null ) ? "true" : "null" )
								);
			}
		}
	}

	public void onTestStar()
	{
		m_vecChestHnd[ 2 ].Clear();
		m_vecChestHnd[ 2 ].OpenChest( 2, 100, null, null );
	}


}
