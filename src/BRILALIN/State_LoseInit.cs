/*
 * Places a control object a fixed distance to the left of a source object and resets its scale and
 * rotation. Each direct child that carries a UITexture gets the enemy picture chosen by an
 * ObjectName, plus the source's shader. All of this happens in OnEnter, which then exits at once.
 * It always calls NextStatus and destroys the component, whatever the auto-next flag says.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BRILALIN
{
    public class State_LoseInit : State_Base
    {
        GameObject m_SourceObject;
        GameObject m_ControlObject;

        float m_Distance;
        State_OpenGameObject.ObjectName m_ShowName;

        public State_LoseInit()
        {

        }

        public void SetInitialData(GameObject source, GameObject control, State_OpenGameObject.ObjectName name, float distance = 128)
        {
            m_SourceObject = source;
            m_ControlObject = control;
            m_Distance = distance;

            m_ShowName = name;
        }

        public override void OnEnter()
        {
            // Only x is offset. A source at (250, 25, 0) with the default distance of 128 gives
            // (122, 25, 0).
            m_ControlObject.transform.localPosition = new Vector3(m_SourceObject.transform.localPosition.x - m_Distance, 
                                                                  m_SourceObject.transform.localPosition.y, 
                                                                  m_SourceObject.transform.localPosition.z);

            m_ControlObject.transform.localScale = Vector3.one;
            m_ControlObject.transform.localRotation = Quaternion.Euler(Vector3.zero);


            Transform List = m_ControlObject.GetComponent<Transform>();
            // Iterating a Transform walks only the direct children. Grandchildren, and children
            // without a UITexture, are left alone.
            foreach(Transform ball in List)
            {
                UITexture text = ball.gameObject.GetComponent<UITexture>();

                if(text != null)
                {
                    // Monkey and VS have no case here, so those children keep their current
                    // texture. Resources.Load returns null when no resource has that name, which
                    // would clear the texture.
                    switch (m_ShowName)
                    {
                        case State_OpenGameObject.ObjectName.Dragon:    text.mainTexture = Resources.Load("people_04") as Texture2D;
                           break;
                        case State_OpenGameObject.ObjectName.Princess:  text.mainTexture = Resources.Load("people_05") as Texture2D;
                           break;
                        case State_OpenGameObject.ObjectName.Spider:    text.mainTexture = Resources.Load("people_03") as Texture2D;
                            break;
                        case State_OpenGameObject.ObjectName.ThreeEye:  text.mainTexture = Resources.Load("people_02") as Texture2D;
                            break;

                    }
                    // The source must carry a UITexture. Copying its shader keeps the children in
                    // step with it, for example gray when the source has been switched to gray.
                    text.shader = m_SourceObject.GetComponent<UITexture>().shader;

                }
            }
            
            isActive = true;
            OnExit();

        }

        public override void OnExit()
        {
            isActive = false;
            NextStatus();
            DestroyImmediate(this);
        }

        public override string WhatStateYouAre()
        {
            return "State_LoseInit";
        }
    }
}
