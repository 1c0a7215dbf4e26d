/*
 * Fades a UI object in or out by copying an AnimationCurve value into its alpha on each fixed
 * step, as one step in a state sequence. SetInitialData must run before OnEnter. OnEnter resets
 * the clock, and FixedUpdate writes the curve value to whichever UISprite or UIPanel the target
 * carries until the curve goes negative. Then OnExit ends the state and removes the component.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_FadeIn : State_Base
    {
        public GameObject m_ControlObject;
        

        AnimationCurve m_Curve;

        float m_TimeCount;

        UISprite m_Object_UISprite;
        UIPanel  m_Panel_UISprite;

        public State_FadeIn()
        {
        }

        public void SetInitialData(GameObject traget, AnimationCurve curve)
        {
            m_ControlObject = traget;
            // Either component may be missing, because FixedUpdate checks each one for null. A
            // target with neither simply waits out the curve.
            m_Object_UISprite = m_ControlObject.GetComponent<UISprite>();
            m_Panel_UISprite  = m_ControlObject.GetComponent<UIPanel>();
            m_Curve = curve;
        }

        void Start()
        {

        }

        void FixedUpdate()
        {
            if (isActive == false)
                return;

            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the fade follows
            // physics time.
            m_TimeCount += Time.deltaTime;
            // A value of exactly zero still counts as running, and only a negative sample ends the
            // fade. For example, a curve that rises from 0 to 1 over 0.5 s and then dips below
            // zero ends just after 0.5 s.
            if (m_Curve.Evaluate(m_TimeCount) >= 0.0f)
            {
                if(m_Object_UISprite != null) m_Object_UISprite.alpha = m_Curve.Evaluate(m_TimeCount);
                if(m_Panel_UISprite  != null) m_Panel_UISprite.alpha  = m_Curve.Evaluate(m_TimeCount);

            }
            else
            {
                OnExit();
            }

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
            return "State_FadeIn";
        }


    }
}
