/*
 * Shows a bulb made of two UISprites, found under the children "Left" and "Right", that always
 * share one of three frames. The frame names are built from a number parsed out of the
 * GameObject's name. SetNormal, SetLight and SetDark cancel any flash, activate the object and set
 * a fixed frame. Flash registers a Call timer whose ticks toggle both sprites between light and
 * dark. Start must run before any of these, since it builds the frame table and finds the sprites.
 */
using UnityEngine;

namespace SeasonsGreetings
{
    public class BulbCtl : MonoBehaviour
    {
        const int STATE_NORMAL = 1;
        const int STATE_LIGHT   = 2;
        const int STATE_DARK    = 3;
        const int STATE_FLASH   = 4;

        const int FRAME_NORMAL = 1;
        const int FRAME_LIGHT = 2;
        const int FRAME_DARK = 3;

        private UISprite m_leftBulb;
        private UISprite m_rightBulb;


        private System.Collections.Generic.Dictionary<int, string> m_framesName;
        private bool m_beFlash;
        private int m_id = -1;

        // Use this for initialization
        void Start()
        {
            // The name minus "Bulb" must parse as an integer, e.g. "Bulb3" gives 3 and the frames
            // number_3_0 (normal), number_3_1 (dark) and number_3_2 (light); any other name makes
            // Convert.ToInt32 throw.
            string str = gameObject.name.Replace("Bulb", string.Empty);
            m_id = System.Convert.ToInt32(str);

            m_framesName = new System.Collections.Generic.Dictionary<int, string>();
            m_framesName.Add(FRAME_NORMAL, string.Format("number_{0}_0", m_id));
            m_framesName.Add(FRAME_DARK, string.Format("number_{0}_1", m_id));
            m_framesName.Add(FRAME_LIGHT, string.Format("number_{0}_2", m_id));

            m_leftBulb = transform.FindChild("Left").GetComponentInChildren<UISprite>();
            m_rightBulb = transform.FindChild("Right").GetComponentInChildren<UISprite>();

            SetNormal();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void Show(bool beShow)
        {
            gameObject.SetActive(beShow);

            // Hiding also unregisters the flash timer, so a hidden bulb stops toggling.
            if (false == beShow)
                _ReleaseFlash();
        }

        public void SetNormal()
        {
            _ReleaseFlash();

            Show(true);
            m_rightBulb.spriteName = m_framesName[FRAME_NORMAL];
            m_leftBulb.spriteName = m_framesName[FRAME_NORMAL];
        }

        public void SetLight()
        {
            _ReleaseFlash();

            Show(true);
            m_rightBulb.spriteName = m_framesName[FRAME_LIGHT];
            m_leftBulb.spriteName = m_framesName[FRAME_LIGHT];
        }

        public void SetDark()
        {
            _ReleaseFlash();

            Show(true);
            m_rightBulb.spriteName = m_framesName[FRAME_DARK];
            m_leftBulb.spriteName = m_framesName[FRAME_DARK];
        }

        public void Flash()
        {
            // Any earlier _OnFlash registration is removed first, so repeated calls do not stack a
            // second toggler; the bulb starts lit and the first tick darkens it.
            m_beFlash = true;
            Call.instance.Remove(_OnFlash);
            Call.instance.AddTimeUpdate(_OnFlash, 0, 200);
            m_rightBulb.spriteName = m_framesName[FRAME_LIGHT];
            m_leftBulb.spriteName = m_framesName[FRAME_LIGHT];
        }

        private void _OnFlash(ICallItem item)
        {
            // Drops ticks that still arrive after _ReleaseFlash has cleared the flag.
            if (false == m_beFlash)
                return;

            // The right sprite just follows the left: a lit left becomes dark, and any other
            // frame, the normal one included, becomes lit.
            if (m_leftBulb.spriteName == m_framesName[FRAME_LIGHT])
            {
                m_leftBulb.spriteName = m_framesName[FRAME_DARK];
                m_rightBulb.spriteName = m_framesName[FRAME_DARK];
            }
            else
            {
                m_leftBulb.spriteName = m_framesName[FRAME_LIGHT];
                m_rightBulb.spriteName = m_framesName[FRAME_LIGHT];
            }
        }

        private void _ReleaseFlash()
        {
            m_beFlash = false;
            Call.instance.Remove(_OnFlash);
        }
    }
}
