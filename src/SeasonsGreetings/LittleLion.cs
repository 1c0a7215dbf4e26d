/*
 * Moves the lion marker along the bonus map. The constructor collects one position per map item,
 * and WalkTo steps the marker from its current index to a target, one tweened segment of 1800 ms
 * at a time. m_curIndex is the square the lion stands on, with -1 meaning the start position
 * captured at construction. A walk registers _Update to advance the tween, plus a timed swing. It
 * ends with SetAndReady snapping the marker onto its square, facing the next step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SeasonsGreetings
{
    class LittleLion
    {
        const int STATE_NONE = 0;
        const int STATE_READY = 1;
        const int STATE_WALKING = 2;

        int m_state;
        GoAdaptor m_src;
        List<Vector3> m_path;
        int m_curIndex; //当前小狮子在第几步
        TweenLine m_tw;
        Vector3 m_zeroPos; //xy坐标都为0时，lion的位置

        public LittleLion(LionMapItem[] items)
        {
            m_src = new GoAdaptor(GameObject.Find("Bonus2LionWalking"));
            m_zeroPos = m_src.gameObject.transform.localPosition;
            m_path = new List<Vector3>();
            foreach (var item in items)
            {
                m_path.Add(item.lionPos);
            }
            m_curIndex = 0;
            m_tw = new TweenLine(false);

            m_state = STATE_READY;
            Show(false);
        }

        /// <summary>
        /// 走到几，如果已经超过该步数，则无动作
        /// </summary>
        public void WalkTo(int targetIndex, Action finishCb)
        {
            if (m_state != STATE_READY)
            {
                return;
            }
            // A target at or behind the current index throws instead of walking back. A target
            // past the map end is later clamped to the last square.
            if (m_curIndex >= targetIndex)
            {
                throw new Exception(string.Format("lion walking - curIndex({0}) >= targetIndex({1})!", m_curIndex, targetIndex));
            }
            psJob.AddJob(_WalkTo(targetIndex, finishCb));
        }

        public int curIndex
        {
            get
            {
                return m_curIndex;
            }
        }

        void _Update(ICallItem item)
        {
            if (!m_src.gameObject.activeSelf)
            {
                Call.instance.Remove(_Update);
                return;
            }
            m_tw.Update(item.passTime * 0.001f);
        }

        /// <summary>
        /// 获取index的面对的方向(-1 or 1)
        /// </summary>
        /// <param name="indexPath"></param>
        /// <returns></returns>
        public int GetIndexPathFaceTo(int indexPath)
        {
            // Scale x of -1 faces right and 1 faces left, matching the signs set while walking.
            // Between squares the sign follows the next step: path[3].x = 100 and path[4].x = 250
            // give a positive difference, so the result is -1.
            if (indexPath < 0) //第一步，固定向右看
            {
                return -1;
            }
            else if (indexPath >= m_path.Count) //走出地图后，固定向左看
            {
                return 1;
            }
            else if (indexPath + 1 >= m_path.Count) //终点，固定向左看
            {
                return 1;
            }

            //判定下一步的方向
            return (m_path[indexPath + 1] - m_path[indexPath]).x > 0 ? -1 : 1;
        }

        /// <summary>
        /// 走路时的摆动
        /// </summary>
        void _LionWalkSwing(ICallItem item)
        {
            if (m_state != STATE_WALKING)
            {
                return;
            }
            // Flips rotation between +5 and -5 on each timer call, which rocks the lion as it
            // walks. _WalkTo sets it back to 0 at the end.
            float swing = 5;
            if (m_src.rotation > 0)
            {
                m_src.rotation = -swing;
            }
            else
            {
                m_src.rotation = swing;
            }
        }

        IEnumerator _WalkTo(int targetIndex, Action cb)
        {
            if (targetIndex >= m_path.Count)
            {
                targetIndex = m_path.Count - 1;
            }
            m_state = STATE_WALKING;
            Call.instance.AddUpdate(_Update, 0);
            // _LionWalkSwing runs on a timer and is removed when the walk ends.
            Call.instance.AddTimeUpdate(_LionWalkSwing, 0, 200);

            lannelio.SoundPlayer.PlaySound(0, Sound.instance.SD_74Move, 1f, true);
            while (m_curIndex < targetIndex)
            {
                // From index -1, the first segment starts at the stored zero position.
                Vector3 from =  m_curIndex == -1 ? m_zeroPos : m_path[m_curIndex];
                Vector3 to = m_path[m_curIndex + 1];
                // Faces right (scaleX -1) when moving right or straight up or down, and left
                // otherwise.
                if (to.x - from.x >= 0)
                {
                    m_src.scaleX = -1;
                }
                else
                {
                    m_src.scaleX = 1;
                }
                int time = 1800;
                m_tw.Reset();
                m_tw.PushTween(0, m_src, "x", from.x, to.x, 0, time);
                m_tw.PushTween(0, m_src, "y", from.y, to.y, 0, time);
                m_tw.PushEnd();
                m_tw.Start();
                // If the lion is hidden mid-walk the wait ends early but the index still advances,
                // so the loop reaches the target without animating.
                while (m_tw.isPlaying && m_src.gameObject.activeSelf)
                {
                    yield return 0;
                }
                m_curIndex += 1;
            }
            Call.instance.Remove(_LionWalkSwing);

            m_src.rotation = 0;
            // The state must be ready before SetAndReady runs, because SetAndReady does nothing
            // otherwise.
            m_state = STATE_READY;
            
            SetAndReady(m_curIndex);
            lannelio.SoundPlayer.Stop(Sound.instance.SD_74Move);
            // Index 23 or above plays the end sound and anything below 22 plays the ordinary stop
            // sound. Exactly 22 plays neither.
            if(m_curIndex >= 23)
            {
                // 最终落地前的音效
                SoundPlayer.Play(Sound.instance.SD_86End_N);
            }
            else if(m_curIndex < 22)
            {
                SoundPlayer.Play(Sound.instance.SD_75Stop);
            }
            
            // The callback runs 500 ms after the lion has settled.
            yield return new waitTime(500);
            if (cb != null)
            {
                cb();
            }
        }

        public void SetAndReady(int targetIndex)
        {
            if (m_state != STATE_READY)
            {
                return;
            }
            // Jumps straight to a square without tweening, and only while ready. -1 places the
            // lion at the start position.
            m_curIndex = targetIndex;
            if (targetIndex == -1)
            {
                m_src.x = m_zeroPos.x;
                m_src.y = m_zeroPos.y;
            }
            else
            {
                m_src.x = m_path[targetIndex].x;
                m_src.y = m_path[targetIndex].y;
            }
            m_src.scaleX = GetIndexPathFaceTo(m_curIndex);
            
        }

        /// <summary>
        /// 当隐藏的时候，视之为还没准备的状态
        /// </summary>
        public void Show(bool beShow)
        {
            m_src.gameObject.SetActive(beShow);
            if (!beShow)
            {
                // Hiding resets the state to ready. The hidden checks in _Update and _WalkTo then
                // end any walk in progress.
                m_state = STATE_READY;
            }
        }
    }
}
