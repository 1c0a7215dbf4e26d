/*
 * Wraps an SGUISpriteAnimation of "FeverFire_" frames on the given object, hidden at construction;
 * Play restarts it from the first frame.
 */
using UnityEngine;

namespace SeasonsGreetings {
    // fever 主体框框的背景龙的光闪烁
    public class FeverFrame {
        SGUISpriteAnimation m_ctl;

        public FeverFrame(GameObject src) {
            m_ctl = new SGUISpriteAnimation(src, 25, "FeverFire_");
            
            Show(false);
        }

        public void Show(bool beShow) {
            m_ctl.goAdaptor.gameObject.SetActive(beShow);
        }

        public void Play() {
            m_ctl.SetBeginIndex(0);
            m_ctl.Play(0);
        }
    }
}
