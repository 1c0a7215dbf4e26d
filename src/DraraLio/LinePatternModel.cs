using System.Collections;
using System.Collections.Generic;

namespace DraraLio
{
	/// <summary>
	/// Shows the winning lines of a spin one at a time, the left-to-right ones first and then the
	/// right-to-left ones, then all together with flashing lamps and animated frames; then the
	/// symbol greeting plays the animation of what the spin won. A line's index (0 to 8) picks its
	/// drawing; the lamps are one per line on each side, the left ones first (0 to 8, then 9 to 17).
	/// Frames and cells are indexed by cell.
	/// </summary>
	class LinePatternModel
	{
		private List<LineCtl> m_lineVec;
		private List<BulbCtl> m_bulbVec;
		private List<FrameCtl> m_frameVec;
		private List<SlotCtl> m_gridSymbol;

		private List<ST_WinLine> m_playScript = new List<ST_WinLine>();
		private int m_leftCounts;
		private System.Action m_playFinishCb;
		private int m_showIndex;
		private bool m_bePlayLinePattern;

		public LinePatternModel(List<LineCtl> lines, List<BulbCtl> bulbs, List<FrameCtl> frames, List<SlotCtl> gridSymbols)
		{
			m_lineVec = lines;
			m_bulbVec = bulbs;
			m_frameVec = frames;
			m_gridSymbol = gridSymbols;
		}

		public bool isPlayLinePattern
		{
			get { return m_bePlayLinePattern; }
		}

		/// <summary>
		/// A line is shown every scapeTime ms, and its win added to the slot bar as it shows.
		/// </summary>
		public void Play(List<ST_WinLine> left, List<ST_WinLine> right, System.Action cb, int scapeTime)
		{
			m_playScript.Clear();
			m_playScript.AddRange(left);
			m_playScript.AddRange(right);
			m_leftCounts = left.Count;
			m_playFinishCb = cb;
			m_showIndex = 0;
			m_bePlayLinePattern = true;

			Call.instance.Remove(_Show);
			if (m_playScript.Count == 0)
			{
				_Finish();
				return;
			}
			Call.instance.AddTimeUpdate(_Show, 0, scapeTime);
			_Show(null);
		}

		private int _BulbIndex(int scriptIndex)
		{
			int index = m_playScript[scriptIndex].m_index;
			return scriptIndex < m_leftCounts ? index : index + 9;
		}

		private void _Clear()
		{
			foreach (var obj in m_bulbVec)
				obj.Dark();
			foreach (var obj in m_lineVec)
				obj.Show(false);
			foreach (var obj in m_frameVec)
				obj.Show(false);
			foreach (var obj in m_gridSymbol)
				obj.SetSymbolDark(true);
		}

		private void _Show(ICallItem item)
		{
			if (m_showIndex >= m_playScript.Count)
			{
				Call.instance.Remove(_Show);
				_PlayFinal();
				return;
			}

			_Clear();
			ST_WinLine line = m_playScript[m_showIndex];
			m_lineVec[line.m_index].Show(true);
			m_bulbVec[_BulbIndex(m_showIndex)].Light();
			foreach (int id in line.m_slotIds)
			{
				m_gridSymbol[id].SetSymbolDark(false);
				m_frameVec[id].Show(true);
				m_frameVec[id].Play();
			}
			MG_GameApp.instance.btnBarCtl.AddSlotBarWinMoney(line.m_odds * MG_GameApp.instance.curLineBet, true);
			SoundPlayer.Play(Sound.instance.SD_09Line_01);
			m_showIndex++;
		}

		private void _PlayFinal()
		{
			_Clear();
			for (int i = 0; i < m_playScript.Count; ++i)
			{
				m_lineVec[m_playScript[i].m_index].Show(true);
				m_bulbVec[_BulbIndex(i)].Flash();
				foreach (int id in m_playScript[i].m_slotIds)
				{
					m_gridSymbol[id].SetSymbolDark(false);
					m_frameVec[id].Show(true);
					m_frameVec[id].Play();
				}
			}
			SoundPlayer.Play(Sound.instance.SD_09Line_END_01);
			_Finish();
		}

		private void _Finish()
		{
			m_bePlayLinePattern = false;
			var cb = m_playFinishCb;
			m_playFinishCb = null;
			if (cb != null)
				cb();
		}

		/// <summary>
		/// Plays what the spin won on its symbols and returns when they are done: the bonus symbols
		/// for a bonus, the pair of symbols for the free game and the two features, the symbols of
		/// the winning lines otherwise.
		/// </summary>
		public IEnumerator StartSymbolGreeting()
		{
			int result;
			List<int> face;
			if (MG_GameApp.instance.fsm.curStage == MG_GameApp.instance.freeGameStage)
			{
				result = MG_GameApp.instance.m_cmdFreeSpinAck.m_result;
				face = Utility.ToIntList(MG_GameApp.instance.m_cmdFreeSpinAck.m_resultSymbols);
			}
			else
			{
				result = MG_GameApp.instance.m_cmdMainSpinAck.m_result;
				face = MG_GameApp.instance.m_cmdMainSpinAck.m_resultSymbols;
			}

			switch (result)
			{
				case (int)SynevelGameProtocol.STATE3_WILD:
				case (int)SynevelGameProtocol.STATE3_BONUS2:
				case (int)SynevelGameProtocol.STATE3_BONUS3:
					SoundPlayer.Play(Sound.instance.SD_17Bonus_01);
					for (int i = 0; i < face.Count; ++i)
					{
						if (face[i] == (int)SymbolId.sidBonus0)
							m_gridSymbol[i].PlayBonusAnimation();
					}
					break;
				case (int)SynevelGameProtocol.STATE3_FREEX2:
				case 2: // a free spin that won more free spins
					SoundPlayer.Play(Sound.instance.SD_16Free_01);
					_PlayPair(Utility.IsHitPairPattern(10, 1, face), (SlotCtl s) => s.PlayFreeSymbolAnimation());
					break;
				case (int)SynevelGameProtocol.STATE3_BONUS_DART:
					SoundPlayer.Play(Sound.instance.SD_15FEATURE_01);
					_PlayPair(Utility.IsHitPairPattern(11, 1, face), (SlotCtl s) => s.PlayFeature1SymbolAnimation());
					break;
				case (int)SynevelGameProtocol.STATE3_MONEY_WHEEL:
					SoundPlayer.Play(Sound.instance.SD_15FEATURE_01);
					_PlayPair(Utility.IsHitPairPattern(12, 1, face), (SlotCtl s) => s.PlayFeature2SymbolAnimation());
					break;
				default:
					foreach (var line in m_playScript)
					{
						foreach (int id in line.m_slotIds)
							m_gridSymbol[id].PlayLineSymbolAnimation();
					}
					break;
			}

			bool bePlaying = true;
			while (bePlaying)
			{
				bePlaying = false;
				foreach (var symbol in m_gridSymbol)
					bePlaying |= symbol.bePlayingEffect;
				yield return 0;
			}
		}

		/// <summary>
		/// index is the cell of the feature symbol; its partner symbol 1 is the next cell.
		/// </summary>
		private void _PlayPair(int index, System.Action<SlotCtl> play)
		{
			play(m_gridSymbol[index]);
			play(m_gridSymbol[index + 1]);
		}
	}
}
