using UnityEngine;

/// <summary>
/// Tells a tap apart from a hold. State 1 means the button is pressed, 2 means the hold has
/// already fired, and 3 means it was let go before the hold and waits for NGUI's click.
/// </summary>
public class IG_SlotBarSpinBtn : MonoBehaviour 
{
    // 0: no click 1: click
    private int m_iPressState = 0;
	private double m_dPressTime = 0;
	// Use this for initialization
	void Start () 
    {
        m_iPressState = 0;
        m_dPressTime = 0;
	}
	
	// Update is called once per frame
	void Update () 
    {
	    if (m_iPressState == 1)
        {
            m_dPressTime += Time.deltaTime;
            // Holding for one second counts as a hold. State 2 makes OnClick report the hold
            // instead of a tap.
            if (m_dPressTime >= 1)
            {
                m_dPressTime = 0;
                m_iPressState = 2;
                OnClick();
            }
        }
	}

    void OnClick()
    {
        // A release within one second reports a tap. The NGUI click after a hold finds state 2
        // already reset to 0 and reports nothing.
        if (m_iPressState == 1 || m_iPressState == 3)
        {
            IG_SlotBar.m_bSpinBtnClicked = true;
        }
        else if (m_iPressState == 2)
        {
            IG_SlotBar.m_bSpinBtnHoldPressed = true;
        }
        m_iPressState = 0;
        m_dPressTime = 0;
    }

    void OnPress(bool bpress)
    {
        if (bpress)
        {
            m_iPressState = 1;
        }
        else if (m_iPressState == 1)
        {
            // Let go, the hold no longer counts; a release off the button brings no click.
            m_iPressState = 3;
            m_dPressTime = 0;
        }
    }
}
