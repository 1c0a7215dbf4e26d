using UnityEngine;

/// <summary>
/// The Dolphin scene's shared parts, set in the inspector. Awake sets Instance, so the other
/// components take it in their Start.
/// </summary>
public class Dolphin_GlobalResource : MonoBehaviour {
	private static Dolphin_GlobalResource m_Instance;

	public IG_TopBar TopBar;
	public IG_SlotBar SlotBar;
	public Dolphin_MainSoundMgr SndMgr;
	public DolphinSpinReelGroupCtrl SpinReelCtrl;
	public Dolphin_ShowResultMgr ShowResultMgr;
	public Dolphin_YouWinHnd YouWinHnd;
	public Dolphin_BonusCtrl BonusCtrl;
	public iG_ShowInfoHnd InfoHnd;

	public static Dolphin_GlobalResource Instance
	{
		get { return m_Instance; }
	}

	void Awake()
	{
		m_Instance = this;
		if (TopBar == null)
			Debug.LogError("TopBar Null Error!!!");
		if (SlotBar == null)
			Debug.LogError("SlotBar Null Error!!!");
	}
}
