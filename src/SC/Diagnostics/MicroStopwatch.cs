using System.Diagnostics;

namespace SC.Diagnostics
{
	/// <summary>
	/// Stopwatch that reports elapsed time in microseconds.
	/// </summary>
	public class MicroStopwatch : Stopwatch
	{
		public long ElapsedMicroseconds
		{
			get { return this.ElapsedTicks * 1000000L / Frequency; }
		}
	}
}
