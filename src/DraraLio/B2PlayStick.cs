/*
 * Shows up to three stick sprites as a counter and, as a coroutine, removes one with a short
 * blink.
 */
using System.Collections;
using UnityEngine;

namespace DraraLio
{
    class B2PlayStick : MonoBehaviour
    {
        [SerializeField]
        UISprite[] m_sticks;

        int m_counts;

        void Start()
        {

        }

        public void PlayReadyState(int counts = 3)
        {
            // The count is clamped to 0..3; with 3, m_sticks needs at least three entries.
            m_counts = counts;
            if (m_counts < 0)
            {
                m_counts = 0;
            }
            if (m_counts > 3)
            {
                m_counts = 3;
            }
            foreach (var s in m_sticks)
            {
                s.gameObject.SetActive(false);
            }
            for (int i = 0; i < m_counts; i++)
            {
                m_sticks[i].gameObject.SetActive(true);
            }
        }

        public IEnumerator PlayDropOne()
        {
            // Drops the top stick: with three shown, index 2 blinks. Once the count is below zero,
            // each further call does nothing.
            --m_counts;
            if (m_counts < 0)
            {
                yield break;
            }

            int flashCounts = 7;
            m_sticks[m_counts].gameObject.SetActive(true);
            // Seven toggles that start from shown end on hidden, and the line after the loop
            // confirms it.
            while (flashCounts-- > 0)
            {
                m_sticks[m_counts].gameObject.SetActive(!m_sticks[m_counts].gameObject.activeSelf);
                yield return new waitTime(100);
            }

            m_sticks[m_counts].gameObject.SetActive(false);
        }
    }
}
