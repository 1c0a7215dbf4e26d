/*
 * Runs one player's fort in a fish-shooting game. It keeps the money and bet labels, switches
 * between switchable and special barrels, and turns aim points into shoot requests. The int
 * overload of setShootPoint then spawns the bullet, and hits are reported as blast requests that
 * _sendBlastReq sends through OK2_Join_Send. Each frame, Update refreshes the targeted barrel's
 * icon and bullet path and flushes queued drill blasts. The public chkCollision tests live bullets
 * and the drill against fish read from the shared GameData arrays. Special weapons set m_bLockGun
 * and open an award message whose handle is kept in m_arrMsgInx; their finish methods show the
 * win, reset that handle to -1 and restore m_iBefBarrelInx. Only a fort with isMyFort set sends
 * network requests.
 */
using OceanKing2;
using lannelio;
using OK2;
using System.Collections.Generic;
using UnityEngine;



public class OK2_FortCtrl : MonoBehaviour
{
    #region Unity
    public GameObject m_goFortCntr;
    public GameObject m_goBarrelCntr;
    public UILabel m_txtUsrName;
    public UILabel m_txtMoney;
    public UILabel m_txtBet;
    /// <summary>
    /// Point in the coordinate space of AwardMsgCtrl's parent that caught-fish scores fly to.
    /// setScoreInfo converts it into the barrel container's parent space. Awake only warns when it
    /// is left at zero.
    /// </summary>
    public Vector3 m_v3GetFishPos;
    public UIButton m_btnBarrel;
    /// <summary>
    /// Indexed by GunID. Indexes below DEF_BARREL_CAN_CHANGE_NUM are the ones the barrel button
    /// cycles through; higher indexes are special barrels that set m_bLockGun when entered.
    /// </summary>
    public OK2_Barrel_Nor[] m_arrBarrel;
    public OK2_ChainLightningHnd m_ChainLightning;
    public OK2_FireUICtrl m_FireUICtrl;
    public OK2_AwardMsgCtrl AwardMsgCtrl;
    #endregion

    #region Nowgamming
    [HideInInspector]
    public Transform m_tfBarrelCntr;
    [HideInInspector]
    public List<OK2_BulletHnd> m_vecMyBullet;
    [HideInInspector]
    public List<OK2_Bullet_Fire> m_vecFireBullet;
    [HideInInspector]
    public List<int> m_vecBulletID;
    [HideInInspector]
    public List<int> m_vecFireBulletID;
    [HideInInspector]
    public OK2_Bullet_Drill m_bulletDrill;
    [HideInInspector]
    public OK2_Barrel_Targeted m_barrelTagt;
    [HideInInspector]
    public OK2_Bullet_Targeted m_btTagtHnd;
    [HideInInspector]
    public OK2_fishBombHnd m_fishBomb;

    [HideInInspector]
    public int m_iWindFishType;
    [HideInInspector]
    public List<OK2_fishHnd> m_vecWindFish;
    [HideInInspector]
    public int m_iWinCredit;
    [HideInInspector]
    public int m_iElecBet;
    [HideInInspector]
    public int m_iDrillBet;
    [HideInInspector]
    public int m_iFireBet;
    [HideInInspector]
    public bool m_bLockGun;
    /// <summary>
    /// Guards showMsgBox so only one error box is open at a time; _onMsgBoxOK clears it.
    /// </summary>
    bool m_bMsgBoxShowing;
    [HideInInspector]
    public int[] m_arrMsgInx = new int[7];  // drill/elec/bomb/chain/wind
    /// <summary>
    /// Scratch list for one chkCollision call. Every fish added here, whether hit by a bullet or by
    /// the drill, gets beHit at the end of that call.
    /// </summary>
    List<ControlManager.sFishStatus> m_vecHitFish;
    /// <summary>
    /// Requests waiting for _sendBlastReq. Every sender clears this list, fills it and sends in the
    /// same call, so nothing in it is meant to survive between calls.
    /// </summary>
    List<BlastReqInfo> m_vecBlastReqInfo;
    List<ControlManager.sFishStatus> m_vecTmpFishInfo;
    /// <summary>
    /// Distinct serial IDs the drill has overlapped since the last _sendDrillHitFish, which empties
    /// the list after sending.
    /// </summary>
    List<int> m_vecDrillHitSID;
    Transform m_tfBulletTagt;
    List<OK2_BulletHnd> m_vecDieBullet;
    /// <summary>
    /// Counts consecutive remote shots that arrive while this fort still looks to be in a special
    /// state. After 50 such shots, setShootPoint(int...) forces every active special to finish.
    /// </summary>
    int m_iSpToNorCount;
    #endregion

    #region Const
    /// <summary>
    /// Upper bound on entries in m_vecBulletID before _sendShootReq stops sending.
    /// </summary>
    readonly int DEF_BULLET_MAX = 6;
    /// <summary>
    /// Cap on bullets drawn for forts that are not the local player's; further remote shots spawn
    /// nothing.
    /// </summary>
    readonly int DEF_BULLET_SHOW_MAX = 10;
    /// <summary>
    /// Muzzle offset in the barrel container's local space. It is converted through m_tfFishPos to
    /// find where bullets spawn.
    /// </summary>
    readonly Vector3 DEF_BULLET_START_Y = new Vector3(0, 120, 0);
    /// <summary>
    /// Start height of the targeted bullet. Its sign follows the side of the screen the fort sits
    /// on.
    /// </summary>
    readonly float DEF_TARGETED_START_Y = 125;
    /// <summary>
    /// Barrels 0 to 2 can be switched freely. Index 3 and above are special barrels that lock the
    /// gun.
    /// </summary>
    readonly int DEF_BARREL_CAN_CHANGE_NUM = 3;
    readonly float DEF_BARREL_CHANGE_TIME = 0.5f;
    #endregion


    #region Homemade
    public int FortID
    {
        get
        {
            return m_iFortID;
        }
        set
        {
            m_iFortID = value;
        }
    }

    public bool isMyFort
    {
        get
        {
            return m_isMyFort;
        }
        set
        {
            m_isMyFort = value;
        }
    }

    /// <summary>
    /// Switches the active barrel and remembers where to return after a special weapon. _chgBarrel
    /// reads m_iBarrelIndex, so the index is stored before that call.
    /// </summary>
    public int GunID
    {
        get
        {
            return m_iBarrelIndex;
        }
        set
        {
            // Setting the same index, or an index past the end of the array, does nothing.
            if (m_iBarrelIndex == value || value >= m_arrBarrel.Length)
            {
                return;
            }
            // Leaving a switchable barrel records it in m_iBefBarrelInx so finish methods can
            // return to it. Leaving a special barrel is refused while m_bLockGun is set.
            if (m_iBarrelIndex < DEF_BARREL_CAN_CHANGE_NUM)
            {
                m_iBefBarrelInx = m_iBarrelIndex;
            }
            else if (m_bLockGun)
            {
                return;
            }

            m_arrBarrel[m_iBarrelIndex].clear();
            // Entering any special index locks the gun. On the local fort only indexes 3, 4 and 7
            // have an add-gun sound.
            if (value >= DEF_BARREL_CAN_CHANGE_NUM)
            {
                m_bLockGun = true;
                if (isMyFort)
                {
                    if (value == 4) SndMgr.Play(SndMgr.SE_DRILL_ADD_GUN);
                    if (value == 3) SndMgr.Play(SndMgr.SE_ELEC_ADD_GUN);
                    if (value == 7) SndMgr.Play(SndMgr.SE_FIRE_ADD_GUN);
                }
            }
            else
            {
                if (isMyFort)
                {
                    // Auto shoot is turned off only when moving from one switchable barrel to
                    // another, not when returning from a special barrel.
                    if (m_iBarrelIndex < DEF_BARREL_CAN_CHANGE_NUM)
                    {
                        GlobalResource.UsrCtrlBtn.setAutoShoot(false);
                    }
                    if (value == 0) SndMgr.Play(SndMgr.SE_CHANGE_GUN_OFF);
                    else SndMgr.Play(SndMgr.SE_CHANGE_GUN_ON);
                }
            }

            m_iBarrelIndex = value;
            Debug.LogWarning("切換武器ID = " + value);
            _chgBarrel();
        }
    }

    public int BulletDx
    {
        // Rounded offset from the barrel start to the aim point. For example, aim x 100.6 with
        // start x 0 gives 101.
        get
        {
            return (int)System.Math.Round(m_v3ToThumb.x - m_v3St.x);
        }
    }
    public int BulletDy
    {
        get
        {
            return (int)System.Math.Round(m_v3ToThumb.y - m_v3St.y);
        }
    }

    public Vector3 BulletSt
    {
        get
        {
            return m_v3St;
        }
    }

    /// <summary>
    /// Stored in credits. The label shows the value converted by CreditToCent and is rewritten only
    /// when the value changes.
    /// </summary>
    public int PlayerMoney
    {
        get
        {
            return m_iCreditMoney;
        }
        set
        {
            if (m_iCreditMoney != value)
            {
                m_iCreditMoney = value;
                m_txtMoney.text = iG_RatioCtrl.Instance.CreditToCent(value) + string.Empty;
            }
        }
    }

    /// <summary>
    /// A zero bet is ignored, so the stored bet and its label keep the last nonzero value.
    /// </summary>
    public int Bet
    {
        get
        {
            return m_iCreditBet;
        }
        set
        {
            if (value != 0 && m_iCreditBet != value)
            {
                m_iCreditBet = value;
                m_txtBet.text = iG_RatioCtrl.Instance.CreditToCent(value) + string.Empty;
            }
        }
    }

    #endregion


    #region Unity_Start_Ctrl
    void Awake()
    {
        // Missing references are only logged; Awake carries on afterwards.
        if (m_goBarrelCntr == null)
        {
            Debug.LogError("GameObject m_goBarrelCntr is null");
        }
        if (m_v3GetFishPos == Vector3.zero)
        {
            Debug.LogWarning("Vector3 m_v3GetFishPos hasn't set ?");
        }
        if (m_btnBarrel == null)
        {
            Debug.LogError("UIButton m_btnBarrel is null");
        }
        if (m_arrBarrel.Length == 0)
        {
            Debug.LogError("Please set OK2_Barrel_Nor[] m_arrBarrel content");
        }
        if (AwardMsgCtrl == null)
        {
            Debug.LogError("OK2_AwardMsgCtrl AwardMsgCtrl is null");
        }
        if (m_ChainLightning == null)
        {
            Debug.LogError("m_ChainLightning is null");
        }
        if (m_FireUICtrl == null)
        {
            Debug.LogError("m_FireUICtrl is null");
        }
        m_vecDieBullet = new List<OK2_BulletHnd>();
        m_vecHitFish = new List<ControlManager.sFishStatus>();
        m_vecBlastReqInfo = new List<BlastReqInfo>();
        m_vecDrillHitSID = new List<int>();
        m_vecTmpFishInfo = new List<ControlManager.sFishStatus>();

        m_vecBulletID = new List<int>();
        m_vecFireBulletID = new List<int>();
        m_vecWindFish = new List<OK2_fishHnd>();
        m_dicWindBlastFish = new Dictionary<int, WindBlastInfo>();
        m_vecWaitSpBlastBulletID = new List<int>();
        // Caches the first targeted barrel in the array. m_barrelTagt stays null when there is
        // none.
        for (int i = 0, iLen = m_arrBarrel.Length; i < iLen; i++)
        {
            if (m_arrBarrel[i] is OK2_Barrel_Targeted)
            {
                m_barrelTagt = (OK2_Barrel_Targeted)m_arrBarrel[i];
                break;
            }
        }
        if (!m_ChainLightning.gameObject.activeInHierarchy)
        {
            m_ChainLightning.gameObject.SetActive(true);
        }
        m_btnBarrel.isEnabled = false;
        m_vecMyBullet = new List<OK2_BulletHnd>();
        m_vecFireBullet = new List<OK2_Bullet_Fire>();
        m_tfBarrelCntr = m_goBarrelCntr.transform;
        m_v3R = Vector3.zero;
        // Every shot delta and aim angle is measured from this start position in the container's
        // parent space.
        m_v3St = m_tfBarrelCntr.localPosition;
        // Same x as the start, with y of plus or minus DEF_TARGETED_START_Y by fort side. For
        // example, a start y of -300 gives (x, -125, 0) and a start y of 300 gives (x, 125, 0).
        m_v3TagtSt = new Vector3(m_v3St.x, DEF_TARGETED_START_Y * ((m_v3St.y > 0) ? 1 : -1), 0);
        m_v3To = m_v3TagtSt;
        m_v3BarrelR = m_tfBarrelCntr.localEulerAngles;
        m_v3ToThumb = m_v3St;
        // The initial aim point sits at y = DEF_TARGETED_START_Y whatever side the fort is on.
        m_v3ToThumb.y = DEF_TARGETED_START_Y;

        // Helper transform for converting positions between spaces. It is parented under a source,
        // given a local position, reparented under the barrel container's parent, and then its
        // local position is read. It stays inactive, so it never renders.
        GameObject go = new GameObject();
        go.name = "___FishPosition___";
        m_tfFishPos = go.transform;
        m_tfFishPos.parent = m_tfBarrelCntr.parent;
        m_tfFishPos.localScale = Vector3.one;
        go.SetActive(false);

        m_iBarrelIndex = 0;
    }

    /// <summary>
    /// Fetches the global singletons. Any call into the fort before Start would find
    /// GlobalResource, GameData and SndMgr still null.
    /// </summary>
    void Start()
    {
        GlobalResource = OK2_GlobalResource.Instance;
        GameData = OK2_GameData.Instance;
        SndMgr = GlobalResource.SndMgr;
        // Baseline for _chkInterval, so the first shot waits one full barrel interval after Start.
        m_lBefTime = System.DateTime.Now.Ticks;

        UIEventListener.Get(m_btnBarrel.gameObject).onClick = _onBarrelClick;

        // The targeted bullet is taken from the pool once here as bullet type 2. _Shoot recreates
        // it only if the reference is lost.
        m_tfBulletTagt = OK2_PoolMgr.Instance.CreateBullet(2, m_tfBarrelCntr.localPosition);
        m_btTagtHnd = m_tfBulletTagt.GetComponent<OK2_Bullet_Targeted>();
        _chgBarrel();
    }
    #endregion

    #region Update
    /// <summary>
    /// Order matters: the targeted icon is refreshed first, then the targeted bullet path, then
    /// queued drill requests go out.
    /// </summary>
    void Update()
    {
        _chkTagtInScene();
        _chkUpdTagtXY();
        _chkSendDrillBlast();
    }
    #endregion


    #region Public
    /// <summary>
    /// The chain lightning starts from the award message position, converted into the barrel
    /// container's parent space.
    /// </summary>
    public void init()
    {
        AwardMsgCtrl.init();
        m_ChainLightning.init(getChainStartPos());
        m_FireUICtrl.init(m_tfBarrelCntr.localPosition, this);
    }

    /// <summary>
    /// Ends every special state at once: the tween, chain, fire UI, drill, bomb and wind fish are
    /// released before bets, lock and pending special-blast state are reset.
    /// </summary>
    public void clear()
    {
        if (m_twScale != null)
        {
            m_twScale.enabled = false;
            m_twScale = null;
        }

        m_ChainLightning.showChainFishDie();
        m_FireUICtrl.clear();
        if (m_bulletDrill != null) m_bulletDrill.clear(0);
        if (m_fishBomb != null) m_fishBomb.setCanClear();

        for (int i = 0, iLen = m_vecWindFish.Count; i < iLen; i++)
        {
            m_vecWindFish[i].setWindToGetten();
        }
        m_vecWindFish.Clear();

        m_arrBarrel[m_iBarrelIndex].clear();
        AwardMsgCtrl.clear();
        m_vecBulletID.Clear();
        m_vecFireBulletID.Clear();

        m_iWinCredit = 0;
        m_iElecBet = 0;
        m_iDrillBet = 0;
        m_iFireBet = 0;
        m_bLockGun = false;

        m_bWaitSpBlastAck = false;
        m_vecWaitSpBlastBulletID.Clear();
    }

    /// <summary>
    /// Tests bullets and the drill against fish rectangles, sends the local fort's blast requests,
    /// removes dead bullets with their hit effect, and calls beHit on every hit fish, in that
    /// order.
    /// </summary>
    public void chkCollision()
    {
        OK2_fishHnd[] arrFishHnd = GameData.m_arrFishHnd;
        ControlManager.sFishStatus[] arrFishInfo = GameData.m_arrFishInfo;
        List<OK2_BulletHnd> vecBullet = m_vecMyBullet;

        int iBulletLen = vecBullet.Count;
        int fishLen = arrFishInfo.Length;

        m_vecDieBullet.Clear();
        m_vecHitFish.Clear();
        m_vecBlastReqInfo.Clear();

        OK2_fishHnd fishHnd;
        ControlManager.sFishStatus fishInfo;
        int SID = -1;

        // 子彈是否打中魚
        for (int i = 0; i < iBulletLen; i++)
        {
            OK2_BulletHnd bulletHnd = vecBullet[i];
            if (!bulletHnd.isLife) continue;
            bool bHitHuazui = false;

            BlastReqInfo info = new BlastReqInfo();
            info.m_iBulletID = bulletHnd.BulletID;
            info.m_cBulletType = bulletHnd.DEF_BULLET_TYPE;

            // The fish info array is scanned up to the first entry whose SerialID is -1, which
            // marks the end of the used slots.
            for (int j = 0; j < fishLen; j++)
            {
                fishInfo = arrFishInfo[j];
                SID = fishInfo.SerialID;
                if (SID == -1) break;
                else if (SID >= arrFishHnd.Length)
                {
                    Debug.LogError("SID out of range!!!!!!!!!!!!! SID = " + SID + ", len = " + arrFishHnd.Length);
                    continue;
                }
                else fishHnd = arrFishHnd[SID];

                if (!_isFishCanHit(fishHnd)) continue;
                // After one bullet hits a fish with ID 23, further ID 23 fish are skipped for that
                // bullet, while other fish can still be added.
                if (bHitHuazui && fishInfo.ID == 23) continue;
                // isLife is cleared, but the inner loop keeps going, so one bullet can record
                // several overlapping fish in a single pass.
                if (bulletHnd.rect.Overlaps(fishHnd.rect))
                {
                    bulletHnd.isLife = false;
                    m_vecDieBullet.Add(bulletHnd);
                    m_vecHitFish.Add(fishInfo);
                    if (!bHitHuazui && fishInfo.ID == 23) bHitHuazui = true;

                    if (isMyFort)
                    {
                        info.m_sBlastInfo.m_vecHitFishInfo.Add(_setHitInfo(fishInfo, fishHnd.MainScriptID));
                        // When _setHitInfo has just flagged a special fish, this bullet's ID is
                        // queued. That queue then makes _isFishCanHit exclude special fish until
                        // it empties.
                        if (m_bWaitSpBlastAck)
                        {
                            m_vecWaitSpBlastBulletID.Add(info.m_iBulletID);
                            m_bWaitSpBlastAck = false;
                        }
                    }
                }
            }

            // Only bullets with recorded hits produce a request. Remote forts never add hit info,
            // so they never produce one.
            if (info.m_sBlastInfo.m_vecHitFishInfo.Count > 0) m_vecBlastReqInfo.Add(info);
            else info = null;
        }

        //鑽頭打魚
        if (m_bulletDrill != null && m_bulletDrill.isLife)
        {
            for (int i = 0; i < fishLen; i++)
            {
                fishInfo = arrFishInfo[i];
                SID = fishInfo.SerialID;
                if (SID == -1) break;
                fishHnd = arrFishHnd[SID];
                if (!_isFishCanHit(fishHnd)) continue;

                if (fishHnd.isHit) continue;
                if (m_bulletDrill.rect.Overlaps(fishHnd.rect))
                {
                    if (isMyFort)
                    {
                        SndMgr.Play(SndMgr.SE_DRILL_HIT_FISH);
                    }
                    m_bulletDrill.showGetEffect(FortID);
                    m_vecHitFish.Add(fishInfo);
                    if (!m_vecDrillHitSID.Contains(SID)) m_vecDrillHitSID.Add(SID);
                }
            }
        }

        // Requests go out before dead bullets are removed and before beHit runs on the fish.
        if (isMyFort) _sendBlastReq();

        if (m_vecDieBullet.Count > 0)
        {
            int len = m_vecDieBullet.Count;
            for (int i = 0; i < len; i++)
            {
                vecBullet.Remove(m_vecDieBullet[i]);
                if (m_vecFireBullet.Contains(m_vecDieBullet[i] as OK2_Bullet_Fire)) m_vecFireBullet.Remove(m_vecDieBullet[i] as OK2_Bullet_Fire);

                // If the hit effect throws, the bullet is cleared at once so it does not stay in
                // the scene.
                try
                {
                    m_vecDieBullet[i].showGetEffect(FortID);
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e.ToString());
                    m_vecDieBullet[i].clear(0);
                }
            }
        }

        {
            int len = m_vecHitFish.Count;
            for (int i = 0; i < len; i++)
            {
                fishHnd = arrFishHnd[m_vecHitFish[i].SerialID];
                fishHnd.beHit();
            }
        }
    }

    /// <summary>
    /// Returns live, hittable fish whose position lies within r of O. Fish outside the ±568 by ±320
    /// box are skipped. For example, O at (0,0) with r 100 includes a fish at (60,80), which is
    /// exactly 100 away.
    /// </summary>
    List<ControlManager.sFishStatus> _getCircleCollsion(Vector3 O, int r)
    {
        List<ControlManager.sFishStatus> newList = new List<ControlManager.sFishStatus>();
        OK2_fishHnd[] arrFishHnd = GameData.m_arrFishHnd;
        ControlManager.sFishStatus[] arrFishInfo = GameData.m_arrFishInfo;
        float len = 0;
        for (int i = 0, iLen = arrFishInfo.Length; i < iLen; i++)
        {
            ControlManager.sFishStatus fishInfo = arrFishInfo[i];
            var SID = fishInfo.SerialID;
            var pos = fishInfo.Position;
            if (SID == -1) break;
            if (pos.x < -568f || pos.x > 568f || pos.y < -320f || pos.y > 320f) continue;

            OK2_fishHnd fishHnd = arrFishHnd[SID];
            if (!_isFishCanHit(fishHnd)) continue;


            // For player IDs 2 and up, fish positions are negated before measuring, which mirrors
            // them to this fort's side.
            if (GameData.m_cPlayerID >= 2)
            {
                pos.x = -pos.x;
                pos.y = -pos.y;
            }

            len = Vector3.Distance(O, pos);
            if (len <= r)
            {
                newList.Add(fishInfo);
            }
        }
        return newList;
    }

    /// <summary>
    /// Null or dead fish are never hittable. While a special blast is pending, any of the five
    /// award messages is showing, or barrel 7 is active, fish with IDs 24 to 26 and wind or chain
    /// kinds are excluded as well.
    /// </summary>
    protected bool _isFishCanHit(OK2_fishHnd fishHnd)
    {
        if (fishHnd == null || !fishHnd.isLife) return false;

        if (m_vecWaitSpBlastBulletID.Count > 0
        || AwardMsgCtrl.isMsgShow(m_arrMsgInx[2])
        || AwardMsgCtrl.isMsgShow(m_arrMsgInx[1])
        || AwardMsgCtrl.isMsgShow(m_arrMsgInx[0])
        || AwardMsgCtrl.isMsgShow(m_arrMsgInx[4])
        || AwardMsgCtrl.isMsgShow(m_arrMsgInx[3])
        || m_iBarrelIndex == 7)
        {
            if (fishHnd.m_fishInfo.ID == 24 || fishHnd.m_fishInfo.ID == 25 || fishHnd.m_fishInfo.ID == 26 || fishHnd.m_fishInfo.FishKind == (sbyte)OceanKing2.GameDefine.SpecialFishKind.Wind || fishHnd.m_fishInfo.FishKind == (sbyte)OceanKing2.GameDefine.SpecialFishKind.Chain)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Builds one server hit record for a fish. As a side effect it sets m_bWaitSpBlastAck for fish
    /// IDs 24 to 26 and for wind or chain kinds.
    /// </summary>
    iG06_HitFishInfo _setHitInfo(ControlManager.sFishStatus fishInfo, int MainScriptID)
    {
        var info = new iG06_HitFishInfo();
        info.m_iMainScriptID = MainScriptID;
        var GroupID = fishInfo.GroupID;
        if (GroupID >= 0)
        {
            info.m_iGroupIndexID = GroupID;
        }
        else
        {
            // A negative GroupID is logged and sent as 0.
            Debug.LogError("GroupID get Err :" + GroupID);
            info.m_iGroupIndexID = 0;
        }
        info.m_iLineID = fishInfo.LineID;
        info.m_iFishIndexID = fishInfo.ID;
        if (info.m_iFishIndexID == 24 || info.m_iFishIndexID == 25 || info.m_iFishIndexID == 26) m_bWaitSpBlastAck = true;
        // Wind kind is sent as 1, chain kind as 2, and every other kind as 0.
        info.m_cFishKind = (fishInfo.FishKind == (sbyte)OceanKing2.GameDefine.SpecialFishKind.Wind) ? (sbyte)1 : ((fishInfo.FishKind == (sbyte)OceanKing2.GameDefine.SpecialFishKind.Chain) ? (sbyte)2 : (sbyte)0);
        if (info.m_cFishKind != 0) m_bWaitSpBlastAck = true;
        // The alive count covers live, in-scene fish of the same ID, with this fish added if the
        // scan missed it.
        List<ControlManager.sFishStatus> vecTF = _getTypeFish(fishInfo.ID);
        if (!vecTF.Contains(fishInfo)) vecTF.Add(fishInfo);
        info.m_iFishAliveNum = vecTF.Count;
        // For wind kind it also stores a separate WIND request for the other fish of that type,
        // which sendWindTypeFish sends later.
        if (info.m_cFishKind == 1)
        {
            saveWindBlastFish(fishInfo.SerialID, fishInfo.ID, vecTF);
        }
        info.m_cFishSpecialID = (sbyte)fishInfo.FishKind;
        info.m_iFishNowHitIndexID = GlobalResource.PathMgr.GetDataIndex(fishInfo.SerialID).nIndex;
        info.m_iFishSerialID = fishInfo.SerialID;
        return info;
    }


    /// <summary>
    /// Local fort only. It replaces any pending request with a single request for the given bullet
    /// and sends it at once; a null list sends the request with no fish.
    /// </summary>
    public void setSendBlastReq(int iBulletID, OceanKing2.GameDefine.BulletTypeID BulletType, List<ControlManager.sFishStatus> vecHitFish = null)
    {
        if (isMyFort)
        {

            m_vecBlastReqInfo.Clear();
            BlastReqInfo info = new BlastReqInfo();

            info.m_iBulletID = iBulletID;
            info.m_cBulletType = BulletType;
            if (vecHitFish != null)
            {
                for (int i = 0, iLen = vecHitFish.Count; i < iLen; i++)
                {
                    info.m_sBlastInfo.m_vecHitFishInfo.Add(
                        _setHitInfo(vecHitFish[i], GameData.m_arrFishHnd[vecHitFish[i].SerialID].MainScriptID));
                }
            }
            m_vecBlastReqInfo.Add(info);
            _sendBlastReq();
        }
    }

    /// <summary>
    /// Sends every pending request. Each one is first trimmed to at most 20 hits by removing random
    /// entries; for example, 23 hits loses 3 chosen at random. The list itself is not cleared here.
    /// </summary>
    void _sendBlastReq()
    {
        for (int i = 0, iLen = m_vecBlastReqInfo.Count; i < iLen; i++)
        {
            List<iG06_HitFishInfo> vecHitInfo = m_vecBlastReqInfo[i].m_sBlastInfo.m_vecHitFishInfo;
            while (vecHitInfo.Count > 20)
            {
                vecHitInfo.RemoveAt(Random.Range(0, vecHitInfo.Count));
            }
            m_vecBlastReqInfo[i].m_sBlastInfo.m_vecHitFishInfo = vecHitInfo;
            OK2_Join_Send.Instance.Send_Blast_Req(m_vecBlastReqInfo[i].m_iBulletID, (sbyte)m_vecBlastReqInfo[i].m_cBulletType, m_vecBlastReqInfo[i].m_sBlastInfo);
        }
    }
    /// <summary>
    /// Opens the bomb award message with iBet and zeroes the bomb fish's own score.
    /// </summary>
    public void setBombInfo(OK2_fishBombHnd fishBomb, int iBet)
    {
        m_fishBomb = fishBomb;
        m_arrMsgInx[2] = AwardMsgCtrl.newAwardMsg(OK2_AwardMsgCtrl.AwardMsgType.Bomb, iBet, isMyFort);
        if (fishBomb != null)
        {
            fishBomb.m_scoreInfo.Score = 0;
        }
    }
    /// <summary>
    /// Stores, under the wind fish's SID, a WIND request with bullet ID 0 that lists every hittable
    /// fish of the same type except that fish. A failure on one fish is logged and skipped, and a
    /// later call for the same SID replaces the entry.
    /// </summary>
    public void saveWindBlastFish(int SID, int FishTypeID, List<ControlManager.sFishStatus> vecTypeFish)
    {
        BlastReqInfo info = new BlastReqInfo();
        info.m_iBulletID = 0;
        info.m_cBulletType = OceanKing2.GameDefine.BulletTypeID.WIND;

        for (int i = 0, iLen = vecTypeFish.Count; i < iLen; i++)
        {
            try
            {
                if (vecTypeFish[i].SerialID != SID)
                {
                    if (_isFishCanHit(GameData.m_arrFishHnd[vecTypeFish[i].SerialID]))
                    {
                        info.m_sBlastInfo.m_vecHitFishInfo.Add(
                        _setHitInfo(vecTypeFish[i], GameData.m_arrFishHnd[vecTypeFish[i].SerialID].MainScriptID));
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("saveWindBlastFish: error --- " + e.ToString());
            }
        }
        WindBlastInfo ss;
        ss = new WindBlastInfo();
        ss.WindTypeID = FishTypeID;
        ss.BlastInfo = info;
        if (m_dicWindBlastFish.ContainsKey(SID))
        {
            m_dicWindBlastFish[SID] = ss;
        }
        else
        {
            m_dicWindBlastFish.Add(SID, ss);
        }
    }

    /// <summary>
    /// Keyed by wind fish serial ID. saveWindBlastFish fills it and sendWindTypeFish reads it.
    /// </summary>
    public Dictionary<int, WindBlastInfo> m_dicWindBlastFish;
    /// <summary>
    /// One pending blast: the bullet ID and type, plus the hit fish list passed to Send_Blast_Req.
    /// </summary>
    public class BlastReqInfo
    {
        public int m_iBulletID;
        public OceanKing2.GameDefine.BulletTypeID m_cBulletType;
        public iG06_BlastInfo m_sBlastInfo = new iG06_BlastInfo();
    }
    public struct WindBlastInfo
    {
        public int WindTypeID;
        public BlastReqInfo BlastInfo;
    }
    /// <summary>
    /// Sends the stored wind snapshot for SID. If there is none, it builds one from the fish
    /// currently in scene before logging the error, so the lookup that follows finds an entry.
    /// </summary>
    public void sendWindTypeFish(int SID, int FishTypeID)
    {
        if (!m_dicWindBlastFish.ContainsKey(SID))
        {
            saveWindBlastFish(SID, FishTypeID, _getTypeFish(FishTypeID));
            Debug.LogError("sendWindTypeFish: dicWindBlastFish doesn't contains the SID: " + SID);
        }
        m_iWindFishType = m_dicWindBlastFish[SID].WindTypeID;

        m_vecBlastReqInfo.Clear();
        m_vecBlastReqInfo.Add(m_dicWindBlastFish[SID].BlastInfo);
        _sendBlastReq();
    }

    /// <summary>
    /// Releases the fish held by the wind effect, shows the wind win with its fish type, then
    /// resets the handle and type.
    /// </summary>
    public void setWindFinish()
    {
        for (int i = 0, iLen = m_vecWindFish.Count; i < iLen; i++)
        {
            m_vecWindFish[i].setWindToGetten();
        }
        m_vecWindFish.Clear();
        AwardMsgCtrl.showWin(m_arrMsgInx[4], m_iWinCredit, m_iWindFishType, isMyFort, _onWindWinShowOK);
        m_arrMsgInx[4] = -1;
        m_iWindFishType = -3;
    }

    private void _onWindWinShowOK()
    {
        if (isMyFort)
        {
            GlobalResource.MainGame.m_bWindAward = false;
        }
    }


    /// <summary>
    /// Converts AwardMsgCtrl's origin into the barrel container's parent space using the helper
    /// transform.
    /// </summary>
    public Vector3 getChainStartPos()
    {
        m_tfFishPos.parent = AwardMsgCtrl.transform;
        m_tfFishPos.localPosition = Vector3.zero;
        m_tfFishPos.parent = m_tfBarrelCntr.parent;
        return m_tfFishPos.localPosition;
    }

    /// <summary>
    /// Local fort only. It sends a LIGHTING request with bullet ID 0 listing every live, hittable
    /// fish inside the scene with a -100 margin. When m_iMainScriptID is 0 the list stays empty,
    /// but the request is still sent.
    /// </summary>
    public void sendChainBlastReq()
    {
        if (isMyFort)
        {

            m_vecTmpFishInfo.Clear();
            if (GameData.m_iMainScriptID != 0)
            {
                ControlManager.sFishStatus[] arrFishInfo = GameData.m_arrFishInfo;
                for (int i = 0, iLen = arrFishInfo.Length; i < iLen; i++)
                {
                    ControlManager.sFishStatus fishInfo = arrFishInfo[i];
                    if (fishInfo.SerialID == -1) break;
                    else if (GameData.isInScene(fishInfo.Position, -100) && GameData.m_arrFishHnd[fishInfo.SerialID] != null && GameData.m_arrFishHnd[fishInfo.SerialID].isLife && _isFishCanHit(GameData.m_arrFishHnd[fishInfo.SerialID]))
                    {
                        m_vecTmpFishInfo.Add(arrFishInfo[i]);
                    }
                }
            }
            setSendBlastReq(0, OceanKing2.GameDefine.BulletTypeID.LIGHTING, m_vecTmpFishInfo);
        }
    }

    public void setChainFinish()
    {
        m_ChainLightning.showChainFishDie();
        AwardMsgCtrl.showWin(m_arrMsgInx[3], m_iWinCredit, -3, isMyFort, _onChainWinShowOK);
        m_arrMsgInx[3] = -1;
    }

    private void _onChainWinShowOK()
    {
        if (isMyFort)
        {
            GlobalResource.MainGame.m_bChainAward = false;
        }
    }


    /// <summary>
    /// On the local fort, sends one FIRE request with no fish for each recorded fire bullet. On
    /// other forts, drains m_vecFireBullet, removing each bullet from the ID and bullet lists and
    /// clearing it. Both paths then show the fire result.
    /// </summary>
    public void setFireFinish()
    {
        if (isMyFort)
        {

            for (int i = 0, iLen = m_vecFireBulletID.Count; i < iLen; i++)
            {
                setSendBlastReq(m_vecFireBulletID[i], OceanKing2.GameDefine.BulletTypeID.FIRE, null);
            }
        }
        else
        {
            for (int i = 0; i < m_vecFireBullet.Count; i++)
            {
                while (m_vecFireBullet.Count > 0)
                {
                    int iBullID = m_vecFireBullet[0].BulletID;
                    if (m_vecBulletID.Contains(iBullID)) m_vecBulletID.Remove(iBullID);
                    if (m_vecMyBullet.Contains(m_vecFireBullet[0] as OK2_BulletHnd)) m_vecMyBullet.Remove(m_vecFireBullet[0]);
                    Debug.LogError("███ remove fire bullet: " + iBullID);
                    m_vecFireBullet[0].clear(0);
                    m_vecFireBullet.RemoveAt(0);
                }
            }
        }

        m_FireUICtrl.showFireResult(_onFireWinOK);
    }

    /// <summary>
    /// The lock is cleared before GunID is restored, because the setter refuses to leave a special
    /// barrel while m_bLockGun is set.
    /// </summary>
    private void _onFireWinOK()
    {
        m_iFireBet = 0;
        m_bLockGun = false;
        if (isMyFort)
        {
            GunID = m_iBefBarrelInx;
        }

        if (isMyFort)
        {
            GlobalResource.FortMgr.AwardShootLock = false;
            GlobalResource.MainGame.m_mgsSte = OceanKing2_MainGame.MainGameState.WAIT_USR_SHOOT;
        }
    }

    /// <summary>
    /// Writes into the fish's own score record, so changes land on the fish.
    /// </summary>
    public void setScoreInfo(OK2_fishHnd fish, int score, int odds, float getFishPosY = -1)
    {
        setScoreInfo(ref fish.m_scoreInfo, score, odds, getFishPosY);
    }

    /// <summary>
    /// Fills a score record. The destination is m_v3GetFishPos, with its y replaced unless
    /// getFishPosY is -1, converted from AwardMsgCtrl's parent space into the barrel container's
    /// parent space. The start target is the barrel container position.
    /// </summary>
    public void setScoreInfo(ref OK2_fishHnd.scoreInfo scoreInfo, int score, int odds, float getFishPosY = -1)
    {
        var tmpV3 = m_v3GetFishPos;
        if (getFishPosY != -1)
        {
            tmpV3.y = getFishPosY;
        }

        scoreInfo.Score = score;
        scoreInfo.Odds = odds;
        scoreInfo.BarrelID = FortID;
        scoreInfo.v3ToPos = m_tfBarrelCntr.localPosition;

        m_tfFishPos.parent = AwardMsgCtrl.transform.parent;
        m_tfFishPos.localPosition = tmpV3;
        m_tfFishPos.parent = m_tfBarrelCntr.parent;
        scoreInfo.v3ToGetten = m_tfFishPos.localPosition;
        scoreInfo.hitFort = this;
    }

    /// <summary>
    /// Returns false once DEF_BULLET_MAX IDs are outstanding. A normal shot needs WAIT_USR_SHOOT
    /// with no bomb shot pending, no elec, drill or fire bet, and no wind or chain award. A fire
    /// shot needs WAIT_FIRE_USR_SHOOT before the fire shooting ends.
    /// </summary>
    bool _sendShootReq(sbyte cBulletType)
    {
        if (m_vecBulletID.Count >= DEF_BULLET_MAX)
        {
            return false;
        }

        if ((GlobalResource.MainGame.m_mgsSte == OceanKing2_MainGame.MainGameState.WAIT_USR_SHOOT)
        && !GlobalResource.MainGame.m_bWaitToSendBombShoot
        && (m_iElecBet <= 0)
        && (m_iDrillBet <= 0)
        && (m_iFireBet <= 0)
        && !GlobalResource.MainGame.m_bWindAward
        && !GlobalResource.MainGame.m_bChainAward)
        {
            // Outside local mode, the bet must be positive and the player's money, converted from
            // cents to credits, must pass the gates and cover the bet.
            if (!iG_cmdSender.Instance.isLocalMode)
            {
                if (Bet <= 0) return false;

                int usrCredit = iG_RatioCtrl.Instance.CentToCredit(OK2.OK2_Client.Instance.m_userClient.money);
                if (!_chkMaxMinGate(usrCredit)) return false;
                if (usrCredit < Bet)
                {
                    showMsgBox((uint)GameErrorCode.ERRORID_COIN_NOT_ENOUGH);
                    return false;
                }
            }
            // After sending, the fort manager's shoot lock is set and the game waits for the
            // matching ack state.
            OK2_Join_Send.Instance.Send_Shoot_Req(Bet, BulletDx, BulletDy, m_iTagtSID, cBulletType, (int)m_v3St.x, (int)m_v3St.y, 0);
            GlobalResource.FortMgr.ShootLock = true;
            GlobalResource.MainGame.m_mgsSte = OceanKing2_MainGame.MainGameState.WAIT_SHOOT_ACK;
            return true;
        }
        else if (GlobalResource.MainGame.m_mgsSte == OceanKing2_MainGame.MainGameState.WAIT_FIRE_USR_SHOOT && !GlobalResource.MainGame.m_bFireShootEnd)
        {
            // Fire shots go out with bet 0 and bullet type 7.
            OK2_Join_Send.Instance.Send_Shoot_Req(0, BulletDx, BulletDy, m_iTagtSID, 7, (int)m_v3St.x, (int)m_v3St.y, 0);
            GlobalResource.FortMgr.ShootLock = true;
            GlobalResource.MainGame.m_mgsSte = OceanKing2_MainGame.MainGameState.WAIT_FIRE_SHOOT_ACK;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The minimum gate is inclusive and the maximum is exclusive; a maximum of 0 means no upper
    /// gate. With min 100 and max 1000, 100 and 999 pass, while 99 and 1000 fail.
    /// </summary>
    bool _chkMaxMinGate(int usrCredit)
    {
        var ts = GameData.m_sThemeSetting;
        if (usrCredit < ts.m_iMinGate)
        {
            showMsgBox(GameErrorCode.JOINGAME_MONEY_IS_BELOW_MINIMUM);
            return false;
        }
        if (ts.m_iMaxGate > 0 && usrCredit >= ts.m_iMaxGate)
        {
            showMsgBox(GameErrorCode.JOINGAME_MONEY_IS_ABOVE_MAXIMUM);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Shows the error text followed by the code in parentheses, and turns auto shoot off.
    /// </summary>
    public void showMsgBox(uint errCode)
    {
        if (!m_bMsgBoxShowing)
        {
            m_bMsgBoxShowing = true;
            string msg = GameErrorCode.instance.GetMsg(errCode) + "\n(" + errCode + ")";
            TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, msg, _onMsgBoxOK);
            GlobalResource.UsrCtrlBtn.setAutoShoot(false);
        }
    }

    private void _onMsgBoxOK()
    {
        m_bMsgBoxShowing = false;
    }

    /// <summary>
    /// Forts 0 and 1 clamp the aim y so it is never below the barrel. With bSetToPos false, the
    /// stored aim point is used unchanged. _chkInterval resets its timer whenever the interval has
    /// passed, even if no request is then sent.
    /// </summary>
    public void setShootPoint(Vector3 v3, bool bSetToPos = true)
    {
        if (FortID < 2)
        {
            if (v3.y < m_v3St.y) v3.y = m_v3St.y;
        }
        if (bSetToPos)
        {
            m_v3ToThumb = v3;
        }
        if (_chkInterval(m_arrBarrel[m_iBarrelIndex].m_iShootInterval))
        {
            switch (m_arrBarrel[m_iBarrelIndex].m_btType)
            {
                case OceanKing2.GameDefine.BarrelID.ELEC:
                // Elec and drill barrels only turn here; their shots come through onShootElec and
                // onShootDrill.
                case OceanKing2.GameDefine.BarrelID.DRILL:
                    if (bSetToPos) setBarrelRot(m_v3ToThumb);
                    break;
                case OceanKing2.GameDefine.BarrelID.TARGETED:
                    // A targeted shot is skipped while m_iWaitTagtBlastAck is anything other than
                    // -1.
                    if (GameData.m_iWaitTagtBlastAck != -1)
                    {
                        if (bSetToPos) DebugConsole.LogWarning("setShootPoint to sendReq: WaitTagtBlastAck, return!! " + GameData.m_iWaitTagtBlastAck);
                        return;
                    }
                    if (m_barrelTagt.iconID < 9)
                    {
                        if (bSetToPos) DebugConsole.LogWarning("setShootPoint to sendReq: m_barrelTagt.iconID err: " + m_barrelTagt.iconID + ", return!!");
                        return;
                    }


                    OK2_fishHnd[] arrFishHnd = GameData.m_arrFishHnd;
                    // A new target is picked when the targeted bullet is inactive, when the
                    // current target is missing, dead or of another type, or when it has left the
                    // ±568 by ±320 box.
                    if (m_tfBulletTagt == null || (!m_tfBulletTagt.gameObject.activeInHierarchy))
                    {
                        _getTagtFish();
                    }
                    else if (m_iTagtSID == -1 || arrFishHnd[m_iTagtSID] == null || (!arrFishHnd[m_iTagtSID].isLife) || arrFishHnd[m_iTagtSID].m_fishInfo.ID != m_barrelTagt.iconID)
                    {
                        _getTagtFish();
                    }
                    else
                    {
                        Vector3 tagtPos = arrFishHnd[m_iTagtSID].position;
                        if (tagtPos.x >= 568f || tagtPos.x <= -568f || tagtPos.y >= 320f || tagtPos.y <= -320f)
                        {
                            _getTagtFish();
                        }
                    }

                    if (m_iTagtSID != -1)
                    {
                        m_fishTagt = arrFishHnd[m_iTagtSID];
                        m_iTagtFishMSID = m_fishTagt.MainScriptID;

                        if (_sendShootReq(2))
                        {
                            GameData.m_iWaitTagtBlastAck = -2;
                        }
                        else
                        {
                            Debug.LogError("not send shoot --------------------------------!!!");
                        }
                    }
                    break;
                default:
                    _sendShootReq((sbyte)m_arrBarrel[m_iBarrelIndex].m_btType);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns false for an already-used bullet ID. The ID is recorded before the fire checks, so a
    /// remote fire shot rejected while the fire UI is hidden still keeps its ID. The fire check
    /// reads the current GunID, not iGunID.
    /// </summary>
    public bool setShootPoint(int dx, int dy, int iBulletID, int iGunID, int iTagtSID)
    {
        if (m_vecBulletID.Contains(iBulletID))
        {
            return false;
        }
        m_vecBulletID.Add(iBulletID);
        if (GunID == 7)
        {
            m_vecFireBulletID.Add(iBulletID);
            if (!isMyFort)
            {
                if (!m_FireUICtrl.isNowShowFire)
                {
                    return false;
                }
            }
        }
        // The target is the start position plus the given delta.
        m_v3To.x = m_v3St.x + dx;
        m_v3To.y = m_v3St.y + dy;
        m_v3To.z = 0;
        m_iNewBulletID = iBulletID;
        m_iTagtSID = iTagtSID;

        if (iGunID == 2 && isMyFort)
        {
            GameData.m_iWaitTagtBlastAck = -3;
        }

        // Counts remote shots that carry gun 0 to 2 while a special barrel or the fire UI is still
        // up. Shots that arrive while a chain, wind or bomb message shows count whatever the gun
        // ID. Any other shot resets the count.
        if (!isMyFort && ((m_iBarrelIndex >= DEF_BARREL_CAN_CHANGE_NUM || m_FireUICtrl.isNowShowFire || (m_FireUICtrl.m_twAlphaUIAll.value > 0))
        && (iGunID == 0 || iGunID == 1 || iGunID == 2)
        || (AwardMsgCtrl.isMsgShow(m_arrMsgInx[3]) || AwardMsgCtrl.isMsgShow(m_arrMsgInx[4]) || AwardMsgCtrl.isMsgShow(m_arrMsgInx[2]))))
        {
            m_iSpToNorCount++;
            if (m_iSpToNorCount > 50)
            {
                m_iSpToNorCount = 0;
                m_bLockGun = false;
                Debug.LogError("force del award!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                if (m_iBarrelIndex == 4) setDrillFinish();
                if (m_iBarrelIndex == 3) setElecFinish();
                if (AwardMsgCtrl.isMsgShow(m_arrMsgInx[3])) setChainFinish();
                if (AwardMsgCtrl.isMsgShow(m_arrMsgInx[4])) setWindFinish();
                if (AwardMsgCtrl.isMsgShow(m_arrMsgInx[2])) setBombFinish();
                if (m_FireUICtrl.isNowShowFire || m_FireUICtrl.m_twAlphaUIAll.value > 0) setFireFinish();
            }
        }
        else
        {
            m_iSpToNorCount = 0;
        }

        if (iGunID == 2 && isMyFort)
        {
            GameData.m_iWaitTagtBlastAck = -4;
        }

        // The GunID setter runs before _setRotToShoot, which reads the new barrel.
        GunID = iGunID;
        _setRotToShoot();
        return true;
    }

    /// <summary>
    /// Turns the barrel toward v3To; targeted barrels never turn. The angle is 90 minus atan2(dy,
    /// -dx) in degrees, wrapped to 0 to 360. Straight up gives 0, left gives 90, and right gives
    /// 270.
    /// </summary>
    public void setBarrelRot(Vector3 v3To, bool bSetToPos = false)
    {
        if (m_arrBarrel[m_iBarrelIndex].m_btType == OceanKing2.GameDefine.BarrelID.TARGETED) return;
        if (FortID < 2)
        {
            if (v3To.y < m_v3St.y) v3To.y = m_v3St.y;
        }

        if (bSetToPos)
        {
            m_v3ToThumb = v3To;
        }

        var dx = (v3To.x - m_v3St.x);
        var dy = (v3To.y - m_v3St.y);
        m_v3R = Vector3.zero;
        var cHDeg = 90 - (Mathf.Atan2((float)dy, (float)-dx) * (180 / Mathf.PI));
        if (cHDeg < 0)
        {
            cHDeg += 360;
        }

        // Forts 2 and up clamp angles from 0 to 90 up to 90. Forts 0 and 1 clamp angles above 90
        // up to 180 down to 90, and angles between 180 and 270 to -90. For example, aiming
        // down-left at (-100,-100) gives 135, which is clamped to 90.
        if (FortID >= 2)
        {
            if (cHDeg < 90 && cHDeg >= 0) cHDeg = 90;
            if (cHDeg > 270 && cHDeg < 0) cHDeg = -90;
        }
        else
        {
            if (cHDeg > 90 && cHDeg <= 180) cHDeg = 90;
            if (cHDeg < 270 && cHDeg > 180) cHDeg = -90;
        }

        m_v3R.z = cHDeg;
        m_tfBarrelCntr.localEulerAngles = m_v3R;
    }

    /// <summary>
    /// Targeted barrels fire at once, and elec and drill only turn. Other barrels turn, play their
    /// shoot animation with _Shoot as its callback, and play a sound on the local fort.
    /// </summary>
    void _setRotToShoot()
    {
        if (m_iBarrelIndex == 2 && isMyFort)
        {
            GameData.m_iWaitTagtBlastAck = -5;
        }
        switch (m_arrBarrel[m_iBarrelIndex].m_btType)
        {
            case OceanKing2.GameDefine.BarrelID.TARGETED:  // "targeted" special
                _Shoot();
                break;
            case OceanKing2.GameDefine.BarrelID.ELEC:
            case OceanKing2.GameDefine.BarrelID.DRILL:
                setBarrelRot(m_v3To);
                break;
            default:
                setBarrelRot(m_v3To);
                m_arrBarrel[m_iBarrelIndex].showShoot(_Shoot);
                if (isMyFort)
                {
                    if (m_iBarrelIndex == 7)
                        SndMgr.Play(SndMgr.SE_FIRE_SHOOT);
                    else
                        SndMgr.Play(SndMgr.SE_SHOOT);
                }
                break;
        }
    }

    /// <summary>
    /// Spawns or launches the bullet for the current barrel toward m_v3To, using m_iNewBulletID set
    /// by setShootPoint(int...).
    /// </summary>
    void _Shoot()
    {
        Transform tfBullet = null;
        OceanKing2.GameDefine.BarrelID enBarrelID = m_arrBarrel[m_iBarrelIndex].m_btType;

        switch (enBarrelID)
        {
            case OceanKing2.GameDefine.BarrelID.TARGETED:
                if (m_iTagtSID != -1)
                {
                    if (isMyFort)
                    {
                        GameData.m_iWaitTagtBlastAck = -6;
                    }
                    // Recreates the pooled targeted bullet if its reference was lost.
                    if (m_tfBulletTagt == null)
                    {
                        m_tfBulletTagt = OK2_PoolMgr.Instance.CreateBullet(2, m_tfBarrelCntr.localPosition);
                        m_btTagtHnd = m_tfBulletTagt.GetComponent<OK2_Bullet_Targeted>();
                        m_btTagtHnd.setIsMyFort(isMyFort);
                    }
                    if (isMyFort)
                    {
                        GameData.m_iWaitTagtBlastAck = -7;
                    }


                    m_btTagtHnd.BulletID = m_iNewBulletID;
                    // The local fort reports the hit at fire time: a single-fish request for
                    // m_fishTagt using the main script ID cached when the target was chosen. The
                    // bullet ID is stored in m_iWaitTagtBlastAck before sending.
                    if (isMyFort)
                    {
                        GameData.m_iWaitTagtBlastAck = -8;
                        m_vecBlastReqInfo.Clear();
                        BlastReqInfo info = new BlastReqInfo();
                        info.m_iBulletID = m_iNewBulletID;
                        info.m_cBulletType = m_btTagtHnd.DEF_BULLET_TYPE;
                        GameData.m_iWaitTagtBlastAck = -12;
                        info.m_sBlastInfo.m_vecHitFishInfo.Add(_setHitInfo(m_fishTagt.m_fishInfo, m_iTagtFishMSID));

                        m_vecBlastReqInfo.Add(info);
                        if (m_bWaitSpBlastAck)
                        {
                            m_vecWaitSpBlastBulletID.Add(m_iNewBulletID);
                            m_bWaitSpBlastAck = false;
                        }
                        GameData.m_iWaitTagtBlastAck = m_iNewBulletID;
                        _sendBlastReq();
                    }

                    var fish = GameData.m_arrFishHnd[m_iTagtSID];
                    if (fish != null)
                    {
                        m_btTagtHnd.shoot();
                        m_arrBarrel[m_iBarrelIndex].showShoot();
                        _chkUpdTagtXY();
                        fish.beHit();
                    }
                    else
                    {
                        // If the fish handle is gone, no bullet flies and the target is dropped.
                        m_iTagtSID = -1;
                    }
                }
                else
                {
                    DebugConsole.LogError("鎖定魚SID錯誤!");
                    // A targeted shot without a target is treated as bad server data.
                    GlobalResource.MainGame.OnServerTimeout(0, GameErrorCode.SERVER_RESPONSE_DATA_ERROR);
                }
                break;
            default:
                // Remote forts stop drawing new bullets once DEF_BULLET_SHOW_MAX are alive.
                if (!isMyFort && m_vecMyBullet.Count >= DEF_BULLET_SHOW_MAX)
                {
                    break;
                }
                m_tfFishPos.parent = m_tfBarrelCntr;
                m_tfFishPos.localPosition = DEF_BULLET_START_Y;
                m_tfFishPos.parent = m_tfBarrelCntr.parent;
                // The pool is asked for bullet type m_iBarrelIndex at the muzzle position; a null
                // result spawns nothing.
                tfBullet = OK2_PoolMgr.Instance.CreateBullet(m_iBarrelIndex, m_tfFishPos.localPosition);
                if (tfBullet == null) break;
                OK2_BulletHnd bulletHnd = tfBullet.GetComponent<OK2_BulletHnd>();
                bulletHnd.BulletID = m_iNewBulletID;
                m_vecMyBullet.Add(bulletHnd);

                if ((bulletHnd as OK2_Bullet_Fire) != null)
                {
                    m_vecFireBullet.Add(bulletHnd as OK2_Bullet_Fire);
                }

                // Rotation is reapplied because the shoot animation may have run after the aim
                // changed.
                m_tfBarrelCntr.localEulerAngles = m_v3R;
                bulletHnd.setDXY(m_v3St, m_v3To.x, m_v3To.y, m_v3R);
                break;
        }
    }


    /// <summary>
    /// DateTime ticks are 100 ns, so the factor 0.0000001 gives seconds. A 0.3 s interval needs
    /// 3,000,000 ticks. The baseline moves only when the check passes.
    /// </summary>
    private bool _chkInterval(float time)
    {
        long curTime = System.DateTime.Now.Ticks;
        if (((curTime - m_lBefTime) * 0.0000001) >= time)
        {
            m_lBefTime = curTime;
            return true;
        }
        return false;
    }


    /// <summary>
    /// For the chain, bomb and wind icons, the icon switches to the first of fish 24, 25 and 26
    /// that is in scene, in that order, and the icon is disabled if none is present. Other icons
    /// are enabled only while that fish type is in scene, and an iconID of -1 stays enabled.
    /// </summary>
    void _chkTagtInScene()
    {
        if (m_arrBarrel[m_iBarrelIndex] is OK2_Barrel_Targeted)
        {
            bool bEnable = true;
            var fishID = m_barrelTagt.iconID;

            if (m_barrelTagt.iconID != -1)
            {
                var iChainFishID = 24;
                var iBombFishID = 25;
                var iWindFishID = 26;
                if (fishID == iChainFishID || fishID == iBombFishID || fishID == iWindFishID)
                {
                    if (GlobalResource.TagtListCtrl.isFishInScene(iChainFishID)) fishID = iChainFishID;
                    else if (GlobalResource.TagtListCtrl.isFishInScene(iBombFishID)) fishID = iBombFishID;
                    else if (GlobalResource.TagtListCtrl.isFishInScene(iWindFishID)) fishID = iWindFishID;
                    else bEnable = false;

                    if (m_barrelTagt.iconID != fishID)
                    {// 改變圖示
                        m_barrelTagt.iconID = fishID;
                    }
                }
                else
                {
                    bEnable = GlobalResource.TagtListCtrl.isFishInScene(fishID);
                }
            }

            m_barrelTagt.iconEnable = bEnable;
        }
    }

    /// <summary>
    /// Each frame, steers a live targeted bullet toward the target fish. If the handle is gone it
    /// uses the last position from m_dicDelFishInfo, or else the bullet's own start.
    /// </summary>
    void _chkUpdTagtXY()
    {
        if (m_arrBarrel[m_iBarrelIndex] is OK2_Barrel_Targeted && m_btTagtHnd != null && m_btTagtHnd.isLife && m_iTagtSID != -1 && GameData.m_arrFishHnd.Length > m_iTagtSID)
        {
            if (GameData.m_arrFishHnd[m_iTagtSID] != null)
            {
                m_btTagtHnd.setDXY(m_v3TagtSt, GameData.m_arrFishHnd[m_iTagtSID].position, m_v3R);
            }
            else if (GlobalResource.AllFishMgr.m_dicDelFishInfo.ContainsKey(m_iTagtSID))
            {
                m_btTagtHnd.setDXY(m_v3TagtSt, GlobalResource.AllFishMgr.m_dicDelFishInfo[m_iTagtSID].Position, m_v3R);
            }
            else
            {
                m_btTagtHnd.setDXY(m_v3TagtSt, m_v3TagtSt, m_v3R);
            }
        }
    }

    /// <summary>
    /// Live fish of one type inside the scene with margin 0. A negative TypeID returns an empty
    /// list.
    /// </summary>
    List<ControlManager.sFishStatus> _getTypeFish(int TypeID)
    {
        List<ControlManager.sFishStatus> vecNewList = new List<ControlManager.sFishStatus>();
        if (TypeID >= 0)
        {
            ControlManager.sFishStatus[] arrFishInfo = GameData.m_arrFishInfo;
            for (int i = 0, iLen = arrFishInfo.Length; i < iLen; i++)
            {
                ControlManager.sFishStatus fishInfo = arrFishInfo[i];
                if (fishInfo.SerialID == -1) break;
                else if (fishInfo.ID == TypeID && GameData.isInScene(fishInfo.Position, 0) && GameData.m_arrFishHnd[fishInfo.SerialID] != null && GameData.m_arrFishHnd[fishInfo.SerialID].isLife) vecNewList.Add(arrFishInfo[i]);
            }
        }
        return vecNewList;
    }

    /// <summary>
    /// Picks a random hittable fish matching the icon, inside the scene with a -10 margin. The
    /// lightning and wind icons match by chain or wind kind; other icons match by fish ID. When
    /// nothing matches, m_iTagtSID becomes -1.
    /// </summary>
    void _getTagtFish()
    {
        List<ControlManager.sFishStatus> listFish = new List<ControlManager.sFishStatus>();
        ControlManager.sFishStatus[] arrFishInfo = GameData.m_arrFishInfo;
        for (int i = 0, iLen = arrFishInfo.Length; i < iLen; i++)
        {
            ControlManager.sFishStatus fishInfo = arrFishInfo[i];
            if (fishInfo.SerialID == -1) break;
            bool IsFind = false;
            if (m_barrelTagt.iconID == GlobalResource.TagtListCtrl.DEF_ID_LIGHTNING && fishInfo.FishKind == (sbyte)OceanKing2.GameDefine.SpecialFishKind.Chain) IsFind = true;
            else if (m_barrelTagt.iconID == GlobalResource.TagtListCtrl.DEF_ID_WIND && fishInfo.FishKind == (sbyte)OceanKing2.GameDefine.SpecialFishKind.Wind) IsFind = true;
            else if (fishInfo.ID == m_barrelTagt.iconID) IsFind = true;


            if (IsFind && GameData.isInScene(fishInfo.Position, -10) && _isFishCanHit(GameData.m_arrFishHnd[fishInfo.SerialID])) listFish.Add(arrFishInfo[i]);
        }

        if (listFish.Count >= 1)
        {
            int rnd = UnityEngine.Random.Range(0, listFish.Count);
            m_iTagtSID = listFish[rnd].SerialID;
        }
        else
        {
            m_iTagtSID = -1;
        }
    }

    /// <summary>
    /// Shows only the current barrel, scaling it from 2 down to 1 over DEF_BARREL_CHANGE_TIME, and
    /// initialises it for this fort.
    /// </summary>
    void _chgBarrel()
    {

        if (isMyFort)
        {
            GlobalResource.FortMgr.closeTagtList();
        }
        for (int i = 0, iLen = m_arrBarrel.Length; i < iLen; i++)
        {
            if (m_arrBarrel[i] == null) continue;

            m_arrBarrel[i].gameObject.SetActive(i == m_iBarrelIndex);
            if (i == m_iBarrelIndex)
            {
                GameObject go = m_arrBarrel[i].gameObject;
                go.transform.localScale = new Vector3(2, 2, 1);
                m_twScale = TweenScale.Begin(go, DEF_BARREL_CHANGE_TIME, new Vector3(1, 1, 1));
                m_twScale.callWhenFinished = "_onChgBarrelOK";
            }
        }

        OK2_Barrel_Nor barrelLast = m_arrBarrel[m_iBarrelIndex];
        barrelLast.init(FortID);
        bool bST = true;
        // Targeted, drill, elec and fire barrels restore the container's starting rotation and aim
        // at the targeted start point.
        if (barrelLast.m_btType == OceanKing2.GameDefine.BarrelID.TARGETED
        || barrelLast.m_btType == OceanKing2.GameDefine.BarrelID.DRILL
        || barrelLast.m_btType == OceanKing2.GameDefine.BarrelID.ELEC
        || barrelLast.m_btType == OceanKing2.GameDefine.BarrelID.FIRE)
        {
            m_tfBarrelCntr.localEulerAngles = m_v3BarrelR;
            m_v3To = m_v3TagtSt;
            m_v3ToThumb = m_v3TagtSt;
            m_v3R.z = 0;
            // Elec and drill open their award message with the stored bet, zero that bet, and hide
            // the bet label and barrel button; the local controls switch to SPECIAL_SHOOT.
            if (barrelLast.m_btType == OceanKing2.GameDefine.BarrelID.ELEC)
            {
                bST = false;
                m_arrMsgInx[(int)OK2_AwardMsgCtrl.AwardMsgType.Elec] = AwardMsgCtrl.newAwardMsg(OK2_AwardMsgCtrl.AwardMsgType.Elec, m_iElecBet, isMyFort);
                m_iElecBet = 0;
                if (isMyFort)
                {
                    GlobalResource.UsrCtrlBtn.setStatus(OK2_UsrCtrlBtn.Status.SPECIAL_SHOOT);
                }
            }
            if (barrelLast.m_btType == OceanKing2.GameDefine.BarrelID.DRILL)
            {
                bST = false;
                m_arrMsgInx[(int)OK2_AwardMsgCtrl.AwardMsgType.Drill] = AwardMsgCtrl.newAwardMsg(OK2_AwardMsgCtrl.AwardMsgType.Drill, m_iDrillBet, isMyFort);
                m_iDrillBet = 0;
                if (isMyFort)
                {
                    GlobalResource.UsrCtrlBtn.setStatus(OK2_UsrCtrlBtn.Status.SPECIAL_SHOOT);
                }
            }
        }

        if (m_txtBet.gameObject.activeInHierarchy != bST)
        {
            m_txtBet.gameObject.SetActive(bST);
        }
        if (m_btnBarrel.gameObject.activeInHierarchy != bST)
        {
            m_btnBarrel.gameObject.SetActive(bST);
        }

    }

    private void _onChgBarrelOK()
    {

    }

    /// <summary>
    /// Local fort only. It sends a BOMB request for fish within the bomb's explosion radius around
    /// BombEffectPos.
    /// </summary>
    public void chkBombCollsion(int iBulletID)
    {
        if (isMyFort)
        {
            m_vecTmpFishInfo = _getCircleCollsion(m_fishBomb.BombEffectPos, m_fishBomb.DEF_EXPLO_R);
            setSendBlastReq(iBulletID, OceanKing2.GameDefine.BulletTypeID.BOMB, m_vecTmpFishInfo);
        }
    }

    /// <summary>
    /// Runs once per bomb, because m_fishBomb is cleared. Unlike the other finish methods, the win
    /// passes through CreditToCent first.
    /// </summary>
    public void setBombFinish()
    {
        if (m_fishBomb != null)
        {
            m_fishBomb = null;
            AwardMsgCtrl.showWin(m_arrMsgInx[2], iG_RatioCtrl.Instance.CreditToCent(m_iWinCredit), -3, isMyFort, null);
            m_arrMsgInx[2] = -1;
        }
    }

    /// <summary>
    /// Drill shoot callback. Each call with non-negative hit times adds one pending drill hit,
    /// which _chkSendDrillBlast sends on a later frame.
    /// </summary>
    void _onHitToShootReq(int iLocX, int iLocY, sbyte BulletType, int iStX, int iStY, int iCanHitTimes)
    {
        if (isMyFort)
        {
            if (iCanHitTimes >= 0) m_iSendDrillBlast++;
            OK2_Join_Send.Instance.Send_Shoot_Req(0, iLocX, iLocY, -1, BulletType, iStX, iStY, (sbyte)iCanHitTimes);
        }
    }

    /// <summary>
    /// Sends at most one pending drill hit per frame while the drill still has bullet IDs queued.
    /// An explosion sends its own request, then one hit request for each ID left in the queue.
    /// </summary>
    void _chkSendDrillBlast()
    {
        if (m_bulletDrill != null)
        {
            if (m_iSendDrillBlast > 0 && m_bulletDrill.vecBulletID.Count > 0)
            {
                m_iSendDrillBlast--;
                _sendDrillHitFish();
            }
            if (m_bSendDrillExploBlast && m_bulletDrill.vecBulletID.Count > 0)
            {
                m_bSendDrillExploBlast = false;
                _sendDrillExploBlast();

                if (m_bulletDrill.vecBulletID.Count > 0)
                {
                    for (int i = 0, iLen = m_bulletDrill.vecBulletID.Count; i < iLen; i++)
                    {
                        _sendDrillHitFish();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the drill's next bullet ID and aborts on -1. Fish that died since the overlap are left
    /// out, and the SID list is emptied even when the request carries no fish.
    /// </summary>
    private void _sendDrillHitFish()
    {
        int iBulletID = m_bulletDrill.BulletIDToSend;
        if (iBulletID == -1)
        {
            Debug.LogError("get drill bulletID Error!!!!!!!!!!!");
            return;
        }
        m_vecBlastReqInfo.Clear();
        BlastReqInfo info = new BlastReqInfo();
        info.m_iBulletID = iBulletID;
        info.m_cBulletType = OceanKing2.GameDefine.BulletTypeID.DRILL;
        for (int i = 0, iLen = m_vecDrillHitSID.Count; i < iLen; i++)
        {
            OK2_fishHnd fishHnd = GameData.m_arrFishHnd[m_vecDrillHitSID[i]];
            if (fishHnd != null && fishHnd.isLife)
            {
                info.m_sBlastInfo.m_vecHitFishInfo.Add(_setHitInfo(fishHnd.m_fishInfo, fishHnd.MainScriptID));
            }
        }
        m_vecBlastReqInfo.Add(info);
        _sendBlastReq();
        m_vecDrillHitSID.Clear();
    }

    /// <summary>
    /// Drill callback; the flag is handled by the next Update.
    /// </summary>
    void _chkDrillCollsion()
    {
        if (isMyFort == false) return;
        m_bSendDrillExploBlast = true;
    }

    /// <summary>
    /// Fish within the drill's explosion radius around its current position are sent as
    /// DRILL_EXPLO.
    /// </summary>
    private void _sendDrillExploBlast()
    {
        int iBulletID = m_bulletDrill.BulletIDToSend;
        m_vecTmpFishInfo = _getCircleCollsion(m_bulletDrill.position, m_bulletDrill.DEF_EXPLO_R);
        setSendBlastReq(iBulletID, OceanKing2.GameDefine.BulletTypeID.DRILL_EXPLO, m_vecTmpFishInfo);
    }

    public void showDrillExplo()
    {
        // setDrillFinish runs as the explosion's completion callback.
        m_bulletDrill.showExplo(setDrillFinish);
    }

    /// <summary>
    /// Each fish in m_vecTmpFishInfo dies with probability one half, since Random.Range(0, 2)
    /// yields 0 or 1. A fish that dies gets score 20 and odds 2.
    /// </summary>
    private void _onDrillExploToFishGet()
    {
        OK2_fishHnd[] arrFishHnd = GameData.m_arrFishHnd;
        for (int i = 0, iLen = m_vecTmpFishInfo.Count; i < iLen; i++)
        {
            if (Random.Range(0, 2) == 1)
            {
                ControlManager.sFishStatus fishInfo = m_vecTmpFishInfo[i];
                OK2_fishHnd fishHnd = arrFishHnd[fishInfo.SerialID];
                setScoreInfo(fishHnd, 20, 2);
                fishHnd.Die(null, true);
                GlobalResource.PathMgr.SetFishDeath(fishInfo.SerialID);
            }
        }
    }

    /// <summary>
    /// Returns early without a drill, so repeated calls are harmless. The lock is cleared before
    /// GunID is restored so the setter accepts the change.
    /// </summary>
    void setDrillFinish()
    {
        if (m_bulletDrill == null)
        {
            return;
        }
        m_bulletDrill.clear(0);
        m_bulletDrill = null;
        m_iSendDrillBlast = 0;
        m_bSendDrillExploBlast = false;
        if (isMyFort)
        {
            GlobalResource.UsrCtrlBtn.setStatus(OK2_UsrCtrlBtn.Status.MAIN_GAME_NORMAL);
        }
        m_bLockGun = false;

        GunID = m_iBefBarrelInx;

        AwardMsgCtrl.showWin(m_arrMsgInx[0], m_iWinCredit, -3, isMyFort, null);
        m_arrMsgInx[0] = -1;

        if (isMyFort)
        {
            GlobalResource.FortMgr.AwardShootLock = false;
            GlobalResource.MainGame.m_mgsSte = OceanKing2_MainGame.MainGameState.WAIT_USR_SHOOT;
        }
    }

    /// <summary>
    /// Local fort only. Each on-screen, hittable fish's origin is converted into the elec barrel's
    /// parent space and tested with elec.chkCollision; the matches are sent as one ELEC request.
    /// </summary>
    void _chkElecCollision(int iBulletID)
    {
        if (isMyFort == false) return;
        m_vecTmpFishInfo.Clear();

        OK2_fishHnd[] arrFishHnd = GameData.m_arrFishHnd;
        ControlManager.sFishStatus[] arrFishInfo = GameData.m_arrFishInfo;
        for (int i = 0, iLen = arrFishInfo.Length; i < iLen; i++)
        {
            ControlManager.sFishStatus fishInfo = arrFishInfo[i];
            int SID = fishInfo.SerialID;
            Vector3 pos = fishInfo.Position;
            if (SID == -1) break;
            if (pos.x < -568f || pos.x > 568f || pos.y < -320f || pos.y > 320f) continue;

            OK2_fishHnd fishHnd = arrFishHnd[SID];
            if (!_isFishCanHit(fishHnd)) continue;

            m_tfFishPos.parent = fishHnd.transform;
            m_tfFishPos.localPosition = Vector3.zero;
            OK2_Barrel_Elec elec = m_arrBarrel[m_iBarrelIndex] as OK2_Barrel_Elec;
            m_tfFishPos.parent = elec.transform.parent;
            if (elec.chkCollision(m_tfFishPos.localPosition))
            {
                m_vecTmpFishInfo.Add(fishInfo);
            }
        }
        setSendBlastReq(iBulletID, OceanKing2.GameDefine.BulletTypeID.ELEC, m_vecTmpFishInfo);
    }

    /// <summary>
    /// Each fish dies with probability one half, but the last one always dies and carries
    /// setElecFinish as its Die callback. An empty list does nothing.
    /// </summary>
    private void _onElecShootToFishGet()
    {
        OK2_fishHnd[] arrFishHnd = GameData.m_arrFishHnd;
        for (int i = 0, iLen = m_vecTmpFishInfo.Count; i < iLen; i++)
        {
            if (Random.Range(0, 2) == 1 || i == iLen - 1)
            {
                ControlManager.sFishStatus fishInfo = m_vecTmpFishInfo[i];
                OK2_fishHnd fishHnd = arrFishHnd[fishInfo.SerialID];
                setScoreInfo(fishHnd, 50, 5);
                fishHnd.Die((i == iLen - 1) ? new OK2_fishHnd.cbFunc(setElecFinish) : null, true);
                GlobalResource.PathMgr.SetFishDeath(fishInfo.SerialID);
            }
        }

    }

    /// <summary>
    /// Shows the elec win. The lock and gun are restored only when the shoot animation ends, in
    /// _onElecAniEnd.
    /// </summary>
    public void setElecFinish()
    {
        DebugConsole.LogWarning("setElecFinish");
        if (isMyFort)
        {
            GlobalResource.UsrCtrlBtn.setStatus(OK2_UsrCtrlBtn.Status.MAIN_GAME_NORMAL);
        }

        OK2_Barrel_Elec elec = m_arrBarrel[m_iBarrelIndex] as OK2_Barrel_Elec;
        elec.setShootAniEnd(_onElecAniEnd);

        AwardMsgCtrl.showWin(m_arrMsgInx[1], m_iWinCredit, -3, isMyFort, null);
        m_arrMsgInx[1] = -1;
    }

    void _onElecAniEnd()
    {
        DebugConsole.LogWarning("_onElecAniEnd[][]");
        m_bLockGun = false;
        GunID = m_iBefBarrelInx;

        if (isMyFort)
        {
            GlobalResource.FortMgr.AwardShootLock = false;
            GlobalResource.MainGame.m_mgsSte = OceanKing2_MainGame.MainGameState.WAIT_USR_SHOOT;
        }
    }

    /// <summary>
    /// Cycles the switchable barrels: index 2 becomes (2 + 1) % 3 = 0. From special index 4 it asks
    /// for 5 % 3 = 2, which the setter refuses while m_bLockGun is set.
    /// </summary>
    void _onBarrelClick(GameObject button)
    {
        GunID = (m_iBarrelIndex + 1) % ((DEF_BARREL_CAN_CHANGE_NUM < m_arrBarrel.Length) ? DEF_BARREL_CAN_CHANGE_NUM : m_arrBarrel.Length);
        _chgBarrel();
    }

    /// <summary>
    /// Drops the current target when m_iTagtSID is positive and that fish's type differs from the
    /// chosen icon.
    /// </summary>
    public void onListTagtBtn(int typeID)
    {
        m_barrelTagt.iconID = typeID;
        GlobalResource.FortMgr.closeTagtList();
        if (m_iTagtSID > 0 && GameData.m_arrFishHnd[m_iTagtSID] != null && GameData.m_arrFishHnd[m_iTagtSID].m_fishInfo.ID != typeID)
        {
            m_iTagtSID = -1;
        }
    }

    /// <summary>
    /// Switches to barrel 3 first, so the shoot animation and _chkElecCollision run on the elec
    /// barrel.
    /// </summary>
    public void onShootElec(int BulletID)
    {
        GunID = 3;
        OK2_Barrel_Nor barrel = m_arrBarrel[m_iBarrelIndex];
        barrel.showShoot(null, _chkElecCollision, BulletID);
    }

    /// <summary>
    /// Creates the drill bullet from the pool for the current barrel and wires its hit-count and
    /// shoot-request callbacks. If the pool returns null, nothing is shown.
    /// </summary>
    public void onShootDrill(int canHitTimes, Vector3 BulletStPos)
    {
        OK2_Barrel_Nor barrel = m_arrBarrel[m_iBarrelIndex];

        Transform tfBullet = OK2_PoolMgr.Instance.CreateBullet(m_iBarrelIndex, BulletStPos);
        if (tfBullet == null) return;
        m_bulletDrill = tfBullet.GetComponent<OK2_Bullet_Drill>();
        m_bulletDrill.setIsMyFort(isMyFort);
        m_bulletDrill.setCanHitTimes(canHitTimes, _chkDrillCollsion);
        m_bulletDrill.m_shootReqCB = _onHitToShootReq;
        barrel.showShoot();
    }

    /// <summary>
    /// Muzzle position in the barrel container's parent space, computed the same way as in _Shoot.
    /// </summary>
    public Vector3 getShootStartPos()
    {
        m_tfFishPos.parent = m_tfBarrelCntr;
        m_tfFishPos.localPosition = DEF_BULLET_START_Y;
        m_tfFishPos.parent = m_tfBarrelCntr.parent;
        return m_tfFishPos.localPosition;
    }
    #endregion

    OK2_GlobalResource GlobalResource;
    OK2_GameData GameData;
    OK2_SoundMgr SndMgr;
    TweenScale m_twScale;

    Transform m_tfFishPos;
    int m_iBarrelIndex;
    /// <summary>
    /// Set by _setHitInfo when a special fish is hit. chkCollision and _Shoot consume it by queuing
    /// the bullet ID in m_vecWaitSpBlastBulletID.
    /// </summary>
    bool m_bWaitSpBlastAck;
    public List<int> m_vecWaitSpBlastBulletID;


    /// <summary>
    /// Player aim point; m_v3To is where the next bullet heads and m_v3R is the barrel rotation
    /// applied to bullets.
    /// </summary>
    Vector3 m_v3ToThumb;
    Vector3 m_v3To;
    Vector3 m_v3St;
    Vector3 m_v3R;
    Vector3 m_v3TagtSt;
    Vector3 m_v3TagtBefFishPos;
    /// <summary>
    /// Container rotation captured in Awake and restored when a special barrel is selected.
    /// </summary>
    Vector3 m_v3BarrelR;



    /// <summary>
    /// Last switchable barrel before a special one; finish methods assign it back to GunID.
    /// </summary>
    int m_iBefBarrelInx = -1;
    long m_lBefTime;
    int m_iNewBulletID;
    /// <summary>
    /// Main script ID of m_fishTagt, cached when the targeted shot request is sent.
    /// </summary>
    int m_iTagtFishMSID;
    /// <summary>
    /// Serial ID of the targeted fish, or -1 when there is none.
    /// </summary>
    int m_iTagtSID = -1;
    OK2_fishHnd m_fishTagt;

    // homemade
    int m_iFortID;
    bool m_isMyFort;
    int m_iCreditMoney;
    int m_iCreditBet;
    /// <summary>
    /// Drill hit requests still to send; _chkSendDrillBlast sends one per frame.
    /// </summary>
    int m_iSendDrillBlast;
    bool m_bSendDrillExploBlast;
}
