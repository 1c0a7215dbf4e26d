/*
 * Returns doubles in [0, 1) from one shared System.Random created on first use.
 */
using System;

namespace DraraLio
{
	internal class Rnd
	{
		static System.Random m_instance;

		public Rnd()
		{
		}

		static public double Next()
		{
			if(m_instance == null)
			{
				m_instance = new System.Random();
			}
			
			return m_instance.NextDouble();
		}
	}
}
