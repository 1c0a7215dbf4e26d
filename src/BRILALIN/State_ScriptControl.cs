/*
 * Starts or stops a ControlToolBase script on entry, then polls it every frame until it reports it
 * is no longer playing, and only then exits. Exit hands on only when the auto-next flag is set,
 * then destroys the component.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_ScriptControl : State_Base
    {
        public enum WorkKind
        {
            Play,
            Stop
        }

        ControlToolBase m_Target;

        WorkKind m_Kind;

        public State_ScriptControl()
        {

        }

        public void SetInititalData(ControlToolBase script, WorkKind kind)
        {
            m_Target = script;
            m_Kind = kind;
        }

        public override void OnEnter()
        {
            // Any value other than Play or Stop calls nothing. The state then waits on whatever
            // IsPlay reports.
            switch (m_Kind)
            {
                case WorkKind.Play: m_Target.Play();
                    break;
                case WorkKind.Stop: m_Target.Stop();
                    break;
            }

            isActive = true;
        }

        void Update()
        {
            if (isActive == false)
                return;

            // After Stop, if IsPlay already returns false, the state ends on the next Update.
            if (m_Target.IsPlay() == false)
            {
                OnExit();
            }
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
            return "State_ScriptControl";
        }
    }
}
