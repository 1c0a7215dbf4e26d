/*
 * Runs the bonus spin reel: it slides the reel into view, spins it through RealSpinCtl, waits for
 * the server's step count, stops on that value and slides the reel back out. Play starts a
 * coroutine, and _Update drives it by advancing the slide tween and the spin controller each
 * frame. SetRecvSpinResult must be called once the spin result has arrived, or the coroutine keeps
 * waiting. m_playId works as a generation counter: Show(false) increases it, and the coroutine
 * quits at its next check when the id it captured no longer matches.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SeasonsGreetings
{
    class LionSpinReel
    {
        const int GRID_HEIGHT = 122;
        const int STATE_NONE = 0;
        const int STATE_READY = 1;
        const int STATE_PLAY = 2;

        readonly string[] TRANS_ID_TO_SPRITE_NAME = new string[]{
            "Bonus2_get_z0", //  index: 0, 走0步，碰到狮子
            "Bonus2_get_z1", //  index: 1, goldenly  
            "Bonus2_get_z2", //  index: 2, silverly 
            "Bonus2_get_z3", //  index: 3, Dog 
            "Bonus2_get_z4", //  index: 4, Snake 
            "Bonus2_get_z5", //  index: 5, big Reindeer
            "Bonus2_get_z6", //  index: 6, small Reindeer 
            "Bonus2_get_z7", //  index: 7, award
            "Bonus2_get_z8", //  index: 8, 走8步，碰到狮子
            "Bonus2_get_z9", //  index: 9, 走9步， 碰到狮子
        };

        int m_state;
        GoAdaptor m_src;
        GoAdaptor m_reelPanel;
        RealSpinCtl m_realSpinCtl;
        GameObject[] m_slotSymbols;

        Action m_finishCb;
        Action m_spinFinishCb; //转动完成后会回调的函数
        TweenLine m_tw;
        float m_srcOriginalPy;
        bool m_beRecvSpinResult; //接收到转动结果
        /// <summary>
        /// Generation counter that _Play compares after each wait. Any change means the run was
        /// cancelled.
        /// </summary>
        int m_playId;

        public LionSpinReel()
        {
            m_src = new GoAdaptor(GameObject.Find("Bonus2Reel"));
            m_srcOriginalPy = m_src.y;
            m_reelPanel = new GoAdaptor(m_src.gameObject.transform.FindChild("Bonus2ReelClip").FindChild("symbols_panel").gameObject);
            m_slotSymbols = Utility.FindChildsStartWithName(m_reelPanel.gameObject, "symbol_");
            m_tw = new TweenLine(false);

            m_realSpinCtl = new RealSpinCtl(m_reelPanel.gameObject, m_slotSymbols, new int[]{1}, 
                new int[]{1, 2, 3, 4, 5}, TRANS_ID_TO_SPRITE_NAME, m_reelPanel.y + GRID_HEIGHT, m_reelPanel.y - GRID_HEIGHT, GRID_HEIGHT);
            
            //转动之
            TweenLine spinTw = new TweenLine(false);
            // The spin speeds up from 20 to 30 over 1500 ms. The stop tween then drops the panel
            // from 100 above its rest position into place over 400 ms.
            spinTw.PushTween(0, m_realSpinCtl, "velocity", 20f, 30f, 0, 1500, null, new double[][] { new double[] { 0.4, 0.5 } });
            spinTw.PushEnd();
            //转动结束后
            TweenLine stopTw = new TweenLine(false);
            stopTw.PushTween(0, m_reelPanel, "y", m_reelPanel.y + 100, m_reelPanel.y, 0, 400, null, new double[][] {
                new double[]{0.5, 0.7},
                new double[]{0.9, 0.03},
            });
            stopTw.PushEnd();

            m_realSpinCtl.SetSpinTweenLine(spinTw, new TweenLine[]{stopTw});

            m_state = STATE_READY;
            // Starts hidden. Show(false) also increases m_playId and resets the state to ready.
            Show(false);
        }

        public void Show(bool beShow)
        {
            m_src.gameObject.SetActive(beShow);
            // Hiding cancels a running play: the new id makes _Play exit at its next check, and
            // the state returns to ready so Play can be called again.
            if (!beShow)
            {
                m_playId++;
                m_tw.Reset();
                m_state = STATE_READY;
            }
        }

        /// <summary>
        /// 设置最终面呈现的面。1:weapon 2,3:partner 4:jackpot 5:max jackpot 6:bonus
        /// </summary>
        public void SetFace(int value)
        {
            if (m_state != STATE_READY)
                return;
            // Out-of-range faces fall back to 1. The middle row gets the value, and the rows above
            // and below get a random face from 1 to 4, because the int Random.Range excludes its
            // maximum.
            if (value < 1 || value > 6)
                value = 1;
            m_realSpinCtl.SetReelFace(new int[]{UnityEngine.Random.Range(1, 5), value, UnityEngine.Random.Range(1, 5)});
        }

        void _Update(ICallItem item)
        {
            // While the reel is hidden, the slide tween is stopped and the updater removes itself.
            // _Play registers it again.
            if (!m_src.gameObject.activeSelf)
            {
                m_tw.Stop();
                Call.instance.Remove(_Update);
                return;
            }
            float s = item.passTime * 0.001f;
            if (m_tw.isPlaying)
            {
                m_tw.Update(s);
            }
            m_realSpinCtl.Update(s);
        }

        /// <summary>
        /// 将自己往下移出屏幕
        /// </summary>
        public void Down()
        {
            if (m_state != STATE_READY)
            {
                return;
            }
            // Moves the reel 1000 units down. _Play puts it back at the stored y before sliding it
            // in.
            m_src.y -= 1000;
        }

        /// <summary>
        /// 通知收到结果了
        /// </summary>
        public void SetRecvSpinResult()
        {
            // Ignored unless a play is running, because Play clears the flag when it starts.
            if (m_state != STATE_PLAY)
            {
                return;
            }
            m_beRecvSpinResult = true;
        }

        /// <summary>
        /// 播放转动
        /// </summary>
        public void Play(Action spinFinishCb, Action finishCb)
        {
            if (m_state != STATE_READY)
                return;
            m_state = STATE_PLAY;
            m_spinFinishCb = spinFinishCb;
            m_finishCb = finishCb;
            // Cleared here so that a result flagged during an earlier run cannot end this spin
            // early.
            m_beRecvSpinResult = false;
            psJob.AddJob(_Play());
        }

        IEnumerator _Play()
        {
            // Captures the generation so each wait can tell whether Show(false) cancelled this
            // run.
            int playId = m_playId;
            Call.instance.Remove(_Update);
            Call.instance.AddUpdate(_Update, 0);

            m_src.y = m_srcOriginalPy;
            this.Show(true);
            m_tw.Reset();
            // Slides in from 600 below over 900 ms, then pauses 500 ms.
            m_tw.PushTween(0, m_src, "y", m_src.y - 600, m_src.y, 0, 900, null, new double[][] {
                new double[]{0.65, 0.25},
                new double[]{0.9, 0.13},
            });
            m_tw.PushEnd();
            m_tw.Start();
            
            while (m_tw.isPlaying)
            {
                yield return 0;
            }
            yield return new waitTime(500);
            if (playId != m_playId)
                yield break;

            SoundPlayer.Play(Sound.instance.SD_72Start);
            Call.instance.AddTimeUpdate((ICallItem ICallItem) => lannelio.SoundPlayer.PlaySound(0, Sound.instance.SD_72Loop, 1f, true), 1, 2323);
            m_realSpinCtl.ResetState();
            m_realSpinCtl.Spin();
            // The reel spins for at least 3200 ms, then keeps spinning until SetRecvSpinResult is
            // called or the run is cancelled.
            yield return new waitTime(3200);

            while (!m_beRecvSpinResult && playId == m_playId)
            {
                yield return 0;
            }
            if (playId != m_playId)
                yield break;
            // The server's step count sets the middle symbol. The neighbours are random values
            // from 1 to 8.
            int result = SG_GameApp.instance.m_cmdBonusLioinSpinAck.m_moveSteps;

            m_realSpinCtl.CallStop(new int[]{UnityEngine.Random.Range(1, 9), result, UnityEngine.Random.Range(1, 9)});
            SoundPlayer.Play(Sound.instance.SD_73Stop);
            lannelio.SoundPlayer.Stop(Sound.instance.SD_72Loop);

            while (m_realSpinCtl.isRolling && playId == m_playId)
            {
                yield return 0;
            }
            yield return new waitTime(800);
            if (playId != m_playId)
                yield break;
            // spinFinishCb runs 800 ms after the reel stops and before it slides out.
            if (m_spinFinishCb != null)
            {
                m_spinFinishCb();
            }

            m_tw.Reset();
            m_src.y = m_srcOriginalPy;
            // Slides down 600 over 1200 ms. Only after that does the state return to ready and
            // finishCb run.
            m_tw.PushTween(0, m_src, "y", m_src.y, m_src.y - 600, 0, 1200, null, new double[][] {
                new double[]{0.7, 0.25},
            });
            m_tw.PushEnd();
            m_tw.Start();
            
            while (m_tw.isPlaying && playId == m_playId)
            {
                yield return 0;
            }
            if (playId != m_playId)
                yield break;
            m_state = STATE_READY;
            if (m_finishCb != null)
            {
                m_finishCb();
            }
        }
        
    }
}
