/*
 * Cooperative coroutine runner stepped from MG_GameApp.Update. Each job keeps a stack of
 * IEnumerators, so a yielded IEnumerator such as waitTime runs as a nested step before the outer
 * one resumes. UpdateJobs advances each job once over a snapshot copy, so jobs added or removed
 * during the pass don't disturb the loop, and finished jobs are dropped afterwards.
 */
using System.Collections;
using System.Collections.Generic;

namespace DraraLio
{
	// 里面存放IEnumerator
	internal class psJob
	{
		private static List<psJob> m_jobs = new List<psJob>();
		// 
		private static List<psJob> m_workingJobs = new List<psJob>();
		private static List<psJob> m_removeJobsList = new List<psJob>();
		//
		public static psJob AddJob( IEnumerator job, bool beRightNow = true )
		{
			psJob ret = new psJob( job );
			if( beRightNow )
			{
				// With beRightNow, the first step runs immediately, and the job is kept only if
				// that step did not report it finished.
				if( ret.MoveNext() )
				{
					m_jobs.Add( ret );
				}
			}
			else
			{
				m_jobs.Add( ret );
			}
			return ret;
		}

		public static void RemoveJob( psJob job )
		{
			m_jobs.Remove( job );
		}
		
		public static void RemoveAllJob()
		{
			m_removeJobsList.Clear();
			m_jobs.Clear();
		}
		
		public static int jobCounts
		{
			get{ return m_jobs.Count; }
		}
		
		//update ****************
		public static void UpdateJobs()
		{
			m_removeJobsList.Clear();
			m_workingJobs.Clear();
			m_workingJobs.AddRange( m_jobs );
			foreach( psJob job in m_workingJobs )
			{
				if( job.MoveNext() == false )
				{
					m_removeJobsList.Add( job );
				}
			}
			foreach( psJob job in m_removeJobsList )
			{
				m_jobs.Remove( job );
			}
		}
		public bool MoveNext()
		{
			// The step that pops the last enumerator still returns true, so a job is dropped on
			// the call after that.
			if( m_stack.Count == 0 )
			{
				return false;
			}
			IEnumerator n = m_stack.Peek();
			if( n.MoveNext() == false )
			{
				m_stack.Pop();
			}
			else
			{
				IEnumerator subNext = n.Current as IEnumerator;
				if( subNext != null ){
					m_stack.Push( subNext );
				}
			}
			return true;
		}
		private Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		public psJob( IEnumerator n )
		{
			m_stack.Push(n);
		}
		
	}//
}
