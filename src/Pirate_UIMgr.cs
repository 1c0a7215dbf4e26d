/*
 * Scene-level hub that exposes the Pirate wheel, bonus, win, bar, info, cheat-key and sound
 * components through a static Instance. Awake records the instance and logs an error for each
 * reference left unassigned in the inspector. Start then initialises the wheel, bonus and win
 * managers, and clear resets those plus the info handler and sound manager.
 */
using UnityEngine;

public class Pirate_UIMgr : MonoBehaviour {
    private static Pirate_UIMgr _instance;

    public Pirate_WheelMgr          WheelMgr;
    public Pirate_BonusCtrl         BonusCtrl;
    public Pirate_BonusGameMgr      BonusMgr;
    public Pirate_WinMgr            WinMgr;
    public IG_SlotBar SlotBar;
    public IG_TopBar TopBar;
    public iG_ShowInfoHnd           InfoHnd;
    public Pirate_CheatKeyHnd       CheatKeyHnd;
    public Pirate_SoundMgr SndMgr;
    
    public static Pirate_UIMgr Instance {
        get {
            return _instance;
        }
    }

    private void Awake () {
        // Instance is set in Awake, so it is null until this object has awoken; the Awake of a
        // second copy would replace it.
        _instance = this;

        if (SlotBar == null) {
            Debug.LogError("請把slotBar拖進來");
        }

        if (TopBar == null) {
            Debug.LogError("請把topBar拖進來");
        }

        if (CheatKeyHnd == null) {
            Debug.LogError("CheatKetCtrl is null");
        }

        if (WheelMgr == null) {
            Debug.LogError("請把Pirate_WheelMgr拖進來");
        }

        if (BonusCtrl == null) {
            Debug.LogError("請把Pirate_BonusCtrl拖進來");
        }

        if (BonusMgr == null) {
            Debug.LogError("請把Pirate_BonusGameMgr拖進來");
        }

        if (WinMgr == null) {
            Debug.LogError("請把Pirate_WinMgr拖進來");
        }

        if (InfoHnd == null) {
            Debug.LogError("InfoHnd is null");
        }

        if (SndMgr == null) {
            Debug.LogError("SndMgr is null");
        }

    }
    private void Start() {
        init();
    }

    /// <summary>
    /// Only these three managers are initialised here; clear also resets InfoHnd and SndMgr.
    /// </summary>
    public void init() {
        WheelMgr.init();
        BonusMgr.init();
        WinMgr.init();
        
    }
    public void clear() {
        WheelMgr.clear();
        BonusMgr.clear();
        WinMgr.clear();
        InfoHnd.clear();
        SndMgr.clear();
    }
}
