/*
 * Resets a target object in one step to a stored position and scale and to full opacity, then
 * exits and removes itself. SetInitialData works out the scale in advance, and OnEnter only
 * applies it.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_Init : State_Base
    {
        GameObject m_TargetObject;
        Vector3    m_StartPos;
        Vector3    m_StartScale;

        public State_Init()
        {
        }

        public void SetInitialData(GameObject target, Vector3 pos, AnimationCurve curve, float baseScale = 0.0f)
        {
            m_TargetObject = target;
            m_StartPos = new Vector3(pos.x, pos.y, pos.z);

            // A nonzero baseScale is used as is on all three axes. When baseScale is zero, the
            // scale comes from the curve sampled at one fixed time step. For example, a curve
            // value of 0.2 at 0.02 s gives (0.2, 0.2, 0.2).
            if (baseScale == 0.0f)
            {
                // If there is no curve and baseScale is zero, m_StartScale keeps its default value
                // of Vector3.zero.
                if (curve != null)
                {
                    float scale = curve.Evaluate(Time.fixedDeltaTime) + baseScale;
                    m_StartScale = new Vector3(scale, scale, scale);
                }
            }
            else
            {
                m_StartScale = new Vector3(baseScale, baseScale, baseScale);
            }
        }

        void Start()
        {

        }

        void Update()
        {
        }

        public override void OnEnter()
        {
            // Without a target nothing is changed, but the exit path still runs, so the sequence
            // moves on.
            if (m_TargetObject != null)
            {
                m_TargetObject.transform.localPosition = m_StartPos;
                m_TargetObject.transform.localScale = m_StartScale;

                UISprite sprite = m_TargetObject.GetComponent<UISprite>();
            
                if(sprite != null) sprite.alpha = 1.0f;

                UIPanel panel = m_TargetObject.GetComponent<UIPanel>();
                if (panel != null) panel.alpha = 1.0f;
            }
            isActive = true;
            OnExit();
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
            return "State_Initial";
        }
    }
}
