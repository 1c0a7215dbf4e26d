/*
 * Displays one odds-table entry as either its number or a question label, with an optional dark
 * mask on top.
 */
using UnityEngine;

namespace DraraLio
{
    class B3OddsTableItem : MonoBehaviour
    {
        [SerializeField]
        UILabel m_oddsNum;
        [SerializeField]
        UILabel m_symbolQ;
        [SerializeField]
        GameObject m_darkMask;
        [SerializeField]
        UIWidget m_symbolX;

        public void SetOddsValue(int value)
        {
            m_oddsNum.text = value.ToString();
        }

        public void SetMode(bool beShowOdds)
        {
            m_oddsNum.gameObject.SetActive(beShowOdds);
            m_symbolQ.gameObject.SetActive(!beShowOdds);
        }

        public void SetDark(bool beDark)
        {
            m_darkMask.gameObject.SetActive(beDark);
        }

        void _SetColor(Color c)
        {
            m_symbolX.color = c;
            m_oddsNum.color = c;
            m_symbolQ.color = c;
        }

        /// <summary>
        /// The dark state is read back from the mask object itself, so SetDark is its only source
        /// and no field holds it.
        /// </summary>
        public bool IsDark()
        {
            return m_darkMask.gameObject.activeSelf;
        }
    }
}
