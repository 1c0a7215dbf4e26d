/*
 * Pooled timeline that animates attributes of target objects. Callers push tweens while it is in
 * STATE_NONE, seal it with PushEnd to reach READY, then Start it to play. Each tick adds elapsed
 * milliseconds and lets every non-stalled TweenData update its target, adding an offset taken from
 * that tween's optional acceleration segments. When all tweens finish, the line either loops or
 * returns to READY and fires the finish callback. TweenData and AccelateObj objects are recycled;
 * lines from Get recycle themselves and may drive themselves through Call updates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DraraLio
{
	public class TweenLine
	{
		public const int STATE_NONE = 0;
		public const int STATE_READY = 1;
		public const int STATE_PLAYING = 2;
		
		/// <summary>
		/// Shared pool of idle lines, created lazily by Get or Recycle.
		/// </summary>
		private static Queue<TweenLine> m_recycle;
		
		private int m_state;
		// 每个move运动的数值变化
		private List<TweenData> m_vecTween;
		// 在每个函数 加减速节点内的加速运动的数值变化
		private List<List<TweenData>> m_acceleratedTw;
		// 被获取了accelerate的属性
		private List<AccelateObj> m_accelateObj;
		
		/// <summary>
		/// Milliseconds since Start or since the last loop restart.
		/// </summary>
		private int m_passTime;
		/// <summary>
		/// 0 means loop forever. Reset sets -1, which marks a line that has not been started since
		/// its reset.
		/// </summary>
		private int m_repeatCounts;
		private int m_curExecuteCounts;
		private System.Action m_finishCb;
		
		private Queue<TweenData> m_vecTweenRecy;
		
		// 自动生命周期（从管理器中取出）
		private bool m_beAutoUpdate;
		/// <summary>
		/// Set only by Get, and cleared just before the line recycles itself so that it is recycled
		/// once.
		/// </summary>
		private bool m_beAutoRecycle; //结束之后 清除自己
		
		public TweenLine( bool beAutoUpdate = false )
		{
			m_vecTween = new List<TweenData>();
			m_acceleratedTw = new List<List<TweenData>>();
			m_accelateObj = new List<AccelateObj>();
			m_vecTweenRecy = new Queue<TweenData>();
			m_state = STATE_NONE;
			m_beAutoUpdate = beAutoUpdate;
		}
		
		/// <summary>
		/// Reset returns a reused line's old TweenData and AccelateObj objects to their pools
		/// before the flags are set.
		/// </summary>
		public static TweenLine Get( bool buAutoUpdate = true )
		{
			if( m_recycle == null )
			{
				m_recycle = new Queue<TweenLine>();				
			}
			TweenLine tw = null;
			if( m_recycle.Count == 0 )
			{	//新建
				tw = new TweenLine(buAutoUpdate);
			}
			else
			{	//回收利用
				tw = m_recycle.Dequeue();
			}
			// 
			tw.Reset();
			tw.m_beAutoUpdate = buAutoUpdate;
			tw.m_beAutoRecycle = true;
			//
			return tw;
		}
		
		public static void Recycle( TweenLine tw )
		{
			if( m_recycle == null ){
				m_recycle = new Queue<TweenLine>();
			}
			
			tw.Reset();
			m_recycle.Enqueue( tw );
		}
		
		// 获取一个新的 tween data
		private TweenData _GetTweenData()
		{
			TweenData retData;
			if( m_vecTweenRecy.Count > 0 )
			{
				retData = m_vecTweenRecy.Dequeue();
			}
			else
			{
				retData = new TweenData();
			}
			return retData;
		}
		
		/// accelatedValues: 数组内的数 取值范围 [0,1]
		public void PushTween( int groupId, System.Object target, string attribute, 
			double fromValue, double toValue, 
			int fromTime, int toTime, 
			System.Action finishCb = null,
			double[][] acceleratedNodes = null )
		{
			// Once PushEnd has run, pushes are ignored until Reset.
			if( m_state != STATE_NONE ){
				return;
			}
			
			TweenData tw = _GetTweenData();
			tw.Reset( groupId, target, attribute, fromValue, toValue, fromTime, toTime, finishCb );
			m_vecTween.Add( tw );
			// 处理 加速项
			List<TweenData> accNodeList = new List<TweenData>();
			// Each node is a pair [timeFraction, valueFraction]. The list is bracketed by (0,0)
			// and (1,0), so the offset starts and ends at zero, and each adjacent pair becomes a
			// segment tween on an AccelateObj. Example: a tween from 0 to 100 over 0 to 1000 ms
			// with node [0.5, 0.2] gives an offset of 0→20 over 0–500 ms, then 20→0 over 500–1000
			// ms.
			if( acceleratedNodes != null && acceleratedNodes.Length > 0 )
			{
				//先插入两个点
				List<double[]> tmpNodeList = new List<double[]>();
				
				tmpNodeList.Add( new double[]{0.0, 0.0} );
				
				foreach( double[] aNode in acceleratedNodes )
				{
					if( aNode.Length != 2 )
					{
						throw new System.Exception( "push tween nodes failed! noed len != 2" );
					}
					tmpNodeList.Add( aNode ); 
				}
				
				tmpNodeList.Add( new double[]{ 1.0, 0.0 } );
				
				//
				double valueDt = toValue - fromValue;
				double timeDt = toTime - fromTime;
				
				for( int i = 0; i < tmpNodeList.Count - 1; ++i )
				{
					TweenData accTw = _GetTweenData();
					AccelateObj accObj = AccelateObj.Get();
					accObj.Reset( target, attribute );
					m_accelateObj.Add( accObj );
					//
					double[] preNode = tmpNodeList[i];
					double[] nextNode = tmpNodeList[i+1];
					
					double preValue = preNode[1] * valueDt;
					double nextValue = nextNode[1] * valueDt;
					
					int preTime = System.Convert.ToInt32( preNode[0] * timeDt + fromTime );
					int nextTime = System.Convert.ToInt32( nextNode[0] * timeDt + fromTime );
					
					accTw.Reset( groupId, accObj, "accelateValue", preValue, nextValue, preTime, nextTime, null );
					
					accNodeList.Add( accTw );
				}
			}
			// An entry is added even when it is empty, so m_acceleratedTw stays index-aligned with
			// m_vecTween, which _Update relies on.
			m_acceleratedTw.Add( accNodeList );
		}
		
		public void PushEnd()
		{
			if( m_state != STATE_NONE ){
				return;
			}
			m_state = STATE_READY;
		}
		
		public void Start( System.Action finishCb, int repeatCounts = 1 )
		{
			if( m_state != STATE_READY ){
				return;
			}
			m_state = STATE_PLAYING;
			//
			m_repeatCounts = repeatCounts;
			m_curExecuteCounts = 0;
			
			m_finishCb = finishCb;
			
			m_passTime = 0;
			// A zero-time update applies the starting values at once.
			_Update( 0.0f );
			//
			if( m_beAutoUpdate )
			{
				// _AutoUpdate unregisters itself once the line stops playing.
				Call.instance.AddUpdate( _AutoUpdate );
			}
		}
		
		public int state
		{
			get{ return m_state; }
		}
		
		/// <summary>
		/// Returns the line to READY without firing the finish callback, so it can be started
		/// again.
		/// </summary>
		public void Stop()
		{
			if( m_state != STATE_PLAYING ){
				return;
			}
			m_state = STATE_READY;
		}
		
		public bool isPlaying
		{
			get{ return m_state == STATE_PLAYING; }
		}
		
		public int passTime
		{
			get{ return m_passTime; }
		}
		
		public void Reset()
		{
			m_state = STATE_NONE;
			
			for( int i = 0; i < m_vecTween.Count; ++i )
			{
				m_vecTweenRecy.Enqueue( m_vecTween[i] );
			}
			m_vecTween.Clear();
			
			for( int i = 0; i < m_acceleratedTw.Count; ++i )
			{
				foreach( TweenData accTw in m_acceleratedTw[i] )
				{
					m_vecTweenRecy.Enqueue( accTw );
				}
			}
			m_acceleratedTw.Clear();
			
			foreach( AccelateObj obj in m_accelateObj )
			{
				AccelateObj.Recycle( obj );
			}
			m_accelateObj.Clear();
			
			m_finishCb = null;
			m_passTime = 0;
			m_curExecuteCounts = 0;
			m_repeatCounts = -1;
		}
		
		public void SetStall( int groupId, bool be )
		{
			foreach( TweenData tw in m_vecTween )
			{
				if( tw.groupId == groupId ){
					tw.beStall = be;
				}
			}
		}
		// 通过外部 自己update
		public void Update( float deltaTime )
		{
			// Lines that update themselves ignore external ticks, so they never advance twice in
			// one frame.
			if( m_beAutoUpdate ){
				return;
			}
			_Update( deltaTime );
		}
		
		// 内部freetime call调用
		private void _AutoUpdate( ICallItem item )
		{
			if( !m_beAutoUpdate ){
				return;
			}
			if( isPlaying )
			{
				// passTime is divided by 1000 because _Update expects seconds and converts back to
				// milliseconds.
				_Update( item.passTime / 1000f );
			}
			else
			{
				Call.instance.Remove( _AutoUpdate );
			}
		}
		//
		private void _Update( float deltaTime )
		{
			// A self-recycling line that has been started since its last Reset (m_repeatCounts is
			// not -1) and is no longer playing returns itself to the pool here, once.
			if( m_beAutoRecycle && isPlaying == false && m_repeatCounts != -1 )
			{
				m_beAutoRecycle = false;
				Recycle( this );
				return;
			}
			if( m_state != STATE_PLAYING ){
				return;
			}
			
			if( m_state == STATE_PLAYING )
			{
				m_passTime += System.Convert.ToInt32( deltaTime * 1000f );
				//
				bool beComplete = true;
				for( int i = 0; i < m_vecTween.Count; ++i )
				{
					if( m_vecTween[i].beStall ){
						continue;
					}
					//获取加速节点数据
					double accelatedValue = 0;
					List<TweenData> accTwList = m_acceleratedTw[i];
					for( int j = 0; j < accTwList.Count; ++j )
					{
						TweenData accTw = accTwList[j];
						
						// Segments are half-open [from, to). Outside every segment the offset
						// stays 0, and if segments overlap, the later one wins.
						if( m_passTime >= accTw.fromTime && m_passTime < accTw.toTime )
						{
							accelatedValue = accTw.PeekCurTweenValue( m_passTime );
						}
					}
					
					TweenData tw = m_vecTween[i];
					tw.UpdateTarget( m_passTime, accelatedValue );
					if( tw.beFinish == false )
					{
						beComplete = false;
					}
				}
				//
				if( beComplete )
				{
					//
					m_curExecuteCounts++;
					
					// With a repeat count of 3, the first two completions restart the time at 0
					// and the third ends play.
					if( m_repeatCounts == 0 ) //无限循环
					{
						//
						m_passTime = 0;
					}
					else if( m_repeatCounts == m_curExecuteCounts ) //最后一次
					{
						// 完成
						m_state = STATE_READY;
						if( m_finishCb != null )
						{
							// The callback is cleared before it is invoked, so a callback that
							// starts the line again with a new callback keeps that new one.
							System.Action cb = m_finishCb;
							m_finishCb = null;
							if( cb != null )
							{
								cb.Invoke();
							}
						}
					}
					else // 处于中间
					{
						//继续循环
						m_passTime = 0;
					}
				}
			}
		}
	}//
}
