/*
 * Coordinates the 15 SlotCtl reels through one spin round with an integer state machine. Spin
 * starts every reel not held and moves READY to SPIN. Update moves on to STOPABLE once each
 * spinning reel has left SpinCtlState.STATE_SPIN and a result from SetSpinResult is present, then
 * counts down the auto-stop time. When that runs out, STOP stops the reels one at a time every
 * singleReelStopDuration ms. StopAll, StopSingleReel and HandUp stop reels directly. Each finish
 * returns through _OnSingleReelFinish, which enters END and calls the round's finish callback once
 * every spinning reel reports STATE_FIN; ReadyNextSpin then returns to READY. Update reads
 * Time.deltaTime, so it expects one call per frame.
 */
using UnityEngine;

namespace SeasonsGreetings
{
    class SlotMgt
    {
        public const int STATE_NONE = 0;
        public const int STATE_READY = 1;
        public const int STATE_SPIN = 2;
        public const int STATE_STOPABLE = 3;
        public const int STATE_STOP = 4;
        public const int STATE_END = 5;
        /// <summary>
        /// Reels started this round, in m_slots order; held reels are left out, so they are never
        /// waited on or auto-stopped.
        /// </summary>
        private System.Collections.Generic.List<SlotCtl> m_spinReels;
        private int m_state;
        private SlotCtl[] m_slots;
        private System.Action m_finishCb;
        private System.Action m_stopableCb;
        private System.Action<int> m_singleFinishCb;
        private System.Action<int> m_onEachReelReadyStop;

        private int[] m_spinResult;
        private int m_autoStopTime;
        /// <summary>
        /// Milliseconds left before the auto stop; Spin reloads it from m_autoStopTime.
        /// </summary>
        private int m_autoStopTimeCountdown;
        private int m_singleReelStopDuration;
        private int m_handupSingleReelStopDuration;
        /// <summary>
        /// Milliseconds until the next reel in the stop sequence; zero makes the next Update stop
        /// one at once.
        /// </summary>
        private int m_singleReelStopCountdownTime;
        private bool m_beAutoStop;
        private bool m_beReqStopAll;
        /// <summary>
        /// Position in m_spinReels of the next reel the auto-stop sequence will stop.
        /// </summary>
        private int m_sequenceStopIndex;
        /// <summary>
        /// Set by HandUp; it freezes the auto-stop countdown for the rest of the round.
        /// </summary>
        private bool m_beTrigerHandup = false;

        public SlotMgt()
        {
            // Array order comes from the sort below, by x then y, and index i is the index used
            // for reel faces, results and hold lists.
            m_slots = new SlotCtl[15];
            GameObject go = GameObject.Find("Panel10_Symbols");
            GameObject[] slotGroup = Utility.FindChildsStartWithName(go, "SymbolSlot");
            System.Array.Sort(slotGroup, Utility.SortGameObjectByXThenY);
            for (int i = 0; i < slotGroup.Length; ++i)
            {
                m_slots[i] = slotGroup[i].GetComponent<SlotCtl>();
            }

            m_state = STATE_READY;
            // Defaults in milliseconds: auto stop after 2000, then one reel every 400.
            m_autoStopTime = 2000;
            m_singleReelStopDuration = 400;
            m_spinReels = new System.Collections.Generic.List<SlotCtl>();
        }

        public void SetRealSpinMode(bool beRealSpinMode)
        {
            if (isRolling)
            {
                return;
            }
            foreach (SlotCtl slot in m_slots)
            {
                slot.SetReelMode(beRealSpinMode);
            }
        }
        /// <summary>
        /// Returns a new list each time, so callers cannot replace entries of m_slots.
        /// </summary>
        public System.Collections.Generic.List<SlotCtl> slotCtls
        {
            get
            {
                System.Collections.Generic.List<SlotCtl> res = new System.Collections.Generic.List<SlotCtl>();
                res.AddRange(m_slots);
                return res;
            }
        }
        public bool isRolling
        {
            get { return m_state == STATE_SPIN || m_state == STATE_STOPABLE || m_state == STATE_STOP; }
        }

        public int autoStopTime
        {
            get
            {
                return m_autoStopTime;
            }
            set
            {
                m_autoStopTime = value;
            }
        }
        public int singleReelStopDuration
        {
            get
            {
                return m_singleReelStopDuration;
            }
            set
            {
                m_singleReelStopDuration = value;
            }
        }
        /// <summary>
        /// Also resets each reel's spin controller for the new round.
        /// </summary>
        public void ReadyNextSpin()
        {
            if (m_state != STATE_END && m_state != STATE_READY)
            {
                // 未結束狀態下不允許切到下一回合
                return;
            }
            m_state = STATE_READY;
            m_spinReels.Clear();
            foreach (SlotCtl slot in m_slots)
            {
                slot.spinCtl.ResetState();
            }
        }

        /// <summary>
        /// reelFace holds one centre symbol per reel, and each reel gets it between two ids from
        /// Utility.GetRandomSymbolId. Ignored while rolling.
        /// </summary>
        public void SetReelFace(int[] reelFace)
        {
            if (isRolling)
            {
                return;
            }
            for (int i = 0; i < m_slots.Length; ++i)
            {
                m_slots[i].spinCtl.SetReelFace(new int[] {
                Utility.GetRandomSymbolId(reelFace[i]),
                 reelFace[i],
                 Utility.GetRandomSymbolId(reelFace[i])});
            }
        }

        private void _CheckAutoStop()
        {
            if (!m_beAutoStop && !m_beTrigerHandup)
            {
                // Convert.ToInt32 rounds, so a 0.0167 s frame counts as 17 ms; at that rate 2000
                // ms runs out after about 118 frames.
                int passTime = System.Convert.ToInt32(Time.deltaTime * 1000);
                m_autoStopTimeCountdown -= passTime;
                if (m_autoStopTimeCountdown <= 0)
                {
                    m_autoStopTimeCountdown = 0;
                    // Without a result the countdown rests at zero and the check repeats each
                    // frame.
                    if (m_spinResult != null)
                    {
                        m_beAutoStop = true;
                        _StopSequences();
                    }
                }
            }
        }

        public void Update()
        {
            if (m_state == STATE_SPIN)
            {
                foreach (SlotCtl slot in m_spinReels)
                {
                    // Any spinning reel not yet rolling, or still in its plain spin state, keeps
                    // the round in SPIN.
                    if (!slot.spinCtl.isRolling || slot.spinCtl.state == SpinCtlState.STATE_SPIN)
                    {
                        return;
                    }
                }
                if (m_spinResult != null)
                {
                    m_state = STATE_STOPABLE;
                    if (m_stopableCb != null)
                    {
                        m_stopableCb();
                    }
                }
            }
            else if (m_state == SlotMgt.STATE_STOPABLE)
            {
                _CheckAutoStop();
            }
            else if (m_state == STATE_STOP)
            {
                int passTime = System.Convert.ToInt32(Time.deltaTime * 1000);
                m_singleReelStopCountdownTime -= passTime;
                // Steps only for an auto stop that StopAll has not overridden. Example with 15
                // reels and 400 ms: the first reel stops on entering STOP and the last about 5600
                // ms later.
                if (m_singleReelStopCountdownTime <= 0 && m_sequenceStopIndex < m_spinReels.Count && !m_beReqStopAll && m_beAutoStop)
                {
                    m_singleReelStopCountdownTime = m_singleReelStopDuration;
                    // Maps the reel back to its m_slots index, which _StopSingleReel and the
                    // callbacks use.
                    int stopReelIndex = System.Array.IndexOf(m_slots, m_spinReels[m_sequenceStopIndex]);
                    if (stopReelIndex != -1)
                    {
                        _StopSingleReel(stopReelIndex);
                    }
                    ++m_sequenceStopIndex;
                }

            }
        }

        public System.Action<int> onEachReelReadyStop
        {
            set
            {
                m_onEachReelReadyStop = value;
            }
        }
        /// <summary>
        /// Only from READY. Indexes listed in holdReelIndex are neither spun nor added to
        /// m_spinReels, and every per-round flag and the auto-stop countdown are reset.
        /// </summary>
        public void Spin(System.Action stopableCb, System.Action<int> singleFinishCb, System.Action allFinishCb, int[] holdReelIndex = null)
        {
            if (m_state != STATE_READY)
            {
                return;
            }
            m_stopableCb = stopableCb;
            m_finishCb = allFinishCb;
            m_singleFinishCb = singleFinishCb;
            m_state = STATE_SPIN;
            m_beAutoStop = false;
            m_spinResult = null;
            m_beReqStopAll = false;
            m_autoStopTimeCountdown = m_autoStopTime;
            m_beTrigerHandup = false;
            m_spinReels.Clear();
            if (holdReelIndex == null)
            {
                foreach (SlotCtl slot in m_slots)
                {
                    slot.spinCtl.Spin();
                }
                m_spinReels.AddRange(m_slots);
            }
            else
            {
                for (int i = 0; i < m_slots.Length; ++i)
                {
                    if (System.Array.IndexOf(holdReelIndex, i) != -1)
                    {
                        continue;
                    }
                    m_slots[i].spinCtl.Spin();
                    m_spinReels.Add(m_slots[i]);
                }
            }
        }

        /// <summary>
        /// Accepted only during SPIN or STOPABLE; a result that arrives in SPIN lets Update move on
        /// to STOPABLE.
        /// </summary>
        public void SetSpinResult(int[] spinResult)
        {
            if (m_state != STATE_STOPABLE && m_state != STATE_SPIN)
            {
                return;
            }

            m_spinResult = spinResult;
        }
        private void _StopSequences()
        {
            if (m_state != STATE_STOPABLE)
            {
                return;
            }
            m_singleReelStopCountdownTime = 0;      // 先馬上響應一次stop
            m_state = STATE_STOP;
            m_sequenceStopIndex = 0;
        }

        /// <summary>
        /// Fires onEachReelReadyStop first, then asks the reel to stop on a random id, the result
        /// symbol and a random id. The reel's finish runs _OnSingleReelFinish with this index.
        /// </summary>
        private void _StopSingleReel(int index)
        {
            if (m_onEachReelReadyStop != null)
            {
                m_onEachReelReadyStop(index);
            }
            m_slots[index].spinCtl.CallStop(
                new int[]{
                Utility.GetRandomSymbolId(m_spinResult[index]),
                m_spinResult[index],
                Utility.GetRandomSymbolId(m_spinResult[index]) },
                () => _OnSingleReelFinish(index));
        }

        public void StopSingleReel(int index)
        {
            if (m_state != STATE_STOPABLE && m_state != STATE_STOP)
            {
                return;
            }
            _StopSingleReel(index);
        }

        /// <summary>
        /// Sets m_beReqStopAll so the timed sequence in Update stops stepping, then stops all 15
        /// reels at once, held reels included.
        /// </summary>
        public void StopAll()
        {
            if (m_state != STATE_STOPABLE && m_state != STATE_STOP)
            {
                return;
            }
            SGGameLog.Log("call SlotMgt StopAll");
            m_beReqStopAll = true;
            for (int i = 0; i < m_slots.Length; ++i)
            {
                _StopSingleReel(i);
            }
            m_state = STATE_STOP;
        }

        private void _OnSingleReelFinish(int index)
        {
            // Callbacks that arrive after the round has left the rolling states are ignored.
            if (!isRolling)
            {
                return;
            }
            if (m_singleFinishCb != null)
            {
                m_singleFinishCb(index);
            }
            // Only reels spun this round must reach STATE_FIN; held reels are not checked.
            foreach (SlotCtl slot in m_spinReels)
            {
                if (slot.spinCtl.state != SpinCtlState.STATE_FIN)
                {
                    return;
                }
            }
            m_state = STATE_END;
            if (m_finishCb != null)
            {
                m_finishCb();
            }
        }

        /// <summary>
        /// Sets the hand-up flag, which halts the auto-stop countdown, and gives the reel extraTime
        /// with stop symbols built from m_spinResult.
        /// </summary>
        public void HandUp(int index, int extraTime)
        {
            if (m_state != STATE_SPIN && m_state != STATE_STOPABLE && m_state != STATE_STOP)
            {
                return;
            }
            m_beTrigerHandup = true;

            m_slots[index].spinCtl.HandUp(
                extraTime,
                new int[]{
                Utility.GetRandomSymbolId(m_spinResult[index]),
                m_spinResult[index],
                Utility.GetRandomSymbolId(m_spinResult[index]) },
                () => _OnSingleReelFinish(index));
        }

        /// <summary>
        /// Passes straight to the reel's DirectStop and changes no state here.
        /// </summary>
        public void SetDirectStopMode(int index)
        {
            if (m_state != STATE_STOPABLE && m_state != STATE_STOP)
            {
                return;
            }
            m_slots[index].spinCtl.DirectStop();
        }

        /// <summary>
        /// Only between rounds, in READY or END.
        /// </summary>
        public void ClearAllEffect()
        {
            if (m_state != STATE_READY && m_state != STATE_END)
            {
                return;
            }
            foreach (SlotCtl slot in m_slots)
            {
                slot.ClearAllEffect();
            }
        }
    }
}
