/*
 * Manages the set of fort controllers on screen. It maps server player IDs to local fort slots,
 * runs the per-frame shoot and collision checks that outside callers ask for, and applies server
 * data about players and bullets to the forts. Five lock flags combine into canShoot, which gates
 * auto, touch and special-shot firing; RecvShootAck and RecvChargeFailed release the wait-for-ack
 * lock. Every bullet goes through _doShoot, which mirrors coordinates for slots 2 and up and
 * dispatches on bullet property, moving MainGame state forward for the local fort. m_iPlayerID
 * starts at -1, so myFort cannot resolve a fort until setPlayerID has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class OK2_FortCtrlMgr : MonoBehaviour
{
	/// <summary>
	/// The index in this list is the fort slot; Start copies each index into FortID, and getFortID
	/// returns indexes into it.
	/// </summary>
	public	List<OK2_FortCtrl> m_vecFort;
    public UIButton    m_scrBtn;               //滿版ATK
    public OK2_ShootTimeOut m_TimeOutChk;				//發射時間
    public OK2_FireItemPool    m_FireItemPool;

    private OK2_GlobalResource			GlobalResource;
    private OK2_GameData				GameData;
    private OK2_SoundMgr					SndMgr;

    private const float DEF_HIT_TIME		= 3.0f;

	private bool		m_bAutoShoot	= false;
    private bool		m_bScrClicked	= false;
	/// <summary>
	/// Set through ShootLock and cleared only by RecvShootAck or RecvChargeFailed; while it is set,
	/// canShoot is false.
	/// </summary>
	private bool		m_bWaitShootAck;
	private bool		m_bChgStgLock;
	private bool		m_bTagtListLock;
	private bool		m_bAwardShootLock;		// 免費砲 or 鑽頭砲 or 鯊魚鑽
	private bool		m_bInfoLock;
	private int			m_iPlayerID		= -1;
	/// <summary>
	/// True only when all five lock flags are clear; AutoShoot and the screen-press state do not
	/// take part.
	/// </summary>
	public	bool canShoot
	{
		get { return !m_bWaitShootAck && !m_bChgStgLock && !m_bTagtListLock && !m_bAwardShootLock && !m_bInfoLock; }
	}
	
	public	bool ShootLock			//卡住按鍵發動。
	{
		get { return m_bWaitShootAck; }
		set { m_bWaitShootAck = value; }
	}

	public	bool ChgStgLock				
	{
		get { return m_bChgStgLock; }
		set { m_bChgStgLock = value; }
	}

	public	bool TagtListLock				
	{
		get { return m_bTagtListLock; }
		set { m_bTagtListLock = value; }
	}

	public	bool AwardShootLock				
	{
		get { return m_bAwardShootLock; }
		set { m_bAwardShootLock = value; }
	}

	public	bool InfoLock			
	{
		get { return m_bInfoLock; }
		set { m_bInfoLock = value; }
	}

    public  bool AutoShoot
    {
        get { return m_bAutoShoot; }
        set { m_bAutoShoot = value; }
    }

	/// <summary>
	/// Resolved through getFortID on every read, so it follows both m_iPlayerID and
	/// GameData.m_cPlayerID.
	/// </summary>
	public	OK2_FortCtrl myFort
	{
		get { return getFort (m_iPlayerID); }
	}

    /// <summary>
    /// Scratch list that updPlayerInfo clears and refills each call to record which forts have a
    /// player in this update.
    /// </summary>
    private List<OK2_FortCtrl>  m_vecUpdFort;

	void Awake ()
	{
		m_vecUpdFort				= new List<OK2_FortCtrl>();
		m_bScrClicked   = false;
		// Starts locked, so canShoot stays false until ChgStgLock is cleared from outside.
		m_bChgStgLock		= true;
		// NGUI calls this with true on press and false on release, so m_bScrClicked holds the
		// current hold state of the full-screen button.
		UIEventListener.Get (m_scrBtn.gameObject).onPress	= onScrBtnPress;
	}
	
	void Start ()
	{
		GlobalResource		= OK2_GlobalResource.Instance;
		GameData				= OK2_GameData.Instance;
		SndMgr					= GlobalResource.SndMgr;

		for ( int i = 0, count = m_vecFort.Count ; i < count ; ++i )
		{
			// FortID equals the list index; names stay blank until updPlayerInfo fills them.
			m_vecFort[i].FortID = i;
			m_vecFort[i].m_txtUsrName.text	= "";
		}

		m_FireItemPool.init 				(3, m_vecFort[0].m_goFortCntr.transform.parent.transform);

        // A disabled MonoBehaviour gets no OnGUI calls, so the debug overlay below draws nothing
        // until enabled is set true again.
        enabled = false;
	}

	///	砲台裏面的事件處理
	public void	CheckShoot ()
	{
		// Auto runs before touch, so while auto is on and the screen is held, setShootPoint can be
		// called twice in one frame.
		_chkAuto();
		_chkTouch();
	}

	public void	CheckCollision ()
	{
		_chkCollision();
	}

    #region OsGame OnGUI()

    private float rotAngle;
    private Vector2 pivotPoint=new Vector2();
    /// <summary>
    /// Draws a blank GUI button over each of the local fort's bullet rects and over each live fish
    /// rect. The rects are centred on the screen middle, so half the screen size is added; e.g. x =
    /// -50 on a 1280-wide screen becomes 590.
    /// </summary>
    void OnGUI() {
        pivotPoint.x = (Screen.width / 2);
        pivotPoint.y = (Screen.height / 2);
        GUIUtility.RotateAroundPivot(rotAngle, pivotPoint);

        OK2_fishHnd[] fish = GameData.m_arrFishHnd;
        ControlManager.sFishStatus[] stats = GameData.m_arrFishInfo;
        if (fish == null) {
            return;
        }

        //子彈
        int pNum = myFort.m_vecMyBullet.Count;
        for (int i = 0; i < pNum; i++) {
            OK2_BulletHnd be = myFort.m_vecMyBullet[i];
            Rect bRect = be.rect;
            bRect.x = bRect.x + Screen.width / 2;
            bRect.y = bRect.y + Screen.height / 2;
            GUI.Button(bRect, "");
        }

        //魚
        int fishNum = fish.Length;
        for (int fishindex = 0; fishindex < fishNum; fishindex++) {
            OK2_fishHnd fi = fish[fishindex];
            if (fi == null || !fi.isLife) {
                continue;
            }
            Rect fRect = fi.rect;
            fRect.x = fRect.x + Screen.width / 2;
            fRect.y = fRect.y + Screen.height / 2;
            GUI.Button(fRect, "");
        }

    }
    #endregion


	public void init ()
	{
		for ( int i = 0, count = m_vecFort.Count ; i < count ; ++i )
		{
			m_vecFort[i].init();
		}
	}

	public void clear ()
	{
		for ( int i = 0, count = m_vecFort.Count ; i < count ; ++i )
		{
			m_vecFort[i].clear();
		}
	}
	
	/// <summary>
	/// Acts as a toggle. An open list is closed; otherwise the list opens only if shooting is
	/// allowed, and TagtListLock then blocks shooting until closeTagtList runs.
	/// </summary>
	void _onBarrelTagtBtn ()
	{
		// 如果選擇清單是開啟的，關閉之
		if ( GlobalResource.TagtListCtrl.m_goAllCntr.activeInHierarchy )
		{
			closeTagtList();
			return;
		}

		if ( !canShoot )
			return;

		TagtListLock = true;
		GlobalResource.TagtListCtrl.m_goAllCntr.SetActive(true);
	}

	void onScrBtnPress (GameObject button, bool isPressed)
	{
		m_bScrClicked = isPressed;
	}

	/// <summary>
	/// While the screen is not held, auto mode passes a zero point with the false flag; while it is
	/// held, the touch world position goes with the true flag.
	/// </summary>
	void _chkAuto ()
	{
		if ( m_bAutoShoot && canShoot )
		{
			if ( !m_bScrClicked )
			{
				myFort.setShootPoint (Vector3.zero, false);
			}
			else
			{
				myFort.setShootPoint (OK2_TouchMgr.Instance.getMouseWorldPos(), true);
			}
		}
	}

	void _chkTouch ()
	{
		if ( !m_bScrClicked )
			return;

        // The timeout resets on every held frame, even when shooting is locked.
        m_TimeOutChk.reSetCDTime();	//重置發射時間。
		if ( canShoot )
		{
			myFort.setShootPoint (OK2_TouchMgr.Instance.getMouseWorldPos(), true);
		}
		else
		{
			// When locked, only the barrel turns toward the touch, and no shot point is set.
			myFort.setBarrelRot (OK2_TouchMgr.Instance.getMouseWorldPos(), true);
		}
	}

	void _chkCollision ()
	{
		if (GameData.m_arrFishHnd == null) {
			return;
		}

        for (int i = 0, count = m_vecFort.Count; i < count; ++i) {
            m_vecFort[i].chkCollision();
        }
	}

    /// <summary>
    /// With bShowTime, the current local date and time is prefixed to the message.
    /// </summary>
    private void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL) {
        string temp = (bShowTime? System.DateTime.Now + " ": string.Empty) + msg;
        DebugConsole.Log(temp, msgType);
    }

    /// <summary>
    /// TagtListLock is cleared only when the list was open, so calling this while the list is
    /// closed leaves the lock as it is.
    /// </summary>
    public void closeTagtList ()
	{
		if ( GlobalResource.TagtListCtrl.m_goAllCntr.activeInHierarchy )
		{
			GlobalResource.TagtListCtrl.m_goAllCntr.SetActive(false);
			TagtListLock = false;
		}
	}

	/// <summary>
	/// Marks the resolved fort as the local one and routes the barrel target button and the
	/// target-list icon callback to that fort.
	/// </summary>
	public void setPlayerID (int PlayerID)
	{
		m_iPlayerID							= PlayerID;
		myFort.isMyFort					= true;
		myFort.m_barrelTagt.isUsr		= true;
		myFort.m_barrelTagt.m_cbSellect	= _onBarrelTagtBtn;
		myFort.m_btTagtHnd.setIsMyFort (true);
		myFort.m_btnBarrel.isEnabled	= true;
		myFort.m_ChainLightning.m_bIsMyFort	= true;
		GlobalResource.TagtListCtrl.m_cbIconBtn = myFort.onListTagtBtn;
	}

	public void clearChainFish ()
	{
		for ( int i = 0, count = m_vecFort.Count ; i < count ; ++i )
		{
			m_vecFort[i].m_ChainLightning.showChainFishDie();
		}
	}

	public OK2_FortCtrl getFort (int PlayerID)
	{
		return m_vecFort[getFortID (PlayerID)];
	}

	/// <summary>
	/// When the local m_cPlayerID is 2 or 3, IDs swap in pairs (0↔2, 1↔3), so the local player
	/// lands in slot 0 or 1. For example, with local ID 3, player 1 maps to slot 3. An ID outside
	/// 0–3, or an m_cPlayerID outside 0–3, yields -1 after the error log, and callers index
	/// m_vecFort with it.
	/// </summary>
	public int getFortID (int PlayerID)
	{
		int iFortID = -1;

		switch ( GameData.m_cPlayerID )
		{
		case 0 :
		case 1 :
			iFortID = PlayerID;
			break;
		case 2 :
		case 3 :
			switch ( PlayerID )
			{
			case 0 :	iFortID = 2;		break;
			case 1 :	iFortID = 3;		break;
			case 2 :	iFortID = 0;		break;
			case 3 :	iFortID = 1;		break;
			}
			break;
		}

		if ( iFortID == -1 ) 
		{
			Debug.LogError("getFortID err! PlayerID = " + PlayerID);
		}

		return iFortID;
	}

	/// <summary>
	/// The pairwise swap undoes itself, so this inverse uses the same table as getFortID.
	/// </summary>
	public int getPlayerID (int FortIndex)
	{
		int iFortID = -1;

		switch ( GameData.m_cPlayerID )
		{
		case 0 :
		case 1 :
			iFortID = FortIndex;
			break;
		case 2 :
		case 3 :
			switch ( FortIndex )
			{
			case 0 :	iFortID = 2;		break;
			case 1 :	iFortID = 3;		break;
			case 2 :	iFortID = 0;		break;
			case 3 :	iFortID = 1;		break;
			}
			break;
		}

		if ( iFortID == -1 )
		{
			Debug.LogError("getPlayerID err! BarrelIndex = " + FortIndex);
		}

		return iFortID;
	}

	public void updPlayerInfo ()
	{
		updPlayerInfo (false);
	}

	/// <summary>
	/// For each player entry, remote forts take gun, bet and target icon, plus win totals when
	/// setAwardWin is true. The local fort only gets a Bet when its Bet is still 0. A bet of 0
	/// falls back to the first entry of the theme's credit bet range. Afterwards, forts with no
	/// entry are hidden and cleared, and forts with an entry are shown.
	/// </summary>
	public void updPlayerInfo (bool setAwardWin)
	{
		List<iG06_PlayerInfo> vecPlayerInfo = GameData.m_vecPlayerInfo;

		m_vecUpdFort.Clear();

		for ( int i = 0, count = vecPlayerInfo.Count ; i < count ; ++i )
		{
			iG06_PlayerInfo info = vecPlayerInfo[i];
			int FortID = getFortID (info.m_cPlayerID);
			OK2_FortCtrl m_FortCtrl = m_vecFort[FortID];
			if ( info.m_cPlayerID != m_iPlayerID)
			{
				// These checks must run before GunID is overwritten below. Each bet is captured
				// once, on the update where the gun switches to 3 or 4 and the stored bet is still
				// 0.
				if ( m_FortCtrl.m_iElecBet == 0 && info.m_cGunID == 3 && m_FortCtrl.GunID != 3 )
				{
					m_FortCtrl.m_iElecBet	= info.m_iBet;
				}
				if ( m_FortCtrl.m_iDrillBet == 0 && info.m_cGunID == 4 && m_FortCtrl.GunID != 4 )
				{
					m_FortCtrl.m_iDrillBet	= info.m_iBet;
				}
				
				m_FortCtrl.GunID				= info.m_cGunID;
				m_FortCtrl.Bet					= info.m_iBet == 0 ? GameData.m_sThemeSetting.m_vecCreditBetRange[0] : info.m_iBet;
                m_FortCtrl.m_barrelTagt.iconID	= info.m_cSetLastFishID;
				if ( setAwardWin )
				{
					m_FortCtrl.m_iWinCredit		= info.m_iWinTotal;
					m_FortCtrl.m_FireUICtrl.setWin (info.m_iWinTotal, true);
					m_FortCtrl.m_FireUICtrl.WinOdds = info.m_iRushTotalOdds;

					if ( info.m_cGunID == 7 )
					{
						m_FortCtrl.m_FireUICtrl.showFireUI();
					}
				}
			}
			else
			{
				if ( m_FortCtrl.Bet == 0 )
				{
					m_FortCtrl.Bet				= info.m_iBet == 0 ? GameData.m_sThemeSetting.m_vecCreditBetRange[0] : info.m_iBet;
				}
			}

			m_FortCtrl.PlayerMoney	= info.m_iCredit;
			// Names are cut to 5 characters and then upper-cased, e.g. "captain" becomes "CAPTA";
			// the label is written only when the text differs.
			string infoUsrName = info.m_vUserName.Length > 5 ? info.m_vUserName.Substring(0, 5) : info.m_vUserName;
            infoUsrName = infoUsrName.ToUpper();	//力量風雲轉為大寫
			if ( m_FortCtrl.m_txtUsrName.text != infoUsrName )
			{
				m_FortCtrl.m_txtUsrName.text = infoUsrName;
			}

			m_vecUpdFort.Add (m_FortCtrl);
		}

		for ( int i = 0, count = m_vecFort.Count ; i < count ; ++i )
		{
			OK2_FortCtrl m_FortCtrl = m_vecFort[i];
			if ( !m_vecUpdFort.Contains(m_FortCtrl) )
			{
                // A fort is cleared only when it goes from shown to hidden, so an already-hidden
                // fort is not cleared on every update.
                if (m_FortCtrl.m_goFortCntr.activeInHierarchy) {
                    m_FortCtrl.m_goFortCntr.SetActive (false);
                    m_FortCtrl.clear();
				}
			}
			else if ( !m_FortCtrl.m_goFortCntr.activeInHierarchy )
			{
				m_FortCtrl.m_goFortCntr.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Entries from the local player are skipped, since the local fort shoots through RecvShootAck.
	/// Each remote fort's Bet is set from its bullet, and the exception handler logs a failing
	/// bullet so the loop goes on to the rest.
	/// </summary>
	public void updBulletInfo ()
	{
		List<iG06_BulletInfo> vecBulletInfo = GameData.m_vecBulletInfo;

		for ( int i = 0, count = vecBulletInfo.Count ; i < count ; ++i )
		{
			iG06_BulletInfo info = vecBulletInfo[i];
			if ( info.m_cPlayerID != GameData.m_cPlayerID )
			{
				OK2_FortCtrl fortCtrl = getFort (info.m_cPlayerID);
				fortCtrl.Bet	= info.m_iBet;
                try {
                    _doShoot(fortCtrl, info);
                } catch (System.Exception e) {
                    trace(e.ToString(), true, DebugConsole.MessageType.NORMAL);
                }
			}
		}
	}

	public void RecvShootAck ()
	{
		// The ack lock is cleared before _doShoot, so canShoot can become true even if the shot
		// throws.
		m_bWaitShootAck		= false;
		myFort.PlayerMoney	= GameData.m_iCurCredit;
		iG06_BulletInfo info = GameData.m_sBulletInfo;
      
        try {
            _doShoot(myFort, info);
        } catch (System.Exception e) {
            trace(e.ToString(), true, DebugConsole.MessageType.NORMAL);
        }
	}

	/// <summary>
	/// Releases the ack wait and raises the same flag that a successful normal shot sets.
	/// </summary>
	public void RecvChargeFailed ()
	{
		m_bWaitShootAck							= false;
		GlobalResource.MainGame.m_bRecvNorShootAck	= true;
	}

    private void _doShoot(OK2_FortCtrl fortCtrl, iG06_BulletInfo bulletInfo) {
        int iLocX = bulletInfo.m_iLocationX;
        int iLocY = bulletInfo.m_iLocationY;
        int iStartLocX = bulletInfo.m_iStartLocationX;
        int iStartLocY = bulletInfo.m_iStartLocationY;
		// Slots 2 and above face the other way, so every coordinate is negated; e.g. (120, -40)
		// becomes (-120, 40).
		if ( fortCtrl.FortID >= 2 )
		{
			iLocX *= -1;
			iLocY *= -1;
			iStartLocX	*= -1;
			iStartLocY	*= -1;
		}

		switch ( bulletInfo.m_cBulletProperty )
		{
		case 10 : // 炸彈
			OK2_fishBombHnd fishBomb = fortCtrl.m_fishBomb;
			if ( fishBomb != null )
			{
				// On success for the local fort, state moves from WAIT_BOMB_SHOOT_ACK to
				// WAIT_BOMB_BLAST_ACK; any other state is only logged.
				if ( fishBomb.shootBomb (iLocX, iLocY, bulletInfo.m_iBulletID, bulletInfo.m_cCrabUseNumber, fortCtrl.chkBombCollsion ) )
				{
					trace ("<><><> ShootAck 子彈屬性 = 炸彈", true, DebugConsole.MessageType.NORMAL);

					if ( fortCtrl == myFort )
					{
						if ( GlobalResource.MainGame.m_mgsSte == OceanKing2_MainGame.MainGameState.WAIT_BOMB_SHOOT_ACK ) {
							GlobalResource.MainGame.m_mgsSte = OceanKing2_MainGame.MainGameState.WAIT_BOMB_BLAST_ACK;
						} else {
                            trace("MainGame State Err! now state is " +GlobalResource.MainGame.m_mgsSte, true, DebugConsole.MessageType.NORMAL);
						}
					}
				}
				else if ( fortCtrl == myFort )
				{
                    trace ("ShootAck DoShoot: the same bulletID return! " + bulletInfo.m_iBulletID, true, DebugConsole.MessageType.NORMAL);
				}
			}
			else
			{
                trace ("fishBomb is null!!!", true, DebugConsole.MessageType.NORMAL);
			}
			break;
		case 3 : // 電砲
			// Electric shots pass -1 as the fish serial ID; for the local fort, state moves from
			// WAIT_ELEC_SHOOT_ACK to WAIT_ELEC_BLAST_ACK.
			if ( fortCtrl.setShootPoint (iLocX, iLocY, bulletInfo.m_iBulletID, bulletInfo.m_cGunID, -1) )
			{
				fortCtrl.onShootElec (bulletInfo.m_iBulletID);
				if ( fortCtrl == myFort )
				{
					SndMgr.Play (SndMgr.SE_ELEC_SHOOT, false, -1, -1, 0, false);
					if ( GlobalResource.MainGame.m_mgsSte	== OceanKing2_MainGame.MainGameState.WAIT_ELEC_SHOOT_ACK )
						GlobalResource.MainGame.m_mgsSte	= OceanKing2_MainGame.MainGameState.WAIT_ELEC_BLAST_ACK;
					else
                        trace("MainGame State Err! now state is " + GlobalResource.MainGame.m_mgsSte, true, DebugConsole.MessageType.NORMAL);
				}
			}
			break;
		case 4 : case 5 : case 6 : // 鑽頭
			if ( fortCtrl.setShootPoint (iLocX, iLocY, bulletInfo.m_iBulletID, bulletInfo.m_cGunID, -1) )
			{
                trace("()()()()() ShootAck 子彈屬性 = 鑽頭", true, DebugConsole.MessageType.NORMAL);

                if (fortCtrl.m_bulletDrill == null) {
                    trace("鑽頭砲第一次ShootAck 設定砲台角度&發射鑽頭砲 子彈ID = " + bulletInfo.m_iBulletID, true, DebugConsole.MessageType.NORMAL);

                    if (fortCtrl.isMyFort) {
                        SndMgr.Play(SndMgr.SE_DRILL_SHOOT, false, -1f, -1, 0f, false);
                        // The fly loop is delayed by the shoot clip's length, so it starts as the
                        // shoot sound ends.
                        SndMgr.DelayPlay(SndMgr.SE_DRILL_FLY, SndMgr.SE_DRILL_SHOOT.length, false, -1f, 3, 0f, true);
                    }
                    fortCtrl.onShootDrill (bulletInfo.m_iCrabLastTimes, new Vector3 (iStartLocX, iStartLocY, 0));
                    fortCtrl.m_bulletDrill.vecBulletID.Clear ();

                    fortCtrl.m_bulletDrill.setShootContinue (iStartLocX, iStartLocY, iLocX, iLocY, bulletInfo.m_cBulletProperty, true);
                }

                if (fortCtrl.isMyFort) {
                    trace("鑽頭砲更新子彈ID = " + bulletInfo.m_iBulletID, true, DebugConsole.MessageType.NORMAL);
                    fortCtrl.m_bulletDrill.vecBulletID.Add(bulletInfo.m_iBulletID);
                }
			}
			break;
		default :
            try {
                // Normal bullets carry the fish serial ID; a successful local shot raises
                // m_bRecvNorShootAck.
                if (fortCtrl.setShootPoint(iLocX, iLocY, bulletInfo.m_iBulletID, bulletInfo.m_cGunID,bulletInfo.m_iFishSerialID))
                {
				if ( fortCtrl == myFort )
				{
					GlobalResource.MainGame.m_bRecvNorShootAck = true;
				}
                }
            } catch (System.Exception e) {
                Debug.LogError(e.ToString());
            }
			break;
		}
	}

	/// <summary>
	/// Acts only while a player ID is set, canShoot is true and MainGame waits for an electric or
	/// drill click. It sets the award lock, disables the special button, stops its cooldown, sends
	/// the request and moves state to the matching SHOOT_ACK wait.
	/// </summary>
	public void onShootBtn ()
	{
		if ( m_iPlayerID != -1 )	// 斷線期間按下無效
		{
			if ( canShoot )
			{
				if ( GlobalResource.MainGame.m_mgsSte == OceanKing2_MainGame.MainGameState.WAIT_ELEC_SHOOT_CLICK ||
					 GlobalResource.MainGame.m_mgsSte == OceanKing2_MainGame.MainGameState.WAIT_DRILL_SHOOT_CLICK ) // 電砲入場期間點無效
				{
					SndMgr.StopSoundByOrder(2);

					m_bAwardShootLock = true;
					GlobalResource.UsrCtrlBtn.setStatus (OK2_UsrCtrlBtn.Status.SPECIAL_SHOOT_DISABLE);
					GlobalResource.UsrCtrlBtn.m_ShootCDTimer.StopCD ();

					sbyte cGunID		= -1;
					sbyte cBulletProp	= 0;
					int iLocX	= 0;
					int iLocY	= 0;
					if ( GlobalResource.MainGame.m_mgsSte == OceanKing2_MainGame.MainGameState.WAIT_ELEC_SHOOT_CLICK )
					{
						cGunID		= 3;
						iLocX	= (int) myFort.BulletSt.x;
						iLocY	= (int) myFort.BulletSt.y;
					}
					else if ( GlobalResource.MainGame.m_mgsSte == OceanKing2_MainGame.MainGameState.WAIT_DRILL_SHOOT_CLICK )
					{
						cGunID		= 4;
						// Random.Range with ints excludes the maximum, so the property is 10 to
						// 13.
						cBulletProp	= (sbyte) Random.Range(10,14);
						Vector3 startPos = myFort.getShootStartPos();
						iLocX			= (int) startPos.x;
						iLocY			= (int) startPos.y;
					}

					OK2_Join_Send.Instance.Send_Shoot_Req (0, myFort.BulletDx, myFort.BulletDy, -1, cGunID, iLocX, iLocY, cBulletProp );

					if ( GlobalResource.MainGame.m_mgsSte == OceanKing2_MainGame.MainGameState.WAIT_ELEC_SHOOT_CLICK )
					{
						GlobalResource.MainGame.m_mgsSte = OceanKing2_MainGame.MainGameState.WAIT_ELEC_SHOOT_ACK;
					}
					else
					{
						GlobalResource.MainGame.m_mgsSte = OceanKing2_MainGame.MainGameState.WAIT_DRILL_SHOOT_ACK;
					}
				}
			}
		}
	}
}
