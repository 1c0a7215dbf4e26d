/*
 * Runs the bonus round as a state machine that Update polls every frame. Network acks,
 * scene-switch completion, selection presses and the take button only set flags through callbacks,
 * and the handler for the current state checks its flag before moving to the next state.
 * BonusStart either resumes from recovery data at WAIT_CLICK or sends a start request. The round
 * then goes selection, spin request, result display, an optional stage-4 gift, and a settle
 * request. After that it either advances to the next stage (up to 4) or shows the final win and
 * waits for take, ending at EXIT, which IsBonusFinish reports. Start must run first, because it
 * fetches the managers and registers the receive callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Pirate_BonusCtrl : MonoBehaviour
{
	enum BonusState
	{
		NONE = -1,
		WAIT = 0,
		WAIT_START_ACK,
		WAIT_CLICK,
		WAIT_SPIN_ACK,
		WAIT_SHOW_RESULT,
		WAIT_SHOW_GIFT,
		SEND_SETTLE_REQ,
		WAIT_SETTLE_ACK,
		WAIT_SHOW_YOU_WIN,
		WAIT_TAKE_PRESS,
		EXIT
	}

	/// <summary>
	/// Update has no case for NONE, WAIT, WAIT_SHOW_GIFT or EXIT, so the machine rests there until
	/// BonusStart or a callback changes the state.
	/// </summary>
	BonusState m_bsStu = BonusState.NONE;
	
	bool m_bRecvStartAck;
	bool m_bRecvSpinAck;
	bool m_bRecvSettleAck;
	bool m_bLevelChgOK;
	/// <summary>
	/// -1 means no selection yet. _initFlag resets it, and _onSelBtnPress keeps only the first
	/// press after each reset.
	/// </summary>
	int m_iSelBtnIndex;
	bool m_bShowResultOK;
	bool m_bTakePress;

	public bool IsBonusFinish { get { return m_bsStu == BonusState.EXIT; } }
	
	Pirate_BonusGameMgr BonusMgr;
	Pirate_GameData GameData;
	IG_TopBar TopBar;
	IG_SlotBar SlotBar;

	void Start ()
	{
		// Keeps Update from polling until BonusStart sets enabled back to true.
		enabled = false;

		BonusMgr = Pirate_UIMgr.Instance.BonusMgr;
		TopBar = Pirate_UIMgr.Instance.TopBar;
		SlotBar = Pirate_UIMgr.Instance.SlotBar;
		GameData = Pirate_GameData.Instance;
		
		_addRecvCB();
	}

	// Update is called once per frame
	void Update ()
	{
		switch (m_bsStu)
		{
		case BonusState.WAIT_START_ACK:
			_waitStartAck();
			break;
		case BonusState.WAIT_CLICK:
			_waitClick();
			break;
		case BonusState.WAIT_SPIN_ACK:
			_waitSpinAck();
			break;
		case BonusState.WAIT_SHOW_RESULT:
			_waitShowResult();
			break;
		case BonusState.SEND_SETTLE_REQ:
			_sendSettleReq();
			break;
		case BonusState.WAIT_SETTLE_ACK:
			_waitSettleAck();
			break;
		case BonusState.WAIT_SHOW_YOU_WIN:
			_waitShowYouWin();
			break;
		case BonusState.WAIT_TAKE_PRESS:
			_waitTakePress();
			break;
		}
	}
	
	public void init()
	{
	}
	public void clear()
	{
		BonusMgr.clear();
		_rmBtnListener();

		enabled = false;
		Pirate_UIMgr.Instance.SndMgr.StopSound();
		Pirate_UIMgr.Instance.SndMgr.StopMusic();
	}
	
	public void BonusStart()
	{
		trace("█ BonusCtrl: BonusStart");
		m_bsStu = BonusState.NONE;
		_initFlag();
		BonusMgr.init();
		
		int iLevel = 1;
		// Any next status other than 2 is treated as resuming an interrupted bonus. Stage, win and
		// lives come from the recovery data, no start request is sent, and the state goes straight
		// to WAIT_CLICK.
		var bIsRecovery = GameData.m_iNextStatus != 2;
		if(bIsRecovery)	//recovery
		{
			iLevel = GameData.m_RecoverData.m_iBonusCurStage;
			
			SlotBar.SetWinMoneyNow(iG_RatioCtrl.Instance.CreditToCent(GameData.m_RecoverData.m_iBonusWin));
			m_bsStu = BonusState.WAIT_CLICK;
		}
		else
		{
			SlotBar.SetWinMoney(0);
			Pirate_JoinSend.Instance.Send_BonusStartReq();
			m_bsStu = BonusState.WAIT_START_ACK;
		}
		
		BonusMgr.switchBonusScene(iLevel, _onSwitchSceneOK);
		// Stage 4 has its own music, while stages 1 to 3 share one track.
		Pirate_UIMgr.Instance.SndMgr.Play(iLevel == 4 ? Pirate_UIMgr.Instance.SndMgr.BGM_BONUS_4 : Pirate_UIMgr.Instance.SndMgr.BGM_BONUS_1_3, true);
		
		if(bIsRecovery)
		{
			GameData.m_iBonusSelfLives = GameData.m_RecoverData.m_iBonusSelfLives;
			GameData.m_iBonusEnemyLives = GameData.m_RecoverData.m_iBonusEnemyLives;
		}
		
		Pirate_SlotBtnMgr.Instance.setSlotBtnStu(Pirate_SlotBtnMgr.Status.START_UNENABLE);
		
		// Stage 1 adds the selection listeners only after the start button is pressed
		// (_onStartBtnClick). Every other stage adds them here.
		if(iLevel != 1)	//WARNING: 此處會guard 若iGamingDll有更動要注意之!!
			_addBtnListener();
		
		enabled = true;
	}
	void _waitStartAck()
	{
		if(m_bRecvStartAck)
		{
			trace("█ BonusCtrl: _waitStartAck OK");
			
			// Status 2 means the bonus continues. Any other value after a start ack ends the round
			// at EXIT without a spin.
			if(GameData.m_iNextStatus == 2)
				m_bsStu = BonusState.WAIT_CLICK;
			else
				m_bsStu = BonusState.EXIT;
		}
	}
	void _waitClick()
	{
		// Both the scene switch and a selection are required. A press that arrives before the
		// switch finishes is kept in m_iSelBtnIndex and sent once _onSwitchSceneOK sets the flag.
		if(m_bLevelChgOK && m_iSelBtnIndex >= 0)
		{
			trace("█ BonusCtrl: _waitClick OK");
			
			Pirate_JoinSend.Instance.Send_BonusSpinReq(m_iSelBtnIndex);
			m_bsStu = BonusState.WAIT_SPIN_ACK;
		}
	}
	void _waitSpinAck()
	{
		if(m_bRecvSpinAck)
		{
			trace("█ BonusCtrl: _waitSpinAck OK");
			
			var vecCent = new List<int>();
			for(int i=0,imax=GameData.m_vecBonusCreditList.Count ; i<imax ; ++i)
				vecCent.Add(iG_RatioCtrl.Instance.CreditToCent(GameData.m_vecBonusCreditList[i]));
			
			BonusMgr.setSceneScore(iG_RatioCtrl.Instance.CreditToCent(GameData.m_iThisWin));
			BonusMgr.setSceneScoreList(vecCent);
			// Stages 1 to 3 play the result for the selected index, and m_bShowResultOK then comes
			// from m_cbBonusSceneOver, set in _addBtnListener. Stage 4 receives _onStageFinish
			// directly.
			if(GameData.m_iBonusCurStage < 4)
				BonusMgr.playResult(GameData.m_iBonusCurStage, GameData.m_iBonusSelIndex);
			else
				BonusMgr.showScene4Result(_onStageFinish);
			
			m_bsStu = BonusState.WAIT_SHOW_RESULT;
		}
	}
	void _waitShowResult()
	{
		if(m_bShowResultOK)
		{
			trace("█ BonusCtrl: _waitShowResult OK");
			
			SlotBar.AddWinMoney(iG_RatioCtrl.Instance.CreditToCent(GameData.m_iThisWin));
			TopBar.AddMoney(iG_RatioCtrl.Instance.CreditToCent(GameData.m_iThisWin));
			
			// While WAIT_SHOW_GIFT is active, Update does nothing. The state only leaves it
			// through _waitShowGift, which is passed to showWinGift as its callback.
			if(GameData.m_iBonusLv4GiftWins > 0)
			{
				BonusMgr.showWinGift(_waitShowGift, GameData.m_iBonusLv4GiftID, GameData.m_iBonusLv4GiftWinType, GameData.m_iBonusLv4GiftWins);
				m_bsStu = BonusState.WAIT_SHOW_GIFT;
			}
			else
				m_bsStu = BonusState.SEND_SETTLE_REQ;
		}
	}
	void _waitShowGift()
	{
		SlotBar.AddWinMoney(iG_RatioCtrl.Instance.CreditToCent(GameData.m_iBonusLv4GiftWins));
		TopBar.AddMoney(iG_RatioCtrl.Instance.CreditToCent(GameData.m_iBonusLv4GiftWins));
		m_bsStu = BonusState.SEND_SETTLE_REQ;
	}
	void _sendSettleReq()
	{		
		trace("█ BonusCtrl: _sendSettleReq");
		
		Pirate_JoinSend.Instance.Send_BonusSettleReq();
		m_bsStu = BonusState.WAIT_SETTLE_ACK;
	}
	void _waitSettleAck()
	{
		if(!m_bRecvSettleAck)
			return;

		trace("█ BonusCtrl: _waitSettleAck OK");
		
		if(GameData.m_iNextStatus == 2)
		{
			// Clears every flag so the next stage waits for fresh acks and a new selection.
			_initFlag();
			
			// Example: after stage 2 settles with status 2, iStage is 3, so the scene switches and
			// a new start request goes out. After stage 4, iStage is 5, so the stage-4 scene stays
			// and m_bLevelChgOK is set by hand, since no scene switch will call _onSwitchSceneOK.
			int iStage = GameData.m_iBonusCurStage + 1;
			if(iStage <= 4)
			{
				BonusMgr.switchBonusScene(iStage, _onSwitchSceneOK);
				if(iStage == 4)
					Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.BGM_BONUS_4, true);
				
				Pirate_JoinSend.Instance.Send_BonusStartReq();
				m_bsStu = BonusState.WAIT_START_ACK;
			}
			else
			{
				BonusMgr.callShowTarget();
				m_bLevelChgOK = true;
				m_bsStu = BonusState.WAIT_CLICK;
			}
		}
		else
		{
			if(GameData.m_iBonusCurStage == 4)
			{
				Pirate_UIMgr.Instance.SndMgr.StopMusic();
				
				AudioClip sd = null;
				if(GameData.m_iBonusSelfLives > 0)
					sd = Pirate_UIMgr.Instance.SndMgr.SE_SCEN4_FINAL_WIN;
				else
					sd = Pirate_UIMgr.Instance.SndMgr.SE_SCEN4_FINAL_LOSE;
				
				Pirate_UIMgr.Instance.SndMgr.Play(sd);
				// Delays the final win window by the clip's length in seconds. _showYouWin cancels
				// any pending invoke, so the window is shown once.
				Invoke("_showYouWin", sd.length);
			}
			else
				_showYouWin();
			
			m_bsStu = BonusState.WAIT_SHOW_YOU_WIN;
		}
	}
	void _waitShowYouWin()
	{
		// Polled every frame until the win window reports that it has finished.
		if(Pirate_UIMgr.Instance.WinMgr.m_bIsCompleted)
		{
			trace("█ SHOW_YOU_WIN OK");
			
			Pirate_SlotBtnMgr.Instance.setSlotBtnStu(Pirate_SlotBtnMgr.Status.WAIT_TO_TAKE);
			SlotBar.SetTakeBtnClickedCB(_onTakePress);
			// Replaces the per-spin totals added earlier with the accumulated bonus win and the
			// client's current money.
			SlotBar.SetWinMoneyNow(iG_RatioCtrl.Instance.CreditToCent(GameData.m_iAccumulateBonusWin));
			TopBar.SetMoneyNow(Pirate.Pirate_Client.Instance.m_userClient.money);
			m_bsStu = BonusState.WAIT_TAKE_PRESS;
		}
	}
	void _waitTakePress()
	{
		if(m_bTakePress)
		{
			trace("█ _waitTakePress OK");

			// clear disables the component, so Update stops after this frame and the state remains
			// EXIT.
			clear();
			m_bsStu = BonusState.EXIT;
		}
	}
	void _onRecvStartAck()
	{
		m_bRecvStartAck = true;
	}
	void _onRecvSpinAck()
	{
		m_bRecvSpinAck = true;
	}
	void _onRecvSettleAck()
	{
		m_bRecvSettleAck = true;
	}
	/// <summary>
	/// Level 1 first waits for the start button. The other levels show the target, and level 4 also
	/// sets both life counts from GameData. In every case, m_bLevelChgOK then lets _waitClick go
	/// ahead.
	/// </summary>
	void _onSwitchSceneOK(int level)
	{
		switch(level)
		{
		case 1:
			Pirate_SlotBtnMgr.Instance.setSlotBtnStu(Pirate_SlotBtnMgr.Status.WAIT_TO_START);
			SlotBar.SetStartBtnClickedCB(_onStartBtnClick);
			break;
		default:
			BonusMgr.callShowTarget();
			if(level == 4)
			{
				BonusMgr.setScene4RoleLife(0, GameData.m_iBonusSelfLives);
				BonusMgr.setScene4RoleLife(1, GameData.m_iBonusEnemyLives);
			}
			break;
		}
			
		m_bLevelChgOK = true;
	}
	void _onStartBtnClick()
	{
		// Ignores clicks unless the info panel is active and the state is WAIT_CLICK. Clearing the
		// callback then blocks repeat clicks.
		if(!BonusMgr.m_bonusInfo.activeInHierarchy || m_bsStu != BonusState.WAIT_CLICK)
			return;
		
		SlotBar.SetStartBtnClickedCB(null);
		BonusMgr.setBonusInfo(false);
		Pirate_SlotBtnMgr.Instance.setSlotBtnStu(Pirate_SlotBtnMgr.Status.START_UNENABLE);
		Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BTN_SEL);
		
		//20130715 BonusMgr._CheckConnEffect已更動,btn addListener需at此
		_addBtnListener();

		BonusMgr.callShowTarget();
	}
	void _onSelBtnPress(int selIndex)
	{
		Debug.LogWarning("_onSelBtnPress: index = " + selIndex);
		// Later presses are ignored until _initFlag resets the index to -1.
		if(m_iSelBtnIndex == -1)
		{
			Debug.LogError("_onSelBtnPress: setIndex");
			m_iSelBtnIndex = selIndex;
		}
	}
	void _onStageFinish()
	{
		m_bShowResultOK = true;
	}
	void _onTakePress()
	{
		m_bTakePress = true;
		SlotBar.SetTakeBtnClickedCB(null);
	}
	void _initFlag()
	{
		m_bRecvStartAck = false;
		m_bRecvSpinAck = false;
		m_bRecvSettleAck = false;
		m_bLevelChgOK = false;
		m_iSelBtnIndex = -1;
		m_bShowResultOK = false;
		m_bTakePress = false;
	}
	void _addRecvCB()
	{
		Pirate_JoinRecv.Instance.cbBonusStartAck = new Pirate_JoinRecv.cbCallback(_onRecvStartAck);
		Pirate_JoinRecv.Instance.cbBonusSpinAck = new Pirate_JoinRecv.cbCallback(_onRecvSpinAck);
		Pirate_JoinRecv.Instance.cbBonusSettleAck = new Pirate_JoinRecv.cbCallback(_onRecvSettleAck);
	}
	void _addBtnListener()
	{
		// These are the only callbacks that deliver a selection and the end of a stage 1-3 result.
		// Until they are set, _waitClick and _waitShowResult cannot advance.
		BonusMgr.m_cbBtnSel = _onSelBtnPress;
		BonusMgr.m_cbBonusSceneOver = _onStageFinish;
	}
	void _rmBtnListener()
	{
		BonusMgr.m_cbBtnSel = null;
		BonusMgr.m_cbBonusSceneOver = null;
	}
	void _showYouWin()
	{
		// Cancels a pending Invoke so that a direct call and a delayed call cannot both show the
		// window.
		CancelInvoke("_showYouWin");
		Pirate_UIMgr.Instance.WinMgr.showYouWin(iG_RatioCtrl.Instance.CreditToCent(GameData.m_iAccumulateBonusWin), true);
	}
	
	void trace(string msg)
	{
		// Prefixes each message with the local time.
		DebugConsole.Log(string.Format("[{0}] {1}", System.DateTime.Now, msg), Color.white);
	}
}
