/*
 * Runs the result phase that follows a draw as a per-frame state machine. OnEnable subscribes to
 * the betting notification and resets to INIT. _init chooses result music from the total win,
 * shows the result and starts a coroutine; after DEF_SHOW_RESULT_TIME that coroutine rolls any win
 * into the top bar and then calls _onTakeWinOK. The flag that _onTakeWinOK sets moves SHOW_RESULT
 * to CHANGE_STATE. From there the phase either sends the Resulting_Ack and waits for a betting
 * packet, or, if a wait for the next round was flagged, clears the prize resources and ends at
 * NEXT_STATE_WAIT.
 */
using UnityEngine;
using System;
using System.Collections;

public class AB3D_StateResult : MonoBehaviour {
	// --- [ Enums ] ---
	// 狀態
	public enum State {
		NONE = 0					// 無動作(預設狀態)
			, WAIT						// 等待
			, INIT						// 初始化狀態
			, SHOW_RESULT				// 顯示結果
			, CHANGE_STATE				// 改變狀態
			, WAIT_RECV_BETTING			// 等待接收 Betting
			, NEXT_STATE_WAIT			// 下一個狀態: 等待
			, NEXT_STATE_BETTING		// 下一個狀態: Betting
	}
	// --- [ Members ] ---
	// 狀態
	[HideInInspector]
	public State m_sStu;
	[HideInInspector]
	public State m_sBefStu;
	// 參數 				
	private float DEF_SHOW_RESULT_TIME = 8.0f; 
	/// <summary>
	/// The sum of the two times, 12, is the timeout given to StartCD in _init.
	/// </summary>
	private float DEF_END_DELAY = 4.0f; 
    // --- [ flag member ] ---
	[HideInInspector]
    private bool m_bShowResultOK = false;     // 顯示結果動作完成旗標
	private bool m_bCanChangeStage = false;
	private bool m_bRecvBetting = false; 
	private IEnumerator m_delay = null;
	private AB3D_GlobalResource GlobalResource = null;

    #region [ Function member ]
    #region MonoBehaviour
	void Start () {
		GlobalResource = AB3D_GlobalResource.Instance;
		enabled = false;
	}

	void Update () {
		switch(m_sStu){
        case State.INIT						: _init() ; break;					// 初始化
		case State.SHOW_RESULT				: _showResult() ; break;			// 顯示結果
		case State.CHANGE_STATE				: _changeState() ; break;			// 改變狀態
		case State.WAIT_RECV_BETTING		: _waitRecvBetting() ; break;		// 等待接收 Betting
		}
	}
    #endregion

    #region 共用Function
	void OnEnable(){
		// The handler is added here and removed in OnDisable, so betting packets are handled only
		// while this phase is enabled.
		AnimalBand3D_Join_Recv.Instance.dgBetting += onRecv_GAME_BETTING;
		m_sStu = State.INIT;
	}

	void OnDisable(){
		AnimalBand3D_Join_Recv.Instance.dgBetting -= onRecv_GAME_BETTING;
		clear();
	}

	// 清除狀態
	public void clear(){
		m_sBefStu = m_sStu;
		m_sStu = State.NONE;
		if ( m_delay != null ){
			StopCoroutine( m_delay );
			m_delay = null;
		}
		m_bShowResultOK = false;
		m_bCanChangeStage = false;
		m_bRecvBetting = false;
		GlobalResource.TimeOutChk.Stop ();
	}

	// 初始化
	private void _init(){
		trace("### ResultState ###");
		m_sBefStu = m_sStu;
		m_sStu = State.SHOW_RESULT;
		
		m_bShowResultOK = false;
		m_bCanChangeStage = false;
		m_bRecvBetting = false;
		GlobalResource._animalBand3D_SoundMgr.StopMusic();
		GlobalResource._animalBand3D_SoundMgr.StopSound();
		GlobalResource.TimeOutChk.StartCD (DEF_SHOW_RESULT_TIME + DEF_END_DELAY, -1f, "ResultState");

		// The total win is converted with CreditToCent before it is displayed.
		GlobalResource.SlotBar.SetWinMoneyNow(iG_RatioCtrl.Instance.CreditToCent(AnimalBand3D_GameData.m_iTotalWin));
		
		// The music is chosen by the total win. For example, if YouWinOdds were 10 and BigWinOdds
		// 50, a win of 10 would play YouWin, 30 BigWin and 60 MegaWin.
		if(AnimalBand3D_GameData.m_iTotalWin == 0){
			GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._ResultBGM_NoWin,true);
		}else if(AnimalBand3D_GameData.m_iTotalWin <= AnimalBand3D_GameData.YouWinOdds){
			GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._ResultBGM_YouWin,true);
		}else if(AnimalBand3D_GameData.m_iTotalWin > AnimalBand3D_GameData.YouWinOdds && AnimalBand3D_GameData.m_iTotalWin <= AnimalBand3D_GameData.BigWinOdds){
			GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._ResultBGM_BigWin,true);
		}else {
			GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._ResultBGM_MegaWin,true);
		}

		GlobalResource._aB3D_ResultController.ShowResult();
		m_delay = _waitToShowResult();
		StartCoroutine( m_delay );
	}
	private IEnumerator _waitToShowResult(){
		Debug.Log("_waitToShowResult wait................");
		yield return new WaitForSeconds(DEF_SHOW_RESULT_TIME);
		Debug.Log("_waitToShowResult wait ok!!!");
		// A win registers _onTakeWinOK as the callback for when the rolling finishes. A zero win
		// calls it directly.
		if(AnimalBand3D_GameData.m_iTotalWin > 0) {
			GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._moneyAdd,false);
			yield return new WaitForSeconds(0.5f);
			GlobalResource.SlotBar.SetWinMoneyRollingTime(0.8f);
			GlobalResource.SlotBar.SetFinishRollingCB(_onTakeWinOK);
			GlobalResource.SlotBar.SetWinMoney(0);
			GlobalResource.TopBar.SetMoneyRollingTime(0.8f);
			GlobalResource.TopBar.AddMoney(iG_RatioCtrl.Instance.CreditToCent(AnimalBand3D_GameData.m_iTotalWin));
		} else {
			_onTakeWinOK();
		}
	}
	// 贏分動畫完成
	public void _onTakeWinOK(){
		//--- 修改贏分到自己的
		GlobalResource.TopBar.SetMoneyNow(AnimalBand.AnimalBandClient.Instance.m_userClient.money);
		
		// After the rolling, the top bar is set to the client's own money value.
		GlobalResource._animalStageController.CameraOutControl();
		GlobalResource._animalStageController.CloseDanceAnimal();
		
		GlobalResource.ClearNewTurn();
		_onBetPanelOut();
	}
	private void _onBetPanelOut(){
		m_bShowResultOK = true;
	}

	// 顯示結果
	private void _showResult(){
		if(m_bShowResultOK){
			m_sBefStu = m_sStu;
			m_sStu = State.CHANGE_STATE;
			// SHOW_RESULT sets this flag in the same step that enters CHANGE_STATE, so the next
			// frame acts at once.
			m_bCanChangeStage = true;
		}
	}
	
	// 改變狀態
	private void _changeState(){
		if (m_bCanChangeStage) {
			m_sBefStu = m_sStu;
			// If a betting packet arrived early, no Resulting_Ack is sent; the resources are
			// cleared and the phase ends at NEXT_STATE_WAIT.
			if( !AnimalBand3D_GameData.m_bWaitNextRound ){
				AnimalBand3D_Join_Send.Instance.Send_Resulting_Ack();
				m_sStu = State.WAIT_RECV_BETTING;
			} else {
				//--- 隱藏下注時的資訊
				GlobalResource.BetPanelMgr.m_betBarMgr.unShowBetResultMsg();
				GlobalResource._animalBand3D_SoundMgr.StopSound();
				GlobalResource._animalBand3D_SoundMgr.StopMusic();
				// 清除獎項資源
				GlobalResource._aB3D_ResultController.ClearResource();
				m_sStu = State.NEXT_STATE_WAIT;
			}
		}
	}
	#endregion

	#region 共用Function
	// 等待接收 Betting
	private void _waitRecvBetting(){
		if ( m_bRecvBetting ) {
			Debug.Log("_waitRecvBetting() !!!!!!!!!!!!!!!!!!!!!!!      ok");
			//--- 隱藏下注時的資訊
			GlobalResource.BetPanelMgr.m_betBarMgr.unShowBetResultMsg();
			GlobalResource._animalBand3D_SoundMgr.StopSound();
			GlobalResource._animalBand3D_SoundMgr.StopMusic();
			GlobalResource._animalBand3D_SoundMgr.PlayBGM();
			// 清除獎項資源
			GlobalResource._aB3D_ResultController.ClearResource();

			m_sBefStu = m_sStu;
			m_sStu = State.NEXT_STATE_BETTING;
		}
	}
	#endregion
	#region 共用Function
	// === 接收參數解析 === //
	//     接收封包
	public void onRecv_GAME_BETTING(){
		// Besides setting the flag, any packet that arrives before WAIT_RECV_BETTING sends a
		// client log and sets m_bWaitNextRound. That makes _changeState take the wait path.
		m_bRecvBetting = true;
		
		// 更新歷史清單
		GlobalResource.BetPanelMgr.UpdateHistoryList(AnimalBand3D_GameData.m_lastHisoryItem);

		//遊戲結果還沒顯示完就收到下注封包時, 送出警告訊息並等待下一回合
		if(m_sStu != State.WAIT_RECV_BETTING){
			AnimalBand3D_Join_Send.Instance.Send_Client_Log("wait for next round = true, result state >> hasn't finish");
			AnimalBand3D_GameData.m_bWaitNextRound = true;
		}
	}
	#endregion
	#region 共用Function
	// 追蹤訊息
	private void trace(string msg,bool bShowTime=true, DebugConsole.MessageType msgType=DebugConsole.MessageType.NORMAL){
		string _msg = (bShowTime?DateTime.Now+" ":string.Empty)+msg;
		Debug.LogWarning( _msg );
		DebugConsole.Log( _msg , msgType);
	}
	#endregion
	#endregion
}
