/*
 * Runs coroutines by hand from a static job list, and each UpdateJobs call advances every job by
 * one step. A job keeps a stack of enumerators. A step that yields another IEnumerator pushes it,
 * and that nested routine runs to its end before the outer one resumes. waitTime keeps yielding
 * until a given number of milliseconds has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SeasonsGreetings
{
	// recursive coroutine using a stack
	// example here: http:unity3d.com/support/documentation/ScriptReference/Coroutine.html
	internal class psJob
	{
		Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		
		public psJob( IEnumerator n ) {
			m_stack.Push(n);
		}


		private static List<psJob> m_jobs = new List<psJob> ();
		private static List<psJob> m_workingJobs = new List<psJob> ();
		private static List<psJob> m_removeJobsList = new List<psJob> ();
		
		public static psJob AddJob( IEnumerator job )
		{
			psJob newJob = new psJob(job);
			m_jobs.Add(newJob);
			
			return newJob;
		}
		
		public static void RemoveJob( psJob job )
		{
			m_jobs.Remove(job);
		}
		
		public static void RemoveAllJob()
		{
			m_removeJobsList.Clear();
			m_jobs.Clear ();
		}
		
		public static int jobCounts {
			get {
				return m_jobs.Count;
			}
		}
		
		public static void UpdateJobs()
		{
			m_removeJobsList.Clear();
			
			m_workingJobs.Clear();
			// Iterating over a copy lets jobs be added or removed while steps run; finished jobs
			// are removed afterwards.
			m_workingJobs.AddRange(m_jobs);
			
			foreach( psJob coroutine in m_workingJobs )
			{
				if( coroutine.MoveNext() == false )
				{
					m_removeJobsList.Add( coroutine );
				}
			}
			
			foreach( psJob coroutine in m_removeJobsList )
			{
				m_jobs.Remove( coroutine );
			}
		}
		
		/// <summary>
		/// Returns false only on an empty stack, so a job is dropped one update after its outermost
		/// enumerator ends. Yielded values that are not IEnumerator, such as waitTime's true, are
		/// never pushed.
		/// </summary>
		public bool MoveNext()
		{
			if (m_stack.Count == 0){
				return false;
			}
			
			IEnumerator sub = m_stack.Peek();
			if( sub.MoveNext() == false )
			{
				m_stack.Pop();
			}
			else
			{
				IEnumerator subsub = sub.Current as IEnumerator;
				if( subsub != null )
				{
					m_stack.Push(subsub);
				}
			}
			return true;
		}	
	}
	
	
	
	public class waitTime: IEnumerator
	{
		long m_expireTime;
		long m_nowTime;
		public waitTime (int time)
		{
			// The argument is in milliseconds and is converted to seconds for the deadline.
			m_expireTime = DateTime.Now.ToLocalTime().AddSeconds (time / 1000.0).ToFileTimeUtc();
		}
		#region IEnumerator implementation
		public object Current {
			get {
				return true;
			}
		}
		
		public bool MoveNext ()
		{
			m_nowTime = DateTime.Now.ToLocalTime().ToFileTimeUtc();
			if (m_nowTime >= m_expireTime) {
				return false;
			}

			return true;
		}
		
		public void Reset ()
		{
			
		}
		#endregion
	}
	
}
