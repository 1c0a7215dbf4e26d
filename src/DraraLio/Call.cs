/*
 * Runs registered callbacks once per game-loop pass. CallItemUpdate is given the elapsed
 * milliseconds, updates each CallbackItem, and moves finished ones to a recycle stack that the Add
 * methods draw from. A delegate equal to one already registered is ignored until the first is
 * removed or finishes. m_cbVec holds the live items, and m_exeVec holds the snapshot of the pass
 * in progress.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace DraraLio
{
	internal class Call
	{
		static Call m_instance;
		
		List<CallbackItem> m_cbVec;
		List<CallbackItem> m_exeVec;
		int m_passTime;
		
		Stack<CallbackItem> m_recycle;
		
		public Call()
		{
			m_cbVec = new List<CallbackItem>();
			m_exeVec = new List<CallbackItem>();
			m_recycle = new Stack<CallbackItem>();
			m_passTime = 0;
		}
		
		static public Call instance
		{
			get
			{
				if(m_instance == null)
				{
					m_instance = new Call();
				}
				return m_instance;
			}
		}
		
		public void CallItemUpdate(int passTime)
		{
			m_passTime = passTime;
			
			m_exeVec.Clear();
			
			// Iterating a copy lets callbacks add or remove items in the middle of a pass. Items
			// added during a pass wait for the next one.
			m_exeVec.AddRange(m_cbVec);
			
			var exeCount = m_exeVec.Count;
			
			for(var i = 0; i < exeCount ; i++)
			{
				// Skips an item that a callback earlier in this pass removed.
				if(m_cbVec.Contains(m_exeVec[i]))
				{
					m_exeVec[i].Update(passTime);
				}
			}
			m_exeVec.Clear();
			
			// This runs backwards so RemoveAt does not shift indexes that have not been visited
			// yet.
			for(var i = m_cbVec.Count-1 ; i >= 0 ; i--)
			{
				if(m_cbVec[i].IsFinish())
				{
					m_recycle.Push(m_cbVec[i]);
					m_cbVec.RemoveAt(i);
				}
			}
		}
		
		private CallbackItem _GetItem()
		{
			// A recycled item still in this pass's snapshot is not reused. If it were, Contains
			// would find it again and update it with the new settings in the same pass.
			if(m_recycle.Count > 0 && !m_exeVec.Contains(m_recycle.Peek()))
			{
				return m_recycle.Pop();
			}
			
			return new CallbackItem();
		}
		
		private bool _IsAdded(Action<ICallItem> cb)
		{
			int l = m_cbVec.Count;
			for(int i = 0 ; i < m_cbVec.Count ; i++)
			{
				if(m_cbVec[i].cb == cb)
				{
					return true;
				}
			}
			
			return false;
		}
		
		//----------------------------------------
		// 注册回调,游戏循环中，每帧调用注册回调函数
		//----------------------------------------
		public void AddUpdate(Action<ICallItem> cb, int exeCounts = 0, System.Object arg = null)
		{
			if(_IsAdded(cb))
			{
				return;
			}
			
			CallbackItem item = _GetItem();
			// An exeCounts of 0 means the callback runs on each pass until Remove is called.
			item.Reset(1,cb,0,exeCounts,0,0, arg );
			
			m_cbVec.Add(item);
		}
		
		//-------------------------------------------------------------------------
		// 注册延时回调，游戏循环中，每帧调用，计时是否到达，到达则调用注册回调函数
		//-------------------------------------------------------------------------
		public void AddTimeUpdate( Action<ICallItem> cb, int exeCounts,int delayMs,System.Object arg = null ) 
		{
			if(_IsAdded(cb))
			{
				return;
			}
			
			CallbackItem item = _GetItem();
			// delayMs must be above 0 or Reset throws. With exeCounts 1 and delayMs 600, the
			// callback runs once, on the first pass that brings the sum to 600 ms.
			item.Reset(2,cb,0 , exeCounts,delayMs,0, arg );
			
			m_cbVec.Add(item);
		}
		
		//------------------------
		// 注册下一帧执行的回调函数
		//------------------------
		public void NextUpdate(Action<ICallItem> cb)
		{
			if(_IsAdded(cb))
			{
				return;
			}
			
			CallbackItem item = _GetItem();
			// Runs once, on the next pass; the delay argument plays no part for this type.
			item.Reset(1, cb, 0, 1, 1, 0, null );
			
			m_cbVec.Add(item);
		}
		
		//----------------------
		// 注销更新回调函数
		//----------------------
		public void Remove(Action<ICallItem> cb)
		{
			for(int i = 0 ; i < m_cbVec.Count ; i++)
			{
				if(m_cbVec[i].cb == cb)
				{
					m_recycle.Push(m_cbVec[i]);
					m_cbVec.RemoveAt(i);
					// Only the first matching item is removed.
					break;
				}
			}
		}
		
		//--------------------
		// 注销所有回调函数
		//--------------------
		public void RemoveAll()
		{
			for(int i = 0,imax = m_cbVec.Count ; i < imax ; i++)
			{
				m_recycle.Push(m_cbVec[i]);
			}
			m_cbVec.Clear();
		}
	}
}
