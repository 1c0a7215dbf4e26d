/*
 * Drives a set of property tweens on one shared millisecond clock, each with optional acceleration
 * curves. A line moves through three states. PushTween calls are accepted only in STATE_NONE.
 * PushEnd seals the line into STATE_READY, and Start runs it in STATE_PLAYING. Reset returns the
 * line to STATE_NONE and pools its TweenData and AccelateObj entries for reuse. Each update
 * advances m_passTime, gets an extra value from each tween's acceleration segments and hands it to
 * that tween, and counts a pass once every tween reports finished. Lines can be pooled through Get
 * and Recycle, and are driven either by Update or automatically through Call.instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SeasonsGreetings
{
	public class TweenLine
	{
		/// <summary>
		/// Pool shared by all TweenLine instances. Recycle fills it, Get drains it, and either one
		/// creates it on first use.
		/// </summary>
		private static Queue<TweenLine> m_recycle;
		
		public const int STATE_NONE = 0; // 当前对象是初始状态，还没构建好
		public const int STATE_READY = 1; // 当前对象是就绪状态，可以开始运行动作了
		public const int STATE_PLAYING = 2; // 当前对象处于运行状态
		
		private int m_state;
		private List<TweenData> m_vecTween; // 所有需要动的参数，如果以约束模型来看，那么这个vec就是一个组件，由它来控制一个脚本的属性如何变化
		private List<List<TweenData>> m_acceleratedTw; // 与m_vecTween一一对应。考虑到加速度的需求，这些tw数据会被进一步摊平
		private List<AccelateObj> m_accelateObj; // 随着m_acceleratedTw创建一一对应的加速对象,避免冲突
		private int m_passTime; // 已执行时间
		private int m_repeatCounts; // 需要执行的次数，如果小于0那么是无限制次数,如果等于0也是无限次数,但是每次运行的时候开始时间置零
		private int m_curExecuteCounts; // 当前已经执行次数
		private Action m_finishCb;
		private Queue<TweenData> m_vecTweenRecy;
		private bool m_beAutoUpdate;
		private bool m_beAutoRecycle;
		
		
		public TweenLine (bool beAutoUpdate = false)
		{
			m_vecTween = new List<TweenData> ();
			m_acceleratedTw = new List<List<TweenData>> ();
			m_accelateObj = new List<AccelateObj> ();
			m_vecTweenRecy = new Queue<TweenData> ();
			
			m_state = STATE_NONE;
			m_beAutoUpdate = beAutoUpdate;
		}
		
		/// <summary>
		/// Hands out a pooled or new line, reset to STATE_NONE and marked for auto-recycle, so
		/// _Update returns it to the pool once it stops playing after a Start.
		/// </summary>
		public static TweenLine Get(bool buAutoUpdate = true) 
		{
			if (m_recycle == null) {
				m_recycle = new Queue<TweenLine> ();
			}
			
			TweenLine t = null;
			if (m_recycle.Count == 0) {
				t = new TweenLine(buAutoUpdate);
			} else {
				t = m_recycle.Dequeue();
			}
			
			t.Reset();
			t.m_beAutoUpdate = buAutoUpdate;
			t.m_beAutoRecycle = true;
			return t;
		}
		
		public static void Recycle(TweenLine tw) {
			if (m_recycle == null) {
				m_recycle = new Queue<TweenLine> ();
			}
			
			// Reset runs before queueing so a pooled line holds no tweens, targets or callback.
			// Clearing m_beAutoRecycle keeps an idle pooled line from enqueueing itself again
			// through _Update.
			tw.Reset();
			tw.m_beAutoRecycle = false;
			m_recycle.Enqueue(tw);
		}
		
		/// <summary>
		/// TweenData objects freed by Reset are reused here before new ones are made; this pool
		/// belongs to the instance.
		/// </summary>
		private TweenData _GetTweenData() 
		{
			TweenData tw;
			if (m_vecTweenRecy.Count > 0) {
				tw = m_vecTweenRecy.Dequeue();
			} else {
				tw = new TweenData ();
			}
			
			return tw;
		}
		
		
		// 构建一条时间线缓动数据
		public void PushTween (int groupId, object target, string attribute, double fromValue, double toValue, int fromTime, int toTime, Action finishCb = null, double[][] acceleratedNodes = null)
		{
			if (m_state != STATE_NONE) {
				return ;
			}
			
			TweenData tw = _GetTweenData ();
			tw.Reset (groupId, target, attribute, fromValue, toValue, fromTime, toTime, finishCb);
			m_vecTween.Add (tw);
			
			// This list is added to m_acceleratedTw even when empty, so index i in both lists
			// names the same tween, which _Update relies on.
			List<TweenData> vecLine = new List<TweenData> ();
			// 有拐点，那么继续构造拐点
			if (acceleratedNodes != null && acceleratedNodes.Length > 0) {
				// Each node is {time fraction, value fraction} of the tween's span. Fixed {0,0}
				// and {1,0} nodes bracket the given ones, so the extra value rises from zero and
				// returns to it. Example: 0→100 over 0..1000 ms with node {0.5, 0.2} gives two
				// segments, 0→20 over 0..500 ms and 20→0 over 500..1000 ms.
				List<double[]> realNodes = new List<double[]> ();
				// 初始化值 固定
				realNodes.Add (new double[2]);
				// 拐点
				foreach (double[] node in acceleratedNodes) {
					if (node.Length != 2) {
						throw new Exception ("push tween nodes failed! noed len != 2");
					}
					realNodes.Add (node);
				}
				// 结尾值固定为回到原点
				realNodes.Add (new double[2]{1f, 0});
				
				double value = toValue - fromValue;
				double time = toTime - fromTime;
				for (int i = 0; i < realNodes.Count - 1; i++) {
					TweenData twA = _GetTweenData ();
					// Each segment tweens the "accelateValue" of its own AccelateObj, so no two
					// segments write to the same object; Reset recycles them.
					AccelateObj obj = AccelateObj.Get();
					obj.Reset(target, attribute);
					m_accelateObj.Add(obj);
					double[] curNode = realNodes[i];
					double[] nextNode = realNodes[i + 1];
					double fromAccelateValue = curNode[1] * value;
					double toAccelateValue = nextNode[1] * value;
					// Convert.ToInt32 rounds fractional segment times to the nearest millisecond.
					int fromAccelateTime = Convert.ToInt32(curNode[0] * time + fromTime);
					int toAccelateTime = Convert.ToInt32(nextNode[0] * time + fromTime);
					twA.Reset(groupId, obj, "accelateValue", fromAccelateValue, toAccelateValue, fromAccelateTime, toAccelateTime, null);
					vecLine.Add(twA);
				}
			                                     
			}
			m_acceleratedTw.Add (vecLine);
		}
		
		public void PushEnd() {
			if (m_state != TweenLine.STATE_NONE) {
				return ;
			}
			m_state = STATE_READY;
		}
		
		// 开始执行这条时间线，repeatCounts 为0代表无视次数，无限运行
		public void Start (Action finishCb = null, int repeatCounts = 1)
		{
			if (m_state != STATE_READY) {
				return;
			}
			
			m_state = STATE_PLAYING;
			m_repeatCounts = repeatCounts;
			m_curExecuteCounts = 0;
			m_finishCb = finishCb;
			m_passTime = 0;
			
			// 首次执行更新
			_Update (0f);
			
			if (m_beAutoUpdate) {
				Call.instance.AddUpdate(_AutoUpdate);
			}
		}

		public int state {
			get {
				return m_state;
			}
		}
		
		/// <summary>
		/// Keeps all pushed data and only drops back to STATE_READY, so Start can replay the line
		/// from zero. With auto update, _AutoUpdate unregisters itself on its next tick.
		/// </summary>
		public void Stop() {
			if (m_state != STATE_PLAYING) {
				return;
			}
			
			m_state = STATE_READY;
		}
		
		public bool isPlaying {
			get {
				return m_state == STATE_PLAYING;
			}
		}
		
		public int passTime {
			get {
				return m_passTime;
			}
		}

		// 停止动画，并清空数据，调用此接口以后push只会创建新的时间线
		public void Reset ()
		{
			// 回到初始状态
			m_state = STATE_NONE; 
			
			// Every TweenData, main or segment, goes back to this line's own pool, while
			// AccelateObj entries go to their shared pool.
			for (int i = 0; i < m_vecTween.Count; i++) {
				m_vecTweenRecy.Enqueue(m_vecTween[i]);
			}
			m_vecTween.Clear ();

			for (int i = 0; i < m_acceleratedTw.Count; i++) {
				foreach (TweenData td in m_acceleratedTw[i]) {
					m_vecTweenRecy.Enqueue(td);
				}
			}
			m_acceleratedTw.Clear ();
			
			foreach (AccelateObj obj in m_accelateObj) {
				AccelateObj.Recycle(obj);
			}
			m_accelateObj.Clear ();
			
			m_finishCb = null;
			m_passTime = 0;
			m_curExecuteCounts = 0;
			// -1 marks a line not started since its last Reset, and _Update's auto-recycle test
			// depends on it.
			m_repeatCounts = -1;
			
		}
		
		// 设置停滞状态，暂时将某个分组的属性设置为剧终状态，停滞后，该分组的属性不再会被修改。如果停滞中的属性因为某种原因需要被修改，那么需要根据DO库里面的设置，通过target设置才有效。属性将会被强制清空缓动对象
		public void SetStall (int groupId, bool be)
		{
			// Only the main tweens are flagged; their acceleration segments are still evaluated in
			// _Update.
			foreach (TweenData tw in m_vecTween) {
				if (tw.groupId == groupId) {
					tw.beStall = be;
				}
			}
		}
		
		// 不自动更新的时候调用这个接口
		public void Update(float deltaTime) {
			// Self-ticking lines ignore manual calls, so time is not advanced twice in one frame.
			if (m_beAutoUpdate) {
				return ;
			}
			
			_Update (deltaTime);
		}
		
		private void _AutoUpdate(ICallItem item) {
			if (!m_beAutoUpdate) {
				return ;
			}
			
			if (isPlaying) {
				// item.passTime is divided by 1000 because _Update takes seconds and converts back
				// to milliseconds.
				_Update(item.passTime / 1000f);
			} else {
				Call.instance.Remove(_AutoUpdate);
			}
		}
		
		private void _Update(float deltaTime) {
			// 无人管理，自行回收
			if (m_beAutoRecycle && !isPlaying && m_repeatCounts != -1) {
				Recycle(this);
				
				return ;
			}
			
			if (m_state != STATE_PLAYING) {
				return;
			}
			
			if (m_state == STATE_PLAYING) {
				// Seconds in, whole milliseconds out: 0.016 s adds 16 ms.
				m_passTime += Convert.ToInt32(deltaTime * 1000);

				bool finish = true;
				for (int i = 0; i < m_vecTween.Count; i++) {
					double value = 0;
					List<TweenData> vecAccelate = m_acceleratedTw[i];
					// Segments use a half-open [fromTime, toTime) range, and a later match
					// overwrites an earlier one. Outside every segment, or when there are no
					// nodes, the value passed on is 0.
					for (int j = 0; j < vecAccelate.Count; j++) {
						TweenData t = vecAccelate[j];
						if (m_passTime >= t.fromTime && m_passTime < t.toTime) {
							value = t.PeekCurTweenValue(m_passTime);
						}
					}
					TweenData tw = m_vecTween[i];
					tw.UpdateTarget(m_passTime, value);
					// 只要有一个不完成，那么就还需要播放
					if (!tw.beFinish) {
						finish = false;
					}
				}
				
                // 如果没遇到停滞的缓动对象，那么全部都完成了，执行完成逻辑
				if (finish) {
					// With m_repeatCounts 3 the line stops after the third full pass. A count of 0
					// or below never equals the counter, so passTime restarts at 0 after each pass
					// without end.
					m_curExecuteCounts ++;
					// 如果是无限运行
					if (m_repeatCounts == 0) {
						m_passTime = 0;
                        return;
					}
					// 如果到达了指定的次数，那么就执行终止逻辑
					if (m_repeatCounts == m_curExecuteCounts) {
						m_state = STATE_READY;
						
						// 执行终结回调
						if (m_finishCb != null) {
							// The field is cleared before the call, so a callback that calls Start
							// with a new callback does not have it wiped afterwards.
							Action cbTemp = m_finishCb;
							m_finishCb = null;
							if (cbTemp != null) {
								cbTemp();
							}
						}
					} else {
					// 如果没有到达设定次数，那么继续执行
						m_passTime = 0;
					}
				}
			}
		}
	}
}
