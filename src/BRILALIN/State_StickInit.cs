/*
 * Resets a group of stick sprites to a hidden starting look and passes straight on to the next
 * state. SetInitialData gathers each direct child of the target, and that child's own child named
 * Effect, into parallel lists. OnEnter hides them all, sets full alpha and exits in the same call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRILALIN
{
    public class State_StickInit : State_Base
    {
        public GameObject m_ControlObject;
        List<UISprite> m_Stick = new List<UISprite>();
        List<UISprite> m_StickEffect = new List<UISprite>();

        List<GameObject> m_StickObject = new List<GameObject>();
        List<GameObject> m_StickEffectObject = new List<GameObject>();

        /// <summary>
        /// The lists are appended to and never cleared, so a second call adds the same children
        /// again. Index i in all four lists refers to the same stick.
        /// </summary>
        public void SetInitialData(GameObject traget)
        {
            m_ControlObject = traget;
            if (m_ControlObject != null)
            {
                Transform trans = m_ControlObject.GetComponent<Transform>();
                foreach (Transform t in trans)
                {
                    m_Stick.Add(t.gameObject.GetComponent<UISprite>());
                    m_StickObject.Add(t.gameObject);
                }
            }

            for (int i = 0; i < m_Stick.Count; i++)
            {
                GameObject effect = FightResourceManager.Instance.FindChild(m_StickObject[i], "Effect");
                m_StickEffect.Add(effect.GetComponent<UISprite>());
                m_StickEffectObject.Add(effect);
            }
        }
        public override void OnEnter()
        {
            for (int i = 0; i < m_Stick.Count; i++)
            {
                m_StickObject[i].SetActive(false);
                m_Stick[i].alpha = 1;
            }
            for (int i = 0; i < m_Stick.Count; i++)
            {
                m_StickEffectObject[i].SetActive(false);
                m_Stick[i].alpha = 1;
            }
            isActive = true;
            // The state does no timed work, so it exits at once; the hand-off to the next state
            // happens only if bAutoNextModal is set.
            OnExit();
        }

        public override void OnExit()
        {
            isActive = false;
            if (bAutoNextModal)
                NextStatus();

        }
        public override string WhatStateYouAre()
        {
            return "State_StickInit";
        }

    }
}
