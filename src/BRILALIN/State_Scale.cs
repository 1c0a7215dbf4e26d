/*
 * Scales an object with an AnimationCurve on each fixed step, either uniformly or on one axis,
 * adding a constant base size to the curve value. OnEnter resets the clock. FixedUpdate applies
 * curve plus base while the curve is above zero, and the first non-positive sample ends the state.
 * Exit hands on only when the auto-next flag is set, then destroys the component.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_Scale : State_Base
    {
        public GameObject m_ControlObject;

        AnimationCurve m_Curve;
        float m_TimeCount;

        /// <summary>
        /// This value is added to every curve sample. The default of 0 uses the curve value itself
        /// as the scale.
        /// </summary>
        float m_baseSize;

        public enum ChangeKind
        {
            X,
            Y,
            Z,
            All
        }
        public ChangeKind m_WorkKind = ChangeKind.All;

        public State_Scale()
        {
        }

        public void SetInitialData(GameObject traget, AnimationCurve curve, float baseSize = 0.0f)
        {
            m_ControlObject = traget;
            m_Curve = curve;
            m_baseSize = baseSize;
        }


        void Start()
        {
        }

        void FixedUpdate()
        {
            if (isActive == false)
                return;

            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the animation follows
            // physics time.
            m_TimeCount += Time.deltaTime;
            // The exit test uses the raw curve value, not curve plus base. With base 1, a curve
            // value of 0.8 gives scale 1.8, but a value of 0 ends the state even though the scale
            // would be 1.
            if (m_Curve.Evaluate(m_TimeCount) > 0.0f)
            {
                switch (m_WorkKind)
                {
                    case ChangeKind.All:
                        m_ControlObject.transform.localScale = new Vector3(m_Curve.Evaluate(m_TimeCount) + m_baseSize, m_Curve.Evaluate(m_TimeCount) + m_baseSize, m_Curve.Evaluate(m_TimeCount) + m_baseSize);
                        break;
                    case ChangeKind.X:
                        // The other axes keep their current value.
                        m_ControlObject.transform.localScale = new Vector3(m_Curve.Evaluate(m_TimeCount) + m_baseSize, m_ControlObject.transform.localScale.y, m_ControlObject.transform.localScale.z);
                        break;
                    case ChangeKind.Y:
                        m_ControlObject.transform.localScale = new Vector3(m_ControlObject.transform.localScale.x, m_Curve.Evaluate(m_TimeCount) + m_baseSize, m_ControlObject.transform.localScale.z);
                        break;
                    case ChangeKind.Z:
                        m_ControlObject.transform.localScale = new Vector3(m_ControlObject.transform.localScale.x, m_ControlObject.transform.localScale.y, m_Curve.Evaluate(m_TimeCount) + m_baseSize);
                        break;
                }
            }
            else
            {
                // No final scale is forced, so the object keeps the scale from the last positive
                // sample.
                OnExit();
            }

        }

        void Update()
        {

        }


        public override void OnEnter()
        {
            m_TimeCount = 0.0f;
            isActive = true;
        }

        public override void OnExit()
        {
            isActive = false;

            if (bAutoNextModal) // 提供自動下一程序的方法,但需要設定。
                NextStatus();

            DestroyImmediate(this);
        }

        public override string WhatStateYouAre()
        {
            return "State_Scale";
        }
    }
}
