/*
 * Spins one GameObject through repeated calls so it comes to rest at a requested angle.
 * RunRotateObject is called once per fixed step; each call first rotates by the speed chosen on
 * the previous call, then advances a state machine. Initial builds an acceleration ramp and
 * SpeedUp plays it. FullSpeed, or WaitVirtualOrder in virtual mode, then spins at nFastSpeed
 * degrees per call until the position lines up with the target. MoreRotateSpeed or
 * LowMoreRotateSpeed add extra turns plus a sub-step correction, and SlowSpeed follows the curve
 * to Stop. SetInitial must run first, since it precomputes AllSlowAngle.
 */
using UnityEngine;
using System.Collections.Generic;

public class RatateObjControl
{
	public enum Status
	{
		Stop = 0,
		Initial = 1,
		SpeedUp = 2,
		FullSpeed = 3,
		WaitVirtualOrder = 4,
		
		MoreRotateSpeed = 5,
		LowMoreRotateSpeed = 6,
		
		SlowSpeed = 7
	}
	
	public AnimationCurve 	animCurve;
	public float 			fWaitFullSpeedTime = 20f;
	public uint 			uSlowModalWaitTime = 10;
	
	private float fFullSpeedCount;
	private float fRateCount;
	private float fSpeed;
	private float fFixedDeltaTime;
	private float AllSlowAngle;
	private float fCorrectAngle;
	private RotateShowModal nShowModal;
	
	private float AllRotateAngle;
	private float[] CurveArray;
	private GameObject Abutment;
	private int nFastSpeed = 10;
	private List<float> SlowSpeedList = new List<float>();
	private int MoreAddCount;
	private float MoreAngle;
	private float AllNeedMore;
	
	public int FullSpeedCount = 10;
	
	
	Status _nWorkStatus = Status.Stop;
	public Status nWorkStatus
	{
		get 
		{
			return _nWorkStatus;	
		}
		set
		{
			_nWorkStatus = value;
		}
	}
	
	/// <summary>
	/// The int fSpeed parameter shadows the field and sets nFastSpeed. The loop sums the curve
	/// samples that SlowSpeed actually applies: with fTime 0.02 and uSlowTime 10 the bound is 499,
	/// so samples at 0.02·1 through 0.02·498 are added.
	/// </summary>
	public void SetInitial(GameObject o, AnimationCurve a, RotateShowModal kind, float fTime, int fSpeed = 10, uint uSlowTime = 10)
	{
		Abutment = o;
		animCurve = a;
		nShowModal = kind;
		fFixedDeltaTime = fTime;
		nFastSpeed = fSpeed;
		uSlowModalWaitTime = uSlowTime;
		nWorkStatus = Status.Stop;
		AllSlowAngle = 0;
		for(int i = 1 ; i < 1f / fFixedDeltaTime * uSlowModalWaitTime - 1; i++)
		{
			float temp = fFixedDeltaTime * i;
			
			AllSlowAngle += animCurve.Evaluate(temp);
			
			AllSlowAngle = AllSlowAngle % 360f;
		}
		
		nWorkStatus = Status.Stop;
	}
	
	/// <summary>
	/// Virtual mode, set by SetVirtualPlay, holds the spin at full speed in WaitVirtualOrder until
	/// SetPlay asks it to stop.
	/// </summary>
	private bool m_VirtualModal = false;
	private bool m_SetVirtualModalStop = false;
	private int m_nVirtualCount;
	
	public void RunRotateObject(float fAngle)
	{
		if(Abutment != null && nWorkStatus != Status.Stop)
		{
			if (nShowModal == RotateShowModal.Normal && fSpeed > 0f)
	        {
	            // fSpeed was set by the previous call, so the Initial call and the first SpeedUp
	            // call after a start rotate by 0.
	            Abutment.transform.Rotate(Vector3.up * fSpeed);
	        }
	        else if (nShowModal == RotateShowModal.Reversion && fSpeed > 0f)
	        {
	            Abutment.transform.Rotate(-Vector3.forward * fSpeed);
	        }

	        // Counted for every modal and kept within 0 to 360; the stop logic reads this rather
	        // than the transform.
	        AllRotateAngle += fSpeed;
	        AllRotateAngle = AllRotateAngle % 360f;

	        switch (nWorkStatus)
	        {
	                case Status.Initial:
	                m_nVirtualCount = 0;
	                fRateCount = 0;
	                fSpeed = 0f;
	                fFullSpeedCount = 0;
	                nWorkStatus = Status.SpeedUp;
	                float nSpeedUpAngle = 0;
	                float nSpeedUpCount = 0;
	
	                float nTestSpeed = AllRotateAngle;
	
	                SlowSpeedList.Clear();
	                // Step k adds 0.01·k, so entries are 0.01·k(k+1)/2, and the loop stops before
	                // reaching nFastSpeed. With nFastSpeed 10 that gives 45 entries, from 0 to
	                // 9.9, summing 151.8.
	                while (true)
	                {
	                    nTestSpeed += nSpeedUpAngle;
	                    nSpeedUpAngle += nSpeedUpCount * 0.01f;
	                    nSpeedUpCount++;
	                    if (nSpeedUpAngle >= nFastSpeed)
	                    {
	                        break;
	                    }
	
	                    SlowSpeedList.Add(nSpeedUpAngle);
	                }
	                
	                nTestSpeed = AllRotateAngle;
	                nTestSpeed = nTestSpeed % 360;
	                for (int i = 0; i < SlowSpeedList.Count; i++)
	                {
	                    nTestSpeed += SlowSpeedList[i];
	                }
	                // Pads the ramp so the angle after it is a multiple of nFastSpeed. From angle
	                // 0 with speed 10: 151.8 % 10 = 1.8, so fCorrectAngle is 8.2, each entry gains
	                // about 0.182, and the ramp covers 160. If the sum is already a multiple, a
	                // full nFastSpeed is added.
	                fCorrectAngle = nFastSpeed - nTestSpeed % nFastSpeed;
	                float Unitadd = fCorrectAngle / SlowSpeedList.Count;
	                for (int i = 0; i < SlowSpeedList.Count; i++)
	                {
	                    SlowSpeedList[i] += Unitadd;
	                }
	                SlowSpeedList[SlowSpeedList.Count - 1] += (fCorrectAngle - Unitadd * SlowSpeedList.Count);
	                nTestSpeed = 0;
	                break;
	
	                case Status.SpeedUp:
	                if (fRateCount < SlowSpeedList.Count)
	                {
	                    fSpeed = SlowSpeedList[(int)fRateCount];
	                    fRateCount++;
	                }
	                else
	                {
	                    fSpeed = nFastSpeed;
	                    // This also clears any fast-stop count set by SetPlay during the ramp, so
	                    // that shortcut only works once WaitVirtualOrder is reached.
	                    m_nVirtualCount = 0;
	                    if (m_VirtualModal == true)
	                    {
	                        nWorkStatus = Status.WaitVirtualOrder;
	                    }
	                    else
	                    {
	                        nWorkStatus = Status.FullSpeed;
	                    }
	                }
	                break;
	            
	                case Status.WaitVirtualOrder:
	                fSpeed = nFastSpeed;
	                if (m_SetVirtualModalStop == true)
	                {
	                    m_nVirtualCount++;
	                    // After SetPlay, spins SlowSpeedList.Count more calls before the FullSpeed
	                    // approach; the fast option presets the count so the next call moves on.
	                    if(m_nVirtualCount >= SlowSpeedList.Count)
	                    {
	                        m_SetVirtualModalStop = false;
	                        m_VirtualModal = false;
	                        m_nVirtualCount = 0;
	                        nWorkStatus = Status.FullSpeed;
	                    }
	                }
	                break;
	
	                case Status.FullSpeed:
	                fFullSpeedCount++;
	                fSpeed = nFastSpeed;
	                // After FullSpeedCount calls, each call tests whether the angle after the next
	                // step equals the target rounded down to a nFastSpeed multiple, minus the
	                // slowdown angle rounded the same way, modulo 360. Example with speed 10,
	                // fAngle 125 and AllSlowAngle 47: 360 + 120 − 40 = 440, so the test passes
	                // when AllRotateAngle is 70.
	                if (fFullSpeedCount > FullSpeedCount)
	                {
	                    float fTestCalc = (Mathf.Round(AllRotateAngle)) + fSpeed - ((360 + (fAngle - (fAngle % nFastSpeed))) - (AllSlowAngle - (AllSlowAngle % nFastSpeed)));
	
	                    int nReoult = (int)fTestCalc;
	
	                    if (nReoult < 0)
	                    {
	                        nReoult = -nReoult;
	                    }
	                    if (nReoult % 360 == 0)
	                    {
	                        // Replaces one full step with the sub-step leftovers: 10 − 7 + 5 = 8
	                        // in the example.
	                        fSpeed -= AllSlowAngle % nFastSpeed;
	                        fSpeed += fAngle % nFastSpeed;
	                        if (nShowModal == RotateShowModal.Normal)
	                        {
	                            // Spreads the 8 over 720 / 10 = 72 calls of 10 + 8/72. Because
	                            // fSpeed 0 makes the next call rotate nothing, the spin adds
	                            // exactly 728, taking 70 to 78, and the 47 of slowdown ends it at
	                            // 125.
	                            AllNeedMore = fSpeed;
	                            MoreAddCount = 720 / nFastSpeed;
	                            MoreAngle = fSpeed / MoreAddCount;
	                            fSpeed = 0;
	
	                            nWorkStatus = Status.MoreRotateSpeed;
	                            fRateCount = 0;
	                        }
	                        else
	                        {
	                            // fSpeed stays 8 for the next call, followed by 35 calls of 10 and
	                            // one more 10 applied on entering SlowSpeed, which is 368 in
	                            // total, so 70 again reaches 78.
	                            nWorkStatus = Status.LowMoreRotateSpeed;
	                            fRateCount = 0;
	                        }
	                    }
	                    
	                }
	
	                break;
	
	                case Status.MoreRotateSpeed:
	                fSpeed = nFastSpeed;
	                fSpeed += MoreAngle;
	                AllNeedMore -= MoreAngle;
	                fRateCount++;
	
	                if (fRateCount == 720 / nFastSpeed)
	                {
	                    nWorkStatus = Status.SlowSpeed;
	                    fRateCount = 1;
	                }
	                break;
	
	                case Status.LowMoreRotateSpeed:
	                
	                fSpeed = nFastSpeed;
	                fRateCount++;
	                if (fRateCount * fSpeed == 360)
	                {
	                    nWorkStatus = Status.SlowSpeed;
	                    fRateCount = 1;
	                }
	                break;
	
	                case Status.SlowSpeed:
	                // fRateCount starts at 1 here. The speed set on the call that reaches
	                // uSlowTime is never applied, because Stop skips rotation.
	                float nTestDeltaTime = fFixedDeltaTime * fRateCount;
	                fSpeed = animCurve.Evaluate(nTestDeltaTime);
	                fRateCount++;
	
	                int nSlowReoult = (int)(fRateCount * fFixedDeltaTime);
	
	                if (nSlowReoult == uSlowModalWaitTime)
	                {
	                    nWorkStatus = Status.Stop;
	                }
	                break;
	            }
	        }
	}
		
	/// <summary>
	/// Ends the spin at once and snaps Normal or Reversion objects straight to fAngle, skipping the
	/// slowdown.
	/// </summary>
	public void SetStop(float fAngle)
    {
        nWorkStatus = Status.Stop;
        if (nShowModal == RotateShowModal.Normal)
        {
            float fNeedCount = fAngle - AllRotateAngle;
            if (fNeedCount != 0)
            {
                Abutment.transform.Rotate(Vector3.up * fNeedCount);
            }
            AllRotateAngle = fAngle;
        }
        else if (nShowModal == RotateShowModal.Reversion)
        {
            float fNeedCount = fAngle - AllRotateAngle;
            if (fNeedCount != 0)
            {
                Abutment.transform.Rotate(-Vector3.forward * fNeedCount);
            }
            AllRotateAngle = fAngle;
        }
    }
	
	public void SetVirtualPlay()
    {
        fSpeed = 0;
        m_VirtualModal = true;
        nWorkStatus = Status.Initial;
        DebugConsole.LogWarning("RatateObjControl: SetVirtualPlay() m_VirtualModal = " + m_VirtualModal);
    }
	
	public void SetPlay(bool bFastModal = false)
    {
        if (m_VirtualModal == true)
        {
            if (bFastModal == true)
            {
                m_nVirtualCount = SlowSpeedList.Count;
            }
            m_SetVirtualModalStop = true;
        }
        else
        {
            fSpeed = 0;
            nWorkStatus = Status.Initial;
        }
        DebugConsole.LogWarning("RatateObjControl: SetPlay() m_VirtualModal = " + m_VirtualModal + ", m_SetVirtualModalStop = " + m_SetVirtualModalStop);
    }
	
	public bool isPlay()
    {
        if (nWorkStatus == Status.Stop)
        {
            return false;
        }
        return true;
    }
	
	public float GetAllRotateAngle()
    {
        return AllRotateAngle;
    }
	
	/// <summary>
	/// Progress from 0 to 1: the ramp fraction while speeding up, 1 at full speed, and the
	/// remaining share of uSlowTime while slowing. Initial, Stop and both extra-turn states report
	/// 0.
	/// </summary>
	public float GetSpeedRange()
    {
        if (nWorkStatus == Status.SpeedUp)
        {
            return fRateCount / SlowSpeedList.Count;
        }
        else if (nWorkStatus == Status.FullSpeed || nWorkStatus == Status.WaitVirtualOrder)
        {
            return 1;
        }
        else if (nWorkStatus == Status.SlowSpeed)
        {
            float fTestCalc = fFixedDeltaTime * fRateCount;
            return (1 - fTestCalc / uSlowModalWaitTime);
        }
        return 0;
    }
}
