/*
 * Runs the waiting step before a betting round as a small state machine driven by Update. Enabling
 * the component subscribes one handler to both the betting and stop-betting events and sets INIT.
 * The next Update resets the bet total, shows the wait panel and starts the timeout check, and
 * later frames poll the flag that the handler sets. Once the flag is set, the wait panel is hidden
 * and the state parks at NEXT_STATE, where Update does nothing. Disabling the component
 * unsubscribes and clears the state back to NONE.
 */
using UnityEngine;
using System;

public class AB3D_StateWait : MonoBehaviour {
	public enum State	{
		NONE,
		
		WAIT,
		INIT,
		WAIT_RECV_BETTING,
		NEXT_STATE,
	}
	
	[HideInInspector]public State m_sStu = State.NONE;
	[HideInInspector]public State m_sBefStu = State.NONE;
	
	bool m_bRecvBetting = false;
	
	AB3D_GlobalResource GlobalResource;
	// Use this for initialization
	void Start () {
		// Unity calls OnEnable before Start, so this turns the first activation straight into
		// OnDisable and clear(). The wait state therefore only runs when something enables the
		// component again later.
		enabled = false;
		
		GlobalResource = AB3D_GlobalResource.Instance;

		AnimalBand3D_Join_Recv.Instance.dgNotRecvBetting = on_NOT_Recv_GAME_BETTING;
	}
	
	// Update is called once per frame
	void Update ()	{
		switch(m_sStu)	{
		case State.INIT:
			_init();
			break;
		case State.WAIT_RECV_BETTING:
			_waitRecvBetting();
			break;
		}	}
	
	void OnEnable()
	{
		AnimalBand3D_Join_Recv.Instance.dgBetting += onRecv_Game_BETTING;
		AnimalBand3D_Join_Recv.Instance.dgStopBetting += onRecv_Game_BETTING;
		
		m_sStu = State.INIT;
	}
	
	void OnDisable()
	{
		AnimalBand3D_Join_Recv.Instance.dgBetting -= onRecv_Game_BETTING;
		AnimalBand3D_Join_Recv.Instance.dgStopBetting -= onRecv_Game_BETTING;
		
		clear();
	}
	
	public void clear()		{
		m_sBefStu = m_sStu;
		m_sStu = State.NONE;
		
		m_bRecvBetting = false;
		
		AB3D_GlobalResource.Instance.TimeOutChk.Stop();
	}
	
	void _init() {
		trace("### WaitState ###");
		
		GlobalResource.BetPanelMgr.m_betBarMgr.totalBet = 0;
		GlobalResource.WaitPanelRoot.SetActive(true);
		GlobalResource.TopBar.SetHomeBtnDisable(false);
		GlobalResource._animalBand3D_SoundMgr.PlayBGM();
		
		m_bRecvBetting = false;
		
		m_sBefStu = m_sStu;
		m_sStu = State.WAIT_RECV_BETTING;
		
		GlobalResource.TimeOutChk.StartCD(0, -1, "WaitState");
	}
	
	void _waitRecvBetting()	{
		if(m_bRecvBetting)	{
			GlobalResource.WaitPanelRoot.SetActive(false);
			
			m_sBefStu = m_sStu;
			m_sStu = State.NEXT_STATE;
			
			DebugConsole.Log("(_waitRecvBetting)OK");
		}	}	// _waitRecvBetting()
	
	public void onRecv_Game_BETTING()	{
		GlobalResource.BetPanelMgr.UpdateHistoryList(AnimalBand3D_GameData.m_lastHisoryItem);
		
		m_bRecvBetting = true;
	}
	
	public void on_NOT_Recv_GAME_BETTING()
	{
		_showWait();
	}
	
	void _showWait() {
	}
	
	void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL)	{
		string str = (bShowTime ? (DateTime.Now + " ") : string.Empty) + msg;
		Debug.LogWarning(str);
		DebugConsole.Log(str, msgType);
	}
}
