/*
 * Flashes one entry of a prize odds table. SetOddsNumber fills the labels, ReadyState stops any
 * flash and resets every entry, and FlashOdds toggles the chosen entry's focus and flash objects
 * together on a Call timer. m_focus and m_oddsFlash are indexed by the same prize id, so their
 * entries must line up.
 */
using UnityEngine;

namespace DraraLio
{
    public class B1OddsTableCtl : MonoBehaviour
    {
        [SerializeField] GameObject[] m_focus;
        [SerializeField] GameObject[] m_oddsFlash;
        [SerializeField] UILabel[] m_oddsNumber;

        int m_curPrizeId;

        void Start()
        {
        }

        /// <summary>
        /// odds needs at least as many entries as there are labels; extra entries are ignored.
        /// </summary>
        public void SetOddsNumber(int[] odds)
        {
            for (int i = 0; i < m_oddsNumber.Length; i++)
            {
                m_oddsNumber[i].text = odds[i].ToString();
            }
        }

        public void ReadyState()
        {
            Call.instance.Remove(_Flash);
            foreach (var g in m_focus)
            {
                g.SetActive(false);
            }

            foreach (var g in m_oddsFlash)
            {
                g.SetActive(false);
            }

            foreach (var label in m_oddsNumber)
            {
                label.gameObject.SetActive(true);
            }
        }

        public void FlashOdds(int prizeId)
        {
            m_curPrizeId = prizeId;
            ReadyState();

            // ReadyState has just hidden everything, so this first toggle shows the entry at once
            // instead of waiting for the timer.
            _Flash(null);
            Call.instance.Remove(_Flash);
            Call.instance.AddTimeUpdate(_Flash, 0, 140);
        }

        void _Flash(ICallItem item)
        {
            bool newState = !m_focus[m_curPrizeId].activeSelf;

            m_focus[m_curPrizeId].SetActive(newState);
            m_oddsFlash[m_curPrizeId].SetActive(newState);
        }
    }
}
