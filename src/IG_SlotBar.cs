/*
 * Drives a slot-machine control bar: bet level arrows, spin, start, auto-spin and take buttons,
 * the win amount and an auto-spin count panel. Button scripts only raise the public static flags.
 * Update consumes them once per frame, ignores them while the matching button is disabled, syncs
 * each UIButton with its disable flag and starts the next auto spin. The game reports the balance
 * through SetMoney and spin progress through SetSpinState, and receives requests through the
 * registered callbacks. The money check picks the highest affordable bet at or below the current
 * one.
 */
using UnityEngine;

public class IG_SlotBar : MonoBehaviour 
{
    /// <summary>
    /// Static, so other scripts set them without a reference, and they are shared by every
    /// IG_SlotBar; whichever instance runs Update first clears them.
    /// </summary>
    public static bool m_bNegativeBtnClicked = false;
    public static bool m_bPositiveBtnClicked = false;
    public static bool m_bSpinBtnClicked = false;
    public static bool m_bSpinBtnHoldPressed = false;
    public static bool m_bStartBtnClicked = false;
    public static bool m_bAutoSpinBtnClicked = false;
    public static bool m_bTakeBtnClicked = false;

    /// <summary>
    /// Read each frame by Update, which both drops clicks on disabled buttons and applies the
    /// disabled look.
    /// </summary>
    private bool m_bNegativeBtnDisable = false;
    private bool m_bPositiveBtnDisable = false;
    private bool m_bSpinBtnDisable = false;
    private bool m_bStartBtnDisable = false;
    private bool m_bAutoSpinBtnDisable = false;
    private bool m_bTakeBtnDisable = false;
    private UIButton m_NegativeUIButton;
    private UIButton m_PositiveUIButton;
    private UIButton m_SpinUIButton;
    private UIButton m_StartUIButton;
    private UIButton m_AutoSpinUIButton;
    private UIButton m_TakeUIButton;

    private UILabel m_PlayLabel;
    private UILabel m_TotalPlayLabel;
    private UILabel m_AutoSpinLabel;

    private IG_NumberAnimation m_WinMoneyAnimation;

    /// <summary>
    /// Per-line bet for each level; the total bet is the level value times m_iLines, e.g. 5 × 9 =
    /// 45.
    /// </summary>
    private int[] m_BetLevelArray;
    private int m_iCurrentBetLevelIndex;
    /// <summary>
    /// Public, so it can be set on the component; every affordability check multiplies by it.
    /// </summary>
    public int m_iLines = 9;
    /// <summary>
    /// Last balance passed to SetMoney, compared against total bets.
    /// </summary>
    private int m_iMoney;

    private SpinBtnClickedCB m_SpinBtnClickedCB;
    private StartBtnClickedCB m_StartBtnClickedCB;
    private ChangeAutoSpinStateCB m_ChangeAutoSpinStateCB;
    private TakeBtnClickedCB m_TakeBtnClickedCB;
    private NegativeBtnClickedCB m_NegativeBtnClickedCB;
    private PositiveBtnClickedCB m_PositiveBtnClickedCB;

    private GameObject m_SpinBtn;
    private GameObject m_StartBtn;
    private GameObject m_AutoSpinBtn;
    private GameObject m_TakeBtn;
    private GameObject m_AutoSpinPanel;
    private bool m_bAutoSpinPanelOpened;

    private bool m_bInAutoSpin;
    /// <summary>
    /// Starts as State_SpinFinish; only SetSpinState and OnSpinBtnClicked change it, and the
    /// auto-spin driver in Update starts a spin only in that state.
    /// </summary>
    private SpinState m_SpinState = SpinState.State_SpinFinish;
    public enum SpinState
    {
        State_SpinStart = 0,
        State_SpinStopRightNow = 1,
        State_SpinSettle = 2,
        State_SpinFinish = 3,
    }
    /// <summary>
    /// Set when auto mode starts a spin and cleared only when SetSpinState reports
    /// State_SpinFinish, so Update starts no second spin before the game reports the first one
    /// finished.
    /// </summary>
    private bool m_bWaitNextSpinFinish;
    /// <summary>
    /// Spins left in auto mode, set from a panel button and counted down as each spin starts.
    /// </summary>
    private int m_iAutoSpinNumber;

	// Use this for initialization
	void Start () 
    {
        // Each path must exist under this object, or the following GetComponent call throws on the
        // null Transform.
        Transform t = base.gameObject.transform.Find("Play/Label");
        m_PlayLabel = t.gameObject.GetComponent<UILabel>();
        t = base.gameObject.transform.Find("TotalPlay/Label");
        m_TotalPlayLabel = t.gameObject.GetComponent<UILabel>();
        t = base.gameObject.transform.Find("Win/Label");
        m_WinMoneyAnimation = t.gameObject.GetComponent<IG_NumberAnimation>();
        t = base.gameObject.transform.Find("Play/Negative");
        m_NegativeUIButton = t.gameObject.GetComponent<UIButton>();
        t = base.gameObject.transform.Find("Play/Positive");
        m_PositiveUIButton = t.gameObject.GetComponent<UIButton>();
        t = base.gameObject.transform.Find("SpinBtn");
        m_SpinBtn = t.gameObject;
        m_SpinUIButton = m_SpinBtn.GetComponent<UIButton>();
        t = base.gameObject.transform.Find("StartBtn");
        m_StartBtn = t.gameObject;
        m_StartUIButton = m_StartBtn.GetComponent<UIButton>();
        t = base.gameObject.transform.Find("AutoSpinBtn");
        m_AutoSpinBtn = t.gameObject;
        m_AutoSpinUIButton = m_AutoSpinBtn.GetComponent<UIButton>();
        t = base.gameObject.transform.Find("AutoSpinBtn/Label");
        m_AutoSpinLabel = t.gameObject.GetComponent<UILabel>();
        t = base.gameObject.transform.Find("TakeBtn");
        m_TakeBtn = t.gameObject;
        m_TakeUIButton = m_TakeBtn.GetComponent<UIButton>();
        t = base.gameObject.transform.Find("AutoSpinPanel");
        m_AutoSpinPanel = t.gameObject;
        IG_SlotBarSpinNumBtn spinNumBtn = null;
        // All four panel buttons share one handler, which receives the count each button passes.
        t = m_AutoSpinPanel.transform.Find("Spin1Btn");
        spinNumBtn = t.gameObject.GetComponent<IG_SlotBarSpinNumBtn>();
        spinNumBtn.SetSpinNumberBtnClickedCB(OnSpinNumberBtnClicked);
        t = m_AutoSpinPanel.transform.Find("Spin2Btn");
        spinNumBtn = t.gameObject.GetComponent<IG_SlotBarSpinNumBtn>();
        spinNumBtn.SetSpinNumberBtnClickedCB(OnSpinNumberBtnClicked);
        t = m_AutoSpinPanel.transform.Find("Spin3Btn");
        spinNumBtn = t.gameObject.GetComponent<IG_SlotBarSpinNumBtn>();
        spinNumBtn.SetSpinNumberBtnClickedCB(OnSpinNumberBtnClicked);
        t = m_AutoSpinPanel.transform.Find("Spin4Btn");
        spinNumBtn = t.gameObject.GetComponent<IG_SlotBarSpinNumBtn>();
        spinNumBtn.SetSpinNumberBtnClickedCB(OnSpinNumberBtnClicked);

        // Runs after all lookups, since Init uses the labels, buttons and panel found above.
        Init();
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Each flag is cleared before the disable check, so a click on a disabled button is
        // dropped rather than kept for later.
        if (m_bNegativeBtnClicked)
        {
            m_bNegativeBtnClicked = false;
            if (!m_bNegativeBtnDisable)
            {
                // negative btn click process
                OnNegativeBtnClicked();
            }
        }

        if (m_bPositiveBtnClicked)
        {
            m_bPositiveBtnClicked = false;
            if (!m_bPositiveBtnDisable)
            {
                // positive btn click process
                OnPositiveBtnClicked();
            }
        }

        if (m_bSpinBtnClicked)
        {
            m_bSpinBtnClicked = false;
            if (!m_bSpinBtnDisable)
            {
                OnSpinBtnClicked();
            }
        }

        if (m_bSpinBtnHoldPressed)
        {
            m_bSpinBtnHoldPressed = false;
            if (!m_bSpinBtnDisable)
            {
                OnSpinBtnHoldPressed();
            }
        }

        if (m_bStartBtnClicked)
        {
            m_bStartBtnClicked = false;
            if (!m_bStartBtnDisable)
            {
                OnStartBtnClicked();
            }
        }

        if (m_bAutoSpinBtnClicked)
        {
            m_bAutoSpinBtnClicked = false;
            if (!m_bAutoSpinBtnDisable)
            {
                OnAutoSpinBtnClicked();
            }
        }

        if (m_bTakeBtnClicked)
        {
            m_bTakeBtnClicked = false;
            if (!m_bTakeBtnDisable)
            {
                OnTakeBtnClicked();
            }
        }

        // The disabled look is applied every frame while the flag is set; Normal is applied only
        // on a frame when the button is found not enabled, so a re-enabled button isn't reset each
        // frame.
        if (m_bNegativeBtnDisable)
        {
            m_NegativeUIButton.SetState(UIButtonColor.State.Disabled, true);
            m_NegativeUIButton.enabled = false;
        }
        else
        {
            if (m_NegativeUIButton.isEnabled == false)
            {
                m_NegativeUIButton.SetState(UIButtonColor.State.Normal, true);
                m_NegativeUIButton.enabled = true;
            }
        }

        if (m_bPositiveBtnDisable)
        {
            m_PositiveUIButton.SetState(UIButtonColor.State.Disabled, true);
            m_PositiveUIButton.enabled = false;
        }
        else
        {
            if (m_PositiveUIButton.isEnabled == false)
            {
                m_PositiveUIButton.SetState(UIButtonColor.State.Normal, true);
                m_PositiveUIButton.enabled = true;
            }
        }

        if (m_bSpinBtnDisable)
        {
            m_SpinUIButton.SetState(UIButtonColor.State.Disabled, true);
            m_SpinUIButton.enabled = false;
        }
        else
        {
            if (m_SpinUIButton.isEnabled == false)
            {
                m_SpinUIButton.SetState(UIButtonColor.State.Normal, true);
                m_SpinUIButton.enabled = true;
            }
        }

        if (m_bStartBtnDisable)
        {
            m_StartUIButton.SetState(UIButtonColor.State.Disabled, true);
            m_StartUIButton.enabled = false;
        }
        else
        {
            if (m_StartUIButton.isEnabled == false)
            {
                m_StartUIButton.SetState(UIButtonColor.State.Normal, true);
                m_StartUIButton.enabled = true;
            }
        }

        if (m_bAutoSpinBtnDisable)
        {
            m_AutoSpinUIButton.SetState(UIButtonColor.State.Disabled, true);
            m_AutoSpinUIButton.enabled = false;
        }
        else
        {
            if (m_AutoSpinUIButton.isEnabled == false)
            {
                m_AutoSpinUIButton.SetState(UIButtonColor.State.Normal, true);
                m_AutoSpinUIButton.enabled = true;
            }
        }

        if (m_bTakeBtnDisable)
        {
            m_TakeUIButton.SetState(UIButtonColor.State.Disabled, true);
            m_TakeUIButton.enabled = false;
        }
        else
        {
            if (m_TakeUIButton.isEnabled == false)
            {
                m_TakeUIButton.SetState(UIButtonColor.State.Normal, true);
                m_TakeUIButton.enabled = true;
            }
        }

        // Example with 10 chosen: each start drops the label by one, and the spin that brings it
        // to 0 also leaves auto mode at once, while that last spin is still running.
        if (m_bInAutoSpin && m_iAutoSpinNumber > 0)
        {
            if (m_SpinState == SpinState.State_SpinFinish && m_bWaitNextSpinFinish == false)
            {
                m_bWaitNextSpinFinish = true;
                m_iAutoSpinNumber--;
                SetAutoSpinBtnNumber(m_iAutoSpinNumber);
                OnSpinBtnClicked();

                if (m_iAutoSpinNumber == 0)
                {
                    OnAutoSpinBtnClicked();
                }
            }
        }
	}

    private void Init()
    {
        m_bNegativeBtnClicked = false;
        m_bPositiveBtnClicked = false;

        // Win amount shown as 0 at once, without rolling.
        SetWinMoneyNow(0);

        SetPlayLabelAndTotalPlayLabel(1);

        SetPositiveNegativeBtnsDisable(true);

        SetSpinBtnDisable(true);
        SetSpinBtnActive(true);
        SetStartBtnActive(false);
        SetAutoSpinBtnActive(false);
        SetTakeBtnActive(false);
        m_AutoSpinPanel.SetActive(false);
        m_bAutoSpinPanelOpened = false;

        bool bMDataEnoughNextSpin = false;
        // Zero money runs the affordability check; with no bet levels yet it disables the bet
        // arrows and spin button.
        SetMoney(0, out bMDataEnoughNextSpin);
    }

    private void OnNegativeBtnClicked()
    {
        if (m_BetLevelArray != null && m_BetLevelArray.Length > 0)
        {
            // Steps down with wrap-around to the top level, then falls back to the highest
            // affordable level at or below it. Example: levels {1, 2, 5}, 9 lines, money 20 at
            // index 0 wraps to 2 (45 > 20) and settles on 1 (18 ≤ 20).
            m_iCurrentBetLevelIndex--;
            if (m_iCurrentBetLevelIndex < 0)
            {
                m_iCurrentBetLevelIndex = m_BetLevelArray.Length - 1;
            }
            bool bMoneyEnoughForBet = false;
            for (int i = m_iCurrentBetLevelIndex; i >= 0; i--)
            {
                if (m_iMoney >= (m_BetLevelArray[i] * m_iLines))
                {
                    m_iCurrentBetLevelIndex = i;
                    bMoneyEnoughForBet = true;
                    break;
                }
            }
            // When nothing is affordable the bet returns to the first level and a warning is
            // shown; the callback below still runs.
            if (bMoneyEnoughForBet == false)
            {
                m_iCurrentBetLevelIndex = 0;
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.ERRORID_COIN_NOT_ENOUGH),null,null);
            }
            SetPlayLabelAndTotalPlayLabel(m_BetLevelArray[m_iCurrentBetLevelIndex]);

            if (m_NegativeBtnClickedCB != null)
            {
                m_NegativeBtnClickedCB();
            }
        }
    }

    private void OnPositiveBtnClicked()
    {
        if (m_BetLevelArray != null && m_BetLevelArray.Length > 0)
        {
            int iOrgBetLevelIndex = m_iCurrentBetLevelIndex;
            // Steps up; past the last level, or onto a level the money can't cover, it goes back
            // to index 0. Example: levels {1, 2, 5}, 9 lines, money 20 at index 1: level 5 costs
            // 45 > 20, so index 0.
            m_iCurrentBetLevelIndex++;
            if (m_iCurrentBetLevelIndex >= m_BetLevelArray.Length)
            {
                m_iCurrentBetLevelIndex = 0;
            }
            else if (m_iMoney < (m_BetLevelArray[m_iCurrentBetLevelIndex] * m_iLines))
            {
                m_iCurrentBetLevelIndex = 0;
                // The warning appears only when the bet was already at the first level and the
                // next one is unaffordable, so the arrow changed nothing.
                if (iOrgBetLevelIndex == 0)
                {
                    TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.ERRORID_COIN_NOT_ENOUGH),null,null);
                }
            }
            SetPlayLabelAndTotalPlayLabel(m_BetLevelArray[m_iCurrentBetLevelIndex]);

            if (m_PositiveBtnClickedCB != null)
            {
                m_PositiveBtnClickedCB();
            }
        }
    }

    /// <summary>
    /// Play shows the per-line bet, TotalPlay the bet times m_iLines.
    /// </summary>
    private void SetPlayLabelAndTotalPlayLabel(int iPlayNumber)
    {
        m_PlayLabel.text = iPlayNumber.ToString();
        m_TotalPlayLabel.text = (iPlayNumber * m_iLines).ToString();
    }

    public void SetNegativeBtnClickedCB(NegativeBtnClickedCB cb)
    {
        m_NegativeBtnClickedCB = cb;
    }

    public void SetPositiveBtnClickedCB(PositiveBtnClickedCB cb)
    {
        m_PositiveBtnClickedCB = cb;
    }

    /// <summary>
    /// The win wrappers forward to the number animation on Win/Label; the Now variants set the
    /// value at once, the others roll to it.
    /// </summary>
    public void SetWinMoneyNow(int iMoney)
    {
        m_WinMoneyAnimation.SetTargetNumberNow(iMoney);
    }

    public void SetWinMoney(int iMoney)
    {
        m_WinMoneyAnimation.SetTargetNumber(iMoney);
    }

    public void SetWinMoneyRollingTime(double dRollingTime)
    {
        m_WinMoneyAnimation.SetRollingTime(dRollingTime);
    }

    public void SetWinMoneyRollingCB(RollingCB cb)
    {
        m_WinMoneyAnimation.SetRollingCB(cb);
    }

    public void AddWinMoneyNow(int iAddMoney)
    {
        m_WinMoneyAnimation.AddTargetNumberNow(iAddMoney);
    }

    public void AddWinMoney(int iAddMoney)
    {
        m_WinMoneyAnimation.AddTargetNumber(iAddMoney);
    }

    public void SetFinishRollingCB(FinishRollingCB cb)
    {
        m_WinMoneyAnimation.SetFinishRollingCB(cb);
    }

    public void SetPositiveNegativeBtnsDisable(bool bDisable)
    {
        m_bNegativeBtnDisable = bDisable;
        m_bPositiveBtnDisable = bDisable;
    }

    public void SetBetLevel(int [] betLevelArray)
    {
        // The array reference is stored, not copied, so later changes by the caller are seen; the
        // bet restarts at index 0 before the money check.
        m_BetLevelArray = betLevelArray;
        m_iCurrentBetLevelIndex = 0;
        if (m_BetLevelArray != null && m_BetLevelArray.Length > 0)
        {
            SetPlayLabelAndTotalPlayLabel(m_BetLevelArray[m_iCurrentBetLevelIndex]);
        }
        _CheckMoneyEnoughBet();
    }

    public void SetBetForce(int iBet)
    {
        if (m_BetLevelArray != null && m_BetLevelArray.Length > 0)
        {
            m_iCurrentBetLevelIndex = 0;
            // Picks the last level not above iBet, stopping at the first larger one, so it relies
            // on ascending order. Example: {1, 2, 5} and 3 gives index 1, while the labels show 3
            // itself.
            for (int i = 0; i < m_BetLevelArray.Length; ++i)
            {
                if (m_BetLevelArray[i] > iBet)
                {
                    break;
                }

                m_iCurrentBetLevelIndex = i;
            }
           
        }
        SetPlayLabelAndTotalPlayLabel(iBet);
    }

    public int GetNowTotalBet()
    {
        // Requires bet levels; with none set, the array access throws.
        return m_BetLevelArray[m_iCurrentBetLevelIndex] * m_iLines;
    }

    public void SetMoney(int iMoney, out bool bEnoughNextSpin, bool bIgnoreCheckBtn = false)
    {
        m_iMoney = iMoney;

        // bEnoughNextSpin tells the caller whether any level at or below the current one is
        // affordable.
        bEnoughNextSpin = _CheckMoneyEnoughBet(bIgnoreCheckBtn);
    }

    /// <summary>
    /// bMoneyShortForBet is true when no level is affordable. Otherwise the
    /// highest affordable level at or below the current one is chosen. With bIgnoreCheckBtn set,
    /// the selected level is kept and only the buttons are changed.
    /// </summary>
    private bool _CheckMoneyEnoughBet(bool bIgnoreCheckBtn = false)
    {
        bool bMoneyEnoughForSpin = false;
        if (m_BetLevelArray != null && m_BetLevelArray.Length > 0)
        {
            bool bMoneyShortForBet = true;
            // Searching from the current index downward means this check can lower the bet but
            // never raise it. Example: {1, 2, 5}, 9 lines, money 30 at index 2: 45 > 30, then 18 ≤
            // 30 selects index 1 and the labels show 2 and 18.
            for (int i = m_iCurrentBetLevelIndex; i >= 0; i--)
            {
                if (m_iMoney >= (m_BetLevelArray[i] * m_iLines))
                {
                    if (bIgnoreCheckBtn == false)
                    {
                        m_iCurrentBetLevelIndex = i;
                        SetPlayLabelAndTotalPlayLabel(m_BetLevelArray[m_iCurrentBetLevelIndex]);
                    }
                    bMoneyShortForBet = false;

                    // Outside auto mode an affordable bet re-enables only the spin button; the
                    // arrows are left as they are.
                    if (m_bInAutoSpin == false && bIgnoreCheckBtn == false)
                    {
                        SetSpinBtnDisable(bMoneyShortForBet);
                    }
                    break;
                }
            }
            if (bMoneyShortForBet == true)
            {
                // Without bIgnoreCheckBtn only the level and labels are reset here; the button
                // flags are left unchanged.
                if (bIgnoreCheckBtn == false)
                {
                    m_iCurrentBetLevelIndex = 0;
                    SetPlayLabelAndTotalPlayLabel(m_BetLevelArray[m_iCurrentBetLevelIndex]);
                }
                else
                {
                    SetPositiveNegativeBtnsDisable(bMoneyShortForBet);
                    SetSpinBtnDisable(bMoneyShortForBet);
                }
                // setup to disable
                bMoneyEnoughForSpin = false;
            }
            else
            {
                // setup to enable
                bMoneyEnoughForSpin = true;
            }
        }
        else
        {
            // With no bet levels the arrows and spin are disabled and the result is false.
            SetPositiveNegativeBtnsDisable(true);
            SetSpinBtnDisable(true);
            bMoneyEnoughForSpin = false;
        }

        return bMoneyEnoughForSpin;
    }

    public void SetSpinBtnClickedCB(SpinBtnClickedCB cb)
    {
        m_SpinBtnClickedCB = cb;
    }

    public void SetStartBtnClickedCB(StartBtnClickedCB cb)
    {
        m_StartBtnClickedCB = cb;
    }

    public void SetChangeAutoSpinStateCB(ChangeAutoSpinStateCB cb)
    {
        m_ChangeAutoSpinStateCB = cb;
    }

    public void SetTakeBtnClickedCB(TakeBtnClickedCB cb)
    {
        m_TakeBtnClickedCB = cb;
    }

    public void SetSpinBtnDisable(bool bDisable)
    {
        m_bSpinBtnDisable = bDisable;
    }

    public void SetStartBtnDisable(bool bDisable)
    {
        m_bStartBtnDisable = bDisable;
    }

    public void SetAutoSpinBtnDisable(bool bDisable)
    {
        m_bAutoSpinBtnDisable = bDisable;
    }

    public void SetTakeBtnDisable(bool bDisable)
    {
        m_bTakeBtnDisable = bDisable;
    }

    private void OnSpinBtnClicked()
    {
        // A tap while the count panel is open only closes it.
        if (m_bAutoSpinPanelOpened)
        {
            m_bAutoSpinPanelOpened = false;
            m_AutoSpinPanel.SetActive(m_bAutoSpinPanelOpened);
        }
        else
        {
            // Nothing happens without a spin callback or bet levels.
            if (m_SpinBtnClickedCB != null && m_BetLevelArray != null && m_BetLevelArray.Length > 0)
            {
                // While a spin is in progress the tap is passed on regardless of money; the
                // callback receives the total bet, e.g. level 2 × 9 lines = 18.
                if (m_iMoney >= m_BetLevelArray[m_iCurrentBetLevelIndex] * m_iLines || m_SpinState != SpinState.State_SpinFinish)
                {
                    m_SpinBtnClickedCB(m_BetLevelArray[m_iCurrentBetLevelIndex] * m_iLines);
                    m_SpinState = SpinState.State_SpinStart;
                }
                else
                {
                    TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.ERRORID_COIN_NOT_ENOUGH),null,null);
                }
            }
        }
    }

    private void OnSpinBtnHoldPressed()
    {
        // The count panel opens only between spins.
        if (m_SpinState == SpinState.State_SpinFinish)
        {
            m_bAutoSpinPanelOpened = true;
            m_AutoSpinPanel.SetActive(m_bAutoSpinPanelOpened);
        }
    }

    private void OnStartBtnClicked()
    {
        if (m_StartBtnClickedCB != null)
        {
            m_StartBtnClickedCB();
        }
    }

    private void OnAutoSpinBtnClicked()
    {
        // Always leaves auto mode, whatever state it was in; only OnSpinNumberBtnClicked turns it
        // on.
        m_bInAutoSpin = false;
        SetSpinBtnDisable(false);

        if (m_ChangeAutoSpinStateCB != null)
        {
            m_ChangeAutoSpinStateCB(m_bInAutoSpin);
        }

        // With bIgnoreCheckBtn the current bet is kept; if it is unaffordable, the arrows and spin
        // are disabled.
        _CheckMoneyEnoughBet(true);
    }

    private void OnTakeBtnClicked()
    {
        if (m_TakeBtnClickedCB != null)
        {
            m_TakeBtnClickedCB();
        }
    }

    public void SetSpinBtnActive(bool bActive)
    {
        m_SpinBtn.SetActive(bActive);
    }

    public void SetStartBtnActive(bool bActive)
    {
        m_StartBtn.SetActive(bActive);
    }

    public void SetAutoSpinBtnActive(bool bActive)
    {
        m_AutoSpinBtn.SetActive(bActive);
    }

    public void SetTakeBtnActive(bool bActive)
    {
        m_TakeBtn.SetActive(bActive);
    }

    public void SetSpinState(SpinState state)
    {
        m_SpinState = state;

        // Intermediate states are only recorded; the rest runs on State_SpinFinish.
        if (m_SpinState == SpinState.State_SpinStart ||
            m_SpinState == SpinState.State_SpinStopRightNow ||
            m_SpinState == SpinState.State_SpinSettle)
        {
            return;
        }

        m_bWaitNextSpinFinish = false;

        // Rechecks money first, so the auto-stop test below compares against the possibly lowered
        // bet.
        _CheckMoneyEnoughBet();

        if (m_bInAutoSpin && m_iMoney < m_BetLevelArray[m_iCurrentBetLevelIndex] * m_iLines)
        {
            OnAutoSpinBtnClicked();
        }
        
        // Outside auto mode the arrows and spin end up enabled after every finished spin;
        // OnSpinBtnClicked still checks money before spinning.
        if (m_bInAutoSpin == false)
        {
            SetPositiveNegativeBtnsDisable(false);
            SetSpinBtnDisable(false);
        }
    }

    private void SetAutoSpinBtnNumber(int iSpinNumber)
    {
        m_AutoSpinLabel.text = iSpinNumber.ToString();
    }

    private void OnSpinNumberBtnClicked(int iSpinNumber)
    {
        if (m_BetLevelArray != null && m_BetLevelArray.Length > 0)
        {
            // The count is accepted only if the current bet is affordable; either way the panel
            // closes.
            if (m_iMoney < m_BetLevelArray[m_iCurrentBetLevelIndex] * m_iLines)
            {
                m_bAutoSpinPanelOpened = false;
                m_AutoSpinPanel.SetActive(m_bAutoSpinPanelOpened);

                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.ERRORID_COIN_NOT_ENOUGH),null,null);
            }
            else
            {
                m_iAutoSpinNumber = iSpinNumber;
                SetAutoSpinBtnNumber(m_iAutoSpinNumber);
                m_bAutoSpinPanelOpened = false;
                m_AutoSpinPanel.SetActive(m_bAutoSpinPanelOpened);

                // The first auto spin is not started here; Update starts it on a following frame
                // once the spin state is finished and no spin is pending.
                m_bInAutoSpin = true;
                if (m_ChangeAutoSpinStateCB != null)
                {
                    m_ChangeAutoSpinStateCB(m_bInAutoSpin);
                }
            }
        }
    }
}
