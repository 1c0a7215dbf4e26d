namespace DraraLio
{
	/// <summary>
	/// A jackpot value that rolls toward its target as iG_JpRollingMgr rolls its boards: each row of
	/// the table is a gap and a step, the first row whose gap covers the distance gives the step
	/// (scaled by the time passed), and a distance past the last row is jumped at once.
	/// </summary>
	internal class RollingValue
	{
		private double[][] m_rule;
		private double m_value;
		private double m_target;
		private System.DateTime m_lastUpdate = System.DateTime.Now;

		public RollingValue(double[][] rule)
		{
			m_rule = rule;
		}

		public void SetFrom(int from)
		{
			m_value = from;
			m_target = from;
		}

		public void Rolling(int to)
		{
			m_target = to;
		}

		public void UpdateRolling()
		{
			System.DateTime now = System.DateTime.Now;
			int passTime = (int)(now - m_lastUpdate).TotalMilliseconds;
			m_lastUpdate = now;

			double gap = System.Math.Abs(m_target - m_value);
			foreach (double[] row in m_rule)
			{
				if (gap <= row[0])
				{
					double step = System.Math.Min(gap, row[1] * passTime * 0.025);
					m_value += m_target > m_value ? step : -step;
					return;
				}
			}
			m_value = m_target;
		}

		public int viewValue
		{
			get { return (int)m_value; }
		}
	}
}
