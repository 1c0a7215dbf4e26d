/*
 * Steps through a fixed, repeating list of actions. Initialize stores the list once, moving from
 * NONE to READY, Start runs the first action and enters PLAY, and each Next runs the following
 * action, wrapping after the last. Reset returns to READY, and Release empties the list and
 * returns to NONE so Initialize can run again.
 */
using System;
using System.Collections.Generic;

namespace SeasonsGreetings
{
	internal class ProcessChain
	{
		#region state
		private const int STATE_NONE = 0xfffe;	// 未初始化
		private const int STATE_READY = 1;		// 已初始化
		private const int STATE_PLAY = 2;		// 正在执行
		
		private int m_state;
		#endregion
		
		private int m_curIndex;								// 当前处理流程位置
		private List<System.Action> m_chain;				// 处理流程
		
		public ProcessChain()
		{
			m_curIndex = 0;
			m_chain = new List<Action>();
			m_state = STATE_NONE;
		}
		//******************************
		// 初始化，设置执行流程
		//******************************
		public void Initialize(params System.Action[] chain)
		{
			// 已经初始化
			if(m_state != STATE_NONE)
				return;
			
			// 空判断
			if(chain == null)
				return;
			
			int i = 0;
			
			// 元素不允许为空
			for(i = 0; i < chain.Length ; i++)
			{
				// A null element or a duplicate pair makes Initialize return with no change, so
				// the state stays NONE and Start does nothing.
				if(chain[i] == null)
				{
					return;
				}
			}
			
			// 不允许重复元素
			for(i = 0; i < chain.Length ; i++)
			{
				for(int j = i + 1 ; j < chain.Length; j++)
				{
					if(chain[j] == chain[i])
						return;
				}
			}
			
			// 加入流程
			m_chain.Clear();
			for(i = 0; i < chain.Length ; i++)
			{
				m_chain.Add(chain[i]);
			}
			
			m_state = STATE_READY;
		}
		
		//************************
		// 开始规则
		//************************
		public void Start()
		{
			if(m_state != STATE_READY)
				return;
			
			m_state = STATE_PLAY;
			
			m_curIndex = 0;
			
			// 执行第一个过程
			m_chain[m_curIndex]();
		}
		
		public void Next()
		{
			if( m_state != STATE_PLAY)
				return;
			
			m_curIndex ++;
			
			// 循环
			if( m_curIndex >= m_chain.Count)
			{
				// With 3 actions, an index of 2 becomes 3 here and wraps to 0, so the first action
				// runs again.
				m_curIndex %= m_chain.Count;
			}
			
			// 执行下一个过程
			m_chain[m_curIndex]();
		}
		
		public void Reset()
		{
			if( m_state != STATE_PLAY && m_state != STATE_READY)
				return;
			
			m_state = STATE_READY;
			
			// With the index at -1, state returns null until Start sets it back to 0.
			m_curIndex = -1;	// 设置过程
		}
		
		public System.Action state
		{
			get
			{
				if(m_chain.Count == 0 || m_curIndex < 0 || m_curIndex >= m_chain.Count)
				{
					return null;
				}
				return m_chain[m_curIndex];
			}
		}
		
		public void Release()
		{
			m_state = STATE_NONE;
			m_chain.Clear();
			m_curIndex = 0;
		}
	}
}
