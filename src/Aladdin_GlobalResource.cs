using UnityEngine;

/// <summary>
/// The Aladdin scene's shared parts, set in the inspector. Awake sets Instance, so the other
/// components take it in their Start.
/// </summary>
public class Aladdin_GlobalResource : MonoBehaviour {
	private static Aladdin_GlobalResource m_Instance;

	public IG_TopBar TopBar;
	public IG_SlotBar SlotBar;
	public Aladdin_SoundMgr SoundMgr;
	public Aladdin_MainGame MainGameMgr;
	public Aladdin_FreeGame FreeGameMgr;
	public Aladdin_WheelSrcollMgr SpinReelCtrl;
	public Aladdin_ShowResultMgr ShowResultMgr;
	public Aladdin_NumMark NumMarkMgr;
	public Aladdin_YouWinHnd YouWinHnd;
	public Aladdin_SymbolAnimation SymbolAnimationMgr;
	public Aladdin_ChangeStage ChangeStageMgr;
	public Aladdin_FGAnimation FGAnimationMgr;
	public Aladdin_FGEffect FGEffect;
	public Aladdin_FreeAgainAni FreeGameAgainMgr;

	public static Aladdin_GlobalResource Instance
	{
		get { return m_Instance; }
	}

	void Awake()
	{
		m_Instance = this;

		if (TopBar == null) {
			Debug.LogError ("TopBar Null Error!!!");
		}
		if (SlotBar == null) {
			Debug.LogError ("SlotBar Null Error!!!");
		}
	}
}
