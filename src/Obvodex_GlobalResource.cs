/*
 * Holds scene-wide references for the slot game as a singleton: Awake stores the instance so other
 * components can read it from their Start, and Start disables this component and takes SlotBtnMgr
 * from Obvodex_SlotBtnMgr.Instance.
 */
using UnityEngine;

public class Obvodex_GlobalResource : MonoBehaviour {
    private static Obvodex_GlobalResource m_Instance;
    public IG_TopBar TopBar;
    public IG_SlotBar SlotBar;
    public Obvodex_WheelScrollMgr SpinReelCtrl;
    public Obvodex_YouWinHnd YouWinHnd;
    public Obvodex_SoundMgr SndMgr;
    public Obvodex_MainGame MainGameMgr;
    public Obvodex_HitBoxShow HitBox;
    public Obvodex_SlotBtnMgr SlotBtnMgr;
    public Obvodex_FreeGame FreeGameMgr;
    
    public static Obvodex_GlobalResource Instance
    {
        get { return m_Instance; }
    }   

	// Use this for initialization
	void Awake()
    {
        m_Instance = this;
	}
	
	void Start () 
    {
        this.enabled = false;
        SlotBtnMgr = Obvodex_SlotBtnMgr.Instance;
	} 
	void Update () {  
	}
}
