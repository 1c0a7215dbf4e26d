/*
 * Keeps one shared instance that maps one of three spin-bar states onto the slot bar's six button
 * switches. Each call first resolves the bar, then fills six local flags from the state, and then
 * applies all of them in a fixed order.
 */
using UnityEngine;

public class Africa_SlotBtnMgr{
	public const int DISABLE				                                        = 10000;
	public const int WAIT_TO_SPIN                                               = 10011;
	public const int WAIT_TO_STOP                                               = 10012;
	
	IG_SlotBar	m_SlotBar;
	/// <summary>
	/// Created by the static initializer, so Instance is never null.
	/// </summary>
	private static Africa_SlotBtnMgr m_Instance = new Africa_SlotBtnMgr();
    public static Africa_SlotBtnMgr Instance
	{
		get	{ return m_Instance; }
	}	

	public void setSlotBtnStu(int state, bool isAutoSpin=false)
	{
		// The bar is fetched lazily. If the global resource has none yet, the call returns without
		// changes and the lookup is tried again on the next call.
		if (m_SlotBar == null){
			m_SlotBar 			= Africa_GlobalResource.Instance.SlotBar;
		}
		
		if (m_SlotBar == null){
			return;	
		}
		
		bool disablePosNegBtns					= true;
		bool disableSpinBtn						= true;
		bool showSpinBtn						= true;
		bool disableStartBtn						= true;
		bool showStartBtn						= false;
		bool showAutoSpinBtn					= false;
		// A state outside the three constants keeps the defaults above, which match DISABLE except
		// that the auto-spin button stays hidden.
		switch(state){
			case DISABLE:
				disablePosNegBtns				= true;
				disableSpinBtn					= true;
				showSpinBtn						= true;
				disableStartBtn					= true;
				showStartBtn					= false;
				showAutoSpinBtn					= isAutoSpin;
			break;
			case WAIT_TO_SPIN:
				// While waiting to spin, the plus and minus buttons are disabled only during auto
				// spin.
				disablePosNegBtns				= isAutoSpin;
				disableSpinBtn					= false;
				showSpinBtn						= true;
				disableStartBtn					= true;
				showStartBtn					= false;
				showAutoSpinBtn					= isAutoSpin;
			break;
			// Differs from WAIT_TO_SPIN only in keeping plus and minus disabled.
			case WAIT_TO_STOP:
				disablePosNegBtns				= true;
				disableSpinBtn					= false;
				showSpinBtn						= true;
				disableStartBtn					= true;
				showStartBtn					= false;
				showAutoSpinBtn					= isAutoSpin;
			break;
		}
		
		m_SlotBar.SetPositiveNegativeBtnsDisable(disablePosNegBtns);
		m_SlotBar.SetSpinBtnDisable(disableSpinBtn);
		m_SlotBar.SetSpinBtnActive(showSpinBtn);
		m_SlotBar.SetStartBtnDisable(disableStartBtn);
		m_SlotBar.SetStartBtnActive(showStartBtn); 
		m_SlotBar.SetAutoSpinBtnActive(showAutoSpinBtn);   
	}
}
