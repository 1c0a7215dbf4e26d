/*
 * Scene singleton that exposes the game's UI controllers to other code through Instance, which is
 * set in Awake. On Start it takes the button manager from that manager's own singleton, then calls
 * clear to return each controller to its hidden or initial state.
 */
using UnityEngine;

public class FongShen_GlobalResource : MonoBehaviour {

	static FongShen_GlobalResource m_Instance;

	public IG_TopBar TopBar;
	public IG_SlotBar SlotBar;
	public FongShen_SlotBtnMgr SlotBtnMgr;
	public FongShen_ShowResultMgr ShowResultMgr;
	public FS_SpinReelGroupCtrl SpinReelGroupCtrl;
	public FS_BigWinNumberCtrl BigWinHnd;
	public FS_AllSameWinCtrl AllSameWinHnd;
	public FS_ElementGroupCtrl ElementListenBarCtrl;
	public FS_MsgTitleGroupCtrl MsgTitleCtrl;
	public FS_ListenSpinGroupCtrl ListenSpinGroupCtrl;
	public FS_GodBarGroupCtrl GodBarGroupCtrl;
	public FongShen_CheatKeyHnd CheatKeyHnd;
	public FS_InfoCtrl InfoHnd;

	public FongShen_SoundMgr SndMgr;

	public static FongShen_GlobalResource Instance
	{
		get { return m_Instance; }
	}

	public FongShen_GlobalResource () {

	}

	void Awake()
	{
		// Assigned in Awake so other objects can use Instance from their Start, which Unity runs
		// after Awake.
		m_Instance = this;

		if (TopBar == null) {
			Debug.LogError ("TopBar Null Error!!!");
		}
		if (SlotBar == null) {
			Debug.LogError ("SlotBar Null Error!!!");
		}
	}

	void Start () {
		SlotBtnMgr = FongShen_SlotBtnMgr.Instance;
		clear ();
	}
	
	void Update () {
		
	}

	/// <summary>
	/// Each referenced controller must be assigned in the scene, or the matching call here fails.
	/// </summary>
	public void clear() {
		SpinReelGroupCtrl.ClearAllWildSymbolEftActive ();
		BigWinHnd.setBigNumActive (false, 0,null);
		ShowResultMgr.clear ();
		ElementListenBarCtrl.Clear ();
		MsgTitleCtrl.HideAllMsgTitle ();
		GodBarGroupCtrl.initGodBar ();
		GodBarGroupCtrl.HideGodBar ();
		AllSameWinHnd.HideAllSameWin ();
		InfoHnd.HideInfo ();
	}
}
