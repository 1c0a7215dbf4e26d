/*
 * Maps a button-bar state to the eight enable and visibility settings of the scene's IG_SlotBar
 * and applies them together. Callers pick one of the six state constants and may say whether auto
 * spin is on. Each call sets every button, so the bar never keeps a setting from the previous
 * state.
 */
using UnityEngine;
using lannelio;

public class Dolphin_SlotBtnMgr
{
    /// <summary>
    /// The state codes are only compared in setSlotBtnStu's switch. Any other value falls to the
    /// defaults, which match DISABLE except that the auto-spin button stays hidden.
    /// </summary>
    public const int DISABLE        = 10000;
    public const int WAIT_TO_SPIN   = 10011;
    public const int WAIT_TO_STOP   = 10012;
    public const int WAIT_TO_START  = 10031;
    public const int START_IN_FEVER = 10032;
    public const int WAIT_TO_TAKE   = 10050;
    IG_SlotBar m_SlotBar;

    static Dolphin_SlotBtnMgr m_Instance = new Dolphin_SlotBtnMgr();
    public static Dolphin_SlotBtnMgr Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// The lookup reads Dolphin_GlobalResource.Instance, so calls come after that component's
    /// Awake. If the bar is still null, the call does nothing and the lookup is retried on the next
    /// call.
    /// </summary>
    public void setSlotBtnStu(int state, bool isAutoSpin = false)
    {
        if(m_SlotBar == null)
            m_SlotBar = Dolphin_GlobalResource.Instance.SlotBar;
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
            case DISABLE:
                PositiveNegativeBtnDisable = true;
                SpinBtnDisable = true;
                SpinBtnActive = true;
                StartBtnDisable = true;
                StartBtnActive = false;
                AutoSpinBtnActive = isAutoSpin;
                TakeBtnDisable = true;
                TakeBtnActive = false;
                break;
            case WAIT_TO_SPIN:
                // Only while auto spin runs does waiting to spin lock the bet plus and minus
                // buttons; DISABLE and WAIT_TO_STOP lock them either way.
                PositiveNegativeBtnDisable = isAutoSpin;
                SpinBtnDisable = false;
                SpinBtnActive = true;
                StartBtnDisable = true;
                StartBtnActive = false;
                AutoSpinBtnActive = isAutoSpin;
                TakeBtnDisable = true;
                TakeBtnActive = false;
                break;
            case WAIT_TO_STOP:
                PositiveNegativeBtnDisable = true;
                // Waiting for the reels to stop keeps the spin button enabled, unlike DISABLE; the
                // two states otherwise set the same flags.
                SpinBtnDisable = false;
                SpinBtnActive = true;
                StartBtnDisable = true;
                StartBtnActive = false;
                AutoSpinBtnActive = isAutoSpin;
                TakeBtnDisable = true;
                TakeBtnActive = false;
                break;
            case WAIT_TO_START:
                PositiveNegativeBtnDisable = true;
                SpinBtnDisable = true;
                SpinBtnActive = false;
                StartBtnDisable = false;
                StartBtnActive = true;
                AutoSpinBtnActive = false;
                TakeBtnDisable = true;
                TakeBtnActive = false;
                break;
            case START_IN_FEVER:
                PositiveNegativeBtnDisable = true;
                SpinBtnDisable = true;
                SpinBtnActive = false;
                StartBtnDisable = true;
                // The start button is shown but disabled here, where WAIT_TO_START enables it; the
                // spin button is hidden in both.
                StartBtnActive = true;
                AutoSpinBtnActive = false;
                TakeBtnDisable = true;
                TakeBtnActive = false;
                break;
            case WAIT_TO_TAKE:
                PositiveNegativeBtnDisable = true;
                SpinBtnDisable = true;
                SpinBtnActive = false;
                StartBtnDisable = true;
                StartBtnActive = false;
                AutoSpinBtnActive = false;
                // Only the take button is shown and enabled; auto spin is hidden whatever
                // isAutoSpin says.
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
