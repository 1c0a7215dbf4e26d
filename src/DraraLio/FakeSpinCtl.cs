using UnityEngine;

namespace DraraLio
{
	/// <summary>
	/// Reel cell that fakes spinning by playing a sprite animation in place of its symbols, then
	/// shows the result sprites and runs one stop tween. After FINISH, ResetState must be called
	/// before Spin works again.
	/// </summary>
	class FakeSpinCtl : SpinCtl
	{
		const int STATE_NONE = 0;
		const int STATE_READY = 1;
		const int STATE_FAKE_SPIN_LOOP = 3;
		const int STATE_FAKE_SPIN_KEEP_REWIND = 4;
		const int STATE_FAKE_SPIN_STOP = 5;
		const int STATE_FAKE_SPIN_FINISH = 6;

		/// <summary>
		/// The symbol sprites are named by symbol id: symbol 9 is "symbol_09".
		/// </summary>
		const string SYMBOL_SPRITE_PREFIX = "symbol_";

		private int m_state;
		private GameObject[] m_slotSymbols;
		private System.Action m_finishCb;
		private TweenLine m_stopTweenLine;
		private int[] m_viewableIndex;
		private int[] m_symbolId;
		private int m_handupTime;
		private bool m_beDirectStop;
		private SpriteAnimation m_fakeSpin;

		public FakeSpinCtl(GameObject[] slotSymbolsObj, GameObject fakeSpinObj, string fakeSpinAnimationPrefix, TweenLine stopTweenLine, int[] viewableIndex)
		{
			m_state = STATE_NONE;
			m_slotSymbols = slotSymbolsObj;
			m_stopTweenLine = stopTweenLine;
			m_viewableIndex = viewableIndex;
			m_fakeSpin = new SpriteAnimation(fakeSpinObj, 30, fakeSpinAnimationPrefix);
			// The animation stays hidden until Spin.
			m_fakeSpin.Show(false);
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
		/// The middle of the three ids the reel was last given.
		/// </summary>
		public int curSymbolId { get { return m_symbolId[1]; } }

		public bool isRolling { get { return m_state == STATE_FAKE_SPIN_LOOP || m_state == STATE_FAKE_SPIN_KEEP_REWIND || m_state == STATE_FAKE_SPIN_STOP; } }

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
			m_fakeSpin.Show(true);
			m_fakeSpin.SetRandomBeginIndex();
			m_fakeSpin.Play(0, null);

			m_state = STATE_FAKE_SPIN_LOOP;
			m_handupTime = 0;
			m_beDirectStop = false;
		}

		public void SetReelFace(int[] symbolId)
		{
			// Ignored while rolling so a running spin keeps its visuals.
			if (isRolling)
				return;

			for (int i = 0; i < m_slotSymbols.Length; i++)
				m_slotSymbols[i].GetComponent<UISprite>().spriteName = SYMBOL_SPRITE_PREFIX + symbolId[i].ToString("00");
			m_symbolId = symbolId;
		}

		public void CallStop(int[] resultIds, System.Action finishCb)
		{
			// A second stop while stopping does nothing.
			if (m_state != STATE_FAKE_SPIN_LOOP && m_state != STATE_FAKE_SPIN_KEEP_REWIND)
				return;

			m_symbolId = resultIds;
			m_finishCb = finishCb;
			m_fakeSpin.Pause();
			m_fakeSpin.Show(false);
			for (int i = 0; i < m_slotSymbols.Length; i++)
			{
				m_slotSymbols[i].SetActive(true);
				m_slotSymbols[i].GetComponent<UISprite>().spriteName = SYMBOL_SPRITE_PREFIX + resultIds[i].ToString("00");
			}
			// Stop before Start restarts the tween from its beginning even if it was left running.
			m_stopTweenLine.Stop();
			m_stopTweenLine.Start(_OnStopFinish, 1);
			m_state = STATE_FAKE_SPIN_STOP;

			if (m_beDirectStop)
				m_stopTweenLine.Update(99999.0f);
		}

		private void _OnStopFinish()
		{
			if (m_state != STATE_FAKE_SPIN_STOP)
				return;

			m_state = STATE_FAKE_SPIN_FINISH;
			_ApplySlotSymbolViewable();
			if (m_finishCb != null)
				m_finishCb();
		}

		/// <summary>
		/// Defers the stop: the animation keeps running for extraTime milliseconds, then Update
		/// stops the reel on these results.
		/// </summary>
		public void HandUp(int extraTime, int[] resultIds, System.Action finishCb)
		{
			if (m_state != STATE_FAKE_SPIN_LOOP)
				return;

			m_state = STATE_FAKE_SPIN_KEEP_REWIND;
			m_handupTime = extraTime;
			m_symbolId = resultIds;
			m_finishCb = finishCb;
		}

		public void DirectStop()
		{
			m_beDirectStop = true;
		}

		/// <summary>
		/// Does nothing; this reel has a single stop tween.
		/// </summary>
		public void SwitchStopTween(int index)
		{ }
	}
}
