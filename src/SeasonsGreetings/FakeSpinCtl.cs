/*
 * Simulates a spinning reel by hiding the real symbol sprites and playing a looping sprite
 * animation, then restoring the sprites with the result and running a stop tween. Calls go Spin,
 * then either CallStop directly or HandUp, which defers CallStop until a millisecond countdown in
 * Update runs out. The stop tween's completion reaches _OnStopFinish, which restores the idle
 * viewable cells and invokes the caller's callback. The owner must drive Update each frame with
 * elapsed seconds, and call ResetState to leave the finished state before the next Spin.
 */
using UnityEngine;

namespace SeasonsGreetings
{
    class FakeSpinCtl : SpinCtl
    {
        const int STATE_NONE = 0;
        const int STATE_READY = 1;
        const int STATE_FAKE_SPIN_BEGIN = 2;
        const int STATE_FAKE_SPIN_LOOP = 3;
        const int STATE_FAKE_SPIN_KEEP_REWIND = 4;
        const int STATE_FAKE_SPIN_STOP = 5;
        const int STATE_FAKE_SPIN_FINISH = 6;

        private int m_state;
        private GameObject[] m_slotSymbols; // For Show
        private System.Action m_finishCb;
        private TweenLine m_stopTweenLine;
        /// <summary>
        /// Indexes into m_slotSymbols of the cells left visible while the reel is idle; every other
        /// cell is hidden.
        /// </summary>
        private int[] m_viewableIndex;
        private int[] m_symbolId;
        private int m_handupTime;
        private bool m_beDirectStop;

        private SGUISpriteAnimation m_fakeSpin;
        public FakeSpinCtl(GameObject[] slotSymbolsObj, GameObject fakeSpinObj, string fakeSpinAnimationPrefix, TweenLine stopTweenLine, int[] viewableIndex)
        {
            m_state = STATE_NONE;

            m_slotSymbols = slotSymbolsObj;
            m_stopTweenLine = stopTweenLine;
            m_viewableIndex = viewableIndex;
            m_fakeSpin = new SGUISpriteAnimation(fakeSpinObj, 30);
            m_fakeSpin.namePrefix = fakeSpinAnimationPrefix;
            m_fakeSpin.goAdaptor.gameObject.SetActive(false);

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

        /// <summary>
        /// Slot 1 of the last stored result; this throws if neither SetReelFace, HandUp nor
        /// CallStop has stored one yet.
        /// </summary>
        public int curSymbolId { get { return m_symbolId[1]; } }

        public bool isRolling { get { return m_state == STATE_FAKE_SPIN_BEGIN || m_state == STATE_FAKE_SPIN_LOOP || m_state == STATE_FAKE_SPIN_KEEP_REWIND || m_state == STATE_FAKE_SPIN_STOP; } }

        public void ResetState()
        {
            m_state = STATE_READY;
        }

        public void Update(float deltaTime)
        {
            if (m_state == STATE_FAKE_SPIN_STOP)
                m_stopTweenLine.Update(deltaTime);
            else if (m_state == STATE_FAKE_SPIN_KEEP_REWIND)
            {
                // deltaTime is in seconds and m_handupTime in milliseconds; e.g. a hand-up of 500
                // with 0.016 s frames drops by 16 per frame and calls CallStop on the 32nd frame,
                // when it reaches -12.
                m_handupTime -= System.Convert.ToInt32(deltaTime * 1000.0f);
                if (m_handupTime <= 0)
                    CallStop(m_symbolId, m_finishCb);
            }
        }

        public void Spin()
        {
            if (m_state != STATE_READY)
                return;

            foreach (var symbol in m_slotSymbols)
                symbol.SetActive(false);
            m_fakeSpin.goAdaptor.gameObject.SetActive(true);

            m_fakeSpin.SetRandomBeginIndex();
            m_fakeSpin.Play(0, null);

            // Spin goes straight to the loop state without entering BEGIN, so only HandUp and
            // CallStop move it on from here.
            m_state = STATE_FAKE_SPIN_LOOP;
            m_handupTime = 0;
            // Clears a DirectStop request left from the previous spin.
            m_beDirectStop = false;
        }

        public void SetReelFace(int[] symbolId)
        {
            if (isRolling)
                return;

            int index = 0;
            foreach (GameObject symbol in m_slotSymbols)
                symbol.GetComponent<UISprite>().spriteName = Define.TRANS_SYMBOL_ID_TO_SPRITE_NAME[ symbolId[index++] ];

            m_symbolId = symbolId;
        }

        public void CallStop(int[] resultIds, System.Action finishCb)
        {
            // Only acts mid-spin; calls in any other state, including a second call after
            // stopping, are ignored.
            if (m_state != STATE_FAKE_SPIN_LOOP && m_state != STATE_FAKE_SPIN_KEEP_REWIND)
                return;

            string[] stoppedSpriteNames = new string[resultIds.Length];
            for (int i = 0; i < stoppedSpriteNames.Length; i++)
                stoppedSpriteNames[i] = Define.TRANS_SYMBOL_ID_TO_SPRITE_NAME[resultIds[i]];

            m_symbolId = resultIds;
            m_finishCb = finishCb;
            m_fakeSpin.Pause();
            m_fakeSpin.goAdaptor.gameObject.SetActive(false);
            for (int i = 0; i < m_slotSymbols.Length; i++ )
            {
                GameObject symbol = m_slotSymbols[i];
                symbol.SetActive(true);
                symbol.GetComponent<UISprite>().spriteName = stoppedSpriteNames[i];
            }
            // Stop followed by Start restarts the stop tween from its beginning even if it already
            // ran in an earlier spin.
            m_stopTweenLine.Stop();
            m_stopTweenLine.Start(_OnStopFinish, 1);
            m_state = STATE_FAKE_SPIN_STOP;

            // After DirectStop, one Update of 99999 seconds pushes the stop tween to its end at
            // once instead of animating it.
            if (m_beDirectStop)
                m_stopTweenLine.Update(99999.0f);
        }

        private void _OnStopFinish()
        {
            // Ignores a tween completion that arrives after the state has already moved on.
            if (m_state != STATE_FAKE_SPIN_STOP)
                return;

            m_state = STATE_FAKE_SPIN_FINISH;

            foreach (var symbol in m_slotSymbols)
                symbol.SetActive(false);

            _ApplySlotSymbolViewable();

            if (m_finishCb != null)
                m_finishCb();
        }

        public void HandUp(int extraTime, int[] resultIds, System.Action finishCb)
        {
            if (!(m_state == STATE_FAKE_SPIN_LOOP || m_state == STATE_FAKE_SPIN_BEGIN))
                return;

            // Stores the result and callback now but defers the stop; extraTime is counted down in
            // milliseconds by Update.
            m_state = STATE_FAKE_SPIN_KEEP_REWIND;
            m_handupTime = extraTime;
            m_symbolId = resultIds;
            m_finishCb = finishCb;
        }

        public void DirectStop()
        {
            // Only sets a flag that the next CallStop reads; it stops nothing by itself, and Spin
            // clears it.
            m_beDirectStop = true;
        }

        public void SwitchStopTween(int index)
        { }
    }
}
