/*
 * Runs a timed rocket-launcher bonus show over one fort by chaining tween-finished callbacks.
 * showFireStart resets the view and starts a coroutine that reveals slogan words one by one. When
 * it ends, the whole UI moves to the fort position, the words fade out and the title, small
 * launcher and win panel come in. showStartTip can cut this intro short. showFireResult multiplies
 * the win by the odds, rolls the settle amount, waits, calls the caller's callback and fades the
 * whole UI, whose fade-finish runs clear. init must run first because it sets m_Fort and the
 * target position that later steps use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OK2_FireUICtrl : MonoBehaviour {
	/// <summary>
	/// The odds value is appended to this prefix, so WinOdds = 3 gives "ui_fire_odds_03".
	/// </summary>
	readonly string DEF_RATE_PREFIX = "ui_fire_odds_0";  // 倍數圖片名稱前綴(ex:ui_fire_odds_01, 數字結尾為倍數)

	readonly string DEF_WORD_READY = "ui_fire_msg_free"; // 即將發動火箭砲圖片名稱
	readonly string DEF_WORD_START = "ui_fire_msg_start";// 烈焰風暴圖片名稱

	/// <summary>
	/// Seconds m_numSettleWin takes to roll up to the settle amount; it is set once in Awake.
	/// </summary>
	readonly float DEF_SETTLE_WIN_ROLLING_TIME = 5f;
	/// <summary>
	/// This is also the Invoke delay between the end of rolling and _waitToShowSettleWin.
	/// </summary>
	readonly float DEF_SETTLE_WIN_SHOW_TIME = 3f;		 // 財神金額顯示時間

	/* Component */
	public TweenPosition m_twPosUIAll;	// UI集合體到砲台位置
	/// <summary>
	/// Awake binds this tween's finish to clear, so the fade started in _waitToShowSettleWin ends
	/// with a full reset.
	/// </summary>
	public TweenAlpha m_twAlphaUIAll;	// UI集合體淡出

	public TweenRotation m_twRotAppearWord;
	public TweenAlpha m_twAlphaAppearWord;
	/// <summary>
	/// showFireWord enables these in list order, 0.5 s apart, and Awake logs an error if the list
	/// is empty.
	/// </summary>
	public List<TweenScale> m_twScaleWord;

	public GameObject m_goFireMsgCntr;
	public TweenPosition m_twPosTitleL;	// 烈焰風暴文字
	public TweenAlpha m_twAlphaTitleL;
	public TweenScale m_twScaleTitleL;

	public TweenRotation m_twRotTitleR;	// 火箭砲小圖(旋轉)
	public TweenPosition m_twPosTitleR;	// 火箭砲小圖(移到定點)
	public TweenAlpha m_twAlphaTitleR;

	public GameObject m_goFireSmall;
	public iG_UISpriteAnimation m_aniFireExplo;

	public UISprite m_sptStartTip;		// 倒數、GO圖片
	public TweenRotation m_twRotStartTip;
	public TweenScale m_twScaleStartTip;

	public TweenRotation m_twRotSettleBg;	// 結算背景
	public TweenScale m_twScaleSettleBg;

	public IG_NumberAnimation m_numSettleWin;	// 結算財神金額
	public GameObject m_goMainUICntr;	// 主畫面集合體

	public TweenScale m_twScaleMainUI;	// 主畫面縮小到2/3
	public UILabel m_txtWinScore;		// 中獎分數
	public UISprite m_sptWinRate;		// 字圖 - 中獎倍數

	public OK2_FireCDTimer m_fireCD;	// 倒數鎖定時間
	public TweenAlpha m_twAlphaCD;

	/* variable field */
	private OK2_FortCtrl m_Fort;
	/// <summary>
	/// This is the same object m_twPosUIAll moves, so activating it shows the UI at the tweened
	/// position.
	/// </summary>
	private GameObject m_goUIAllCntr;		// UI集合體
	private GameObject m_goAppearWordCntr;	// 烈焰風暴文字集合體
	private IG_NumberAnimation m_numWinScore;	// 中獎分數
	private GameObject m_goFireExplo;	// 火箭砲爆炸
	/// <summary>
	/// True while showFireWord runs and false again after _onUIAllMoveOK; showStartTip uses it to
	/// detect an unfinished intro.
	/// </summary>
	private bool m_bFireWordShowing = false;
	/// <summary>
	/// Set while add-time items are still flying to the panel; while it is set, _onCDTimeOut
	/// returns without ending the show.
	/// </summary>
	private bool m_bWaitGetTimeItem = false;
	/// <summary>
	/// addItem raises this and _addCDTime lowers it. It is cleared in uiInit and setTimeOutForce.
	/// </summary>
	private int m_iWaitGetTimeItemNum = 0;
	/// <summary>
	/// Changed only through WinOdds, which ignores values of zero or less.
	/// </summary>
	private int m_iOdds = 0;			// 當局火箭砲倍數
	private int m_iWin = 0;				// 當局火箭砲贏得分數
	/// <summary>
	/// Already in cents (CreditToCent of win times odds), computed in showFireResult.
	/// </summary>
	private int m_iSettleWin = 0;		// 結算時贏得分數
	private bool m_bIsShowFireNow = false;
	/// <summary>
	/// Each delegate is built once in Awake. Its handler removes it from its tween after firing, so
	/// a later run of that tween does not call the handler again unless it is re-attached.
	/// </summary>
	private EventDelegate m_edPosUIAll;
	private EventDelegate m_edAppearWordAlpha;
	private EventDelegate m_edTitleLPos;
	private EventDelegate m_edTitleLScale;
	private EventDelegate m_edTitleRPos;
	private EventDelegate m_edRotReadyTip;
	private EventDelegate m_edRotStartTip;
	private EventDelegate m_edAlphaUIAll;

	public delegate void cbFunc();
	/// <summary>
	/// Given to showFireResult and called once the settle amount has been shown for
	/// DEF_SETTLE_WIN_SHOW_TIME.
	/// </summary>
	private cbFunc m_callback;
	/// <summary>
	/// Given to setFireCDStart. It is forwarded from _onCDTimeOut only when no add-time items are
	/// pending.
	/// </summary>
	private cbFunc m_cbTimeOut;

	/* method */
	public int WinScore {
		get { return m_iWin; }
		set {
			m_iWin = value;
			// Unlike setWin without bRigthNow, this jumps the display straight to the value
			// instead of rolling it.
			m_numWinScore.SetTargetNumberNow( iG_RatioCtrl.Instance.CreditToCent( value ) );
		}
	}

	public int WinOdds {
		get { return m_iOdds; }
		set {
			// Zero or negative input is ignored, so the previous odds and sprite stay.
			if( value <= 0 ){ return; }
			m_iOdds = value;
			m_sptWinRate.spriteName = DEF_RATE_PREFIX + m_iOdds;
		}
	}

	public bool isNowShowFire {
		get { return m_bIsShowFireNow; }
	}

	/* Function field*/
	void Awake(){
		if( m_twPosUIAll == null ){ Debug.LogError( "m_twPosUIAll is null" ); }
		if( m_twAlphaUIAll == null ){ Debug.LogError( "m_twAlphaUIAll is null" ); }
		if( m_twRotAppearWord == null ){ Debug.LogError( "m_twRotAppearWord is null" ); }
		if( m_twAlphaAppearWord == null ){ Debug.LogError( "m_twAlphaAppearWord is null" ); }
		if( m_twScaleWord.Count == 0 ){ Debug.LogError( "m_twScaleWord count is 0" ); }

		if( m_goFireMsgCntr == null ){ Debug.LogError( "m_goFireMsgCntr is null" ); }
		if( m_twPosTitleL == null ){ Debug.LogError( "m_twPosTitleL is null" ); }
		if( m_twAlphaTitleL == null ){ Debug.LogError( "m_twAlphaTitleL is null" ); }
		if( m_twScaleTitleL == null ){ Debug.LogError( "m_twScaleTitleL is null" ); }
		if( m_twRotTitleR == null ){ Debug.LogError( "m_twRotTitleR is null" ); }
		if( m_twPosTitleR == null ){ Debug.LogError( "m_twPosTitleR is null" ); }
		if( m_twAlphaTitleR == null ){ Debug.LogError( "m_twAlphaTitleR is null" ); }
		if( m_goFireSmall == null ){ Debug.LogError( "m_goFireSmall is null" ); }
		if( m_aniFireExplo == null ){ Debug.LogError( "m_aniFireExplo is null" ); }

		if( m_sptStartTip == null ){ Debug.LogError( "m_sptStartTip is null" ); }
		if( m_twRotStartTip == null ){ Debug.LogError( "m_twRotStartTip is null" ); }
		if( m_twScaleStartTip == null ){ Debug.LogError( "m_twScaleStartTip is null" ); }

		if( m_twRotSettleBg == null ){ Debug.LogError( "m_twRotSettleBg is null" ); }
		if( m_twScaleSettleBg == null ){ Debug.LogError( "m_twScaleSettleBg is null" ); }
		if( m_numSettleWin == null ){ Debug.LogError( "m_numSettleWin is null" ); }

		if( m_goMainUICntr == null ){ Debug.LogError( "m_goMainUICntr is null" ); }
		if( m_twScaleMainUI == null ){ Debug.LogError( "m_twScaleMainUI is null" ); }
		if( m_txtWinScore == null ){ Debug.LogError( "m_txtWinScore is null" ); }
		if( m_sptWinRate == null ){ Debug.LogError( "m_sptWinRate is null" ); }


		if( m_fireCD == null ){ Debug.LogError( "m_fireCD is null" ); }
		if( m_twAlphaCD == null ){ Debug.LogError( "m_twAlphaCD is null" ); }

		// Delegates are created here, before any tween can finish, so handlers can later detach
		// the same instances.
		m_edPosUIAll = new EventDelegate( _onUIAllMoveOK );
		m_edAppearWordAlpha = new EventDelegate( _onAppearWordAlphaOK );
		m_edTitleLPos = new EventDelegate( _onTitleLPosOK );
		m_edTitleLScale = new EventDelegate( _onTitleLScaleOK );
		m_edTitleRPos = new EventDelegate( _onTitleRPosOK );
		m_edRotReadyTip = new EventDelegate( _onReadyTipRotOK );
		m_edRotStartTip = new EventDelegate( _onStartTipRotOK );
		m_edAlphaUIAll = new EventDelegate( clear );

		m_goUIAllCntr = m_twPosUIAll.gameObject;
		m_goAppearWordCntr = m_twRotAppearWord.gameObject;
		m_numWinScore = m_txtWinScore.GetComponent<IG_NumberAnimation>();
		// The win score rolls over 1 second whenever setWin updates it.
		m_numWinScore.SetRollingTime( 1 );

		m_goFireExplo = m_aniFireExplo.gameObject;

		/* 結算財神 */
		m_numSettleWin.SetRollingTime( DEF_SETTLE_WIN_ROLLING_TIME );
		// When the settle number finishes rolling, _SettleWinRollingOK runs and starts the
		// show-time wait.
		m_numSettleWin.SetFinishRollingCB( _SettleWinRollingOK );

		/* 初始 */
		m_twAlphaUIAll.SetOnFinished( m_edAlphaUIAll );
	}

	void Start(){		
		this.enabled = false;
	}

	public void uiInit(){
		// Stops any pending showFireWord or _showAddItem coroutine and every Invoke on this
		// behaviour (_showReady, _waitToShowSettleWin), so nothing from an earlier show fires into
		// the reset UI.
		StopAllCoroutines();
		CancelInvoke();
		m_bWaitGetTimeItem = false;
		m_iWaitGetTimeItemNum = 0;

		/* 隱藏 */
		m_twPosUIAll.enabled = false;
		m_twAlphaUIAll.enabled = false;
		// Alpha goes back to fully visible because the previous show may have ended with this
		// tween faded out.
		m_twAlphaUIAll.value = 1;

		m_goAppearWordCntr.SetActive( false );
		m_twRotAppearWord.enabled = false;
		m_twAlphaAppearWord.enabled = false;
		for( int i=0, i_max=m_twScaleWord.Count ; i < i_max ; i++ ){
			m_twScaleWord[ i ].enabled = false;
			m_twScaleWord[ i ].gameObject.SetActive( false );
		}

		m_goFireMsgCntr.SetActive( false );
		m_twPosTitleL.gameObject.SetActive( false );
		m_twPosTitleL.enabled = false;
		m_twAlphaTitleL.enabled = false;
		m_twScaleTitleL.enabled = false;
		m_twPosTitleR.gameObject.SetActive( false );
		m_twRotTitleR.enabled = false;
		m_twPosTitleR.enabled = false;
		m_twAlphaTitleR.enabled = false;
		m_goFireSmall.SetActive( false );
		m_goFireExplo.SetActive( false );

		m_sptStartTip.gameObject.SetActive( false );
		// The ready sprite is the resting image; showStartTip swaps in the start sprite.
		m_sptStartTip.spriteName = DEF_WORD_READY;
		m_twRotStartTip.enabled = false;
		m_twScaleStartTip.enabled = false;

		m_twRotSettleBg.gameObject.SetActive( false );
		m_twRotSettleBg.enabled = false;
		m_twScaleSettleBg.enabled = false;
		m_numSettleWin.gameObject.SetActive( false );

		m_goMainUICntr.SetActive( false );

		/* 恢復初始值 */
		m_numWinScore.SetTargetNumberNow( 0 );
		WinOdds = 1;

		// The countdown bar is made fully visible again; showFireResult fades it.
		m_twAlphaCD.value = 1;
		m_twAlphaCD.enabled = false;
	}

	public void init( Vector3 v3FortPos, OK2_FortCtrl Fort ){
		m_Fort = Fort;

		/* 設置位置 */
		m_twPosUIAll.value = Vector3.zero;
		m_twPosUIAll.from = Vector3.zero;
		m_twPosUIAll.to = v3FortPos;

		// Called after m_Fort is set, so later steps can read the fort.
		uiInit();
		m_bIsShowFireNow = false;
	}

	/// <summary>
	/// 火箭砲UI清除
	/// </summary>
	public void clear(){
		uiInit();
		m_bIsShowFireNow = false;

		/* 恢復送出武器 */
		if( m_Fort.isMyFort ){
			OK2_GlobalResource.Instance.UsrCtrlBtn.setStatus( OK2_UsrCtrlBtn.Status.MAIN_GAME_NORMAL );
			m_Fort.m_btnBarrel.isEnabled = true;
		}

		m_fireCD.clear();
	}

	public void setFireCDStart( int cdTime, OK2_FireCDTimer.cbFunc StCb, cbFunc EndCb ){		
		// The timer gets _onCDTimeOut rather than EndCb, so a timeout can be held while time items
		// are pending.
		m_cbTimeOut = EndCb;

		m_fireCD.init( m_Fort.isMyFort );
		m_fireCD.StartCD( cdTime, StCb, _onCDTimeOut );
	}

	public void showFireStart(){
		trace( "█ showFireStart █" );

		// A show that is already running is cut off here: its coroutines, invokes and visuals are
		// reset before the new one starts.
		uiInit();
		m_bIsShowFireNow = true;

		/* 鎖定送出武器 */
		if( m_Fort.isMyFort ){
			OK2_GlobalResource.Instance.UsrCtrlBtn.setStatus( OK2_UsrCtrlBtn.Status.FIRE_LOCK );
			m_Fort.m_btnBarrel.isEnabled = false;
		}

		/* 切換火箭砲倍數 */
		m_Fort.Bet = m_Fort.m_iFireBet;

		/* 開始表演動畫(火箭砲開始演出) */
		m_twPosUIAll.value = m_twPosUIAll.from;	// 之前的火箭砲被中斷，把底下火槍的位置設為from
		m_twPosUIAll.ResetToBeginning();
		m_twAlphaUIAll.ResetToBeginning();
		m_goUIAllCntr.SetActive( true );		// 啟動其他火箭砲燒到的火槍位置
		m_goAppearWordCntr.SetActive( true );	// 打開，同時也顯示
		m_twAlphaAppearWord.ResetToBeginning();
		m_twRotAppearWord.ResetToBeginning();
		m_twRotAppearWord.enabled = true;
		// The coroutine is started by name so showStartTip can stop it with
		// StopCoroutine("showFireWord"). Unity only stops coroutines by string if they were
		// started by string.
		StartCoroutine( "showFireWord", (cbFunc) _onFireWordShow );

		/* 烈焰風暴音效 */
		if( m_Fort.isMyFort ){
			OK2_GlobalResource.Instance.SndMgr.Play( OK2_GlobalResource.Instance.SndMgr.SE_FIRE_TITLE_WORD );
		}
	}

	/// <summary>
	/// 顯示倒數出來
	/// </summary>
	public void showStartTip(){
		trace( "<<< showStartTip >>>" );

		/* 如果還在倒數的話，就馬上播放倒數*/
		if( m_bFireWordShowing  ||  m_twPosUIAll.enabled ){
			StopCoroutine( "showFireWord" );
			m_twPosUIAll.enabled = false;
			_onUIAllMoveOK();
		}

		/* 將火槍最終Local座標設為砲台位置 */
		if( m_twPosUIAll.value != m_twPosUIAll.to ){
			m_twPosUIAll.value = m_twPosUIAll.to;
		}

		/* Start Tip --> 開始(Ok2_Fire_msg_1) */
		m_sptStartTip.spriteName = DEF_WORD_START;

		/* 開始(Ok2_Fire_msg_1)轉動 */
		m_twRotStartTip.ResetToBeginning();
		// When rotation finishes, _onStartTipRotOK hides the tip and dims the small launcher to
		// 0.5.
		m_twRotStartTip.SetOnFinished( m_edRotStartTip );
		m_twRotStartTip.enabled = true;

		/* 開始(Ok2_Fire_msg_1)縮放 */
		m_twScaleStartTip.ResetToBeginning();
		m_twScaleStartTip.enabled = true;

		// If the ready tip is already visible, it is reused with the new sprite and restarted
		// tweens.
		if( m_sptStartTip.gameObject.activeInHierarchy == false ){
			m_sptStartTip.gameObject.SetActive( true );
		}

		/* 音效: 火箭砲go~~ */
		if( m_Fort.isMyFort ){
			OK2_GlobalResource.Instance.SndMgr.Play( OK2_GlobalResource.Instance.SndMgr.VOICE_FIRE_GO );
		}
	}

	/// <summary>
	/// 火箭砲移到砲台位置完成後，顯示火箭砲UI
	/// </summary>
	public void showFireUI(){
		// Brings the UI straight into its in-show state without the intro tweens: the title is
		// hidden, the main panel is at full scale and the small launcher loops at 0.5 alpha.
		m_bIsShowFireNow = true;

		/* 火箭砲到oooo倍 */
		m_twAlphaUIAll.ResetToBeginning();
		m_goUIAllCntr.SetActive( true );

		/* 底下火槍的位置 */
		if( m_twPosUIAll.value != m_twPosUIAll.to ){
			m_twPosUIAll.value = m_twPosUIAll.to;
		}

		/* 顯示"烈焰風暴"、"倒數X秒" */
		m_goFireMsgCntr.SetActive( true );

		/* 烈焰風暴 */
		m_twAlphaTitleL.enabled = false;
		m_twPosTitleL.gameObject.SetActive( false );

		/* 火箭砲(小圖) */
		m_twAlphaTitleR.gameObject.SetActive( true );
		m_twAlphaTitleR.value = 0.5f;
		m_twRotTitleR.gameObject.SetActive( true );
		m_twRotTitleR.style = UITweener.Style.Loop;
		m_twRotTitleR.enabled = true;
		m_goFireSmall.SetActive( true );

		/* 火箭砲UI */
		m_twScaleMainUI.value = m_twScaleMainUI.to;
		// The countdown text is shown only on the local player's fort.
		m_fireCD.m_txtCD.gameObject.SetActive( m_Fort.isMyFort );
		m_goMainUICntr.SetActive( true );

		/* 切換火箭砲UI而已，砲台Fire->Normal */
		m_Fort.GunID = 7;
	}

	/// <summary>
	/// 設置火箭砲UI的贏得分數
	/// </summary>
	/// <param name="win">Win.</param>
	public void setWin( int win, bool bRigthNow = false ){
		// The credit value is stored first. The display then jumps (bRigthNow) or rolls over 1 s,
		// shown in cents.
		m_iWin = win;
		if( bRigthNow ){
			WinScore = win;
		}
		else{
			m_numWinScore.SetTargetNumber( iG_RatioCtrl.Instance.CreditToCent( m_iWin ) );
		}
	}

	/// <summary>
	/// 增加火箭砲UI的贏得分數
	/// </summary>
	/// <param name="addValue">Add value.</param>
	public void addWin( int addValue ){
		// Adds to the stored total, then lets setWin roll the display to it.
		m_iWin += addValue;
		setWin( m_iWin );
	}

	public void addItem( OK2_FireItemHnd.ITEM_TYPE itemType, Vector3 v3ItemShowPos, int num = 1 ){
		// Time items are counted before they start flying, so a timeout that happens while they
		// travel is held back by _onCDTimeOut.
		if( itemType == OK2_FireItemHnd.ITEM_TYPE.ADD_TIME ){
			m_bWaitGetTimeItem = true;
			m_iWaitGetTimeItemNum += num;
		}

		StartCoroutine( _showAddItem( itemType, v3ItemShowPos, num ) );
	}

	IEnumerator _showAddItem( OK2_FireItemHnd.ITEM_TYPE itemType, Vector3 v3ItemShowPos, int num ){

		for( int i=0, i_max=num ; i < i_max ; i++ ){
			// The target is the fort position offset by the main panel's local position. The
			// offset is subtracted for FortID 2 and up and added otherwise. With to = (100,50) and
			// panel (20,10), FortID 3 gives (80,40) and FortID 0 gives (120,60).
			Vector3 v3ItemTo = m_Fort.FortID >= 2 ? m_twPosUIAll.to - m_goMainUICntr.transform.localPosition
				                                  : m_twPosUIAll.to+m_goMainUICntr.transform.localPosition;

	        // A pooled item flies to the panel and calls _addCDTime or _addOdds when it arrives.
	        // The conditional needs one branch typed explicitly because a method group has no type
	        // of its own.
	        OK2_GlobalResource.Instance.FortMgr.m_FireItemPool.getItemFromPool().show( itemType, v3ItemShowPos, v3ItemTo, ( itemType == OK2_FireItemHnd.ITEM_TYPE.ADD_TIME ) ? _addCDTime : new OK2_FireItemHnd.cbFunc( _addOdds ) );

			if( m_Fort.isMyFort ){
				OK2_GlobalResource.Instance.SndMgr.Play( OK2_GlobalResource.Instance.SndMgr.SE_FIRE_ADD_ITEM_SHOW );
			}
	        
			// Items are spaced 0.2 s apart, so num = 3 launches at 0, 0.2 and 0.4 s.
			yield return new WaitForSeconds( 0.2f );
			
	    }
	}

	public void setTimeOutForce(){
		// Pending time items are dropped so _onCDTimeOut no longer returns early on their account.
		m_bWaitGetTimeItem = false;
		m_iWaitGetTimeItemNum = 0;
		m_fireCD.StopCD();
	}

	public void showFireResult( cbFunc callback ){
		m_callback = callback;
		// Win is multiplied by odds before conversion. For example, win 200 at odds 3 gives
		// CreditToCent(600).
		m_iSettleWin = iG_RatioCtrl.Instance.CreditToCent( m_iWin*m_iOdds );
		m_bIsShowFireNow = false;

		/* 初始 */
		m_numSettleWin.SetTargetNumberNow( 0 );

		/* 火箭砲結算贏得財神寶座 */
		if( m_iSettleWin > 0 ){
			m_numSettleWin.SetTargetNumber( m_iSettleWin );

			if( m_Fort.isMyFort ){
				OK2_GlobalResource.Instance.SndMgr.Play( OK2_GlobalResource.Instance.SndMgr.SE_SCORE_ADD );
			}
		}
		m_numSettleWin.gameObject.SetActive( true );

		/* 倒數Bar隱藏 */
		m_twAlphaCD.ResetToBeginning();
		m_twAlphaCD.enabled = true;

		/* 火箭砲砲台由動態到靜態 */
		if( m_twRotTitleR.style != UITweener.Style.Once ){
			m_twRotTitleR.style = UITweener.Style.Once;
			m_twAlphaTitleR.from = m_twAlphaTitleR.value;
			m_twAlphaTitleR.ResetToBeginning();
			m_twAlphaTitleR.to = 1f;
			m_twAlphaTitleR.enabled = true;			
		}
		m_twRotSettleBg.gameObject.SetActive( true );
		m_twRotSettleBg.enabled = true;
		m_twScaleSettleBg.ResetToBeginning();
		m_twScaleSettleBg.enabled = true;

		/* 等全螢幕loop startTween時再將火箭砲隱藏 */
		m_goFireSmall.SetActive( false );

		/* 火箭砲沒贏分，直接把callback叫回來清掉，不演了 */
		if( m_iSettleWin <= 0 ){
			_SettleWinRollingOK();
		}
	}

	/// <summary>
	/// 火箭砲結算贏得財神跳完
	/// </summary>
	void _SettleWinRollingOK(){
		// The display is set to the exact final amount once rolling ends.
		m_numSettleWin.SetTargetNumberNow( m_iSettleWin );

		// Invoked by name, so uiInit's CancelInvoke cancels it.
		Invoke( "_waitToShowSettleWin", DEF_SETTLE_WIN_SHOW_TIME );
	}

	/// <summary>
	/// 火箭砲顯示多少財神寶座時間結束
	/// </summary>
	void _waitToShowSettleWin(){
		/* 珍恥語音 */
		if( m_Fort.isMyFort ){
			// Integer ratio of settle amount to fire bet picks the clip. Thresholds are 10, 20 and
			// 50. For example, 1500 / 100 = 15 plays SE_RESULT_2.
			int dBetMulti = m_iSettleWin/m_Fort.m_iFireBet;

			AudioClip settleSnd = dBetMulti < 10 ? OK2_GlobalResource.Instance.SndMgr.SE_RESULT_1
									   : dBetMulti < 20 ? OK2_GlobalResource.Instance.SndMgr.SE_RESULT_2
									   : dBetMulti < 50 ? OK2_GlobalResource.Instance.SndMgr.SE_RESULT_3
												   	  : OK2_GlobalResource.Instance.SndMgr.SE_RESULT_4;

			OK2_GlobalResource.Instance.SndMgr.Play( settleSnd );
		}

		m_bIsShowFireNow = false;
		// The caller runs before the fade starts. The fade's finish then calls clear, which resets
		// everything.
		if( m_callback != null ){
			m_callback();
		}

		m_twAlphaUIAll.ResetToBeginning();
		m_twAlphaUIAll.enabled = true;
	}

	#region ===============  動畫結束OK ===============
	void _onFireWordShow(){
		trace( "_onFireWordShow" );
		// Runs after the last slogan word and starts the move to the fort. Its finish calls
		// _onUIAllMoveOK.
		m_twPosUIAll.SetOnFinished( m_edPosUIAll );
		m_twPosUIAll.enabled = true;
	} // 顯示口號

	void _onUIAllMoveOK(){
		// Also reached directly from showStartTip, so the handler detaches itself in both paths.
		m_twPosUIAll.RemoveOnFinished( m_edPosUIAll );
		trace( "_onUIAllMoveOK 烈焰風暴移動到砲台位置OK" );
		m_bFireWordShowing = false;

		/* 底下火槍淡出時 */
		m_twAlphaAppearWord.SetOnFinished( m_edAppearWordAlpha );
		m_twAlphaAppearWord.enabled = true;

		/* 烈焰喇叭聲 */
		if( m_Fort.isMyFort ){
			OK2_GlobalResource.Instance.SndMgr.Play( OK2_GlobalResource.Instance.SndMgr.SE_FIRE_TITLE );
		}

		/* 火箭砲訊息 */
		m_goFireMsgCntr.SetActive( true );
		m_twPosTitleL.gameObject.SetActive( true );
		m_twPosTitleR.gameObject.SetActive( true );

		/* 烈焰風暴S字淡出 */
		m_twScaleTitleL.ResetToBeginning();
		m_twPosTitleL.ResetToBeginning();
		m_twPosTitleL.SetOnFinished( m_edTitleLPos );
		m_twPosTitleL.enabled = true;
		// from and value are zeroed before the reset so the title fades in from transparent even
		// after an interrupted show.
		m_twAlphaTitleL.from = 0;
		m_twAlphaTitleL.value = 0;
		m_twAlphaTitleL.ResetToBeginning();
		m_twAlphaTitleL.to = 1;
		m_twAlphaTitleL.enabled = true;

		/* 火箭砲(小)移動到定點 */
		m_twRotTitleR.ResetToBeginning();
		m_twPosTitleR.ResetToBeginning();
		m_twPosTitleR.SetOnFinished( m_edTitleRPos );
		m_twPosTitleR.enabled = true;
		m_twAlphaTitleR.from = 0;
		m_twAlphaTitleR.value = 0;
		m_twAlphaTitleR.ResetToBeginning();
		m_twAlphaTitleR.to = 1;
		m_twAlphaTitleR.enabled = true;
	}

	void _onAppearWordAlphaOK(){
		trace( "_onAppearWordAlphaOK" );
		m_twAlphaAppearWord.RemoveOnFinished( m_edAppearWordAlpha );

		/* 底下文字隱藏 */
		m_goAppearWordCntr.SetActive( false );

		/* UImove */
		m_twScaleMainUI.ResetToBeginning();
		m_twScaleMainUI.enabled = true;

		/* 火箭初始設定 */
		m_numWinScore.SetTargetNumberNow( 0 );
		// This resets only the odds sprite; m_iOdds keeps its value.
		m_sptWinRate.spriteName = DEF_RATE_PREFIX + "1";
		m_fireCD.m_txtCD.gameObject.SetActive( m_Fort.isMyFort );
		m_goMainUICntr.SetActive( true );

		/* 切換火箭砲UI而已，砲台Fire->Normal */
		m_Fort.GunID = 7;
	}	   

	void _onTitleLPosOK(){
		m_twPosTitleL.RemoveOnFinished( m_edTitleLPos );
		trace( "_onTitleLPosOK" );

		// The explosion plays as the title reaches its spot. The title then scales while fading
		// out from its current alpha.
		_showExploFire();

		m_twScaleTitleL.SetOnFinished( m_edTitleLScale );
		m_twScaleTitleL.enabled = true;

		m_twAlphaTitleL.from = m_twAlphaTitleL.value;
		m_twAlphaTitleL.ResetToBeginning();
		m_twAlphaTitleL.to = 0;
		m_twAlphaTitleL.enabled = true;
	}

	void _onTitleLScaleOK(){
		m_twScaleTitleL.RemoveOnFinished( m_edTitleLScale );
		trace( "_onTitleLScaleOK" );
		m_twAlphaTitleL.enabled = false;
		m_twPosTitleL.gameObject.SetActive( false );

		if( m_Fort.isMyFort ){
			/* 還在倒數中且已到小於30sec，準備顯示缺口 */
			if( m_fireCD.isCDing &&  m_fireCD.isShow30ToWaitShowStart  ||  !m_fireCD.isCDing ){
				// After 0.5 s, _showReady returns early if the start tip is already visible, for
				// example because showStartTip got there first.
				Invoke( "_showReady", 0.5f);
			}
		}
		/* 火箭號稱轉為0.5透明 */
		if( !m_Fort.isMyFort ){
			m_twAlphaTitleR.from = m_twAlphaTitleR.value;
			m_twAlphaTitleR.ResetToBeginning();
			m_twAlphaTitleR.to = 0.5f;
			m_twAlphaTitleR.enabled = true;
		}
	}

	void _showReady(){
		if( m_sptStartTip.gameObject.activeInHierarchy ){
			trace( "_showReady return: m_sptStartTip is active" );
			return;
		}

		trace( "_showReady" );
		/* Start tip */
		m_sptStartTip.spriteName = DEF_WORD_READY;

		/* 即將發動旋轉 */
		m_twRotStartTip.ResetToBeginning();
		// The ready handler only detaches itself, so the tip stays on screen until showStartTip
		// swaps its sprite.
		m_twRotStartTip.SetOnFinished( m_edRotReadyTip );
		m_twRotStartTip.enabled = true;

		/* 即將發動縮放 */
		m_twScaleStartTip.ResetToBeginning();
		m_twScaleStartTip.enabled = true;

		m_sptStartTip.gameObject.SetActive( true );

		/* 音效: 火箭砲即將發射 */
		if( m_Fort.isMyFort ){
			OK2_GlobalResource.Instance.SndMgr.Play( OK2_GlobalResource.Instance.SndMgr.VOICE_FIRE_READY );
		}
	}

	void _onReadyTipRotOK(){
		trace( "_onReadyTipRotOK" );
		m_twRotStartTip.RemoveOnFinished( m_edRotReadyTip );
	}

	void _onStartTipRotOK(){
		trace( "_onStartTipRotOK" );
		m_twRotStartTip.RemoveOnFinished( m_edRotStartTip );
		m_sptStartTip.gameObject.SetActive( false );

		m_twAlphaTitleR.from = m_twAlphaTitleR.value;
		m_twAlphaTitleR.ResetToBeginning();
		m_twAlphaTitleR.to = 0.5f;
		m_twAlphaTitleR.enabled = true;
	}

	void _onTitleRPosOK(){
		m_twPosTitleR.RemoveOnFinished( m_edTitleRPos );
		trace( "_onTitleRPosOK" );

		// The small launcher spins in a loop until showFireResult or _onCDTimeOut sets the style
		// back to Once.
		m_twRotTitleR.style = UITweener.Style.Loop;
		m_twRotTitleR.enabled = true;
		m_goFireSmall.SetActive( true );
	}
	#endregion

	#region ====================== routine =======================
	/// <summary>
	/// 口號結構
	/// </summary>
	IEnumerator showFireWord( cbFunc cb ){
		m_bFireWordShowing = true;

		for( int i=0, i_max=m_twScaleWord.Count ; i < i_max ; i++ ){
			m_twScaleWord[ i ].ResetToBeginning();
			m_twScaleWord[ i ].enabled = true;
			m_twScaleWord[ i ].gameObject.SetActive( true );
			// Each word waits 0.5 s after it appears, so 4 words call cb about 2 s after the
			// start.
			yield return new WaitForSeconds( 0.5f );
		}

		cb();
	}

	/// <summary>
	/// 顯示火箭砲爆炸
	/// </summary>
	void _showExploFire(){
		// Resets the sprite animation and shows it each time the title lands.
		m_aniFireExplo.ResetToBeginning( false );
		m_aniFireExplo.enabled = true;
		m_goFireExplo.SetActive( true );
	}

	public void _addCDTime(){
		// One second is added only while items are pending. After setTimeOutForce, late arrivals
		// add nothing.
		if( m_bWaitGetTimeItem ){
			m_fireCD.addCDTime( 1 );
		}
		Debug.LogError( "_addCDTime: m_bWaitGetTimeItem = "+m_bWaitGetTimeItem+", m_iWaitGetTimeItemNum = "+m_iWaitGetTimeItemNum );
		m_iWaitGetTimeItemNum--;
		// The counter is clamped at zero. Two items count 2→1→0, and the second arrival clears the
		// flag.
		if( m_iWaitGetTimeItemNum <= 0 ){
			m_iWaitGetTimeItemNum = 0;
			m_bWaitGetTimeItem = false;
			Debug.LogError( "m_iWaitGetTimeItemNum = 0, set m_bWaitGetTimeItem = false" );
		}

		if( m_Fort.isMyFort ){
			OK2_GlobalResource.Instance.SndMgr.Play( OK2_GlobalResource.Instance.SndMgr.SE_FIRE_ADD_ITEM_GET );
		}
	}

	public void _addOdds(){
		// This goes through the WinOdds setter, so 3 becomes 4 and the sprite updates to match.
		WinOdds ++;
		if( m_Fort.isMyFort ){
			OK2_GlobalResource.Instance.SndMgr.Play( OK2_GlobalResource.Instance.SndMgr.SE_FIRE_ADD_ITEM_GET );
		}
	}

	void _onCDTimeOut(){
		Debug.LogError( "============= _onCDTimeOut =============" );
		// While add-time items are still flying, the timeout is ignored and EndCb is not called.
		if( m_bWaitGetTimeItem ){
			Debug.LogError( "oooooooooooo m_bWaitGetTimeItem is true, return oooooooooooo" );
			return;
		}

		/* 火箭砲砲台由動態到靜態 */
		m_twRotTitleR.style = UITweener.Style.Once;
		m_twAlphaTitleR.from = m_twAlphaTitleR.value;
		m_twAlphaTitleR.ResetToBeginning();
		m_twAlphaTitleR.to = 1f;
		m_twAlphaTitleR.enabled = true;

		if( m_cbTimeOut != null ){
			m_cbTimeOut();
		}
	}

	void trace( string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL ){
		// When bShowTime is true, the message is prefixed with the current local date and time.
		string msgBody = ( bShowTime ? System.DateTime.Now + " " : string.Empty ) + msg;
		DebugConsole.Log( msgBody, msgType );
	}
	#endregion

}
