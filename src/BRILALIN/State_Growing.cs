/*
 * Makes a parent's direct children burst out from its origin in two waves. SetInitialData records
 * each child's local position as its destination, parks the child at zero and hides it. It also
 * measures how long the curve stays positive. FixedUpdate then scales the destinations of the
 * first half of the children by the curve value. Once half of the measured duration has passed, a
 * second timer runs the same curve over the remaining children, and the state exits when that
 * curve is no longer positive. The component is not destroyed on exit, and OnEnter resets
 * everything, so the effect can be replayed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BRILALIN
{
    public class State_Growing : State_Base
    {
        public GameObject m_ControlObject;

        AnimationCurve m_Curve;
        AnimationCurve m_ScaleCurve;
        AnimationCurve m_FadeCurve;

        float m_TimeCount;
        float m_LevelTwoCountTime;

        int   m_WorkLevel = 0;

        List<GameObject> m_ObjectList = new List<GameObject>();
        /// <summary>
        /// Holds the sampled time at which m_Curve first stops being positive. FixedUpdate uses
        /// half of it to decide when the second wave starts.
        /// </summary>
        float m_MoveAllTime;
        List<Vector3>    m_StartPos   = new List<Vector3>();

        List<UISprite> m_SM = new List<UISprite>();

        public State_Growing()
        {
        }

        public void SetInitialData(GameObject traget, AnimationCurve curve, AnimationCurve curveScale, AnimationCurve curveFade)
        {
            m_ControlObject = traget;
            m_Curve = curve;
            m_ScaleCurve = curveScale;
            m_FadeCurve = curveFade;

            // Sampling starts at 0.03 s and steps by 0.033 s. If the curve turns non-positive at
            // 1.0 s, the loop stops at the first sample past it, 1.02 s. The 20 s cap ends the
            // loop for curves that never reach zero.
            m_MoveAllTime += 0.03f;
            while(m_Curve.Evaluate(m_MoveAllTime) > 0.0f)
            {
                m_MoveAllTime += 0.033f;

                if (m_MoveAllTime > 20.0f)
                    break;
            }

            Transform list = traget.GetComponent<Transform>();

            // Iterating a Transform visits only its direct children, in hierarchy order. The
            // object, start-position and sprite lists are filled in the same pass, so they stay
            // index-aligned.
            foreach(Transform ball in list)
            {
                m_ObjectList.Add(ball.gameObject);
                m_StartPos.Add(new Vector3(ball.gameObject.transform.localPosition.x,
                                           ball.gameObject.transform.localPosition.y,
                                           ball.gameObject.transform.localPosition.z));

                // The destination is saved before the child is moved to zero, because the waves
                // later scale that saved position.
                ball.gameObject.transform.localPosition = Vector3.zero;
                ball.gameObject.SetActive(false);

                m_SM.Add(ball.gameObject.GetComponent<UISprite>());
            }
        }

        void Start()
        {

        }

        void FixedUpdate()
        {
            if (isActive == false)
                return;

            m_TimeCount += Time.deltaTime;

            float time = m_Curve.Evaluate(m_TimeCount);
            if (time > 0.0f)
            {
                // Integer division splits the children into the two waves. With 5 children,
                // indices 0 and 1 move in the first wave and indices 2 to 4 in the second.
                for (int i = 0; i < m_ObjectList.Count / 2; ++i)
                {
                    m_ObjectList[i].SetActive(true);
                    m_ObjectList[i].transform.localPosition = new Vector3(m_StartPos[i].x * time,
                                                                          m_StartPos[i].y * time,
                                                                          m_StartPos[i].z * time);
                }

                // With a measured duration of 1.02 s, the second wave begins once the first timer
                // passes 0.51 s. The first wave keeps updating for as long as its own curve stays
                // positive.
                if (m_TimeCount > m_MoveAllTime / 2.0f)
                {
                    m_WorkLevel = 1;
                }
            }

            if (m_WorkLevel == 1)
            {
                // The second wave has its own timer starting at zero, so it replays the whole
                // curve rather than picking up where the first wave is.
                m_LevelTwoCountTime += Time.deltaTime;

                float time2 = m_Curve.Evaluate(m_LevelTwoCountTime);

                if (time2 > 0.0f)
                {
                    

                    for (int i = m_ObjectList.Count / 2; i < m_ObjectList.Count; i++)
                    {
                        m_ObjectList[i].SetActive(true);
                        m_ObjectList[i].transform.localPosition = new Vector3(m_StartPos[i].x * time2,
                                                                              m_StartPos[i].y * time2,
                                                                              m_StartPos[i].z * time2);
                    }

                }
                else
                {
                    OnExit();
                }

            }


        }

        public override void OnEnter()
        {
            for (int i = 0; i < m_ObjectList.Count; i++)
            {
                m_ObjectList[i].SetActive(false);
                m_ObjectList[i].transform.localPosition = Vector3.zero;
                // Each child is expected to carry a UISprite, whose alpha is reset to fully opaque
                // on every entry.
                m_SM[i].alpha = 1.0f;
            }

            m_TimeCount = 0.0f;
            m_LevelTwoCountTime = 0.0f;
            m_WorkLevel = 0;
            isActive = true;
        }

        public override void OnExit()
        {
            for (int i = 0; i < m_ObjectList.Count; i++)
            {
                m_ObjectList[i].SetActive(false);
            }
            isActive = false;

            if (bAutoNextModal) // 提供自動下一程序的方法,但需要設定。
                NextStatus();
        }

        public override string WhatStateYouAre()
        {
            return "State_Growing";
        }



    }
}
