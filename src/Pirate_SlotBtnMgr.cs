using UnityEngine;

/// <summary>
/// Maps a game state to the enabled and visible flags of the slot bar's buttons and pushes all
/// eight to the bar, so each state fully replaces the previous one.
/// </summary>
public class Pirate_SlotBtnMgr
{
    public enum Status
    {
        DISABLE,
        WAIT_TO_SPIN,
        WAIT_TO_STOP,
        WAIT_TO_START,
        START_UNENABLE,
        WAIT_TO_TAKE,
    }

    IG_SlotBar m_SlotBar;

    static Pirate_SlotBtnMgr m_Instance = new Pirate_SlotBtnMgr();
    public static Pirate_SlotBtnMgr Instance
    {
        get { return m_Instance; }
    }

    public void setSlotBtnStu(Status state, bool isAutoSpin = false)
    {
        // The bar is looked up lazily and cached; a bar destroyed with its scene compares equal to
        // null, so the next scene's bar is picked up again.
        if (m_SlotBar == null && Pirate_UIMgr.Instance != null)
            m_SlotBar = Pirate_UIMgr.Instance.SlotBar;
        if (m_SlotBar == null)
            return;

        bool PositiveNegativeBtnDisable = true;
        bool SpinBtnDisable = true;
        bool SpinBtnActive = true;
        bool StartBtnDisable = true;
        bool StartBtnActive = false;
        bool AutoSpinBtnActive = false;
        bool TakeBtnDisable = true;
        bool TakeBtnActive = false;
        switch (state)
        {
            case Status.DISABLE:
                AutoSpinBtnActive = isAutoSpin;
                break;
            case Status.WAIT_TO_SPIN:
                // The bet stays locked while auto-spinning.
                PositiveNegativeBtnDisable = isAutoSpin;
                SpinBtnDisable = false;
                AutoSpinBtnActive = isAutoSpin;
                break;
            case Status.WAIT_TO_STOP:
                // The spin button now stops the reels.
                SpinBtnDisable = false;
                AutoSpinBtnActive = isAutoSpin;
                break;
            case Status.WAIT_TO_START:
                SpinBtnActive = false;
                StartBtnDisable = false;
                StartBtnActive = true;
                break;
            case Status.START_UNENABLE:
                SpinBtnActive = false;
                StartBtnActive = true;
                break;
            case Status.WAIT_TO_TAKE:
                SpinBtnActive = false;
                TakeBtnDisable = false;
                TakeBtnActive = true;
                break;
        }

        m_SlotBar.SetPositiveNegativeBtnsDisable(PositiveNegativeBtnDisable);
        m_SlotBar.SetSpinBtnDisable(SpinBtnDisable);
        m_SlotBar.SetSpinBtnActive(SpinBtnActive);
        m_SlotBar.SetStartBtnDisable(StartBtnDisable);
        m_SlotBar.SetStartBtnActive(StartBtnActive);
        m_SlotBar.SetAutoSpinBtnActive(AutoSpinBtnActive);
        m_SlotBar.SetTakeBtnDisable(TakeBtnDisable);
        m_SlotBar.SetTakeBtnActive(TakeBtnActive);
    }
}
