/*
 * Spins a target about a chosen axis by an amount read from a curve each frame, optionally around
 * a pivot placed a set distance to one side. SetInitialData prepares either the target or a pivot
 * that holds a copy of it, OnEnter starts the clock, and Update turns the object until the curve
 * drops below -1. At that point it either restarts or ends. OnExit and Disable both delete the
 * pivot, show the original target again and destroy this component.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_Turn : State_Base
    {
        public enum RotateKind
        {
            Up,
            Down,
            Forward,
            Back
        }

        public GameObject m_ControlObject;
        AnimationCurve m_Curve;
        float m_TimeCount = 0;
        /// <summary>
        /// Degrees per frame, scaled by the curve value; the turn is applied per frame, not per
        /// second.
        /// </summary>
        float m_Angle;
        GameObject m_ClearObject;
        GameObject m_BackObject;

        bool m_Loop = false;
        RotateKind m_ShowKind;

        void Start()
        {
            bAutoNextModal = true;
        }

        public void SetLoop(bool kind)
        {
            m_Loop = kind;
        }
        public void SetInitialData(GameObject traget, AnimationCurve curve, float angle = 3, float distance = 0, RotateKind kind = RotateKind.Up)
        {
            m_ControlObject = traget;
            m_Curve = curve;
            m_Angle = angle;
            m_ShowKind = kind;

            // With a distance, the original is hidden and a copy is placed in a new pivot object
            // set distance units to its left under the same parent. The copy sits at local x =
            // distance, so it appears where the original was, and turning the pivot swings it
            // around that point. The parent is activated so the copy is visible.
            if (distance != 0)
            {
                GameObject obj = new GameObject();

                obj.transform.parent = traget.transform.parent;

                obj.transform.localPosition = new Vector3(traget.transform.localPosition.x - distance, traget.transform.localPosition.y, traget.transform.localPosition.z);
                obj.transform.localScale = Vector3.one;

                traget.transform.parent.gameObject.SetActive(true);

                GameObject newObj = Instantiate(traget) as GameObject;
                traget.SetActive(false);
                m_BackObject = traget;
                newObj.transform.parent = obj.transform;
                newObj.transform.localScale = Vector3.one;
                newObj.transform.localPosition = new Vector3(distance, 0, 0);
                newObj.SetActive(true);
                m_ControlObject = obj;
                m_ClearObject = obj;
            }
        }


        void Update()
        {
            if (isActive == false)
                return;
            m_TimeCount += Time.deltaTime;
            // Each frame turns by the curve value times m_Angle, so 0.5 * 3 gives 1.5 degrees. The
            // rotation accumulates, and only a value below -1 ends the pass.
            if (m_Curve.Evaluate(m_TimeCount) >= -1)
            {
                switch (m_ShowKind)
                {
                    case RotateKind.Up:
                        m_ControlObject.transform.Rotate(Vector3.up * m_Curve.Evaluate(m_TimeCount) * m_Angle);
                        break;
                    case RotateKind.Down:
                        m_ControlObject.transform.Rotate(Vector3.down * m_Curve.Evaluate(m_TimeCount) * m_Angle);
                        break;
                    case RotateKind.Forward:
                        m_ControlObject.transform.Rotate(Vector3.forward * m_Curve.Evaluate(m_TimeCount) * m_Angle);
                        break;
                    case RotateKind.Back:
                        m_ControlObject.transform.Rotate(Vector3.back * m_Curve.Evaluate(m_TimeCount) * m_Angle);
                        break;
                }

            }
            else
            {
                if (m_Loop)
                {
                    // Looping restarts the curve and resets the rotation, so each pass begins from
                    // the same pose.
                    m_TimeCount = 0;
                    m_ControlObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
                }
                else
                {
                    OnExit();
                }
            }
        }

        public override void OnEnter()
        {
            m_TimeCount = 0;
            isActive = true;
        }
        public override void OnExit()
        {
            isActive = false;
            if (m_ClearObject != null)
            {
                DestroyImmediate(m_ClearObject);
                m_BackObject.SetActive(true);
            }
            if (bAutoNextModal)
                NextStatus();
            DestroyImmediate(this);
        }
        public override string WhatStateYouAre()
        {
            return "State_Turn";
        }

        public override void Disable()
        {
            isActive = false;
            if (m_ClearObject != null)
            {
                DestroyImmediate(m_ClearObject);
                m_BackObject.SetActive(true);
            }
            enabled = false;
            DestroyImmediate(this);
        }
    }

}
