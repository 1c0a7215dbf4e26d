/*
 * Wraps an SGUISpriteAnimation on its own GameObject so that a win frame can be shown, played from
 * its first frame, paused or hidden; Start leaves it hidden.
 */
using UnityEngine;

namespace SeasonsGreetings
{
    public class FrameCtl : MonoBehaviour
    {
        private SGUISpriteAnimation m_animation;

        // Use this for initialization
        void Start()
        {
            m_animation = new SGUISpriteAnimation (gameObject, 18);
            Show(false);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void Show(bool beShow)
        {
            if (false == beShow)
                m_animation.Pause();

            gameObject.SetActive(beShow);
        }

        public void Play()
        {
            // A call while the animation is playing is ignored, so repeated Play calls do not
            // restart it.
            if (true == m_animation.isPlaying)
                return;

            m_animation.SetBeginIndex(0);
            m_animation.Play(0, null);
        }

        public void Stop()
        {
            m_animation.Pause();
        }
    }
}
