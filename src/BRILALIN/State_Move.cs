/*
 * Slides an object along x using an AnimationCurve and leaves y and z alone. On each fixed step,
 * the curve value times the distance is added to, or subtracted from, a base x. The base is the
 * object's x at OnEnter unless SetPosX supplied one. The move ends when the curve falls to -1 or
 * below. Exit hands on only when the auto-next flag is set and destroys the component only if
 * SetInitialData asked for that.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_Move : State_Base
    {
        public GameObject m_ControlObject;
        AnimationCurve m_Curve;

        public enum MoveKind
        {
            Left,
            Right,
            Up,
            Down
        };
        public MoveKind m_MoveKind = MoveKind.Right;
        float m_MoveDistance = 182;

        float m_TimeCount;

        float m_BasePos;

        bool m_AutoClose;

        bool m_bSetPos = false;
        float m_fPos;

        public State_Move()
        {

        }

        public void SetInitialData(GameObject traget, AnimationCurve curve, float distance = 182, bool close = true)
        {
            m_ControlObject = traget;
            m_Curve = curve;
            m_MoveDistance = distance;

            m_AutoClose = close;
        }

        public void SetPosX(float pos)
        {
            m_bSetPos = true;
            m_fPos = pos;
        }

        void FixedUpdate()
        {
            if (isActive == false)
                return;

            m_TimeCount += Time.deltaTime;
            // The end threshold is -1, not 0, so negative curve values push the object the other
            // way. For example, Right with base 100, distance 182 and a curve value of -0.5 gives
            // x 9.
            if (m_Curve.Evaluate(m_TimeCount) > -1.0f)
            {
                // Up and Down have no case. The object stays put, but the timer still runs and the
                // state still ends with the curve.
                switch (m_MoveKind)
                {
                    case MoveKind.Right:
                        // With base 100, distance 182 and a curve value of 0.5, Right gives x 191.
                        m_ControlObject.transform.localPosition = new Vector3(m_BasePos + (m_MoveDistance * m_Curve.Evaluate(m_TimeCount)), m_ControlObject.transform.localPosition.y, m_ControlObject.transform.localPosition.z);
                        break;
                    case MoveKind.Left:
                        m_ControlObject.transform.localPosition = new Vector3(m_BasePos - (m_MoveDistance * m_Curve.Evaluate(m_TimeCount)), m_ControlObject.transform.localPosition.y, m_ControlObject.transform.localPosition.z);
                        break;
                }
            }
            else
            {
                OnExit();
            }

        }

        public override void OnEnter()
        {
            m_TimeCount = 0.0f;

            // A position given through SetPosX stays in force for every later entry.
            if (m_bSetPos)
                m_BasePos = m_fPos;
            else
                m_BasePos = m_ControlObject.transform.localPosition.x;
            
            isActive = true;
        }

        public override void OnExit()
        {
            isActive = false;

            if (bAutoNextModal) // 提供自動下一程序的方法,但需要設定。
                NextStatus();

            // When close is false, the component survives exit and can be entered again. OnEnter
            // resets the timer and the base.
            if (m_AutoClose)
                DestroyImmediate(this);
        }

        public override string WhatStateYouAre()
        {
            return "State_Move";
        }

    }
}
