/*
 * Runs one betting round as a small state machine that Update drives once the component is
 * enabled. OnEnable subscribes to bet-ack and stop-betting messages and sets INIT. _init resets
 * the round, sets up the bet panel and goes either to RECV_STOP_BETTING or, if a skip-to-drawing
 * message has already arrived, straight to RECV_DRAWING. Button callbacks change the bets and the
 * shown money under the m_bBetLock guard. _send_BET_REQ sends the bets at most once per round,
 * from confirm or countdown timeout. The state moves from RECV_STOP_BETTING to RECV_DRAWING and
 * then NEXT_STATE as the network flags and the stop-bet voice flag become true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Monkey3D;

public class Mk3D_StateBetting : MonoBehaviour
{
	/// <summary>
	/// Update acts only on INIT, RECV_STOP_BETTING and RECV_DRAWING, so NONE, WAIT and NEXT_STATE
	/// leave the machine idle until another component changes m_sStu or re-enables this one.
	/// </summary>
	public enum State
	{
		NONE,
		WAIT,	// 等待 Server 回應, 將該狀態關閉
		INIT,
		RECV_STOP_BETTING,		// 接收到 停止下注
		RECV_DRAWING,			// 接收到 抽獎中
		NEXT_STATE,
	}
	
	[HideInInspector]
	public State m_sStu;
	
	/// <summary>
	/// Holds the state from before the last transition, and onRecvDrawing puts it in its client
	/// log.
	/// </summary>
	[HideInInspector]
	public State m_sBefStu;
	
	/// <summary>
	/// Re-entry guard for the bet, rebet, clear and confirm handlers. onConfirm leaves it set,
	/// which blocks further input until a failed ack that allows a retry, or the next _init, clears
	/// it.
	/// </summary>
	bool	m_bBetLock;
	/// <summary>
	/// Set by the first _send_BET_REQ of a round, so a later confirm or timeout sends nothing more
	/// until a retry path or _init resets it.
	/// </summary>
	bool	m_bConfirm;
	/// <summary>
	/// Once set by any bet ack, it stays true until _init, and _send_BET_REQ then skips the network
	/// send.
	/// </summary>
	bool	m_bGsNotRecvBet;
	
	int		m_iSendTotalBet;
	
	//the time signal to drawing
	bool m_bRecvToDrawing;
	
	/// <summary>
	/// These receive flags are set by network callbacks and polled in Update. _init and clear both
	/// reset them.
	/// </summary>
	bool m_bRecvBetAck;
	bool m_bRecvStopBet;
	bool m_bRecvDrawing;
	/// <summary>
	/// In this file this becomes true only on the skip path of _init or when the coroutine started
	/// by onTimeOut finishes. RECV_DRAWING cannot advance without it.
	/// </summary>
	bool m_bStopBetVoiceOK;
	Mk3D_GlobalResource GlobalResource;
	Mk3D_BetPanelMgr	BetPanel;
	
	Monkey3D_GameData	GameData;
	
	void Start()
	{
		GlobalResource = Mk3D_GlobalResource.Instance;
		BetPanel = GlobalResource.BetPanelMgr;
		
		GameData = Monkey3D_GameData.Instance;
		
		// These two are assigned in Start, not in OnEnable, so they stay live while the component
		// is disabled. A skip that arrives after OnDisable's clear therefore survives until the
		// next _init reads it.
		Monkey3D_Join_Recv.Instance.dgSkipToDrawing = new Monkey3D_Join_Recv.dgCallback(onRecvSkipToDrawing);
		Monkey3D_Join_Recv.Instance.dgDrawing = new Monkey3D_Join_Recv.dgCallback(onRecvDrawing);
		
		// Disabling here stops Update from running until this component is enabled again. OnEnable
		// then starts the round by setting INIT.
		enabled = false;
	}
	
	#region Unity call back
	void Update()
	{
		switch(m_sStu)
		{
		case State.INIT:
			_init();
			break;
		case State.RECV_STOP_BETTING:
			_recvStopBetting();
			break;		
		case State.RECV_DRAWING:
			_recvDrawing();
			break;			
		}
	}
	
	void OnEnable()
	{
		Monkey3D_Join_Recv.Instance.dgBetAck += new Monkey3D_Join_Recv.dgBetCb(onRecvBetAck);
		Monkey3D_Join_Recv.Instance.dgStopBetting += new Monkey3D_Join_Recv.dgCallback(onRecvStopBetting);
		
		m_sStu = State.INIT;
	}

	void OnDisable()
	{
		Monkey3D_Join_Recv.Instance.dgBetAck -= new Monkey3D_Join_Recv.dgBetCb(onRecvBetAck);
		Monkey3D_Join_Recv.Instance.dgStopBetting -= new Monkey3D_Join_Recv.dgCallback(onRecvStopBetting);
		
		// Removing handlers that were never added, as on the skip path, leaves the delegates
		// unchanged.
		_rmBetListener();
		
		clear();
	}

	#endregion
	
	/// <summary>
	/// This does not reset the bet lock, confirm or voice flags. _init resets those at the start of
	/// the next round.
	/// </summary>
	public void clear()
	{
		m_sBefStu = m_sStu;
		m_sStu = State.NONE;
		
		m_bRecvToDrawing = false;
		m_bRecvBetAck = false;
		m_bRecvStopBet = false;
		m_bRecvDrawing = false;
		
		GlobalResource.TimeOutChk.Stop();
	}
	
	void _init() 
	{
		trace("### BetState ###");
		
		m_sBefStu = m_sStu;
		
		// Starts a timeout check of the bet time plus an extra delay, labelled "BetState". clear
		// stops it.
		GlobalResource.TimeOutChk.StartCD(GameData.m_ThemeSetting.m_iBetTime, GlobalResource.TimeOutChk.DEF_DELAY_BET_WAIT_ADD, "BetState");
		
		// The skip flag is read before the reset below, so the choice between the two branches at
		// the end still sees it.
		bool bRecvToDrawing = m_bRecvToDrawing;
		m_bRecvToDrawing = false;
		m_bRecvBetAck = false;
		m_bRecvStopBet = false;
		m_bRecvDrawing = false;
		
		m_bBetLock = false;
		m_bConfirm = false;
		m_bGsNotRecvBet = false;
		m_bStopBetVoiceOK = false;
		m_iSendTotalBet = 0;
		
		GameData.m_prizeInfo = null;
		
		GlobalResource.TopBar.SetHomeBtnDisable(false);

		GlobalResource.BaccaratHnd.clear();
		
		GlobalResource.MonkeyFlyHnd.setShow(Mk3D_MonkeyFlyHnd.FlyStu.NORMAL, null);
		
		GlobalResource.m_goWaitNextRound.SetActive(false);
		
		BetPanel.m_panelBlackScr.gameObject.SetActive(false);
		
		// This reads the first history entry, so m_vecHistoryItem must hold at least one item
		// before the round starts.
		GlobalResource.MerryLightHnd.showPreResult(GameData.m_vecHistoryItem[0].m_vecHitLight);
		
		BetPanel.m_historyHnd.updShow(GameData.m_vecHistoryItem);
		
		BetPanel.m_betBtnMgr.clear();
		BetPanel.m_betBtnMgr.setOdds(GameData.m_vecOddsList);
		
		// Uses the skip flag as read before the reset above, so a skip received before this state
		// ran goes straight to RECV_DRAWING. Otherwise it is reached through _recvStopBetting.
		if( bRecvToDrawing )
		{
			m_sStu = State.RECV_DRAWING;
			
			GlobalResource.SndMgr.PlayBGM(GameData.m_cBackMusic);
			
			m_bStopBetVoiceOK = true;
		}
		else
		{
			m_sStu = State.RECV_STOP_BETTING;

			_addBetListener();
			
			BetPanel.m_betBtnMgr.setAllStatus(Mk3D_BetBtnHnd.Status.CAN_CLICK);
			
			BetPanel.m_betBarMgr.totalBet = 0;
			
			int iReBetTotalMoney = _getTotalBet(BetPanel.m_betBtnMgr.m_vecReBetValue);
			// Rebet is offered only if the saved rebet total is positive, that amount is
			// affordable and the player's credit is inside the table gate. Both checks run without
			// showing a popup.
			if( iReBetTotalMoney > 0 && _isMoneyEnough(iReBetTotalMoney, false) && _chkMaxMinGate(false) )
			{
				BetPanel.m_betBarMgr.setStatus(Mk3D_BetBarBtnMgr.Status.REBET);
			}
			else
			{
				BetPanel.m_betBarMgr.setStatus(Mk3D_BetBarBtnMgr.Status.UNREBET);
			}
			
			// The countdown is not started here. onBetPanelIn starts it once the fade-in ends.
			BetPanel.fadeIn(onBetPanelIn);
			
			GlobalResource.SndMgr.Play(GlobalResource.SndMgr.NOR_VOICE_PLEASE_BET);
		}
	}
	
	#region betup callback
	public void onBetPanelIn() 
	{
		// The countdown starts only once the panel is fully shown, so onTimeOut fires the bet time
		// after fade-in, not after _init.
		BetPanel.m_cdHnd.startCD(GameData.m_ThemeSetting.m_iBetTime, onTimeOut);
		
		GlobalResource.MerryLightHnd.init();
		GlobalResource.MerryLightHnd.showPreResult(GameData.m_vecHistoryItem[0].m_vecHitLight);
		
		GlobalResource.SndMgr.PlayBGM(GameData.m_cBackMusic);
	}
	#endregion
	
	#region RECV_STOP_BETTING
	void _recvStopBetting()
	{
		// Polled every frame until the stop-betting message sets the flag. Any running countdown
		// is then stopped.
		if( m_bRecvStopBet )
		{
			trace("=== _recvStopBetting ===");
			
			m_sBefStu = m_sStu;
			m_sStu = State.RECV_DRAWING;
			
			if(BetPanel.m_cdHnd.m_bCDing)
				BetPanel.m_cdHnd.stopCD();
		}
	}
	#endregion
	
	#region RECV_DRAWING
	void _recvDrawing()
	{
		// All three must hold: the drawing message received, the stop-bet voice finished or
		// skipped, and prize info present. _init nulls m_prizeInfo each round.
		if( m_bRecvDrawing && m_bStopBetVoiceOK && GameData.m_prizeInfo != null)
		{
			trace("=== _recvDrawing ===");
			
			m_sBefStu = m_sStu;
			m_sStu = State.NEXT_STATE;
		}
	}
	#endregion
	
	/// <summary>
	/// Bet listeners are added only on the normal path of _init. On the skip path the buttons never
	/// get these handlers.
	/// </summary>
	private void _addBetListener()
	{
		List<Mk3D_BetBtnHnd> vecBetBtn = BetPanel.m_betBtnMgr.m_vecBetBtn;
		for (int i = 0, n = vecBetBtn.Count; i < n; i++)
		{
			vecBetBtn[i].m_cbOnBtnPressed += onBetBtnPressed;
		}
		BetPanel.m_betBarMgr.m_cbReBet += onRebet;
		BetPanel.m_betBarMgr.m_cbClear += onClear;
		BetPanel.m_betBarMgr.m_cbConfirm += onConfirm;
	}
	
	private void _rmBetListener()
	{
		List<Mk3D_BetBtnHnd> vecBetBtn = BetPanel.m_betBtnMgr.m_vecBetBtn;
		for (int i = 0, n = vecBetBtn.Count; i < n; i++)
		{
			vecBetBtn[i].m_cbOnBtnPressed -= onBetBtnPressed;
		}
		BetPanel.m_betBarMgr.m_cbReBet -= onRebet;
		BetPanel.m_betBarMgr.m_cbClear -= onClear;
		BetPanel.m_betBarMgr.m_cbConfirm -= onConfirm;
	}
	
	#region bet btn event
	public void onTimeOut()
	{
		// The wait flag is released only after the voice clip's full length has passed.
		AudioClip clipTimeOut = GlobalResource.SndMgr.NOR_VOICE_STOP_BET;
		GlobalResource.SndMgr.Play(clipTimeOut);
		
		StartCoroutine(_waitStopBetVoice(clipTimeOut.length));
		
		// On timeout the current bets are sent automatically. If confirm has already sent them,
		// _send_BET_REQ returns at once.
		_send_BET_REQ(1);
	}
	
	IEnumerator _waitStopBetVoice(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		m_bStopBetVoiceOK = true;
	}
	
	private void _send_BET_REQ(int cBetState)
	{
		// Sets m_bConfirm before anything else, so a second call from onConfirm or onTimeOut in
		// the same round does nothing.
		if( m_bConfirm )
		{
			return;
		}
		
		m_bConfirm = true;
		
		BetPanel.m_betBtnMgr.setAllStatus(Mk3D_BetBtnHnd.Status.LOCK_BRIGHT);
		BetPanel.m_betBarMgr.setStatus(Mk3D_BetBarBtnMgr.Status.SPIN);
		
		int iTotalBet = _getTotalBet(BetPanel.m_betBtnMgr.m_vecBetValue);
		
		if( !m_bGsNotRecvBet )
		{
			iG04_BetInfo cSendInfo = new iG04_BetInfo();
			// The request uses the same list object that holds the panel's bet values.
			cSendInfo.m_vecBetList = BetPanel.m_betBtnMgr.m_vecBetValue;

			Monkey3D_Join_Send.Instance.Send_Bet(cSendInfo, iTotalBet, (sbyte)cBetState);
			
			m_iSendTotalBet = iTotalBet;
		}
		else if( iTotalBet > 0 )
		{
			m_iSendTotalBet = 0;
			
			Monkey3D_Join_Send.Instance.Send_Client_Log("server drawing， not send bet = " + iTotalBet);
			
			BetPanel.m_betBarMgr.showBetResultMsg(false, false);
		}
		
		if( iTotalBet > 0 )
		{
			GlobalResource.SndMgr.Play(GlobalResource.SndMgr.NOR_SE_CONFIRM);
		}
	}
	
	private int _getTotalBet(List<int> vecBetValue)
	{
		int iTotalMoney = 0;
		int iLen = vecBetValue.Count;
		for (int i = 0; i < iLen; i++)
		{
			iTotalMoney += vecBetValue[i];
		}
		
		return iTotalMoney;
	}
	
	/// <summary>
	/// Checks the player's credit, converted from cents, against the table gate. For example, with
	/// a min gate of 100 and a credit of 50 it fails. A max gate of 0 means no upper limit,
	/// otherwise a credit equal to or above it fails. With bShowMsg it locks the bet buttons and
	/// shows a message whose close re-enables them through _onMsgBoxEnd.
	/// </summary>
	private bool _chkMaxMinGate(bool bShowMsg = true)
	{
		iG04_ThemeInfo cThemeSetting = GameData.m_ThemeSetting;
		int iCent = Monkey3D.Monkey3D_Client.Instance.m_userClient.money;
		int iCredit	= iG_RatioCtrl.Instance.CentToCredit(iCent);
		
		if( iCredit < cThemeSetting.m_iMinGate )
		{
			if( bShowMsg )
			{
				BetPanel.m_betBtnMgr.setAllStatus(Mk3D_BetBtnHnd.Status.LOCK_BRIGHT);
				
				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.JOINGAME_MONEY_IS_BELOW_MINIMUM), _onMsgBoxEnd, null, 0, null);
			}
			
			return false;
		}
		else if( cThemeSetting.m_iMaxGate > 0 && iCredit >= cThemeSetting.m_iMaxGate )
		{
			if( bShowMsg )
			{
				BetPanel.m_betBtnMgr.setAllStatus(Mk3D_BetBtnHnd.Status.LOCK_BRIGHT);
				
				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.JOINGAME_MONEY_IS_ABOVE_MAXIMUM), _onMsgBoxEnd, null, 0, null);
			}
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Checks whether the credit covers the given total. On failure it can lock the buttons and
	/// show a popup in the same way as _chkMaxMinGate.
	/// </summary>
	private bool _isMoneyEnough(int totalBet, bool bShowBox = true)
	{
		int iCent = Monkey3D.Monkey3D_Client.Instance.m_userClient.money;
		
		int iCredit	= iG_RatioCtrl.Instance.CentToCredit(iCent);
		
		if( iCredit < totalBet )
		{
			if( bShowBox )
			{
				BetPanel.m_betBtnMgr.setAllStatus(Mk3D_BetBtnHnd.Status.LOCK_BRIGHT);
				
				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.ERRORID_COIN_NOT_ENOUGH), _onMsgBoxEnd, null, 0, null);
			}
			return false;
		}
		
		return true;
	}

	private void _onMsgBoxEnd()
	{
		BetPanel.m_betBtnMgr.setAllStatus(Mk3D_BetBtnHnd.Status.CAN_CLICK);
	}
	
	/// <summary>
	/// This also releases m_bBetLock, so callers such as onClear rely on it to unlock.
	/// </summary>
	private void _clearBet()
	{
		int i = 0;
		int len = BetPanel.m_betBtnMgr.m_vecBetBtn.Count;
		for (i = 0; i < len; i++)
		{
			BetPanel.m_betBtnMgr.m_vecBetBtn[i].Bet = 0;
			BetPanel.m_betBtnMgr.m_vecBetValue[i] = 0;
		} 	

		BetPanel.m_betBarMgr.totalBet = 0;
		BetPanel.m_betBarMgr.setStatus(Mk3D_BetBarBtnMgr.Status.CLEAR);
		
		int iTotalMoney = _getTotalBet(BetPanel.m_betBtnMgr.m_vecReBetValue);
		// The last status set wins: REBET if a saved rebet exists, otherwise UNREBET.
		if( iTotalMoney > 0 )
		{
			BetPanel.m_betBarMgr.setStatus(Mk3D_BetBarBtnMgr.Status.REBET);
		}
		else
		{
			BetPanel.m_betBarMgr.setStatus(Mk3D_BetBarBtnMgr.Status.UNREBET);
		}
		
		GlobalResource.SndMgr.Play(GlobalResource.SndMgr.NOR_SE_CLEAR);
		
		GlobalResource.TopBar.SetHomeBtnDisable(false);
		
		m_bBetLock = false;
	}
	#endregion
	/// <summary>
	/// Writes each message to the Unity log as a warning and to DebugConsole, with the current time
	/// in front unless bShowTime is false.
	/// </summary>
	private void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL)
	{
		string my_msg = (bShowTime ? System.DateTime.Now + " " : string.Empty) + msg;
		Debug.LogWarning(my_msg);
		DebugConsole.Log(my_msg, msgType);
	}
	
	#region Events callback
	public void onBetBtnPressed(Mk3D_BetBtnHnd btnHnd)
	{
		// Ignored while another bet action holds the lock or the info panel is shown.
		if( m_bBetLock || GlobalResource.InfoHnd.m_goInfo.activeInHierarchy)
		{
			return;
		}
		
		m_bBetLock = true;
		
		if( !_chkMaxMinGate() )
		{
			m_bBetLock = false;
			return ;
		}
		
		int iBetIdx = btnHnd.m_iBetIndex;
		
		int iBetUnit = BetPanel.m_betBarMgr.BetUnit;
		int iBetNow = btnHnd.Bet;
		iG04_ThemeInfo cThemeSetting = GameData.m_ThemeSetting;
		// Indexes below 12 use the main limits. Index 12 uses the draw max with the baccarat min.
		// Higher indexes use baccarat limits. A max of 0 means no cap.
		int iMinBet = iBetIdx < 12 ? cThemeSetting.m_iMainMinBet : cThemeSetting.m_iBaccaratMinBet;
		int iMaxBet = iBetIdx < 12 ? cThemeSetting.m_iMainMaxBet : (iBetIdx == 12 ? cThemeSetting.getDrawMaxBet() : cThemeSetting.m_iBaccaratMaxBet);
		
		//檢查是否超過個別投注上下限
		if( iMaxBet > 0 && iBetNow == iMaxBet )
		{
			m_bBetLock = false;

			return ;
		}
		
		BetPanel.m_betBarMgr.setStatus(Mk3D_BetBarBtnMgr.Status.UNABLE);
		
		iBetNow += iBetUnit;
	
		// The increment is raised to reach the minimum. For example, with a unit of 10, a current
		// bet of 0 and a min of 50, the bet becomes 10, which is below 50, so the unit becomes 50
		// and the bet 50.
		if( iBetNow < iMinBet )
		{
			iBetUnit += (iMinBet - iBetNow);
			iBetNow = iMinBet;
		}
		
		// The increment is trimmed to the cap. For example, with a max of 200, a current bet of
		// 190 and a unit of 50, the bet becomes 240, so the unit becomes 10 and the bet 200.
		if( iMaxBet > 0 && iBetNow > iMaxBet )
		{
			iBetUnit -= iBetNow - iMaxBet;
			iBetNow = iMaxBet;
		}
		
		// 檢查金額是否足夠
		if( !_isMoneyEnough(BetPanel.m_betBarMgr.totalBet + iBetUnit) )
		{
			m_bBetLock = false;
			
			Mk3D_BetBarBtnMgr.Status sBarStatus;
			if( _getTotalBet(BetPanel.m_betBtnMgr.m_vecBetValue) > 0 )
			{
				sBarStatus = Mk3D_BetBarBtnMgr.Status.CLEAR;
			}
			else
			{
				int iTotalMoney = _getTotalBet(BetPanel.m_betBtnMgr.m_vecReBetValue);
				if( iTotalMoney > 0 && _isMoneyEnough(iTotalMoney) )
				{
					sBarStatus = Mk3D_BetBarBtnMgr.Status.REBET;
				}
				else
				{
					sBarStatus = Mk3D_BetBarBtnMgr.Status.UNREBET;
				}
			}
			
			BetPanel.m_betBarMgr.setStatus(sBarStatus);
			
			return ;
		}

		// Only the increment is taken off the top-bar money, matching what is added to totalBet
		// below.
		GlobalResource.TopBar.AddMoneyNow( -1 * iG_RatioCtrl.Instance.CreditToCent(iBetUnit));
		
		btnHnd.Bet = iBetNow;
		BetPanel.m_betBarMgr.totalBet += iBetUnit;
		
		BetPanel.m_betBtnMgr.m_vecBetValue[iBetIdx] = iBetNow;
		
		BetPanel.m_betBarMgr.setStatus(Mk3D_BetBarBtnMgr.Status.CLEAR);
		
		List<AudioClip> vecBetSound = GlobalResource.SndMgr.NOR_SE_BET;		
		// The sound is picked by button index, wrapping with modulo when there are fewer clips
		// than buttons.
		GlobalResource.SndMgr.Play(vecBetSound[iBetIdx % vecBetSound.Count]);
		
		GlobalResource.TopBar.SetHomeBtnDisable(true);
		
		m_bBetLock = false;
	}
	
	public void onRebet()
	{
		if( m_bBetLock || GlobalResource.InfoHnd.m_goInfo.activeInHierarchy)
		{
			return;
		}
		
		m_bBetLock = true;
		
		if( !_chkMaxMinGate() )
		{
			m_bBetLock = false;
			return ;
		}
		
		List<int> vecReBetValue = BetPanel.m_betBtnMgr.m_vecReBetValue;
		int iTotalMoney = _getTotalBet(vecReBetValue);
		
		if( !_isMoneyEnough(iTotalMoney) )
		{
			m_bBetLock = false;
			return ;
		}
		
		BetPanel.m_betBarMgr.setStatus(Mk3D_BetBarBtnMgr.Status.UNABLE);
		
		// The full rebet total is charged at once. This assumes the table was empty, since the old
		// values are overwritten, not refunded.
		GlobalResource.TopBar.AddMoneyNow( -1 * iG_RatioCtrl.Instance.CreditToCent(iTotalMoney));
		
		
		int i = 0;
		int len = BetPanel.m_betBtnMgr.m_vecBetBtn.Count;
		// Indexes the rebet list by button index, so it needs an entry for every button.
		for (i = 0; i < len; i++)
		{
			BetPanel.m_betBtnMgr.m_vecBetBtn[i].Bet = vecReBetValue[i];
			BetPanel.m_betBtnMgr.m_vecBetValue[i] = vecReBetValue[i];
		} 	

		BetPanel.m_betBarMgr.totalBet = iTotalMoney;
		BetPanel.m_betBarMgr.setStatus(Mk3D_BetBarBtnMgr.Status.CLEAR);
		
		GlobalResource.SndMgr.Play(GlobalResource.SndMgr.NOR_SE_REBET);
		
		GlobalResource.TopBar.SetHomeBtnDisable(true);
		
		m_bBetLock = false;
	}
	
	public void onClear()
	{
		if( m_bBetLock || GlobalResource.InfoHnd.m_goInfo.activeInHierarchy)
		{
			return;
		}
		m_bBetLock = true;
		
		BetPanel.m_betBarMgr.setStatus(Mk3D_BetBarBtnMgr.Status.UNABLE);
		
		// The current table total is refunded to the top-bar money before _clearBet zeroes the
		// buttons.
		GlobalResource.TopBar.AddMoneyNow( iG_RatioCtrl.Instance.CreditToCent(_getTotalBet(BetPanel.m_betBtnMgr.m_vecBetValue)));
		
		_clearBet();
	}
	
	private void onConfirm()
	{
		if( m_bBetLock || GlobalResource.InfoHnd.m_goInfo.activeInHierarchy)
		{
			return;
		}
		
		m_bBetLock = true;
		
		_send_BET_REQ(1);
	}
	
	public void onRecvBetAck(bool bSucess, bool bReBet, bool bGsNotRecvBet)
	{
		// Sticky within a round: once any ack reports that the server does not take bets, it stays
		// true until _init.
		m_bGsNotRecvBet = m_bGsNotRecvBet ? true : bGsNotRecvBet;
		
		if( bSucess )
		{
			BetPanel.m_betBtnMgr.setBetValue(GameData.m_betInfo.m_vecBetList);
			
			if( _getTotalBet(GameData.m_betInfo.m_vecBetList) > 0 )
			{
				// Only a non-zero accepted bet replaces the saved rebet, so an empty round keeps
				// the previous rebet.
				BetPanel.m_betBtnMgr.m_vecReBetValue = GameData.m_betInfo.m_vecBetList;
			}
			
			BetPanel.m_betBarMgr.totalBet = GameData.m_iTotalBet;
			
			if( GameData.m_iTotalBet > 0 )
			{
				BetPanel.m_betBarMgr.showBetResultMsg(true);
				GlobalResource.TopBar.SetHomeBtnDisable(true);
			}
			else
			{
				GlobalResource.TopBar.SetHomeBtnDisable(false);
			}
			
			BetPanel.m_betBtnMgr.showStopBetting();
		}
		else
		{
			BetPanel.m_betBtnMgr.setBetValue(GameData.m_betInfo.m_vecBetList);
			BetPanel.m_betBarMgr.totalBet = 0;
			
			// The bet ends unless the countdown is still running and the ack marks it as a rebet.
			// In that case the else branch re-enables the buttons and clears m_bConfirm and
			// m_bBetLock so the player can bet again.
			if( BetPanel.m_cdHnd.m_bCDing == false || (bReBet == false) )
			{
				// A failure message is shown only if something non-zero was actually sent.
				if( m_iSendTotalBet != 0 )
				{
					BetPanel.m_betBarMgr.showBetResultMsg(false);
				}
				
				BetPanel.m_betBtnMgr.showStopBetting();
			}
			else
			{
				BetPanel.m_betBarMgr.showBetResultMsg(false, true);
				
				BetPanel.m_betBarMgr.setStatus(_getTotalBet(BetPanel.m_betBtnMgr.m_vecReBetValue) > 0 ? Mk3D_BetBarBtnMgr.Status.CLEAR : Mk3D_BetBarBtnMgr.Status.UNABLE);
				
				BetPanel.m_betBtnMgr.setAllStatus(Mk3D_BetBtnHnd.Status.CAN_CLICK);
				
				m_bConfirm = false;
				m_bBetLock = false;
			}
			
			GlobalResource.TopBar.SetHomeBtnDisable(false);
		}
		
		trace("◈ m_vecReBetValue = " + iG_ArrayToString.toString(BetPanel.m_betBtnMgr.m_vecReBetValue));
		
		// After every ack, the top-bar money is set again from the client's money value, replacing
		// the local changes made during betting.
		GlobalResource.TopBar.SetMoneyNow(Monkey3D.Monkey3D_Client.Instance.m_userClient.money);
	}
	
	public void onRecvStopBetting()
	{
		m_bRecvStopBet = true;
	}

	public void onRecvDrawing()
	{
		m_bRecvDrawing = true;
		
		// The drawing message is expected only in RECV_DRAWING. In any other state the flag is
		// still set, and the current and previous states are sent to the server log.
		if( m_sStu != State.RECV_DRAWING )
		{
			//client err
			string Msg = "bet state - onRecv_GAME_DRAWING(), stu = " + m_sStu + " befStu = " + m_sBefStu;
			
			Monkey3D_Join_Send.Instance.Send_Client_Log(Msg);
		}
	}

	public void onRecvSkipToDrawing()
	{
		// Read and consumed only by _init, which then skips the betting panel for the round.
		m_bRecvToDrawing = true;
	}
	#endregion
}
