/*
 * Animates a real scrolling reel: each Update moves a panel of symbol sprites down by m_velocity.
 * Whenever the panel's y crosses a switch threshold it is shifted back by a fixed offset while the
 * strip index steps, so a few sprites are refaced from m_reelBet to look like an endless strip.
 * Spin runs a begin tween whose completion moves to the loop. CallStop, called directly or after a
 * HandUp countdown, writes the result sprites and runs the selected stop-position tween, whose
 * completion restores the idle cells and calls back. SetSpinTweenLine must supply the stop tweens
 * before the first CallStop.
 */
using UnityEngine;

namespace SeasonsGreetings
{
    class RealSpinCtl : SpinCtl
    {
        const int STATE_NONE = 0;
        const int STATE_READY = 1;
        const int STATE_SPIN_BEGIN = 2;
        const int STATE_SPIN_LOOP = 3;
        const int STATE_SPIN_KEEP_REWIND = 4;
        const int STATE_SPIN_STOP = 5;
        const int STATE_SPIN_FINISH = 6;

        private int m_state;
        private GameObject[] m_slotSymbols; // For Show
        private System.Action m_finishCb;

        private TweenLine m_beginVelocityTw;
        private TweenLine[] m_stopPosTw;
        private int[] m_viewableIndex;
        private float m_velocity;

        private GoAdaptor m_symbolsPanel;

        /// <summary>
        /// The reel strip of symbol ids in order, indexed by m_curIndex and wrapped by
        /// _GetSafeMoveIndex.
        /// </summary>
        private int[] m_reelBet;
        /// <summary>
        /// Sprite name for each symbol id; curSymbolId searches it in reverse, from a sprite name
        /// back to an id.
        /// </summary>
        private string[] m_reelIdToSpriteName;

        private int m_curIndex;
        /// <summary>
        /// Crossing m_switchCellPy upward advances the strip index and subtracts m_switchOffsetY
        /// from y; crossing m_switchFloorPy downward steps the index back and adds the offset.
        /// </summary>
        private float m_switchCellPy;
        private float m_switchFloorPy;
        private float m_switchOffsetY;
        private int[] m_spinResult;
        private int m_handupTime;
        private bool m_beDirectStop;
        private int m_stopTweenIndex;

        public RealSpinCtl(GameObject symbolsPanel, GameObject[] slotSymbolsObj, int[] viewableIndex, int[] reelBet, string[] reelIdToSpriteName, float switchCellPy, float switchFloorPy, float switchOffsetY)
        {
            m_state = STATE_NONE;

            m_slotSymbols = slotSymbolsObj;
            m_viewableIndex = viewableIndex;
            m_symbolsPanel = new GoAdaptor(symbolsPanel);
            m_reelBet = reelBet;
            m_reelIdToSpriteName = reelIdToSpriteName;
            m_switchCellPy = switchCellPy;
            m_switchFloorPy = switchFloorPy;
            m_switchOffsetY = switchOffsetY;
            m_curIndex = 0;
            m_beginVelocityTw = new TweenLine();
            m_stopTweenIndex = 0;

            _ApplySlotSymbolViewable();

            m_state = STATE_READY;
        }

        private void _ApplySlotSymbolViewable()
        {
            foreach (var symbol in m_slotSymbols)
                symbol.SetActive(false);

            foreach (var index in m_viewableIndex)
                m_slotSymbols[index].SetActive(true);
        }

        public int state { get { return m_state; } }

        public bool isRolling { get { return m_state == STATE_SPIN_BEGIN || m_state == STATE_SPIN_STOP || m_state == STATE_SPIN_LOOP || m_state == STATE_SPIN_KEEP_REWIND; } }

        public int curSymbolId
        {
            get
            {
                // Reads the sprite in slot 1 and returns the first id with that name, or -1 when
                // none matches.
                string spriteName = m_slotSymbols[1].GetComponent<UISprite>().spriteName;
                for (int i = 0; i < m_reelIdToSpriteName.Length; i++)
                {
                    if (m_reelIdToSpriteName[i] == spriteName)
                        return i;
                }
                return -1;
            }
        }

        public float velocity { get { return m_velocity; } set { m_velocity = value; } }

        public void SetReelFace(int[] symbolId)
        {
            if (isRolling)
                return;

            int index = 0;
            foreach(GameObject symbol in m_slotSymbols)
                symbol.GetComponent<UISprite>().spriteName = m_reelIdToSpriteName[ symbolId[index++] ];
        }

        public GoAdaptor symbolsPanel { get { return m_symbolsPanel; } }

        public void SetSpinTweenLine(TweenLine beginVelocityTw, TweenLine[] stopPosTw)
        {
            // Tweens can only be swapped while idle or finished, never mid-spin.
            if (m_state != STATE_READY && m_state != STATE_SPIN_FINISH)
                return;

            m_beginVelocityTw = beginVelocityTw;
            m_stopPosTw = stopPosTw;
        }

        public void ResetState()
        {
            m_state = STATE_READY;
        }

        public void Update(float deltaTime)
        {
            if (m_state == STATE_SPIN_BEGIN)
            {
                m_beginVelocityTw.Update(deltaTime);
                // m_velocity is subtracted once per Update call, so the speed is per frame, not
                // per second.
                m_symbolsPanel.y -= m_velocity;
                _CheckUpdatePanelSpriteFace();
            }
            else if (m_state == STATE_SPIN_LOOP)
            {
                m_symbolsPanel.y -= m_velocity;
                _CheckUpdatePanelSpriteFace();
            }
            else if (m_state == STATE_SPIN_STOP)
            {
                m_stopPosTw[m_stopTweenIndex].Update(deltaTime);
            }
            else if (m_state == STATE_SPIN_KEEP_REWIND)
            {
                // deltaTime is in seconds and m_handupTime in milliseconds; when the countdown
                // runs out, the stored result and callback are used for the stop.
                m_handupTime -= System.Convert.ToInt32(deltaTime * 1000.0f);
                if (m_handupTime <= 0)
                {
                    CallStop(m_spinResult, m_finishCb);
                    if (m_state == STATE_SPIN_KEEP_REWIND)
                        m_state = STATE_SPIN_STOP;
                }
            }
        }

        private int _GetSafeMoveIndex(int indexValue)
        {
            // Any negative value maps to the last index and any value at or past Length maps to 0,
            // e.g. with 20 entries -1 gives 19 and 20 gives 0.
            if (indexValue < 0)
                indexValue = m_reelBet.Length - 1;
            else if (indexValue >= m_reelBet.Length)
                indexValue = 0;

            return indexValue;
        }

        private void _CheckUpdatePanelSpriteFace()
        {
            bool beStop = false;
            bool beChangePanel = false;
            // Loops until y lies strictly between the floor and cell thresholds, e.g. with cell
            // 100, floor -100, offset 200 and y at -350, two passes raise y to -150 and then 50
            // and decrement the index twice.
            do
            {
                if (m_symbolsPanel.y >= m_switchCellPy)
                {
                    m_curIndex++;
                    beChangePanel = true;
                    m_symbolsPanel.y -= m_switchOffsetY;
                }
                else if (m_symbolsPanel.y <= m_switchFloorPy)
                {
                    m_curIndex--;
                    beChangePanel = true;
                    m_symbolsPanel.y += m_switchOffsetY;
                }
                else
                    beStop = true;

                m_curIndex = _GetSafeMoveIndex(m_curIndex);
            } while (false == beStop);

            if (true == beChangePanel)
            {
                // Slot i shows strip entry m_curIndex + i, e.g. index 5 gives slots showing
                // entries 5, 6 and 7.
                for (int i = 0; i < m_slotSymbols.Length; i++)
                {
                    GameObject symbol = m_slotSymbols[i];
                    int index = _GetSafeMoveIndex(m_curIndex + i);
                    string spriteName = m_reelIdToSpriteName[ m_reelBet[index] ];
                    // A sprite is written only when its name differs from the one already shown.
                    if (spriteName != symbol.GetComponent<UISprite>().spriteName)
                        symbol.GetComponent<UISprite>().spriteName = spriteName;
                }
            }
        }

        public void Spin()
        {
            if (m_state != STATE_READY)
                return;

            foreach (var symbol in m_slotSymbols)
                symbol.SetActive(true);

            m_curIndex = UnityEngine.Random.Range(0, m_reelBet.Length - 1);
            m_beginVelocityTw.Stop();
            // Stop followed by Start restarts the begin tween; its completion in
            // _OnBeginVelocityFinish moves from BEGIN to LOOP.
            m_beginVelocityTw.Start(_OnBeginVelocityFinish);
            m_state = STATE_SPIN_BEGIN;
            m_beDirectStop = false;
        }

        private void _OnBeginVelocityFinish()
        {
            if (m_state != STATE_SPIN_BEGIN)
                return;

            m_state = STATE_SPIN_LOOP;
        }

        public void CallStop(int[] resultIds, System.Action finishCb = null)
        {
            if (m_state != STATE_SPIN_LOOP && m_state != STATE_SPIN_KEEP_REWIND)
                return;

            m_spinResult = resultIds;
            m_finishCb = finishCb;
            // Result ids are written straight into the slot sprites in order, so resultIds must
            // not be longer than m_slotSymbols.
            for (int i = 0; i < resultIds.Length; i++)
            {
                string spriteName = m_reelIdToSpriteName[resultIds[i]];
                GameObject symbol = m_slotSymbols[i];
                symbol.GetComponent<UISprite>().spriteName = spriteName;
            }

            // Uses the stop tween chosen by SwitchStopTween from the array given to
            // SetSpinTweenLine.
            m_stopPosTw[m_stopTweenIndex].Stop();
            m_stopPosTw[m_stopTweenIndex].Start(_OnStopFinish);
            m_state = STATE_SPIN_STOP;

            // After DirectStop, one Update of 99999 seconds pushes the stop tween to its end at
            // once instead of animating it.
            if (m_beDirectStop)
                m_stopPosTw[m_stopTweenIndex].Update(99999.0f);
        }

        private void _OnStopFinish()
        {
            // Ignores a tween completion that arrives after the state has moved on.
            if (m_state != STATE_SPIN_STOP)
                return;

            m_state = STATE_SPIN_FINISH;
            _ApplySlotSymbolViewable();

            if (m_finishCb != null)
                m_finishCb();
        }

        public void HandUp(int extraTime, int[] resultIds, System.Action finishCb)
        {
            if (m_state != STATE_SPIN_LOOP && m_state != STATE_SPIN_BEGIN)
                return;

            // Stores the result and callback now but defers the stop; extraTime is counted down in
            // milliseconds by Update.
            m_state = STATE_SPIN_KEEP_REWIND;
            m_handupTime = extraTime;
            m_spinResult = resultIds;
            m_finishCb = finishCb;
        }

        public void DirectStop()
        {
            // Only sets a flag that the next CallStop reads; Spin clears it.
            m_beDirectStop = true;
        }

        public void SwitchStopTween(int index)
        {
            // Ignored while a stop tween is running, so the tween being updated cannot be swapped
            // out; the new index takes effect at the next CallStop.
            if (m_state == STATE_SPIN_STOP)
                return;

            m_stopTweenIndex = index;
        }
    }
}
