/*
 * Enumerator that keeps running until a wall-clock deadline fixed at construction, with the time
 * given in milliseconds; waitTime(500) yields for about half a second inside a psJob.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lannelio;

namespace DraraLio
{
	public class waitTime : IEnumerator
	{
		public waitTime( int time )
		{
			m_expireTime = System.DateTime.Now.ToLocalTime().AddSeconds( time/1000.0 ).ToFileTimeUtc();
		}
		//
		public object Current
		{
			get
			{
				return true;
			}
		}
		
		public bool MoveNext()
		{
			m_nowTime = System.DateTime.Now.ToLocalTime().ToFileTimeUtc();
			if( m_nowTime >= m_expireTime )
			{
				return false;
			}
			return true;
		}
		
		public void Reset()
		{
		}
		//
		private long m_expireTime;
		private long m_nowTime;
	}//
}
