/*
 * Holds the scene's game subsystems in inspector fields and exposes them through a static Instance
 * so other scripts can reach them. Awake registers the instance and logs each reference left
 * unset. Start then runs init, which first inits the shared pool manager and then each subsystem.
 * OnDestroy runs clear, which tears the subsystems down, stops both server timeouts and clears the
 * pool manager last.
 */
using UnityEngine;

public class OK2_GlobalResource : MonoBehaviour
{
    static private OK2_GlobalResource m_Instance;
    /// <summary>
    /// Set in Awake with no check for an existing instance, so the last one to wake wins; it is
    /// null before any Awake has run.
    /// </summary>
    static public OK2_GlobalResource Instance
    {
        get
        {
            return m_Instance;
        }
    }

    //主遊戲程式
    public OceanKing2_MainGame MainGame;
    //切換水世介＆魚＆大魚
    public OK2_ChgStgMgr ChgStgMgr;
    //長按機制
    public OK2_UsrCtrlBtn UsrCtrlBtn;
    //砲台
    public OK2_FortCtrlMgr FortMgr;
    //艦長模式
    public OK2_TargetedListCtrl TagtListCtrl;
    //魚魚魚
    public OK2_AllFishMgr AllFishMgr;
    //特寫大魚
    public OK2_dragonHnd DragonHnd;
    //得分呈現
    public OK2_winShowCtrl WinShowCtrl;
    //魚path
    public ControlManager PathMgr;
    //音樂管理
    public OK2_SoundMgr SndMgr;
    //列表控制
    public iG_ShowInfoHnd InfoHnd;
    //跑馬燈
    public OK2_AnnounceCtrl AnnouceCtrl;
    //GUI文字
    public UILabel m_txtFPS;
    public UILabel m_txtTime;
    public UILabel m_txtScriptName;
    //交換場景用黑色背景
    public GameObject m_bk;
    //shootTimeOut(cd for 當palyerid改變, but 遊戲結算還未收到ID)
    public OK2_ShootTimeOut ServerShootTimeOut;
    // blastTimeOut(cd for 爆炸子彈)
    public OK2_BlastTimeOutMgr ServerBlastTimeOut;
    //local script id
    public int LocalTestScriptID = 1;
    /// <summary>
    /// Missing references are only logged here; init and clear still call through them later.
    /// </summary>
    void Awake()
    {
        m_Instance = this;
        if (MainGame == null)
        {
            Debug.LogError("MainGame is null");
        }
        if (ChgStgMgr == null)
        {
            Debug.LogError("OK2_ChgStgMgr ChgStgMgr is null");
        }
        if (UsrCtrlBtn == null)
        {
            Debug.LogError("OK2_UsrCtrlBtn UsrCtrlBtn is null");
        }
        if (FortMgr == null)
        {
            Debug.LogError("OK2_FortCtrlMgr is null");
        }
        if (TagtListCtrl == null)
        {
            Debug.LogError("OK2_TargetedListCtrl TagtListCtrl is null");
        }
        if (AllFishMgr == null)
        {
            Debug.LogError("OK2_AllFishMgr AllFishMgr is null");
        }
        if (DragonHnd == null)
        {
            Debug.LogError("OK2_dragonHnd DragonHnd is null");
        }
        if (WinShowCtrl == null)
        {
            Debug.LogError("OK2_winShowCtrl WinShowCtrl is null");
        }
        if (PathMgr == null)
        {
            Debug.LogError("ControlManager PathMgr is null");
        }
        if (SndMgr == null)
        {
            Debug.LogError("SndMgr is null");
        }
        if (InfoHnd == null)
        {
            Debug.LogError("InfoHnd is null");
        }
        if (AnnouceCtrl == null)
        {
            Debug.LogError("AnnouceCtrl is null");
        }
        if (m_bk == null)
        {
            Debug.LogError("m_bk is null");
        }
        if (ServerShootTimeOut == null)
        {
            Debug.LogError("ServerTimeOut is null");
        }
        if (ServerBlastTimeOut == null)
        {
            Debug.LogError("ServerTimeOut is null");
        }
    }

    void Start()
    {
        this.enabled = false;

        init();
    }

    void OnDestroy()
    {
        clear();
    }

    //init all init list
    public void init()
    {
        // The pool manager is initialised before any subsystem, and in clear it is cleared after
        // all of them.
        OK2_PoolMgr.Instance.init();
        
        ChgStgMgr.init();
        UsrCtrlBtn.init();
        FortMgr.init();
        TagtListCtrl.init();
        AllFishMgr.init();
        DragonHnd.init();
        WinShowCtrl.init();
        PathMgr.Clear();
        // The scene-switch backdrop starts hidden.
        m_bk.SetActive(false);
    }

    //清除全部
    public void clear()
    {
        ChgStgMgr.clear();
        UsrCtrlBtn.clear();
        FortMgr.clear();
        TagtListCtrl.clear();
        // DragonHnd is the only subsystem checked for null before clearing; the others are called
        // directly.
        if (DragonHnd != null)
        {
            DragonHnd.clear();
        }
        AllFishMgr.clear();
        WinShowCtrl.clear();
        PathMgr.Clear();
        InfoHnd.clear();
        m_bk.SetActive(false);
        // Stops the single player-ID shoot timer and returns every per-bullet blast timer to its
        // pool.
        ServerShootTimeOut.StopCD();
        ServerBlastTimeOut.clear();
        
        // Cleared last, after every subsystem's clear has run.
        OK2_PoolMgr.Instance.clear();
    }
}
