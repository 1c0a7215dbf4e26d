/*
 * Swings the target about z from -120 to 0 degrees along a curve over time, then resets it, ends
 * the state and removes this component from the object.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_StickRotate : State_Base
    {
        public GameObject m_ControlObject;
        AnimationCurve m_Curve;
        float m_TimeCount = 0;

        public void SetInitialData(GameObject traget, AnimationCurve curve)
        {
            m_ControlObject = traget;
            m_Curve = curve;
        }

        void Start()
        {
        }

        void Update()
        {
            if (isActive == false)
                return;
            m_TimeCount += Time.deltaTime;
            // The curve drives the angle as -120 + v*120: v = 0.5 gives -60 and v = 1 gives 0. The
            // first time the curve is 0 or below, the rotation snaps to 0 and the state ends, so a
            // curve that starts at 0 ends on the first frame.
            if (m_Curve.Evaluate(m_TimeCount) > 0)
            {
                float ver = m_Curve.Evaluate(m_TimeCount);
                m_ControlObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -120 + ver * 120));
            }
            else
            {
                m_ControlObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                OnExit();
            }
        }

        public override void OnEnter()
        {
            isActive = true;
        }
        public override void OnExit()
        {
            isActive = false;
            if (bAutoNextModal)
                NextStatus();

            DestroyImmediate(this);
        }
        public override string WhatStateYouAre()
        {
            return "State_StickRotate";
        }
    }

}
