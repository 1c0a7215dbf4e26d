/*
 * Builds one ListenFrame per child of "Panel240_ListenFrame" whose name starts with "f", sorted by
 * Utility.SortGameObjectByXThenY. It counts hits as reels report in through OnReelStoped. Each hit
 * shows and animates the frame at the given index and plays a rising sound: the first two hits use
 * Play1, later ones use Play2, and hits 1 to 5 each get a distinct sound. Reset and Release both
 * hide every frame and zero the counter, and Release also stops sound.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SeasonsGreetings
{
    public class ListenModel
    {
        public const int STATE_NONE = 0;
        public const int STATE_READY = 1;
        public const int STATE_HIT_1 = 2;
        public const int STATE_LISTENING = 3;         // There's multi symbol hit, but it's not full wining combine
        public const int STATE_LISTEN_SUCCESSED = 4;

        private int m_state;
        private List<ListenFrame> m_vec;
        private int m_hitCounter;

        public ListenModel()
        {
            m_state = STATE_NONE;
            _Initialize();
        }

        public int state { get { return m_state; } }

        private void _Initialize()
        {
            // Only the constructor calls this, while the state is still NONE.
            if (m_state != STATE_NONE)
                return;

            GameObject panel = GameObject.Find("Panel240_ListenFrame");
            GameObject[] frames = Utility.FindChildsStartWithName(panel, "f");
            // Frame index equals the id passed to OnReelStoped, so this sort order fixes which
            // frame each id lights.
            System.Array.Sort(frames, Utility.SortGameObjectByXThenY);

            m_vec = new List<ListenFrame>();
            for (int i = 0; i < frames.Length; i++)
                m_vec.Add(new ListenFrame(frames[i]));

            m_hitCounter = 0;

            m_state = STATE_READY;
        }

        public void Reset()
        {
            m_state = STATE_READY;
            foreach (var frame in m_vec)
                frame.Show(false);

            m_hitCounter = 0;
        }

        public void Release()
        {
            m_state = STATE_READY;

            SoundPlayer.StopSound();
            foreach (var frame in m_vec)
                frame.Show(false);

            m_hitCounter = 0;
        }

        public void OnReelStoped(int id)
        {
            // id must be a valid index into m_vec and STATE_NONE ignores calls; from
            // LISTEN_SUCCESSED every further hit still shows a frame, but only the 4th and 5th
            // play a sound, so a 6th hit is silent.
            switch (m_state)
            {
                case STATE_NONE:
                    break;
                case STATE_READY:
                    m_state = STATE_HIT_1;
                    m_vec[id].Show(true);
                    m_vec[id].Play1();
                    m_hitCounter++;
                    SoundPlayer.Play(Sound.instance.SD_b1, false);
                    break;
                case STATE_HIT_1:
                    m_state = STATE_LISTENING;
                    m_vec[id].Show(true);
                    m_vec[id].Play1();
                    m_hitCounter++;
                    SoundPlayer.Play(Sound.instance.SD_b2, false);
                    break;
                case STATE_LISTENING:
                    m_state = STATE_LISTEN_SUCCESSED;
                    m_vec[id].Show(true);
                    m_vec[id].Play2();
                    m_hitCounter++;
                    SoundPlayer.Play(Sound.instance.SD_b3, false);
                    break;
                case STATE_LISTEN_SUCCESSED:
                    m_vec[id].Show(true);
                    m_vec[id].Play2();
                    m_hitCounter++;
                    if (m_hitCounter == 4)
                        SoundPlayer.Play(Sound.instance.SD_b4, false);
                    else if (m_hitCounter == 5)
                        SoundPlayer.Play(Sound.instance.SD_b5, false);
                    break;
                default:
                    break;
            }
        }
    }
}
