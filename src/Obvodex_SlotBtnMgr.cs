using UnityEngine;

/// <summary>
/// Maps a game state code to the enabled and visible flags of the slot bar's buttons and pushes
/// all six to the bar, so each state fully replaces the previous one. The main game names its
/// states through the instance (SlotBtnMgr.Stu.Stu_ReadyForSpin); the free game passes the codes.
/// </summary>
public class Obvodex_SlotBtnMgr
{
	/// <summary>Everything locked while the reels turn; the auto-spin button shows as auto-spin is on.</summary>
	public const int DISABLE = 10000;
	/// <summary>Main game idle: spin and (unless auto-spinning) the bet buttons work.</summary>
	public const int WAIT_TO_SPIN = 10011;
	/// <summary>Main game spinning with the result in: spin works again, as stop.</summary>
	public const int WAIT_TO_STOP = 10012;
	/// <summary>Free game intro: only the start button works.</summary>
	public const int WAIT_TO_START = 10031;
	/// <summary>Free game under way: the start button shows, disabled.</summary>
	public const int START_IN_FREEGAME = 10032;

	/// <summary>The main game's names for the state codes.</summary>
	public class StuCodes
	{
		public readonly int Stu_ReadyForSpin = WAIT_TO_SPIN;
		public readonly int Stu_SpinWithAutoOn = DISABLE;
		public readonly int Stu_SpinOK = WAIT_TO_STOP;
	}

	public readonly StuCodes Stu = new StuCodes();

	IG_SlotBar m_SlotBar;

	private static Obvodex_SlotBtnMgr m_Instance = new Obvodex_SlotBtnMgr();
	public static Obvodex_SlotBtnMgr Instance
	{
		get { return m_Instance; }
	}

	public void setSlotBtnStu(int state, bool isAutoSpin = false)
	{
		// The bar is looked up lazily; a bar destroyed with its scene compares equal to null, so
		// the next scene's bar is picked up again.
		if (m_SlotBar == null && Obvodex_GlobalResource.Instance != null)
			m_SlotBar = Obvodex_GlobalResource.Instance.SlotBar;
		if (m_SlotBar == null)
			return;

		bool PositiveNegativeBtnDisable = true;
		bool SpinBtnDisable = true;
		bool SpinBtnActive = true;
		bool StartBtnDisable = true;
		bool StartBtnActive = false;
		bool AutoSpinBtnActive = false;
		switch (state)
		{
			case DISABLE:
				AutoSpinBtnActive = isAutoSpin;
				break;
			case WAIT_TO_SPIN:
				// The bet stays locked while auto-spinning.
				PositiveNegativeBtnDisable = isAutoSpin;
				SpinBtnDisable = false;
				AutoSpinBtnActive = isAutoSpin;
				break;
			case WAIT_TO_STOP:
				SpinBtnDisable = false;
				AutoSpinBtnActive = isAutoSpin;
				break;
			case WAIT_TO_START:
				SpinBtnActive = false;
				StartBtnDisable = false;
				StartBtnActive = true;
				break;
			case START_IN_FREEGAME:
				SpinBtnActive = false;
				StartBtnActive = true;
				break;
		}

		m_SlotBar.SetPositiveNegativeBtnsDisable(PositiveNegativeBtnDisable);
		m_SlotBar.SetSpinBtnDisable(SpinBtnDisable);
		m_SlotBar.SetSpinBtnActive(SpinBtnActive);
		m_SlotBar.SetStartBtnDisable(StartBtnDisable);
		m_SlotBar.SetStartBtnActive(StartBtnActive);
		m_SlotBar.SetAutoSpinBtnActive(AutoSpinBtnActive);
	}
}
