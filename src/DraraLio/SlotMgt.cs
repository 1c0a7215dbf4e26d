/*
 * Coordinates the reel cells through a READY, SPIN, STOPABLE, STOP, END cycle. Spin starts every
 * reel that is not held, and SetSpinResult supplies the final symbols. Update moves to STOPABLE
 * once each spinning reel is past STATE_SPIN and a result exists, then runs an auto-stop countdown
 * that stops the reels column by column. Each reel's finish reaches _OnSingleReelFinish, which
 * ends the spin when all spinning reels report STATE_FIN; ReadyNextSpin must then be called before
 * the next Spin.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DraraLio
{
	internal class SlotMgt : MonoBehaviour
	{
		public const int STATE_NONE = 0;
		public const int STATE_READY = 1;
		public const int STATE_SPIN = 2;
		public const int STATE_STOPABLE = 3;
		public const int STATE_STOP = 4;
		public const int STATE_END = 5;
		private System.Action m_finishCb; // 全部停止回调
		private System.Action m_stopableCb; // 可停止回调
		private System.Action<int> m_singleFinishCb; // 滚动中单列滚动回调
		private System.Action<int> m_onEachReelReadyStop; // 准备停滚

		/// <summary>
		/// Laid out as five columns: the sequenced stop treats i, i+5 and i+10 as one column, so at
		/// least fifteen cells are needed.
		/// </summary>
		[SerializeField] private SlotCtl[] m_slots;

		[SerializeField] private int m_autoStopTime = 2000; // 从返回图标id开始算，自动停止时限
		[SerializeField] private int m_singleReelStopDuration = 400; // 每列停止间隔(在正式滚动模式下有效)
		private int m_state = STATE_READY;
		/// <summary>
		/// Milliseconds left before an auto stop; each Spin reloads it from m_autoStopTime, and it
		/// only counts down while STOPABLE.
		/// </summary>
		private int m_autoStopTimeCountdown;
		private int m_handupSingleReelStopDuration; // 单列间隔
		private List<SlotCtl> m_spinReels = new List<SlotCtl>(); // 正在旋转的slotctl
		private int m_singleReelStopCountdownTime; // 每米单列停止间隔定时器 
		private bool m_beAutoStop; // 当前是否已经自动停止
		private bool m_beReqStopAll; // 是否是被动停滚
		private int m_sequenceStopIndex; // 当前停止的data index
		private bool m_beTrigerHandup; // 是否被handup打断

		void Start()
		{
		}

		public List<SlotCtl> slotCtls{ get { var list = new List<SlotCtl>(); list.AddRange( m_slots ); return list; } }

		public bool isRolling { get { return m_state == STATE_SPIN || m_state == STATE_STOPABLE || m_state == STATE_STOP; } }

		public int autoStopTime { get { return m_autoStopTime; } set { m_autoStopTime = value; } }

		public int singleReelStopDuration { get { return m_singleReelStopDuration; } set { m_singleReelStopDuration = value; } }

		/// <summary>
		/// Works only from READY or END; it empties the spinning list and resets each cell's spin
		/// controller so that Spin's READY check passes.
		/// </summary>
		public void ReadyNextSpin()
		{
			if ( m_state != STATE_END && m_state != STATE_READY ) return;
			m_state = STATE_READY;
			m_spinReels.Clear();
			foreach ( var i in m_slots )
			{
				i.spinCtl.ResetState();
			}
		}

		public void SetReelFace( int[] reelFace )
		{
			if ( isRolling ) return;
			for ( int i = 0; i < m_slots.Length; i++ )
			{
				// Each cell gets three symbols, with the requested id in the middle and a symbol
				// from Utility.GetRandomSymbolId on either side; reelFace needs one entry per
				// cell.
				m_slots[ i ].spinCtl.SetReelFace( new int[] { Utility.GetRandomSymbolId( new int[] { reelFace[ i ] } ), reelFace[ i ], Utility.GetRandomSymbolId( new int[] { reelFace[ i ] } ) } );
			}
		}

		private void _CheckAutoStop()
		{
			// Once HandUp has fired during this spin the countdown no longer runs, so no auto stop
			// starts.
			if ( m_beAutoStop == false && m_beTrigerHandup == false )
			{
				// deltaTime is converted to whole milliseconds, e.g. 0.016 s becomes 16, so the
				// default 2000 ms expires after about 125 such frames.
				int passTime = System.Convert.ToInt32( Time.deltaTime * 1000 );
				m_autoStopTimeCountdown -= passTime;
				if ( m_autoStopTimeCountdown <= 0 )
				{
					m_autoStopTimeCountdown = 0;
					if ( m_spinResult != null )
					{
						m_beAutoStop = true;
						_StopSequences(); // 自动停止
					}
				}
			}
		}

		public void Update()
		{
			if ( m_state == STATE_SPIN )
			{
				bool beAllCurrentRolling = true;
				foreach ( var i in m_spinReels )
				{
					// A reel that is not rolling, or is still in STATE_SPIN, holds the whole set
					// back; held cells are not in m_spinReels and never block this check.
					if ( i.spinCtl.isRolling == false || i.spinCtl.state == SpinCtlState.STATE_SPIN )
					{
						beAllCurrentRolling = false;
						break;
					}
				}
				if ( beAllCurrentRolling && m_spinResult != null )
				{
					m_state = STATE_STOPABLE;
					if ( m_stopableCb != null ) m_stopableCb();
				}
			}
			else if ( m_state == STATE_STOPABLE )
			{
				_CheckAutoStop();
			}
			else if ( m_state == STATE_STOP )
			{
				int passTime = System.Convert.ToInt32( Time.deltaTime * 1000 );
				m_singleReelStopCountdownTime -= passTime;
				// Stops one column per m_singleReelStopDuration, and only on the auto-stop path;
				// with the default 400 ms, columns 0 to 4 are issued at roughly 0, 400, 800, 1200
				// and 1600 ms, and the Contains checks skip held reels.
				if ( m_singleReelStopCountdownTime <= 0 && m_sequenceStopIndex < 5 && m_beReqStopAll == false && m_beAutoStop )
				{
					m_singleReelStopCountdownTime = m_singleReelStopDuration;
					int sequenceIndex = m_sequenceStopIndex;
					if ( sequenceIndex != -1 )
					{
						if ( m_spinReels.Contains( m_slots[ sequenceIndex ] ) ) _StopSingleReel( sequenceIndex );
						if ( m_spinReels.Contains( m_slots[ sequenceIndex + 5 ] ) ) _StopSingleReel( sequenceIndex + 5 );
						if ( m_spinReels.Contains( m_slots[ sequenceIndex + 10 ] ) ) _StopSingleReel( sequenceIndex + 10 );
					}
					m_sequenceStopIndex++;
				}
			}
		}

		public System.Action<int> onEachReelReadyStop { set { m_onEachReelReadyStop = value; } }

		public void Spin( System.Action stopableCb, System.Action<int> singleFinishCb, System.Action allFinishCb, int[] holdReelIndex = null )
		{
			if ( m_state != STATE_READY )
				return;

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
			// Held indices are neither spun nor tracked, e.g. holdReelIndex {2, 7} leaves thirteen
			// of fifteen cells spinning.
			if ( holdReelIndex == null )
			{
				foreach ( var i in m_slots )
				{
					i.spinCtl.Spin();
				}
				m_spinReels.AddRange( m_slots );
			}
			else
			{
				for ( int i = 0 ; i < m_slots.Length ; i++ )
				{
                    
					if ( System.Array.IndexOf( holdReelIndex, i ) != -1 ) continue;
					m_slots[i].spinCtl.Spin();
					m_spinReels.Add( m_slots[ i ] );
				}
			}
		}

		private int[] m_spinResult;

		public void SetSpinResult( int[] spinResult )
		{
			if ( m_state != STATE_STOPABLE && m_state != STATE_SPIN )
				return;
			m_spinResult = spinResult;
		}

		private void _StopSequences()
		{
			if ( m_state != STATE_STOPABLE )
				return;
			// Zeroing the interval timer makes the first column stop on the very next STOP frame.
			m_singleReelStopCountdownTime = 0;
			m_state = STATE_STOP;
			m_sequenceStopIndex = 0;
		}

		private void _StopSingleReel( int index )
		{
			if ( m_onEachReelReadyStop != null ) m_onEachReelReadyStop( index );
			m_slots[index].spinCtl.CallStop( new int[] { Utility.GetRandomSymbolId( new int[]{m_spinResult[index]} ), m_spinResult[index], Utility.GetRandomSymbolId( new int[]{m_spinResult[index]} ) }, () =>
				{
					this._OnSingleReelFinish(index);
				});
        }

		public void StopSingleReel( int index )
		{
			if ( m_state != STATE_STOPABLE && m_state != STATE_STOP )
				return;
			_StopSingleReel( index );
		}

		public void StopAll()
		{
			if ( m_state != STATE_STOPABLE && m_state != STATE_STOP )
				return;

			MGGameLog.Log("call SlotMgt StopAll");
			// This flag halts the column-by-column sequence in Update, while every cell index is
			// told to stop at once.
			m_beReqStopAll = true;
			m_state = STATE_STOP;
			for ( int i = 0; i < m_slots.Length; i++ )
			{
				_StopSingleReel( i );
			}
		}

		private void _OnSingleReelFinish( int index )
		{
			// Callbacks that arrive after the spin reached END are ignored, so m_finishCb runs
			// once per spin.
			if ( isRolling == false ) return;
			if ( m_singleFinishCb != null ) m_singleFinishCb( index );
			bool isFinish = true;
			foreach ( var i in m_spinReels )
			{
				if ( i.spinCtl.state != SpinCtlState.STATE_FIN )
				{
					isFinish = false;
					break;
				}
			}

			if ( isFinish )
			{
				m_state = STATE_END;
				if ( m_finishCb != null ) m_finishCb();
			}

		}

		public void HandUp( int index, int extraTime )
		{
			if ( m_state != STATE_SPIN && m_state != STATE_STOPABLE && m_state != STATE_STOP )
				return;
			m_beTrigerHandup = true;
			// The extra time also pushes back the next sequenced column stop, and m_beTrigerHandup
			// disables the auto-stop countdown for the rest of this spin.
			m_singleReelStopCountdownTime += extraTime;
			m_slots[ index ].spinCtl.HandUp( extraTime, new int[] { Utility.GetRandomSymbolId( new int[]{m_spinResult[index]} ), m_spinResult[index], Utility.GetRandomSymbolId( new int[]{m_spinResult[index]} ) }, () =>
				{
                    
					this._OnSingleReelFinish(index);

				} );

            
		}

		public void SetDirectStopMode( int index )
		{
			if ( m_state != STATE_STOPABLE && m_state != STATE_STOP )
				return;
			m_slots[ index ].spinCtl.DirectStop();
		}

		public void ClearAllEffect()
		{
			// Effects are cleared only between spins, in READY or END.
			if ( m_state != STATE_READY && m_state != STATE_END )
				return;
			foreach ( var i in m_slots )
			{
				i.ClearAllEffect();
			}
		}
	}
}
