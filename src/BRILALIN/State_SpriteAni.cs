/*
 * Plays a sprite animation as one step of a state sequence. SetInitialData fixes the frame range
 * and the exit rule, OnEnter restarts and enables playback, and OnExit hands control on through
 * NextStatus. The component removes itself once the animation reports that it has finished, and
 * Disable puts the animation's original range back.
 */
using DG.Tweening;
using UnityEngine;

namespace BRILALIN
{
    public class State_SpriteAni : State_Base
    {
        iG_UISpriteAnimation m_ani = null;
        int m_iStIndex = 0;
        int m_iEndIndex = 0;
        /// <summary>
        /// Frame at which Update calls OnExit while the animation keeps playing; 0 means the state
        /// exits only when the animation finishes.
        /// </summary>
        int m_iCallExitFrame = 0;

        /// UPDATE
        void Update()
        {
            if (0 != m_iCallExitFrame && m_ani.enabled)
            {
                if (m_ani.CurrentFrame == m_iCallExitFrame)
                {
                    enabled = false;
                    OnExit();
                }
            }
        }

        public void SetInitialData(iG_UISpriteAnimation ani, bool bRewind, int callExitFrame = 0)
        {
            m_ani = ani;
            m_ani.enabled = false;
            m_ani.ResetToBeginning(true);
            m_iStIndex = m_ani.m_iStartIndex;
            m_iEndIndex = m_ani.m_iEndIndex;

            // A 0..0 range is taken as the whole sheet: the sprite list is rebuilt and the end
            // becomes frames - 1, so 8 frames give 0..7.
            if (m_iStIndex == 0 && m_iEndIndex == 0)
            {
                m_ani.RebuildSpriteList();
                m_iEndIndex = m_ani.frames - 1;
            }
            if (bRewind)
            {
                m_ani.m_iStartIndex = m_iEndIndex;
                m_ani.m_iEndIndex = m_iStIndex;
            }

            // An exit frame must lie inside the sheet. With 10 frames, 6 is kept and Update exits
            // there, while 12 falls back to exiting when the animation finishes.
            if (0 != callExitFrame && m_ani.frames > callExitFrame)
            {
                m_iCallExitFrame = callExitFrame;
                m_ani.callWhenFinished = _onAniPlayFinish;
            }
            else
            {
                m_iCallExitFrame = 0;
                m_ani.callWhenFinished = OnExit;
            }
            enabled = false;
        }
        ///EnterState;
        public override void OnEnter()
        {
            m_ani.ResetToBeginning(false);
            m_ani.enabled = true;
            isActive = true;
            if (0 != m_iCallExitFrame)
            {
                enabled = true;
            }
        }

        ///ExitState;
        public override void OnExit()
        {
            isActive = false;
            if (0 == m_iCallExitFrame)
            {
                _onAniPlayFinish();
            }
            NextStatus();
        }

        public override void Disable()
        {
            m_ani.m_iStartIndex = m_iStIndex;
            m_ani.m_iEndIndex = m_iEndIndex;
        }

        public override string WhatStateYouAre()
        {
            return "State_SpriteAni";
        }

        void _onAniPlayFinish()
        {
            DestroyImmediate(this);
        }
    }

}//namespace END
