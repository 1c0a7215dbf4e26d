using System.Diagnostics;

namespace Ishtar.Chrono
{
	/// <summary>
	/// A bool that turns true once the time given to Start has passed; false before Start.
	/// </summary>
	public class TimedBool
	{
		private Stopwatch m_watch = new Stopwatch();
		private long m_milliseconds;

		public void Start(long milliseconds)
		{
			m_milliseconds = milliseconds;
			m_watch.Restart();
		}

		public bool ToBool()
		{
			return m_watch.IsRunning && m_watch.ElapsedMilliseconds >= m_milliseconds;
		}
	}
}
