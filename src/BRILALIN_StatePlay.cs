/*
 * Runs one play round as a per-frame state machine: Update dispatches on m_sStu, and each handler
 * only waits for a flag before moving to the next state. The flags are set by animation callbacks,
 * sound-length coroutines or the resulting message. The round goes from the monkey speed-up,
 * through the wheel spin and stop, to an optional fight, the light stop and award display, the
 * draw ack and finally the resulting message. Start disables the component, so a round begins only
 * when it is enabled again, which OnEnable turns into INIT, and disabling calls clear. All
 * branching reads the shared GameData.m_prizeInfo, and m_delay holds the coroutine that clear may
 * stop.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BRILALIN_StatePlay : MonoBehaviour 
{
	[HideInInspector]
	public State m_sStu 	= State.NONE;
	[HideInInspector]
	public State m_sBefStu	= State.NONE;
	
	public enum State
	{
		NONE,
		WAIT,
		INIT,
		
		SPIN_INIT,
		STOP_REEL,
		CHK_INTO_BATTLE,
		FIGHT,
		
		SHOW_RESULT,
		WAIT_SEND_DRAW_ACK,
		WAIT_RECV_RESULTING,
		NEXT_STATE,
	};
	
	private readonly float DEF_SPIN_SE_DELAY	= 0.5f;
	private readonly float DEF_REEL_SPIN_TIME	= 4.0f;
	/// <summary>
	/// Has no initializer, so it is 0 and the wait in _waitToSendDrawAck lasts zero seconds.
	/// </summary>
	private readonly float DEF_WAIT_TO_RESULTING;
	private readonly float DEF_SHOW_RESULT_DELAY= 1.0f;
	private readonly float DEF_GOD_STOP_DELAY	= 3.0f;
	private readonly float DEF_BONUS_STOP_DELAY = 3.0f;
	
	/// <summary>
	/// Flash counts passed to the light stop; in _stopSpin a GOD first slot gets 4 and the other
	/// win stops get 2.
	/// </summary>
	private readonly int DEF_FLASH_TIMES_NOR	= 4;
	private readonly int DEF_FLASH_TIMES_SP		= 2;
	
	/// <summary>
	/// Position in m_vecPrizeItemList while small awards are lit one after another.
	/// </summary>
	private int m_iResIndex;
	
	/// <summary>
	/// Each flag is set by a callback or coroutine and polled by a state handler; clear resets all
	/// but m_bInFightScene.
	/// </summary>
	private bool m_bMonkeySpdUpOK 		= false;
	private bool m_bWheelSpinTimeOut 	= false;
	private bool m_bReelStop 			= false;
	private bool m_bFightFinish 		= false;
	private bool m_bShowResultOK 		= false;
	private bool m_bSymbolVoiceOK 		= false;
	private bool m_bResVoiceOK 			= false;
	private bool m_bCanSendDrawAck 		= false;
	/// <summary>
	/// Set when _stopSpin has taken the door/cave branch, so the next _stopSpin call takes the win
	/// branch; it is reset in _spinInit only.
	/// </summary>
	private bool m_bInFightScene 		= false;
	private bool m_bRecvResulting 		= false;
	
	/// <summary>
	/// Last coroutine stored for clear to stop; _waitSymbolVoice and _waitResVoice are started
	/// without being stored here.
	/// </summary>
	private IEnumerator m_delay;
	
	private BRILALIN_GlobalResource 	GlobalResource;
	private BRILALIN_SoundMgr		SndMgr;
	private BRILALIN_GameData		GameData;
	
	/// <summary>
	/// Cached from the prize info in _stopSpin; the award and voice helpers read index 0, so it
	/// must not be empty once lights stop.
	/// </summary>
	private List<iG23_PrizeItem> m_vecPrizeItemList;
	
	private void Start() 
	{
		GlobalResource 	= BRILALIN_GlobalResource.Instance;
		SndMgr			= GlobalResource.SndMgr;
		GameData		= BRILALIN_GameData.Instance;
		
		// Subscribed once for the component's life; the flag it sets is reset by clear.
		BRILALIN_Join_Recv.Instance.dgResulting += onRecv_GAME_RESULTING;
		
		this.enabled = false;
	}
	
	private void Update() 
	{
		switch (m_sStu) 
		{
			case State.INIT: 				_init(); 				break;
			
			case State.SPIN_INIT: 			_spinInit(); 			break;
			case State.STOP_REEL: 			_stopReel(); 			break;
			case State.CHK_INTO_BATTLE: 	_chkIntoBattle(); 		break;
			case State.FIGHT:				_fight(); 				break;
				
			case State.SHOW_RESULT: 		_showResult(); 			break;
			case State.WAIT_SEND_DRAW_ACK:	_waitSendDrawAck(); 	break;
			case State.WAIT_RECV_RESULTING: _waitRecvResulting(); 	break;
		}
	}
	
	private void OnEnable() 
	{
		m_sStu	= State.INIT;
	}
	
	private void OnDisable() 
	{
		// Disabling the component ends the round: state becomes NONE and the timeout and stored
		// coroutine stop.
		clear();
	}
	
	public void clear() 
	{
		m_sBefStu			= m_sStu;
		m_sStu				= State.NONE;
		m_iResIndex			= 0;
		m_bMonkeySpdUpOK	= false;
		m_bWheelSpinTimeOut	= false;
		m_bReelStop			= false;
		m_bFightFinish		= false;
		m_bShowResultOK		= false;
		m_bSymbolVoiceOK	= false;
		m_bResVoiceOK		= false;
		m_bCanSendDrawAck	= false;
		m_bRecvResulting	= false;
		
		// Stops the timeout countdown started in _init.
		GlobalResource.TimeOutChk.Stop();
		
		if (m_delay != null) 
		{
			StopCoroutine(m_delay);
			m_delay = null;
		}
	}
	
	private void _init() 
	{
		trace("### PlayState ###");
		
		m_sBefStu	= m_sStu;
		// INIT lasts one frame; the state changes before the speed-up finishes, and SPIN_INIT
		// waits for _onSpeedUpOK.
		m_sStu		= State.SPIN_INIT;
		
		GlobalResource.BetPanelMgr.m_betBtnMgr.showStopBetting();    // 控制所有下注按鈕消失
		GlobalResource.BetPanelMgr.fadeOut(null);    // 關燈結果的餘額
		
		// 開始轉輪
		// 加速
		m_bMonkeySpdUpOK	= false;
		GlobalResource.MonkeyFlyHnd.setShow(BRILALIN_MonkeyFlyHnd.FlyStu.SPEED_UP, _onSpeedUpOK);
		SndMgr.Play(SndMgr.NOR_SE_LIGHT_START);
		
		BRILALIN_TimeOutChk TimeOut	= GlobalResource.TimeOutChk;
		float waitTime			= 0;
		List<sbyte> enemy		= GameData.m_prizeInfo.m_vecEnemySlot;
		
		// 是否有敵人
		if (enemy[0] == enemy[1]) 
		{
			switch (enemy[0]) 
			{
				case (int)BRILALIN_TimeOutChk.Fight.SPIDER:		waitTime = TimeOut.DEF_SPIDER_TIME;				break;
				case (int)BRILALIN_TimeOutChk.Fight.QUEEN:		waitTime = TimeOut.DEF_PRINCESS_TIME;			break;
				case (int)BRILALIN_TimeOutChk.Fight.DRAGON:		waitTime = TimeOut.DEF_DRAGON_TIME;				break;
				case (int)BRILALIN_TimeOutChk.Fight.GOD:			waitTime = TimeOut.DEF_GOD_TIME;				break;
			}
		} else 														waitTime = TimeOut.DEF_NO_BATTLE_TIME;
		
		// The countdown gets the battle-dependent time plus the fixed spin wait.
		TimeOut.StartCD(waitTime, TimeOut.DEF_DELAY_SPIN_WAIT_ADD, "SpinState");
	}
	
	private void _spinInit() 
	{
		if (m_bMonkeySpdUpOK) 
		{
			m_sBefStu			= m_sStu;
			m_sStu				= State.STOP_REEL;
			
			// 開始轉輪
			GameData.m_iStartRun = DateTime.Now.Ticks;
			BRILALIN_BetBarBtnMgr BetMgr = GlobalResource.BetPanelMgr.m_betBarMgr;
			// After a final bet error the total bet is zeroed; otherwise only the bet result
			// message is hidden.
			if (GameData.m_bFinalBetErr == true) 
				BetMgr.totalBet = 0;
			else
				BetMgr.unShowBetResultMsg();
			
			// The lights start from the position of the first history item.
			GlobalResource.MerryLightHnd.StartSpin(GameData.m_vecHistoryItem[0].m_cPosition, false, false);
			GlobalResource.WheelHnd.StartSpin();
			GlobalResource.BackgroundHnd.chgSpeed(true);
			
			// Per-round flags are reset here before the spin timer starts, so stale values from a
			// former round cannot advance later states.
			m_bWheelSpinTimeOut	= false;
			m_bShowResultOK		= false;
			m_bSymbolVoiceOK	= false;
			m_bResVoiceOK		= false;
			m_bCanSendDrawAck	= false;
			m_bInFightScene		= false;
			
			// After DEF_REEL_SPIN_TIME (4 s) this sets m_bWheelSpinTimeOut, which lets STOP_REEL
			// proceed.
			m_delay				= _waitWheelSpin();
			StartCoroutine(m_delay);
			
			SndMgr.Play(SndMgr.NOR_SE_LIGHT_RUN);
		}
	}
	
	private void _stopReel() 
	{
		if (m_bWheelSpinTimeOut) 
		{
			m_sBefStu			= m_sStu;
			m_sStu				= State.CHK_INTO_BATTLE;
			m_bReelStop			= false;
			// The wheel stops on the enemy slots and calls _onWheelOK when done.
			GlobalResource.WheelHnd.StopSpin(GameData.m_prizeInfo.m_vecEnemySlot, _onWheelOK);
		}
	}
	
	private void _chkIntoBattle() 
	{
		if (m_bReelStop) 
		{
			m_sBefStu	= m_sStu;
			
			List<sbyte> enemy = GameData.m_prizeInfo.m_vecEnemySlot;
			// Matched slots play the line effect, whose callback chain leads to the fight.
			// Otherwise _stopSpin runs at once. On a win it takes the door branch, and
			// _onDoorEfftOK later forces the state back to FIGHT, overriding SHOW_RESULT.
			if (enemy[0] == enemy[1]) 
			{
				GlobalResource.WheelHnd.PlayFrameEffect(_onLineEffectOK);
				SndMgr.Play(SndMgr.NOR_SE_REEL);
				
				m_bFightFinish	= false;
				m_sStu			= State.FIGHT;
			} else 
			{
				_stopSpin();
				m_sStu			= State.SHOW_RESULT;
			}
		}
	}
	
	private void _fight() 
	{
		if (m_bFightFinish) 
		{
			m_sBefStu = m_sStu;
			m_sStu = State.SHOW_RESULT;
			
			// A lost fight still stops the lights through _stopSpin's NO_WIN branch.
			if (GameData.m_prizeInfo.m_cPrizeType == (int)iG23_PrizeInfo.PrizeType.NO_WIN) {
				_stopSpin();
			} else {
				// 是否有特別的 贏法
				switch (_getEnemyID()) 
				{
					// DRAGON plays the big-win voice, resumes the fight music after it and stops
					// the lights once the clip ends; GOD waits DEF_GOD_STOP_DELAY; other enemies
					// stop at once.
					case (int)BRILALIN_TimeOutChk.Fight.DRAGON:
					{
						AudioClip bigWinVoice	= SndMgr.FT_SE_BIG_WIN;
						SndMgr.StopMusic();
						SndMgr.Play(bigWinVoice);
						SndMgr.DelayPlay(GameData.getFightBGM(), bigWinVoice.length, true, 0.5f);
						m_delay	= _delayToStop(bigWinVoice.length);
						StartCoroutine(m_delay);
					} break;
					case (int)BRILALIN_TimeOutChk.Fight.GOD:
					{
						m_delay	= _delayToStop(DEF_GOD_STOP_DELAY);
						StartCoroutine(m_delay);
					} break;
					default: _stopSpin(); break;
				}
			}
		}
	}
	
	private void _showResult() 
	{
		// m_bShowResultOK comes from _onAwardShowOK on wins or from _waitResultVoiceOK on NO_WIN.
		if (m_bShowResultOK) 
		{
			m_sBefStu		= m_sStu;
			m_sStu			= State.WAIT_SEND_DRAW_ACK;
			GlobalResource.WheelHnd.fadeOut();
			
			_showAwards();
		}
	}
	
	private void _waitSendDrawAck() 
	{
		// The ack waits for the symbol voice, the result voice and the permission set by the flash
		// or bonus path.
		if (m_bSymbolVoiceOK && m_bResVoiceOK && m_bCanSendDrawAck) 
		{
			m_sBefStu = m_sStu;
			m_sStu = State.WAIT_RECV_RESULTING;
			
			m_delay	= _waitToSendDrawAck();
			StartCoroutine(m_delay);
		}
	}
	
	private IEnumerator _waitToSendDrawAck() 
	{
		yield return new WaitForSeconds(DEF_WAIT_TO_RESULTING);
		GameData.printRunTime("開獎時間");
		// Sends the draw ack once per round.
		BRILALIN_Join_Send.Instance.Send_Drawing_Ack();
		StopCoroutine(m_delay);
		m_delay	= null;
	}
	
	private void _waitRecvResulting() 
	{
		// The flag may already be true if the message came in earlier; then the move to NEXT_STATE
		// happens on the first frame in this state.
		if (m_bRecvResulting) 
		{
			m_sBefStu = m_sStu;
			m_sStu = State.NEXT_STATE;
		}
	}
	
	public void onRecv_GAME_RESULTING() 
	{
		m_bRecvResulting = true;
	}
	
	private void _onSpeedUpOK() 
	{
		m_bMonkeySpdUpOK = true;
	}
	
	private IEnumerator _waitWheelSpin() 
	{
		yield return new WaitForSeconds(DEF_REEL_SPIN_TIME);
		// Only flags the timeout; the wheel itself is stopped by _stopReel.
		m_bWheelSpinTimeOut = true;
	}
	
	private void _onWheelOK() 
	{
		m_bReelStop = true;
	}
	
	private void _onLineEffectOK() 
	{
		trace("_onLineEffectOK 連線特效播畢 -> 悟空播放進入戰鬥的狀態動畫");
		// Line effect done, so the monkey plays its into-battle animation, which leads to
		// _onIntoAniOK.
		GlobalResource.MonkeyFlyHnd.setShow(BRILALIN_MonkeyFlyHnd.FlyStu.INTO_BATTLE, _onIntoAniOK);
		SndMgr.Play(SndMgr.NOR_SE_INTO_BATTLE);
	}
	
	private void _onIntoAniOK() 
	{
		trace("_onIntoAniOK 進入戰鬥的狀態動畫播畢 -> 顯示戰鬥畫面");
		
		GlobalResource.BackgroundHnd.Stop();
		GlobalResource.WheelHnd.fadeOut();
		SndMgr.Play(GameData.getFightBGM(), true, 0.5f);
		
		int enemyId	= _getEnemyID();
		// Matched slots show the normal fight with the random seed and the win result. Otherwise
		// this came from the door path, and the other fight view is shown for the enemy from
		// m_cFight.
		if (GameData.m_prizeInfo.m_vecEnemySlot[0] == GameData.m_prizeInfo.m_vecEnemySlot[1]) 
		{
			bool isWin	= GameData.m_prizeInfo.m_cPrizeType != (int)iG23_PrizeInfo.PrizeType.NO_WIN;
			GlobalResource.FightMgr.showFight(enemyId, GameData.m_iRandomSeed, isWin, _onFightOK);
		} else 
		{
			GlobalResource.FightMgr.showMadFight(enemyId, _onFightOK);
		}
	}
	
	private void _onFightOK() 
	{
		m_bFightFinish	= true;
	}
	
	private IEnumerator _delayToStop(float delayTime) 
	{
		yield return new WaitForSeconds(delayTime);
		// Runs after the DRAGON voice or the GOD delay so the lights stop only after that wait.
		_stopSpin();
		StopCoroutine(_delayToStop(delayTime));
	}
	
	/// 結果開始停燈
	private void _stopSpin() 
	{
		// Stops the lights by outcome and caches the prize items. Wins with matched slots, or a
		// second call after the door, flash the first prize. A first win call without matched
		// slots stops at the door/cave instead. NO_WIN flashes 4 times after 0.5 s.
		iG23_PrizeInfo prizeInfo	= GameData.m_prizeInfo;
		m_vecPrizeItemList 			= prizeInfo.m_vecPrizeItemList;
		if(prizeInfo.m_cPrizeType != (int)iG23_PrizeInfo.PrizeType.NO_WIN)
		{
			if(prizeInfo.m_vecEnemySlot[0] == prizeInfo.m_vecEnemySlot[1] || m_bInFightScene)
			{
				// 有贏
				bool isNomal	= prizeInfo.m_vecEnemySlot[0] == (int)iG23_PrizeInfo.Enemy.GOD;
				// With a GOD first slot this traces to 4 flashes with no delay; otherwise 2
				// flashes after 0.5 s.
				int flashTime	= isNomal ? DEF_FLASH_TIMES_NOR : DEF_FLASH_TIMES_SP;
				float delayTime = isNomal ? 0.0f : 0.5f;
				
				GlobalResource.MerryLightHnd.StopSpin(m_vecPrizeItemList[0].m_cPrizePosition, prizeInfo.m_cBaccaratPrize, _onSpFlashOK, _onSpResult, flashTime, delayTime, false);
			} else 
			{
				m_bInFightScene = true;
				// No flashing and no flash callback; _onDoorResult continues once the door/cave
				// light stops.
				GlobalResource.MerryLightHnd.StopSpin(_getDoorIndex(), prizeInfo.m_cBaccaratPrize, null, _onDoorResult, 0, 0, true);
			}
			
		}else
		{
			GlobalResource.MerryLightHnd.StopSpin(m_vecPrizeItemList[0].m_cPrizePosition, prizeInfo.m_cBaccaratPrize, _onNorFlashOK, _onNorResult, DEF_FLASH_TIMES_NOR, 0.5f, false);
		}
	}
	
	private void _onNorResult() 
	{
		// A mismatched NO_WIN round slows the monkey and background; a NO_WIN after a fight fades
		// the fight view instead.
		if(GameData.m_prizeInfo.m_vecEnemySlot[0] != GameData.m_prizeInfo.m_vecEnemySlot[1] 
			&& GameData.m_prizeInfo.m_cPrizeType == (int)iG23_PrizeInfo.PrizeType.NO_WIN)
		{
			GlobalResource.MonkeyFlyHnd.setShow(BRILALIN_MonkeyFlyHnd.FlyStu.SPEED_DOWN, null);
			GlobalResource.BackgroundHnd.chgSpeed(false);	
		}else
		{
			GlobalResource.FightMgr.fadeOut(null);
		}
		AudioClip baccVoice	= _getBaccaratClip();
		AudioClip lightVoice= _getLightClip();
		float totalTime		= SndMgr.WaitPlay(baccVoice);
		// The light voice is scheduled at WaitPlay's return plus the baccarat clip length.
		SndMgr.DelayPlay(lightVoice, totalTime + baccVoice.length);
		
		// Waits the summed clip lengths; for example a 1.2 s baccarat clip and a 0.8 s light clip
		// give 2.0 s.
		m_delay				= _waitResultVoiceOK(lightVoice.length + baccVoice.length);
		StartCoroutine(m_delay);
	}
	
	private IEnumerator _waitResultVoiceOK(float waitTime) 
	{
		yield return new WaitForSeconds(waitTime);
		// Sets both the result-shown and result-voice flags for the NO_WIN path.
		m_bShowResultOK 	= true;
		m_bResVoiceOK		= true;
		StopCoroutine(_waitResultVoiceOK(waitTime));
	}
	
	private void _onNorFlashOK() 
	{
		GlobalResource.MerryLightHnd.showResult(m_vecPrizeItemList[0].m_cPrizePosition);
		// On NO_WIN the ack is allowed once the flashing has ended.
		m_bCanSendDrawAck = true;
	}
	
	private void _onDoorResult() 
	{
		// Plays the hit effect on the door or cave light, then _onDoorEfftOK runs.
		GlobalResource.MerryLightHnd.m_vecLightHnd[_getDoorIndex()].showHit((int)BRILALIN_LightHnd.Result.NOMAL, _onDoorEfftOK);
	}
	
	private void _onDoorEfftOK() 
	{
		trace("_onDoorEfftOK 南天門/水濂洞停燈顯示效果OK >> 接著跑燈");
		// Lights restart from the door/cave before the fight. The state is set straight to FIGHT,
		// and since the slots do not match, _onIntoAniOK chooses showMadFight.
		GlobalResource.MerryLightHnd.StartSpin(_getDoorIndex(), false, true);
		
		m_bFightFinish	= false;
		
		m_sStu			= State.FIGHT;
		GlobalResource.MonkeyFlyHnd.setShow(BRILALIN_MonkeyFlyHnd.FlyStu.INTO_BATTLE, _onIntoAniOK);
		SndMgr.Play(SndMgr.NOR_SE_INTO_BATTLE);
	}
	
	private void _onSpFlashOK() 
	{
		// The first prize light shows as a result before the enemy-specific award display.
		GlobalResource.MerryLightHnd.m_vecLightHnd[GlobalResource.MerryLightHnd.getRealLightIndex(m_vecPrizeItemList[0].m_cPrizePosition)].showIsResult(false);
		m_iResIndex		= 0;
		switch (_getEnemyID()) 
		{
			case (int)BRILALIN_TimeOutChk.Fight.SPIDER: 	_smallAwardInit();			break;
			case (int)BRILALIN_TimeOutChk.Fight.QUEEN: 	_smallAwardInit();			break;
			
			case (int)BRILALIN_TimeOutChk.Fight.DRAGON: 	_bigAwardShow();			break;
			case (int)BRILALIN_TimeOutChk.Fight.GOD: 	_bonusAwardShow();			break;
		}
	}
	
	private void _smallAwardInit() 
	{
		// Lights each next prize in turn. With 3 items: index 1 spins from item 0 to item 1;
		// _onSmallStop makes index 2 and spins from item 1 to item 2; index 3 equals Count, so
		// _onShowRes runs. With a single item _onShowRes runs at once.
		m_iResIndex ++;
		if (m_vecPrizeItemList.Count > m_iResIndex) 
		{
			SndMgr.Play(SndMgr.NOR_SE_WIN_RUN);
			GlobalResource.MerryLightHnd.StartSpin(m_vecPrizeItemList[m_iResIndex - 1].m_cPrizePosition, true, false);
			GlobalResource.MerryLightHnd.StopSpin(m_vecPrizeItemList[m_iResIndex].m_cPrizePosition, -1, _onSmallStop, null, DEF_FLASH_TIMES_NOR, 0.5f, false);
		} else 
		{
			_onShowRes();
		}
	}
	
	private void _onSmallStop() 
	{
		// Marks the light just reached, then moves on to the next item.
		GlobalResource.MerryLightHnd.m_vecLightHnd[GlobalResource.MerryLightHnd.getRealLightIndex(m_vecPrizeItemList[m_iResIndex].m_cPrizePosition)].showIsResult(false);
		_smallAwardInit();
	}
	
	private void _bigAwardShow() 
	{
		List<iG23_PrizeItem> newItem = new List<iG23_PrizeItem>();
		// Starts at 1 because the first prize was already lit by the flash stop.
		for (int i = 1, count = m_vecPrizeItemList.Count; i < count; i++) 
		{
			newItem.Add(m_vecPrizeItemList[i]);
		}
		GlobalResource.AwardShootMgr.showHitBallAward(newItem, _onShowRes, _onEfftOK);
		SndMgr.Play(SndMgr.NOR_SE_WIN_HIT);
	}
	
	private void _onEfftOK() 
	{
		// Marks every prize light, including the first, once the shooting effect ends.
		for (int i = 0, count = m_vecPrizeItemList.Count; i < count; i++) 
		{
			GlobalResource.MerryLightHnd.m_vecLightHnd[GlobalResource.MerryLightHnd.getRealLightIndex(m_vecPrizeItemList[i].m_cPrizePosition)].showIsResult(false);
		}
	}
	
	private void _onSpResult() 
	{
		// 為大王時讓人跟餘額關燈
		if (_getEnemyID() == (int)BRILALIN_TimeOutChk.Fight.GOD) 
		{
			GlobalResource.FightMgr.fadeOut(null);
			GlobalResource.AwardFullScrHnd.showAward(GameData.m_prizeInfo.m_cPrizeType, _onAwardShowOK);
		}
	}

	private void _bonusAwardShow() 
	{
		// The GOD path never reaches _onShowRes, so it marks the first light and plays the symbol
		// voice itself.
		GlobalResource.MerryLightHnd.m_vecLightHnd[GlobalResource.MerryLightHnd.getRealLightIndex(m_vecPrizeItemList[0].m_cPrizePosition)].showIsResult(true);
		
		AudioClip symbolVoice = _getSymbolClip();
		SndMgr.Play(symbolVoice);
		StartCoroutine(_waitSymbolVoice(symbolVoice.length));
	}
	
	private void _onShowRes() 
	{
		// 顯示結果 獲得者 + 獎勵
		for (int i = 0, count = m_vecPrizeItemList.Count; i < count; i++)
		{
			int index = GlobalResource.MerryLightHnd.getRealLightIndex(m_vecPrizeItemList[i].m_cPrizePosition);
			GlobalResource.MerryLightHnd.m_vecLightHnd[index].showIsResult(true);
		}
		
		AudioClip symbolVoice = _getSymbolClip();
		SndMgr.Play(symbolVoice);
		StartCoroutine(_waitSymbolVoice(symbolVoice.length));
		
		GlobalResource.FightMgr.fadeOut(null);
		GlobalResource.AwardFullScrHnd.showAward(GameData.m_prizeInfo.m_cPrizeType, _onAwardShowOK);
	}
	
	private void _onAwardShowOK() 
	{
		m_bShowResultOK	= true;
	}
	
	private IEnumerator _waitSymbolVoice(float waitTime) 
	{
		yield return new WaitForSeconds(waitTime);
		// Started without storing in m_delay, so clear does not stop it.
		m_bSymbolVoiceOK	= true;
		StopCoroutine(_waitSymbolVoice(waitTime));
	}
	
	private IEnumerator _waitResVoice(float waitTime) 
	{
		yield return new WaitForSeconds(waitTime);
		m_bResVoiceOK	= true;
		StopCoroutine(_waitResVoice(waitTime));
	}
	
	private void _showAwards() 
	{
		GlobalResource.AwardFrameHnd.m_norHnd.showResult(m_vecPrizeItemList[0]);
		// Compares the live prize info with the list cached in _stopSpin and sends a client log if
		// the first positions differ.
		if (GameData.m_prizeInfo.m_vecPrizeItemList[0].m_cPrizePosition != m_vecPrizeItemList[0].m_cPrizePosition) 
		{
			BRILALIN_Join_Send.Instance.Send_Client_Log("___ PrizePos Err ___");
		}
		
		AudioClip resultVoice	= SndMgr.NOR_SE_RUSULT_FRAME;
		SndMgr.Play(resultVoice);
		
		if (GameData.m_prizeInfo.m_cPrizeType != (int)iG23_PrizeInfo.PrizeType.NO_WIN) 
		{
			AudioClip baccVoice	= _getBaccaratClip();
			AudioClip lightVoice= _getLightClip();
			SndMgr.Play(baccVoice);
			SndMgr.DelayPlay(lightVoice, baccVoice.length);
			StartCoroutine(_waitResVoice(baccVoice.length + lightVoice.length));
			
			GlobalResource.AwardFrameHnd.m_splHnd.showResult(GameData.m_prizeInfo.m_cPrizeType);
			
			// Non-GOD wins allow the ack now; GOD waits for _stopBonus, which reveals the bonus
			// after DEF_BONUS_STOP_DELAY.
			if (_getEnemyID() != (int)BRILALIN_TimeOutChk.Fight.GOD) 
			{
				m_bCanSendDrawAck = true;
			} else 
			{
				GlobalResource.BonusNumHnd.showRandomNum(GameData.m_prizeInfo.m_iBonusValue, GameData.m_iRandomSeed);
				SndMgr.Play(SndMgr.NOR_SE_BONUS_SHOW);
				
				m_delay	= _stopBonus();
				StartCoroutine(m_delay);
			}
		} else 
		{
			AudioClip symbolVoice = _getSymbolClip();
			SndMgr.Play(symbolVoice);
			// The symbol wait uses the longer of the frame sound and the symbol clip; for example
			// 1.5 s against 0.9 s waits 1.5 s. The result-voice flag was already set in
			// _onNorResult.
			StartCoroutine(_waitSymbolVoice(resultVoice.length > symbolVoice.length ? resultVoice.length : symbolVoice.length));
		}
	}
	
	private IEnumerator _stopBonus() 
	{
		yield return new WaitForSeconds(DEF_BONUS_STOP_DELAY);
		GlobalResource.BonusNumHnd.showBonus();
		// Lets the draw ack go out only after the bonus number is shown.
		m_bCanSendDrawAck	= true;
		SndMgr.Play(SndMgr.NOR_SE_BONUS_STOP);
		StopCoroutine(m_delay);
		m_delay				= null;
	}
	
	private AudioClip _getBaccaratClip() 
	{
		// Returns null for a value matching none of the three cases.
		int baccaratType	= GameData.m_prizeInfo.m_cBaccaratPrize;
		AudioClip baccVoice	= null;
		switch(baccaratType)
		{
			case (int)iG23_PrizeInfo.Baccarat.BAKER:	
				baccVoice	= SndMgr.NOR_VOICE_BAKER;		break;
			case (int)iG23_PrizeInfo.Baccarat.TIE: 		
				baccVoice	= SndMgr.NOR_VOICE_TIE;  		break;
			case (int)iG23_PrizeInfo.Baccarat.PLAYER:
				baccVoice	= SndMgr.NOR_VOICE_PLEAYER;		break;
		}
		return baccVoice;
	}
	
	private AudioClip _getLightClip() 
	{
		// Chosen by symbol and color of the first prize; a combination not listed returns null.
		int symbolPeople	= m_vecPrizeItemList[0].m_cSymbolPeople;
		int symbolColor		= m_vecPrizeItemList[0].m_cSymbolColor;
		AudioClip lightVoice= null;
		
		switch(symbolPeople)
		{
			case (int)iG23_PrizeItem.SymbolType.MONKEY:
				switch(symbolColor)
				{
					case (int)iG23_PrizeItem.LightColor.RED:	 lightVoice	= SndMgr.NOR_VOICE_MONKEY_R;		break;
					case (int)iG23_PrizeItem.LightColor.GREEN:	 lightVoice	= SndMgr.NOR_VOICE_MONKEY_G;		break;
					case (int)iG23_PrizeItem.LightColor.YELLOW:	 lightVoice	= SndMgr.NOR_VOICE_MONKEY_Y;		break;
				}
			break;
			case (int)iG23_PrizeItem.SymbolType.BOY:
				switch(symbolColor)
				{
					case (int)iG23_PrizeItem.LightColor.RED:	 lightVoice	= SndMgr.NOR_VOICE_BOY_R;			break;
					case (int)iG23_PrizeItem.LightColor.GREEN:	 lightVoice	= SndMgr.NOR_VOICE_BOY_G;			break;
					case (int)iG23_PrizeItem.LightColor.YELLOW:	 lightVoice	= SndMgr.NOR_VOICE_BOY_Y;			break;
				}
			break;
			case (int)iG23_PrizeItem.SymbolType.MONK:
				switch(symbolColor)
				{
					case (int)iG23_PrizeItem.LightColor.RED:	 lightVoice	= SndMgr.NOR_VOICE_MONK_R;		break;
					case (int)iG23_PrizeItem.LightColor.GREEN:	 lightVoice	= SndMgr.NOR_VOICE_MONK_G;		break;
					case (int)iG23_PrizeItem.LightColor.YELLOW:	 lightVoice	= SndMgr.NOR_VOICE_MONK_Y;		break;
				}
			break;
			case (int)iG23_PrizeItem.SymbolType.BULL:
				switch(symbolColor)
				{
					case (int)iG23_PrizeItem.LightColor.RED:	 lightVoice	= SndMgr.NOR_VOICE_BULL_R;		break;
					case (int)iG23_PrizeItem.LightColor.GREEN:	 lightVoice	= SndMgr.NOR_VOICE_BULL_G;		break;
					case (int)iG23_PrizeItem.LightColor.YELLOW:	 lightVoice	= SndMgr.NOR_VOICE_BULL_Y;		break;
				}
			break;
		}
		return lightVoice;
	}
	
	private AudioClip _getSymbolClip() 
	{
		AudioClip clip	= null;
		// Chosen by the first prize's symbol; another symbol returns null.
		switch (m_vecPrizeItemList[0].m_cSymbolPeople) 
		{
			case (int)iG23_PrizeItem.SymbolType.MONKEY:	clip	= SndMgr.NOR_SE_SYMBOL_MONKEY;	break;
			case (int)iG23_PrizeItem.SymbolType.BOY:	clip	= SndMgr.NOR_SE_SYMBOL_BOY;		break;
			case (int)iG23_PrizeItem.SymbolType.MONK:	clip	= SndMgr.NOR_SE_SYMBOL_MONK;	break;
			case (int)iG23_PrizeItem.SymbolType.BULL:	clip	= SndMgr.NOR_SE_SYMBOL_BULL;	break;
		}
		return clip;
	}
	
	private int _getDoorIndex() 
	{
		int index			= -1;
		iG23_PrizeInfo info	= GameData.m_prizeInfo;
		// GOD or DRAGON in m_cFight uses the door index; any other value uses the cave index.
		if (info.m_cFight == (int)iG23_PrizeInfo.Enemy.GOD || info.m_cFight == (int)iG23_PrizeInfo.Enemy.DRAGON) 
		{
			index	= GlobalResource.MerryLightHnd.DEF_DOOR_INDEX;
		}else
		{
			index	= GlobalResource.MerryLightHnd.DEF_CAVE_INDEX;
		}
		return index;
	}
	
	/// 取得敵人種類
	private int _getEnemyID() 
	{
		// Equal slots give the matched enemy; otherwise the m_cFight value from the prize info is
		// used.
		if (GameData.m_prizeInfo.m_vecEnemySlot[0] == GameData.m_prizeInfo.m_vecEnemySlot[1]) 
		{
			return GameData.m_prizeInfo.m_vecEnemySlot[0];
		}
		
		return GameData.m_prizeInfo.m_cFight;
	}
	
	private void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL) 
	{
		// Prefixes the current time unless bShowTime is false, and sends the text to both the
		// Unity log and DebugConsole.
		string str	= bShowTime ? DateTime.Now + " " : string.Empty;
		str			+= msg;
		Debug.LogWarning(str);
		DebugConsole.Log(str, msgType);
	}
}
