/*
 * Waits m_SetTime seconds after OnEnter, then ends and removes itself; the hand-off goes on only
 * if bAutoNextModal is set.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_WaitTime : State_Base
    {
        public float m_SetTime = 0;
        float m_CountTime;


        void Start()
        {


        }

        void Update()
        {
            if (isActive == false)
                return;
            m_CountTime += Time.deltaTime;
            // If m_SetTime is 0 or below, the state ends on the first Update after entering.
            if (m_CountTime >= m_SetTime)
            {
                OnExit();
            }

        }

        public override void OnEnter()
        {
            m_CountTime = 0;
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
            return "State_WaitTime";
        }
    }

}
