/*
 * Exposes show, play, exit and stop calls for a frame given an id, but every body, the
 * constructor's included, is empty.
 */
using UnityEngine;

namespace SeasonsGreetings
{
    public class HoldFrame
    {
        public HoldFrame(int id)
        {
        }

        public void Show(bool beShow)
        {
        }

        public void Play()
        {
        }

        public void PlayExit()
        {
        }

        public void Stop()
        {
        }
    }
}
