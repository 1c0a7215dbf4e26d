/*
 * Drives fish on screen from a shared path timeline and applies server blast results to them. Each
 * call to fishSwim advances a script clock, but only every second call samples PathMgr: it then
 * creates, moves or fades fish handles near the screen, tracks dragon segments, and retires fish
 * that were not refreshed, saving a snapshot of each one. _onBlast serves both the player's own
 * acknowledgement and other players' updates. It settles bullet lists and win credit, switches
 * special-weapon states and kills the listed fish. If a fish's handle is gone, it rebuilds the
 * fish from the snapshot or by searching the timeline. The handle array in OK2_GameData, indexed
 * by serial ID, is shared state that is read and grown here.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class OK2_AllFishMgr : MonoBehaviour
{
	/// <summary>
	/// 用來顯示噴分數的變數
	/// </summary>
	public UIFont m_Font;

	/// <summary>
	/// 各種物件pool
	/// </summary>
	private OK2_GlobalResource GlobalResource;

	/// <summary>
	/// 魚的資料
	/// </summary>
	private ControlManager PathMgr = null;

	/// <summary>
	/// 以基本遊戲面板Start為0的計算時間, 單位 second
	/// </summary>
	private float m_fDeltaTime;

	/// <summary>
	/// 前端1,3為40ms, 2,4為30ms
	/// </summary>
	private bool m_bUpdSwim;

	/// <summary>
	/// 魚群的寬高, 用來判斷是否需要Create
	/// </summary>
	private int[] m_arrFishWH;

	/// <summary>
	/// 活凍的魚資訊
	/// </summary>
	private List<ControlManager.sFishStatus> m_vecLifeInfo;

	/// <summary>
	/// 跑出去的魚
	/// </summary>
	private List<OK2_fishHnd> m_vecOutFish;

	/// <summary>
	/// 直接消失魚的資料
	/// </summary>
	public Dictionary<int, DelFishInfo> m_dicDelFishInfo;

	/// <summary>
	/// 為了讓龍出現在最前面, 所以做出現的時間記錄
	/// </summary>
	private float m_fDragonAppear;
	/// <summary>
	/// 蛇王的SID
	/// </summary>
	[HideInInspector]
	public List<int> m_vecDragonSID;

	/// <summary>
	/// 這個如果是魚群切換, 要把魚全部消失
	/// </summary>
	public List<OK2_fishHnd> m_vecInSceneFish;

	/// <summary>
	/// Extra margin in pixels around the screen, used for fish kinds whose size has not yet been
	/// recorded (their m_arrFishWH entry is 0).
	/// </summary>
	private readonly int DEF_IN_OUT_FISH_SIZE = 50;

	/// <summary>
	/// 收到訊息後, 延遲 n 秒後才切換到下個魚群
	/// </summary>
	private readonly float DEF_DELAY_TO_CHANGE_STAGE = 5f;

	/// <summary>
	/// Only every third dragon segment gets a coin effect: with 7 segments, indices 0, 3 and 6 give
	/// 3 effects.
	/// </summary>
	private readonly int DEF_DRAGON_DIE_EFFT_INTERVAL = 3;

	/// <summary>
	/// 紀錄蛇王的位置, 有些魚死前要撞到蛇王所以要記下蛇王的位置
	/// </summary>
	private List<Vector3> m_vecDrgnEfftPos;
	/// <summary>
	/// Set only when a live segment's SID matches the killed one; otherwise it keeps its previous
	/// value, and the win head is placed there.
	/// </summary>
	private Vector3 m_v3DrgnDiePos;
	/// <summary>
	/// Coin-effect transforms spawned by _onDragonShakeOK; they are all released together when the
	/// first one's animation finishes.
	/// </summary>
	private List<Transform> m_vecDrgnEfftTf;

	/// <summary>
	/// Passed unchanged as the last argument of setScoreInfo for the dragon's win head.
	/// </summary>
	private float m_fDrgnGetPos = 125f;

	/// <summary>
	/// Set by fishFadeOut and reset only by clear; while it is true, fishSwim creates no fish and
	/// fades out the live ones it refreshes.
	/// </summary>
	[HideInInspector]
	public bool m_bFadeOutIng;
	public delegate void cbFunc();
	/// <summary>
	/// Invoked after the fade delay, or at once by fishOutRightNow; if it is unset, an error is
	/// logged instead.
	/// </summary>
	public cbFunc m_cbFadeOutOK;

	/// <summary>
	/// Callback type handed to DragonHnd.showShakeDie; _onDragonShakeOK matches it.
	/// </summary>
	public delegate void cbFuncHead (OK2_winHeadHnd winHead);

	/// <summary>
	/// Snapshot taken when a fish is retired off screen, keyed by serial ID in m_dicDelFishInfo, so
	/// a blast result that arrives later can recreate the fish where it vanished.
	/// </summary>
	public struct DelFishInfo
	{
		/// <summary>
		/// Taken from the handle, so it is already in display orientation.
		/// </summary>
		public Vector3 Position;
		/// <summary>
		/// Taken from the path data and negated for player IDs 2 and above, so it matches Position.
		/// </summary>
		public Vector3 NextPosition;
		public int FishKind;
		public int ID;
	}

// Use this for initialization
	void Awake ()
	{
		// One size slot per fish prefab, indexed by fish ID, so every fish ID from the path data
		// must be below the prefab count.
		m_arrFishWH = new int[OK2_PoolMgr.Instance.m_vecFishPrefab.Count];
		m_vecLifeInfo = new List<ControlManager.sFishStatus>();
		m_vecOutFish = new List<OK2_fishHnd>();
		m_dicDelFishInfo = new Dictionary<int, DelFishInfo>();
		m_vecDragonSID = new List<int>();
		m_vecDrgnEfftPos = new List<Vector3>();
		m_vecDrgnEfftTf = new List<Transform>();
		m_vecInSceneFish = new List<OK2_fishHnd>();
	}

	private void Start ()
	{
		// Cached in Start, so clear and fishSwim depend on Start having run first.
		GlobalResource = OK2_GlobalResource.Instance;
		PathMgr = GlobalResource.PathMgr;
		// Turns off this component's own frame callbacks; fishSwim is public and must be called
		// from outside.
		enabled = false;
	}

	public void init ()
	{
	}

	/// <summary>
	/// 消掉所有魚群
	/// </summary>
	public void clear ()
	{
		// Empties the path data, then retires every in-scene fish whose update stamp differs from
		// the clock. The snapshots this records are discarded right below.
		GlobalResource.PathMgr.Clear();

		_chkDelFish();

		m_dicDelFishInfo.Clear();
		// Pending special-blast bullet IDs and each fort's wind-blast fish are dropped so no blast
		// state carries into the next stage.
		GlobalResource.FortMgr.myFort.m_vecWaitSpBlastBulletID.Clear();

		var i = 0;
		for ( int j = GlobalResource.FortMgr.m_vecFort.Count; i<j; i++ ) {
			GlobalResource.FortMgr.m_vecFort[i].m_dicWindBlastFish.Clear();
		}
		GC.Collect();

		// Ends any fade, so the next sampled tick can create fish again.
		m_bFadeOutIng = false;

		Debug.LogError("=================== AllFishMgr: clear ====================");
		DebugConsole.LogWarning("=================== AllFishMgr: clear ====================");
	}

	/// <summary>
	/// The setter takes milliseconds and the getter returns seconds: setting 2500 gives 2.5.
	/// </summary>
	public float ScriptTime {
		get {
			return m_fDeltaTime;
		}
		set {
			m_fDeltaTime = value*0.001f;
		}
	}

	/// <summary>
	/// 魚群在游動的地方
	/// </summary>
	public void fishSwim ()
	{
		// The clock advances on every call, but the path is sampled only on alternate calls; calls
		// that are skipped still move time forward.
		m_fDeltaTime += Time.deltaTime;

		m_bUpdSwim = !m_bUpdSwim;
		if ( !m_bUpdSwim ) {
			return ;
		}

		// GetFish fills the shared status array in place. The loop below treats the first SerialID
		// of -1 as the end of the valid entries.
		PathMgr.GetFish(ref OK2_GameData.Instance.m_arrFishInfo, m_fDeltaTime);
		OK2_fishHnd[] arrFishList = OK2_GameData.Instance.m_arrFishHnd;
		ControlManager.sFishStatus[] arrFishData = OK2_GameData.Instance.m_arrFishInfo;
		m_vecLifeInfo.Clear();	/// 暫時用沒有用到的 vector 裝置
		// Filled by _chkDelFish at the end of this tick.
		m_vecOutFish.Clear();

		bool bHaveDragon = false;
		for ( int i = 0, j = arrFishData.Length; i<j; i++ ) {

			int SID = arrFishData[i].SerialID;
			if ( SID == -1 ) {
				break;
			}

			//get fish data and convert
			Vector3 pos = arrFishData[i].Position;                          //pos[0]
			Vector3 PosNext = arrFishData[i].NextPosition;          //pos[1]
			// Player IDs 2 and above see the field rotated 180 degrees, which is done by negating
			// x and y of both points.
			if ( OK2_GameData.Instance.m_cPlayerID >= 2 ) {
				pos.x = -pos.x;
				pos.y = -pos.y;
				PosNext.x = -PosNext.x;
				PosNext.y = -PosNext.y;
			}

			// Grows the handle array so SID is a valid index: SID 120 with a length of 100 gives a
			// length of 121.
			if ( arrFishList.Length <= SID ) {
				Array.Resize(ref OK2_GameData.Instance.m_arrFishHnd, (SID + 1));
				arrFishList = OK2_GameData.Instance.m_arrFishHnd;
			}
			// The margin is 60% of the recorded size, or 50 if none is recorded yet. For size 200,
			// round(120) gives 120, so x must lie in [-688, 688) and y in [-440, 440). Fish
			// outside these bounds are not refreshed, so _chkDelFish retires them.
			int fishWH = m_arrFishWH[arrFishData[i].ID];
			// 有些魚is out of screen太快, 所以多限制50pixel, 不讓魚出血
			int newWH = (fishWH == 0) ? DEF_IN_OUT_FISH_SIZE : (int)Math.Round( fishWH*0.6f );

			if ( pos.x >= (-568 - newWH) && pos.x < (568 + newWH) && //check the fish is out of screen
				pos.y >= (-320 - newWH) && pos.y < (320 + newWH) ) { //check again

				//Create fish
				if ( arrFishList[SID] == null && pos != Vector3.zero
					&& pos != PosNext && !m_bFadeOutIng
					&& OK2_GameData.Instance.m_vecMainScript.Count > 0 ) {
					// Creation needs no existing handle, a non-zero position, a moving fish (pos
					// differs from PosNext), no fade, and at least one main script. The next line
					// relies on CreateFish having stored the new handle at m_arrFishHnd[SID].
					OK2_PoolMgr.Instance.CreateFish(arrFishData[i].ID, SID, pos, PosNext, arrFishData[i].FishKind, false);
					arrFishList[SID].m_fishInfo = arrFishData[i];

					// This stamp is what keeps the fish alive: _chkDelFish retires any handle
					// whose stamp differs from the clock.
					arrFishList[SID].m_fBefUpdTime = m_fDeltaTime;

					m_vecInSceneFish.Add( arrFishList[SID] );
					// The first instance of each kind records its size, which widens the margin
					// for later fish of that kind.
					if ( m_arrFishWH[arrFishData[i].ID] == 0 ) {
						m_arrFishWH[arrFishData[i].ID] = arrFishList[SID].size;
					}
				}

				else if ( arrFishList[SID] != null ) {
					// An existing handle gets the new status, stamp and position on every sampled
					// tick.
					OK2_fishHnd fishHnd = arrFishList[SID];
					fishHnd.m_fishInfo = arrFishData[i];
					fishHnd.m_fBefUpdTime = m_fDeltaTime;
					fishHnd.setPosition(pos, PosNext);

					// During a fade, live fish fade out here instead of being removed outright.
					if ( m_bFadeOutIng && fishHnd.isLife ) {
						fishHnd.fadeOut();
					}
				}

				// ID 23 marks dragon segments. When the first segment is seen and the list is
				// empty, the dragon head is placed at the line's start and turned along the path
				// at the dragon's appear time.
				if ( arrFishList[SID] != null && arrFishData[i].ID == 23 ) {
					bHaveDragon = true;
					if ( m_vecDragonSID.Count == 0 ) {
						int gOrder = arrFishData[i].GroupOder;
						int lID = arrFishData[i].LineID;

						m_fDragonAppear = PathMgr.GetAppearTime(gOrder, lID);

						Vector3 startPos = PathMgr.GetLinePosition(gOrder, lID);

						// Sampling at the appear time gives the start direction; it is flipped the
						// same way as the fish positions.
						ControlManager.sFishStatus tmp = PathMgr.GetLineData(SID, m_fDragonAppear);
						Vector3 pos1 = tmp.Position;                    //pos[0]
						Vector3 pos2 = tmp.NextPosition;                //pos[1]
						if ( OK2_GameData.Instance.m_cPlayerID >= 2 ) {
							startPos.x = -startPos.x;
							startPos.y = -startPos.y;
							pos1.x = -pos1.x;
							pos1.y = -pos1.y;
							pos2.x = -pos2.x;
							pos2.y = -pos2.y;
						}

						GlobalResource.DragonHnd.setRotation(pos1, pos2);
						GlobalResource.DragonHnd.setPosition(startPos);
					}
					// Each segment's SID is recorded once.
					if ( !m_vecDragonSID.Contains(SID)) {
						m_vecDragonSID.Add(SID);
					}
				}

				m_vecLifeInfo.Add(arrFishData[i]);
			}
		}

		// The dragon's visibility is driven by its appear time compared with the clock.
		if ( bHaveDragon ) {
			GlobalResource.DragonHnd.setShowByTime(m_fDragonAppear, m_fDeltaTime);
		}
		//-----檢查蛇王是否將要死亡要隱藏起來-----
		if ( !bHaveDragon && m_vecDragonSID.Count != 0
			&& !GlobalResource.DragonHnd.isDieShowing ) {
			// Resets only when no segment was seen this tick and the death animation is not
			// playing, so a dying dragon is not cleared mid-show.
			m_vecDragonSID.Clear();
			GlobalResource.DragonHnd.clear();
		}

		// Retirement runs after every sampled tick, using the stamps set above.
		_chkDelFish();
	}

	private void _chkDelFish ()
	{
		// The condition groups as (alive and not m_bDontDel) or m_bCanDel. Any such fish whose
		// stamp lags the clock is retired with a 0.3 argument to clear.
		for ( int j = 0, k = m_vecInSceneFish.Count; j<k; j++ ) {
			OK2_fishHnd fishHnd = m_vecInSceneFish[j];

			// Null entries are skipped but left in the list.
			if ( fishHnd == null ) {
				continue;
			}
			if ( fishHnd.isLife && !fishHnd.m_bDontDel
				|| fishHnd.m_bCanDel )
			{
				if ( fishHnd.m_fBefUpdTime != m_fDeltaTime ) {
					fishHnd.isLife = false;

					ControlManager.sFishStatus fishData = fishHnd.m_fishInfo;

					_addDelFishToDic(fishData, fishHnd);
					m_vecOutFish.Add(fishHnd);
					fishHnd.clear(0.3f);
				}
			}
		}

		// Removal happens after the loop so the indexed scan is not shifted; removing a handle
		// that is already gone leaves the list unchanged.
		for ( int i = 0, j=m_vecOutFish.Count; i<j; i++ ) {
			m_vecInSceneFish.Remove( m_vecOutFish[i] );
		}
	}

	private void _addDelFishToDic(ControlManager.sFishStatus fishData, OK2_fishHnd fishHnd)
	{
		DelFishInfo newDelInfo;
		newDelInfo.ID = fishData.ID;
		newDelInfo.FishKind = fishData.FishKind;
		// Position comes from the handle, which is already in display orientation, while
		// NextPosition comes from raw path data and is flipped below.
		newDelInfo.Position = fishHnd.position;

		Vector3 pos1 = fishData.Position;
		Vector3 pos2 = fishData.NextPosition;
		if ( OK2_GameData.Instance.m_cPlayerID >= 2 ) {
			pos1.x *= -1;
			pos1.y *= -1;
			pos2.x *= -1;
			pos2.y *= -1;
		}

		newDelInfo.NextPosition = pos2;

		// A repeated SID overwrites the older snapshot, so the latest exit wins.
		if ( m_dicDelFishInfo.ContainsKey(fishData.SerialID) ) {
			m_dicDelFishInfo[fishData.SerialID] = newDelInfo;
		} else {
			m_dicDelFishInfo.Add(fishData.SerialID, newDelInfo);
		}
	}

	/// <summary>
	/// 當讀到第19行, 開始要換魚群時呼叫
	/// </summary>
	public void fishFadeOut ()
	{
		// Repeated calls during a fade neither restart nor duplicate the 5-second wait.
		if ( m_bFadeOutIng ) {
			return;
		}
		m_bFadeOutIng = true;
		StartCoroutine( _waitToCallBack(DEF_DELAY_TO_CHANGE_STAGE) );
	}

	private IEnumerator _waitToCallBack (float waitTime)
	{
		// The fade flag is not reset here; only clear resets it.
		yield return new WaitForSeconds(waitTime);
		if ( m_cbFadeOutOK != null ) {
			m_cbFadeOutOK();
		}else {
			Debug.LogError("沒有設定callback function");
		}
	}

	/// <summary>
	/// 立刻換魚群呼叫
	/// </summary>
	public void fishOutRightNow ()
	{
		// Acts only once a fade has started; otherwise the call does nothing.
		if ( m_bFadeOutIng ) {
			if ( m_cbFadeOutOK != null ) {
				m_cbFadeOutOK();
			}else {
				Debug.LogError("沒有設定callback function");
			}
		}
	}

	/// <summary>
	/// 當其他玩家撞擊到魚後呼叫 ( loop服務 )
	/// </summary>
	public void updBlastInfo()
	{
		// Results for the local player are skipped because RecvBlastAck handles them. Each entry
		// has its own try, so one failure does not stop the rest.
		List<iG06_BlastResultInfo> vec = OK2_GameData.Instance.m_vecBlastResult;
		for ( int i = 0, j = vec.Count; i<j; i++ ) {
			try {
				if ( vec[i].m_cPlayerID != OK2_GameData.Instance.m_cPlayerID ) {
					_onBlast(vec[i], GlobalResource.FortMgr.getFort(vec[i].m_cPlayerID), false);
				}
			}catch ( Exception e ) {
				trace("========== deal with RecvBlastUpd error!! e: " + e.ToString() + " ==========", true, true);
			}
		}
	}
	/// <summary>
	/// 當玩家自己撞擊魚後呼叫 ( ack服務 )
	/// </summary>
	public void RecvBlastAck()
	{
		try {
			// Passing true enables the own-player-only parts of _onBlast: pending-ID removal,
			// sounds and main-game flags.
			_onBlast(OK2_GameData.Instance.m_sBlastResult, GlobalResource.FortMgr.myFort, true);
		}catch ( Exception e ) {
			trace("========== deal with RecvBlastAck error!! e: " + e.ToString() + " ==========", true, true);
		}
	}

	/// <summary>
	/// 炸裂操作 (包含所有炸裂, 是否是玩家封包, 是否是玩家子彈...差異需在這邊處理)
	/// </summary>
	private void _onBlast (iG06_BlastResultInfo BlastResultInfo, OK2_FortCtrl Fort, bool isPlayerSelf)
	{
		/// 如果是玩家自己發射子彈
		/// 則刪除VectorBulletID ID
		if ( isPlayerSelf && Fort.m_vecWaitSpBlastBulletID.Contains(BlastResultInfo.m_iBulletID)) {
			Fort.m_vecWaitSpBlastBulletID.Remove(BlastResultInfo.m_iBulletID);
		}
		int toBeRemoveID = -1;
		int toBeRemoveIndexID = -1;
		byte bulletProperty = BlastResultInfo.m_cBulletProperty; //0:鈔票子彈, 1:炸彈子彈, 2:聯動攻擊子彈, 3:電磁砲, 4:鑽頭砲 5:鑽頭效果, 6:鑽第一顆打中目標, 7:烈焰砲, 8:炫風魚, 9:閃電連鎖子彈
		byte fishType = BlastResultInfo.m_iPlayerState; //9:閃電, 8:炫風, 7:烈焰, 4:鑽頭, 3:電磁, 2:聯動攻擊 1,2: 出現聯動攻擊人
		// BulletWind and LightingBool choose which kill branch runs at the end; BombStart (state
		// 8) chooses the fish reported by sendWindTypeFish.
		bool BulletWind = bulletProperty == 8;
		bool BombStart = (fishType == 8);
		bool LightingBool = bulletProperty == 9 || fishType == 9;
		List<iG06_DieFishInfo> DieFishList = BlastResultInfo.m_sDieResult.m_vecDieFishInfo;

		// The bullet is removed from both ID lists when present; IndexOf returns -1 when it is
		// absent.
		int pos = Fort.m_vecBulletID.IndexOf(BlastResultInfo.m_iBulletID);
		if ( pos >= 0 ) {
			Fort.m_vecBulletID.RemoveAt(pos);
		}
		pos = Fort.m_vecFireBulletID.IndexOf(BlastResultInfo.m_iBulletID);
		if ( pos >= 0 ) {
			Fort.m_vecFireBulletID.RemoveAt(pos);
		}
		// Credit resets only for ordinary results. For example, bullet 0 with state 5 resets it,
		// while any state of 0, 1 or 2 keeps the running credit.
		if ( bulletProperty != 4 && bulletProperty != 3
			 && bulletProperty != 10 && bulletProperty != 8 //if ( 鑽頭 && 電磁砲 && 連環爆 && 炫風魚
			&& bulletProperty != 9 && bulletProperty != 7 //不是聯動
			&& fishType != 0 && fishType != 1 && fishType != 2
			) { //特效人不要洗分
			Fort.m_iWinCredit = 0; //reset赢分数
		}
		// Groups as (not 0, 1 or 2) or state 9. Bullet 3 with two fish winning 100 and 50 adds 150
		// to credit that was not reset.
		if ( bulletProperty != 0 && bulletProperty != 1
			&& bulletProperty != 2 || fishType == 9
			) {

			for ( int i = 0, j = DieFishList.Count; i<j; i++ ) {
				Fort.m_iWinCredit += DieFishList[i].m_iFishNowDieNowWin;
			}
		}

		// With a single dead fish, that fish is chosen. Otherwise the first fish of kind 3 is
		// chosen, looked up from its live handle or its snapshot; if none qualifies, both IDs stay
		// -1.
		if ( BombStart ) {
			if ( DieFishList.Count == 1 ) {
				toBeRemoveID = DieFishList[0].m_iFishSerialID;
				toBeRemoveIndexID = DieFishList[0].m_iFishIndexID;
			} else {
				for ( int i = 0, j = DieFishList.Count; i<j; i++ ) {
					iG06_DieFishInfo fish = DieFishList[i];
					int SID = fish.m_iFishSerialID;
					if ( SID == -1 ) {
						continue;
					}
					OK2_fishHnd fishHnd = SID < OK2_GameData.Instance.m_arrFishHnd.Length ? OK2_GameData.Instance.m_arrFishHnd[SID] : null;
					int kind = -1;
					if ( fishHnd != null ) {
						kind = fishHnd.m_fishInfo.FishKind;
					}else if ( m_dicDelFishInfo.ContainsKey(SID) ) {
						kind = m_dicDelFishInfo[SID].FishKind;
					}
					if ( kind == 3 ) {
						toBeRemoveID = SID;
						toBeRemoveIndexID = fish.m_iFishIndexID;
						break;
					}
				}
			}
		}
		//speical effect
		switch( bulletProperty ){
			case 2:
			// For the local player, clears the wait on the linked-attack acknowledgement.
			if ( isPlayerSelf ) { OK2_GameData.Instance.m_iWaitTagtBlastAck = -1; }
			break;

			case (byte)iG06_CommonDefineInfo.GUN_INDEX.BOMB_SHOT:
			// The bomb explodes only when the bullet property and the player state are both the
			// bomb shot.
			if ( fishType == (byte)iG06_CommonDefineInfo.GUN_INDEX.BOMB_SHOT )
			{
				if ( Fort.m_fishBomb != null ) {
					Fort.m_fishBomb.doExplo();
				}
				if ( isPlayerSelf ) {
					GlobalResource.SndMgr.StopSoundByOrder(4);
					AudioClip sClip = GlobalResource.SndMgr.SE_BOMB_EXPLO[UnityEngine.Random.Range(0, GlobalResource.SndMgr.SE_BOMB_EXPLO.Count)];
					GlobalResource.SndMgr.Play(sClip);
					// The reload sound is queued 1 second after the explosion sound.
					GlobalResource.SndMgr.DelayPlay(GlobalResource.SndMgr.SE_BOMB_READY, 1f, false,
					-1f, 4, 0f, true);
				}
			}
			break;

			case (byte)iG06_CommonDefineInfo.GUN_INDEX.ELEC_SHOT:
			Fort.setElecFinish();
			break;

			case (byte)iG06_CommonDefineInfo.GUN_INDEX.DRILL_SHOT_BULLET:
			Fort.showDrillExplo();
			break;

			case (byte)iG06_CommonDefineInfo.GUN_INDEX.WIND_SHOT:
			trace("●[子彈]目前狀態: 炫風魚 -- 顯示得分: " + Fort.m_iWinCredit);
			if ( isPlayerSelf ) {
				GlobalResource.SndMgr.Play(GlobalResource.SndMgr.SE_WIND_SWIRL, false,
					-1f, 5, 0f, false);
			}
			// The wind mode finishes 6 seconds later, in _waitWinFinish.
			StartCoroutine( _waitWinFinish(Fort, 6f) );
			break;

			case (byte)iG06_CommonDefineInfo.GUN_INDEX.FIRE_SHOT:
			if ( fishType != 0 ) {
				// A rush item spawns at the position of the first dying fish with a positive win,
				// taken from its handle or its snapshot, or at zero if neither exists. With a rush
				// time, the type is 0 and the count is in seconds (3500 gives 3); otherwise the
				// type is 1 and the count is the odds.
				if ( BlastResultInfo.m_iRushTime > 0 || BlastResultInfo.m_iRushOdds > 0 ) {
					Vector3 dieFishPos = Vector3.zero;
					for ( int i = 0 , j = DieFishList.Count; i<j; i++ ) {
						if ( DieFishList[i].m_iFishNowDieNowWin > 0 ) {
							if ( dieFishPos == Vector3.zero ) {
								int SID = DieFishList[i].m_iFishSerialID;
								if ( SID < OK2_GameData.Instance.m_arrFishHnd.Length && OK2_GameData.Instance.m_arrFishHnd[SID] != null ) {
									dieFishPos = OK2_GameData.Instance.m_arrFishHnd[SID].position;
								}else if ( m_dicDelFishInfo.ContainsKey(SID) ) {
									dieFishPos = m_dicDelFishInfo[SID].Position;
								}
							}
						}
					}
					OK2_FireItemHnd.ITEM_TYPE itemType = (OK2_FireItemHnd.ITEM_TYPE)(BlastResultInfo.m_iRushTime > 0 ? 0 : 1);
					int itemNum = BlastResultInfo.m_iRushTime > 0 ? BlastResultInfo.m_iRushTime/1000 : BlastResultInfo.m_iRushOdds;
					Fort.m_FireUICtrl.addItem(itemType, dieFishPos, itemNum);
				}
				Fort.m_FireUICtrl.setWin(Fort.m_iWinCredit, false);
			}
			break;
			default: break;
		}

		//===fish type(使用者狀態)===
		switch( fishType ) {
			
			case (byte)iG06_CommonDefineInfo.GUN_INDEX.BOMB_SHOT: //bomb
			if ( isPlayerSelf ) {
				trace("●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●● 玩家狀態:連環炸彈 ●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●");
				GlobalResource.MainGame.m_bWaitToSendBombShoot = true;
			}else {
				trace("▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽ 玩家狀態:連環炸彈 ▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽");
			}
			break;

			case (byte)iG06_CommonDefineInfo.GUN_INDEX.ELEC_SHOT: //elec
			Fort.m_iElecBet = BlastResultInfo.m_iBet;
			if ( isPlayerSelf ) {
				trace("●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●● 玩家狀態:電磁砲 ●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●");
			}else {
				// Only another player's fort has its gun switched here; the local fort is not
				// changed in this branch.
				Fort.GunID = (int)iG06_CommonDefineInfo.GUN_INDEX.ELEC_SHOT;
				trace("▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽ 玩家狀態:電磁砲 ▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽");
			}
			break;

			case (byte)iG06_CommonDefineInfo.GUN_INDEX.DRILL_SHOT: //state:drill
			// The drill bet is recorded only when the bullet is not drill-related, that is, on the
			// hit that starts the drill state.
			if ( bulletProperty != (byte)iG06_CommonDefineInfo.GUN_INDEX.DRILL_SHOT
				&& bulletProperty != (byte)iG06_CommonDefineInfo.GUN_INDEX.DRILL_SHOT_BULLET
				&& bulletProperty != (byte)iG06_CommonDefineInfo.GUN_INDEX.DRILL_SHOT_HIT ) {//第一次撞到才要算
				Fort.m_iDrillBet = BlastResultInfo.m_iBet;
				if ( isPlayerSelf ) {
					trace("●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●● 玩家狀態:鑽頭砲 ●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●");
				}else {
					Fort.GunID = (int)iG06_CommonDefineInfo.GUN_INDEX.DRILL_SHOT;
					trace("▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽ 玩家狀態:鑽頭砲 ▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽");
				}
			}
			break;

			case (byte)iG06_CommonDefineInfo.GUN_INDEX.WIND_SHOT: //state:wind
			// Award-message slots: 3 for chain, 4 for wind, 5 for the king.
			Fort.m_arrMsgInx[4] = Fort.AwardMsgCtrl.newAwardMsg(OK2_AwardMsgCtrl.AwardMsgType.Wind, BlastResultInfo.m_iBet, Fort.isMyFort);
			if ( isPlayerSelf ) {
				trace("●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●● 玩家狀態:炫風魚 ●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●");
				GlobalResource.MainGame.m_bWindAward = true;
				// Reports the target chosen by the BombStart block above, or -1 values if none was
				// chosen.
				Fort.sendWindTypeFish(toBeRemoveID, toBeRemoveIndexID);
			}else {
				trace("▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽ 玩家狀態:炫風魚 ▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽");
			}
			break;

			case (byte)iG06_CommonDefineInfo.GUN_INDEX.CHAIN_SHOT: //state:chain
			// A new chain message is created only when the current one is no longer shown.
			if ( !Fort.AwardMsgCtrl.isMsgShow(Fort.m_arrMsgInx[3])) {
				Fort.m_arrMsgInx[3] = Fort.AwardMsgCtrl.newAwardMsg(OK2_AwardMsgCtrl.AwardMsgType.Lightning, BlastResultInfo.m_iBet, Fort.isMyFort);
			}
			if ( isPlayerSelf ) {
				trace("●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●● 玩家狀態:閃電連鎖 ●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●");
				GlobalResource.MainGame.m_bChainAward = true;
			}else {
				trace("▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽ 玩家狀態:閃電連鎖 ▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽");
			}
			break;

			case (byte)iG06_CommonDefineInfo.GUN_INDEX.FIRE_SHOT: //state:fire
			// Fire setup runs only when the bullet is not itself a fire shot.
			if ( bulletProperty != (byte)iG06_CommonDefineInfo.GUN_INDEX.FIRE_SHOT ) {//不是聯動
				Fort.m_iFireBet = BlastResultInfo.m_iBet;
				Fort.m_FireUICtrl.showFireStart();
				if ( isPlayerSelf ) {
					trace("●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●● 玩家狀態:烈焰風暴 ●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●●");
					GlobalResource.MainGame.m_bFireShootStart = false;
					// Rush time arrives in milliseconds and is passed on in seconds.
					Fort.m_FireUICtrl.setFireCDStart(BlastResultInfo.m_iRushTime/1000,
						GlobalResource.MainGame.OnFireShootStart, GlobalResource.MainGame.OnFireShootEnd);
				}else {
					trace("▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽ 玩家狀態:烈焰風暴 ▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽");
				}
			}
			break;
			default:
			switch ( bulletProperty ) {

				case (byte)iG06_CommonDefineInfo.GUN_INDEX.BOMB_SHOT: //blast:bomb
				trace("{}{}{}炸彈蟹結束!");
				if ( Fort.m_fishBomb != null ) {
					Fort.m_fishBomb.doExplo(true);
				}
				Fort.setBombFinish();
				if ( isPlayerSelf ) {
					GlobalResource.SndMgr.StopSoundByOrder(4);
					GlobalResource.SndMgr.Play(GlobalResource.SndMgr.SE_BOMB_EXPLO[
						UnityEngine.Random.Range(0,GlobalResource.SndMgr.SE_BOMB_EXPLO.Count)]);
					GlobalResource.MainGame.m_mgsSte = OceanKing2_MainGame.MainGameState.WAIT_USR_SHOOT;
				}
				break;

				case (byte)iG06_CommonDefineInfo.GUN_INDEX.CHAIN_SHOT: //blast:chain
				trace("{}{}{}閃電連鎖結束!");
				Fort.setChainFinish();
				break;

				case (byte)iG06_CommonDefineInfo.GUN_INDEX.FIRE_SHOT: //blast:fire
				// A bullet ID of 0 marks the server's fire countdown ending: the final win is
				// taken from m_iRushTime and the odds from m_iRushOdds.
				if ( BlastResultInfo.m_iBulletID == 0 ) {
					trace("(_)(_)(_)(_)(_) 烈焰風暴server倒數時間到!");
					if ( isPlayerSelf ) {
						Fort.m_FireUICtrl.setTimeOutForce();
					}
					trace("{}{}{}烈焰風暴結束!");
					Fort.m_FireUICtrl.setWin(BlastResultInfo.m_iRushTime, true);
					Fort.m_FireUICtrl.WinOdds = BlastResultInfo.m_iRushOdds;
					Fort.setFireFinish();
				}
				break;
				default: break;
			}
			break;
		}

		//-----炸魚-----
		bool haveDragon = false;
		for ( int i = 0, j = DieFishList.Count; i<j; i++ ) {
			iG06_DieFishInfo fishInfo = DieFishList[i];

			int targetSID = fishInfo.m_iFishSerialID;
			if ( targetSID == -1 ) {
				continue;
			}

			// Any SID outside the handle array is skipped without a kill.
			if ( targetSID < 0 || targetSID >= OK2_GameData.Instance.m_arrFishHnd.Length ) {
				continue;
			}
			OK2_fishHnd fishHnd = OK2_GameData.Instance.m_arrFishHnd[targetSID];

			// arrFish is the scratch buffer for the timeline searches below, and l bounds how many
			// entries they scan.
			int k = 1, l = PathMgr.GetFishCount()+1;
			ControlManager.sFishStatus[] arrFish = new ControlManager.sFishStatus[j];
			if ( fishHnd == null ) {
				// When the handle is gone, the fish is rebuilt from its exit snapshot and stamped
				// with the clock. If that fails, the created fish is cleared and fishHnd stays
				// null.
				if ( m_dicDelFishInfo.ContainsKey(targetSID) ) {
					DelFishInfo tmpDelFish = m_dicDelFishInfo[targetSID];

					Transform fishTrans = OK2_PoolMgr.Instance.CreateFish(tmpDelFish.ID, targetSID, tmpDelFish.Position, tmpDelFish.NextPosition, tmpDelFish.FishKind, true);
					try {
						fishHnd = OK2_GameData.Instance.m_arrFishHnd[ targetSID ];
						m_vecInSceneFish.Add( fishHnd );

						fishHnd.m_fishInfo.SerialID = targetSID;
						fishHnd.m_fishInfo.ID = tmpDelFish.ID;
						fishHnd.m_fishInfo.FishKind = tmpDelFish.FishKind;
						fishHnd.m_fishInfo.Position = tmpDelFish.Position;
						fishHnd.m_fishInfo.NextPosition = tmpDelFish.NextPosition;
						fishHnd.m_fBefUpdTime = m_fDeltaTime;
						fishHnd.isLife = true;
					} catch( Exception ex ) {
						trace("-------------------------create fish from dic Error!!! -----------------------\n" + ex.ToString(), true, true);
						fishHnd = fishTrans.GetComponent<OK2_fishHnd>();
						if ( fishHnd != null ) {
							fishHnd.clear(0.3f);
						}
						fishHnd = null;
					}
				}else {
					// Without a snapshot, the timeline is searched 1 to 9 seconds ahead for this
					// SID, and the fish is created from the first match.
					k = 1;
					while ( fishHnd == null && k < 10 ) {
						PathMgr.GetFish(ref arrFish, m_fDeltaTime+k);
						for ( int m = 0; m<l; m++ ) {
							if ( arrFish[m].SerialID == -1 ) {
								break;
							}
							try {
								if (  arrFish[m].SerialID ==  targetSID )
								{
									OK2_PoolMgr.Instance.CreateFish(arrFish[m].ID, arrFish[m].SerialID, arrFish[m].Position, arrFish[m].NextPosition, arrFish[m].FishKind, true);
									OK2_GameData.Instance.m_arrFishHnd[targetSID].m_fishInfo = arrFish[m];
									OK2_GameData.Instance.m_arrFishHnd[targetSID].m_fBefUpdTime = m_fDeltaTime;
									m_vecInSceneFish.Add( OK2_GameData.Instance.m_arrFishHnd[targetSID]);

									fishHnd = OK2_GameData.Instance.m_arrFishHnd[targetSID];
									fishHnd.isLife = true;
									break;
								}
							}catch ( Exception ex ) {
								trace("-------------------------create fish from GetFish at afterTime Error!!! -----------------------\n" + ex.ToString(), true, true);
							}

						}
						k++;
					}
				}
				
				if ( fishHnd == null ) {
					k = 1;
					// The backward search stops at time 0: with the clock at 4.2, it tries only
					// 3.2, 2.2, 1.2 and 0.2.
					while ( fishHnd == null && k<10 && m_fDeltaTime - k >=0 ) {
						PathMgr.GetFish(ref arrFish, m_fDeltaTime-k);
						for ( int m = 0; m < l; m++ ) {
							if ( arrFish[m].SerialID == -1 ) {
								break;
							}
							try {
								if (  arrFish[m].SerialID ==  targetSID ) {

									OK2_PoolMgr.Instance.CreateFish(arrFish[m].ID, arrFish[m].SerialID, arrFish[m].Position, arrFish[m].NextPosition, arrFish[m].FishKind, true);
									OK2_GameData.Instance.m_arrFishHnd[targetSID].m_fishInfo = arrFish[m];

									OK2_GameData.Instance.m_arrFishHnd[targetSID].m_fBefUpdTime = m_fDeltaTime;
									m_vecInSceneFish.Add( OK2_GameData.Instance.m_arrFishHnd[targetSID] );
									fishHnd = OK2_GameData.Instance.m_arrFishHnd[targetSID];
									fishHnd.isLife = true;
									break;
								}
							}catch ( Exception ex ) {
								trace("-------------------------create fish from GetFish at beforeTime Error!!! -----------------------\n" + ex.ToString(), true, true);
							}
						}
						k++;
					}
				}
				// A chain kill with no fish still requests the next chain blast, so the chain
				// keeps going.
				if ( fishHnd == null && LightingBool ) {
					Fort.sendChainBlastReq();
					trace("++++++++++++++++++++++ _onBlast: chain Fish is null, send blast!!!");
				}
			}
			// Called for every valid SID, even when no handle could be produced.
			PathMgr.SetFishDeath( targetSID );

			// The first dragon segment in a result triggers _setDragonDie for the whole dragon;
			// later segments in the same result are only cleared.
			if ( fishInfo.m_iFishIndexID == 23 ) { //dragon
				if ( haveDragon ) {
					if ( fishHnd != null ) {
						fishHnd.isLife = false;
						fishHnd.setCanClear();
					}
					continue;
				}
								
				haveDragon	= true;
				_setDragonDie(fishInfo, Fort, targetSID);

				if ( fishHnd != null ) {
					fishHnd.isLife = false;
					fishHnd.setCanClear();
				}
				continue;
			}

			if ( targetSID != -1 && fishHnd != null ) {
				// The cast to OK2_fishBombHnd gives null if the handle is another type; any
				// exception is logged and the loop continues.
				if ( fishInfo.m_iFishIndexID == 24 ) { //bomb
					try {
						Fort.setBombInfo(fishHnd as OK2_fishBombHnd, BlastResultInfo.m_iBet);
					}catch ( Exception e ) {
						trace("fish is null? " + (fishHnd == null) + ", bombFish is null? " + ((fishHnd as OK2_fishBombHnd) == null) + ", " + e.ToString(), true, true);
					}
				}
				Fort.setScoreInfo(fishHnd, fishInfo.m_iFishNowDieNowWin, fishInfo.m_iFishNowOdds);

				// A wind kill pulls the fish and keeps it on the fort; a chain kill shows the
				// lightning and then requests the next blast; any other kill plays a voice for the
				// local fort and calls Die.
				if ( BulletWind ) {	//wind
					Fort.m_iWindFishType = fishInfo.m_iFishIndexID;
					fishHnd.WindToDie();
					Fort.m_vecWindFish.Add(fishHnd);
				} else if ( LightingBool ) { //chain
					try {
						Fort.m_ChainLightning.showChain(fishHnd, Fort.sendChainBlastReq);
					}catch ( Exception e ) {
						trace("<><><><><><><><><><><><><><>ShowChain throw error: " + e.ToString(), true, true);
						Fort.sendChainBlastReq();
					}
				} else {
					if ( Fort.isMyFort ) {
						//sound
						if ( fishInfo.m_iFishIndexID == 17 ) { //walee
							GlobalResource.SndMgr.Play(GlobalResource.SndMgr.VOICE_WHALE_GETTON[
								UnityEngine.Random.Range(0, GlobalResource.SndMgr.VOICE_WHALE_GETTON.Count)]);
						}else if ( fishInfo.m_iFishIndexID == 24 ) { //bomb
							GlobalResource.SndMgr.Play(GlobalResource.SndMgr.VOICE_BOMB_GETTON[
								UnityEngine.Random.Range(0, GlobalResource.SndMgr.VOICE_BOMB_GETTON.Count)]);
						}else if ( fishInfo.m_iFishIndexID == 25 ) { //ELEC
							GlobalResource.SndMgr.Play(GlobalResource.SndMgr.VOICE_ELEC_GETTON[
								UnityEngine.Random.Range(0, GlobalResource.SndMgr.VOICE_ELEC_GETTON.Count)]);
						}else if ( fishInfo.m_iFishIndexID == 26 ) { //DRILL
							GlobalResource.SndMgr.Play(GlobalResource.SndMgr.VOICE_DRILL_GETTON[
								UnityEngine.Random.Range(0, GlobalResource.SndMgr.VOICE_DRILL_GETTON.Count)]);
						}
					}
					// The king's award message is deleted after 8 seconds. Its index is kept on
					// the fish and in slot 5.
					if ( fishInfo.m_iFishIndexID == 18 ) { //king
						int msgInx = Fort.AwardMsgCtrl.newAwardMsg(OK2_AwardMsgCtrl.AwardMsgType.WaleKing, fishHnd.m_scoreInfo.Odds, Fort.isMyFort);
						fishHnd.m_vecAwardMsgID.Add(msgInx);
						Fort.AwardMsgCtrl.cdToDel(msgInx, 8f);
						Fort.m_arrMsgInx[5] = msgInx;
					}
					fishHnd.Die();
				}
			}
		}
	}

	/// <summary>
	/// 龍死亡
	/// </summary>
	/// <param name="DieInfo">Die info.</param>
	/// <param name="Fort">Fort.</param>
	/// <param name="SID">S.</param>
	private void _setDragonDie(iG06_DieFishInfo DieInfo, OK2_FortCtrl Fort, int SID)
	{
		// Every recorded segment is retired. The death position comes from the segment whose SID
		// matches the kill, and coin positions come from every third segment.
		if ( Fort.isMyFort ) {
			GlobalResource.SndMgr.Play(GlobalResource.SndMgr.SE_KING_CATCH);
		}
		m_vecDrgnEfftPos.Clear();
		for ( int i = 0, j = m_vecDragonSID.Count; i<j; i++ ) {
			int dSID = m_vecDragonSID[i];
			OK2_fishHnd dragonHnd = OK2_GameData.Instance.m_arrFishHnd[dSID];
			if ( dragonHnd == null ) {
				continue;
			}
			if ( SID == dSID ) {
				m_v3DrgnDiePos = dragonHnd.position;
			}
			if ( i % DEF_DRAGON_DIE_EFFT_INTERVAL== 0 ) {
				m_vecDrgnEfftPos.Add(dragonHnd.position);
			}
			dragonHnd.isLife = false;
			dragonHnd.setCanClear();
		}

		//顯示蛇王得分
		Transform t = OK2_PoolMgr.Instance.CreateHead();
		// The score head appears where the killed segment was.
		t.localPosition = m_v3DrgnDiePos;

		OK2_winHeadHnd winHeadHnd = t.GetComponent<OK2_winHeadHnd>();
		// The effect's y sign is forced: positive for FortID 0 and 1, negative otherwise. For
		// example, y of -30 becomes 30 for FortID 0.
		Vector3 tmp = winHeadHnd.m_aniEfft.transform.localPosition;
		/// 針對左下右上的玩家調整特效位置(Y軸跟X軸都要負的)
		if ( Fort.FortID < 2 ) {
			if ( tmp.y < 0 ) {
				tmp.y *= -1;
			}
		}else {
			if ( tmp.y > 0 ) {
				tmp.y *= -1;
			}
		}
		winHeadHnd.m_aniEfft.transform.localPosition = tmp;
		winHeadHnd.m_twScaleHead.transform.localPosition = tmp;
		winHeadHnd.init();

		Fort.setScoreInfo(ref winHeadHnd.m_scoreInfo, DieInfo.m_iFishNowDieNowWin, DieInfo.m_iFishNowOdds, m_fDrgnGetPos);
		// The shake runs first; its callback receives the head and then starts the coin effects.
		GlobalResource.DragonHnd.showShakeDie(_onDragonShakeOK, winHeadHnd);
	}

	private void _onDragonShakeOK (OK2_winHeadHnd headHnd)
	{
		m_vecDrgnEfftTf.Clear();
		// Only the first effect gets the finish callback, so _onCoinEfftOK runs once and releases
		// all of them. If there are no positions, nothing is spawned and no callback is set.
		for ( int i = 0, j = m_vecDrgnEfftPos.Count; i<j; i++ ) {
			Transform t = OK2_PoolMgr.Instance.CreateCoinEfft();
			t.localPosition = m_vecDrgnEfftPos[i];
			iG_UISpriteAnimation aniSprite = t.GetComponent<iG_UISpriteAnimation>();
			aniSprite.ResetToBeginning(false);
			if ( i == 0 ) {
				aniSprite.callWhenFinished = _onCoinEfftOK;
			}else {
				aniSprite.callWhenFinished = null;
			}
			aniSprite.enabled = true;
			m_vecDrgnEfftTf.Add(t);
		}
		headHnd.showEfft();
	}

	private void _onCoinEfftOK()
	{
		// Every coin effect is returned with no delay, then the list is emptied.
		for ( int i = 0, j = m_vecDrgnEfftTf.Count; i<j; i++ ) {
			OK2_PoolMgr.Instance.ClearCoinEfft(m_vecDrgnEfftTf[i], 0f);
		}
		m_vecDrgnEfftTf.Clear();
	}
	/// <summary>
	/// 等鎖炸魚得分跑完
	/// </summary>
	/// <param name="Fort">making wind target.</param>
	private IEnumerator _waitWinFinish(OK2_FortCtrl Fort, float waitTime)
	{
		// After the wait, the wind sound in slot 5 is stopped for the local fort only, and the
		// fort leaves wind mode.
		yield return new WaitForSeconds(waitTime);
		if ( Fort.isMyFort ) {
			GlobalResource.SndMgr.StopSoundByOrder(5);
		}
		Fort.setWindFinish();
	}

	private void trace(string msg, bool bShowTime = true, bool bTryErrLog = false, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL)
	{
		// Prefixes the local time when requested, then writes to DebugConsole with the given
		// message type.
		string traceStr = (bShowTime? System.DateTime.Now.ToString() + " ": string.Empty) + msg;
		DebugConsole.Log(traceStr, msgType);
	}
}
