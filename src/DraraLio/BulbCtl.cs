/*
 * Shows a bulb as one of three sprites and can blink it between light and dark on a Call timer.
 * m_beFlash tells the timer callback whether to keep going or unregister itself.
 */
using UnityEngine;

namespace DraraLio
{
    public class BulbCtl : MonoBehaviour
    {
        const int FRAME_NORMAL = 0;
        const int FRAME_LIGHT = 1;
        const int FRAME_DARK = 0;

        [SerializeField]
        UISprite m_light;
        [SerializeField]
        UISprite m_normal;
        [SerializeField]
        UISprite m_dark;

        bool m_beFlash;
        void Start()
        {
        }

        public void Reset()
        {
            // Clearing the flag makes the next timer tick remove itself, so the bulb settles on
            // the normal sprite.
            m_beFlash = false;
            Normal();
        }

        public void Hide()
        {
            m_light.gameObject.SetActive(false);
            m_dark.gameObject.SetActive(false);
            m_normal.gameObject.SetActive(false);

        }

        public void Normal()
        {
            Hide();
            m_normal.gameObject.SetActive(true);
        }

        public void Light()
        {
            Hide();
            m_light.gameObject.SetActive(true);
        }

        public void Dark()
        {
            Hide();
            m_dark.gameObject.SetActive(true);
        }

        public void Flash()
        {
            Call.instance.Remove(_OnFlash);
            Call.instance.AddTimeUpdate(_OnFlash, 0, 200);
            // The flag is set and the light shown at once, so blinking starts lit.
            m_beFlash = true;

            Light();
        }

        void _OnFlash(ICallItem item)
        {

            if (!m_beFlash)
            {
                Call.instance.Remove(_OnFlash);
                return;
            }

            // A shown light switches to dark and anything else to light, so even after Normal the
            // next tick relights the bulb while the flag is set.
            bool newState = !m_light.gameObject.activeSelf;

            if (newState)
            {
                Light();
            }
            else
            {
                Dark();
            }
        }
    }
}
