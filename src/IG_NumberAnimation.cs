/*
 * Rolls a number shown on a UILabel on the same object from its current value to a target over a
 * fixed time, one step per frame. Init reads the starting number from the label text. The Set and
 * Add methods move the target and, through SetIncreaseRate, record a start value, a per-second
 * rate and a reset timer. Update recomputes the shown value from those three fields until it
 * reaches the target, then fires the finish callback once; the rolling callback fires on every
 * frame of the roll.
 */
using UnityEngine;

public class IG_NumberAnimation : MonoBehaviour {

    /// <summary>
    /// Standard .NET numeric format string for the label; "N0" gives group separators and no
    /// decimals.
    /// </summary>
    public string m_sNumDisplayType = "N0";
    /// <summary>
    /// When set, targets, increments and in-between values are truncated toward zero, e.g. 12.9
    /// becomes 12 and -12.9 becomes -12.
    /// </summary>
    public bool m_bInteger = true;
    private UILabel m_targetUILabel;
    private double m_dCurrentNumber;
    private double m_dTargetNumber;
    private double m_dIncreaseRate;
    /// <summary>
    /// Seconds a whole roll takes, whatever its distance; SetRollingTime accepts only positive
    /// values.
    /// </summary>
    private double m_dRollingTime = 1.0f;
    private double m_dRollingPassTime;
    private double m_dOrgNumber;
    private RollingCB m_RollingCB;
    private FinishRollingCB m_FinishRollingCB;

	// Use this for initialization
	void Start () {
        Init();   
	}
	
    protected void Init()
    {
        if (m_targetUILabel == null)
        {
            m_targetUILabel = GetComponent<UILabel>();
            if (m_targetUILabel != null)
            {
                // An empty label starts the number at 0; any other text must parse as a double.
                if (m_targetUILabel.text == string.Empty)
                {
                    m_targetUILabel.text = "0";
                }
                m_dCurrentNumber = System.Double.Parse(m_targetUILabel.text);
                m_dTargetNumber = m_dCurrentNumber;
            }
        }
        SetNumberToUILabel();
    }

	// Update is called once per frame
	void Update () 
    {
        if (m_targetUILabel != null && m_dCurrentNumber != m_dTargetNumber)
        {
            m_dRollingPassTime += Time.deltaTime;
            if (m_bInteger)
            {
                // Example: start 100, target 400, rolling time 1 s gives a rate of 300 per second;
                // after 0.5 s the value is 100 + 150 = 250.
                m_dCurrentNumber = m_dOrgNumber + (long)(m_dIncreaseRate * m_dRollingPassTime);
            }
            else
            {
                m_dCurrentNumber = m_dOrgNumber + m_dIncreaseRate * m_dRollingPassTime;
            }

            // The overshoot test follows the sign of the rate, so counting down works like
            // counting up; clamping to the target also makes the next frame's check fail and ends
            // the roll.
            if ((m_dIncreaseRate > 0 && m_dCurrentNumber >= m_dTargetNumber) ||
                (m_dIncreaseRate < 0 && m_dCurrentNumber <= m_dTargetNumber)) 
            {
                m_dCurrentNumber = m_dTargetNumber;

                if (m_FinishRollingCB != null)
                {
                    m_FinishRollingCB();
                    DebugConsole.Log("NumberAnimation: m_FinishRollingCB is called, name " + m_FinishRollingCB.Method.Name, Color.white);
                }
                else
                {
                    DebugConsole.Log("NumberAnimation: FinishRollingCB is null", Color.white);
                }
            }

            // callback rolling one time
            if (m_RollingCB != null) 
            {
                m_RollingCB();
            }

            SetNumberToUILabel();
        }
	}

    public void SetTargetNumber(double dTargetNumber)
    {
        if (m_targetUILabel == null)
        {
            Init();
        }

        if (m_bInteger)
        {
            dTargetNumber = (long)dTargetNumber;
        }
        m_dTargetNumber = dTargetNumber;

        SetIncreaseRate(m_dCurrentNumber, m_dTargetNumber);

        // say if current > target, it means the target is similler to reset to 0
        if ((m_dIncreaseRate > 0 && m_dTargetNumber < m_dCurrentNumber) ||
            (m_dIncreaseRate < 0 && m_dTargetNumber > m_dCurrentNumber))
        {
            SetTargetNumberNow(dTargetNumber);
            if (m_FinishRollingCB != null)
            {
                m_FinishRollingCB();
            }
        }
    }

    public void SetTargetNumberNow(double dTargetNumber)
    {
        if (m_targetUILabel == null)
        {
            Init();
        }

        if (m_bInteger)
        {
            dTargetNumber = (long)dTargetNumber;
        }
        m_dCurrentNumber = dTargetNumber;
        m_dTargetNumber = dTargetNumber;

        SetIncreaseRate(m_dCurrentNumber, m_dTargetNumber);
        SetNumberToUILabel();
    }

    public void AddTargetNumber(double dAddTargetNumber)
    {
        if (m_targetUILabel == null)
        {
            Init();
        }
        if (m_bInteger)
        {
            dAddTargetNumber = (long)dAddTargetNumber;
        }

        // Only the target moves, so an add during a roll extends it from the value shown now: at
        // 250 on the way to 400, adding 100 gives 250 per second from 250 to 500 with the timer
        // reset.
        m_dTargetNumber = m_dTargetNumber + dAddTargetNumber;

        SetIncreaseRate(m_dCurrentNumber, m_dTargetNumber);

        // say if current > target, it means the target is similler to reset to 0
        if ((m_dIncreaseRate > 0 && m_dTargetNumber < m_dCurrentNumber) ||
            (m_dIncreaseRate < 0 && m_dTargetNumber > m_dCurrentNumber))
        {
            SetTargetNumberNow(m_dTargetNumber);
            if (m_FinishRollingCB != null)
            {
                m_FinishRollingCB();
            }
        }
    }

    public void AddTargetNumberNow(double dAddTargetNumber)
    {
        if (m_targetUILabel == null)
        {
            Init();
        }
        if (m_bInteger)
        {
            dAddTargetNumber = (long)dAddTargetNumber;
        }

        // Both values shift by the same amount, so the shown value jumps while a roll in progress
        // keeps its remaining distance.
        m_dCurrentNumber = m_dCurrentNumber + dAddTargetNumber;
        m_dTargetNumber = m_dTargetNumber + dAddTargetNumber;
        SetIncreaseRate(m_dCurrentNumber, m_dTargetNumber);
        SetNumberToUILabel();
    }

    public double GetNumber()
    {
        // Returns the target, not the value on screen, so mid-roll it already holds the final
        // amount.
        return m_dTargetNumber;
    }

    private void SetNumberToUILabel()
    {
        if (m_targetUILabel != null)
        {
            m_targetUILabel.text = m_dCurrentNumber.ToString(m_sNumDisplayType);
        }
    }

    private void SetIncreaseRate(double dOrgNumber, double dTargetNumber)
    {
        // Rate is per second, (target - start) / rolling time, so any distance takes the same
        // time; it is negative when counting down.
        m_dIncreaseRate = (dTargetNumber - dOrgNumber) / m_dRollingTime;
        m_dRollingPassTime = 0;

        m_dOrgNumber = dOrgNumber; // record the original number to fix the bug for increase too many number cause overflow
    }

    public void SetRollingTime(double dRollingTime)
    {
        if (dRollingTime > 0)
        {
            m_dRollingTime = dRollingTime;
        }
    }

    public void SetFinishRollingCB(FinishRollingCB cb)
    {
        m_FinishRollingCB = cb;
    }

    public void SetRollingCB(RollingCB cb)
    {
        m_RollingCB = cb;
    }
}
