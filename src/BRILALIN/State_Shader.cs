/*
 * Switches the shader of a target's UITexture between a colored and a gray variant in one step,
 * then exits. SetInitialData grabs the UITexture. If the target has none, OnEnter changes nothing
 * and still moves on.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_Shader : State_Base
    {
        UITexture m_Control;

        public enum ShowKind
        {
            Normal,
            Gray,
        }

        ShowKind m_UseKind;

        public State_Shader()
        {
        }

        public void SetInitialData(GameObject traget, ShowKind kind)
        {
            m_Control = traget.GetComponent<UITexture>();
            m_UseKind = kind;
        }


        void Start()
        {

        }

        void Update()
        {

        }

        public override void OnEnter()
        {
            if (m_Control != null)
            {
                switch (m_UseKind)
                {
                    // Shader.Find looks shaders up by name and returns null when the shader is not
                    // found, for example when it was not included in a build.
                    case ShowKind.Normal: m_Control.shader = Shader.Find("Unlit/Transparent Colored");
                        break;
                    case ShowKind.Gray: m_Control.shader = Shader.Find("Unlit/Transparent Gray");
                        break;
                }
            }

            isActive = true;
            OnExit();
        }

        public override void OnExit()
        {
            isActive = false;


            if (bAutoNextModal) // 提供自動下一程序的方法,但需要設定。
                NextStatus();
            
            // Destroy is deferred to the end of the frame, so this component lingers briefly after
            // it hands on. The other steps use DestroyImmediate.
            Destroy(this);
            
        }

        public override string WhatStateYouAre()
        {
            return "State_Shader";
        }
    }
}
