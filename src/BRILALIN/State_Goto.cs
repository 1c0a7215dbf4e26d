/*
 * Moves a GameObject's local position from wherever it is at OnEnter toward a stored target. Each
 * frame it scales the offset by an AnimationCurve value. When the curve drops to zero or below,
 * the object is placed exactly on the target, and the state exits and destroys itself. Exit hands
 * on to the next step only when the auto-next flag is set.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_Goto : State_Base
    {
        float m_TimeCount;

        Vector3 m_StartPos;
        Vector3 m_TargetPos;
        Vector3 m_Distance;

        GameObject m_ControlObject;
        AnimationCurve m_Curve;

        public State_Goto()
        {

        }


        public void SetInitialData(GameObject target, Vector3 targetPos, AnimationCurve curve)
        {
            m_ControlObject = target;
            // Only the target is stored here. The start point and offset are taken in OnEnter, so
            // any move made between setup and entry is respected.
            m_TargetPos = new Vector3(targetPos.x, targetPos.y, targetPos.z);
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

            if (m_Curve.Evaluate(m_TimeCount) > 0.0f)
            {
                float value = m_Curve.Evaluate(m_TimeCount);
                // The position is a linear blend from start to target. With start (0,0,0), target
                // (100,50,0) and a curve value of 0.5, the object sits at (50,25,0). A value of 1
                // lands on the target, and values above 1 overshoot it.
                m_ControlObject.transform.localPosition = new Vector3(m_StartPos.x + m_Distance.x * value, m_StartPos.y + m_Distance.y * value,
                                                                      m_StartPos.z + m_Distance.z * value);
            }
            else
            {
                // The snap makes the final position exact even when the last positive curve sample
                // stopped short of 1.
                m_ControlObject.transform.localPosition = new Vector3(m_TargetPos.x, m_TargetPos.y, m_TargetPos.z);
                OnExit();
            }
        }

        public override void OnEnter()
        {
            m_StartPos = new Vector3(m_ControlObject.transform.localPosition.x, m_ControlObject.transform.localPosition.y, m_ControlObject.transform.localPosition.z);
            m_Distance = new Vector3(m_TargetPos.x - m_StartPos.x, m_TargetPos.y - m_StartPos.y, m_TargetPos.z - m_StartPos.z);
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
            return "State_OpenGameObject";
        }

    }
}
