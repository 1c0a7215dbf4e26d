/*
 * Flashes one sprite of an odds table on a Call timer after SetOddsNum fills its labels;
 * PlayReadyState stops the timer and hides every sprite.
 */
using UnityEngine;

namespace DraraLio
{
    public class B2OddsTable : MonoBehaviour
    {
        [SerializeField] UISprite[] m_flash;
        [SerializeField] UILabel[] m_oddsNum;

        int m_prizeId;

        public void SetOddsNum(int[] odds)
        {
            for (int i = 0; i < m_oddsNum.Length; i++)
            {
                m_oddsNum[i].text = odds[i].ToString();
            }
        }

        public void PlayReadyState()
        {
            Call.instance.Remove(_Flash);
            foreach (var f in m_flash)
            {
                f.gameObject.SetActive(false);
            }
        }

        public void PlayFlash(int prizeId)
        {
            m_prizeId = prizeId;
            // Only the chosen sprite is touched, so a sprite left on by an earlier PlayFlash stays
            // on unless PlayReadyState ran first.
            m_flash[m_prizeId].gameObject.SetActive(true);

            Call.instance.Remove(_Flash);
            Call.instance.AddTimeUpdate(_Flash, 9, 120);
        }

        void _Flash(ICallItem it)
        {
            m_flash[m_prizeId].gameObject.SetActive(!m_flash[m_prizeId].gameObject.activeSelf);
        }
    }
}
